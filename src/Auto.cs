/*
 * Drives a vehicle along a curved path through waypoints, holding at stop zones and behind
 * vehicles ahead. StartMove adds a Bezier over the waypoints, then places and faces the object at
 * the start of segment 0 and sets started. Update then advances the segment parameter
 * interpolateTime each frame and moves to the next segment whenever it reaches 1. On the last
 * usable segment it stops and schedules endMoveCallback after endMoveParkTime. Other vehicles are
 * found on physics layer 9 and stop zones on layer 11.
 */
using UnityEngine;
using System.Collections;
using System;

public class Auto : MonoBehaviour
{
    /// <summary>
    /// Seconds a vehicle holds after entering a stop zone; once stopOffset passes this it moves on
    /// even while still inside the zone.
    /// </summary>
    protected float stopTime = 4;
    protected float minAutoSpeed = 20;
    protected float autoSpeed = 20;
    protected float autoRotationSpeed = 1.5f;
    /// <summary>
    /// StartMove divides minAutoSpeed by this, so the default speed is 20 / 4 = 5 units per second.
    /// </summary>
    protected float scene2SpeedKoeff = 4;
    protected float endMoveParkTime = 1;
    public bool pomexaStop;
    public GameObject eye;
    protected Bezier way;
    protected float interpolateTime;
    protected float stopOffset;
    protected GameObject[] targets;
    protected int currentTargetNumber;
    protected int startTarNum;
    protected bool clockwise;

    protected bool started;
    protected Action endMoveCallback;



    public void StartMove(Action action, GameObject[] waypoints)
    {
        autoSpeed = minAutoSpeed;
        
        autoSpeed = autoSpeed / scene2SpeedKoeff;
        
        endMoveCallback = action;
        
        targets = waypoints;
        way = gameObject.AddComponent<Bezier>();
        int startTarNum = 0;
        way.controlPoints = waypoints;
        
        
        interpolateTime = 0;
        Vector3 pos1 =  way.GetPosition(startTarNum, interpolateTime);
        Vector3 pos2 =  way.GetPosition(startTarNum + 1, 0);
        // The starting heading points from the start of segment 0 toward the start of segment 1,
        // so the vehicle faces along the path before its first Update.
        Quaternion quat = Quaternion.LookRotation(pos2 - pos1, Vector3.up);

        transform.position = pos1;
        transform.rotation = quat;
        
        currentTargetNumber = startTarNum;
        started = true;
    }

    /// <summary>
    /// Waits the given seconds, then invokes endMoveCallback; clearing it afterwards makes any
    /// later run of this coroutine do nothing.
    /// </summary>
    protected IEnumerator AfterParkTimeFinishedCallback(float time)
    {
        yield return new WaitForSeconds(time);
        
        if(endMoveCallback != null)
        {
            endMoveCallback();
            endMoveCallback = null;
        }
    }
    
    public static bool AutoIn(Vector3 point)
    {
        var distance = 11;
        return Physics.CheckSphere(point, distance, 1 << 9);
    }
    
    /// <summary>
    /// Casts three lines from the eye point on layer 9: straight ahead for 25 * 0.69 = 17.25 units,
    /// about 17 degrees right of ahead for 25 * 0.48 = 12 units, and 45 degrees right for 25 * 0.4
    /// = 10 units. A ray counts only if the hit object is not originAuto and faces within 90
    /// degrees of originAuto's forward, so oncoming traffic does not block. The method returns true
    /// if any ray counts.
    /// </summary>
    protected bool PomexaSprava(GameObject originAuto)
    {
        var distance = 25;
        Vector3 eyePoint = eye.transform.position;
        RaycastHit hit;
        Vector3 pomexaLineF = eyePoint + transform.forward.normalized * distance * 0.69f;
        bool pomexa = false;
        if (Physics.Linecast(eyePoint, pomexaLineF, out hit, 1 << 9))
        {
            if (hit.transform != null)
            {
                if (Vector3.Angle(originAuto.transform.forward, hit.transform.forward) < 90)
                {
                    pomexa = true;
                }
            }
        }
        
        RaycastHit hitright;
        Vector3 pomexaLineR = eyePoint + ((3.3f) * transform.forward + transform.right).normalized * distance * 0.48f;
        bool pomexaright = false;
        if (Physics.Linecast(eyePoint, pomexaLineR, out hitright, 1 << 9))
        {
            if (hitright.transform != null)
            {
                if (Vector3.Angle(originAuto.transform.forward, hitright.transform.forward) < 90)
                {
                    pomexaright = true;
                }
            }
        }
        
        
        RaycastHit hitrightup;
        Vector3 pomexaLineRU = eyePoint + (transform.forward + transform.right).normalized * distance * 0.4f;
        bool pomexaRightUp = false;
        if (Physics.Linecast(eyePoint, pomexaLineRU, out hitrightup, 1 << 9))
        {
            if (hitrightup.transform != null)
            {
                if (Vector3.Angle(originAuto.transform.forward, hitrightup.transform.forward) < 90)
                {
                    pomexaRightUp = true;
                }
            }
        }
        
        
        Debug.DrawLine(eyePoint, pomexaLineF);
        Debug.DrawLine(eyePoint, pomexaLineR);
        Debug.DrawLine(eyePoint, pomexaLineRU);
        
        bool hitLeft = pomexa && originAuto.transform != hit.transform;
        bool hitRightUp = pomexaRightUp && originAuto.transform != hitrightup.transform;        
        bool hitRight = pomexaright && originAuto.transform != hitright.transform;
        
        bool result = hitLeft || hitRightUp || hitRight;
        return result;
    }
    
    
    /// <summary>
    /// True when any collider on layer 11 lies within 10 units of the point; Update uses this as
    /// its stop zone test.
    /// </summary>
    public static bool IsStopWay(Vector3 point)
    {
        var distance = 10;
        return Physics.CheckSphere(point, distance, 1 << 11);
    }

