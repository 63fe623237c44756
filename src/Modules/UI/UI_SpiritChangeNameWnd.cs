/*
 * Popup for renaming a spirit. OnShowWnd takes the spirit data from wndData.ExData, shows the
 * current name and clears the input. OK rejects a name that is empty, contains sensitive words or
 * is longer than nickNameLengthLimit, each with its own tip. Otherwise it closes the popup and
 * passes the name to the cultivate window's OnChangeNameWndCallback when that window is found.
 * Submitting the input passes its text through GetStringByLength with the same limit.
 */
using Common.Messenger;
using UnityEngine;

namespace Modules.UI
{
    public sealed class UI_SpiritChangeNameWnd : UI_PopupWnd
    {
        [SerializeField] private UILabel OriginalSpiritName;
        [SerializeField] private UIInput inputName;
        [SerializeField] private UITextureEx bg;
        private Callback<string> clickOkCallback;
        /// <summary>
        /// The same limit is given to GetStringByLength on submit and checked again on OK.
        /// </summary>
        private int nickNameLengthLimit = 12;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_spirit_change_name;
        }

        protected override void Awake()
        {
            EventDelegate.Add(inputName.onSubmit, OnSubmit);
            base.Awake();
            inputName.defaultText = Localization.Get("输入昵称");
        }

        private void OnSubmit()
        {
            inputName.value = Common.CommonFunc.GetStringByLength(inputName.value, nickNameLengthLimit);
        }
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
     
            // ExData is read with as, so it must be a ClientSpiritData.
            ClientData.ClientSpiritData data = wndData.ExData as ClientData.ClientSpiritData;

            bg.SetMainTexture("CommonTex/", UIManager.Str_PanelBG, true);
            OriginalSpiritName.text = data.SpiritName;
            // The input starts empty each time the popup is shown, so the default hint text is
            // visible.
            inputName.value = "";
        }

        protected override void OnClickBtnOk(GameObject go)
        {
            string nickname = inputName.value;
            string inputMsg = string.Empty;

            if (string.IsNullOrEmpty(nickname))
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("精灵名字不能为空！"));
                return;
            }
            // nickname is passed by ref, so the name checked and sent on is the value the filter
            // leaves; inputMsg fills the tip.
            if (FilterSensitiveWords.IsContainSensitiveWords(ref nickname, out inputMsg))
            {
                UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("ContainSensitiveWords"), inputMsg));
                return;
            }
            // Length counts UTF-16 characters, so 12 Chinese or 12 Latin characters both pass and
            // 13 fail.
            if (nickname.Length > nickNameLengthLimit)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("昵称过长"));
                return;
            }
            // The popup closes before the cultivate window is fetched.
            CloseWnd();
            UI_SpiritCultivateWnd uiWnd = (UI_SpiritCultivateWnd)UIManager.GetUIWnd(UIFlag.ui_spirit_cultivate);
            // The new name is only delivered when the cultivate window is found.
            if (uiWnd != null) uiWnd.OnChangeNameWndCallback(nickname);
        }
    }
}
