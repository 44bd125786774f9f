/*
 * Rotates this pivot from smoothed keyboard axes and right-mouse drags, keeps its pitch within
 * limits, and eases its position toward the target while camTran looks at the pivot. Yaw comes
 * from horizontal input and mouse x. Pitch comes from vertical input and mouse y and is held
 * between minAngle and maxAngle.
 */
using UnityEngine;

public class OrbitCamera : MonoBehaviour {
    public Transform pivot;
    public Transform camTran;
    public Transform target;
    public Camera cam;
    public float cameraTrackingLerp = 5f;

    void Start() {

    }

    public Vector3 keyboardSensitivity = new Vector3(120, 15, 1f);
    public Vector3 mouseSensitivity = new Vector3(180, 30, 1f);
    public Vector3 inputLerpRate = new Vector3(5, 5, 5);

    float lastHorizontalInput;
    float lastVerticalInput;

    public Vector2 lastMousePosition;

    public float minAngle = 15;
    public float maxAngle = 45f;

    void Update() {

        float horizontalInput = Input.GetAxis("Horizontal");
        float verticalInput = Input.GetAxis("Vertical");

        // Each axis eases toward the raw input by rate × deltaTime; with a rate of 5 at 60 fps,
        // that closes about 8% of the gap per frame.
        horizontalInput = Mathf.Lerp(lastHorizontalInput, horizontalInput, Time.deltaTime * inputLerpRate.x);
        verticalInput = Mathf.Lerp(lastVerticalInput, verticalInput, Time.deltaTime * inputLerpRate.y);

        Vector3 euler = transform.rotation.eulerAngles;

        euler.y += horizontalInput * keyboardSensitivity.x * Time.deltaTime;
        euler.x += verticalInput * keyboardSensitivity.y * Time.deltaTime;

        Vector2 mousePosition = Input.mousePosition;
        Vector2 mousePositionScreen;
        // The mouse position is normalised to a 0 to 1 range of the screen, so a drag across the
        // full width turns 180 degrees at the default sensitivity.
        mousePositionScreen.x = mousePosition.x / Screen.width;
        mousePositionScreen.y = mousePosition.y / Screen.height;

        if(Input.GetMouseButton(1)) {
            Vector2 deltaMousePosition = mousePositionScreen - lastMousePosition;
            euler.y += deltaMousePosition.x * mouseSensitivity.x;
            euler.x -= deltaMousePosition.y * mouseSensitivity.y;
        }
        // This is stored every frame, even without the button, so a new drag starts from zero
        // delta instead of jumping.
        lastMousePosition = mousePositionScreen;

        // Holds pitch between 15 and 45 degrees by default.
        euler.x = Mathf.Clamp(euler.x, minAngle, maxAngle);

        transform.localRotation = Quaternion.Euler(euler);

        if(target != null) {
            transform.position = Vector3.Lerp(transform.position, target.position, Time.deltaTime * cameraTrackingLerp);
            camTran.LookAt(transform.position);
        }

        lastHorizontalInput = horizontalInput;
        lastVerticalInput = verticalInput;
    }
}
