/*
 * Invokes startEvent at Start if PlayerPrefs stores 1 under key; the public methods set that key
 * to 1 or 0.
 */
using UnityEngine;
using UnityEngine.Events;

public class PrefsBoolean : MonoBehaviour {

	public string key;
	public bool runEventIfKeyTrue;

	public UnityEvent startEvent;

	void Start () {
		if (PlayerPrefs.GetInt(key, 0) == 1) {
			startEvent.Invoke();
		}
	}

	public void SetKeyTrue() {
		PlayerPrefs.SetInt(key, 1);
	}

	public void SetKeyFalse() {
		PlayerPrefs.SetInt(key, 0);
	}
}
