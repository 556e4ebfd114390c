/*
 * Moves an object endlessly around a closed waypoint loop at 6.66 units per second. StartMove
 * picks a random starting segment, reverses the waypoint order when cw is false, and places and
 * faces the object. Update then follows GetPositionRounded, which joins the last points back to
 * the first, and snaps rotation to the travel direction each frame.
 */
using UnityEngine;
using System.Linq;
using System;

public class Boing : MonoBehaviour
{
    private float boingSpeed = 6.66f;
    private float boingSpeedKoeff = 5;

    private Bezier way;
    private float interpolateTime;

    private GameObject[] targets;
    private int currentTargetNumber;
    private int startTarNum;
    private bool clockwise;

    private bool started;

    public void StartMove(GameObject[] waypoints, bool cw)
    {
        targets = waypoints;
        way = gameObject.AddComponent<Bezier>();

        // Random.Range with ints excludes the upper bound, so the start index runs from 0 to
        // Length - 2.
        int startTarNum = UnityEngine.Random.Range(0, waypoints.Length - 1);
        if (cw)
        {
            way.controlPoints = waypoints;
        }
        else
        {
            way.controlPoints = waypoints.Reverse().ToArray();
        }
        interpolateTime = 0;

        Vector3 pos1 = way.GetPositionRounded(startTarNum, interpolateTime);
        Vector3 pos2 = way.GetPositionRounded(startTarNum + 1, 0);
        Quaternion quat = Quaternion.LookRotation(pos2 - pos1, Vector3.up);

        transform.position = pos1;
        transform.rotation = quat;

        currentTargetNumber = startTarNum;
        started = true;
    }

    void Update()
    {
        if (started)
        {
            int tempPointNum = currentTargetNumber;

            if (IsEndOfTheSegment())
            {
                // Unlike Auto there is no end branch: every finished segment leads straight into
                // the next.
                ResetInterpolateTime();
                UpdateControlPointNum();
            }
            else
            {
                Vector3 lastPos = transform.position;
                Vector3 nextPos = way.GetPositionToDistanceRoundedCurrentSegment(gameObject.transform, ref tempPointNum, ref interpolateTime, Time.deltaTime * boingSpeed);

                transform.position = nextPos;

                Quaternion quat = Quaternion.LookRotation(nextPos - lastPos, Vector3.up);

                transform.rotation = quat;
            }
        }
    }

    /// <summary>
    /// Any index outside 0 to Length - 2, including the last, goes to 0; with 5 waypoints, 4 gives
    /// 0, which closes the loop.
    /// </summary>
    private int GetNextTargetNum(int currentNumber)
    {
        if (currentNumber >= 0 && currentNumber < targets.Length - 1)
        {
            return currentNumber + 1;
        }
        return 0;
    }

    private bool IsEndOfTheSegment()
    {
        if (interpolateTime >= 1f)
        {
            return true;
        }

        return false;
    }

    private void ResetInterpolateTime()
    {
        interpolateTime = 0f;
    }

    private void UpdateControlPointNum()
    {
        currentTargetNumber = GetNextTargetNum(currentTargetNumber);
    }
}
