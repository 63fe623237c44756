/*
 * Dialog for a dance group's join-application setting: which entry of the check box array is
 * ticked and, for entry 1, a level value. Enabling it subscribes to the fetch and update responses
 * and requests the current setting behind a wait indicator. The fetch response ticks the box at
 * the returned type index and fills the level. OK sends the first ticked index and CurrLevel, and
 * the update response closes the dialog. Disabling removes both listeners.
 */
using UnityEngine;
using Common;
using Common.Messenger;
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;
using ClientData;

namespace Modules.UI
{
    public class Ctrl_ApplySet : MonoBehaviour
    {
        [SerializeField]
        private GameObject closeBtn;

        [SerializeField]
        private GameObject cancelBtn;

        [SerializeField]
        private GameObject okBtn;

        [SerializeField]
        private GameObject addBtn;

        [SerializeField]
        private GameObject subtractBtn;

        [SerializeField]
        private UILabel levelLLbl;

        [SerializeField]
        private UICheckBox[] checkBoxArray;

        private GameObject mObj = null;

        /// <summary>
        /// Caches gameObject on first access; the update response uses it to hide the dialog.
        /// </summary>
        public GameObject CachedGameObject
        {
            get
            {
                if (null == mObj)
                {
                    mObj = this.gameObject;
                }
                return mObj;
            }
        }

        protected void OnEnable()
        {
            Messenger<GameMsg_S2C_DanceGroup_GetApplySettingRes>.AddListener("GetApplySettingRes", SendMsgGetApplySettingRes);
            Messenger<GameMsg_S2C_DanceGroup_UpdateApplySettingRes>.AddListener("DanceGroupUpdateApplySettingRes", SendMsgDanceGroupUpdateApplySettingRes);

            SendMsgGetApplySetting();
        }
        protected void OnDisable()
        {
            // With the listeners removed here, responses that arrive while the dialog is hidden
            // are not handled by it.
            Messenger<GameMsg_S2C_DanceGroup_GetApplySettingRes>.RemoveListener("GetApplySettingRes", SendMsgGetApplySettingRes);
            Messenger<GameMsg_S2C_DanceGroup_UpdateApplySettingRes>.RemoveListener("DanceGroupUpdateApplySettingRes", SendMsgDanceGroupUpdateApplySettingRes);
        }

        private void Awake()
        {
            UIEventListener.Get(closeBtn).onClick = ClickCloseBtn;
            UIEventListener.Get(cancelBtn).onClick = ClickCancelBtn;
            UIEventListener.Get(okBtn).onClick = ClickOkBtn;

            UIEventListener.Get(addBtn).onClick = ClickAddBtn;
            UIEventListener.Get(subtractBtn).onClick = ClickSubtractBtn;

            // Every check box reports its changes to OnCheckBoxChange; the handler only acts on
            // index 0.
            if (checkBoxArray != null)
            {
                for (int i = 0, count = checkBoxArray.Length; i < count; i++)
                {
                    checkBoxArray[i].onChange += OnCheckBoxChange;
                }
            }
        }

        private void ClickCloseBtn(GameObject go)
        {
            this.gameObject.SetActive(false);
        }

        private void ClickCancelBtn(GameObject go)
        {
            this.gameObject.SetActive(false);
        }

        private void ClickOkBtn(GameObject go)
        {
            SendMsgDanceGroupUpdateApplySetting();
        }

        private void ClickAddBtn(GameObject go)
        {
            // The level can only be adjusted while the box at index 1 is ticked; otherwise a tip
            // is shown and the level stays unchanged.
            if (!checkBoxArray[1].value)
            {
                UIMessageMgr.ShowMessageTipsById("DanceGroup_SelectWrong");
                return;
            }

            CurrLevel++;

            levelLLbl.text = CurrLevel.ToString();
        }

        private void ClickSubtractBtn(GameObject go)
        {
            if (!checkBoxArray[1].value)
            {
                UIMessageMgr.ShowMessageTipsById("DanceGroup_SelectWrong");
                return;
            }

            // Decrement, then clamp: from 1 it goes to 0 and is set back to 1, so the level never
            // drops below 1.
            CurrLevel--;
            if (CurrLevel <= 1)
            {
                CurrLevel = 1;
            }

            levelLLbl.text = CurrLevel.ToString();
        }

        /// <summary>
        /// Starts at 1, and OK sends it as the apply level.
        /// </summary>
        private int CurrLevel = 1;

        private void OnCheckBoxChange(UICheckBox checkBox)
        {
            // A change event from the box at index 0 resets the level to 1.
            if (checkBox.mIndex == 0)
            {
                CurrLevel = 1;
            }
        }


        //--------------- Message ---------------

        // 发送获取 - 申请设置
        private void SendMsgGetApplySetting()
        {
            CSingleton<ClientDanceRegiment>.Singleton.SendMsgGetApplySetting();
            // The wait indicator stays up until SendMsgGetApplySettingRes runs, which hides it
            // even when msg is null or carries an error code.
            UIMessageMgr.ShowMsgWait(true, "");
        }

        private void SendMsgGetApplySettingRes(GameMsg_S2C_DanceGroup_GetApplySettingRes msg)
        {
            if (msg != null)
            {
                if (msg.m_nMsgCode == 0)
                {
                    int chooseIndex = msg.m_nApplyType;
                    // m_nApplyType is used directly as an array index, so it must lie within
                    // checkBoxArray's length.
                    checkBoxArray[chooseIndex].value = true;

                    if (msg.m_nApplyType == 0)
                    {
                        levelLLbl.text = "1";
                    }
                    else if (msg.m_nApplyType == 1)
                    {
                        // The label and CurrLevel both take the fetched level, so saving without
                        // touching +/- sends the fetched level.
                        CurrLevel = msg.m_nApplyLevel;
                        levelLLbl.text = msg.m_nApplyLevel.ToString();
                    }
                }
            }

            UIMessageMgr.ShowMsgWait(false, "");
        }

        // 发送 - 修改申请设置
        private void SendMsgDanceGroupUpdateApplySetting()
        {
            GameMsg_C2S_DanceGroup_UpdateApplySetting msgInfo = new GameMsg_C2S_DanceGroup_UpdateApplySetting();

            // Defaults to 0 when no box is ticked; when several are ticked, the lowest index wins.
            int chooseIndex = 0;
            for (int i = 0, count = checkBoxArray.Length; i < count; i++)
            {
                if (checkBoxArray[i].value)
                {
                    chooseIndex = i;
                    break;
                }
            }

            msgInfo.m_nApplyType = (byte)chooseIndex;
            // The int level is narrowed to ushort for the message.
            msgInfo.m_nApplyLevel = (ushort)CurrLevel;
            CSingleton<ClientDanceRegiment>.Singleton.SendMsgDanceGroupUpdateApplySetting(msgInfo);
            UIMessageMgr.ShowMsgWait(true, "");
        }

        private void SendMsgDanceGroupUpdateApplySettingRes(GameMsg_S2C_DanceGroup_UpdateApplySettingRes msg)
        {
            if (msg != null)
            {
                if (msg.m_nMsgCode != 0)
                {
                    UIMessageMgr.ShowMessageTips(msg.m_nMsgCode.ToString());
                }
            }

            // The dialog closes after any update response, success or not; a failure first shows
            // the raw message code as a tip.
            CachedGameObject.SetActive(false);
            UIMessageMgr.ShowMsgWait(false, "");
        }
    }
}
