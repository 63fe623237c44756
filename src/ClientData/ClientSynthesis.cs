/*
 * Holds the client's synthesis recipes, loaded from the synthesis config table when
 * RegisterMessage runs and sorted into per-category lists for player and baby recipes; any recipe
 * that is neither player nor baby goes into the furniture list. Availability checks compare each
 * recipe's needed item counts against the player's unequipped stock. The main-category overload of
 * HasItemToSynthetise stores its result in each recipe's CanSynthesis flag, and the sub-filter
 * overloads and HasFurnitureToSynthetise read those flags. The IsFilteredItemOf… predicates map a
 * bag filter to item sub-types, and the GetFilteredItemOf… methods use them to fill caller-owned
 * lists. A synthesis request's reply is broadcast as a success flag under Str_OnSynthetiseRes.
 */
using System.Collections.Generic;
using static Common.AppInterface;
using Room;
using JallaRa.Network.Utility;
using JallaRa;

namespace ClientData
{
    public class ClientSynthesis : CSingleton<ClientSynthesis>, IClentDataProcesser
    {
        #region 变量
        /// <summary>
        /// Every recipe by FormulaID; InitData also adds each recipe object to exactly one of the
        /// category lists below.
        /// </summary>
        private Dictionary<uint, ClientFormulaData> m_DicAllFormula = new Dictionary<uint, ClientFormulaData>();

        /// <summary>
        /// Player recipes by bag category, filled by InitData; the baby lists below mirror them,
        /// except that there is no baby furniture list.
        /// </summary>
        private List<ClientFormulaData> listCloth = new List<ClientFormulaData>();            //------------------服饰
        private List<ClientFormulaData> listJewelry = new List<ClientFormulaData>();         //-------------------首饰
        private List<ClientFormulaData> listExpendable = new List<ClientFormulaData>();        //-------------------道具
        private List<ClientFormulaData> listEquip = new List<ClientFormulaData>();           //-------------------装备
        private List<ClientFormulaData> listFurniture = new List<ClientFormulaData>();           //-------------------家具
        //Baby背包的数据
        private List<ClientFormulaData> listClothBaby = new List<ClientFormulaData>();            //------------------服饰
        private List<ClientFormulaData> listJewelryBaby = new List<ClientFormulaData>();         //-------------------首饰
        private List<ClientFormulaData> listExpendableBaby = new List<ClientFormulaData>();        //-------------------道具
        private List<ClientFormulaData> listEquipBaby = new List<ClientFormulaData>();           //-------------------装备
        /// <summary>
        /// Work reference that HasItemToSynthetise(ItemBagFilter_Main, …) points at one of the
        /// category lists. It aliases that list rather than copying it, and keeps its previous
        /// target when no branch matches.
        /// </summary>
        List<ClientFormulaData> tempList = new List<ClientFormulaData>();
        /// <summary>
        /// 合成相关的数据
        /// </summary>
        public const string Str_OnSynthetiseRes = "OnSynthetiseRes";
        #endregion

        #region 得到已处理的数据列表
        public Dictionary<uint, ClientSynthesisTagData> DicTag
        {
            get { return null; }

        }

        public List<ClientFormulaData> ListCloth
        {
            get { return listCloth; }
        }
        /// <summary>
        /// Sex used by the recipe checks. It is refreshed from the player's role only in the
        /// player-facing checks, so baby checks use whatever value it last held.
        /// </summary>
        public Sex_Type sex;
        #endregion

        #region 接口

        /// <summary>
        /// 检测玩家是否有物品可被合成
        /// </summary>
        /// <returns></returns>
        public bool HasItemToSynthetiseByBaby()
        {
            return HasItemToSynthetise(FormulaType.Baby);
        }
        /// <summary>
        /// Sets sex from the player first, because HasItemToSynthetise(FormulaType) filters by that
        /// field.
        /// </summary>
        public bool HasItemToSynthetiseByPlayer()
        {
            sex = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex;
            return HasItemToSynthetise(FormulaType.Player);
        }


