/*
 * Dance group tree lot-drawing window. It reads the item cost per draw from the tree level config
 * and the player's owned count of that item. A 1, 10 or 100 button checks affordability, remembers
 * the count and switches from the info node to the play node. Either the shake button or a
 * "ShakeSignBucket" message then sends one draw request for the remembered count. isAsking blocks
 * further requests until the response arrives. The response shows rewards or an error code and
 * resets both nodes.
 */
using System.Collections.Generic;
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_TreeAskSignWnd : UIWndBase
    {
        [SerializeField] private UILabel costDGMoneyLbl;
        [SerializeField] private GameObject askOneBtn;
        [SerializeField] private GameObject askTenBtn;
        [SerializeField] private GameObject askOneHundredBtn;
        [SerializeField] private GameObject previewBtn;
        [SerializeField] private GameObject closeBtn;
        [SerializeField] private GameObject infoNode;
        [SerializeField] private GameObject playNode;
        [SerializeField] private GameObject shakeBtn;
        [SerializeField] private GameObject signObj;
        private const byte oneTime = 1;
        private const byte tenTimes = 10;
        private const byte oneHundredTimes = 100;
        /// <summary>
        /// Both values are set only when group info and a tree config exist. Otherwise they keep
        /// earlier values and start at zero.
        /// </summary>
        uint hadNum;
        uint costPerTime;
        /// <summary>
        /// Count chosen by the last affordable ask button. AskSign sends this value.
        /// </summary>
        byte signTimes;
        /// <summary>
        /// True from sending a draw until AskSignRes handles the reply.
        /// </summary>
        bool isAsking = false;

        public sealed override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(previewBtn).onClick = ClickPreviewBtn;
            UIEventListener.Get(closeBtn).onClick = ClickCloseBtn;
            UIEventListener.Get(askOneBtn).onClick = ClickAskOneBtn;
            UIEventListener.Get(askTenBtn).onClick = ClickAskTenBtn;
            UIEventListener.Get(askOneHundredBtn).onClick = ClickAskOneHundredBtn;
            UIEventListener.Get(shakeBtn).onClick = ClickShakeBtn;
            // Attaches a safe-area adjustment to the top-left anchor on the left side. It depends
            // on the child path NodeInfo/Anchor_TL existing.
            SafeArea.AddComponent(transform.Find("NodeInfo/Anchor_TL"), ESafeArea.Left);
        }

        public sealed override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // These two listeners are paired with the removals in OnHideWnd, so draw results and
            // shake events only reach a visible window.
            Messenger<GameMsg_S2C_DanceGroup_DrawLotsRes>.AddListener("SendMsgDrawLotsRes", AskSignRes);
            Messenger.AddListener("ShakeSignBucket", ShowRewardInfo);

            if (CSingleton<ClientDanceRegiment>.Singleton.CurrDanceGroupInfo!=null)
            {
                //根据树的等级  显示相应的消耗.
                uint TreeLvl = CSingleton<ClientDanceRegiment>.Singleton.CurrDanceGroupInfo.BaseInfo.m_nTreeLv;
                var baseCinfig = Config_t_dance_company_tree.Singleton.GetConfig(TreeLvl);
                if (baseCinfig != null)
                {
                    // Owned count of the config's divination item. The affordability checks in the
                    // ask buttons compare against it.
                    hadNum = CSingleton<ClientItem>.Singleton.GetItemAllCount(baseCinfig.DivinationItem.ItemID);
                    costPerTime = (uint)baseCinfig.DivinationItem.ItemCount;
                    costDGMoneyLbl.text = costPerTime.ToString();
                }
            }
            ResetUI();
        }

        public sealed override void OnHideWnd()
        {
            base.OnHideWnd();
            Messenger.RemoveListener("ShakeSignBucket", ShowRewardInfo);
            Messenger<GameMsg_S2C_DanceGroup_DrawLotsRes>.RemoveListener("SendMsgDrawLotsRes", AskSignRes);
        }

        protected sealed override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_tree_asksign;
        }

        private void ResetUI()
        {
            SetNodeState(true);
            SetShakeBtnState(true);
        }

        private void ClickPreviewBtn(GameObject go)
        {
            List<uint> itemIdList = CSingleton<ClientDanceRegiment>.Singleton.AllTreeRewardIdList;
            ParamCommonCommonRewardPreview param=new ParamCommonCommonRewardPreview();
            param.itemIdList = itemIdList;
            param.rewardType=eCommonRewardPreview.DanceGroup;
            UIManager.ShowUISync(UIFlag.ui_common_reward_preview,param);
        }

        /// <summary>
        /// The cost is costPerTime times the count. For example, a cost of 2 per draw needs 2 for
        /// one draw, 20 for ten and 200 for a hundred. With 15 owned, the ten button shows the
        /// not-enough tip and leaves the nodes unchanged.
        /// </summary>
        private void ClickAskOneBtn(GameObject go)
        {
            if (hadNum < costPerTime*oneTime)
            {
                UIMessageMgr.ShowMessageTipsById("DanceGroup_NoEnoughDGCoin");
                return;
            }
            signTimes = oneTime;
            SetNodeState(false);
        }
        private void ClickAskTenBtn(GameObject go)
        {
            if (hadNum < costPerTime * tenTimes)
            {
                UIMessageMgr.ShowMessageTipsById("DanceGroup_NoEnoughDGCoin");
                return;
            }
            signTimes = tenTimes;
            SetNodeState(false);
        }
        private void ClickAskOneHundredBtn(GameObject go)
        {
            if (hadNum < costPerTime * oneHundredTimes)
            {
                UIMessageMgr.ShowMessageTipsById("DanceGroup_NoEnoughDGCoin");
                return;
            }
            signTimes = oneHundredTimes;
            SetNodeState(false);
        }
        private void ClickCloseBtn(GameObject go)
        {
            UIManager.HideUIWnd(UIID);
        }

        /// <summary>
        /// Ignores the call while a request is in flight, so tapping shake and the shake message
        /// together send only one request.
        /// </summary>
        private void AskSign(byte times)
        {
            if (isAsking)
            {
                return;
            }
            isAsking = true;

            GameMsg_C2S_DanceGroup_DrawLots msg = new GameMsg_C2S_DanceGroup_DrawLots();
            msg.m_nCount = times;
            CSingleton<ClientDanceRegiment>.Singleton.SendMsgDrawLots(msg);
            UIMessageMgr.ShowMsgWait(true);
        }

        /// <summary>
        /// On code 0 each returned item is copied into a RewardItemElem and the reward window
        /// opens. Other codes become a tip id. In every case, including a null message, the UI
        /// resets, isAsking clears and the wait indicator hides.
        /// </summary>
        private void AskSignRes(GameMsg_S2C_DanceGroup_DrawLotsRes msg)
        {
            if (msg != null)
            {
                if (msg.m_nMsgCode == 0)
                {
                    List<RewardItemElem> itemElems = new List<RewardItemElem>();
                    //通知在消息处理
                    for (int i = 0, count = msg.m_listItems.Count; i < count; i++)
                    {
                        RewardItemElem item = new RewardItemElem();
                        item.m_nCount = msg.m_listItems[i].m_nCount;
                        item.m_nItemID = msg.m_listItems[i].m_nItemID;
                        item.m_nMatune = msg.m_listItems[i].m_nMatune;
                        itemElems.Add(item);
                    }
                    UIManager.ShowUISync(UIFlag.ui_item_reward,  itemElems);

                }
                else
                {
                    UIMessageMgr.ShowMessageTipsById(msg.m_nMsgCode.ToString());
                }
            }

            ResetUI();
            isAsking = false;
            UIMessageMgr.ShowMsgWait(false);

        }

        /// <summary>
        /// The info and play nodes are kept mutually exclusive: exactly one of them is active.
        /// </summary>
        private void SetNodeState(bool isShowInfo)
        {
            infoNode.SetActive(isShowInfo);
            playNode.SetActive(!isShowInfo);
        }

        /// <summary>
        /// The shake button and the sign object are likewise mutually exclusive.
        /// </summary>
        private void SetShakeBtnState(bool isShowShakeBtn)
        {
            shakeBtn.SetActive(isShowShakeBtn);
            signObj.SetActive(!isShowShakeBtn);
        }

        private void ClickShakeBtn(GameObject go)
        {
            AskSign(signTimes);
        }

        /// <summary>
        /// Reacts to the "ShakeSignBucket" message by sending the same request as the shake button.
        /// </summary>
        private void ShowRewardInfo()
        {
            //请求数据
            AskSign(signTimes);
        }
    }
}
