/*
 * Each physics step sets the rigidbody's velocity from a vector given in the object's own axes.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class ConstantRigidbodyVelocity : MonoBehaviour
{
    public Vector3 velocity;
    Rigidbody rb;
    public bool ignoreUpDown;
    
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    void FixedUpdate() {
        // z is forward, x right, y up; with ignoreUpDown the vertical part is zero, overwriting
        // any fall speed gained from gravity.
        rb.velocity = transform.forward * velocity.z + transform.right * velocity.x + (ignoreUpDown ? Vector3.zero : transform.up * velocity.y);
    }

    void Update() {

    }
}
