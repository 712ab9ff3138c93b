using System;

namespace PelveVia.GameSetting
{
    /// <summary>
    /// The player's settings as saved.
    /// </summary>
    [Serializable]
    public class GC_GameSettingData
    {
        public bool soundEffect = true;
        public bool backgroundMusic = true;
        /// <summary>"English" or "China".</summary>
        public string language = "English";
    }
}
