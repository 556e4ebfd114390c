/*
 * A vehicle variant of Auto. Its Update repeats the base movement loop and its stop-zone hold but
 * makes no check for vehicles ahead, and it ends the trip only when currentTargetNumber equals
 * Length - 3 exactly. The first instance to start creates the path dictionary that all instances
 * share. Pomexa provides a shorter, single forward check.
 */
using UnityEngine;
using System.Collections.Generic;

public class AutoScene2 : Auto
{
    /// <summary>
    /// Static, so one dictionary keyed by vehicle is shared by every instance; the null check in
    /// Start keeps later instances from replacing it.
    /// </summary>
    protected static Dictionary<Auto, Vector3[]> predictedPaths;
    protected float collisionDistance = 15;
    protected float bisectDistance = 3;
    protected float predictDistance = 18;
    protected int predictCount = 9;
    private Vector3 pomexaLineS;
    private Vector3 pomexaLineE;
    private static float pomexaDistanceAll = 50;
    
    // Use this for initialization
    void Start ()
    {
        if(predictedPaths == null)
        {
            predictedPaths = new Dictionary<Auto, Vector3[]>();
        }

    }

    /// <summary>
    /// Casts one line of 14 * 0.69 = 9.66 units straight ahead from the eye on layer 9; any hit
    /// other than this object counts, whatever that object's heading.
    /// </summary>
    protected bool Pomexa(float interpolateTime, int pointNumber)
    {
        var pomexaDistance = 14;
        
        Vector3 eyePoint = eye.transform.position;
        
        
        RaycastHit hit;
        Vector3 pomexaLineF = eyePoint + transform.forward.normalized * pomexaDistance * 0.69f;
        bool pomexa = false;
        if (Physics.Linecast(eyePoint, pomexaLineF, out hit, 1 << 9))
        {
            if (hit.transform != null)
            {
                pomexa = true;
            }
        }
        
        Debug.DrawLine(eyePoint, pomexaLineF);
        
        bool result = pomexa && gameObject.transform != hit.transform;        
        return result;
    }
    
    void Update ()
    {
        Debug.DrawLine(pomexaLineS, pomexaLineE);
        
        if(started)
        {
            int lastPointNumber = currentTargetNumber;
            
            if(IsEndOfTheSegment())
            {
                // Segment Length - 3 is the last one GetPosition evaluates without clamping; when
                // it ends, clearing started makes the park coroutine start once.
                if(currentTargetNumber == way.controlPoints.Length - 3)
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
                
                if(stopOffset > 0 && stopOffset < stopTime)
                {
                    return;
                }
                
                
                Vector3 lastPos = transform.position;
                
                // lastPointNumber is a local copy, so only interpolateTime carries over between
                // frames.
                Vector3 nextPos = way.GetPositionToDistanceCurrentSegment(gameObject.transform, ref lastPointNumber, ref interpolateTime, Time.deltaTime * autoSpeed);
                
                transform.position = nextPos;

                Quaternion quat = Quaternion.LookRotation(nextPos - lastPos, Vector3.up);

                if (nextPos != lastPos)
                {
                    transform.rotation = Quaternion.Lerp(transform.rotation, quat, Time.deltaTime * autoRotationSpeed);
                }
            }       
        }    
    }
    
}
