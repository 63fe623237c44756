/*
 * Shows one prayer reward cell, which works in one of two modes chosen by the serialized isBubbble
 * flag. In list mode, Show fills the cell from a PrayItem and marks it received from counts or
 * ownership. In bubble mode the cell takes its slot number from its GameObject name and is driven
 * by ClientActivity events. OnRefreshPrayTag loads its target and current count, OnSyncBubbleCount
 * stores a new count, OnChangeBubble steps the shown count toward it and opens the reward window
 * on reaching the target, and RequestPos asks for its position. Bubble data is cached per pray
 * index in totalDic, whose icons are released on destroy.
 */
using System;
using System.Collections.Generic;
using Common;
using ClientData;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
namespace Modules.UI
{
    /// <summary>
    /// Target and progress for one bubble slot of a given pray index, built by TryGetItem.
    /// </summary>
    public class PrayData
    {
        public int maxCount;                                //所需的最大数量
        public MainImageAssetItem asset;
        public uint itemID;
        public int curCount;                                //当前的数量
    }
    public class UI_PrayItem : MonoBehaviour
    {
        [SerializeField]
        private UITexture txIcon;
        [SerializeField]
        private UILabel LableNumber;                     //领取人的数量
        [SerializeField]
        private UILabel LableCount;                      //最大可领取数量         
        [SerializeField]
        private UILabel LableLimit;
        [SerializeField]
        private GameObject brightSprite;                   // 亮的Sprite
        [SerializeField]
        GameObject preReceive;                              //领取的预设
        [SerializeField]
        bool isBubbble = false;
        private GameObject m_ReceiveObj;                    //领取的对象
        private MainImageAssetItem iconAsset;
        private GameObject m_Obj;
        public GameObject cachedGameObject
        {
            get
            {
                if (m_Obj == null)
                {
                    m_Obj = this.gameObject;
                }
                return m_Obj;
            }
        }
        private uint m_itemID;                              //itemID
        private int m_index;                                //本地下标       
        private PrayItem m_prayItem;
        /// <summary>
        /// Count currently displayed on the bubble; it trails curCount while ChangeData steps it
        /// forward.
        /// </summary>
        private int tempCurrent;
        private bool m_isReceive;                           //奖励是否领取
        private Sex_Type playerSex;
        private PrayData m_praydata;
        /// <summary>
        /// Keyed by pray index; each entry holds this bubble slot's target, item and icon for that
        /// index.
        /// </summary>
        private Dictionary<uint, PrayData> totalDic = new Dictionary<uint, PrayData>();
        void Awake()
        {
            UIEventListener.Get(this.cachedGameObject).onClick = this.OnClickItem;
            ClientActivity.Singleton.OnSyncBubbleCount += SyncData;
            ClientActivity.Singleton.OnChangeBubble += ChangeData;
            ClientActivity.Singleton.OnRefreshPrayTag += OnChangeTag;
            ClientActivity.Singleton.RequestPos += SyncPos;
            playerSex = ClientPlayer.Singleton.RoleInfo.RoleSex;
        }
        private void SyncPos(int index)
        {
            // Only the bubble whose slot matches the requested index answers, passing its local
            // position back through OnSyncPos.
            if (index == m_index && isBubbble)
            {
                if (null != ClientActivity.Singleton.OnSyncPos)
                {
                    ClientActivity.Singleton.OnSyncPos(m_index, this.transform.localPosition);
                }
            }
        }
        void OnDestroy()
        {
            if (this.cachedGameObject.activeSelf)
            {
                this.cachedGameObject.SetActive(false);
            }
            ClearIcon();
            if (this.m_ReceiveObj != null)
            {
                UnityEngine.Object.Destroy(this.m_ReceiveObj);
            }
            // ClientActivity is a singleton that outlives this cell, so without these removals its
            // events would keep calling into a destroyed component.
            ClientActivity.Singleton.OnSyncBubbleCount -= SyncData;
            ClientActivity.Singleton.OnChangeBubble -= ChangeData;
            ClientActivity.Singleton.OnRefreshPrayTag -= OnChangeTag;
            ClientActivity.Singleton.RequestPos -= SyncPos;
        }
        void OnClickItem(GameObject go)
        {
            // A bubble shows the item of its current pray data, and a list cell shows the item
            // given to Show.
            ShowGiftInfo(ClientItemData.CreateItem(isBubbble ? m_praydata.itemID : m_itemID));
        }
        public void Show(PrayItem prayItem)
        {
            m_prayItem = prayItem;
            m_itemID = m_prayItem.ItemID;
            Item_t_item item = Config_t_item.Singleton.GetConfig(m_itemID);
            if (null != item)
            {
                iconAsset = new MainImageAssetItem("ItemIcon/", item.f_IconName);
                iconAsset.Load(
                    () =>
                    {
                        txIcon.mainTexture = iconAsset.TexObject;
                    });
            }
            this.cachedGameObject.SetActive(true);
            // Flower rewards count as received once crrCount equals TotalCount, and question
            // rewards once the player owns the item. Other types keep m_isReceive as it was.
            if (prayItem.type == ePrayRewardType.Flower)
            {
                m_isReceive = m_prayItem.crrCount == m_prayItem.TotalCount;
            }
            else if (prayItem.type == ePrayRewardType.Question)
            {
                ClientItemData itemData = CSingleton<ClientItem>.Singleton.GetItemByItemID(m_prayItem.ItemID);
                m_isReceive = itemData == null ? false : true;
            }
            ShowReceiveIcon(m_isReceive);
            LableCount.text = m_prayItem.ConfigCount.ToString();
            LableLimit.text = CommonFunc.GetMatureDaysStr(m_prayItem.ConfigLimit);
        }
        #region 气泡
        private void OnChangeTag(uint showindex)
        {
            if (!isBubbble)
                return;
            // The slot number comes from the GameObject name, which must parse as an integer. It
            // has to be set before TryGetItem, which indexes the config arrays with it.
            m_index = int.Parse(gameObject.name);
            playerSex = ClientPlayer.Singleton.RoleInfo.RoleSex;
            m_praydata = TryGetItem(showindex);
            if (m_praydata == null)
            {
                Debug.LogError("m_praydata is null");
                return;
            }
            // The shown count starts equal to the stored one here, so no stepping animation runs
            // after a tag refresh.
            tempCurrent = m_praydata.curCount = ClientActivity.Singleton.FlowerList[m_index];
            m_praydata.asset.Load(() =>
            {
                txIcon.mainTexture = m_praydata.asset.TexObject;
            });
            LableNumber.text = TextColor(tempCurrent, m_praydata.maxCount);
            ShowReceiveIcon(tempCurrent >= m_praydata.maxCount);
        }
        void SyncData(int index, int count)
        {
            if (!isBubbble)
                return;
            m_index = int.Parse(gameObject.name);
            // Pray data is loaded on first sync if no tag refresh has done it yet; the count is
            // stored but not shown until ChangeData runs.
            if (null == m_praydata)
            {
                m_praydata = TryGetItem(ClientActivity.Singleton.ShowPrayIndex);
            }
            if (index == m_index)
            {
                if (null != m_praydata)
                {
                    m_praydata.curCount = count;
                }
            }
        }
        //index =-1时表示更新显示  ， index>=0 时是动画和显示
        void ChangeData(int index)
        {
            if (!isBubbble)
                return;
            if (index == m_index || index < 0)
            {
                // Nothing happens once the shown count has caught up, which also keeps the reward
                // window from opening twice for the same count.
                if (tempCurrent == m_praydata.curCount) return;
                // Example with target 5: shown 3 and stored 5 steps to 4. The next call steps to
                // 5, which meets the target, so tempCurrent is set to the stored count and the
                // reward window opens. An index of -1 jumps straight to the stored count.
                if (index >= 0)
                {
                    if (++tempCurrent >= m_praydata.maxCount)
                    {
                        tempCurrent = m_praydata.curCount;
                    }
                }
                else
                {
                    tempCurrent = m_praydata.curCount;
                }
                LableNumber.text = TextColor(tempCurrent, m_praydata.maxCount);
                var bShowReceive = tempCurrent >= m_praydata.maxCount;
                if (bShowReceive)
                {
                    ShowRewardUI();
                }
                ShowReceiveIcon(bShowReceive);
            }
        }
        #endregion
        void ShowReceiveIcon(bool isReceive)
        {
            // The marker is instantiated once from preReceive under this cell and only toggled
            // afterwards; Unity's null check also treats a destroyed marker as missing.
            if (!m_ReceiveObj)
            {
                m_ReceiveObj = UnityEngine.Object.Instantiate<GameObject>(preReceive, transform);
                m_ReceiveObj.transform.localPosition = Vector3.zero;
            }
            m_isReceive = isReceive;
            m_ReceiveObj.SetActive(isReceive);
        }
        //领取奖励UI
        void ShowRewardUI()
        {
            // Listeners get the slot index first, then a reward window opens with one unit of the
            // bubble's item.
            ClientActivity.Singleton.OnRecivedItem?.Invoke(m_index);
            RewardItemElem elem = new RewardItemElem() { m_nItemID = m_praydata.itemID, m_nCount = 1, m_nMatune = -1 };
            List<RewardItemElem> items = new List<RewardItemElem>();
            items.Add(elem);
            UIManager.ShowUISync(UIFlag.ui_item_reward, items);
        }
        string TextColor(int curr, int total)
        {
            string numberStr;
            // A count that reaches the target is drawn in one NGUI colour tag, and any shortfall
            // in the other; [-] closes the tag.
            if (curr >= total)
            {
                numberStr = string.Format("[000000]{0}/{1}[-]", curr, total);
            }
            else
            {
                numberStr = string.Format("[FF0024]{0}/{1}[-]", curr, total);
            }
            return numberStr;
        }

