/*
 * Lets the player edit the declaration text, capped at MasterContentLimit characters. Confirm runs
 * the sensitive-word check and sends the text as a Declaration change. The ChangeInfoRes event
 * then shows a success tip and leaves the window open.
 */
using ClientData;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_MasterContentWnd : UI_AutoSortDepthExBase
    {
        [SerializeField]
        UIInput inputName;

        public static void CreateUI()
        {
            UIManager.ShowUISync(UIFlag.ui_master, UIFlag.ui_master_content, UIFlag.none);
        }

        protected override UIFlag UIFlag => UIFlag.ui_master_content;

        public override void RegisterMessage()
        {
            CSingleton<ClientMaster>.Singleton.ChangeInfoRes += ChangeNameRes;
        }

        public override void RemoveMessage()
        {
            CSingleton<ClientMaster>.Singleton.ChangeInfoRes -= ChangeNameRes;
        }

        protected override void OnShowWndEx(UIWndData wndData)
        {
            base.OnShowWndEx(wndData);
            inputName.characterLimit = CSingleton<ClientMaster>.Singleton.MasterContentLimit;
            inputName.defaultText = string.Format(Localization.Get("可输入字符最大数量为{0}"), CSingleton<ClientMaster>.Singleton.MasterContentLimit);
        }

        protected override void OnClickConfirm(GameObject go)
        {
            string keys;
            string str = inputName.value;
            // There is no empty-text check before this, so an empty declaration goes through. The
            // str that gets sent is the one the filter may have rewritten.
            if (FilterSensitiveWords.IsContainSensitiveWords(ref str, out keys))
            {
                string msg = string.Format(Localization.Get("ContainSensitiveWords"), keys);
                UIMessageMgr.ShowMessageTips(msg);
                return;
            }
            CSingleton<ClientMaster>.Singleton.SendMasterChangeInfo(EMasterChangeInfoType.EMasterChangeInfoType_Declaration, str);
        }

        /// <summary>
        /// Its argument is ignored; every ChangeInfoRes shows the same tip.
        /// </summary>
        void ChangeNameRes(bool isChangeName)
        {
            UIMessageMgr.ShowMessageTips(Localization.Get("更改成功"));
        }
    }
}
