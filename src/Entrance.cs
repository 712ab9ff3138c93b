/*
 * Waits standingTime minus 1.5 seconds, starts fadeBg's fade-in, and when that fade reports
 * completion removes its own listener and jumps to the scene named toScene.
 */
using UnityEngine;

public class Entrance : MonoBehaviour {

    public Fade fadeBg;
    public string toScene = "";
    public float standingTime = 5;
    private AsyncOperation m_Async = null;

    void Start () {

        Invoke("FadeOut", standingTime-1.5f);

    }

    void FadeOut()
    {
        print("FadeOut");

        fadeBg.FadeinFinishListener += FadeBg_FadeinFinishListener;
        fadeBg.FadeIn(0.03f,1.1F);
    }

    private void FadeBg_FadeinFinishListener(Fade e)
    {
        e.FadeinFinishListener -= FadeBg_FadeinFinishListener;

        Jump();
    }

    void Jump()
    {
        // 跳转
        SceneJump.Jump(toScene,true);
    }
}
