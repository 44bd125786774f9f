using UnityEngine;
using UnityEngine.UI;

public class SetPlayerPrefsText : MonoBehaviour {

	public InputField inputField;
	public string key;

	// Use this for initialization
	void Start () {
		string input = PlayerPrefs.GetString(key);
		// A missing key returns an empty string, so the field keeps its own default text.
		if ((input != null) && (input != string.Empty)) {
			inputField.text = input;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void SetText() {
		PlayerPrefs.SetString(key, inputField.text);
		PlayerPrefs.Save();
	}
}
