/*
 * Drives a train of wagons along a Bezier path. The locomotive, wagons[0], is moved along the path
 * each frame, and its position is recorded under a rising frame counter. Each later wagon is
 * placed on that recorded trail, at the point whose straight-line distance from the wagon ahead
 * matches their spacing at StartMove. StartMove must be called first, since Update does nothing
 * while reachedEnd is true. Wagons start hidden and are shown once they have moved far enough, and
 * when the locomotive finishes the last segment the end callback runs once after a two-second
 * pause.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

public class Train : MonoBehaviour {
     public GameObject[] wagons;
	
	/// <summary>
	/// Fraction of a path segment covered per second, so one segment takes about 3.4 s.
	/// </summary>
	float trainSpeedBezier = 0.29f;
	
	/// <summary>
	/// Per-wagon index of the current path segment; only the locomotive's is advanced.
	/// </summary>
	Dictionary<GameObject, int> wagonRail;

	/// <summary>
	/// Distance from each wagon to the one ahead at StartMove; 0 for the locomotive.
	/// </summary>
	float[] startOffsets;

	/// <summary>
	/// For the locomotive, the number of recorded trail points; for other wagons, the trail index
	/// they were last placed at.
	/// </summary>
	int[] posWagonCounters;
	
	/// <summary>
	/// The locomotive shows after ten times this many recorded frames, other wagons once their
	/// trail index reaches it.
	/// </summary>
	public int  revealCounterValue = 1;
	
	private bool[] wagonIsMoving;
	
	/// <summary>
	/// Locomotive trail mapping the frame counter to position, starting with its position at
	/// StartMove under key 0.
	/// </summary>
	private Dictionary<int, Vector3> lokoPositionsList;
	
	
	/// <summary>
	/// Progress t from 0 to 1 along the locomotive's current segment.
	/// </summary>
	float wagonInterpolateTime = 0;

	private Bezier way;
	
	
	/// <summary>
	/// True until StartMove and again after the last segment, which stops Update.
	/// </summary>
	bool reachedEnd = true;
	
	public Animator[] animators;
	public string chochoAnimationStateName;
	public float wagonAnimOffset = 0.2f;
	
	private Action endMoveCallback;
	private float endMoveParkTime = 2f;
	
	/// <summary>
	/// Adds a Bezier path; route 1 uses the waypoints reversed and sets the path's reverse flag. It
	/// then resets progress, builds the trail state, staggers the animations and hides all wagons
	/// before enabling Update.
	/// </summary>
	public  void StartMove(Action endMoveCallback, int wpRootNumber, GameObject[] waypoints)
	{
		this.endMoveCallback = endMoveCallback;

		
			way = gameObject.AddComponent<Bezier>();
		if (wpRootNumber == 1)
		{
			way.controlPoints = waypoints.Reverse().ToArray();
			way.reverse = true;
		}
		else
		{
			way.controlPoints = waypoints;
		}
		wagonInterpolateTime = 0;
		PrepareWagonRail();
		PrepareAnimators();
		PrepareRenderers();
		reachedEnd = false;

	}

	void SwitchRendererForWagon(int wagonNum, bool enabled)
	{
		Renderer[] rs = wagons[wagonNum].GetComponentsInChildren<Renderer>();
		foreach (Renderer r in rs)
		{
			r.enabled = enabled;
		}
	}
	
	private void PrepareRenderers()
	{
		for (int i = 0; i < wagons.Length; i++)
		{
			SwitchRendererForWagon(i,false);
		}
	}

	private void PrepareAnimators()
	{
		for (int i = 0; i < wagons.Length; i++)
		{
			// Each wagon starts the same state at normalized time -i*wagonAnimOffset, e.g. -0.4
			// for wagon 2, so the animations run out of phase; animators needs an entry per wagon.
			animators[i].Play(chochoAnimationStateName, -1, -i * wagonAnimOffset);
		}
	}
	
	private void PrepareWagonRail()
	{
		wagonRail = new Dictionary<GameObject, int>(0);
		for (int i = 0; i < wagons.Length; i++)
		{
			wagonRail.Add(wagons[i],  0);
		}
		lokoPositionsList = new Dictionary<int, Vector3>();
		lokoPositionsList.Add(0,wagons[0].transform.position);
					
		startOffsets = new float[wagons.Length];
		for (int i = 0; i < wagons.Length; i++)
		{
			if (i == 0)
			{
				startOffsets[i] = 0;
			}
			else
			{
				startOffsets[i] = (Vector3.Distance(wagons[i].transform.position,
					wagons[i-1].transform.position));    
			}
		}
		wagonIsMoving = new bool[wagons.Length];
		for (int i = 0; i < wagons.Length; i++)
		{
			if (i == 0)
			{
				wagonIsMoving[i] = true;
			}
			else
			{
				wagonIsMoving[i] = true;
			}
		}
		posWagonCounters = new int[wagons.Length];
		for (int i = 0; i < wagons.Length; i++)
		{
			posWagonCounters[i] = 0;
		}

	}

	int GetControlPointNumber(int wagonNum)
	{
		int controlPosition = 0;
		GameObject wagon = wagons[wagonNum];
		wagonRail.TryGetValue(wagon, out controlPosition);
		return controlPosition;
	}

	/// <summary>
	/// Moves the wagon to the next segment by replacing its entry with the old index plus one.
	/// </summary>
	void ApplyControlPoint(int wagonNum)
	{
		int oldControlPosition = GetControlPointNumber(wagonNum);
		wagonRail.Remove(wagons[wagonNum]);
		wagonRail.Add(wagons[wagonNum], oldControlPosition + 1);
	}

	void PlayChooChooAnimation(int wagonNum)
	{
	}

	/// <summary>
	/// A key not in the trail gives Vector3.zero.
	/// </summary>
	Vector3 GetPositionFromLokoWay(int stepNum)
	{
		Vector3 position = Vector3.zero;
		lokoPositionsList.TryGetValue(stepNum,out position);
		return position;
	}

	float GetDistanceLokoWay(int startN, int lastN)
	{
		return Vector3.Distance(GetPositionFromLokoWay(startN), GetPositionFromLokoWay(lastN));
	}

	/// <summary>
	/// Walks back from lokoWayPointNum and returns the newest trail index at least distance away in
	/// a straight line. Index 0 is returned as is, and if no point is far enough the start index
	/// comes back, which leaves the calling wagon in place. Example: with spacing 2 and the wagon
	/// ahead at index 50, indices 50, 49, ... are tried until one lies 2 or more units from point
	/// 50.
	/// </summary>
	int GetDistancePointNumber (int lokoWayPointNum , float distance )
	{
		if (lokoWayPointNum ==0 )
		{
			return lokoWayPointNum;
		}
		int originalNumber = lokoWayPointNum;
		while (originalNumber >=0)
		{
			float distances = GetDistanceLokoWay(originalNumber,lokoWayPointNum) ;
			if (distances >= distance)
			{
				return originalNumber;
			}
			originalNumber--;
		}
		Debug.Log("cant find distance point");
		return lokoWayPointNum;
	}

	

		void Update()
	{
		if (reachedEnd == false)
		{
			for (int i = 0; i < wagons.Length; i++)
			{
				int controlPointNum = GetControlPointNumber(i);
				if (i == 0)
				{
					// Past the end of a segment, either the path is done or the next segment
					// starts at t = 0; any progress beyond 1 is dropped.
					if (wagonInterpolateTime > 1)
					{
					
						if (i == 0 && way.IsFinishControlPoint(controlPointNum))
						{
							reachedEnd = true;
						
							StartCoroutine(AfterParkTimeFinishedCallback(endMoveParkTime));
							
							
							// Returning here skips the trailing wagons and the renderer check for
							// this frame.
							return;    
						}
						else
						{
							wagonInterpolateTime = 0;
							ApplyControlPoint(i);
							PlayChooChooAnimation(i);
						}
					}
					else
					{

						float addSpeed = Time.deltaTime * trainSpeedBezier;
						float t = wagonInterpolateTime + addSpeed;
						Vector3 oldPos = wagons[i].transform.position;
						Vector3 newPos = way
							.GetPosition(GetControlPointNumber(i), (t));
						wagons[i].transform.position = newPos;
						Quaternion lookOnLook = Quaternion.LookRotation(newPos - oldPos, Vector3.up);
						// Near segment ends the heading is left unchanged; Quaternion.Lerp clamps
						// its factor at 1, so below 80 fps the turn is immediate.
						if (t > 0.05f && t < 0.95f)
						{
							wagons[i].transform.rotation = Quaternion.Lerp(wagons[i].transform.rotation, lookOnLook, Time.deltaTime * 80);
						}

						wagonInterpolateTime = t;
						
						posWagonCounters[0]++;
						// A new key each frame, so trail keys stay consecutive from 0.
						lokoPositionsList.Add(posWagonCounters[0]
							,wagons[0].transform.position);

					}

				}
				else if (wagonIsMoving[i])
				{
					// Each wagon follows the trail index of the wagon ahead, so the spacing builds
					// up wagon by wagon along the locomotive's recorded path.
					int preDistancePointNumber = GetDistancePointNumber(posWagonCounters[i - 1] ,startOffsets[i]);
					if (preDistancePointNumber != posWagonCounters[i - 1])
					{
						Vector3 posPreDistance = GetPositionFromLokoWay(preDistancePointNumber);
						Vector3 prePosPreDistance = GetPositionFromLokoWay(preDistancePointNumber-1);
						
												
						Quaternion lookOnLook = Quaternion.LookRotation(posPreDistance - prePosPreDistance, Vector3.up);
						// Very short trail steps keep the old heading instead of facing a
						// near-zero direction.
						if (Vector3.Distance(posPreDistance, prePosPreDistance) >0.005f )
						{

							wagons[i].transform.rotation = lookOnLook;
						}
						wagons[i].transform.position = posPreDistance;
						posWagonCounters[i] = preDistancePointNumber;
					}
				}
			}

			CheckRendererStatus();


		}
	}

	/// <summary>
	/// Waits the given number of seconds, then invokes and clears the callback so it runs only
	/// once.
	/// </summary>
	IEnumerator AfterParkTimeFinishedCallback(float time)
	{
		yield return new WaitForSeconds(time);
		if (endMoveCallback != null)
		{
			endMoveCallback.Invoke();
			endMoveCallback = null;
		}
	}

	/// <summary>
	/// With revealCounterValue 1, the locomotive shows after 10 recorded frames and a wagon once
	/// its trail index is 1 or more.
	/// </summary>
	private void CheckRendererStatus()
	{
		for (int i = 0; i < posWagonCounters.Length; i++)
		{
			if (i == 0)
			{
				if (posWagonCounters[i] >= revealCounterValue*10)
				{
					SwitchRendererForWagon(i,true);
				}
			}
			else
			{
				if (posWagonCounters[i] >= revealCounterValue)
				{
					SwitchRendererForWagon(i,true);
				}
			}
		}
	}
}
