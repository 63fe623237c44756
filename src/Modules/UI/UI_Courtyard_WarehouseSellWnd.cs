/*
 * Lets the player sell a chosen quantity of one warehouse item for a configured reward. OnShowWnd
 * takes the item from the window data, works out the sellable total, loads the item and reward
 * icons, and fills in the name and per-unit reward labels. The text box, the min and max buttons
 * and the sell button all read and write the shared totalAmount, SellCount and reward fields. A
 * sell request goes to ClientCourtyard, and the window then waits for the "OnShowRewardItem"
 * message. That message shows the rewards, broadcasts a warehouse refresh and closes this popup.
 * OnHideWnd releases the icon assets.
 */
using System;
using System.Collections.Generic;
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa;

namespace Modules.UI
{
    public class UI_Courtyard_WarehouseSellWnd:UI_PopupWnd
    {
        [SerializeField]  GameObject btn_sell;
        [SerializeField]  GameObject btn_cancel;
        [SerializeField]  GameObject btn_close;
        [SerializeField]  GameObject btn_min;
        [SerializeField]  GameObject btn_max;

        [SerializeField] UITextureEx m_item_icon;
        [SerializeField] UILabel lbl_itemName ;
        
        [SerializeField] UITextureEx m_Reward_icon;
        [SerializeField] UITextureEx m_bg;
        [SerializeField] UILabel lbl_RewardAmount;

        [SerializeField] UILabel lbl_SellAmountAndTotalAmount;

        [SerializeField] UITextureEx item_perview_bg;
        
        [SerializeField]UIInput m_Input;

        private string frameName;
        /// <summary>
        /// Upper bound for the quantity, set in OnShowWnd. OnClickInput clamps SellCount to it, and
        /// every "n/total" label shows it.
        /// </summary>
        private uint totalAmount;


        /// <summary>
        /// The HomeHouseData passed in as wndData.ExData. Its itemID keys every config lookup here
        /// and the outgoing sell request.
        /// </summary>
        private ClientData.HomeHouseData selectedItem;
        /// <summary>
        /// 出售的总数
        /// </summary>
        public uint SellCount
        {
            get { return sellCount; }
            // Values below 1 are raised to 1, so assigning 0 stores 1 and assigning 7 stores 7.
            set
            {
                if(value<1)
                {
                    sellCount = 1;
                }
                else
                {
                    sellCount = value;
                }
                
            }
        }

        private MainImageAssetItem iconAsset;
        private MainImageAssetItem itemIconAsset;
        /// <summary>
        /// Reward per unit, taken from the matching warehouse config row in OnShowWnd. Every reward
        /// label multiplies its m_nCount by the quantity.
        /// </summary>
        private RewardItemElem reward ;//出售的奖励

        private uint sellCount;//出售总数

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_courtyard_warehouse_sell;
        }
        private uint curSellID;//当前是否点击过出售的唯一标识
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            
            UIEventListener.Get(btn_sell).onClick = OnClickSell;
            UIEventListener.Get(btn_cancel).onClick = OnClickCancel;
            UIEventListener.Get(btn_close).onClick = OnClickCancel;
            UIEventListener.Get(btn_min).onClick = OnClickMin;
            UIEventListener.Get(btn_max).onClick = OnClickMax;
            
            EventDelegate.Add(m_Input.onSubmit,OnClickInput);
           
            
            m_bg.SetMainTexture("Courtyard","warehouse_popup_bg");
            item_perview_bg.SetMainTexture("Courtyard","warehouse_perview_bg");
            m_Input.value = "1";
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            
            // The cast gives null for any other ExData type. The lookups below index configDic and
            // GetConfig with selectedItem.itemID directly.
            selectedItem = wndData.ExData as HomeHouseData;
            
            // Warehouse type 6 keeps one piece back, so the sellable total is one less than the
            // owned count. Example: 3 owned gives 2 sellable. An owned count of 0 gives 0
            // sellable.
            if (Config_t_home_warehouse.Singleton.configDic[selectedItem.itemID].f_type == 6u)
            {
                uint owned = ClientItem.Singleton.GetItemAllCount(selectedItem.itemID);
                totalAmount = owned > 0 ? owned - 1 : 0;
            }
            else
            {
                totalAmount = ClientItem.Singleton.GetItemAllCount(selectedItem.itemID);
            }
            frameName = Config_t_item.Singleton.GetConfig(selectedItem.itemID).f_IconName;
            // Item icon is loaded into its own asset; the reward icon uses iconAsset, and both
            // assets are destroyed in OnHideWnd.
            MainImageAssetItem itemAsset = new MainImageAssetItem("ItemIcon/",frameName );
            itemIconAsset = itemAsset;
            itemAsset.Load(delegate
            {
                 m_item_icon.mainTexture = itemAsset.TexObject;
            });
            
            // The label starts at 1 to match the "1" that InitWndOnAwake put into the text box.
            lbl_SellAmountAndTotalAmount.text = "1/"+totalAmount;
          
