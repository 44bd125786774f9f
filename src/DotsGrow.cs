/*
 * A Start coroutine adds one dot to a Text every real-time second, unaffected by time scale.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class DotsGrow : MonoBehaviour {

	private Text text;
	public int maxDots = 40;
	private int dots;

	IEnumerator Start () {
		text = GetComponent<Text>();
		
		StringBuilder s = new StringBuilder();
		while (true) {
			yield return new WaitForSecondsRealtime(1f);
			dots++;
			// With maxDots 40, the count runs from 1 to 39, then resets to 0 and shows empty text.
			dots %= maxDots;
			s.Length = 0;
			for (int i = 0; i < dots; i++) {
				s.Append(".");
			}
			text.text = s.ToString();
		}
	}

	// Update is called once per frame
	void Update () {
		
	}
}
