/*
 * In-game HUD. It refreshes every 0.1 s, copying score, best score and combos, total score,
 * mission progress and ball count from GameData. The pause button opens the pause UI and turns on
 * the blur. The Exit action stops recording and returns home. Closing the pause form removes both
 * handlers and turns the blur off.
 */
using UnityEngine;
using UnityEngine.UI;
using PelveVia.UI;

public class UI_Gaming : GC_UIWeiget
{
    public Text scoreTxt;
    public Text bestScoreTxt;
    public Text totalScoreTxt;
    public Text ballSumTxt;
    public Text progressTxt;
    public Image progressImg;

    public GC_UIButton pauseBtn;

    public UI_DoubleTips doubleTips;

    public UI_ColorHits colorHits;

    public override void Awake()
    {
        base.Awake();

        ElapseTime = 0.1f; //每0.1秒刷新界面
    }

    void Start()
    {
        progressImg.fillAmount = 0; //进度条上升演示游戏进度

        pauseBtn.ClickListener += PauseBtn_ClickListener;
    }

    private void PauseBtn_ClickListener(GC_UIButton e)
    {
        GC_UISimplePause sp = GC_UISimplePause.OpenUI();
        // Handlers are added on each pause and removed in Sp_CloseListener, so repeated pauses
        // don't stack them.
        sp.ActionListener += Sp_ActionListener;
        sp.closeListener += Sp_CloseListener;

        GC.Director.Cam.GetComponent<RapidBlurEffect>().enabled = true;
    }

    private void Sp_ActionListener(GC_UISimplePause e)
    {
        if (e.Action == SimplePauseAction.Exit)
        {
            EveryPlayController.Instance.StopRecording();
            Game.Instance.BackHome();
        }
    }

    private void Sp_CloseListener(GC_UIForm e)
    {
        (e as GC_UISimplePause).ActionListener -= Sp_ActionListener;
        (e as GC_UISimplePause).closeListener -= Sp_CloseListener;

        GC.Director.Cam.GetComponent<RapidBlurEffect>().enabled = false;
    }

    public override void OnElapseUpdate()
    {
        // The cast truncates, so 12.9 shows as "12".
        scoreTxt.text = ((int)GameData.Instance.Now.score).ToString();

        // Size tags make the labels smaller than the numbers.
        bestScoreTxt.text = "<size=16>Best</size>" + ((int)GameData.Instance.Mission.GetActiveMissionBestScore())+ "  " + GameData.Instance.Mission.GetActiveMissionBestCombos() + "<size=14>Hits</size>";

        totalScoreTxt.text = "<size=16>Total</size>" + ((int)GameData.Instance.Mission.GetTotalScore());

        progressTxt.text = GameData.Instance.Now.ActiveMissionProgressFormat();
        // Image.fillAmount is clamped to the range 0 to 1.
        progressImg.fillAmount = GameData.Instance.Now.ActiveMissionProgress;

        ballSumTxt.text = GameData.Instance.Now.ballNum.ToString();
    }
}
