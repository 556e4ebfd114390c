/*
 * Evaluates a chain of quadratic Bezier segments over control point objects. Segment i runs from
 * the midpoint of points i and i+1, bends toward point i+1, and ends at the midpoint of points i+1
 * and i+2, so neighbouring segments join at those midpoints. Movers keep a segment index and a
 * parameter t and call a GetPositionToDistance method each frame. GetPosition clamps the index to
 * the last segment, while GetPositionRounded wraps it back to the first points for closed loops.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[ExecuteInEditMode]
public class Bezier : MonoBehaviour
{
	public bool reverse;
	public GameObject[] controlPoints = new GameObject[3];
	public Color color = Color.white;
	public float width = 0.2f;
	public int numberOfPoints = 20;
	
	private float backTime = 0.03f;

    /// <summary>
    /// True once fewer than three points remain after controlPointNum; with 6 points, index 3 gives
    /// 6 &gt; 5.
    /// </summary>
    public bool IsFinishControlPoint(int controlPointNum)
	{
		bool isFinish = false;
		if (reverse)
		{
			isFinish = controlPointNum - 3 < 0;
		}

		isFinish = controlPointNum + 3 > controlPoints.Length - 1;
		return isFinish;
	}
	
	public Vector3 GetStartPosition()
	{
		return 0.5f * (controlPoints[0].transform.position + controlPoints[1].transform.position);
	}
	
	/// <summary>
	/// Collects up to segmentCounter positions ahead of tr, each at least predictDistance /
	/// segmentCounter in a straight line from the previous one, by stepping t in 0.05 increments;
	/// 18 over 9 gives points about 2 units apart. Stops early once the index reaches Length - 2.
	/// </summary>
	public Vector3[] GetPositionsPredicted(Transform tr, int pointNumber, float interpolateTime, float predictDistance, int segmentCounter)
	{
		var lst = new List<Vector3>();
		
		var nextPos = tr.position;
		var lastPos = tr.position;
		float deltaDistance = 0.05f;
		float stepDistance = predictDistance / segmentCounter;
		float tempInterpTime = interpolateTime;

		while (lst.Count < segmentCounter)
		{
			while(Vector3.Distance(lastPos, nextPos) < stepDistance)
			{				
				if (pointNumber >= controlPoints.Length - 2)
				{
					return lst.ToArray();
				}
				tempInterpTime += deltaDistance;
				if(tempInterpTime >= 1f)
				{
					// t restarts at 0 rather than carrying the remainder into the next segment.
					tempInterpTime = 0;
					pointNumber++;

					if (pointNumber >= controlPoints.Length - 2)
					{
						return lst.ToArray();
					}
				}
				nextPos = GetPositionFull(pointNumber, tempInterpTime);
			}
			
			lst.Add(nextPos);
			lastPos = nextPos;
		}
		return lst.ToArray();
	}
	
	/// <summary>
	/// Unlike GetPosition this does not clamp, so controlPointNum must be at most Length - 3. t = 0
	/// gives A and t = 1 gives C.
	/// </summary>
	public Vector3 GetPositionFull(int controlPointNum, float t)
	{
		Vector3 A = 0.5f * (controlPoints[controlPointNum].transform.position + controlPoints[controlPointNum + 1].transform.position);
		Vector3 B = controlPoints[controlPointNum + 1].transform.position;
		Vector3 C = 0.5f * (controlPoints[controlPointNum + 1].transform.position + controlPoints[controlPointNum + 2].transform.position);
		
		return	(1f - t) * (1f - t) * A
			 + 2f * (1f - t) * t * B
			 + t * t * C;
	}

	public Vector3 GetPositionToDistanceCurrentSegment(Transform transform, ref int cpNum, ref float intT, float distance)
	{
		Vector3 position = transform.position;
		float deltaT = 0.00075f;
		// Advances t in steps of 0.00075 until the straight-line distance from the current
		// position reaches distance. t may pass 1, which the callers treat as the end of the
		// segment. A distance of 0 or less returns the current position unchanged.
		while (Vector3.Distance(transform.position, position) < distance)
		{
			intT += deltaT;
			position = GetPosition(cpNum, intT);
			
		}
		return position;
	}
	
	public Vector3 GetPositionToDistanceRoundedCurrentSegment(Transform transform, ref int cpNum, ref float intT, float distance)
	{
		Vector3 position = transform.position;
		float deltaT = 0.00075f;
		while (Vector3.Distance(transform.position, position) < distance)
		{
			intT += deltaT;
			position = GetPositionRounded(cpNum, intT);
			
		}
		return position;
	}
	
	public Vector3 GetPosition(int controlPointNum, float t)
	{
		// An index past the last segment uses segment Length - 3; with 6 points, index 4 becomes
		// 3.
		if (controlPointNum >= controlPoints.Length - 2)
		{
			controlPointNum = controlPoints.Length - 3;
		}
		
		Vector3 A = 0.5f * (controlPoints[controlPointNum].transform.position + controlPoints[controlPointNum + 1].transform.position);
		Vector3 B = controlPoints[controlPointNum + 1].transform.position;
		Vector3 C = 0.5f * (controlPoints[controlPointNum + 1].transform.position + controlPoints[controlPointNum + 2].transform.position);
		
		return	(1f - t) * (1f - t) * A
			 + 2f * (1f - t) * t * B
			 + t * t * C;
	}

	public Vector3 GetPositionRounded(int controlPointNum, float t)
	{
		Vector3 A = Vector3.zero;
		Vector3 B = Vector3.zero;
		Vector3 C = Vector3.zero;
		
		// The last two indices wrap to point 0: with 5 points, index 3 uses points 3, 4 and 0, and
		// index 4 uses points 4, 0 and 1.
		if(controlPointNum == controlPoints.Length - 2)
		{
			A = 0.5f * (controlPoints[controlPointNum].transform.position + controlPoints[controlPointNum + 1].transform.position);
			B = controlPoints[controlPointNum + 1].transform.position;
			C = 0.5f * (controlPoints[controlPointNum + 1].transform.position + controlPoints[0].transform.position);
		}
		else if(controlPointNum == controlPoints.Length - 1)
		{
			A = 0.5f * (controlPoints[controlPointNum].transform.position + controlPoints[0].transform.position);
			B = controlPoints[0].transform.position;
			C = 0.5f * (controlPoints[0].transform.position + controlPoints[1].transform.position);
		}
		else
		{
			A = 0.5f * (controlPoints[controlPointNum].transform.position + controlPoints[controlPointNum + 1].transform.position);
			B = controlPoints[controlPointNum + 1].transform.position;
			C = 0.5f * (controlPoints[controlPointNum + 1].transform.position + controlPoints[controlPointNum + 2].transform.position);			
		}
		return	(1f - t) * (1f - t) * A
			 + 2f * (1f - t) * t * B
			 + t * t * C;
	}
}
