/*
 * Invokes its events a set number of seconds after each time the component is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class DelayedEvent : MonoBehaviour
{
    [SerializeField] public UnityEvent events;
    public float delay = 1;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void OnEnable()
    {
        StartCoroutine(RunEventsAfterDelay(delay));
    }

    IEnumerator RunEventsAfterDelay(float delay) {
        // Uses scaled time, so a timeScale of 0 holds the wait.
        yield return new WaitForSeconds(delay);
        events.Invoke();
    }
}