        /// <summary>
        /// Returns true at the first recipe of the given type whose product suits sex and whose
        /// needs are all covered by unequipped stock. It changes no CanSynthesis flags and does not
        /// check baby lock state. For example, needs (A×2, B×1) with 3 of A and 0 of B fail on B,
        /// so the scan moves on to the next recipe.
        /// </summary>
        public bool HasItemToSynthetise(FormulaType type)
        {
            var enumerator = m_DicAllFormula.GetEnumerator();
            while (enumerator.MoveNext())
            {
                ClientFormulaData formula = enumerator.Current.Value;
                if (formula.formulaType == type)
                {

                    if (formula.SynthesisItem.ComparedToSex(sex))
                    {
                        //条目需要数量是否满足
                        bool hasEnough = true;
                        List<FormulaNeedData> needs = formula.ListNeed;
                        for (int i = 0, iMax = needs.Count; i < iMax; i++)
                        {
                            if (CSingleton<ClientItem>.Singleton.GetUnEquipedItemAllCount(needs[i].NeedID) < needs[i].NeedCount)
                            {
                                hasEnough = false;
                                break;
                            }
                        }

                        if (hasEnough)
                        {
                            return true;
                        }
                    }



                }
            }
            return false;
        }

        /// <summary>
        /// Picks the category list for the main filter and recomputes CanSynthesis on every recipe
        /// in it that suits sex, returning whether any of them can be made. The sub-filter
        /// overloads read these flags, so they reflect the last call of this method for that
        /// category.
        /// </summary>
        public bool HasItemToSynthetise(ItemBagFilter_Main type, FormulaType fType,BabyInfo baby)
        {
            if (fType == FormulaType.Player)
            {
                // Only the player path refreshes sex; Discolor maps to furniture recipes, which
                // exist only on the player side.
                sex = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex;
                if (type == ItemBagFilter_Main.Clothing)
                {
                    tempList = listCloth;
                }
                else if (type == ItemBagFilter_Main.Jewelry)
                {
                    tempList = listJewelry;
                }
                else if (type == ItemBagFilter_Main.Special)
                {
                    tempList = listEquip;
                }
                else if (type == ItemBagFilter_Main.Item)
                {
                    tempList = listExpendable;
                }
                else if (type == ItemBagFilter_Main.Discolor)
                {
                    tempList = listFurniture; 
                }
            }
            else
            {
                if (type == ItemBagFilter_Main.Clothing)
                {
                    tempList = listClothBaby;
                }
                else if (type == ItemBagFilter_Main.Jewelry)
                {
                    tempList = listJewelryBaby;
                }
                else if (type == ItemBagFilter_Main.Special)
                {
                    tempList = listEquipBaby;
                }
                else if (type == ItemBagFilter_Main.Item)
                {
                    tempList = listExpendableBaby;
                }
            }
            bool anyCanSynthesis = false;
            // While CheckWorkshopLevel fails, furniture reports nothing and its recipes' flags are
            // left untouched.
            if (type == ItemBagFilter_Main.Discolor && !CSingleton<ClientCourtyard>.Singleton.CheckWorkshopLevel())
            {
                return anyCanSynthesis;
            }
            for (int i = 0; i < tempList.Count; i++)
            {
                bool canSynthesis = true;
                // Recipes whose product does not suit sex, and baby recipes still locked for this
                // baby, are skipped and keep their previous CanSynthesis value.
                if (tempList[i].SynthesisItem.ComparedToSex(sex))
                {
                    // 判断当前是否达到Baby解锁条件
                  if(fType == FormulaType.Baby &&
                     tempList[i].isLocked(baby)){
                        continue;
                    }
                    for (int j = 0; j < tempList[i].ListNeed.Count; j++)
                    {
                        // Once a need fails, the remaining needs are not queried, because
                        // canSynthesis short-circuits the test.
                        if (canSynthesis && CSingleton<ClientItem>.Singleton.GetUnEquipedItemAllCount(tempList[i].ListNeed[j].NeedID) <
                            tempList[i].ListNeed[j].NeedCount)
                        {
                            canSynthesis = false;
                        }
                    }
                    // The flag is written even when false, which clears a true left over from an
                    // earlier check.
                    tempList[i].CanSynthesis = canSynthesis;
                    // Accumulated with OR so that every recipe in the list still gets its flag
                    // updated, instead of the loop stopping at the first recipe that can be made.
                    anyCanSynthesis |= canSynthesis;
                }
            }
            return anyCanSynthesis;
        }

