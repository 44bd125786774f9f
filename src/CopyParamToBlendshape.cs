using UnityEngine;

/// <summary>
/// Copies an animator float straight into a blend-shape weight each frame, unscaled.
/// </summary>
public class CopyParamToBlendshape : MonoBehaviour
{
	public Animator anim;
	public SkinnedMeshRenderer skinnedMeshRenderer;
	public string parameterName;
	public int blendShapeIndex;

	private int parameterHash = -1;

	// Use this for initialization
	void Start ()
	{
		// Hashed once in Start, so renaming the parameter later has no effect.
		parameterHash = Animator.StringToHash(parameterName);
	}
	
	// Update is called once per frame
	void Update ()
	{
		skinnedMeshRenderer.SetBlendShapeWeight(blendShapeIndex, anim.GetFloat(parameterHash));
	}
}
