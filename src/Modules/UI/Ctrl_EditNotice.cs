/*
 * Editor for the dance group's announcement. InitUI fills the input with the current announcement
 * when group info exists, then shows the panel. OK rejects empty or sensitive text and passes the
 * rest to the base dance window found in Awake. While the panel is enabled, submitting the input
 * trims it to LengthLimit, and Hide empties the input before deactivating.
 */
using UnityEngine;
using Common;
using JallaRa.Network;
using JallaRa.Network.Utility;
using ClientData;

namespace Modules.UI
{
    public class Ctrl_EditNotice : MonoBehaviour
    {
        [SerializeField]
        private GameObject closeBtn;

        [SerializeField]
        private GameObject okBtn;

        [SerializeField]
        private GameObject cancelBtn;

        [SerializeField]
        private UIInput input;

        private GameObject mObj = null;

        private UI_DGBaseWnd baseWnd;

        /// <summary>
        /// Passed to CommonFunc.GetStringByLength when the input is submitted.
        /// </summary>
        private int LengthLimit = 84;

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

        private void Awake()
        {
            UIEventListener.Get(closeBtn).onClick = ClickCloseBtn;
            UIEventListener.Get(okBtn).onClick = ClickOkBtn;
            UIEventListener.Get(cancelBtn).onClick = ClickCancelBtn;

            if (null == baseWnd)
            {
                baseWnd = UIManager.GetUIWnd(UIFlag.ui_dance_base) as UI_DGBaseWnd;
            }
        }

        private void OnEnable()
        {
            // Added on enable and removed on disable, so the handler is attached once per
            // activation.
            EventDelegate.Add(input.onSubmit, OnAnnouncementChange);
        }

        private void OnDisable()
        {
            EventDelegate.Remove(input.onSubmit, OnAnnouncementChange);
        }

        private void OnAnnouncementChange()
        {
            input.value = CommonFunc.GetStringByLength(input.value, LengthLimit);
        }

        private void ClickCloseBtn(GameObject go)
        {
            Hide();
        }

        private void ClickOkBtn(GameObject go)
        {
            string noticeStr = input.value;
            string sensitiveWord = string.Empty;

            if (string.IsNullOrEmpty(noticeStr))
            {
                UIMessageMgr.ShowMessageTipsById("DanceGroup_InputAnnouncement");
                return;
            }

            // The text is passed by ref, so whatever the filter leaves in noticeStr is what gets
            // sent.
            if (FilterSensitiveWords.IsContainSensitiveWords(ref noticeStr, out sensitiveWord))
            {
                UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("ContainSensitiveWords"), sensitiveWord));
                return;
            }

            if(null != baseWnd)
            {
                // The panel stays open after sending; it is hidden only through close and cancel.
                baseWnd.DanceGroupUpdateAnnouncement(noticeStr);
            }
        }

        private void ClickCancelBtn(GameObject go)
        {
            Hide();
        }


        //----------------view----------------
        public void Hide()
        {
            // Clearing the input first means a reopened panel starts empty unless InitUI refills
            // it.
            input.value = null;
            CachedGameObject.SetActive(false);
        }

        public void InitUI()
        {
            if(CSingleton<ClientDanceRegiment>.Singleton.CurrDanceGroupInfo != null)
            {
                input.value = CSingleton<ClientDanceRegiment>.Singleton.CurrDanceGroupInfo.BaseInfo.m_strAnno;
            }
            CachedGameObject.SetActive(true);
        }
    }
}
