using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelChange : MonoBehaviour
{
    // Start is called before the first frame update
    void Start() { }

    // Update is called once per frame
    void Update() { }

    /// <summary>
    /// Loads the scene at build index 1.
    /// </summary>
    public void ChangeLevel()
    {
        SceneManager.LoadScene(1);
    }

    public void QuitGame()
    {
        // Has no effect in the editor.
        Application.Quit();
    }
}
