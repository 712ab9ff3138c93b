using UnityEngine;
using PelveVia.UI;

namespace PelveVia.Player
{
    /// <summary>
    /// The player's account (a guest account here), their score submissions and their form.
    /// </summary>
    public class GC_PlayerManager : GC_BaseManager
    {
        public const string SAVE_KEY = "Player";

        /// <summary>The account, or null before a login.</summary>
        public GC_PlayerAccount Account { get; private set; }

        public bool IsAccountExist
        {
            get { return Account != null; }
        }

        public override void GC_Init()
        {
            string json = GC.Save.Load(SAVE_KEY);
            Account = json == "" ? null : JsonUtility.FromJson<GC_PlayerAccount>(json);
            GC.Trace.Log("Player: " + (IsAccountExist ? Account.name : "no account"));
        }

        /// <summary>Makes and saves a guest account with a random nickname.</summary>
        public void GuestLogin()
        {
            Account = new GC_PlayerAccount { name = NicknameCreater.GetRndName(), isGuest = true };
            GC.Save.Save(SAVE_KEY, JsonUtility.ToJson(Account));
            GC.Trace.Log("Guest login: " + Account.name);
        }

        /// <summary>Puts the account's score on the local board of ranking.</summary>
        public void SubmitScore(GC_RankingData ranking, float score)
        {
            if (!IsAccountExist) return;
            GC.LocalScore.Submit(ranking.tag, Account.name, score);
            GC.Trace.Log("Submit score: " + ranking.tag + " " + Account.name + " " + (int)score);
        }

        public GC_UIForm PlayerCenter()
        {
            return GC.UI.Open(GC_UIPlayerCenter.TAG);
        }
    }
}
