/*
 * Holds one activity exchange config entry, the number of times it has already been exchanged, and
 * a success callback taking an int, all set once by the constructor.
 */
namespace Modules.UI
{
    public class CommomExchargeData
    {
        public Item_t_activity_exchange     Config;
        public uint                         HasExchargeCount;   //已兑换次数
        public System.Action<int>           ExchangeSuccCallback;
        public CommomExchargeData(Item_t_activity_exchange config, uint hasExchargeCount, System.Action<int> callback)
        {
            Config              = config;
            HasExchargeCount    = hasExchargeCount;
            ExchangeSuccCallback = callback;
        }
    }
}
