/*
 * Switches sets of GameObjects on or off and raises an event, with one set for entering and one
 * for exiting. Both handlers are public, so other events can call them directly.
 */
using UnityEngine;
using UnityEngine.Events;

public class ActivatorTrigger : MonoBehaviour
{
    public GameObject[] activationsOnEnter;
    public GameObject[] deactivationsOnEnter;
    [SerializeField] public UnityEvent eventsOnEnter;

    public GameObject[] activationsOnExit;
    public GameObject[] deactivationsOnExit;
    [SerializeField] public UnityEvent eventsOnExit;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnTriggerEnter() {
        for (int i = 0; i < activationsOnEnter.Length; i ++){
            if (activationsOnEnter[i] != null) {
                activationsOnEnter[i].SetActive(true);
            }
        }
        // Runs after the activations, so an object listed in both arrays ends inactive.
        for (int i = 0; i < deactivationsOnEnter.Length; i ++){
            if (deactivationsOnEnter[i] != null) {
                deactivationsOnEnter[i].SetActive(false); 
            }
        }
        // Invoked last, after every listed object has been switched; null array entries are
        // skipped.
        if (eventsOnEnter != null) {
            eventsOnEnter.Invoke();
        }
    }

    public void OnTriggerExit() {
        for (int i = 0; i < activationsOnExit.Length; i ++){
            if (activationsOnExit[i] != null) {
                activationsOnExit[i].SetActive(true);
            }
        }
        // As on enter, deactivation wins for an object listed in both exit arrays.
        for (int i = 0; i < deactivationsOnExit.Length; i ++){
            if (deactivationsOnExit[i] != null) {
                deactivationsOnExit[i].SetActive(false);
            }
        }
        if (eventsOnExit != null) {
            eventsOnExit.Invoke();
        }
    }
}
