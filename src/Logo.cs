/*
 * After sleepTime seconds, loads the scene named nextSceneName, unless that name is null or empty.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[DisallowMultipleComponent]
public class Logo : MonoBehaviour {
    public string nextSceneName;
    public float sleepTime = 5.0f;

    public Logo()
    {
    }

    // Use this for initialization
    void Start()
    {
		// Invoke finds LoadScene by its string name, so renaming that method silently stops the
		// delayed load.
		Invoke("LoadScene", sleepTime);
    }

    void LoadScene()
    {
        if (string.IsNullOrEmpty(nextSceneName))
        {
            return;
        }
        SceneManager.LoadScene(nextSceneName);
    }
}
