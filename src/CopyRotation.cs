using UnityEngine;

public class CopyRotation : MonoBehaviour
{
    public Transform source;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void FixedUpdate() {
        // Copies world rotation each physics step; source must be assigned.
        transform.rotation = source.rotation;
    }
}
