/*
 * Moves a box along conveyor waypoints. The first time it enters a sphere on its own finish layer,
 * it switches to the matching Bezier from finishPoints and restarts at segment 0. When it reaches
 * the end of segment Length - 3 of the current path, it schedules endMoveCallback after
 * endMoveParkTime. There is no started flag and Update reads way without a guard, so StartMove
 * must run before the object's first Update.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class Box : MonoBehaviour
{
    private float boxSpeed = 4.8f;
    private float boxRotationSpeed = 1.8f;
    private float boxFinishSpeed = 0.8f;
    private float boxFinishRotSpeed = 0.8f;
    private float endMoveParkTime = 1f;

    private Bezier way;
    private float interpolateTime;

    private GameObject[] targets;
    private Bezier[] finishPoints;
    private int currentTargetNumber;
    private Action endMoveCallback;
    public GameObject firstWaypoint;
    private float maxTravelDelta = 0.05f;
    private float minTravelDelta = 0.03f;

    public void StartMove(Action action, GameObject[] waypoints, Bezier[] finishPoints)
    {
        firstWaypoint = waypoints[0];
        this.finishPoints = finishPoints;
        endMoveCallback = action;

        targets = waypoints;
        way = gameObject.AddComponent<Bezier>();
        int startTarNum = 0;
        way.controlPoints = waypoints;

        interpolateTime = 0;
        Vector3 pos1 = way.GetPosition(startTarNum, interpolateTime);
        Vector3 pos2 = way.GetPosition(startTarNum + 1, 0);
        Quaternion quat = Quaternion.LookRotation(pos2 - pos1, Vector3.up);

        transform.position = pos1;
        transform.rotation = quat;

        currentTargetNumber = startTarNum;
    }

    public int number;

    private bool finishing;

    public bool IsFinishConveyerPointWay(Vector3 point)
    {
        var distance = 1;
        
        // Each box number has its own layer counted from 12, tested within 1 unit: number 0 checks
        // layer 12 and number 2 checks layer 14.
        int mask = 1 << (12 + number);
        return Physics.CheckSphere(point, distance, mask);
    }

    private IEnumerator AfterParkTimeFinishedCallback(float time)
    {
        yield return new WaitForSeconds(time);

        if (endMoveCallback != null)
        {
            endMoveCallback();
            endMoveCallback = null;
        }
    }
    
    private void ChangeWay()
    {
        interpolateTime = 0;
        currentTargetNumber = 0;
        // The finish path is an existing Bezier chosen by number; interpolateTime and the index
        // restart so it is followed from its first segment.
        way = finishPoints[number];
    }

    void Update()
    {
        int tempPointNum = currentTargetNumber;
        if (IsEndOfTheSegment())
        {
            // Nothing clears this condition, so a coroutine starts again on each later frame; the
            // first one to finish clears endMoveCallback, so it is invoked once.
            if (currentTargetNumber == way.controlPoints.Length - 3)
            {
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
            // finishing makes the switch happen only once, and the frame of the switch returns
            // without moving.
            if (!finishing && IsFinishConveyerPointWay(transform.position))
            {
                finishing = true;
                ChangeWay();
                return;
            }
            Vector3 lastPos = transform.position;
            // Only interpolateTime carries across frames; tempPointNum is a local copy.
            Vector3 nextPos = way.GetPositionToDistanceCurrentSegment(gameObject.transform, ref tempPointNum, ref interpolateTime, Time.deltaTime * boxSpeed);
            transform.position = nextPos;

            Quaternion quat = Quaternion.LookRotation(nextPos - lastPos, Vector3.up);

            if (nextPos != lastPos)
            {
                transform.rotation = Quaternion.Lerp(transform.rotation, quat, Time.deltaTime * boxRotationSpeed);
            }
         }
    }

    /// <summary>
    /// Wraps from the last target to 0; an index outside the range logs an error and returns 0.
    /// </summary>
    private int GetNextTargetNum(int currentNumber)
    {
        if (currentNumber >= 0 && currentNumber < targets.Length - 1)
        {
            return currentNumber + 1;
        }
        else if (currentNumber == targets.Length - 1)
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
