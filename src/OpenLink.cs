using UnityEngine;

public class OpenLink : MonoBehaviour
{
    public string url;
    public bool quitOnOpen;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Open() {
        Application.OpenURL(url);
        // The URL is opened before quitting; Quit does nothing in the editor.
        if (quitOnOpen) {
            Application.Quit();
        }
    }
}
