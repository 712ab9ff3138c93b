/*
 * Root form holding the home panel and the gaming panel, reachable through Instance. OpenUI opens
 * "UI Main" only while no instance exists. NewGame and BackHome switch which panel is visible.
 * MissionFinish sends the final score to the number animator on the score text.
 */
using UnityEngine;
using UnityEngine.UI;
using PelveVia.UI;

public class UI_Main : GC_UIForm
{
    public static UI_Main Instance
    {
        get; private set;
    }

    /// <summary>
    /// 打开窗体
    /// </summary>
    public static void OpenUI()
    {
        if (Instance == null)
        {
            Instance = GC.UI.Open("UI Main","") as UI_Main;
        }
    }

    public UI_Gaming uiGameing;
    public UI_Home uiHome;

    public override void Awake()
    {
        base.Awake();

        // Sets Instance here as well, so it is filled however the form gets created.
        Instance = this;

        uiHome.G.SetActive(true);
        uiGameing.G.SetActive(false);
    }

    public void MissionFinish()
    {
        uiGameing.scoreTxt.GetComponent<UI_LerpNumber>().SetNum(GameData.Instance.Now.score, true);
    }

    public void NewGame()
    {
        uiHome.G.SetActive(false);
        uiGameing.G.SetActive(true);
    }

    public void BackHome()
    {
        uiHome.G.SetActive(true);
        uiGameing.G.SetActive(false);
    }

}
