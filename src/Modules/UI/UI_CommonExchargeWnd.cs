/*
 * Lets the player pick how many times to run one activity exchange, which turns a material item
 * into a set of rewards. The static Create overloads look up the exchange config and the times
 * already exchanged. A config limited to one exchange is sent straight to the server. Any other
 * config opens this window with a CommomExchargeData bundle, which OnShowWnd unpacks. The buttons
 * and the input box keep the count between 1 and CanExchargeMaxCount and rescale the shown totals.
 * OK sends the request, and the window closes only when the server's success message arrives.
 */
using System; using GameHelper = JallaRa.GameHelper;
using System.Collections.Generic;
using UnityEngine;

namespace Modules.UI
{
    public class UI_CommonExchargeWnd : UI_PopupWnd
    {
        [SerializeField]
        GameObject BtnMin = null;
        [SerializeField]
        GameObject BtnMax = null;
        [SerializeField]
        GameObject BtnLess = null;
        [SerializeField]
        GameObject BtnAdd = null;
        [SerializeField]
        GameObject BtnOK = null;

        [SerializeField]
        UI_Idol_GoodItemBase FromItem = null;
        [SerializeField]
        UIGrid ToGrid = null;
        [SerializeField]
        UIInput InputCount = null;

        /// <summary>
        /// These fields are filled only by OnShowWnd from non-null window data, and
        /// CanExchargeMaxCount, RefreshUI and OnOKClick all read them, so they rely on the window
        /// having been shown that way.
        /// </summary>
        Item_t_activity_exchange Config = null;
        uint HasExchargeCount;
        GameHelper.RewardItem Material;
        List<GameHelper.RewardItem> RewardList;
        CommomExchargeData exData;

        /// <summary>
        /// Reads the input box as an int; empty or unparsable text leaves count at its default of
        /// 0.
        /// </summary>
        public int Count
        {
            get
            {
                int count;
                int.TryParse(InputCount.value, out count);
                return count;
            }
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_common_excharge;
        }
        //初始化UI控件
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(BtnMin).onClick = OnMinClick;
            UIEventListener.Get(BtnMax).onClick = OnMaxClick;
            UIEventListener.Get(BtnLess).onClick = OnLessClick;
            UIEventListener.Get(BtnAdd).onClick = OnAddClick;
            UIEventListener.Get(BtnOK).onClick = OnOKClick;
            EventDelegate.Add(InputCount.onChange, InputValueChanged);
        }
        
