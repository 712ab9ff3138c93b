using PelveVia.UI;

namespace PelveVia.Rank
{
    /// <summary>
    /// Opens the ranking form on a board.
    /// </summary>
    public class GC_UIRankingManager : GC_BaseManager
    {
        /// <summary>Lists the board of r; null is the first configured board.</summary>
        public GC_UIForm OpenRanking(GC_RankingData r)
        {
            if (r == null) r = GC.Config.ranking[0];
            GC_UIRanking form = GC.UI.Open(GC_UIRanking.TAG) as GC_UIRanking;
            form.Show(r);
            return form;
        }
    }
}
