/*
 * Runs the quick-decompose panel for either the bag or the baby bag, whichever InitUI received.
 * Items are toggled one at a time by AddItem or filled in bulk by quick select. curItemDic holds
 * the chosen items by instance id, dicSelectCount holds the count to decompose for each of those
 * ids, and dicItems groups instance ids by item id. Each change redraws the wrap list, recomputes
 * the estimated coin and red gem totals and refreshes the owning bag. Decomposing goes through the
 * password screen when a password is set and otherwise straight to ClientItem or ClientBaby;
 * OnResolveMsgReturn then shows the estimated totals as rewards and empties the panel.
 */
using UnityEngine;
using ClientData;
using System;
using System.Collections.Generic;
using JallaRa;
using Common.Messenger;
using JallaRa.Network.Utility;
using System.Linq;
using JallaRa.Network;
using Common;


namespace Modules.UI
{
    /// <summary>
    /// 一键分解
    /// </summary>
    public class UI_NewQuickResolve : MonoBehaviour
    {
        /// <summary>
        /// 预制物品列表
        /// </summary>
        List<UI_Cell_NewQuickResolve> listCell = new List<UI_Cell_NewQuickResolve>();

        /// <summary>
        /// 当前物品列表
        /// </summary>
        Dictionary<long, ClientItemData> curItemDic = new Dictionary<long, ClientItemData>();

        /// <summary>
        /// 根据物品id区分
        /// </summary>
        Dictionary<uint, List<long>> dicItems = new Dictionary<uint, List<long>>();

        /// <summary>
        /// 选择的数量
        /// </summary>
        Dictionary<long, byte> dicSelectCount = new Dictionary<long, byte>();

        [SerializeField]
        private UITextureEx texBg;//背景

        [SerializeField]
        private GameObject btnClose;

        [SerializeField]
        private UIWrapContentHelper wrapContentHelper;//可用wrapContentHelper

        [SerializeField]
        private GameObject prefabCell;

        [SerializeField]
        private UILabel labelSelectNum;//待分解数量

        [SerializeField]
        private GameObject btnPwd;//分解密码按钮

        [SerializeField]
        private GameObject btnQuickSelect;//快速选择

        [SerializeField]
        private GameObject btnResolve;//一键分解

        [SerializeField]
        private UITextureEx texReward1; //预计获得货币1

        [SerializeField]
        private UITextureEx texReward2; //预计获得货币2

        [SerializeField]
        private UILabel labelRewardCount1; //预计获得货币数量1

        [SerializeField]
        private UILabel labelRewardCount2; //预计获得货币数量2


        /// <summary>
        /// Estimated totals from the last RefreshRewardCount; OnResolveMsgReturn builds its reward
        /// entries from whatever values are left here.
        /// </summary>
        private uint coin = 0;
        private uint redGem = 0;

        /// <summary>
        /// Refresh, OnClickClose, OnClickQuickSelect and QuickResolveHandler check bagWnd first and
        /// use babyBagWnd only when bagWnd is null.
        /// </summary>
        private UI_BagWnd bagWnd = null;
        private UI_BabyBagWnd babyBagWnd = null;

        /// <summary>
        /// 多态选择方式
        /// </summary>
        public void InitUI(UI_BabyBagWnd bagWnd)
        {
            this.babyBagWnd = bagWnd;
            Init();
        }

        public void InitUI(UI_BagWnd bag)
        {
            this.bagWnd = bag;
            Init();
        }

