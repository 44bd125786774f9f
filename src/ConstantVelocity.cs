using UnityEngine;

public class ConstantVelocity : MonoBehaviour
{
    public Vector3 velocity;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    void FixedUpdate() {
        // Translate moves in local space by default; deltaTime here is the fixed step.
        transform.Translate(velocity * Time.deltaTime);
    }

    void Update() {
        
    }
}
