/*
 * Mission-end form. FormOpen plays a sound, fades the background, hides all buttons and schedules
 * the reveal: the colour table at 0.2 seconds, the star grade at 1.5, an optional new-record
 * banner at 3, and StopRecording at 3 seconds, or 5 after a new record, which shows the buttons
 * and ends the recording. The four buttons share one click handler that routes by reference to the
 * Game or recording controller.
 */
using UnityEngine;
using UnityEngine.UI;
using PelveVia.UI;

public class UI_MIssionFinish : PelveVia.UI.GC_UIForm
{
    // --------
    public MissionGrade gradePrefab;
    // --------
    public Text titleTxt;
    public RectTransform table;
    public RectTransform gradePoint;

    public GC_UIButton btnBack;
    public GC_UIButton btnReplay;
    public GC_UIButton btnNext;
    public GC_UIButton btnRecordPlay;

    public override void Awake()
    {
        base.Awake();

        // Subscribed once in Awake and removed in FormClose.
        btnBack.ClickListener += Btn_ClickListener;
        btnReplay.ClickListener += Btn_ClickListener;
        btnNext.ClickListener += Btn_ClickListener;
        btnRecordPlay.ClickListener += Btn_ClickListener;
    }

    private void Btn_ClickListener(GC_UIButton e)
    {
        if (e == btnBack)
        {
            Game.Instance.BackHome();
        }
        else if (e == btnReplay)
        {
            Game.Instance.Replay();
        }
        else if (e == btnNext)
        {
            Game.Instance.NextMission();
        }
        else if(e== btnRecordPlay)
        {
            EveryPlayController.Instance.PlayLastRecording();
        }

    }

    public override void FormOpen()
    {
        base.FormOpen();
                
        // 播放声音
        if(GC.GameSetting.Setting.soundEffect)
            GC.Director.Sound.Play("Mission Finish Cool",PelveVia.Director.GC_SoundType.Sound,0.5F);

        // 背景变暗
        PelveVia.UI.GC_UIEffect uips = PelveVia.UI.GC_UIEffect.Get(T.Find("Bg").gameObject);
        PelveVia.UI.GC_UIEffectFade uip = new PelveVia.UI.GC_UIEffectFade(uips);
        uip.Fade(0.04f, 0, 1, 0);
        uips.Run();

        // 标题
        if(GameData.Instance.Now.isMissionWin == false){
            // Only the failure title is set here; on a win the title keeps its existing text.
            titleTxt.text = "MIssion Failed";
        }


        // 按钮
        btnBack.G.SetActive(false);
        btnReplay.G.SetActive(false);
        btnNext.G.SetActive(false);
        btnRecordPlay.G.SetActive(false);

        Invoke("TdOpen",0.2f);
        Invoke("GradeOpen",1.5f);

        if(GameData.Instance.Now.isNewRecord){
            Invoke("NewRecord",3f);
            Invoke("StopRecording",5f);
        }else{
            Invoke("StopRecording",3f);
        }

    }

    void GradeOpen(){

        // Star is set on the fresh instance before GC.UI.AddCoverPrefab attaches it under
        // gradePoint.
        MissionGrade md = Instantiate<MissionGrade>(gradePrefab,Vector3.zero,Quaternion.identity);
        md.Star = GameData.Instance.Now.gradeStar;
        
        GC.UI.AddCoverPrefab(md.G,gradePoint,this);
    }

    void TdOpen(){


        // 方块统计
        PhysicBoxColor[] cts = new PhysicBoxColor[]{
            PhysicBoxColor.White,
            PhysicBoxColor.Green,
            PhysicBoxColor.Red,
            PhysicBoxColor.Yellow,
            PhysicBoxColor.Purple,
            PhysicBoxColor.Black,
            PhysicBoxColor.Gray
        };

        for (int i = 0; i < cts.Length; i++)
        {
            UI_MIssionFinish_CubeTd td = GC.UI.GetWeiget("UI MIssionFinish Td").GetComponent<UI_MIssionFinish_CubeTd>();
            td.T.SetParent(table,false);
            td.Init(cts[i],i);
        }

    }

    void NewRecord(){

        GameObject nr = GC.Prefab.Get("New Record");
        GC.UI.AddCoverPrefab(nr,T,this);

    }

    void StopRecording()
    {


        // 按钮
        btnBack.G.SetActive(true);
        btnReplay.G.SetActive(true);
        btnNext.G.SetActive(true);


        // The record-play button appears with a damping pop only when the recording controller is
        // active, and only then is StopRecording called on it.
        if(EveryPlayController.Instance.IsActive == true)
        {
            btnRecordPlay.G.SetActive(true);
            PelveVia.UI.GC_UIEffect uips = PelveVia.UI.GC_UIEffect.Get(btnRecordPlay.G);
            PelveVia.UI.GC_UIEffectDamping uip = new PelveVia.UI.GC_UIEffectDamping(uips);
            uip.Damping(Vector2.zero,1.3f,0.1f,0.9f);
            uips.Run();

            EveryPlayController.Instance.StopRecording();
        }

        // 失败
        if(GameData.Instance.Now.isMissionWin == false){
            // A failed mission disables Next and switches it to its "Disabled" skin.
            btnNext.IsDisabled = true;
            btnNext.ActiveSkin("Disabled");
        }

        // 最后一关
        if(GameData.Instance.Now.mission == Scenery.Instance.configs.Length -1){
            btnNext.gameObject.SetActive(false);
        }
        
    }

    public override void FormClose()
    {
        // Cancels the pending reveals for table, grade and banner before unsubscribing.
        CancelInvoke("TdOpen");
        CancelInvoke("GradeOpen");
        CancelInvoke("NewRecord");


        btnBack.ClickListener -= Btn_ClickListener;
        btnReplay.ClickListener -= Btn_ClickListener;
        btnNext.ClickListener -= Btn_ClickListener;
        btnRecordPlay.ClickListener -= Btn_ClickListener;

        base.FormClose();
    }

}
