/*
 * Player center form. Opening it fills in the localized title and close text and shows the
 * account's name, or a localized no-account text before a login. The close button closes the form.
 */
using UnityEngine.UI;
using PelveVia.UI;

namespace PelveVia.Player
{
    /// <summary>
    /// Player center form: the account's name and a close button.
    /// </summary>
    public class GC_UIPlayerCenter : GC_UIForm
    {
        public const string TAG = "GC Player Center";

        public Text titleTxt;
        public Text nameTxt;
        public GC_UIButton closeBtn;

        public override void Awake()
        {
            base.Awake();
            closeBtn.ClickListener += CloseBtn_ClickListener;
        }

        public override void FormOpen()
        {
            base.FormOpen();
            titleTxt.text = GC.Localization.Dict.GetDictByTag("player.title");
            closeBtn.Title = GC.Localization.Dict.GetDictByTag("common.close");
            // Checked at each open, so a guest login made while the form was closed shows on the
            // next open.
            nameTxt.text = GC.Player.IsAccountExist
                ? GC.Player.Account.name
                : GC.Localization.Dict.GetDictByTag("player.noAccount");
        }

        void CloseBtn_ClickListener(GC_UIButton e)
        {
            GC.UI.FormClose(this);
        }

        public override void FormClose()
        {
            closeBtn.ClickListener -= CloseBtn_ClickListener;
            base.FormClose();
        }
    }
}
