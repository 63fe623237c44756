using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// Short names for the published client core and its game client, as CClientCore's own
    /// methods name them.
    /// </summary>
    public partial class CClientCore
    {
        public static CClientCore GClientCore
        {
            get
            {
                return Singleton;
            }
        }

        public CGameClient GGameClient
        {
            get
            {
                return CSingleton<CGameClient>.Singleton;
            }
        }
    }
}
