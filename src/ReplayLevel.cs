/*
 * Reloads the active scene by its build index, immediately on Start and whenever ReloadLevel is
 * called.
 */
using UnityEngine.SceneManagement;

public class ReplayLevel : UnityEngine.MonoBehaviour
{
    void Start()
    {
        ReloadLevel();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ReloadLevel() {
        int level = SceneManager.GetActiveScene().buildIndex;
        SceneManager.LoadSceneAsync(level);
    }
}
