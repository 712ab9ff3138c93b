/*
 * Assembles the framework's manager hierarchy and its form prefabs from blank placeholder objects,
 * then starts it. Build puts an inactive root over Runtime, Config and Platform branches and gives
 * each child node one manager component. It fills the config manager's fields and the prefab
 * manager's list, and adds GC only after the root is active, so GC wakes on a complete tree. Each
 * form builder makes an inactive UI root named by the form's TAG, wires its fields to labelled
 * children that At places, and registers the root as a prefab asset.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PelveVia.UI;
using B = Play.Build;

namespace Play
{
    /// <summary>
    /// Builds "_PelveVia": every framework manager at the path GC looks it up, the form prefabs
    /// and the on-screen tracer, then adds GC, whose Awake initialises them all.
    /// </summary>
    public static class PelveViaBuilder
    {
        /// <summary>
        /// The caller's prefabs are appended after the three framework forms, so the prefab
        /// manager's list always starts with those forms; an empty sequence leaves only the three.
        /// </summary>
        public static GameObject Build(IEnumerable<GameObject> gamePrefabs)
        {
            // The root stays inactive while nodes and components are added, so no component's
            // Awake runs on a half-built tree; they all wait for B.Activate near the end.
            GameObject root = B.Root("_PelveVia");
            Transform runtime = B.Node("Runtime", root.transform).transform;
            Transform config = B.Node("Config", root.transform).transform;
            Transform platform = B.Node("Platform", root.transform).transform;

            B.Node("Save", runtime, typeof(GC_SaveManager));
            GameObject trace = B.Node("Trace", runtime, typeof(PelveVia.Trace.GC_TraceManager));
            // The tracer is built under the trace node and stored in the manager's field before
            // activation, so the field is already set when the manager wakes.
            trace.GetComponent<PelveVia.Trace.GC_TraceManager>().tracer = Tracer(trace.transform);

            var cfg = B.Node("Game Config", config, typeof(PelveVia.Config.GC_ConfigManager))
                .GetComponent<PelveVia.Config.GC_ConfigManager>();
            // targetFrameRate also sets the simulated frame length in Session, where 60 gives 1/60
            // s per frame.
            cfg.targetFrameRate = 60;
            cfg.gameTag = "BallGame";
            cfg.streamingAssetsVersion = "0.0.1";
            cfg.ranking = new GC_RankingData[] { new GC_RankingData { rankIndex = 0, tag = "score" } };
            cfg.taptapURL = "https://example.com/forum";
            cfg.youtubeURL = "https://example.com/video";

            var prefab = B.Node("Prefab Setting", config, typeof(PelveVia.Prefab.GC_PrefabManager))
                .GetComponent<PelveVia.Prefab.GC_PrefabManager>();
            prefab.prefabs = new List<GameObject> { GameSettingForm(), PlayerCenterForm(), RankingForm() };
            prefab.prefabs.AddRange(gamePrefabs);
            B.Node("Game Setting", config, typeof(PelveVia.GameSetting.GC_GameSettingManager));

            B.Node("Event", runtime, typeof(PelveVia.Event.GC_EventManager));
            B.Node("Network", runtime, typeof(PelveVia.Network.NetworkManager));
            B.Node("WebRequest", runtime, typeof(PelveVia.WebRequest.GC_WebRequestManager));
            B.Node("Localization", runtime, typeof(PelveVia.Localization.GC_LocalizationManager));
            B.Node("Scene", runtime, typeof(PelveVia.Scene.GC_SceneManager));
            B.Node("Director", runtime, typeof(PelveVia.Director.GC_DirectorManager));
            GameObject ui = B.Node("UI", runtime, typeof(PelveVia.UI.GC_UIManager));
            // The canvas is a UI child of the UI manager's node, sized 1280 by 720, and is handed
            // to the manager through its canvas field.
            GameObject canvas = B.Ui("Canvas", ui.transform, typeof(Canvas));
            ((RectTransform)canvas.transform).sizeDelta = new Vector2(1280, 720);
            ui.GetComponent<PelveVia.UI.GC_UIManager>().canvas = canvas.GetComponent<Canvas>();

            B.Node("Local Score", platform, typeof(PelveVia.LocalScore.GC_LocalScoreManager));
            B.Node("Player", platform, typeof(PelveVia.Player.GC_PlayerManager));
            B.Node("Store", platform, typeof(PelveVia.Store.GC_StoreManager));
            B.Node("Ranking", platform, typeof(PelveVia.Rank.GC_UIRankingManager));

            // Activation comes before AddComponent<GC>, so every manager under the root has
            // already woken when GC is added and wakes in turn.
            B.Activate(root);
            root.AddComponent<GC>();
            return root;
        }

        /// <summary>The on-screen log, closed: a box with the text, clear and close; open outside it.</summary>
        static GC_Tracer Tracer(Transform parent)
        {
            // The GC_Tracer sits on the outer node together with the open button, while the text,
            // clear and close live under Box; hiding Box leaves only the open button showing.
            GC_Tracer t = B.Ui("Tracer", parent, typeof(GC_Tracer)).GetComponent<GC_Tracer>();
            Transform box = B.Ui("Box", t.transform).transform;
            t.text = B.Label("Text", box);
            t.clearBtn = B.Button("Clear", box, "Clear");
            t.closeBtn = B.Button("Close", box, "Close");
            t.openBtn = B.Button("Open", t.transform, "Log");
            box.gameObject.SetActive(false);
            return t;
        }

        static GameObject GameSettingForm()
        {
            // The root is named after the form class's TAG constant and built with a
            // RectTransform.
            GameObject root = B.Root(PelveVia.GameSetting.GC_UIGameSetting.TAG, true);
            var f = root.AddComponent<PelveVia.GameSetting.GC_UIGameSetting>();
            f.titleTxt = At(B.Label("Title", root.transform), 0, 200);
            f.soundBtn = At(B.Button("Sound", root.transform), 0, 80);
            f.musicBtn = At(B.Button("Music", root.transform), 0, 0);
            // The social panel's item prefab is set straight after the panel is placed; SocialLi
            // builds it as a separate asset, not as a child of this form.
            f.social = At(B.Ui("Social", root.transform, typeof(GC_UISocial)).GetComponent<GC_UISocial>(), 0, -120);
            f.social.liPrefab = SocialLi();
            f.closeBtn = At(B.Button("Close", root.transform), 0, -240);
            return B.Prefab(root);
        }

        /// <summary>
        /// Returns the component rather than the GameObject because liPrefab takes a GC_UISocialLi;
        /// the Image and GC_UIButton sit on the same object as the item.
        /// </summary>
        static GC_UISocialLi SocialLi()
        {
            GameObject root = B.Root("GC Social Li", true);
            root.AddComponent<Image>();
            root.AddComponent<GC_UIButton>();
            GC_UISocialLi li = root.AddComponent<GC_UISocialLi>();
            B.Prefab(root);
            return li;
        }

        static GameObject PlayerCenterForm()
        {
            GameObject root = B.Root(PelveVia.Player.GC_UIPlayerCenter.TAG, true);
            var f = root.AddComponent<PelveVia.Player.GC_UIPlayerCenter>();
            f.titleTxt = At(B.Label("Title", root.transform), 0, 200);
            f.nameTxt = At(B.Label("Name", root.transform), 0, 60);
            f.closeBtn = At(B.Button("Close", root.transform), 0, -240);
            return B.Prefab(root);
        }

        static GameObject RankingForm()
        {
            GameObject root = B.Root(PelveVia.Rank.GC_UIRanking.TAG, true);
            var f = root.AddComponent<PelveVia.Rank.GC_UIRanking>();
            f.titleTxt = At(B.Label("Title", root.transform), 0, 200);
            f.listTxt = At(B.Label("List", root.transform), 0, 0);
            f.closeBtn = At(B.Button("Close", root.transform), 0, -240);
            return B.Prefab(root);
        }

        /// <summary>
        /// Sets the component's anchored position and returns the component, so it can be assigned
        /// inline. The cast throws InvalidCastException when the transform is not a RectTransform,
        /// as for an object made by B.Node. For example, At(label, 0, -240) puts the label 240
        /// units below its anchor.
        /// </summary>
        static T At<T>(T c, float x, float y) where T : Component
        {
            ((RectTransform)c.transform).anchoredPosition = new Vector2(x, y);
            return c;
        }
    }
}
