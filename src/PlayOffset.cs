using UnityEngine;

public class PlayOffset : MonoBehaviour
{
    AudioSource audioSource;
    public float delay;
    public bool useRandomOffset;
    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        if (useRandomOffset) {
            // Starts at a random point in the clip; needs an AudioSource with a clip.
            audioSource.time = audioSource.clip.length * Random.value;
        } else {
            // delay is a start offset into the clip in seconds, not a wait before playing.
            audioSource.time = delay;
        }
        audioSource.Play();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
