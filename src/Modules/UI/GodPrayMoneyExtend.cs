/*
 * Pairs a mall currency type with an amount in two public fields.
 */
using ClientData;

namespace Modules.UI
{
    /// <summary>
    /// 祈祷带有扩展货币数据
    /// </summary>
    public class GodPrayMoneyExtend
    {
        public MallCurrencyType currencyType;
        public int count;
    }
}
