/*
 * Plain data holder for a courtyard item purchase request and its display options.
 */
using JallaRa;



namespace Modules.UI

{

   public class CourtyBuyHelp

    {

        public EHomeItemType itemType;

        public uint itemID;

        public bool enterShop;

        public uint showCount;

        public bool isOneClickBuy;

    }

}
