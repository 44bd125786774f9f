/*
 * Shows a message on a Text placed at target plus offset, with its forward turned away from the
 * main camera, drifting up by upRate per second and destroyed after duration seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class FollowText : MonoBehaviour {

	public Transform target;
	public Vector3 offset;
	public float upRate = 0.5f;
	public float duration;
	[Multiline]
	public string message;
	public Color color;
	
	private Transform cameraTransform;

	// Use this for initialization
	void Start () {
		GetComponent<Text>().text = message;
		GetComponent<Text>().color = color;
		
		Destroy(gameObject, duration);

		cameraTransform = Camera.main.transform;
		RefreshTransform();
	}

	void RefreshTransform() {
		transform.position = target.position + offset;
		transform.rotation = Quaternion.LookRotation((transform.position - cameraTransform.position).normalized);
	}
	
	// Update is called once per frame
	void Update () {
		// Once the target is gone, the text stops moving but stays until the timed destroy.
		if (target == null) {
			return;
		}
		RefreshTransform();

		offset.y += upRate * Time.deltaTime;
	}
}
