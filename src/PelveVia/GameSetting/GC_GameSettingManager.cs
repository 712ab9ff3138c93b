/*
 * Holds the player's settings: GC_Init reads them from GC.Save under SAVE_KEY, Save writes them
 * back as JSON, and OpenUI shows the settings form.
 */
using UnityEngine;
using PelveVia.UI;

namespace PelveVia.GameSetting
{
    /// <summary>
    /// The player's settings, loaded and saved through GC.Save, and the form that changes them.
    /// </summary>
    public class GC_GameSettingManager : GC_BaseManager
    {
        public const string SAVE_KEY = "GameSetting";

        public GC_GameSettingData Setting { get; private set; }

        public override void GC_Init()
        {
            string json = GC.Save.Load(SAVE_KEY);
            // An empty saved string means nothing was stored yet. Both that and a null parse fall
            // back to defaults, so Setting is never null after GC_Init.
            Setting = json == "" ? null : JsonUtility.FromJson<GC_GameSettingData>(json);
            if (Setting == null) Setting = new GC_GameSettingData();
            GC.Trace.Log("GameSetting: sound " + Setting.soundEffect + ", music " + Setting.backgroundMusic + ", " + Setting.language);
        }

        public void Save()
        {
            GC.Save.Save(SAVE_KEY, JsonUtility.ToJson(Setting));
        }

        public GC_UIForm OpenUI()
        {
            return GC.UI.Open(GC_UIGameSetting.TAG);
        }
    }
}
