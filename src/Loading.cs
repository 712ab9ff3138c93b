using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loading scene. Loads the scene that SceneJump left in nextSceneName.
/// </summary>
public class Loading : MonoBehaviour {

    void Start () {
        SceneManager.LoadScene(SceneJump.nextSceneName);
    }
}
