namespace PelveVia.Scene
{
    /// <summary>
    /// Scene service: nothing of it is used beyond its setup, so it stays bare.
    /// </summary>
    public class GC_SceneManager : GC_BaseManager
    {
    }
}
