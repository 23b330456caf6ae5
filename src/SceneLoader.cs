using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    public static SceneLoader Instance;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Loads the named scene. Null reloads the current one.
    /// </summary>
    public void LoadLevelByName(string sceneName)
    {
        SceneManager.LoadScene(sceneName ?? GetCurrSceneName());
    }

    /// <summary>
    /// Loads the scene after the current one in the build order.
    /// </summary>
    public void LoadNextScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    public string GetCurrSceneName()
    {
        return SceneManager.GetActiveScene().name;
    }
}
