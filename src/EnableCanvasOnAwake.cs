/*
 * Switches the attached Canvas on at Awake, whatever its saved enabled state.
 */
using UnityEngine;

[RequireComponent(typeof(Canvas))]
public class EnableCanvasOnAwake : MonoBehaviour {
	Canvas canvas;
	
	void Awake () {
		GetComponent<Canvas>().enabled = true;
	}
}
