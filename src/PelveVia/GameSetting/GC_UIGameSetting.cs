/*
 * Settings form. Each toggle flips one flag of the shared setting data, saves it through the
 * settings manager and refreshes the button titles. The music toggle also stops or restarts
 * playing music at once. Handlers are added in Awake and removed in FormClose, which also calls
 * Del on the links bar when one is set.
 */
using UnityEngine.UI;
using PelveVia.UI;

namespace PelveVia.GameSetting
{
    /// <summary>
    /// Settings form: sound effect and music toggles that save at once, the links bar and close.
    /// </summary>
    public class GC_UIGameSetting : GC_UIForm
    {
        public const string TAG = "GC Game Setting";

        public Text titleTxt;
        public GC_UIButton soundBtn;
        public GC_UIButton musicBtn;
        public GC_UIButton closeBtn;
        public GC_UISocial social;

        public override void Awake()
        {
            base.Awake();
            soundBtn.ClickListener += Btn_ClickListener;
            musicBtn.ClickListener += Btn_ClickListener;
            closeBtn.ClickListener += Btn_ClickListener;
        }

        public override void FormOpen()
        {
            base.FormOpen();
            titleTxt.text = GC.Localization.Dict.GetDictByTag("setting.title");
            closeBtn.Title = GC.Localization.Dict.GetDictByTag("common.close");
            Refresh();
        }

        void Btn_ClickListener(GC_UIButton e)
        {
            GC_GameSettingData s = GC.GameSetting.Setting;
            if (e == soundBtn)
            {
                // No immediate action is needed here, because GC_Sound.Play checks this flag for
                // each new effect.
                s.soundEffect = !s.soundEffect;
            }
            else if (e == musicBtn)
            {
                s.backgroundMusic = !s.backgroundMusic;
                GC.Director.Sound.MusicOn(s.backgroundMusic);
            }
            else if (e == closeBtn)
            {
                GC.UI.FormClose(this);
                // Returns early, so a form that is closing is neither saved nor refreshed.
                return;
            }
            GC.GameSetting.Save();
            Refresh();
        }

        void Refresh()
        {
            GC_GameSettingData s = GC.GameSetting.Setting;
            // Titles are rebuilt from the dictionary so they follow the active language: the label
            // text, a space, then the localized on or off text.
            soundBtn.Title = GC.Localization.Dict.GetDictByTag("setting.sound") + " " + OnOff(s.soundEffect);
            musicBtn.Title = GC.Localization.Dict.GetDictByTag("setting.music") + " " + OnOff(s.backgroundMusic);
        }

        string OnOff(bool on)
        {
            return GC.Localization.Dict.GetDictByTag(on ? "setting.on" : "setting.off");
        }

        public override void FormClose()
        {
            soundBtn.ClickListener -= Btn_ClickListener;
            musicBtn.ClickListener -= Btn_ClickListener;
            closeBtn.ClickListener -= Btn_ClickListener;
            if (social != null) social.Del();
            base.FormClose();
        }
    }
}
