/*
 * Plays a random clip from clips when a collider enters this trigger, at a pitch from 0.8 to 1.2,
 * through either ProcAudioSource or a local AudioSource.
 */
using System;
using UnityEngine;

public class AudioTrigger : MonoBehaviour {
	public AudioSource audioSource;
	public AudioSet clips;

	public bool useProcAudioSource;

	public float minInterval = 0.1f;
	private float nextTime;

	// Use this for initialization
	void Start () {
		if (audioSource == null) {
			audioSource = GetComponent<AudioSource>();
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnTriggerEnter(Collider otherCollider) {
		// Entries within minInterval seconds of the last played one are ignored; nextTime starts
		// at zero.
		if (Time.time > nextTime) {
			nextTime = Time.time + minInterval;
			if (useProcAudioSource) {
				ProcAudioSource.instance.PlayOneShot(clips.randomClip, transform.position, 1f, UnityEngine.Random.Range(0.8f, 1.2f));
			} else {
				audioSource.pitch = UnityEngine.Random.Range(0.8f, 1.2f);
				audioSource.clip = clips.randomClip;
				audioSource.Play();
			}
		}
	}
}
