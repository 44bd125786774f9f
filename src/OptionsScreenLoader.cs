using UnityEngine;
using UnityEngine.UI;

public class OptionsScreenLoader : MonoBehaviour {

	public Slider bunnyPoolSizeSlider;
	public Slider environmentSizeSlider;
	public Slider babyThresholdSlider;
	
	// These selections will be changed more subtly
	private int oldBunnyPoolSize;
	private int oldBabyThreshold;
	private float oldEnvironmentSize;

	// Use this for initialization
	void Start () {
		//... Fetch stored prefs
		LoadPlayerPrefs();
	}

	public void LoadPlayerPrefs() {
		// Defaults apply on first run: 256 bunnies, table scale 1, inverse threshold 0.
		bunnyPoolSizeSlider.value = PlayerPrefs.GetInt("bunnyPoolSize", 256);

		environmentSizeSlider.value = PlayerPrefs.GetFloat("tableSize", 1f);

		babyThresholdSlider.value = PlayerPrefs.GetInt("inverseBabyThreshold", 0);

		// Send events to the level controller
		bunnyPoolSizeSlider.onValueChanged.Invoke(bunnyPoolSizeSlider.value);
		environmentSizeSlider.onValueChanged.Invoke(environmentSizeSlider.value);
		babyThresholdSlider.onValueChanged.Invoke(babyThresholdSlider.value);
	}

	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Saved when the screen closes; slider values are floored to whole numbers for the int keys.
	/// </summary>
	void OnDisable() {
		//... Marshal values and put in Player Prefs
		PlayerPrefs.SetInt("bunnyPoolSize", Mathf.FloorToInt(bunnyPoolSizeSlider.value));
		PlayerPrefs.SetFloat("tableSize", environmentSizeSlider.value);
		PlayerPrefs.SetInt("inverseBabyThreshold", Mathf.FloorToInt(babyThresholdSlider.value));
		
		PlayerPrefs.Save(); //save the PlayerPrefs
	}
}
