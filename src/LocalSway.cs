/*
 * Every random interval, moves the object in its parent's space to a new random point, easing
 * there with SmoothStep from wherever it stood when the interval began.
 */
using UnityEngine;

public class LocalSway : MonoBehaviour
{
	public Vector3 radius;
	public Vector2 intervalRange;

	private float nextTime;
	private float startTime;
	private Vector3 targetLocalPosition;
	private Vector3 startLocalPosition;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Time.time >= nextTime)
		{
			startTime = Time.time;
			nextTime = startTime + Random.Range(intervalRange.x, intervalRange.y);
			startLocalPosition = transform.localPosition;
			// Random.insideUnitCircle gives X and Y only, so the target lies in the local XY
			// plane, scaled per axis by radius.
			targetLocalPosition = Vector3.Scale(Random.insideUnitCircle, radius);
		}

		// InverseLerp clamps to 0..1, so the object rests on the target once a frame passes
		// nextTime.
		float lerpValue = Mathf.InverseLerp(startTime, nextTime, Time.time);
		lerpValue = Mathf.SmoothStep(0f, 1f, lerpValue);

		transform.localPosition = Vector3.Lerp(startLocalPosition, targetLocalPosition, lerpValue);
	}
}