        /// <summary>
        /// 初始化物品列表
        /// </summary>
        private void Init()
        {
            // Cells are created once per wrap helper, so later InitUI calls reuse listCell. Only
            // instances that carry a UI_Cell_NewQuickResolve are kept, and OnInitItems indexes
            // listCell by wrap index.
            if (!wrapContentHelper.WasInitPrefab)
            {
                List<GameObject> list = wrapContentHelper.PrepareCell(prefabCell);
                for (int i = 0, nCount = list.Count; i < nCount; i++)
                {
                    UI_Cell_NewQuickResolve ui_cell = list[i].GetComponent<UI_Cell_NewQuickResolve>();
                    if (ui_cell)
                    {
                        listCell.Add(ui_cell);
                    }
                }
            }

            // The reward icons come from the Gold and RedCrystal consume item ids; the panel then
            // redraws scrolled back to the top.
            texReward1.SetIconTexture(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.Gold));
            texReward2.SetIconTexture(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.RedCrystal));
            ResetPanel(true);
            RefreshRewardCount();
        }

        /// <summary>
        /// Redraws the list and totals, then asks the owning bag to refresh with false; bagWnd is
        /// preferred when both are set.
        /// </summary>
        private void Refresh(bool isResetPanel)
        {
            ResetPanel(isResetPanel);
            RefreshRewardCount();
            if (bagWnd != null)
            {
                //刷新背包
                bagWnd.RefreshPanel(false);
            }
            else
            {
                if (babyBagWnd != null)
                {
                    babyBagWnd.RefreshPanel(false);
                }
            }
        }

        private void ResetPanel(bool isResetPanel)
        {
            // The item range follows curItemDic.Count. A value of true also resets the scroll
            // panel, while false only repositions the children in place.
            wrapContentHelper.SetItemRange(curItemDic.Count);
            if (isResetPanel)
            {
                wrapContentHelper.ResetPanelAndClildPos();
            }
            else
            {
                wrapContentHelper.ResetChildPositions();
            }
        }

        public void Awake()
        {
            UIEventListener.Get(btnClose).onClick = OnClickClose;
            UIEventListener.Get(btnPwd).onClick = OnClickPwd;
            UIEventListener.Get(btnQuickSelect).onClick = OnClickQuickSelect;
            UIEventListener.Get(btnResolve).onClick = OnClickResolve;

            wrapContentHelper.onInitItem = OnInitItems;
            Refresh(false);

            // QuickResolveHandler also runs when Str_OnQuickResolve is broadcast; OnDestroy
            // removes this listener.
            Messenger.AddListener("Str_OnQuickResolve", QuickResolveHandler);
        }

        void Start()
        {
            texBg.SetMainTexture("UI_BG/", "bg_bag_resolve", true, false, false);
        }

        void OnDestroy()
        {
            Messenger.RemoveListener("Str_OnQuickResolve", QuickResolveHandler);
        }

        /// <summary>
        /// The wrap index picks the cell and minIndex picks the data, which is the minIndex-th
        /// value in curItemDic's enumeration order. An index past the end hides the cell, e.g. with
        /// 3 items the cell at minIndex 3 is hidden.
        /// </summary>
        void OnInitItems(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            if (minIndex >= curItemDic.Count)
            {

                listCell[wrapIndex].HideUI();
                return;

            }

            // ToList copies the dictionary values into a new list on each call.
            listCell[wrapIndex].ShowUI(curItemDic.Values.ToList()[minIndex], this);
        }

        /// <summary>
        /// 是否包含此singleid的物品
        /// </summary>
        public bool ContainItem(long singleID)
        {
            return curItemDic.ContainsKey(singleID);
        }

        public Dictionary<uint, List<long>> GetItems()
        {
            return dicItems;
        }

        /// <summary>
        /// Works as a toggle. An id not yet present is added with a select count of 1, and an id
        /// already present is removed from all three collections. Only forever items are grouped in
        /// dicItems, and an item id whose group becomes empty is dropped.
        /// </summary>
        public void AddItem(ClientItemData itemData)
        {
            //添加物品进列表
            if (!ContainItem(itemData.SingleID))
            {
                curItemDic.Add(itemData.SingleID, itemData);

                if (!dicSelectCount.ContainsKey(itemData.SingleID))
                {
                    dicSelectCount.Add(itemData.SingleID, 1);
                }

                //永久装备 重复ID的可以选择1个以上
                if (itemData.IsForever)
                {
                    if (!dicItems.ContainsKey(itemData.ItemID))
                    {
                        dicItems.Add(itemData.ItemID, new List<long>());
                    }

                    if (!dicItems[itemData.ItemID].Contains(itemData.SingleID))
                    {
                        dicItems[itemData.ItemID].Add(itemData.SingleID);
                    }
                }
            }
            //将物品从列表中移除
            else
            {
                curItemDic.Remove(itemData.SingleID);

                if (dicSelectCount.ContainsKey(itemData.SingleID))
                {
                    dicSelectCount.Remove(itemData.SingleID);
                }

                if (dicItems.ContainsKey(itemData.ItemID) && dicItems[itemData.ItemID].Contains(itemData.SingleID))
                {
                    dicItems[itemData.ItemID].Remove(itemData.SingleID);

                    if (dicItems[itemData.ItemID].Count == 0)
                    {
                        dicItems.Remove(itemData.ItemID);
                    }
                }
            }

            // Refresh(false) keeps the scroll position while the list changes.
            Refresh(false);
        }

        public void SetSelectCount(long singleId, byte count)
        {
            // Ids that are not already chosen are ignored, so a count can only be set after
            // AddItem has added the item.
            if (dicSelectCount.ContainsKey(singleId))
            {
                dicSelectCount[singleId] = count;
            }
        }

        /// <summary>
        /// 刷新物品数量及预计可获得数量
        /// </summary>
        public void RefreshRewardCount()
        {
            labelSelectNum.text = curItemDic.Count.ToString();
            coin = 0;
            redGem = 0;
            foreach (var item in curItemDic)
            {
                // The indexer needs a count for every chosen item; AddItem and OnClickQuickSelect
                // always add the item and its count together.
                byte selectCount = dicSelectCount[item.Value.SingleID];
                uint productId = 0;
                uint _productCount = 0;

                if (item.Value.IsForever)
                {
                    //永久装备分解产生
                    String DecomposeProduct = item.Value.ConfigData.f_DecomposeProductID.Trim('\"');
                    // The config value has its surrounding quotes stripped and is then read as
                    // id,count. For example, a quoted 1,20 with a select count of 3 gives product
                    // id 1 and count 60.
                    String[] array = DecomposeProduct.Split(',');
                    productId = uint.Parse(array[0]);
                    _productCount = uint.Parse(array[1]) * selectCount;
                }
                else
                {
                    //消耗品分解产生
                    productId = Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.Gold);
                    // Each non-forever item yields one unit of the Gold consume item per selected
                    // count.
                    _productCount = selectCount;
                }

                // Only product ids 1 and 6 are totalled, into coin and redGem respectively, and
                // any other id adds nothing; the two labels show these sums.
                switch (productId)
                {
                    case 1:
                        coin += _productCount;
                        break;
                    case 6:
                        redGem += _productCount;
                        break;
                }
            }

            labelRewardCount1.text = coin.ToString();
            labelRewardCount2.text = redGem.ToString();
        }

        /// <summary>
        /// Tells the owning bag that quick-resolve mode is off, empties every collection, redraws
        /// from the top and deactivates the panel. It also runs after a baby decompose result.
        /// </summary>
        private void OnClickClose(GameObject go)
        {
            //通知打开背包界面
            if (bagWnd != null)
            {
                bagWnd.SetQuickResolve(false);
            }
            else if (babyBagWnd != null)
            {
                babyBagWnd.SetQuickResolve(false);
            }

            curItemDic.Clear();
            dicItems.Clear();
            dicSelectCount.Clear();
            Refresh(true);
            gameObject.SetActive(false);
        }

        /// <summary>
        /// 设置密码
        /// </summary>
        private void OnClickPwd(GameObject go)
        {
            // The password screen opens in Change mode when a password already exists and in Set
            // mode otherwise.
            if (CSingleton<ClientItem>.Singleton.HasResolvePwd)
            {
                UIManager.ShowUISync(UIFlag.ui_bag, UIFlag.ui_bag_resolve, UIFlag.none, true, ShowResolvePwdType.Change);
            }
            else
            {
                UIManager.ShowUISync(UIFlag.ui_bag, UIFlag.ui_bag_resolve, UIFlag.none, true, ShowResolvePwdType.Set);
            }
        }

        /// <summary>
        /// 快速选择
        /// </summary>
        private void OnClickQuickSelect(GameObject go)
        {
            // Replaces the chosen items with the owner's full decomposable list, which drops any
            // earlier manual choices. Every count is reset to 1, and, unlike AddItem, every
            // returned item is added to dicItems, not only forever ones.
            if (bagWnd != null)
            {
                curItemDic = CSingleton<ClientItem>.Singleton.GetCanResolveItemList();
            }

            else if (babyBagWnd != null)
            {
                curItemDic = CSingleton<ClientBaby>.Singleton.GetCanResolveItemList();
            }

            dicSelectCount.Clear();

            foreach (var item in curItemDic)
            {
                if (!dicSelectCount.ContainsKey(item.Key))
                {
                    dicSelectCount.Add(item.Key, 1);
                }

                if (!dicItems.ContainsKey(item.Value.ItemID))
                {
                    dicItems.Add(item.Value.ItemID, new List<long>());
                }

                if (!dicItems[item.Value.ItemID].Contains(item.Key))
                {
                    dicItems[item.Value.ItemID].Add(item.Key);
                }
            }

            Refresh(false);
        }

        /// <summary>
        /// 一键分解
        /// </summary>
        private void OnClickResolve(GameObject go)
        {
            //已设置密码
            if (CSingleton<ClientItem>.Singleton.HasResolvePwd)
            {
                // With a password set, at least one chosen item must have IsSelect true before the
                // password screen opens in QuickResolve mode. Without a password the request is
                // sent at once.
                bool isSelect = false;

                foreach (var item in curItemDic)
                {
                    if (item.Value.IsSelect)
                    {
                        isSelect = true;
                    }
                }

                if (curItemDic.Count <= 0 || !isSelect)
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("没有可分解装备"));
                    return;
                }

                UIManager.ShowUISync(UIFlag.ui_bag, UIFlag.ui_bag_resolve, UIFlag.none, true, ShowResolvePwdType.QuickResolve);
            }
            else
            {
                //未设置密码 直接发送分解消息
                QuickResolveHandler();
            }
        }

        private void QuickResolveHandler()
        {
            // The loop stops after its first entry, so only the first enumerated item's
            // MatureTimestamp decides the expiry check.
            bool isOverdue = false;
            string pwd;
            foreach (var item in curItemDic)
            {
                isOverdue = CSingleton<ClientItem>.Singleton.IsTimeOverdue(item.Value.MatureTimestamp);
                break;
            }

            pwd = CSingleton<ClientItem>.Singleton.ResolvePwd;
            // An empty count map shows the nothing-to-decompose tip. Otherwise the full count map
            // and the stored password go to ClientItem for the bag, or to ClientBaby for the baby
            // bag, whose callback closes the panel.
            if (dicSelectCount.Count == 0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("没有可分解装备"));
            }
            else if (isOverdue)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("部分时装已过期，请重新操作"));
            }
            else
            {
                if (bagWnd != null)
                {
                    CSingleton<ClientItem>.Singleton.ResolveItem(dicSelectCount, pwd);
                }
                else if (babyBagWnd != null)
                {
                    CSingleton<ClientBaby>.Singleton.BabyDecompose(dicSelectCount, pwd, OnBabyDecomposeResult);
                }
            }
        }

        /// <summary>
        /// 宝宝分解回调
        /// </summary>
        private void OnBabyDecomposeResult(bool success)
        {
            // Runs whatever the value of success. Closing clears the panel before the baby bag
            // redraws its current item type.
            OnClickClose(null);
            babyBagWnd.ShowCurrentTypeItem(true);
        }

        /// <summary>
        /// 分解完成后弹出奖励
        /// </summary>
        public void OnResolveMsgReturn()
        {
            // Builds reward entries from the estimated totals, using id 1 for coin and 6 for
            // redGem as in the switch in RefreshRewardCount. The reward window opens only when at
            // least one total is above zero.
            List<RewardItemElem> list = new List<RewardItemElem>();
            if (coin > 0)
            {
                RewardItemElem coinInfo = new RewardItemElem();
                coinInfo.m_nItemID = 1;
                coinInfo.m_nCount = coin;
                coinInfo.m_nMatune = 0;
                list.Add(coinInfo);
            }

            if (redGem > 0)
            {
                RewardItemElem gemInfo = new RewardItemElem();
                gemInfo.m_nItemID = 6;
                gemInfo.m_nCount = redGem;
                gemInfo.m_nMatune = 0;
                list.Add(gemInfo);
            }
            if (list.Count > 0)
            {
                UIManager.ShowUISync(UIFlag.ui_item_reward, UIFlag.none, list);
            }

            // Clears the state and writes the zero labels directly. Unlike OnClickClose, this
            // leaves the panel active and does not notify the bag.
            curItemDic.Clear();
            dicItems.Clear();
            dicSelectCount.Clear();
            ResetPanel(true);
            labelSelectNum.text = "0";
            labelRewardCount1.text = "0";
            labelRewardCount2.text = "0";
        }
    }
}
