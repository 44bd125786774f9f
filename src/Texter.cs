/*
 * Keeps one scene-wide instance that spawns FollowText labels from a prefab, sets their target,
 * offset, message, duration and color, and parents them under itself.
 */
using System;
using UnityEngine;

public class Texter : MonoBehaviour
{
	public static Texter instance = null;

	public FollowText textPrefab;

	private void OnEnable()
	{
		if (instance == null)
		{
			instance = this;
		}
		else
		{
			// A later Texter destroys its own object, so the first stays as instance.
			Destroy(gameObject);
		}
	}

	private void OnDisable()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	public FollowText ShowText(Transform target, Vector3 offset, string message, float duration, Color color)
	{
		var textObject = UnityEngine.Object.Instantiate(textPrefab);
		// These fields are set before the label's Start reads them on a later frame.
		textObject.target = target;
		textObject.offset = offset;
		textObject.duration = duration;
		textObject.message = message;
		textObject.color = color;
		textObject.transform.SetParent(transform);

		return textObject;
	}
}
