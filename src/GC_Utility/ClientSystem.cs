using UnityEngine;

namespace GC_Utility
{
    /// <summary>
    /// Which kind of device the game runs on: 1 iOS, 2 Android, 3 anything else.
    /// </summary>
    public static class ClientSystem
    {
        public static int Platform()
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer) return 1;
            if (Application.platform == RuntimePlatform.Android) return 2;
            return 3;
        }

        public static bool IsMobile()
        {
            int p = Platform();
            return p == 1 || p == 2;
        }
    }
}
