using UnityEngine;

public class PoolStick : MonoBehaviour {

	public LayerMask targetLayerMask;
	private Camera mainCamera;
	public float hitForce = 10f;

	// Use this for initialization
	void Start () {
		RefreshMainCamera();
	}

	public void RefreshMainCamera() {
		mainCamera = Camera.main;
	}
	
	// Update is called once per frame
	void Update () {
		Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);

		RaycastHit hit;

		// Fires only when the click lands on the target layer within 100 units of the camera.
		if ((Physics.Raycast(ray, out hit, 100f, targetLayerMask)) && Input.GetButtonDown("Fire1")) {
			// Mouse click has occurred
			Rigidbody rb = hit.rigidbody;
			Vector3 centerPosition = rb.position;

			Vector3 fromOrigin = ray.origin;
			fromOrigin.y = centerPosition.y;

			// Force points horizontally from the camera through the ball centre.
			Vector3 forceVector = (centerPosition - fromOrigin).normalized;

			Vector3 hitPoint = hit.point;
			// Applied at the hit point's height level with the centre, so it adds spin but no
			// vertical tilt.
			hitPoint.y = centerPosition.y;

			rb.AddForceAtPosition(forceVector * hitForce, hitPoint);
		}
	}
}
