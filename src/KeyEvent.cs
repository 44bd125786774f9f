using UnityEngine;
using UnityEngine.Events;

public class KeyEvent : MonoBehaviour
{
    public KeyCode keyCode;
    public UnityEvent action;

    public bool fired;
    public bool fireOnce = true;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // True unless fireOnce is set and it already fired; fired is still set in repeat mode but
        // ignored.
        if (fireOnce && !fired || !fireOnce) {
            if (Input.GetKeyDown(keyCode)) {
                fired = true;
                action.Invoke();
            }
        }
    }
}
