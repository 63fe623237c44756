/*
 * Sends a number of one present item, with a message, to the receiver named in the
 * PresentGiftParam. OnShowWndEx finds the present row by presentId, shows its item and sets the
 * upper limit to the count the player owns. The reduce and add buttons move the count between 1
 * and that limit, and a typed value is clamped on submit. Confirm warns a non-leader when the bond
 * gained would pass the daily cap, then OnConfirmSend checks the message and sends. SendGiftRes
 * refreshes the owned count, shows a tip and closes the window.
 */
using ClientData;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    /// 师门礼物赠送
    /// </summary>
    public class UI_MasterGiftWnd : UI_AutoSortDepthExBase
    {
        [SerializeField]
        UITextureEx texIconBg;
        [SerializeField]
        UITextureEx texIcon;
        [SerializeField]
        UILabel labelName;
        [SerializeField]
        UILabel labelOwnCount;
        [SerializeField]
        UIInput inputSend;
        [SerializeField]
        GameObject btnReduce;
        [SerializeField]
        GameObject btnAdd;
        [SerializeField]
        UIInput inputContent;

        PresentGiftParam giftParam;
        /// <summary>
        /// The present row matched on show; OnClickConfirm reads its f_BondVal.
        /// </summary>
        Item_t_present present;

        /// <summary>
        /// Reset to 1 on every show; the buttons keep it at 1 or more and no higher than
        /// sendMaxCount.
        /// </summary>
        uint sendCount;     //发送数量
        /// <summary>
        /// The owned count of the present's item, or 0 when the player has none.
        /// </summary>
        uint sendMaxCount;  //允许发送的最大数量

        public static void CreateUI(PresentGiftParam param)
        {
            UIManager.ShowUISync(UIFlag.ui_master, UIFlag.ui_master_gift, UIFlag.none, false, param);
        }

        protected override UIFlag UIFlag => UIFlag.ui_master_gift;

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            CSingleton<ClientMaster>.Singleton.SendGiftRes += SendGiftRes;
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            CSingleton<ClientMaster>.Singleton.SendGiftRes -= SendGiftRes;
        }

        protected override void InitWndOnAwakeEx()
        {
            UIEventListener.Get(btnReduce).onClick = OnClickReduce;
            UIEventListener.Get(btnAdd).onClick = OnClickAdd;
            EventDelegate.Add(inputSend.onSubmit, InputSubmit);
        }
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            EventDelegate.Remove(inputSend.onSubmit, InputSubmit);
        }
        protected override void OnShowWndEx(UIWndData wndData)
        {
            giftParam = (PresentGiftParam)wndData.ExData;
            texIconBg.SetMainTexture("CommonTex/", "bg_icon_pink");

            // Array.Find returns null when no row has this presentId, and the next line then
            // throws.
            present = System.Array.Find(Config_t_present.Singleton.Array, p => p.f_PresentId == giftParam.presentId);
            var clientData = CSingleton<ClientItem>.Singleton.GetItemByItemID(present.f_ItemID);
            // The owned item's config is used when there is one; otherwise the item table supplies
            // the icon and name.
            var itemCfg = clientData == null ? Config_t_item.Singleton.GetConfig(present.f_ItemID) : clientData.ConfigData;
            texIcon.SetMainTexture("ItemIcon/", itemCfg.f_IconName);
            labelName.text = itemCfg.f_Name;
            sendMaxCount = clientData == null ? 0 : clientData.Count;
            labelOwnCount.text = sendMaxCount.ToString();
            sendCount = 1;
            RefreshSendCount();
            inputContent.defaultText = string.Format(Localization.Get("可输入字符最大数量为{0}"), CSingleton<ClientMaster>.Singleton.MasterGiftLimit);
            inputContent.characterLimit = CSingleton<ClientMaster>.Singleton.MasterGiftLimit;
        }

        void OnClickReduce(GameObject go)
        {
            if (sendCount > 1)
            {
                sendCount--;
                RefreshSendCount();
            }
        }

        void OnClickAdd(GameObject go)
        {
            // With sendMaxCount 3 and sendCount 3 nothing changes; with 0 owned the count stays at
            // 1.
            if (sendMaxCount > sendCount)
            {
                sendCount++;
                RefreshSendCount();
            }
        }

        void RefreshSendCount()
        {
            inputSend.value = sendCount.ToString();
        }

        protected override void OnClickConfirm(GameObject go)
        {
            MasterInfo masterInfo = CSingleton<ClientMaster>.Singleton.MasterInfo;
            // Leaders skip the bond warning, as does the case with no MasterInfo.
            if (masterInfo != null && !masterInfo.SelfIsLeader)
            {
                // This is the bond still available today. For example, f_BondMax 100 and
                // m_nGiftBond 90 leave 10; f_BondVal 4 times 3 gifts is 12, which is over 10, so
                // the prompt appears.
                uint lastAdd = Config_t_master_constant.Singleton.Array[0].f_BondMax - masterInfo.Player.m_nGiftBond;
                if (present.f_BondVal * sendCount > lastAdd)
                {
                    // OnConfirmSend is handed to the dialog as its callback, so the send continues
                    // from there.
                    UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("当日赠礼可获得羁绊值将超出上限，是否维续"), OnConfirmSend);
                    return;
                }
            }
            OnConfirmSend();
        }

        void OnConfirmSend()
        {
            if (string.IsNullOrEmpty(inputContent.value))
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("内容不能为空的"));
                return;
            }

            string keys;
            string str = inputContent.value;
            // Only the result of the check is used; the message sent is inputContent.value.
            if (FilterSensitiveWords.IsContainSensitiveWords(ref str, out keys))
            {
                string msg = string.Format(Localization.Get("ContainSensitiveWords"), keys);
                UIMessageMgr.ShowMessageTips(msg);
                return;
            }

            CSingleton<ClientMaster>.Singleton.SendMasterSendGift(giftParam.receiverId, giftParam.presentId, sendCount, inputContent.value);
        }

        void SendGiftRes(uint presentID, uint count)
        {
            // Uses the present id from the reply to recount the owned item.
            var prn = System.Array.Find(Config_t_present.Singleton.Array, p => p.f_PresentId == presentID);
            var clientData = CSingleton<ClientItem>.Singleton.GetItemByItemID(prn.f_ItemID);
            sendMaxCount = clientData != null ? clientData.Count : 0;
            labelOwnCount.text = sendMaxCount.ToString();
            UIMessageMgr.ShowMessageTips(Localization.Get("赠送成功"));
            Close();
        }

        void InputSubmit()
        {
            if (string.IsNullOrEmpty(inputSend.value))
                return;
            // TryParse leaves 0 on bad input. With sendMaxCount 5, typing 9 gives 5, and typing
            // abc gives 0 and then 1. The max test runs first, so with 0 owned any positive entry
            // ends at 0.
            uint.TryParse(inputSend.value, out sendCount);
            if (sendCount > sendMaxCount)
            {
                sendCount = sendMaxCount;
                RefreshSendCount();
            }
            else if (sendCount < 1)
            {
                sendCount = 1;
                RefreshSendCount();
            }
        }
    }
}
