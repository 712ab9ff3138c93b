using System;

namespace PelveVia.Player
{
    /// <summary>
    /// The player's account as saved.
    /// </summary>
    [Serializable]
    public class GC_PlayerAccount
    {
        public string name = "";
        public bool isGuest;
    }
}
