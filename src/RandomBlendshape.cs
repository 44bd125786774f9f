/*
 * Drifts a signed value between minValue and maxValue at random and shows it on two blend shapes
 * of this object's SkinnedMeshRenderer: positive values drive blendShapeIndex and negative ones
 * drive lowBlendShapeIndex. Each cycle picks a target, eases there with SmoothStep over a random
 * duration, then holds for a random pause.
 */
using UnityEngine;

public class RandomBlendshape : MonoBehaviour
{
	public float value;

	public float minValue = -1f;
	public float maxValue = 1f;

	public float minInterval = 1f;
	public float maxInterval = 4f;
	public int blendShapeIndex = 1;
	public int lowBlendShapeIndex;
	public float minTimeBetweenInterval;
	public float maxTimeBetweenInterval;

	private float intervalDuration = 1f;
	private float nextTime;
	private float startTime;
	private float target;
	private float source;
	private float nextIntervalTime;
	private SkinnedMeshRenderer skinnedMeshRenderer;

	// Use this for initialization
	void Start ()
	{
		skinnedMeshRenderer = GetComponent<SkinnedMeshRenderer>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Time.time > nextIntervalTime)
		{
			// Starting from the current value keeps each new ease continuous with where the last
			// one stopped.
			source = value;
			target = Mathf.Lerp(minValue, maxValue, Random.value);
			startTime = Time.time;
			// The added 0.01 keeps the duration above zero when both interval bounds are 0, so the
			// division below stays finite.
			intervalDuration = Random.Range(minInterval, maxInterval) + 0.01f;
			nextTime = startTime + intervalDuration;
			nextIntervalTime = nextTime + Random.Range(minTimeBetweenInterval, maxTimeBetweenInterval);
		}

		// After the duration this exceeds 1. SmoothStep clamps it, so the value holds at the
		// target through the pause.
		float lerpValue = (Time.time - startTime)/intervalDuration;
		lerpValue = Mathf.SmoothStep(0f, 1f, lerpValue);

		value = Mathf.Lerp(source, target, lerpValue);

		// Scaled by 100 into a weight: -0.4 gives 40 on the low shape and 0 on the other. Exactly
		// 0 falls to the second branch, which zeroes both shapes.
		if (value < 0f)
		{
			skinnedMeshRenderer.SetBlendShapeWeight(lowBlendShapeIndex, -value * 100f);
			skinnedMeshRenderer.SetBlendShapeWeight(blendShapeIndex, 0f);
		}

		if (value >= 0f)
		{
			skinnedMeshRenderer.SetBlendShapeWeight(lowBlendShapeIndex, 0f);
			skinnedMeshRenderer.SetBlendShapeWeight(blendShapeIndex, value * 100f);
		}
	}
}
