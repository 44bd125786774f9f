using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades the Text beside it from the alpha it was given down to 0 over transitionTime seconds.
/// </summary>
[RequireComponent(typeof(Text))]
public class UIAlphaFader : MonoBehaviour {
	public float transitionTime = 1f;

	private Text text;
	private float startAlpha;
	private float startTime;

	void Awake () {
		text = GetComponent<Text>();
		SetCurrentAlpha(text.color.a);
	}

	public void SetCurrentAlpha(float alpha) {
		startAlpha = alpha;
		startTime = Time.time;
		ShowAlpha(alpha);
	}

	void Update () {
		ShowAlpha(Mathf.Lerp(startAlpha, 0f, (Time.time - startTime) / transitionTime));
	}

	void ShowAlpha(float alpha) {
		Color color = text.color;
		color.a = alpha;
		text.color = color;
	}
}
