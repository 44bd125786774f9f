/*
 * Trails a target in FixedUpdate. It estimates the target's velocity from its change in position
 * each step and blends between the zoom-in and zoom-out offsets and angles as smoothed speed
 * rises. It also leads the target by smoothed velocity scaled by velocityFactor. A sphere overlap
 * at obstructionCheckOffset counts as extra speed, so the camera pulls back when something is
 * near. Start and SetTarget seed lastPosition, so a new target doesn't read as a large jump.
 */
using UnityEngine;

public class FollowCam : MonoBehaviour {
    public static FollowCam instance = null;

    public Transform target;
    public Vector3 zoomInOffset;
    public Vector3 zoomOutOffset;
    public Vector3 zoomInAngle;
    public Vector3 zoomOutAngle;

    public Vector3 velocityFactor;
    private Vector3 lastVelocity = Vector3.zero;
    private Vector3 lastPosition = Vector3.zero;
    private Vector3 lastCamPos;
    public float velocityLerpRate = 3f;
    public float camPosLerp = 10f;
    public float speedMinRange;
    public float speedMaxRange = 4f;
    public float speedZoomMin = 1f;
    public float speedZoomMax = 1f;
    public float speedLerpRate = 1f;
    public bool paused = false;
    private float lastSpeed;
    public Vector3 obstructionCheckOffset = new Vector3(0, 0, -3);
    public float obstructionCheckRadius = 1.5f;
    public LayerMask checkLayerMask;

    void OnEnable() {
        instance = this;
    }

    void OnDisable() {
        if (instance == this) {
            instance = null;
        }
    }

    void Start() {
        lastCamPos = transform.position;
        if(target != null) {
            lastPosition = target.position;
        }
    }

    void FixedUpdate() {
        // Zoom in and out depending on how fast the target is going.

        if (target == null) {
            return;
        }

        Vector3 targetPosition = target.position;
        // Velocity is the change in position over one step, so it depends on lastPosition being
        // from the previous step.
        Vector3 velocity = (targetPosition - lastPosition) / Time.deltaTime;
        float targetSpeed = velocity.magnitude;

        if (Physics.CheckSphere(targetPosition + obstructionCheckOffset, obstructionCheckRadius, checkLayerMask)) {
            // With the default speedMaxRange of 4 this adds 2, which is half the default range
            // when speedMinRange is 0.
            targetSpeed += speedMaxRange * 0.5f;
        }

        lastSpeed = Mathf.Lerp(lastSpeed, targetSpeed, speedLerpRate * Time.deltaTime);
        lastVelocity = Vector3.Lerp(lastVelocity, velocity, velocityLerpRate * Time.deltaTime);

        // t is 0 at or below speedMinRange and 1 at or above speedMaxRange; a smoothed speed of 1
        // in a 0 to 4 range gives 0.25.
        float t = Mathf.InverseLerp(speedMinRange, speedMaxRange, lastSpeed);

        Vector3 offset = Vector3.Lerp(zoomInOffset, zoomOutOffset, t); // lerped offset.

        Vector3 camPos = targetPosition + (offset + Vector3.Scale(lastVelocity, velocityFactor));
        // The blend starts from lastCamPos, which only this method writes, rather than from the
        // transform's current position.
        camPos = Vector3.Lerp(lastCamPos, camPos, Time.deltaTime * camPosLerp);
        transform.position = camPos;
        transform.rotation = Quaternion.Slerp(Quaternion.Euler(zoomInAngle), Quaternion.Euler(zoomOutAngle), t);

        lastPosition = targetPosition;
        lastCamPos = camPos;
    }

    public void SetTarget(Transform newTarget) {
        target = newTarget;
        if(target != null) {
            lastPosition = target.position;
        }
    }
}
