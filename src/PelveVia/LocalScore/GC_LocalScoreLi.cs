using System;

namespace PelveVia.LocalScore
{
    /// <summary>
    /// One entry of a local board: a player's best score on the board tagged tag.
    /// </summary>
    [Serializable]
    public class GC_LocalScoreLi
    {
        public string tag = "";
        public string name = "";
        public float score;
    }
}
