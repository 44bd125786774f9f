/*
 * Asset holding audio clips that hands out one picked at random.
 */
using UnityEngine;

[CreateAssetMenu]
public class AudioSet : ScriptableObject
{
    public AudioClip[] clips;

    public AudioClip randomClip {
        get {
            return clips[UnityEngine.Random.Range(0, clips.Length)];
        }
    }
}
