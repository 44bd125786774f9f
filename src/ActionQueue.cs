/*
 * Plays back a timed list of UnityEvents, or records the timing of such a list from Jump presses.
 * In playback, Update fires entries in order whenever the clock reaches nextEventTime, schedules
 * the next one by the fired entry's duration, and disables the component after the last. The clock
 * is the music's playback time when musicTime is set, otherwise game time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

[System.Serializable]
public class ActionEvent {
    public UnityEvent action;
    public float duration = 1f;
}

public class ActionQueue : MonoBehaviour
{
    public List<ActionEvent> events;
    public int nextStep;
    public float nextEventTime;
    public bool recordMode;

    public AudioSource musicTime;
    float startTime;
    float totalTime;

    // Start is called before the first frame update
    void Start()
    {
        if (recordMode) {
            events.Clear();
        }
    }

    private void Update() {
        float time = musicTime ? musicTime.time : Time.time; 
        if (recordMode) {
            if (Input.GetButtonDown("Jump")) {
                if (events.Count > 0) {
                    // Each press closes the previous entry, whose duration becomes the gap between
                    // the two presses; presses at 2.0 and 3.5 give 1.5.
                    events[events.Count - 1].duration = time - startTime;
                }   else {
                    // Only the first press sets when playback will start.
                    nextEventTime = time;
                }
                var e = new ActionEvent();
                startTime = time;
                events.Add(e);
            }
        } else {
            if (nextStep >= events.Count) {
                enabled = false;
                return;
            }
            if (time >= nextEventTime) {
                ActionEvent currentEvent = events[nextStep];
                currentEvent.action.Invoke();
                // Measured from the moment of firing, not the scheduled time, so a late frame
                // shifts every following event.
                nextEventTime = time + currentEvent.duration;
                nextStep ++;
            }
        }
    }

    public IEnumerator CutsceneEventCoroutine(ActionEvent actionEvent) {
        // Waits one frame before invoking.
        yield return 0;
        actionEvent.action.Invoke();
    }
}
