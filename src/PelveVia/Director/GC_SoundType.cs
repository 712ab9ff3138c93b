namespace PelveVia.Director
{
    /// <summary>
    /// Sound effects follow the sound-effect setting, music the background-music setting.
    /// </summary>
    public enum GC_SoundType
    {
        Sound,
        Music
    }
}
