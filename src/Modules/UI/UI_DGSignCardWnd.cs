/*
 * Shows the dance group sign-in card rewards and lets the player sign in when
 * ClientDanceRegiment.CanSign allows it. OnShowWnd reads the card item list and starts a coroutine
 * that builds a GoodsItemCtrl per item, then tints the sign button. The sign-in reply and an ad
 * reward of type EADType_DanceSign both lead to RefreshReward. RefreshReward opens the item reward
 * window with the same items shown on the card and re-tints the button. Listeners are added in
 * RegisterMessage and removed in RemoveMessage.
 */
using System.Collections;
using System.Collections.Generic;
using ClientData;
using Common;
using Common.Messenger;
using Modules.UI;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public sealed class UI_DGSignCardWnd : UIWndBase
    {
        [SerializeField] private GameObject closeBtn;

        [SerializeField] private UIGrid    grid;
        [SerializeField] private UISprite  signCardBtn;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_dg_card;
        }

        public override void RegisterMessage()
        {
           base.RegisterMessage();

           Messenger<GameMsg_S2C_DanceGroup_SignRes>.AddListener(
                 "DanceGroupSignRes",
                 SignCardRes);
           Messenger<EADType>.AddListener(
                 "Str_ActivityADRes",ADRewardRes);
            
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();

            Messenger<GameMsg_S2C_DanceGroup_SignRes>.RemoveListener(
                 "DanceGroupSignRes",
                 SignCardRes);
           Messenger<EADType>.RemoveListener(
                 "Str_ActivityADRes", ADRewardRes);
        }

        
        
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Items are only hidden here, not removed from listRewardItem. ShowUI clears the list
            // on the next show.
            for (int i = 0; i < listRewardItem.Count; i++)
            {
                listRewardItem[i].Hide();
            }
        }
        

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(closeBtn).onClick      = ClickCloseBtn;
            UIEventListener.Get(signCardBtn.gameObject).onClick = ClickSignBtn;
        }

        private List<GoodsItemCtrl> listRewardItem = new List<GoodsItemCtrl>();
        /// <summary>
        /// Snapshot of the card data taken at show time. RefreshReward builds its reward list from
        /// this snapshot, not from fresh data.
        /// </summary>
        List<ClientItemData> CurrItemDataList = new List<ClientItemData>();
        
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            //棋盘格子数据
            CurrItemDataList = CSingleton<ClientDanceRegiment>.Singleton.GetDanceGroupCardData();

            //下面部分显示.
            UICoroutine.uiCoroutine.StartCoroutine(ShowUI());
        }

        /// <summary>
        /// Adds one child item per card entry and repositions the grid. It then waits one frame
        /// before RefreshBtnStatus, so the button tint is set a frame after the items appear.
        /// </summary>
        private IEnumerator ShowUI()
        {
            listRewardItem.Clear();
            for (int i = 0,count = CurrItemDataList.Count; i < count; i++)
            {
                GoodsItemCtrl item = NGUITools
                                    .AddChild(grid.gameObject,
                                          GoodsItemCtrl.prefab)
                                    .GetComponent<GoodsItemCtrl>();
                item.Show(CurrItemDataList[i]);
                
                listRewardItem.Add(item);
            }
           grid.Reposition();
            yield return null;
            RefreshBtnStatus();
        }
        
        /// <summary>
        /// / 领取按钮
        /// </summary>
        private void RefreshBtnStatus()
        {
            Color color = CSingleton<ClientDanceRegiment>.Singleton.CanSign ? Color.white : Color.black;
            signCardBtn.color = color;
        }

        /// <summary>
        /// 点击领取奖励
        /// </summary>
        /// <param name="go"></param>
        private void ClickSignBtn(GameObject go)
        {
            // Checking again on click keeps a black button from sending a request.
            if (!CSingleton<ClientDanceRegiment>.Singleton.CanSign)
            {
                return;
            }
            
            CSingleton<ClientDanceRegiment>.Singleton.SengMsgDanceGroupSign();

            UIMessageMgr.ShowMsgWait(true);
        }
        private void ClickCloseBtn(GameObject go)
        {
            UIManager.HideUIWnd(UIID);
        }
        
        /// <summary>
        /// On code 0 the reward window opens from the local card snapshot. Any other code becomes a
        /// tip id. The wait indicator is cleared in every case, including a null message.
        /// </summary>
        private void SignCardRes(GameMsg_S2C_DanceGroup_SignRes msg)
        {
            if (msg != null)
            {
                if (msg.m_nMsgCode == 0)
                {
                    RefreshReward();
                }
                else
                {
                    UIMessageMgr.ShowMessageTipsById(msg.m_nMsgCode.ToString());
                }
            }

            UIMessageMgr.ShowMsgWait(false);
        }

       /// <summary>
       /// Only the dance-sign ad type reacts here. Ad results of other types reaching this window
       /// are ignored.
       /// </summary>
       private void ADRewardRes(EADType eADType)
       {
           if (eADType == EADType.EADType_DanceSign)
           {
               RefreshReward();
           }
       }

       /// <summary>
       /// Copies count, item ID and maturity timestamp from each card item into a RewardItemElem.
       /// With three card items the reward window gets three entries in the same order.
       /// </summary>
       private void RefreshReward()
       {
           List<RewardItemElem> itemElems = new List<RewardItemElem>();
           //通知在消息处理
           for (int i = 0,count = CurrItemDataList.Count; i < count; i++)
           {
               RewardItemElem item = new RewardItemElem();
               item.m_nCount = CurrItemDataList[i].Count;
               item.m_nItemID = CurrItemDataList[i].ItemID;
               item.m_nMatune = CurrItemDataList[i].MatureTimestamp;
               itemElems.Add(item);
           }

           UIManager.ShowUISync(UIFlag.ui_item_reward,UIFlag.ui_checkin,itemElems);

           RefreshBtnStatus();
       }

    }
}
