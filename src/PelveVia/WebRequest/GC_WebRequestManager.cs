namespace PelveVia.WebRequest
{
    /// <summary>
    /// WebRequest service: nothing of it is used beyond its setup, so it stays bare.
    /// </summary>
    public class GC_WebRequestManager : GC_BaseManager
    {
    }
}
