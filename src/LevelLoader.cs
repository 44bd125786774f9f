using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelLoader : MonoBehaviour
{
    public int sceneToLoad = 1;

    // Start is called before the first frame update
    void Start()
    {
        // Replaces this scene by build index as soon as it starts; the default 1 is the second
        // scene in the build list.
        SceneManager.LoadSceneAsync(sceneToLoad);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