        /// <summary>
        /// Reads the CanSynthesis flags left by the last main-filter check of clothing and returns
        /// true for the first flagged recipe whose product matches the clothing sub-filter.
        /// </summary>
        public bool HasItemToSynthetise(ItemBagFilter_Clothing type,FormulaType fType)
        {
            if (fType == FormulaType.Player)
            {
                for (int i = 0; i < listCloth.Count; i++)
                {
                    if (listCloth[i].CanSynthesis && IsFilteredItemOfClothing(type, listCloth[i].SynthesisItem))
                    {
                        return true;
                    }
                }
            }
            else
            {
                for (int i = 0; i < listClothBaby.Count; i++)
                {
                    if (listClothBaby[i].CanSynthesis && IsFilteredItemOfClothing(type, listClothBaby[i].SynthesisItem))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Same flag-reading pattern as the clothing overload, over player jewelry recipes only.
        /// </summary>
        public bool HasItemToSynthetise(ItemBagFilter_Jewelry type)
        {
            for (int i = 0; i < listJewelry.Count; i++)
            {
                if (listJewelry[i].CanSynthesis && IsFilteredItemOfJewelry(type, listJewelry[i].SynthesisItem))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same flag-reading pattern, over player consumable recipes only.
        /// </summary>
        public bool HasItemToSynthetise(ItemBagFilter_Props type)
        {
            for (int i = 0; i < listExpendable.Count; i++)
            {
                if (listExpendable[i].CanSynthesis && IsFilteredItemOfExpendable(type, listExpendable[i].SynthesisItem))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same flag-reading pattern, over player equipment recipes only.
        /// </summary>
        public bool HasItemToSynthetise(ItemBagFilter_Special type)
        {
            for (int i = 0; i < listEquip.Count; i++)
            {
                if (listEquip[i].CanSynthesis && IsFilteredItemOfSpecial(type, listEquip[i].SynthesisItem))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns false without reading any flags while the workshop level check fails; otherwise
        /// matching uses the furniture config's own filter.
        /// </summary>
        public bool HasFurnitureToSynthetise(ItemBagFilter_Furniture type)
        {
            if (CSingleton<ClientCourtyard>.Singleton.CheckWorkshopLevel() == false)
            {
                return false;
            }
            for (int i = 0; i < listFurniture.Count; i++)
            {
                if (listFurniture[i].CanSynthesis && Config_t_home_furniture.Singleton.IsFilteredItemOfFurniture(type, listFurniture[i].SynthesisItem))
                {
                    return true;
                }
            }

            return false;
        }
        #endregion

        #region 功能
        /// <summary>
        /// 注册
        /// </summary>
        public void RegisterMessage()
        {
             // Recipes are built from config at registration time. A second call without ClearData
             // in between would make Dictionary.Add throw on the first repeated FormulaID.
             InitData();
        }

        public void RemoveMessage()
        {
        }

        /// <summary>
        /// Empties the index and every category list so that a later RegisterMessage can rebuild
        /// them; sex is not reset.
        /// </summary>
        public void ClearData()
        {
            m_DicAllFormula.Clear();
            listCloth.Clear();
            listJewelry.Clear();
            listExpendable.Clear();
            listEquip.Clear();
            listClothBaby.Clear();
            listJewelryBaby.Clear();
            listExpendableBaby.Clear();
            // listFurniture is cleared too, so a new InitData does not append duplicate
            // furniture recipes.
            listFurniture.Clear();
            listEquipBaby.Clear();
        }
        public void Update()
        {

        }
        /// <summary>
        /// 初始化配置数据
        /// </summary>
        private void InitData()
        {
            var enumerator = Config_t_synthetise.Singleton.configDic.Values.GetEnumerator();
            while (enumerator.MoveNext())
            {
                ClientFormulaData formula = new ClientFormulaData(enumerator.Current);
                m_DicAllFormula.Add(formula.FormulaID, formula);

                ClientItemData clientItem = formula.SynthesisItem;
                // Player and baby recipes split the same way. Equipment whose product IsClothByBag
                // goes to clothing, otherwise IsSpecialByBag goes to equipment, otherwise jewelry;
                // non-equipment goes to consumables. Any other formula type lands in the furniture
                // list.
                if (formula.formulaType == FormulaType.Player)
                {
                    if (clientItem.IsEquip())
                    {
                        if (clientItem.IsClothByBag())
                        {
                            listCloth.Add(formula);
                        }
                        else if (clientItem.IsSpecialByBag())
                        {
                            listEquip.Add(formula);
                        }
                        else
                        {
                            listJewelry.Add(formula);
                        }
                    }
                    else
                    {
                        listExpendable.Add(formula);
                    }
                }
                else if(formula.formulaType == FormulaType.Baby)
                {
                    if(clientItem.IsEquip()){
                        if(clientItem.IsClothByBag()){
                            listClothBaby.Add(formula);
                        }else if(clientItem.IsSpecialByBag()){
                            listEquipBaby.Add(formula);
                        }else {
                            listJewelryBaby.Add(formula);
                        }
                    }else {
                        listExpendableBaby.Add(formula);
                    }
                }else {
                    listFurniture.Add(formula);
                }
            }

        }
        /// <summary>
        /// 取得指定ID的配方
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public ClientFormulaData GetFormula(uint id)
        {
            // Returns null for an ID that InitData did not load.
            if (m_DicAllFormula.ContainsKey(id))
            {
                return m_DicAllFormula[id];
            }
            return null;
        }
        /// <summary>
        /// 发送物品合成请求消息
        /// </summary>
        public void SendMsgSynthetiseItem(uint formulaID, ushort count)
        {
            // The wait overlay is hidden in OnSynthetiseResCallback, which receives the reply.
            UIMessageMgr.ShowMsgWait(true, "");
            //sending
            var msg = new GameMsg_C2S_Item_Synthesize();
            msg.m_nFormulaID = formulaID;
            msg.m_nCount = count;

            ClientHandle.SendMsg_Item_Synthesize(msg, OnSynthetiseResCallback);
        }
        /// <summary>
        /// 物品合成消息返回处理
        /// </summary>
        private void OnSynthetiseResCallback(object param)
        {
            UIMessageMgr.ShowMsgWait(false, "");

            // The reply arrives as object and is cast directly, so ClientHandle has to pass a
            // GameMsg_S2C_Item_SynthesizeRes here.
            GameMsg_S2C_Item_SynthesizeRes msg = (GameMsg_S2C_Item_SynthesizeRes)param;
            // A nonzero code shows an OK-only box whose text is the localization entry keyed by
            // the code's decimal string; for example, code 12 looks up "12". Listeners then
            // receive true only for code 0.
            if (msg.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()), null, null);
            }

            //物品使用结果返回
            Common.Messenger.Messenger<bool>.Broadcast(Str_OnSynthetiseRes, msg.m_nMsgCode == 0);
        }

        /// <summary>
        /// 得到符合filter条件的服饰
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public bool IsFilteredItemOfClothing(ItemBagFilter_Clothing type, ClientItemData item)
        {
            // A null item never matches. All matches any non-null item without checking its type,
            // and every other filter tests the item's third-level clothing type. AllBody accepts
            // the AllBody, UpBody or All types, and Shoes accepts shoes or socks; a filter not
            // listed here returns false.
            if (item != null)
            {
                // 全部服饰
                if (type == ItemBagFilter_Clothing.All)
                {
                    return true;
                }

                // 头饰类
                if (type == ItemBagFilter_Clothing.Hair)
                {
                    if (item.IsCloth3rdType_ByType(ItemCloth_3rdType.Hair))
                    {
                        return true;
                    }
                }
                // 外套类
                else if (type == ItemBagFilter_Clothing.Coat)
                {
                    if (item.IsCloth3rdType_ByType(ItemCloth_3rdType.Coat))
                    {
                        return true;
                    }
                }
                // 裙子类
                else if (type == ItemBagFilter_Clothing.Pants)
                {
                    if (item.IsCloth3rdType_ByType(ItemCloth_3rdType.Pants))
                    {
                        return true;
                    }
                }
                // 连体服类
                else if (type == ItemBagFilter_Clothing.AllBody)
                {
                    if (item.IsCloth3rdType_ByType(ItemCloth_3rdType.AllBody) || item.IsCloth3rdType_ByType(ItemCloth_3rdType.UpBody) || item.IsCloth3rdType_ByType(ItemCloth_3rdType.All))
                    {
                        return true;
                    }
                }
                // 鞋袜类
                else if (type == ItemBagFilter_Clothing.Shoes)
                {
                    if (item.IsCloth3rdType_ByType(ItemCloth_3rdType.Shoes) || item.IsCloth3rdType_ByType(ItemCloth_3rdType.Socks))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// 得到符合filter条件的服饰
        /// </summary>
        /// <param name="type"></param>
        /// <param name="resultList"></param>
        public void GetFilteredItemOfClothing(ItemBagFilter_Clothing type, ref List<ClientFormulaData> resultList, Sex_Type sexType,FormulaType ftype)
        {
            // Clears the caller's list first, then keeps recipes from the player or baby clothing
            // list whose product is non-null, suits sexType and passes IsFilteredItemOfClothing,
            // in source-list order.
            resultList.Clear();

            ClientItemData item = null;
            List<ClientFormulaData> tempList;
            if (ftype == FormulaType.Player)
            {
                tempList = listCloth;
            }
            else
            {
                tempList = listClothBaby;
            }
            for (int i = 0, iMax = tempList.Count; i < iMax; i++)
            {
                item = tempList[i].SynthesisItem;

                bool matches = false;
                if (item != null && item.ComparedToSex(sexType))
                {
                    matches = IsFilteredItemOfClothing(type, item);
                }

                if (matches)
                {
                    resultList.Add(tempList[i]);
                }
            }
        }
        /// <summary>
        /// 得到符合filter条件的首饰
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public bool IsFilteredItemOfJewelry(ItemBagFilter_Jewelry type, ClientItemData item)
        {
            // Same shape as the clothing predicate. Tail is accepted by both Body and Back, so a
            // tail item shows under either filter; Vehicle accepts only vehicles.
            if (item != null)
            {
                // 全部首饰
                if (type == ItemBagFilter_Jewelry.All)
                {
                    return true;
                }

                // 上部类
                if (type == ItemBagFilter_Jewelry.Top)
                {
                    if (item.IsCloth3rdType_ByType(ItemCloth_3rdType.Top) || item.IsCloth3rdType_ByType(ItemCloth_3rdType.LeftShoulder) || item.IsCloth3rdType_ByType(ItemCloth_3rdType.RightShoulder) ||
                        item.IsCloth3rdType_ByType(ItemCloth_3rdType.Necklace) || item.IsCloth3rdType_ByType(ItemCloth_3rdType.Finish) || item.IsCloth3rdType_ByType(ItemCloth_3rdType.Face))
                    {
                        return true;
                    }
                }
                // 手腕
                else if (type == ItemBagFilter_Jewelry.Body)
                {
                    if (item.IsCloth3rdType_ByType(ItemCloth_3rdType.Tail) || item.IsCloth3rdType_ByType(ItemCloth_3rdType.LeftBangle) || item.IsCloth3rdType_ByType(ItemCloth_3rdType.RightBangle) ||
                        item.IsCloth3rdType_ByType(ItemCloth_3rdType.LeftHand) || item.IsCloth3rdType_ByType(ItemCloth_3rdType.RightHand) || item.IsCloth3rdType_ByType(ItemCloth_3rdType.Gloves) ||
                        item.IsCloth3rdType_ByType(ItemCloth_3rdType.Leglet) || item.IsCloth3rdType_ByType(ItemCloth_3rdType.Skin) || item.IsCloth3rdType_ByType(ItemCloth_3rdType.Sp_LeftHand) ||
                        item.IsCloth3rdType_ByType(ItemCloth_3rdType.Sp_RightHand))
                    {
                        return true;
                    }
                }
                // 背饰
                else if (type == ItemBagFilter_Jewelry.Back)
                {
                    if (item.IsCloth3rdType_ByType(ItemCloth_3rdType.Tail) || item.IsCloth3rdType_ByType(ItemCloth_3rdType.Wing))
                    {
                        return true;
                    }
                }
                else if (type == ItemBagFilter_Jewelry.Vehicle)
                {
                    if (item.IsCloth3rdType_ByType(ItemCloth_3rdType.Vehicle))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// 得到符合filter条件的首饰
        /// </summary>
        /// <param name="type"></param>
        /// <param name="resultList"></param>
        public void GetFilteredItemOfJewelry(ItemBagFilter_Jewelry type, ref List<ClientFormulaData> resultList, Sex_Type sexType,FormulaType ftype)
        {
            // Clears the caller's list, then copies player or baby jewelry recipes that pass
            // IsFilteredItemOfJewelry, in source order.
            resultList.Clear();

            ClientItemData item = null;
            List<ClientFormulaData> tempList;
            if(ftype == FormulaType.Player){
                tempList = listJewelry;
            }else {
                tempList = listJewelryBaby;
            }
            for (int i = 0, iMax = tempList.Count; i < iMax; i++)
            {
                item = tempList[i].SynthesisItem;
                if (IsFilteredItemOfJewelry(type, item))
                {
                    resultList.Add(tempList[i]);
                }
            }
        }
        /// <summary>
        /// 得到符合filter条件的道具
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public bool IsFilteredItemOfExpendable(ItemBagFilter_Props type, ClientItemData item)
        {
            // Unlike the equipment predicates, All requires IsExpandable. Each filter is tested by
            // its own if rather than an else chain, and the method returns on the first match.
            // Sprite covers spirit exp, food and chip items; Social covers social and present
            // items; Other covers both currency kinds and Other.
            if (item != null)
            {
                if (type == ItemBagFilter_Props.All && item.IsExpandable())
                {
                    return true;
                }

                if (type == ItemBagFilter_Props.GiftBag && item.IsExpendable2ndType_ByType(ItemExpendable_2ndType.Packet))
                {
                    return true;
                }

                if (type == ItemBagFilter_Props.Materials && item.IsExpendable2ndType_ByType(ItemExpendable_2ndType.Material))
                {
                    return true;
                }

                if (type == ItemBagFilter_Props.Sprite)
                {
                    if (item.IsExpendable2ndType_ByType(ItemExpendable_2ndType.SpiritExp) ||
                        item.IsExpendable2ndType_ByType(ItemExpendable_2ndType.SpiritFood) ||
                        item.IsExpendable2ndType_ByType(ItemExpendable_2ndType.SpiritChip))
                    {
                        return true;
                    }
                }

                if (type == ItemBagFilter_Props.Social)
                {
                    if (item.IsExpendable2ndType_ByType(ItemExpendable_2ndType.Social)
                        || item.IsExpendable2ndType_ByType(ItemExpendable_2ndType.Present))
                    {
                        return true;
                    }
                }

                if (type == ItemBagFilter_Props.Other)
                {
                    if (item.IsExpendable2ndType_ByType(ItemExpendable_2ndType.CurrencyCommon) ||
                        item.IsExpendable2ndType_ByType(ItemExpendable_2ndType.CurrencyOther) ||
                        item.IsExpendable2ndType_ByType(ItemExpendable_2ndType.Other))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// 得到符合filter条件的道具
        /// </summary>
        /// <param name="type"></param>
        /// <param name="resultList"></param>
        public void GetFilteredItemOfExpendable(ItemBagFilter_Props type, ref List<ClientFormulaData> resultList, Sex_Type sexType,FormulaType ftype)
        {
            // Clears the caller's list, then copies matching player or baby consumable recipes in
            // source order.
            resultList.Clear();

            ClientItemData item = null;
            List<ClientFormulaData> tempList;
            if(ftype == FormulaType.Player){
                tempList = listExpendable;
            }else {
                tempList = listExpendableBaby;
            }
            for (int i = 0, iMax = tempList.Count; i < iMax; i++)
            {
                item = tempList[i].SynthesisItem;
                if (IsFilteredItemOfExpendable(type, item))
                {
                    resultList.Add(tempList[i]);
                }
            }
        }
        /// <summary>
        /// 得到符合filter条件的装备
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public bool IsFilteredItemOfSpecial(ItemBagFilter_Special type, ClientItemData item)
        {
            // All accepts any non-null item; Ring and Badge each test a single third-level
            // clothing type.
            if (item != null)
            {
                // 全部装备
                if (type == ItemBagFilter_Special.All)
                {
                    return true;
                }

                // 戒指
                if (type == ItemBagFilter_Special.Ring)
                {
                    if (item.IsCloth3rdType_ByType(ItemCloth_3rdType.Ring))
                    {
                        return true;
                    }
                }
                // 徽章
                else if (type == ItemBagFilter_Special.Badge)
                {
                    if (item.IsCloth3rdType_ByType(ItemCloth_3rdType.Badge))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// 得到符合filter条件的特殊
        /// </summary>
        /// <param name="type"></param>
        /// <param name="resultList"></param>
        public void GetFilteredItemOfSpecial(ItemBagFilter_Special type, ref List<ClientFormulaData> resultList, Sex_Type sexType,FormulaType ftype)
        {
            // Clears the caller's list, then copies player or baby equipment recipes that pass
            // IsFilteredItemOfSpecial.
            resultList.Clear();

            ClientItemData item = null;
            List<ClientFormulaData> tempList;
            if (ftype == FormulaType.Player)
            {
                tempList = listEquip;
            }else {
                tempList = listEquipBaby;
            }
            for (int i = 0, iMax = tempList.Count; i < iMax; i++)
            {
                item = tempList[i].SynthesisItem;
                if (IsFilteredItemOfSpecial(type, item))
                {
                    resultList.Add(tempList[i]);
                }
            }
        }
        /// <summary>
        /// 得到符合filter条件的家具
        /// </summary>
        /// <param name="type"></param>
        /// <param name="resultList"></param>
        public void GetFilteredItemOfFurniture(ItemBagFilter_Furniture type, ref List<ClientFormulaData> resultList)
        {
            // Furniture has only a player-side list, and matching is left to the furniture
            // config's IsFilteredItemOfFurniture.
            resultList.Clear();

            ClientItemData item = null;
            List<ClientFormulaData> tempList = listFurniture;
            for (int i = 0, iMax = tempList.Count; i < iMax; i++)
            {
                item = tempList[i].SynthesisItem;
                if (Config_t_home_furniture.Singleton.IsFilteredItemOfFurniture(type, item))
                {
                    resultList.Add(tempList[i]);
                }
            }
        }
        #endregion
    }
}
