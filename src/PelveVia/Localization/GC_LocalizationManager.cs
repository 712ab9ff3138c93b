/*
 * Creates the language mapper and the text dictionary at startup. The dictionary loads its texts
 * on first lookup, not here.
 */
namespace PelveVia.Localization
{
    /// <summary>
    /// The active language and its text dictionary.
    /// </summary>
    public class GC_LocalizationManager : GC_BaseManager
    {
        public GC_Language Language { get; private set; }
        public GC_Dict Dict { get; private set; }

        public override void GC_Init()
        {
            Language = new GC_Language();
            Dict = new GC_Dict();
            GC.Trace.Log("Localization: " + Language.ActivLanguageTag);
        }
    }
}
