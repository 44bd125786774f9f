using System;
using UnityEngine;
using UnityEngine.UI;

public class Speaker : MonoBehaviour
{
	public Transform speechOrigin;
	public Color messageColor = Color.white;
	public float defaultDuration = 5.0f;
	public FollowText lastFollowText;
	// Limit to one message at a time
	public bool onlyOne;

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	public void Speak(string message, float duration)
	{
		// With onlyOne, the previous bubble is destroyed before the new one is made.
		if (onlyOne)
		{
			if (lastFollowText != null)
			{
				Destroy(lastFollowText.gameObject);
				lastFollowText = null;
			}
		}
		// Offset is the speech origin relative to this object's position
		Vector3 offset = speechOrigin.position - transform.position;

		// Show text above this inventory item
		lastFollowText = Texter.instance.ShowText(transform, offset, message, duration, messageColor);
	}

	public void Speak(string message)
	{
		// Only this overload converts literal backslash-n, as typed in inspector event strings,
		// into newlines.
		message = FilterMessage(message);
		Speak(message, defaultDuration);
	}

	string FilterMessage(string message)
	{
		// Handle escape characters for newlines
		message = message.Replace("\\n", "\n");
		return message;
	}

	// Amend the last message
	public void AmendMessage(string message)
	{
		if (lastFollowText != null)
		{
			message = FilterMessage(message);
			// Updates both the field and the visible text, since FollowText only applies message
			// in Start.
			lastFollowText.message = message;
			lastFollowText.GetComponent<Text>().text = message;
		}
	}

	[ContextMenu("Test")]
	public void Test()
	{
		Speak("Test Message");
	}
}
