/*
 * Lets the player drag back from the cue ball with Fire1 and release to shoot, but only while
 * LevelController reports a turn ready. The mouse is projected onto the horizontal plane at the
 * ball's height, and a line is drawn from the ball to that point during the drag. On release, the
 * ball is launched away from the mouse.
 */
using UnityEngine;

public class CueBall : MonoBehaviour {
    public Rigidbody rb;

    private Camera mainCamera;

    public LineRenderer lineRenderer;
    public bool dragging;

    public float minDistance = 0.5f;
    public float springCoefficient = 100f;
    public float maxLaunchSpeed = 30f;

    void Start() {
        mainCamera = Camera.main;
        if(rb == null) {
            rb = GetComponent<Rigidbody>();
        }
    }

	void Update () {
        if(!LevelController.instance.turnReady) {
            return;
        }

        Vector3 mouseWorldPoint = CalculateMouseWorldPoint();
        Vector3 strikeVector = rb.position - mouseWorldPoint;

        float springDistance = strikeVector.magnitude;

        bool mouseDown = Input.GetButton("Fire1");

        if(!dragging && mouseDown) {
            dragging = true;
        }

        if(dragging) {
            lineRenderer.SetPosition(0, rb.position);
            lineRenderer.SetPosition(1, mouseWorldPoint);
            lineRenderer.enabled = true;
        }

        if(dragging &&!Input.GetButton("Fire1")) {
            dragging = false;
            lineRenderer.enabled = false;
            // A release closer than minDistance cancels the shot, and LevelController is not told.
            if(springDistance < minDistance) {
                return;
            }
            // Launch ball
            Vector3 launchDirection = strikeVector.normalized;
            // With the defaults, the shortest accepted drag of 0.5 already gives 0.5 × 100 = 50,
            // so every shot is capped at 30.
            float launchSpeed = Mathf.Min(maxLaunchSpeed, springDistance * springCoefficient);
            rb.velocity = launchDirection * launchSpeed;
            LevelController.instance.CueBallHit();
        }
    }

    Vector3 CalculateMouseWorldPoint() {
        Ray mouseRay = mainCamera.ScreenPointToRay(Input.mousePosition);
        float yDistance = rb.position.y;
        // Ray parameter that reaches the ball's height: with origin y 10, direction y -0.5 and
        // ball y 1, it is (1 - 10) / -0.5 = 18.
        float distanceMultiplier = (yDistance - mouseRay.origin.y) / mouseRay.direction.y;
        Vector3 mouseWorldPoint = mouseRay.GetPoint(distanceMultiplier);
        return mouseWorldPoint;
    }
}
