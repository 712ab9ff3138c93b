namespace PelveVia.Localization
{
    /// <summary>
    /// Maps the language setting to the tag of its data folder.
    /// </summary>
    public class GC_Language
    {
        /// <summary>"cn" when the setting's language is "China", else "en".</summary>
        public string ActivLanguageTag
        {
            get { return GC.GameSetting.Setting.language == "China" ? "cn" : "en"; }
        }
    }
}