            // Every warehouse config row is scanned. Each row whose f_ItemID matches overwrites
            // the name, reward and reward icon, so if several rows match, the last one is what
            // shows.
            foreach (var company in Config_t_home_warehouse.Singleton.Array)
            {
                if(company.f_ItemID == selectedItem.itemID)
                {
                    lbl_itemName.text =  company.f_ItemName;

                    reward = company.Sale_income;//出售的奖励
                    frameName = Config_t_item.Singleton.GetConfig(reward.m_nItemID).f_IconName;
                    if (iconAsset != null)
                    {
                        iconAsset = null;
                    }

                    iconAsset = new MainImageAssetItem("ItemIcon/",frameName );
                    iconAsset.Load(delegate
                    {
                        m_Reward_icon.mainTexture = iconAsset.TexObject;
                    });

                    lbl_RewardAmount.text = "x "+reward.m_nCount;
                }
            }
        }
         
        
        /// <summary>
        /// 属性器控制数量
        /// </summary>
        public void OnClickInput()
        {
            // Runs on submit of the text box and at the start of OnClickSell. It turns the typed
            // text into SellCount and refreshes both labels from it.
            string tmp = m_Input.value;
            
            // Spaces are stripped before parsing. Non-numeric text falls back to 1.
            tmp = tmp.Replace(" ", "");
            
            int parsed;
            // Empty text, non-numeric text, values outside the int range and values below 1 all
            // reset tmp to "1", so the uint parse below always gets a valid number.
            if(string.IsNullOrEmpty(tmp) || !int.TryParse(tmp, out parsed) || parsed<1 )
            {
                tmp = "1";
                SellCount = 1;
                
            }
            
            SellCount =  uint.Parse(tmp);
            
            // Clamps to the sellable total. With totalAmount 5, input 8 becomes 5 and input 3
            // stays 3.
            SellCount = totalAmount > SellCount ? SellCount : totalAmount;
            // Writes the clamped value back, so the text box, the "n/total" label and the reward
            // total all use the same number.
            m_Input.value = SellCount.ToString();
            
            lbl_SellAmountAndTotalAmount.text = m_Input.value+"/"+totalAmount;

            // Per-unit reward times the quantity. For example, m_nCount 10 and quantity 3 shows "x
            // 30".
            string count = (reward.m_nCount *int.Parse(m_Input.value)).ToString();
            
            // 获得豆子数量
            lbl_RewardAmount.text = "x " + count;
           
        }
        
        /// <summary>
        /// 取消出售
        /// </summary>
        /// <param name="go"></param>
        private void OnClickCancel(GameObject go)
        {
            UIManager.HideUIWnd(UIFlag.ui_courtyard_warehouse_sell);
        }
       
        /// <summary>
        /// 点击出售按钮
        /// </summary>
        /// <param name="go"></param>
        private void OnClickSell(GameObject go)
        {
            Debug.Log("start selling");
            List<HomeItemInfo> homelist = new List<HomeItemInfo>();
            
            // Only one entry is sent. The input is applied first, and the quantity is taken from
            // SellCount.
            OnClickInput();
            if (totalAmount == 0)
            {
                return;
            }
            HomeItemInfo tmp = new HomeItemInfo();
            tmp.m_nHomeItem = selectedItem.itemID; //物品ID
            tmp.m_nItemNumber = SellCount; //物品数量
            // The sale type comes from the warehouse config and is narrowed to a byte for the
            // message field.
            tmp.m_nHomeItemType = (byte)Config_t_home_warehouse.Singleton.GetConfig(selectedItem.itemID).f_Sale_type;  //仓库物品类型             1:普通物品    2:家具        3:食物      4:种子      5：肥料
            homelist.Add(tmp);
            GameMsg_C2S_HomeSellItems msg =  new GameMsg_C2S_HomeSellItems();
            msg.m_listInfo = homelist;
            ClientCourtyard.Singleton.SendHomeSellItems(msg);
            
            
        }
        /// <summary>
        /// 设置为最小值1
        /// </summary>
        /// <param name="go"></param>
        private void OnClickMin(GameObject go)
        {
            // Only the labels and text box are reset here. SellCount follows when OnClickInput
            // next runs.
            lbl_SellAmountAndTotalAmount.text= "1/"+totalAmount;
            m_Input.value = "1";

            lbl_RewardAmount.text = "x "+reward.m_nCount;
        }
        /// <summary>
        /// 设置为最大值
        /// </summary>
        /// <param name="go"></param>
        private void OnClickMax(GameObject go)
        {
            lbl_SellAmountAndTotalAmount.text = totalAmount+"/"+totalAmount;
            m_Input.value = totalAmount.ToString();

            // Total reward at the maximum. For example, a total of 4 with m_nCount 10 shows "x
            // 40".
            lbl_RewardAmount.text = "x "+(reward.m_nCount *int.Parse(m_Input.value));

        }
   
        
          
        /// <summary>
        /// 出售成功
        /// </summary>
        /// <param name="list"></param>
        private void OnShowReward(List<RewardItemElem> list)
        {    
            // Sorts the received rewards in place before they are handed to the reward window.
            ClientCourtyard.GetSortItemReward(ref list);
            UI_ItemRewardWnd.Create(list,UIFlag.none);
            // UI_Courtyard_WarehouseWnd listens for this message and rebuilds its list, so its
            // view reflects the sale before this popup closes.
            Messenger.Broadcast("OnUpdateWarehouseItem");
            this.Close();
        }
        
        #region 事件注册

        public override void RegisterMessage()
        {    
            base.RegisterMessage();
            // Paired with the RemoveListener in RemoveMessage, which uses the same message name
            // and handler.
            Messenger<List<RewardItemElem>>.AddListener("OnShowRewardItem",OnShowReward);
           
        }
        
        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<List<RewardItemElem>>.RemoveListener("OnShowRewardItem",OnShowReward);
        }
        
        #endregion


        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Both icon assets are destroyed and their references dropped, so the next OnShowWnd
            // loads new ones.
            if (itemIconAsset != null)
            {
                itemIconAsset.Destroy();
                itemIconAsset = null;
            }
            if (iconAsset != null)
            {
                iconAsset.Destroy();
                iconAsset = null;
                m_item_icon.mainTexture = null;
                m_Reward_icon.mainTexture = null;
            }
        }
    }
}
