/*
 * Popup for renaming a courtyard pet. OnShowWnd takes the HomePetInfo from the window data, clears
 * the input and shows the current name from ClientCourtyard. Send checks the new name, sends a
 * GameMsg_C2S_ChangeHomePetName through ClientCourtyard if every check passes, and then closes.
 */
using UnityEngine;
using Common;
using ClientData;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Courtyard_SetPetName : UI_PopupWnd
    {
        [SerializeField] UILabel OldName;
        [SerializeField] UIInput InputName;
        [SerializeField] UITextureEx UITx;             //需要按比例填充
        /// <summary>
        /// Set only from ExData in OnShowWnd; a show without window data keeps the previous value.
        /// </summary>
        HomePetInfo _info;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_courtyard_setpetname;
        }

        protected override void Awake()
        {
            EventDelegate.Add(InputName.onSubmit, OnSubmit);
            base.Awake();
            InputName.defaultText = Localization.Get("请输入新的宠物昵称");
        }

        void OnSubmit()
        {
            // Cuts the submitted text to characterLimit; Send still checks the length again.
            InputName.value = CommonFunc.GetStringByLength(InputName.value, InputName.characterLimit);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            if (wndData != null && wndData.ExData != null)
            {
                _info = wndData.ExData as HomePetInfo;
            }
            UITx.SetMainTexture("CommonTex/", "panel_bg_new",false,false,false);
            InputName.value = "";
            // The stored old name is localized before it is shown, and Send compares the new name
            // with this shown text.
            OldName.text = Localization.Get(CSingleton<ClientCourtyard>.Singleton.GetWantChangePetOldName(_info.m_nTypeID));
        }

        protected override void OnClickBtnOk(GameObject go)
        {
            Send();
        }

        void Send()
        {
            string name = InputName.value;
            string sensitiveWord = string.Empty;
            // The checks run in order: empty, same as the old name, sensitive words, then length.
            // The first check that fails shows a message and nothing is sent.
            if (string.IsNullOrEmpty(name))
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("宠物昵称不能为空！"));
                return;
            }

            if (OldName.text == name)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("不能跟旧昵称相同"));
                return;
            }
            // name is passed by ref, so the length check and the message below use the value that
            // IsContainSensitiveWords leaves in it.
            if (FilterSensitiveWords.IsContainSensitiveWords(ref name, out sensitiveWord))
            {
                UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("ContainSensitiveWords"), sensitiveWord));
                return; 
            }

            if (name.Length > InputName.characterLimit)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("昵称过长"));
                return;
            }

            GameMsg_C2S_ChangeHomePetName msg = new GameMsg_C2S_ChangeHomePetName();
            msg.m_nType = _info.m_nTypeID;
            msg.m_strName = name;
            CSingleton<ClientCourtyard>.Singleton.ChangeHomePetName(msg);
            // The window closes right after sending, without waiting for a server reply.
            CloseWnd();
        }
    }
}
