using System.Collections.Generic;
using UnityEngine;

namespace PelveVia.LocalScore
{
    /// <summary>
    /// Score boards kept on this device: per board tag, each name's best score.
    /// </summary>
    public class GC_LocalScoreManager : GC_BaseManager
    {
        public const string SAVE_KEY = "LocalScore";

        private GC_LocalScoreData m_Data;

        public override void GC_Init()
        {
            string json = GC.Save.Load(SAVE_KEY);
            m_Data = json == "" ? null : JsonUtility.FromJson<GC_LocalScoreData>(json);
            if (m_Data == null) m_Data = new GC_LocalScoreData();
            GC.Trace.Log("LocalScore: " + m_Data.lis.Count + " entries");
        }

        /// <summary>Keeps score as name's entry on the board when it beats the one there, and saves.</summary>
        public void Submit(string tag, string name, float score)
        {
            GC_LocalScoreLi li = m_Data.lis.Find(l => l.tag == tag && l.name == name);
            if (li == null)
            {
                li = new GC_LocalScoreLi { tag = tag, name = name, score = score };
                m_Data.lis.Add(li);
            }
            else if (score > li.score) li.score = score;
            else return;
            GC.Save.Save(SAVE_KEY, JsonUtility.ToJson(m_Data));
        }

        /// <summary>The board's entries, best first.</summary>
        public List<GC_LocalScoreLi> GetList(string tag)
        {
            List<GC_LocalScoreLi> list = m_Data.lis.FindAll(l => l.tag == tag);
            list.Sort((a, b) => b.score.CompareTo(a.score));
            return list;
        }
    }
}