    void Update ()
    {
        if(started)
        {
            int tempPointNum = currentTargetNumber;
            
            if(IsEndOfTheSegment())
            {
                // Segment Length - 3 is the last one the path holds, since segment i reads
                // waypoints i to i+2; with 6 waypoints the trip ends after segment 3. Clearing
                // started keeps this branch and the coroutine from running again.
                if(currentTargetNumber >= way.controlPoints.Length - 3)
                {
                    started = false;
                    StartCoroutine(AfterParkTimeFinishedCallback(endMoveParkTime));
                }
                else
                {
                    ResetInterpolateTime();
                    UpdateControlPointNum();
                }
            }
            else
            {
                if(IsStopWay(transform.position))
                {
                    stopOffset += Time.deltaTime;
                }
                else
                {
                    stopOffset = 0;
                }
                
                // Holds while 0 < stopOffset < stopTime. With 0.02 s frames, the first frame in a
                // zone gives 0.02 and the vehicle waits; it moves on after about 200 frames, when
                // the total passes 4.
                if(stopOffset > 0 && stopOffset < stopTime)
                {
                    return;
                }

                if (PomexaSprava(gameObject))
                {
                    return;
                }
                
                Vector3 lastPos = transform.position;                
                // Steps by speed times frame time, e.g. 5 * 0.02 = 0.1 units. interpolateTime is
                // updated by reference, but tempPointNum is a copy, so the segment index changes
                // only through UpdateControlPointNum.
                Vector3 nextPos = way.GetPositionToDistanceCurrentSegment(gameObject.transform, ref tempPointNum, ref interpolateTime, Time.deltaTime * autoSpeed);
                
                transform.position = nextPos;

                Quaternion quat = Quaternion.LookRotation(nextPos - lastPos, Vector3.up);

                // Rotation eases toward the travel direction at autoRotationSpeed and is skipped
                // when the vehicle did not move, because a zero displacement gives no direction.
                if (nextPos != lastPos)
                {
                    transform.rotation = Quaternion.Lerp(transform.rotation, quat, Time.deltaTime * autoRotationSpeed);
                }           
            }   
        }    
    }
    
    /// <summary>
    /// Returns the next index and wraps from the last target to 0; with 5 targets, 4 gives 0. A
    /// negative or larger index logs an error and also returns 0.
    /// </summary>
    protected int GetNextTargetNum(int currentNumber)
    {
        if(currentNumber >= 0 && currentNumber < targets.Length - 1)
        {
            return currentNumber + 1;
        }
        else if(currentNumber == targets.Length - 1)
        {
            return 0;
        }
        else
        {
            Debug.LogError("Unexcepted next target : Boing");
            Debug.LogError("Unexcepted next target : Boing");
            return 0;
        }
    }
    
    protected bool IsEndOfTheSegment()
    {
        if(interpolateTime >= 1f)
        {
            return true;
        }
        
        return false;
    }
    
    protected void ResetInterpolateTime()
    {
        interpolateTime = 0f;
    }
    
    protected void UpdateControlPointNum()
    {
        currentTargetNumber = GetNextTargetNum(currentTargetNumber);
    }
    
}
