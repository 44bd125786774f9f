/*
 * While the state is active, advances a phase stored in one animator float by the speed parameter
 * plus speedOffset, and writes a damped sine of that phase to another float. Parameter names are
 * hashed on state entry. The phase lives in the animator, so this behaviour does not reset it when
 * the state is re-entered.
 */
using UnityEngine;

public class SinusoidalSpeedBehaviour : StateMachineBehaviour
{
	public string speedParameter;
	public string moveParameter;
	public string timeParameter;
	public float frequencyMultiplier = 1f;
	public float magnitudeMultiplier = 1f;
	public float timeOffset;
	public float speedOffset;
	public float dampTime;

	private const float twoPi = Mathf.PI * 2f;

	private int speedHash = -1;
	private int moveHash = -1;
	private int timeHash = -1;

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		speedHash = speedParameter == null? -1: Animator.StringToHash(speedParameter);
		moveHash = moveParameter == null? -1: Animator.StringToHash(moveParameter);
		timeHash = timeParameter == null? -1: Animator.StringToHash(timeParameter);
	}

	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		float speed = animator.GetFloat(speedHash);
		float time = animator.GetFloat(timeHash);

		time += (speed + speedOffset) * Time.deltaTime;
		// The phase is measured in cycles: with frequencyMultiplier 1, a rise of 1 in time is one
		// full period of amplitude magnitudeMultiplier.
		float move = magnitudeMultiplier * Mathf.Sin((time + timeOffset) * frequencyMultiplier * twoPi);
		// This overload eases the parameter toward move over dampTime seconds instead of setting
		// it outright.
		animator.SetFloat(moveHash, move, dampTime, Time.deltaTime);
		animator.SetFloat(timeHash, time);
	}
}
