/*
 * Ranking form. Show reads a board's entries from the local scores, already sorted best first, and
 * joins them into one text; an empty board shows a localized empty text.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using PelveVia.UI;
using PelveVia.LocalScore;

namespace PelveVia.Rank
{
    /// <summary>
    /// Ranking form: a board's entries, best first, and a close button.
    /// </summary>
    public class GC_UIRanking : GC_UIForm
    {
        public const string TAG = "GC Ranking";

        public Text titleTxt;
        public Text listTxt;
        public GC_UIButton closeBtn;

        public override void Awake()
        {
            base.Awake();
            closeBtn.ClickListener += CloseBtn_ClickListener;
        }

        /// <summary>Fills the list with the board's entries as "1. name score".</summary>
        public void Show(GC_RankingData r)
        {
            // Texts are set here, because this form does not override FormOpen.
            titleTxt.text = GC.Localization.Dict.GetDictByTag("ranking.title");
            closeBtn.Title = GC.Localization.Dict.GetDictByTag("common.close");
            List<GC_LocalScoreLi> lis = GC.LocalScore.GetList(r.tag);
            string s = "";
            for (int i = 0; i < lis.Count; i++)
            {
                // Scores are cut to whole numbers and lines are joined with newlines, so two
                // entries give "1. A 120" and then "2. B 95".
                s += (i > 0 ? "\n" : "") + (i + 1) + ". " + lis[i].name + " " + (int)lis[i].score;
            }
            listTxt.text = lis.Count > 0 ? s : GC.Localization.Dict.GetDictByTag("ranking.empty");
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
