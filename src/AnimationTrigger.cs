/*
 * Sets an animator bool to true while the state carrying this behaviour is active, and back to
 * false when that state exits.
 */
using UnityEngine;

public class AnimationTrigger : StateMachineBehaviour
{
	public string param;

	private int paramHash = -1;

	private void InitParamHash()
	{
		// -1 marks the hash as not yet computed, so the name is hashed once on first entry.
		if (paramHash == -1)
		{
			paramHash = Animator.StringToHash(param);
		}
	}

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		InitParamHash();
		animator.SetBool(paramHash, true);

	}

	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.SetBool(paramHash, false);
	}
}
