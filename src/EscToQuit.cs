using UnityEngine;

public class EscToQuit : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.Escape)) {
            // GetKey, not GetKeyDown, so holding the key quits on any frame; Quit has no effect in
            // the editor.
            Application.Quit();
        }
    }
}
