/*
 * Plain data holder pairing a shop item id and shown count with its spirit-shop config row.
 */
namespace Modules.UI
{
    public class SpiritBuyHelp
    {
        public uint itemID;
        public uint showCount;
        public Item_t_spirit_shop config;
    }
}
