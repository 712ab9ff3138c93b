using System;
using System.Collections.Generic;

namespace PelveVia.LocalScore
{
    /// <summary>
    /// Every local board's entries, as saved.
    /// </summary>
    [Serializable]
    public class GC_LocalScoreData
    {
        public List<GC_LocalScoreLi> lis = new List<GC_LocalScoreLi>();
    }
}
