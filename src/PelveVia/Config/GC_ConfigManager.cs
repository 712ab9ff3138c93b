using UnityEngine;

namespace PelveVia.Config
{
    /// <summary>
    /// The game's settings from the inspector: frame rate, save tag, data version, boards, links.
    /// </summary>
    public class GC_ConfigManager : GC_BaseManager
    {
        public int targetFrameRate = 60;
        /// <summary>Prefix of every saved key.</summary>
        public string gameTag = "";
        /// <summary>Folder of the data files under StreamingAssets.</summary>
        public string streamingAssetsVersion = "0.0.1";
        public GC_RankingData[] ranking;
        public string taptapURL = "";
        public string bilibiliURL = "";
        public string youtubeURL = "";
        public string facebookURL = "";
        public string twitterURL = "";

        public override void GC_Init()
        {
            GC.Trace.Log("Config: " + gameTag + " " + streamingAssetsVersion);
        }
    }
}
