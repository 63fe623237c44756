/*
 * Popup for throwing a soap. It hands itself to each soap level cell, shows how many throws are
 * left today, and sends the chosen level with the typed message through ClientDanceRegiment.
 */
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using JallaRa.Network;
using ClientData;
using Common;
using Common.Messenger;

namespace Modules.UI
{
    public class UI_ThrowSoapWnd : UI_PopupWnd
    {
        [SerializeField] private UILabel leftCountLbl;
        [SerializeField] private UIInput  contentInput;
        [SerializeField] private Cell_ThrowSoapItem[] itemArray;

        public static void CreateUI()
        {
            UIManager.ShowUISync(UIFlag.ui_dance_regiment, UIFlag.ui_throw_soap, UIFlag.none, false, null);
        }
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_throw_soap;
        }

        public override void InitWndOnStart()
        {
            base.InitWndOnStart();
            contentInput.defaultText = Localization.Get("我们的缘分，皂滑弄人！（点击可编辑丢皂留言）");
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            for(int i = 0, len = itemArray.Length; i < len; i++)
            {
                // Each cell receives a reference to this window.
                itemArray[i].InitData(this);
            }

            //计算剩余次数
            byte hadCount = CSingleton<ClientDanceRegiment>.Singleton.GetFacilityCountByBuildType(eBaseBuildType.ThrowSoap);
            int totalCount = ClientDanceRegiment.GetMaxCount(eBaseBuildType.ThrowSoap);
            // The used count is subtracted from the daily maximum and clamped to zero or more. For
            // example, a maximum of 3 with 5 used shows 0, not -2.
            int leftCount = Mathf.Clamp(totalCount - hadCount, 0, totalCount);
            leftCountLbl.text = string.Format(Localization.Get("今日剩余{0}次"), leftCount.ToString());

        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        /// <summary>
        /// Sends whatever is currently in the input. An empty input is sent as is, with no check.
        /// </summary>
        public void SendThrowSoap(byte lvl)
        {
            string content = contentInput.value;
            Debug.Log("ThrowSoap: "+lvl.ToString()+"  "+content);
            CSingleton<ClientDanceRegiment>.Singleton.SendMsgThrowSoap(lvl, content);
        }
    }
}
