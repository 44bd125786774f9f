using UnityEngine;
using UnityEngine.UI;

// Example: Attach to a Text object and set prefix to player name and suffix to eyes magnitude
public class CopySliderValue : MonoBehaviour
{
	public Slider slider;
	public Text text;

	public string suffix;
	public string prefix;

	// Forces initial text update
	float lastValue = Mathf.Infinity;

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		// Update only when slider changes
		if (slider.value != lastValue)
		{
			// Non-whole values are floored to one decimal: 3.47 shows as 3.4.
			text.text = prefix + (slider.wholeNumbers ? Mathf.FloorToInt(slider.value) : Mathf.Floor(slider.value * 10f) * 0.1f) + suffix;
			lastValue = slider.value;
		}
	}
}
