using UnityEngine;
using UnityEngine.Events;

public class AnyKeyAction : MonoBehaviour
{
    public UnityEvent anyKeyPressedEvent;
    public bool pressed;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Latches after the first press, so the event fires only once unless pressed is cleared.
        if (pressed) {
            return;
        }

        if (Input.anyKeyDown || Input.GetButtonDown("Fire1") || Input.GetButtonDown("Jump")) {
            pressed = true;
            anyKeyPressedEvent.Invoke();
        }
    }
}
