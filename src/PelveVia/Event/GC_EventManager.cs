namespace PelveVia.Event
{
    /// <summary>
    /// Event service: nothing of it is used beyond its setup, so it stays bare.
    /// </summary>
    public class GC_EventManager : GC_BaseManager
    {
    }
}
