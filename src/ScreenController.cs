/*
 * Runs queued constant-speed animations that move objects' world positions or local scales to
 * target values and then call an action. ShiftWithCallback and ScaleWithCallback each build one
 * job for a batch of objects, and Update advances every unfinished job by Time.deltaTime each
 * frame. A job stops an object once a step would not bring it closer, snaps it to the target, and
 * calls its action when no object in the batch moved closer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScreenController : MonoBehaviour
{
    //___________________________testing vars_______________________________

    public static float shiftRefreshAtomTime = 0.015f;

    /// <summary>
    /// One scale job over a batch. g[i] moves from its current localScale toward finish[i],
    /// distances holds the remaining gaps, lerping marks objects still moving, and ended is set
    /// once act has run.
    /// </summary>
    class ScaleCallback
    {
        public System.Action act;
        public Vector3[] finish;
        public GameObject[] g;
        public float[] distances;
        private Vector3[] scale;
        public bool[] lerping;
        public bool ended;

        public ScaleCallback(System.Action a, Vector3[] endPoses, float time, GameObject[] gos)
        {
            this.act = a;
            this.g = gos;

            ended = false;
            this.finish = new Vector3[gos.Length];
            scale = new Vector3[gos.Length];
            distances = new float[gos.Length];
            lerping = new bool[gos.Length];
            for (int i = 0; i < gos.Length; i++)
            {
                lerping[i] = true;
                // The rate per second covers the whole gap in time seconds. Example: scale (1,1,1)
                // to (3,1,1) over 2 seconds gives (1,0,0) per second, with a starting distance of
                // 2. endPoses needs at least as many entries as gos.
                distances[i] = Vector3.Distance(endPoses[i], gos[i].transform.localScale);
                finish[i] = endPoses[i];              
                scale[i] = (endPoses[i] - gos[i].transform.localScale) / time;             
            }
        }
        public void Update(float deltaTime)
        {

            bool e = true;
            for (int i = 0; i < g.Length; i++)
            {
                if (lerping[i])
                {
                    Vector3 s = scale[i] * deltaTime;
                    // The compound assignment already writes the new scale to the transform; ns
                    // keeps that value for the distance test.
                    Vector3 ns = g[i].transform.localScale += s;
                    float newdist = Vector3.Distance(ns, finish[i]);
                    bool isCloserToTarget = true;
                    // With the example above and 0.5-second frames, the distances go 2, 1.5, 1,
                    // 0.5, 0. The next step gives 0.5, which is more than 0, so the scale snaps to
                    // (3,1,1) and lerping ends.
                    if (newdist >= distances[i])
                    {
                        isCloserToTarget = false;
                    }
                    else
                    {
                        isCloserToTarget = true;
                    }
                    if (isCloserToTarget)
                    {
                        g[i].transform.localScale = ns;
                        distances[i] = newdist;
                        e = false;
                    }
                    else
                    {
                        g[i].transform.localScale = finish[i];
                        lerping[i] = false;
                    }
                }
            }
            // e stays true only when no object moved closer this frame. So act fires once, on the
            // frame the last object snaps; with an empty gos array it fires on the first Update.
            if (e)
            {
                ended = true;
                act.Invoke();
            }

        }

    }


    /// <summary>
    /// Uses the same stepping as ScaleCallback, applied to world transform.position with a velocity
    /// in units per second.
    /// </summary>
    class ShiftCallback
    {
        public System.Action act;
        public Vector3[] finish;
        public GameObject[] g;
        public float[] distances;
        private Vector3[] velocity;
        public bool[] lerping;
        public bool ended;

        public ShiftCallback(System.Action a, Vector3[] endPoses, float time, GameObject[] gos)
        {
            this.act = a;
            this.g = gos;

            ended = false;
            this.finish = new Vector3[gos.Length];
            velocity = new Vector3[gos.Length];
            distances = new float[gos.Length];
            lerping = new bool[gos.Length];
            for (int i = 0; i < gos.Length; i++)
            {
                lerping[i] = true;
                distances[i] = Vector3.Distance(endPoses[i], gos[i].transform.position);
                finish[i] = endPoses[i];
                // Example: from (0,0,0) to (10,0,0) in 2 seconds gives 5 units per second.
                velocity[i] = (endPoses[i] - gos[i].transform.position) / time;

            }
        }
        public void Update(float deltaTime)
        {

            bool e = true;
            for (int i = 0; i < g.Length; i++)
            {
                if (lerping[i])
                {
                    Vector3 s = velocity[i] * deltaTime;
                    Vector3 ns = g[i].transform.position += s;
                    float newdist = Vector3.Distance(ns, finish[i]);
                    bool isCloserToTarget = true;
                    if (newdist >= distances[i])
                    {
                        isCloserToTarget = false;
                    }
                    else
                    {
                        isCloserToTarget = true;
                    }
                    if (isCloserToTarget)
                    {
                        g[i].transform.position = ns;
                        distances[i] = newdist;
                        e = false;
                    }
                    else
                    {
                        g[i].transform.position = finish[i];
                        lerping[i] = false;
                    }
                }
            }
            if (e)
            {
                ended = true;
                act.Invoke();
            }

        }

    }

    private Queue<ScaleCallback> scaleBuff = new Queue<ScaleCallback>(0);
    private Queue<ShiftCallback> shifterBuff = new Queue<ShiftCallback>(0);

    /// <summary>
    /// Starting values are captured here, so the animation runs from the objects' scales at this
    /// call, not at the first Update.
    /// </summary>
    public void ScaleWithCallback(System.Action act, Vector3[] finishPoses, float time, GameObject[] g)
    {
        ScaleCallback sc = new ScaleCallback(act, finishPoses, time, g);
        scaleBuff.Enqueue(sc);
    }

    public void ShiftWithCallback(System.Action act, Vector3[] finishPoses, float time, GameObject[] g)
    {
        ShiftCallback sc = new ShiftCallback(act, finishPoses, time, g);
        shifterBuff.Enqueue(sc);
    }

    public void Update()
    {
        if (shifterBuff != null && shifterBuff.Count > 0)
        {
            // Only finished jobs at the head are removed; a finished job behind a running one
            // stays queued and is skipped below.
            while (shifterBuff.Count > 0 && shifterBuff.Peek().ended)
            {
                shifterBuff.Dequeue();
            }
            if (shifterBuff.Count > 0)
            {
                // All unfinished jobs advance together, so several batches can animate at once; a
                // job that a callback queues starts on the next frame.
                foreach (ShiftCallback sc2 in shifterBuff.ToArray())
                {
                    if (!sc2.ended)
                        sc2.Update(Time.deltaTime);
                }
            }
        }

        if (scaleBuff != null && scaleBuff.Count > 0)
        {
            while (scaleBuff.Count > 0 && scaleBuff.Peek().ended)
            {
                scaleBuff.Dequeue();
            }
            if (scaleBuff.Count > 0)
            {
                foreach (ScaleCallback sc in scaleBuff.ToArray())
                {
                    if (!sc.ended)
                        sc.Update(Time.deltaTime);
                }
            }
        }
    }

}
