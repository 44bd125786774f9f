using UnityEngine;

/// <summary>
/// The scene's sound player: each sound gets its own source at its position, so several play at
/// once, and the source goes when its clip ends.
/// </summary>
public class ProcAudioSource : MonoBehaviour {
	public static ProcAudioSource instance = null;

	private void OnEnable() {
		// The first enabled player is kept; any later one destroys its own object.
		if (instance == null) {
			instance = this;
		} else {
			Destroy(gameObject);
		}
	}

	private void OnDisable() {
		if (instance == this) {
			instance = null;
		}
	}

	public void PlayOneShot(AudioClip clip, Vector3 position, float volume, float pitch) {
		AudioSource source = new GameObject("One shot " + clip.name).AddComponent<AudioSource>();
		source.transform.SetParent(transform);
		source.transform.position = position;
		source.clip = clip;
		source.volume = volume;
		source.pitch = pitch;
		source.Play();
		// A higher pitch plays the clip faster.
		Destroy(source.gameObject, clip.length / pitch);
	}
}
