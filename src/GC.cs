/*
 * Builds the shared services at startup: Awake marks this object to survive scene loads, then
 * ComponentInit finds the scene object "_PelveVia" and looks up each manager component at a fixed
 * child path under "Runtime", "Config" or "Platform", storing it in a static property and calling
 * its GC_Init before moving to the next. The services are reachable as GC.Save, GC.Config and so
 * on once Awake has finished, and are null before that. Config has to be loaded before Awake reads
 * the target frame rate from it.
 */
using UnityEngine;
using System;

/// <summary>
/// Persistent root that builds every shared service from children of the scene object "_PelveVia".
/// </summary>
public class GC : MonoBehaviour
{
    //获取自身
    public static GC G { get; private set; }
    
    // 架构模块
    public static PelveVia.Config.GC_ConfigManager Config { get; private set; }
    /// <summary>
    /// Like every service property here, assigned only by ComponentInit through its private setter.
    /// </summary>
    public static PelveVia.Prefab.GC_PrefabManager Prefab { get; private set; }
    public static PelveVia.GameSetting.GC_GameSettingManager GameSetting { get; private set; }
    public static PelveVia.Trace.GC_TraceManager Trace { get; private set; }
    public static PelveVia.Network.NetworkManager Network { get; private set; }
    public static PelveVia.WebRequest.GC_WebRequestManager WebRequest { get; private set; }
    public static GC_SaveManager Save { get; private set; }
    public static PelveVia.Localization.GC_LocalizationManager Localization { get; private set; }
    public static PelveVia.Event.GC_EventManager Event { get; private set; }
    public static PelveVia.Scene.GC_SceneManager Scene { get; private set; }
    public static PelveVia.UI.GC_UIManager UI { get; private set; }
    public static PelveVia.Director.GC_DirectorManager Director { get; private set; }


    // 平台模块
    public static PelveVia.Player.GC_PlayerManager Player { get; private set; }
    public static PelveVia.LocalScore.GC_LocalScoreManager LocalScore { get; private set; }
    public static PelveVia.Store.GC_StoreManager Store { get; private set; }
    public static PelveVia.Rank.GC_UIRankingManager Ranking { get; private set; }




    //模块初始化
    static void ComponentInit()
    {
        //载入GCObject
        G = GameObject.Find("_PelveVia").GetComponent<GC>();

        //载入数据管理
        Save = G.transform.Find("Runtime/Save").GetComponent<GC_SaveManager>();
        // Each lookup is followed at once by GC_Init, so initialisation runs in the order written:
        // Save and Trace first, then the config group, then the runtime managers, then the
        // platform ones. A missing child path makes Find return null and the GetComponent call
        // throw, so no later service gets set up.
        Save.GC_Init();

        //载入日志管理       
        Trace = G.transform.Find("Runtime/Trace").GetComponent<PelveVia.Trace.GC_TraceManager>();
        Trace.GC_Init();

        //载入配置管理
        Config = G.transform.Find("Config/Game Config").GetComponent<PelveVia.Config.GC_ConfigManager>();
        Config.GC_Init();

        //载入不同平台后不需要进行不同UI的配置文件
        Prefab = G.transform.Find("Config/Prefab Setting").GetComponent<PelveVia.Prefab.GC_PrefabManager>();
        Prefab.GC_Init();

        //载入游戏设置
        GameSetting = G.transform.Find("Config/Game Setting").GetComponent<PelveVia.GameSetting.GC_GameSettingManager>();
        GameSetting.GC_Init();

        //载入事件管理
        Event = G.transform.Find("Runtime/Event").GetComponent<PelveVia.Event.GC_EventManager>();
        Event.GC_Init();

        //载入网络管理
        Network = G.transform.Find("Runtime/Network").GetComponent<PelveVia.Network.NetworkManager>();
        Network.GC_Init();

        //载入Web请求管理
        WebRequest = G.transform.Find("Runtime/WebRequest").GetComponent<PelveVia.WebRequest.GC_WebRequestManager>();
        WebRequest.GC_Init();

        //载入本地化设置(语言切换)
        Localization = G.transform.Find("Runtime/Localization").GetComponent<PelveVia.Localization.GC_LocalizationManager>();
        Localization.GC_Init();

        //载入场景管理
        Scene = G.transform.Find("Runtime/Scene").GetComponent<PelveVia.Scene.GC_SceneManager>();
        Scene.GC_Init();

        //载入动画管理
        Director = G.transform.Find("Runtime/Director").GetComponent<PelveVia.Director.GC_DirectorManager>();
        Director.GC_Init();

        //载入界面管理
        UI = G.transform.Find("Runtime/UI").GetComponent<PelveVia.UI.GC_UIManager>();
        UI.GC_Init();

        //载入本地记分板
        LocalScore = G.transform.Find("Platform/Local Score").GetComponent<PelveVia.LocalScore.GC_LocalScoreManager>();
        LocalScore.GC_Init();

        //载入玩家管理
        Player = G.transform.Find("Platform/Player").GetComponent<PelveVia.Player.GC_PlayerManager>();
        Player.GC_Init();

        //载入充值
        Store = G.transform.Find("Platform/Store").GetComponent<PelveVia.Store.GC_StoreManager>();
        Store.GC_Init();

        //载入排行榜
        Ranking = G.transform.Find("Platform/Ranking").GetComponent<PelveVia.Rank.GC_UIRankingManager>();
        Ranking.GC_Init();

        // Reached only when all sixteen services were found and initialised without throwing.
        Trace.Success("PelveViaFramework Init Success!!!");
        Trace.Hr();
    }

    // 部分组件注册标记
    public static bool isGCPause = false;

    void Awake(){
        // DontDestroyOnLoad keeps this object's GameObject across scene loads; every Awake of a GC
        // still reruns the whole initialisation and reassigns each static.
        DontDestroyOnLoad(this);
        ComponentInit();

        // Reads Config, so it has to come after ComponentInit.
        Application.targetFrameRate = Config.targetFrameRate;

    }
}
