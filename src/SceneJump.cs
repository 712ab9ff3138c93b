/*
 * Switches scenes after unloading unused assets and forcing garbage collection. The async path
 * stores the target in nextSceneName and loads the Loading scene first; the direct path loads the
 * target at once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 切换场景
/// </summary>
public class SceneJump
{
    public static string nextSceneName;
    public static void Jump(string sceneName, bool isAsync = true)
    {
        // 清除包括 图片,Prefab,GameObject 等任何资源
        // 需要配合 System.GC.Collect();
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        
        if (isAsync) {
            nextSceneName = sceneName;
            UnityEngine.SceneManagement.SceneManager.LoadScene("Loading");
        }
        else 
            UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);

    }
}
