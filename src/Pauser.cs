/*
 * Toggles pause with a key by setting time scale to zero and pausing the music, raising an event
 * on each change.
 */
using UnityEngine;
using UnityEngine.Events;

public class Pauser : MonoBehaviour
{
    public bool paused;
    public UnityEvent pauseEvent;
    public UnityEvent resumeEvent;
    public KeyCode pauseKey = KeyCode.P;
    public AudioSource music;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Pause and Resume are public, so buttons can call them as well.
        if (Input.GetKeyDown(pauseKey)) {            
            if (paused) {
                Resume();
            } else {
                Pause();
            }
        }
    }

    public void Pause() {
        pauseEvent.Invoke();
        paused = true;
        // Zero time scale also freezes physics and scaled-time waits.
        Time.timeScale = 0;
        music.Pause();
    }

    public void Resume() {
        resumeEvent.Invoke();
        // Always restores 1, not whatever scale was in use before pausing.
        Time.timeScale = 1;
        music.UnPause();
        paused = false;
    }
}
