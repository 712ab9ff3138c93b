namespace PelveVia.Network
{
    /// <summary>
    /// Network service: nothing of it is used beyond its setup, so it stays bare.
    /// </summary>
    public class NetworkManager : GC_BaseManager
    {
    }
}
