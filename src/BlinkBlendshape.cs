/*
 * Makes an eye blink at random on the first SkinnedMeshRenderer under the animator while the state
 * is active. OnStateEnter caches the renderer. OnStateUpdate schedules each blink and its
 * reopening from Time.time, then eases one blend shape toward a closed or open target. OnStateExit
 * drops the cache, so updates do nothing until the state is entered again.
 */
using UnityEngine;

public class BlinkBlendshape : StateMachineBehaviour
{
	public bool blinking;
	public float nextBlinkTime;
	public float nextOpenTime;

	public float minBlinkDuration = 0.05f;
	public float maxBlinkDuration = 0.2f;
	public float minBlinkInterval = 0.5f;
	public float maxBlinkInterval = 3f;
	public int blendShapeIndex;
	public float openBlendShapeValue;
	public float closedBlendShapeValue = 100f;
	public float maxMoveSpeed = 1000f;

	private SkinnedMeshRenderer skinnedMeshRenderer;
	private float targetBlendShapeValue;

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		skinnedMeshRenderer = animator.GetComponentInChildren<SkinnedMeshRenderer>();
	}

	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (skinnedMeshRenderer == null)
		{
			return;
		}

		if (Time.time > nextBlinkTime)
		{
			float blinkDuration = Random.Range(minBlinkDuration, maxBlinkDuration);
			// The interval counts from the end of the blink: a 0.1 s blink with a 2 s interval
			// reopens at now+0.1 and blinks again at now+2.1.
			nextBlinkTime = Time.time + Random.Range(minBlinkInterval, maxBlinkInterval) + blinkDuration;
			nextOpenTime = Time.time + blinkDuration;

			targetBlendShapeValue = closedBlendShapeValue;

			blinking = true;
		}

		if (blinking && Time.time > nextOpenTime)
		{
			blinking = false;
			targetBlendShapeValue = openBlendShapeValue;
		}

		float blendShapeWeight = skinnedMeshRenderer.GetBlendShapeWeight(blendShapeIndex);
		// Weight changes by at most maxMoveSpeed per second, so 1000 covers 0 to 100 in 0.1 s. A
		// 0.05 s blink therefore turns back at about 50.
		blendShapeWeight = Mathf.MoveTowards(blendShapeWeight, targetBlendShapeValue, maxMoveSpeed * Time.deltaTime);
		skinnedMeshRenderer.SetBlendShapeWeight(blendShapeIndex, blendShapeWeight);
	}

	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		skinnedMeshRenderer = null;
	}
}
