/*
 * Marks a checkpoint reached the first time a collider stays in its trigger, plays its sound if an
 * AudioSource is attached, and stores its checkpointValue in a static shared by all checkpoints.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CheckPoint : MonoBehaviour
{
    public bool entered;
    public Transform spawnPoint;
    public string checkpointBlurb;
    AudioSource audioSource;

    public static int lastCheckpointReached = 0;
    public int checkpointValue = 1;
    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerStay(Collider other) {
        // entered never resets here, so each checkpoint fires once.
        if (entered) {
            return;
        }

        CheckPointReached();
    }

    public void CheckPointReached() {
        Debug.Log("Checkpoint reached" + this.gameObject.name);
        if (audioSource) {
            audioSource.enabled = true;
            audioSource.Play();
        }

        entered = true;
        Vector3 worldPos = spawnPoint.position;

        // Overwrites rather than keeping the highest, so reaching a lower-valued checkpoint later
        // lowers it.
        lastCheckpointReached = checkpointValue;
    }
}
