using System;
using UnityEngine;
using UnityEngine.UI;

/* Creates shadow and highlight text layers in real-time to give appearance of 3D to 2d text. */
[RequireComponent(typeof(Text))]
public class LayerText : MonoBehaviour {
	public Font shadowFont;
	public Color shadowColor;
	public Font highlightFont;
	public Color highlightColor;

	private Text text, shadowText, highlightText;
	
	// Use this for initialization
	void Start () {
		Generate();



	}

	[ContextMenu("Generate")]
	public void Generate() {
		text = GetComponent<Text>();
		if (shadowText == null) {
			// Copies are created without their own LayerText, otherwise each copy would spawn more
			// layers without end.
			shadowText = Instantiate(text, transform.parent);
			DestroyImmediate(shadowText.GetComponent<LayerText>());
			shadowText.font = shadowFont;
			shadowText.color = shadowColor;
		}
		if (highlightText == null) {
			highlightText = Instantiate(text, transform.parent);
			DestroyImmediate(highlightText.GetComponent<LayerText>());
			highlightText.font = highlightFont;
			highlightText.color = highlightColor;
		}

		RectTransform rt = GetComponent<RectTransform>();

		// Layers become children of this text, so they move, hide and get destroyed with it.
		shadowText.GetComponent<RectTransform>().SetParent(rt);
		highlightText.GetComponent<RectTransform>().SetParent(rt);
	}
	
	// Update is called once per frame
	void Update () {
		// Text is copied only when changed, keeping the layers in step with later edits.
		if ((shadowText != null) && (shadowText.text != text.text)) {
			shadowText.text = text.text;
		}
		if ((highlightText != null) && (highlightText.text != text.text)) {
			highlightText.text = text.text;
		}
	}

	// Object has been re-enabled
	void OnEnable() {
		// Only the Text components are toggled; the layer objects stay active.
		if (shadowText != null) {
			shadowText.enabled = true;
		}
		if (highlightText != null) {
			highlightText.enabled = true;
		}
	}

	// Object has been disabled
	void OnDisable() {
		if (shadowText != null) {
			shadowText.enabled = false;
		}
		if (highlightText != null) {
			highlightText.enabled = false;
		}
	}
}
