/*
 * Eases a value toward random targets between minValue and maxValue, with each ease lasting a
 * random duration followed by a random hold. The value, times 100, is written to one blend shape
 * of this object's SkinnedMeshRenderer.
 */
using UnityEngine;

public class RandomBlendshapeSingle : MonoBehaviour
{
	public float value;

	public float minValue;
	public float maxValue = 1f;

	public float minInterval = 1f;
	public float maxInterval = 4f;
	public int blendShapeIndex;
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

	/// <summary>
	/// Time.time inside FixedUpdate reads the fixed-step time, so the easing advances in
	/// physics-step increments rather than once per rendered frame.
	/// </summary>
	void FixedUpdate() {
		if (Time.time > nextIntervalTime)
		{
			source = value;
			target = Mathf.Lerp(minValue, maxValue, Random.value);
			startTime = Time.time;
			intervalDuration = Random.Range(minInterval, maxInterval) + 0.01f;
			nextTime = startTime + intervalDuration;
			nextIntervalTime = nextTime + Random.Range(minTimeBetweenInterval, maxTimeBetweenInterval);
		}

		float lerpValue = (Time.time - startTime)/intervalDuration;
		lerpValue = Mathf.SmoothStep(0f, 1f, lerpValue);

		value = Mathf.Lerp(source, target, lerpValue);

		// A value of 0.35 becomes a weight of 35. The default 0..1 range spans weights 0 to 100.
		skinnedMeshRenderer.SetBlendShapeWeight(blendShapeIndex, value * 100f);
	}
}
