/*
 * Builds a tag-to-text map from TextList.txt on first use and rebuilds it whenever the active
 * language tag changes, so a language switch takes effect on the next lookup.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PelveVia.Localization
{
    /// <summary>
    /// Texts by tag from the active language's TextList.txt (`tag=text` lines).
    /// </summary>
    public class GC_Dict
    {
        private Dictionary<string, string> m_Dict;
        private string m_LanguageTag;

        /// <summary>The text for tag, or the tag itself when the list lacks it.</summary>
        public string GetDictByTag(string tag)
        {
            string lang = GC.Localization.Language.ActivLanguageTag;
            if (m_Dict == null || m_LanguageTag != lang) Load(lang);
            string s;
            return m_Dict.TryGetValue(tag, out s) ? s : tag;
        }

        void Load(string lang)
        {
            m_LanguageTag = lang;
            m_Dict = new Dictionary<string, string>();
            string txt;
            try
            {
                txt = Global.LoadTxt("TextList.txt", true);
            }
            catch (System.IO.IOException)
            {
                Debug.LogError("TextList.txt missing for " + lang);
                // When the file is missing the map stays empty, so every lookup returns its tag,
                // and no reload is tried until the language changes.
                return;
            }
            foreach (string line in txt.Split('\n'))
            {
                int i = line.IndexOf('=');
                // Skips lines with no '=', with nothing before it, or starting with '#'. A
                // repeated tag keeps its last text.
                if (i <= 0 || line.StartsWith("#")) continue;
                // Keys are trimmed. Values keep their leading spaces, lose a trailing '\r', and
                // turn the two characters \n into a line break.
                m_Dict[line.Substring(0, i).Trim()] = line.Substring(i + 1).TrimEnd('\r').Replace("\\n", "\n");
            }
        }
    }
}