        private PrayData TryGetItem(uint showIndex)
        {
            if (totalDic.ContainsKey(showIndex))
                return totalDic[showIndex];
            else
            {
                PrayData data = new PrayData();
                var pray = Config_t_pray.Singleton.GetConfig(showIndex);
                // A missing config returns null without caching, so a later call tries again.
                if (null == pray)
                {
                    Debug.LogError("Config_t_pray can't get the item index: " + showIndex);
                    return null;
                }
                // Both config values are strings parsed per slot, so int.Parse or uint.Parse
                // throws on malformed text, and the array index throws when m_index is past the
                // end.
                data.maxCount = int.Parse(pray.TimesArray[m_index]);
                data.itemID = uint.Parse(pray.GetBubblesID(playerSex)[m_index]);
                var item = Config_t_item.Singleton.GetConfig(data.itemID);
                if (null != item)
                {
                    data.asset = new MainImageAssetItem("ItemIcon/", item.f_IconName);
                }
                totalDic[showIndex] = data;
                return data;
            }
        }
        public void ShowGiftInfo(ClientItemData item)
        {
            if (item == null)
            {
                return;
            }
            GeneData data = item.GetGeneData();
            // Items whose gene data is a spirit open the spirit preview instead of the generic
            // item info window.
            if (data != null && data.geneId == EGeneID.SpiritId)
            {
                UI_SpiritPreviewWnd.CreateSpiritPreviewWnd((uint)data.gene2rdType, (uint)data.perAddExp);
                return;
            }
            UI_ItemInfoWnd.Create(item, null);
        }
        private void ClearIcon()
        {
            foreach (var data in totalDic)
            {
                if (data.Value != null && data.Value.asset != null)
                {
                    // asset stays null when the item config is missing, and is skipped then.
                    data.Value.asset.Destroy();
                }
            }
            totalDic.Clear();
        }
    }
}
