/*
 * Fills the exchange-shop entries from shopping-street config record 2 when the component awakes,
 * pairing each open-activity id with the name, shop index and coin id at the same list position.
 */
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network.Utility;
using ClientData;

namespace Modules.UI
{
    public class AllExchangeShop : MonoBehaviour
    {
        [SerializeField] UIScrollView scrollView;
        [SerializeField] BusinessShopItemCtrl[] array;

        public void Awake()
        {
            Item_t_ShoppingStreet Config = Config_t_ShoppingStreet.Singleton.GetConfig(2);
            List<uint> id = Config.OpenActivityId;
            List<string> ItemNameList = Config.GetItemShopNameList;
            List<uint> ItemIndex = Config.IdIndex;
            List<uint> CoinIdList = Config.CoinId;
            // The four config lists are read in parallel by position, and entry i of array
            // receives position i, so array needs at least id.Count entries.
            for (int i = 0; i < id.Count; i++)
            {
                array[i].InitInfo(id[i], ItemNameList[i], ItemIndex[i], CoinIdList[i]);
            }
        }
    }

}
