using UnityEngine;
using UnityEngine.UI;

/* This loader simply reveals specific characters based on time. It should not be used with 2d text entry / modification as this currently
 * modifies the fullText variable in-place. */
public class TextLoader : MonoBehaviour
{
	public string fullText = "Loading...";
	public float interval = 0.5f;
	public string loadedColorName = "lime";

	private Text textUI;

	private int charPos = -1;
	private float nextUpdate;

	// Use this for initialization
	void Start()
	{
		textUI = GetComponent<Text>();
	}

	void RefreshText() {
		// Characters up to charPos are shown in the loaded color; at -1 the colored part is empty.
		string printText = "<color=" + loadedColorName + ">" + fullText.Substring(0, charPos + 1) + "</color>" + fullText.Substring(charPos + 1);
		textUI.text = printText;
	}

	// Update is called once per frame
	void Update()
	{
		if (Time.time >= nextUpdate) {
			nextUpdate = Time.time + interval;
			RefreshText();
			charPos++;
			// After the last character the sweep restarts, repeating every (length+1) intervals.
			if (charPos >= fullText.Length) {
				charPos = -1;
			}
		}
	}
}
