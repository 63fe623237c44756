/*
 * Static helpers for the Unity client, mostly extension methods. Many of them turn config strings
 * into values: entries are split on '|', fields within an entry on ',', and in those parsers a
 * field that is missing or fails to parse becomes zero. Others walk Transform trees, run a
 * one-item mall purchase through the shopping cart, load and release effect and image assets, map
 * a stored birthday to a constellation, and scale the screen resolution and the NGUI coordinate
 * size. State is shared in three places. effectDic links LoadEffect_DynamicFrame to
 * UnLoadEffect_DynamicFrame for each window mark. ResetResolution restores the screen size that
 * SetResolution cached. InitNGUISize must run before TransformScreenPosToNGUIPos gives useful
 * results.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Analysis;
using ClientData;
using Common;
using Modules.UI;
using NewPlayer;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public static class GameHelper
    {
        /// <summary>
        /// Numbering starts at 1 and follows the order of the date ranges in GetConstellation,
        /// which builds its lookup table as (Constellation)(i + 1). Reordering or renumbering these
        /// members shifts every result of that method, and renaming one changes the localization
        /// key built by GetConstellationName.
        /// </summary>
        public enum Constellation
        {
            Aquarius = 1,
            Pisces,
            Aries,
            Taurus,
            Gemini,
            Cancer,
            Leo,
            Virgo,
            Libra,
            Acrab,
            Sagittarius,
            Capricornus
        }

        /// <summary>
        /// ParseRewards fills these from the first three comma fields of an entry, in field order.
        /// A missing or unparsable field leaves its member at zero.
        /// </summary>
        public struct RewardItem
        {
            public uint ItemID;

            public int ItemCount;

            public long HoldTime;
        }

        /// <summary>
        /// The outer key is the wndMark passed to LoadEffect_DynamicFrame and the inner key is the
        /// frame id. It holds the loaded frame-effect assets so UnLoadEffect_DynamicFrame can
        /// destroy every asset of one mark together. It is created lazily on the first load.
        /// </summary>
        private static Dictionary<int, Dictionary<uint, ModelAssetItem>> effectDic;

        /// <summary>
        /// Screen size captured on the first SetResolution call. Zero means it has not been
        /// captured yet, which ResetResolution checks before restoring.
        /// </summary>
        private static int originalScreenWidth;
        private static int originalScreenHeight;

        /// <summary>
        /// SetResolution multiplies the captured screen size by these factors on low and middle
        /// device levels.
        /// </summary>
        public const float LowRatio = 0.65f;
        public const float MiddingRatio = 0.8f;

        public static int[] ParseIntArray(this string arrayString)
        {
            // Null or empty input yields an empty array rather than null.
            if (string.IsNullOrEmpty(arrayString))
            {
                return new int[0];
            }

            // RemoveEmptyEntries drops blank entries, so "3||5|" gives two entries, 3 and 5.
            var parts = arrayString.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            var ret = new int[parts.Length];
            for (int i = 0; i < parts.Length; ++i)
            {
                // A failed parse leaves 0 in that slot, because TryParse writes zero on failure,
                // and logs the whole config string. The array keeps its full length.
                if (!int.TryParse(parts[i], out ret[i]))
                {
                    Debug.LogError(string.Format("Parse to int failed, config: {0}", arrayString));
                }
            }

            return ret;
        }

        public static uint[] ParseUIntArray(this string arrayString)
        {
            if (string.IsNullOrEmpty(arrayString))
            {
                return new uint[0];
            }

            // Uses the same '|' format as ParseIntArray. A negative entry such as "-1" fails uint
            // parsing and stays 0.
            var parts = arrayString.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            var ret = new uint[parts.Length];
            for (int i = 0; i < parts.Length; ++i)
            {
                if (!uint.TryParse(parts[i], out ret[i]))
                {
                    Debug.LogError(string.Format("Parse to uint failed, config: {0}", arrayString));
                }
            }

            return ret;
        }

        public static ushort[] ParseUShortArray(this string arrayString)
        {
            if (string.IsNullOrEmpty(arrayString))
            {
                return new ushort[0];
            }

            // Values above 65535 or below 0 fail to parse and become 0.
            var parts = arrayString.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            var ret = new ushort[parts.Length];
            for (int i = 0; i < parts.Length; ++i)
            {
                if (!ushort.TryParse(parts[i], out ret[i]))
                {
                    Debug.LogError(string.Format("Parse to ushort failed, config: {0}", arrayString));
                }
            }

            return ret;
        }

        /// <summary>
        /// 数组转换
        /// </summary>
        public static short[] ParseShortArray(this string arrayString)
        {
            if (string.IsNullOrEmpty(arrayString))
            {
                return new short[0];
            }

            // Values outside -32768 to 32767 fail to parse and become 0.
            var parts = arrayString.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            var ret = new short[parts.Length];
            for (int i = 0; i < parts.Length; ++i)
            {
                if (!short.TryParse(parts[i], out ret[i]))
                {
                    Debug.LogError(string.Format("Parse to ushort failed, config: {0}", arrayString));
                }
            }

            return ret;
        }

        public static float[] ParseFloatArray(this string arrayString)
        {
            if (string.IsNullOrEmpty(arrayString))
            {
                return new float[0];
            }

            var parts = arrayString.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            var ret = new float[parts.Length];
            for (int i = 0; i < parts.Length; ++i)
            {
                // Parses with the current culture, unlike Parse3DPos, so the accepted decimal
                // separator depends on the device locale.
                if (!float.TryParse(parts[i], out ret[i]))
                {
                    Debug.LogError(string.Format("Parse to int failed, config: {0}", arrayString));
                }
            }

            return ret;
        }


        public static uint[] ParseUIntsArray(this string arrayString)
        {
            if (string.IsNullOrEmpty(arrayString))
            {
                return new uint[0];
            }

            var parts = arrayString.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            var ret = new uint[parts.Length];
            for (int i = 0; i < parts.Length; ++i)
            {
                // Only the first comma field of each entry is kept: "101,5|102,3" yields [101,
                // 102]. Unparsable fields become 0 without logging.
                var subparts = parts[i].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                uint tmp = 0;
                if (subparts.Length > 0)
                {
                    uint.TryParse(subparts[0], out tmp);
                }

                ret[i] = tmp;
            }

            return ret;
        }

        public static uint[][] ParseuintsArray(this string arrayString)
        {
            if (string.IsNullOrEmpty(arrayString))
            {
                // Returns null, not an empty array, on null or empty input, so callers must check
                // for null.
                return null;
            }

            var parts = arrayString.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            var ret = new uint[parts.Length][];
            for (int i = 0; i < parts.Length; ++i)
            {
                // Builds a jagged array with one row per '|' entry, and rows can differ in length:
                // "1,2|3" gives [[1, 2], [3]].
                var subparts = parts[i].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                ret[i] = new uint[subparts.Length];

                for (uint j = 0; j < subparts.Length; ++j)
                {
                    uint tmp = 0;
                    if (subparts.Length > 0)
                    {
                        uint.TryParse(subparts[j], out tmp);
                    }

                    ret[i][j] = tmp;
                }
            }

            return ret;
        }

        public static RewardItem ParseReward(this string arrayString)
        {
            // Takes the first entry of ParseRewards. On null, empty or separator-only input that
            // list is empty, and indexing it throws ArgumentOutOfRangeException.
            return ParseRewards(arrayString)[0];
        }

        public static List<RewardItem> ParseRewards(this string arrayString)
        {
            var ret = new List<RewardItem>();
            if (string.IsNullOrEmpty(arrayString))
            {
                return ret;
            }

            // Each entry is "id,count,holdTime". For example, "1001,5,3600" gives ItemID 1001,
            // ItemCount 5 and HoldTime 3600. Trailing fields may be left out and default to 0.
            var parts = arrayString.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var part in parts)
            {
                var subparts = part.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                uint itemId = 0;
                if (subparts.Length > 0)
                {
                    uint.TryParse(subparts[0], out itemId);
                }

                var itemCount = 0;
                if (subparts.Length > 1)
                {
                    int.TryParse(subparts[1], out itemCount);
                }

                var holdTime = 0L;
                if (subparts.Length > 2)
                {
                    long.TryParse(subparts[2], out holdTime);
                }

                var rewardItem = new RewardItem
                {
                    ItemID = itemId,
                    ItemCount = itemCount,
                    HoldTime = holdTime
                };
                ret.Add(rewardItem);
            }

            return ret;
        }

        public static List<RewardItemElem> ParseRewardItems(this string arrayString)
        {
            var ret = new List<RewardItemElem>();
            // Delegates to the ref overload, which fills the new list. Empty input returns an
            // empty list.
            ParseRewardItems(arrayString, ref ret);
            return ret;
        }

        /// <summary>
        /// Not an extension method. With showCount false only the item id of each entry is read,
        /// and any further fields are ignored. With showCount true each entry is "id,count,bind".
        /// </summary>
        public static List<ClientItemData> ParseItemList(string arrayString, bool showCount = false)
        {
            var ret = new List<ClientItemData>();
            if (string.IsNullOrEmpty(arrayString))
            {
                return ret;
            }

            var parts = arrayString.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var part in parts)
            {
                var subparts = part.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                uint itemId = 0, itemCount = 0;
                int bind = 0;

                if (subparts.Length > 0)
                {
                    uint.TryParse(subparts[0], out itemId);
                }

                if (showCount)
                {
                    if (subparts.Length > 1)
                    {
                        uint.TryParse(subparts[1], out itemCount);
                    }

                    if (subparts.Length > 2)
                    {
                        int.TryParse(subparts[2], out bind);
                    }
                }

                // showCount selects between the two CreateItem overloads, so count and bind reach
                // the item only in that mode.
                var itemData = showCount
                    ? ClientItemData.CreateItem(itemId, itemCount, bind)
                    : ClientItemData.CreateItem(itemId);
                ret.Add(itemData);
            }

            return ret;
        }

        /// <summary>
        /// Reads a single "id,count,bind" entry and does not treat '|' as a separator. Null or
        /// empty input returns null instead of an item.
        /// </summary>
        public static ClientItemData ParseClientItemData(this string arrayString)
        {
            if (string.IsNullOrEmpty(arrayString))
            {
                return null;
            }

            uint itemId = 0, itemCount = 0;
            int bind = 0;

            var subparts = arrayString.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            if (subparts.Length > 0)
            {
                uint.TryParse(subparts[0], out itemId);
            }

            if (subparts.Length > 1)
            {
                uint.TryParse(subparts[1], out itemCount);
            }

            if (subparts.Length > 2)
            {
                int.TryParse(subparts[2], out bind);
            }

            var ret = ClientItemData.CreateItem(itemId, itemCount, bind);
            return ret;
        }

        public static void ParseRewardItems(this string arrayString, ref List<RewardItemElem> rewards)
        {
            // A null list is replaced with a new one before the empty-string check, so the caller
            // always gets a list back. An existing list is appended to and never cleared, so two
            // calls with the same list accumulate entries.
            if (rewards == null)
            {
                rewards = new List<RewardItemElem>();
            }

            if (string.IsNullOrEmpty(arrayString))
            {
                return;
            }

            var parts = arrayString.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var part in parts)
            {
                var subparts = part.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                uint itemId = 0, itemCount = 0;
                int bind = 0;

                if (subparts.Length > 0)
                {
                    uint.TryParse(subparts[0], out itemId);
                }

                if (subparts.Length > 1)
                {
                    uint.TryParse(subparts[1], out itemCount);
                }

                if (subparts.Length > 2)
                {
                    int.TryParse(subparts[2], out bind);
                }

                // The third field goes to m_nMatune, the same position that ParseItemList passes
                // to CreateItem as bind.
                var rewardItem = new RewardItemElem
                {
                    m_nItemID = itemId,
                    m_nCount = itemCount,
                    m_nMatune = bind
                };
                rewards.Add(rewardItem);
            }
        }

        /// <summary>
        /// Unlike the list parsers there is no null check, so a null str makes Split throw. An
        /// empty string gives an element with all fields 0.
        /// </summary>
        public static RewardItemElem ParseRewardItem(this string str)
        {
            var subparts = str.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            uint itemId = 0, itemCount = 0;
            int bind = 0;

            if (subparts.Length > 0)
            {
                uint.TryParse(subparts[0], out itemId);
            }

            if (subparts.Length > 1)
            {
                uint.TryParse(subparts[1], out itemCount);
            }

            if (subparts.Length > 2)
            {
                int.TryParse(subparts[2], out bind);
            }

            var rewardItem = new RewardItemElem
            {
                m_nItemID = itemId,
                m_nCount = itemCount,
                m_nMatune = bind
            };

            return rewardItem;
        }

        /// <summary>
        /// Entries are "type,count", so "1,100|3,50" gives two items. The type is parsed as a byte,
        /// so a value outside 0 to 255 fails and becomes 0 before the cast to MallCurrencyType.
        /// Null or empty input returns null, not an empty list.
        /// </summary>
        public static List<CurrencyItem> ParseCurrencyItem(this string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return null;
            }

            var list = new List<CurrencyItem>();
            var parts = str.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

            foreach (var part in parts)
            {
                var subparts = part.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                byte currencytype = 0;
                uint count = 0;

                if (subparts.Length > 0)
                {
                    byte.TryParse(subparts[0], out currencytype);
                }

                if (subparts.Length > 1)
                {
                    uint.TryParse(subparts[1], out count);
                }

                var currencyItem = new CurrencyItem
                {
                    currencyType = (MallCurrencyType) currencytype,
                    count = count
                };

                list.Add(currencyItem);
            }


            return list;
        }

        public static void Parse3DPos(this string arrayString, ref List<Vector3> posList)
        {
            // As in ParseRewardItems, a null list is created and an existing one is appended to.
            if (posList == null)
            {
                posList = new List<Vector3>();
            }

            if (string.IsNullOrEmpty(arrayString))
            {
                return;
            }

            var parts = arrayString.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var part in parts)
            {
                var subparts = part.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                // Components are read in x, y, z order and missing ones stay 0: "1.5,2|3,0,4"
                // gives (1.5, 2, 0) and (3, 0, 4). The invariant culture fixes '.' as the decimal
                // separator on every locale.
                float x = 0, y = 0, z = 0;
                if (subparts.Length > 0)
                {
                    float.TryParse(subparts[0], System.Globalization.NumberStyles.Any,
                        System.Globalization.CultureInfo.InvariantCulture, out x);
                }

                if (subparts.Length > 1)
                {
                    float.TryParse(subparts[1], System.Globalization.NumberStyles.Any,
                        System.Globalization.CultureInfo.InvariantCulture, out y);
                }

                if (subparts.Length > 2)
                {
                    float.TryParse(subparts[2], System.Globalization.NumberStyles.Any,
                        System.Globalization.CultureInfo.InvariantCulture, out z);
                }

                var recorderNode = new Vector3(x, y, z);

                posList.Add(recorderNode);
            }
        }

        public static void Parse3DPos(this string arrayString, ref Vector3 vec3)
        {
            // Overwrites vec3 entirely from one "x,y,z" string. There is no null check, so a null
            // string throws from Split, while an empty one yields Vector3.zero.
            var subparts = arrayString.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            float x = 0, y = 0, z = 0;
            if (subparts.Length > 0)
            {
                float.TryParse(subparts[0], System.Globalization.NumberStyles.Any,
                    System.Globalization.CultureInfo.InvariantCulture, out x);
            }

            if (subparts.Length > 1)
            {
                float.TryParse(subparts[1], System.Globalization.NumberStyles.Any,
                    System.Globalization.CultureInfo.InvariantCulture, out y);
            }

            if (subparts.Length > 2)
            {
                float.TryParse(subparts[2], System.Globalization.NumberStyles.Any,
                    System.Globalization.CultureInfo.InvariantCulture, out z);
            }

            vec3 = new Vector3(x, y, z);
        }

        public static void FindChildRecursive(this Transform node, string name, ref Transform target)
        {
            // Searches in pre-order. A matching node is stored and its own children are not
            // searched, but the loop over its siblings goes on, so when several nodes share the
            // name the last one reached wins. target is left unchanged when nothing matches, so
            // callers should set it to null first.
            if (!node || string.IsNullOrEmpty(name))
            {
                return;
            }

            if (node.name == name)
            {
                target = node;
                return;
            }

            foreach (Transform child in node)
            {
                FindChildRecursive(child, name, ref target);
            }
        }

        public static void FindChildrenRecursive(this Transform node, string[] names, ref List<Transform> list)
        {
            if (!node || names == null)
            {
                return;
            }

            if (list == null)
            {
                list = new List<Transform>();
            }

            // Adds, in pre-order, every node in the subtree whose name appears in names, the root
            // included. Matched nodes are still descended into, and a node is added once even if
            // its name occurs twice in names.
            var index = Array.FindIndex(names, (n) => n == node.name);
            if (index > -1)
            {
                list.Add(node);
            }

            foreach (Transform child in node)
            {
                FindChildrenRecursive(child, names, ref list);
            }
        }

        public static void SetLayerRecursive(Transform trans, string layerName)
        {
            // Throws on a missing transform or an empty layer name instead of returning quietly.
            // LayerMask.NameToLayer resolves the name again at every node of the recursion.
            if (!trans || string.IsNullOrEmpty(layerName))
            {
                throw new ArgumentException("!trans || string.IsNullOrEmpty(layerName)");
            }

            trans.gameObject.layer = LayerMask.NameToLayer(layerName);
            foreach (Transform child in trans)
            {
                SetLayerRecursive(child, layerName);
            }
        }

        /// <summary>
        /// Returns a new list holding the non-null entries of the currently equipped clothing, in
        /// their original order.
        /// </summary>
        public static List<ClientItemData> GetSelfEquip()
        {
            List<ClientItemData> selfEquipList = new List<ClientItemData>();
            List<ClientItemData> equipItems = CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth();
            for (int i = 0, count = equipItems.Count; i < count; i++)
            {
                if (equipItems[i] != null)
                {
                    selfEquipList.Add(equipItems[i]);
                }
            }

            return selfEquipList;
        }

        public static void LoadItemIcon(this Item_t_item item, Action<Texture2D, MainImageAssetItem> onLoaded)
        {
            // The icon name comes from ClientItem for this item and is loaded from the ItemIcon
            // folder. onLoaded runs only after the asynchronous load completes and receives both
            // the texture and the asset item that holds it.
            var itemIconFolder = "ItemIcon/";
            var iconName = CSingleton<ClientItem>.Singleton.GetItemIconName(item);
            var asset = new MainImageAssetItem(itemIconFolder, iconName, true, false);
            asset.Load(() =>
            {
                if (onLoaded != null)
                {
                    onLoaded(asset.TexObject, asset);
                }
            });
        }


        /// <summary>
        /// 使用快速购买
        /// </summary>
        /// <param name="count">购买物品的数量</param>
        /// <param name="use">是否购买后进行使用，购买礼包要将此参数设为true</param>
        /// <param name="onBought"> byte nbuytype, msg.m_listGift</param>
        public static bool QuickBuyItem(uint itemId, ushort count, ePriceType priceType, bool use,
            Action<byte, List<RewardItemElem>> onBought)
        {
            // Items missing from the mall config or marked not for sale are rejected before the
            // cart is touched, with an error log and a localized tip.
            var data = CSingleton<ClientMall>.Singleton.GetGoodsByID(itemId);
            if (data == null || data.IsNotForSale)
            {
                Debug.LogError("此道具未加到商城配置中，id:  " + itemId);
                UIMessageMgr.ShowMessageTips(Localization.Get("此道具不是商品"));
                return false;
            }

            var shoppingData = new ShoppingCart_Goods(data, priceType);
            shoppingData.m_BuyCount = count;

            // The cart type decides whether the purchase is also used. That cart is cleared first
            // so it holds exactly this one line, and its totals are recomputed before the currency
            // check reads them.
            var type = OpenShoppingCartType.specialShoppingCart;
            if (use)
            {
                type = OpenShoppingCartType.specialShoppingCart_AndUse;
            }

            ShoppingCartData.Singleton.CleanData(type);

            var goods = ShoppingCartData.Singleton.GetGoodsByType(type);
            goods.Add(shoppingData);
            ShoppingCartData.Singleton.CalculateAllPrice(type, false);


            // 检查是否足够
            Array values = Enum.GetValues(typeof(MallCurrencyType));
            // Each remaining currency type's cart total goes to
            // ClientPlayer.CheckCurrencyEnoughAndTurnBuy. The first type for which it returns
            // false ends the method with false before any request is sent, and the cart still
            // holds the added goods.
            for (int i = 0; i < values.Length; i++)
            {
                MallCurrencyType currencyType = (MallCurrencyType) values.GetValue(i);
                switch (currencyType)
                {
                    case MallCurrencyType.Min:
                    case MallCurrencyType.Max:
                    // past Max: no mall price is in them (the cart keeps no total for them)
                    case MallCurrencyType.Love:
                    case MallCurrencyType.k好感度券:
                    case MallCurrencyType.IP:
                        continue;
                }

                uint count2 = ShoppingCartData.Singleton.GetTotalPriceByType(currencyType);
                if (!CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnoughAndTurnBuy(currencyType, count2))
                {
                    return false;
                }
            }

            // The wait indicator is shown before the request and hidden in the response callback.
            // The method returns true once the request is sent, not when the purchase succeeds.
            UIMessageMgr.ShowMsgWait(true, "");
            CSingleton<ClientMall>.Singleton.MallBuyGoods(type, (r) =>
            {
                // The closure captures goods, the cart list, and reads it when the response
                // arrives. Each line reports its gem price to analytics whatever the message code.
                for (int i = 0; i < goods.Count; i++)
                {
                    AnalysisManager.FireBaseVirtual(AnalysisEventType.SPEND_VIRTUAL_SURRENCY,
                        goods[i].m_DicPrice[MallCurrencyType.MallCurrencyType_Gem], "3", itemId.ToString());
                }

                var msg = r as GameMsg_S2C_Mall_BuyRes;
                UIMessageMgr.ShowMsgWait(false, "");

                // onBought fires only for message code 0, with the server's buy type and gift
                // list.
                if (onBought != null && msg.m_nMsgCode == 0)
                {
                    onBought(msg.m_nBuyType, msg.m_listGift);
                }
            });

            return true;
        }


        /// <summary>
        /// Both outputs are set before any return, so they are 0 and null when the item is missing
        /// or not for sale. The price is the current price of the first price entry.
        /// </summary>
        public static bool TryGetPrice(uint itemId, out uint price, out string icon)
        {
            price = 0;
            icon = null;

            var data = CSingleton<ClientMall>.Singleton.GetGoodsByID(itemId);
            if (data == null || data.IsNotForSale)
            {
                return false;
            }

            price = data.FirstPrice.CurrentPrice;

            switch (data.CurrencyType)
            {
                case MallCurrencyType.MallCurrencyType_Gem:
                    icon = "new/gem";
                    break;
                case MallCurrencyType.MallCurrencyType_Pt:
                    icon = "new/pt";
                    break;
                case MallCurrencyType.MallCurrencyType_Gold:
                    icon = "new/gold";
                    break;
                case MallCurrencyType.MallCurrencyType_ActivePoint:
                    icon = "activepoint";
                    break;
                // Min and Max return true with a null icon. Any currency not listed here throws
                // InvalidOperationException instead of returning false.
                case MallCurrencyType.Min:
                case MallCurrencyType.Max:
                    break;

                default:
                    throw new InvalidOperationException("Unknown currencyType: " + data.CurrencyType);
            }

            return true;
        }

        /// <summary>
        /// Shorthand so a key can be tested as key.IsOpen() through FuncOpenManager.
        /// </summary>
        public static bool IsOpen(this eFuncOpenKey key)
        {
            return FuncOpenManager.Singleton.IsEnabled(key);
        }

        public static string GetConsumeSpriteName(Config_t_consume.eConsumeItemType type)
        {
            string name = null;
            switch (type)
            {
                // Uses the same sprite names as TryGetPrice. Any other type gives an empty string,
                // never null.
                case Config_t_consume.eConsumeItemType.Gem:
                    name = "new/gem";
                    break;
                case Config_t_consume.eConsumeItemType.Pt:
                    name = "new/pt";
                    break;
                case Config_t_consume.eConsumeItemType.Gold:
                    name = "new/gold";
                    break;
                default:
                    name = "";
                    break;
            }

            return name;
        }

        public static string GetConstellationName(this Constellation constellation)
        {
            // The key is "Constellation_" plus the enum member name, for example
            // Constellation_Aries.
            return Localization.Get("Constellation_" + constellation.ToString());
        }

        public static void ParseBirthday(string strBirthday, out int year, out int month, out int date)
        {
            // Expects the digits year, month, day packed as one number. For example, 12340506
            // splits into year 1234, month 5 and date 6 by dividing by 10000 and then by 100.
            // Unparsable input leaves numBirthday at 0, so all three outputs become 0.
            int numBirthday;
            int.TryParse(strBirthday, out numBirthday);
            year = numBirthday / 10000;
            var remainder = numBirthday % 10000;
            month = remainder / 100;
            date = remainder % 100;
        }

        public static bool GetMyBirthday(out int year, out int month, out int day)
        {
            // A null or empty stored birthday falls back to the fixed year 2000, month 1, day 1,
            // and the method returns false. GetConstellation maps that default to Capricornus.
            var birthday = CSingleton<ClientPlayer>.Singleton.RoleInfo.Birthday;
            if (!string.IsNullOrEmpty(birthday))
            {
                ParseBirthday(birthday, out year, out month, out day);
                return true;
            }
            else
            {
                //默认为魔羯座
                year = 2000;
                month = 1;
                day = 1;
                return false;
            }
        }

        public static Constellation GetConstellation(int birthMonth, int birthDate)
        {
            // Encodes the date as month plus day / 100, so month 3, day 25 becomes 3.25. Days
            // before the 20th of month 1 are moved to 13.xx so they fall into the last range,
            // 12.22 to 13.20, together with the late days of month 12.
            var totalValue = (birthMonth == 1 && birthDate < 20) ? 13 + birthDate / 100.0f : birthMonth + birthDate / 100.0f;

            var breakValues = new float[]
            {
                1.20f, 2.2f, 3.21f, 4.21f, 5.21f, 6.22f,
                7.23f, 8.23f, 9.23f, 10.23f, 11.21f, 12.22f, 13.20f
            };

            var constellations = new Constellation[12];
            for (int i = 0; i < constellations.Length; i++)
            {
                constellations[i] = (Constellation) (i + 1);
            }

            // Finds the half-open range [breakValues[i], breakValues[i + 1]) that contains the
            // value and returns the i-th member. For example, 3.25 lies in [3.21, 4.21), so i = 2
            // and the result is Aries. Month 1, day 10 becomes 13.10, which lies in [12.22,
            // 13.20), so i = 11 and the result is Capricornus.
            for (int i = 0; i < breakValues.Length - 1; i++)
            {
                var prev = breakValues[i];
                var next = breakValues[i + 1];
                if (totalValue >= prev && totalValue < next)
                {
                    return constellations[i];
                }
            }

            // Reached only when the value lies outside every range, for example for month 0 or
            // month 14.
            return Constellation.Acrab;
        }

        /// <summary>
        /// The time is moved to 05:00 of its own calendar day, so any two times on the same date
        /// count alike. It counts as today while less than 24 hours of server time have passed
        /// since that point. An earlier server time gives a negative span and also returns true.
        /// </summary>
        public static bool IsToday(this DateTime time)
        {
            // 跨天时间为05:00
            time = new DateTime(time.Year, time.Month, time.Day, 5, 0, 0);
            return (CSingleton<ClientPlayer>.Singleton.CurDtServerTime - time).TotalDays < 1;
        }

        public static void SetLayerRecursive(GameObject go, int layer)
        {
            // Unlike the Transform overload, a null object is ignored instead of throwing, and the
            // layer is a number used as given.
            if (go)
            {
                go.layer = layer;
                foreach (Transform child in go.transform)
                {
                    SetLayerRecursive(child.gameObject, layer);
                }
            }
        }

        public static Vector2 NGUISize { get; private set; }

        public static void InitNGUISize()
        {
            // Keeps a height of 720 for screens wider than 16:9 and a width of 1280 otherwise,
            // stretching the other side to the screen ratio. For example, 2340x1080 has ratio
            // 2.17, giving 1560x720, and 1024x768 has ratio 1.33, giving 1280x960.
            var ratio = Screen.width / (float)Screen.height;
            //定义16:9的宽高比
            const float defaultScreenHeightRatio = 16 / 9f;
            var nguiSize = new Vector2();
            if (ratio > defaultScreenHeightRatio)
            {
                nguiSize.y = 720;
                nguiSize.x = nguiSize.y * ratio;
            }
            else
            {
                nguiSize.x = 1280;
                nguiSize.y = nguiSize.x / ratio;
            }

            NGUISize = nguiSize;
        }

        /// <summary>
        /// 将屏幕Pos修正为父节点的坐标,但是没计算父节点的旋转和缩放
        /// </summary>
        public static Vector3 TransformScreenPosToNGUIPos(Vector3 screenPos)
        {
            // Maps the screen center to (0, 0) and the edges to plus or minus half of NGUISize, so
            // with NGUISize 1560x720 the right edge becomes x = 780. NGUISize is zero until
            // InitNGUISize runs, and until then every result is the origin. The z value is dropped
            // to 0.
            var size = NGUISize;
            return new Vector3((screenPos.x / Screen.width - 0.5f) * size.x, (screenPos.y / Screen.height - 0.5f) * size.y);
        }

        public static void ShowSelfCharacter(this UICharacterTextureCtrl characterCtrl, Action onFinished = null)
        {
            // StartCoroutine runs the body at once up to its first yield, so when a model already
            // exists onFinished is called before this method returns.
            var cg = YieldShowSelfCharacter(characterCtrl, onFinished);
            UICoroutine.uiCoroutine.StartCoroutine(cg);
        }

        private static IEnumerator YieldShowSelfCharacter(UICharacterTextureCtrl characterCtrl, Action onFinished)
        {
            var selfCharacter = characterCtrl.TargetPlayer;
            if (selfCharacter != null)
            {
                // An existing TargetPlayer is reused and only gets a camera if it lacks one.
                if (!selfCharacter.playerCamer)
                {
                    selfCharacter.CreateRoleCamera();
                }

                characterCtrl.TargetPlayer = selfCharacter;
                if (onFinished != null)
                {
                    onFinished();
                }
            }
            else
            {
                // Otherwise the self model is requested with the current model id, the equipped
                // clothes and the leading spirit. The callback creates the camera and sets
                // TargetPlayer, and the loop yields one frame at a time until that callback has
                // run, then calls onFinished. If the callback never runs, the coroutine keeps
                // waiting and onFinished is never called.
                bool isLoad = false;
                Common.AppInterface.GUIModule.ShowUIPlayer(CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID,
                    CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth(),
                    result =>
                    {
                        isLoad = true;
                        selfCharacter = result;

                        selfCharacter.CreateRoleCamera();
                        characterCtrl.TargetPlayer = selfCharacter;
                    },
                    CSingleton<ClientSpirit>.Singleton.LeadingSpirit);

                while (!isLoad)
                {
                    yield return null;
                }

                if (onFinished != null)
                {
                    onFinished();
                }
            }
        }

        public static void ShowSelfCharacterModelID(this UICharacterTextureCtrl characterCtrl, List<ClientItemData> items, bool showSpirit = true, Action onFinished = null)
        {
            var cg = YieldShowSelfCharacterModelID(characterCtrl, items, showSpirit, onFinished);
            UICoroutine.uiCoroutine.StartCoroutine(cg);
        }

        private static IEnumerator YieldShowSelfCharacterModelID(UICharacterTextureCtrl characterCtrl, List<ClientItemData> items, bool showSpirit, Action onFinished)
        {
            // Follows the same flow as YieldShowSelfCharacter, except that a new model wears the
            // given items and gets the leading spirit only when showSpirit is true. An existing
            // TargetPlayer is reused without applying items or showSpirit.
            var player = characterCtrl.TargetPlayer;
            if (player != null)
            {
                if (!player.playerCamer)
                {
                    player.CreateRoleCamera();
                }

                characterCtrl.TargetPlayer = player;
                if (onFinished != null)
                {
                    onFinished();
                }
            }
            else
            {
                bool isLoad = false;
                Common.AppInterface.GUIModule.ShowUIPlayer(CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID,items,
                    result =>
                    {
                        isLoad = true;
                        player = result;

                        player.CreateRoleCamera();
                        characterCtrl.TargetPlayer = player;
                    },
                    showSpirit ? CSingleton<ClientSpirit>.Singleton.LeadingSpirit : null);

                while (!isLoad)
                {
                    yield return null;
                }

                if (onFinished != null)
                {
                    onFinished();
                }
            }
        }

        public static void HideSelfCharacter(this UICharacterTextureCtrl characterCtrl)
        {
            // The model is destroyed through the player manager by its number. TargetPlayer is
            // cleared in every case, so the next show call loads a fresh model.
            if (characterCtrl.TargetPlayer != null)
            {
                AppInterface.GUIModule.PlayerManager.DestroyUICharacter(characterCtrl.TargetPlayer.number);
            }

            characterCtrl.TargetPlayer = null;
        }

        public static void ShowMsgBoxWithCurrency(string content, int currency, Common.Messenger.Callback ok,
            Common.Messenger.Callback cancel = null)
        {
            // Broadcasts to whichever listener handles "ShowMsgBoxAndCurrency". The int is
            // narrowed to a byte before the enum cast, so 257 becomes 1.
            Common.Messenger.Messenger<MsgBoxType, string, MallCurrencyType, Common.Messenger.Callback, Common.Messenger.Callback>.Broadcast(
                "ShowMsgBoxAndCurrency", MsgBoxType.OKAndCancel, content, (MallCurrencyType) (byte) currency, ok,
                cancel);
        }

        public static void ShowMsgBoxNewWithCurrency(string content, int currency, Common.Messenger.Callback ok,
            Common.Messenger.Callback cancel = null)
        {
            // Same as ShowMsgBoxWithCurrency but broadcast under a different message name, so a
            // different listener handles it.
            Common.Messenger.Messenger<MsgBoxType, string, MallCurrencyType, Common.Messenger.Callback, Common.Messenger.Callback>.Broadcast(
                "ShowMsgBoxNewAndCurrency", MsgBoxType.OKAndCancel, content, (MallCurrencyType) (byte) currency, ok,
                cancel);
        }

        public static void ShowErrorCodeWnd(uint errorcode)
        {
            // The error code's decimal text is the localization key.
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(errorcode.ToString()));
        }

        public static void LoadEffect(string subfolder, string name, Transform parent, bool isLocalPos, Vector3 pos,
            Action<EffectAssetItem, GameObject> act)
        {
            var assest = new EffectAssetItem(subfolder, name);
            assest.Load(() =>
            {
                // The instance is parented at creation, then placed by local or world position.
                // Its local rotation and scale are reset whatever the prefab's own values are.
                var obj = UnityEngine.Object.Instantiate(assest.Prefab, parent) as GameObject;

                if (isLocalPos)
                    obj.transform.localPosition = pos;
                else
                    obj.transform.position = pos;

                obj.transform.localRotation = Quaternion.identity;
                obj.transform.localScale = Vector3.one;
                obj.AddComponent<UIParticlesEffectAutoSort>();

                // Only objects that carry a SkinnedMeshRenderer are moved to the NGUI layer, and
                // other parts keep the prefab's layer. The callback gets both the asset and the
                // instance, the same pair that UnLoadEffect takes.
                var skinnedMeshRenderers = obj.GetComponentsInChildren<SkinnedMeshRenderer>(true);
                for (int i = 0, count = skinnedMeshRenderers.Length; i < count; i++)
                {
                    skinnedMeshRenderers[i].gameObject.layer = (int)CameraLayer.NGUI;
                }

                if (act != null)
                {
                    act(assest, obj);
                }
            });
        }

        /// <summary>
        /// No position is set, so the instance keeps the prefab's local position. Skinned mesh
        /// objects take the parent's layer, and no UIParticlesEffectAutoSort is added.
        /// </summary>
        public static void LoadEffect(string subfolder, string name, Transform parent, Action<EffectAssetItem, GameObject> act)
        {
            var assest = new EffectAssetItem(subfolder, name);
            assest.Load(() =>
            {
                var obj = UnityEngine.Object.Instantiate(assest.Prefab, parent) as GameObject;
                
                obj.transform.localRotation = Quaternion.identity;
                obj.transform.localScale = Vector3.one;

                var skinnedMeshRenderers = obj.GetComponentsInChildren<SkinnedMeshRenderer>(true);
                for (int i = 0, count = skinnedMeshRenderers.Length; i < count; i++)
                {
                    skinnedMeshRenderers[i].gameObject.layer = parent.gameObject.layer;
                }

                if (act != null)
                {
                    act(assest, obj);
                }
            });
        }

        /// <summary>
        /// Follows the same steps as the parent-layer LoadEffect overload but loads through
        /// ModelAssetItem. LoadEffect_DynamicFrame uses it and records the asset item it hands
        /// back.
        /// </summary>
        public static void LoadEffectInModel(string subfolder, string name, Transform parent, Action<ModelAssetItem, GameObject> act)
        {
            var assest = new ModelAssetItem(subfolder, name);
            assest.Load(() =>
            {
                GameObject obj = UnityEngine.Object.Instantiate(assest.Prefab, parent) as GameObject;
                obj.transform.localRotation = Quaternion.identity;
                obj.transform.localScale = Vector3.one;
                var skinnedMeshRenderers = obj.GetComponentsInChildren<SkinnedMeshRenderer>(true);
                for (int i = 0, count = skinnedMeshRenderers.Length; i < count; i++)
                {
                    skinnedMeshRenderers[i].gameObject.layer = parent.gameObject.layer;
                }

                if (act != null)
                {
                    act(assest, obj);
                }
            });
        }


        public static void LoadEffect_DynamicFrame(uint curUseFrameId, UITexture txFrame, UITexture txAvatar,
            Vector3 vector3_Position, int wndMark = 0)
        {
            // Existing children of the frame are destroyed first, so a reload replaces the old
            // effect. A frame id of 0, or a config with no effect name, shows the static frame
            // texture instead.
            NGUITools.DestroyChildren(txFrame.transform);
            if (curUseFrameId != 0)
            {
                if (!string.IsNullOrEmpty(Config_t_Headframe.Singleton.GetConfig(curUseFrameId).f_Effect))
                {
                    LoadEffectInModel(ModelAssetHelp.SubFolder_ModelOther,
                        Config_t_Headframe.Singleton.GetConfig(curUseFrameId).f_Effect, txFrame.transform,
                        (assetItem, loadObj) =>
                        {
                            // Once loaded, the effect is put on the NGUI layer, sorted against the
                            // avatar texture and scaled from the avatar's size by a fixed factor,
                            // and then the static frame texture is hidden.
                            NGUITools.SetLayer(loadObj, (int)CameraLayer.NGUI);
                            loadObj.AddComponent<EffectClip>();
                            loadObj.SetActive(true);
                            var renderer = loadObj.AddComponent<UIRenderQueueSorterAndSortSet>();
                            renderer.IsSeted = false;
                            renderer.Offset = 1;
                            renderer.Sort = 0;
                            renderer.Source = txAvatar;
                            loadObj.transform.localScale = txAvatar.localSize * 5.66f;
                            txFrame.enabled = false;
                            loadObj.transform.localPosition = vector3_Position;
                            // The asset is recorded under wndMark and frame id for
                            // UnLoadEffect_DynamicFrame. Only the first asset loaded for a given
                            // pair is stored.
                            if (effectDic == null)
                                effectDic=new Dictionary<int, Dictionary<uint, ModelAssetItem>>();
                            if (!effectDic.ContainsKey(wndMark))
                            {
                                effectDic.Add(wndMark,new Dictionary<uint, ModelAssetItem>());
                            }

                            if (!effectDic[wndMark].ContainsKey(curUseFrameId))
                            {
                                    effectDic[wndMark].Add(curUseFrameId,assetItem);
                            }
                        });
                }
                else
                {
                    txFrame.enabled = true;
                }
            }
            else
            {
                txFrame.enabled = true;
            }
        }

        public static void UnLoadEffect_DynamicFrame(int wndMark=0)
        {
            // Destroys every asset recorded for wndMark and drops the mark, so a later load starts
            // a new inner dictionary. Unknown marks are ignored, and other marks are left
            // untouched.
            if (effectDic==null||!effectDic.ContainsKey(wndMark))
            {
                return;
            }

            foreach (var modelAssetItem in effectDic[wndMark].Values)
            {
                if (modelAssetItem!=null)
                {
                    modelAssetItem.Destroy();
                }
            }

            effectDic[wndMark] = null;
            effectDic.Remove(wndMark);
        }
        /// <summary>
        /// Destroys the asset item first, then destroys the instance at once rather than at the end
        /// of the frame. Setting the parameters to null affects only this method's copies, so the
        /// caller's variables still point to the destroyed objects.
        /// </summary>
        public static void UnLoadEffect(EffectAssetItem assest, GameObject go)
        {
            if (assest != null)
            {
                assest.Destroy();
                assest = null;
            }

            if (go != null)
            {
                UnityEngine.Object.DestroyImmediate(go);
                go = null;
            }
        }

        public static void LoadImage(string subfolder, string name, Action<MainImageAssetItem> act, bool ispng = true, bool needLocalize = false)
        {
            // act runs after the asynchronous load and receives the asset item, from which the
            // caller reads the texture.
            var assest = new MainImageAssetItem(subfolder, name, ispng, needLocalize);
            assest.Load(() =>
            {
                if (act != null)
                act(assest);
            });
        }

        /// <summary>
        /// Also clears the UITexture's mainTexture so it no longer points at the destroyed asset's
        /// texture. As in UnLoadEffect, setting assest to null does not reach the caller.
        /// </summary>
        public static void UnLoadImage(MainImageAssetItem assest, UITexture texture)
        {
            if (assest != null)
            {
                assest.Destroy();
                assest = null;
            }
            if (texture != null)
            {
                texture.mainTexture = null;
            }
        }

        public static void SetResolution()
        {
            // The size is captured only on the first call, so later calls scale from the original
            // size instead of compounding. For example, 1920x1080 becomes 1248x702 on a low device
            // and 1536x864 on a middle one. A level that matches none of the three branches leaves
            // the resolution unchanged.
            if (originalScreenWidth == 0)
            {
                originalScreenWidth = Screen.width;
                originalScreenHeight = Screen.height;
            }
            if (Device.SystemLevel.Level() == Device.SystemLevel.SysLevel.Low)
            {
    
                Screen.SetResolution((int)(originalScreenWidth * LowRatio), (int)(originalScreenHeight * LowRatio), true);
            }
            else if(Device.SystemLevel.Level() == Device.SystemLevel.SysLevel.Midding)
            {
                Screen.SetResolution((int)(originalScreenWidth * MiddingRatio), (int)(originalScreenHeight * MiddingRatio), true);
            }
            else if(Device.SystemLevel.Level() == Device.SystemLevel.SysLevel.High)
            {
                Screen.SetResolution(originalScreenWidth, originalScreenHeight, true);
            }
        }

        public static void ResetResolution()
        {
            // Does nothing until SetResolution has captured the original size.
            if (originalScreenWidth != 0)
            {
                Screen.SetResolution(originalScreenWidth, originalScreenHeight, true);
            }
        }

        // 将#FF8000格式的字符串装换成Color
        // 类型转换
        public static Color HexToColor(string str)
        {
            // strColor formate: #ff8000FF or #ff8000
            str = str.Replace("#", string.Empty);
            // Channels default to 255, so after '#' is removed any length other than 6 or 8 yields
            // opaque white. With 8 digits the last two are alpha and are stripped before the RGB
            // parse, so "#FF800080" gives r 255, g 128, b 0, a 128. Non-hex digits make byte.Parse
            // throw FormatException.
            byte r = 255;
            byte g = 255;
            byte b = 255;
            byte a = 255;
            if (str.Length == 8)
            {
                a = byte.Parse(str.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
                str = str.Substring(0, 6);
            }

            if (str.Length == 6)
            {
                r = byte.Parse(str.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                g = byte.Parse(str.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
                b = byte.Parse(str.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
            }

            // Color32 converts implicitly to Color, dividing each channel by 255.
            return new Color32(r, g, b, a);
        }

        /// <summary>
        /// Returns a new LocalizeScript built from the same kind of arguments that LoadImage passes
        /// to MainImageAssetItem. No Load call is made here.
        /// </summary>
        public static LocalizeScript LoadLuaImage(string subFolder, string name, bool ispng = true, bool needLocalize = false)
        {
            LocalizeScript script = new LocalizeScript(subFolder, name, ispng, needLocalize);
            return script;
        }

        public static UITextureEx ChangeTextureEx(UITextureExAot textureAot)
        {
            // Null returns null, and a component that already is a UITextureEx is returned as it
            // is. Otherwise a UITextureEx is added to the same object and given the old size,
            // depth, type and border, and the old component is destroyed. Destroy is deferred to
            // the end of the frame, so both components exist until then.
            if (textureAot == null)
            {
                return null;
            }
            var te = textureAot as UITextureEx;
            if (te != null)
            {
                return te;
            }
            te = textureAot.gameObject.AddComponent<UITextureEx>();
            te.width = textureAot.width;
            te.height = textureAot.height;
            te.depth = textureAot.depth;
            te.type = textureAot.type;
            te.border = textureAot.border;
            GameObject.Destroy(textureAot);
            return te;
        }

        public static void Showliuyinyu(GameObject go, uint id)
        {
            // GetComponent returns null when the object has no UI_PlayerModelShow, and the call
            // then throws NullReferenceException.
            go.GetComponent<UI_PlayerModelShow>().Show(id);
        }
        /// <summary>
        /// A single static list shared across the app. No method in this class adds to it or clears
        /// it.
        /// </summary>
        public static List<BuyGoodsDataForStat> buyGoodsDataForStats = new List<BuyGoodsDataForStat>();


    }
   
}
