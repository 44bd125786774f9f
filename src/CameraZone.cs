/*
 * While a collider stays inside this trigger, blends the FollowCam instance's tuning values and
 * rotation toward the values set on this zone. Each call closes a fraction of the remaining gap
 * equal to followCamLerpRate * deltaTime, so the settings converge gradually rather than snapping.
 */
using UnityEngine;

public class CameraZone : MonoBehaviour
{
	public Vector3 zoomInOffset;
	public Vector3 zoomOutOffset;
	public Vector3 velocityFactor;
	public Vector3 rotation;
	public float velocityLerpRate = 3f;
	public float camPosLerp = 10f;
	public float followCamLerpRate = 1f;
	public float speedZoomMin = 1f;
	public float speedZoomMax = 1.5f;

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public void OnTriggerStay(Collider other)
	{
		// Unity still sends trigger messages to disabled behaviours, so this check is what lets
		// disabling the component stop the blending.
		if (!enabled)
		{
			return;
		}

		FollowCam followCamInstance = FollowCam.instance;

		if (followCamInstance == null)
		{
			return;
		}

		// Rate 1 at a deltaTime of 0.02 closes 2% of each gap per call. Lerp clamps, so a fraction
		// above 1 lands exactly on the target.
		float lerpRate = followCamLerpRate * Time.deltaTime;

		followCamInstance.velocityFactor = Vector3.Lerp(followCamInstance.velocityFactor, velocityFactor, lerpRate);
		followCamInstance.velocityLerpRate = Mathf.Lerp(followCamInstance.velocityLerpRate, velocityLerpRate, lerpRate);
		followCamInstance.camPosLerp = Mathf.Lerp(followCamInstance.camPosLerp, camPosLerp, lerpRate);
		followCamInstance.speedZoomMin = Mathf.Lerp(followCamInstance.speedZoomMin, speedZoomMin, lerpRate);
		followCamInstance.speedZoomMax = Mathf.Lerp(followCamInstance.speedZoomMax, speedZoomMax, lerpRate);

		followCamInstance.transform.rotation = Quaternion.Slerp(followCamInstance.transform.rotation, Quaternion.Euler(rotation), lerpRate);
	}
}