        //打开界面后刷新UI
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            if (wndData != null && wndData.ExData != null)
            {
                // The cast expects ExData to be the CommomExchargeData built by Create.
                exData = (CommomExchargeData)wndData.ExData;
                Config = exData.Config;
                HasExchargeCount = exData.HasExchargeCount;
                Material = GameHelper.ParseReward(Config.f_MaterialNeed);

                // A RoleSex of 0 selects the f_RewardMale list; any other value selects
                // f_RewardFemale.
                RewardList = JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleSex == 0 ?
                    GameHelper.ParseRewards(Config.f_RewardMale) : GameHelper.ParseRewards(Config.f_RewardFemale);//性别区分奖励

                FromItem.ShowItem(Material, true, true, false, false);
                for (int i = 0; i < RewardList.Count; i++)
                {
                    // Each reward slot is a clone of FromItem placed under ToGrid, and
                    // RewardItemList keeps the slots in RewardList order so RefreshUI can pair
                    // them by index.
                    var item = NGUITools.AddChild(ToGrid.gameObject, FromItem.gameObject).GetComponent<UI_Idol_GoodItemBase>();
                    item.ShowItem(RewardList[i], true);
                    RewardItemList.Add(item);
                }
                InputCount.value = "1";
            }
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        public static void Create(Item_t_activity_exchange config,uint hasExchargeCount,Action<int> callback)
        {
            // With a limit of one, no window opens: if the held count of config.Material's item
            // reaches its required count, a single exchange is sent at once with the caller's
            // callback; otherwise a shortage tip is shown.
            if (config.f_LimitNum == 1)//次数限制为1则直接弹出一次兑换的框
            {
                if(JallaRa.Network.Utility.CSingleton<ClientData.ClientItem>.Singleton.GetItemCount((uint)config.Material.m_nItemID) >= config.Material.m_nCount)
                {                    
                    JallaRa.Network.Utility.CSingleton<ClientData.ClientActivity>.Singleton.SendMsgGetActivityExchangeReward((ushort)config.f_Type, (ushort)config.f_ID, 1, callback);                    
                }else
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("材料不足"));
                }
            }
            else
            {
                // For any other limit the window opens with the config, prior count and callback
                // bundled as window data.
                CommomExchargeData commomExchargeData = new CommomExchargeData(config, hasExchargeCount,callback);
                UIManager.ShowUISync(UIFlag.common, UIFlag.ui_common_excharge, UIFlag.none, false, commomExchargeData);
            }
        }
        /// <summary>
        /// 显示兑换窗口
        /// </summary>
        /// <param name="activityType">兑换类型</param>
        /// <param name="id">兑换id</param>
        public static void Create(uint activityType, ushort id,Action<int> exchargeFinishAction = null)
        {
            // Stays 0 when the activity's record has no entry for this id.
            uint hasExchargeCount = 0;//已兑换次数
            JallaRa.ActivityExchange activity = JallaRa.Network.Utility.CSingleton<ClientData.ClientActivity>.Singleton.GetActivityExchangeByType((ClientData.ActivityType)activityType);
            if(activity.m_mapRecord.ContainsKey(id))
            {
                hasExchargeCount = activity.m_mapRecord[id];
            }
            Item_t_activity_exchange config = Config_t_activity_exchange.Singleton.GetExchargeItemByID((uint)activityType, id);
            // Without a matching config nothing is shown and the callback is never called.
            if (config != null)
            {
                Create(config, hasExchargeCount, exchargeFinishAction);
            }
        }
        /// <summary>
        /// 能兑换最大数量
        /// </summary>
        public uint CanExchargeMaxCount
        {
            get
            {               
                // Whole exchanges the held material allows; for example, holding 10 with 3 needed
                // each gives 3.
                uint canExchargeCount = JallaRa.Network.Utility.CSingleton<ClientData.ClientItem>.Singleton.GetItemCount(Material.ItemID) / (uint)Material.ItemCount;         
                // A limit of 0 means the material is the only bound.
                if(Config.f_LimitNum ==0)//无限制
                {
                    return canExchargeCount;
                }
                else
                {
                    // With a limit, the smaller of remaining exchanges and the material bound
                    // wins; for example, limit 5 with 4 done leaves 1, so 1 is returned even if
                    // the material allows 3.
                    if(Config.f_LimitNum - HasExchargeCount < canExchargeCount)
                    {
                        return Config.f_LimitNum - HasExchargeCount;
                    }
                    else
                    {
                        return canExchargeCount ;
                    }
                }
            }
           
        }
        //输入框内容改变
        void InputValueChanged()
        {
            long count = 0; 
            // Empty text becomes 1, a value above CanExchargeMaxCount drops to it, and anything
            // below 1 rises to 1; for example, typing 50 with a max of 3 writes back 3.
            if (string.IsNullOrEmpty(InputCount.value))
            {
                count = 1;
            }
            else
            {
                count = long.Parse(InputCount.value);
            }
            if (count > CanExchargeMaxCount)
            {
                count = CanExchargeMaxCount;
            }
            if (count < 1)
            {
                count = 1;
            }
            InputCount.value = count.ToString();
            RefreshUI();
        }

        //刷新UI
        void RefreshUI()
        {
            int count = Count;
            // Totals scale with the count: with count 3 and 2 material per exchange, the material
            // slot shows 6.
            FromItem.ShowItem((uint)Material.ItemID, count * Material.ItemCount, -1, true, true, false, true);
            for (int i = 0, length = RewardItemList.Count; i < length; ++i)
            {
                RewardItemList[i].ShowItem((uint)RewardList[i].ItemID, count * RewardList[i].ItemCount, -1, true,false,false,true);
            }
        }

        void OnMinClick(GameObject go)
        {
            InputCount.value = "1";
            RefreshUI();
        }

        void OnMaxClick(GameObject go)
        {
            InputCount.value = this.CanExchargeMaxCount.ToString();
            RefreshUI();
        }

        void OnLessClick(GameObject go)
        {
            // Decreasing stops at 1; at 1 the value and display are left unchanged.
            int count = int.Parse(InputCount.value);
            if (count > 1)
            {
                InputCount.value = (count - 1).ToString();
                RefreshUI();
            }
        }

        void OnAddClick(GameObject go)
        {
            int count = this.Count;
            // Increasing stops at CanExchargeMaxCount.
            if (count < CanExchargeMaxCount)
            {
                InputCount.value = (count + 1).ToString();
                RefreshUI();
            }
        }

        void OnOKClick(GameObject go)
        {  
            int count = this.Count;
            // The count is sent as a byte, so counts above 255 are refused with a tip and nothing
            // is sent.
            if (count > 255)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("单次购买数量不超过255"));
                return;
            }
            // Kept so ExchangeSuccessfulHandle can report the count that was requested.
            tempSendCount = count;
            // No callback goes with the request; the result comes back through the message
            // listened for in RegisterMessage.
            JallaRa.Network.Utility.CSingleton<ClientData.ClientActivity>.Singleton.SendMsgGetActivityExchangeReward((ushort)Config.f_Type,(ushort)Config.f_ID,(byte)count,null);//本地不扣除资源，等待服务器返回后再显示UI
        }
        #region events

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // Paired with the removal in RemoveMessage so the handler is detached when messages
            // are removed.
            Common.Messenger.Messenger.AddListener(ClientData.ClientActivity.Str_GetActivityExchangeRewardSuccessWithoutParam, ExchangeSuccessfulHandle);
        }
        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Common.Messenger.Messenger.RemoveListener(ClientData.ClientActivity.Str_GetActivityExchangeRewardSuccessWithoutParam, ExchangeSuccessfulHandle);
        }

        void ExchangeSuccessfulHandle()
        {
            // Passes the count from the last OK click to the caller's callback, then shows a
            // success tip and closes the window.
            if (exData != null && exData.ExchangeSuccCallback !=null)
            { exData.ExchangeSuccCallback(tempSendCount); }
            UIMessageMgr.ShowMessageTips(Localization.Get("兑换成功"));
            this.Close();
        }
        #endregion
        int tempSendCount;
        /// <summary>
        /// Filled in OnShowWnd and read by index in RefreshUI alongside RewardList.
        /// </summary>
        List<UI_Idol_GoodItemBase> RewardItemList = new List<UI_Idol_GoodItemBase>();

    }
}
