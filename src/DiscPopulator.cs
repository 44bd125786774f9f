/*
 * Editor tool that scatters copies of a prefab over ground in a ring around this object, and can
 * delete them again. Generate picks random points at a radius between minRadius and maxRadius,
 * raycasts down from rayStartHeight onto groundLayerMask, and places a randomly scaled and rotated
 * child at each hit; ClearChildren destroys every child of this transform.
 */
using UnityEngine;

public class DiscPopulator : MonoBehaviour
{
    public Transform prefab;
    public LayerMask groundLayerMask;
    public Collider[] exclusionZones;
    public float minScale = 0.1f;
    public float maxScale = 10f;
    public Vector3 minRotation = new Vector3(-10f, -360f, -10f);
    public Vector3 maxRotation = new Vector3(10f, 360f, 10f);
    public float minDepth = -1f;
    public float maxDepth = -3f;    
    public int amount = 100;
    public float minRadius = 64;
    public float maxRadius = 200;
    public float rayStartHeight = 500f;
    public int maxTries = 16;
    

    // The Opposite of Areas of Interest
    [ContextMenu("Generate")]
    void Generate() {
        Vector3 origin = transform.position;
        for (int i = 0; i < amount; i ++) {
            // Each copy gets up to maxTries attempts; if none hits ground, it is skipped, so fewer
            // than amount copies may be made.
            for (int tries = 0; tries < maxTries; tries ++) {
                float radius = Random.Range(minRadius, maxRadius);
                float angle = Random.value * Mathf.PI * 2;
                // Point on a horizontal circle: radius 100 at angle π/2 gives offset (0,
                // rayStartHeight, 100).
                Vector3 startPos = origin + new Vector3(Mathf.Cos(angle) * radius, rayStartHeight, Mathf.Sin(angle) * radius);

                RaycastHit hitResult;

                // Attempt to find ground    
                if (Physics.Raycast(startPos, Vector3.down, out hitResult, 1000, groundLayerMask)) {
                    
                    float scale = Random.Range(minScale, maxScale);
                    // Depth scales with the copy: depth -2 and scale 3 place it 6 units below the
                    // hit; the default depths are negative, so copies sink into the ground.
                    startPos = hitResult.point + Vector3.up * Random.Range(minDepth, maxDepth) * scale; 
                    
                    // Rotation
                    Quaternion rotation = prefab.rotation * Quaternion.Euler(Random.Range(minRotation.x, maxRotation.x), Random.Range(minRotation.y, maxRotation.y), Random.Range(minRotation.z, maxRotation.z));
                    // The random Euler offset is applied after the prefab's own rotation; copies
                    // are parented to this object.
                    var t = Instantiate(prefab, startPos, rotation, transform);
                    // Multiplies the prefab's existing scale rather than replacing it.
                    t.localScale *= scale;  

                    // Stops retrying once this copy is placed.
                    break;
                }
            }
        }
    }

    [ContextMenu("Clear Children")]
    public void ClearChildren() {
        int childCount = transform.childCount;
        // Goes backwards since DestroyImmediate removes each child at once, shifting later
        // indices.
        for (int i = childCount - 1; i >= 0; i --) {
            var child = transform.GetChild(i);
            Object.DestroyImmediate(child.gameObject);
        }
    }
}
