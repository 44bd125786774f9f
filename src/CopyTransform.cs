using UnityEngine;

public class CopyTransform : MonoBehaviour
{
    public Transform target;
    public bool copyRotation = true;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Snaps on enable so the object is placed before the first physics step.
    /// </summary>
    private void OnEnable() {
        Refresh();
    }

    private void FixedUpdate() {
        Refresh();
    }

    /// <summary>
    /// With no target nothing changes; position and rotation are world space.
    /// </summary>
    void Refresh() {
        if (target != null) {
            transform.position = target.position;
            if (copyRotation) {
                transform.rotation = target.rotation;
            }
        }
    }
}
