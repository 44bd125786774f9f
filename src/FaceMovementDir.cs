using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class FaceMovementDir : MonoBehaviour
{
    Rigidbody rb;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void FixedUpdate()
    {
        Vector3 vel = rb.velocity;
        float speed = vel.magnitude;
        // Uses full 3D speed, so fast falling passes this check; the flat check below stops purely
        // vertical motion.
        if (speed > 5f)
        {
            vel.y *= 0f;
            if (vel.magnitude > 0.1f)
            {
                vel.Normalize();
                // At 0.02 s physics steps, each step closes 10% of the remaining angle.
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(vel), 5f * Time.deltaTime);
            }
        }
    }
}
