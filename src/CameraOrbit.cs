/*
 * Orbits this camera around target at a set distance under touch control: one finger drags yaw and
 * pitch, and two fingers pinch to change the distance. Yaw x and pitch y are kept as Euler angles.
 * Every LateUpdate clamps distance to the current phase's range and places the camera at rotation
 * * (0, 0, -distance) from the target. Zoom runs in Update, so the new distance is applied in the
 * same frame.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;

public class CameraOrbit : MonoBehaviour {

	public Transform target;
	public float distance = 10.0f;
	public float xSpeed = 250.0f;
	public float ySpeed = 120.0f;
	public EBlockManager eblockManager;

	/// <summary>
	/// Indexed by EBlockManager.phaseNumber - 1, so each list needs one entry per phase; phase 1
	/// uses element 0.
	/// </summary>
	public List<float> minDistance;
	public List<float> maxDistance;

	private float yMinLimit = 1f;
	public float yMaxLimit = 80f;
	

	private float x = 0.0f;
	private float y = 0.0f;
	private Quaternion rotation;
	private float xsign = 1.0f;

	// Use this for initialization
	void Start () {	
		PrepareRotationAngles ();
	}

	/// <summary>
	/// Seeds x and y from the camera's starting Euler angles, so the first drag continues from the
	/// scene's pose instead of snapping to zero.
	/// </summary>
	private void PrepareRotationAngles() {
		Vector3 angles = transform.eulerAngles;
		x = angles.y;
		y = angles.x;
		rotation = Quaternion.Euler (y, x, 0);
		Vector3 position = rotation * new Vector3 (0.0f, 0.0f, -distance) + target.position;
		transform.rotation = rotation;
		transform.position = position;
	}

	void Update() 
	{
		// do zooming for the back plane
		if (Input.touchCount == 2) 
		{
			UpdateZoom ();
		}
	}
	
	void LateUpdate () 
	{	
		if (Input.touchCount == 1)
		{
			// do not spin if index stack
			if (Input.touches[0].position.x > (Screen.width * 0.1f))
			{
				UpdateRotations();
			}
		}
		ApplyCameraLimits ();
		SetCameraTransform ();
	}	
	

	private void UpdateRotations() {
		Vector3 camUpDir = transform.TransformDirection(Vector3.up);
		Vector3 camTargetUpDir = target.transform.TransformDirection(Vector3.up);
		// xsign reverses the horizontal drag direction whenever the camera's up axis points
		// against the target's, which gives a negative dot product.
		if(Vector3.Dot(camUpDir,camTargetUpDir) < 0.0f)
			xsign = -1.0f;
		else
			xsign = 1.0f;
		if (Input.touchCount > 0)
		foreach (var touch in Input.touches) {
				if (touch.phase == TouchPhase.Moved) {
					// The factor 0.02 turns pixels into degrees: a 5-pixel horizontal move at
					// xSpeed 250 adds 25 degrees of yaw.
					x += xsign*(touch.deltaPosition.x * xSpeed * 0.02f);
					y -= touch.deltaPosition.y * ySpeed * 0.02f;	
					if (y > yMaxLimit)
					{
						y = yMaxLimit;
					}
					if (y < yMinLimit)
					{
						y = yMinLimit;
					}
					rotation = Quaternion.Euler (y, x, 0);
					SetCameraTransform ();
				}
			}
	}
	
	private void SetCameraTransform() {
		Vector3 position = rotation * new Vector3 (0.0f, 0.0f, -distance) + target.position;
		transform.rotation = rotation;
		transform.position = position;

	}

	private void UpdateZoom() {
	     Touch touchZero = Input.GetTouch (0);
	     Touch touchOne = Input.GetTouch (1);

	     Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
	     Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

	     float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
	     float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

	     float deltaMagnitudeDiff = touchDeltaMag - prevTouchDeltaMag;

		float maxScaleLimit = 1.5f;
		float minScaleLimit = 15f;
		
		// Distance shrinks by the change in finger spread. With the default unit scale (magnitude
		// about 1.73), spreading 20 pixels moves the camera 20 units closer and pinching 10 pixels
		// moves it 10 units away; ApplyCameraLimits then clamps the result.
		if ((transform.localScale.magnitude > maxScaleLimit && deltaMagnitudeDiff <= 1.0f)  ||
		    (transform.localScale.magnitude < minScaleLimit && deltaMagnitudeDiff > 1.0f)) {
			distance -= deltaMagnitudeDiff;
		}
	}

	private void ApplyCameraLimits() {
		if (distance < minDistance[eblockManager.phaseNumber-1])
			distance = minDistance[eblockManager.phaseNumber-1];
		if (distance > maxDistance[eblockManager.phaseNumber-1])
			distance = maxDistance[eblockManager.phaseNumber-1];
	}
}
