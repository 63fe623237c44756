/*
 * Holds one CStarAvenueRankRow plus a flag marking whether that row is selected.
 */
using JallaRa;

namespace ClientData
{
    public class StarLightRankItemData
    {
        public CStarAvenueRankRow rowInfo = new CStarAvenueRankRow();
        public bool isSelected = false;
    }
}
