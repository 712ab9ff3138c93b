namespace PelveVia.Store
{
    /// <summary>
    /// Store service: the game sells nothing, so it stays bare.
    /// </summary>
    public class GC_StoreManager : GC_BaseManager
    {
    }
}
