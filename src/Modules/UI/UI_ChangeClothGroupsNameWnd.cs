/*
 * Shows a popup that collects a new name for one clothing group. On show it loads a background
 * texture asynchronously and reads the group id from the window data. The OK button checks the
 * typed name in order: not empty, no sensitive words, at most NameLengthLimit characters. On
 * success it closes the window and broadcasts the group id and the name as "ClothGroupChangeName".
 * Submitting from the keyboard trims the input to the same limit, so both paths keep to one length
 * rule.
 */
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;

namespace Modules.UI
{
    /// <summary>
    /// 魔法装扮命名界面
    /// </summary>
    public sealed class UI_ChangeClothGroupsNameWnd : UI_PopupWnd
    {
        [SerializeField]
        private UIInput inputName;
        [SerializeField]
        private UITexture uiTX;
        //执行操作回调
        private Callback<string> clickOkCallback;
        private MainImageAssetItem m_imageAsset;
        /// <summary>
        /// One limit serves two checks: OnSubmit trims the text to it, and OnClickBtnOk rejects
        /// anything longer. With 8, a 10-character name typed and then submitted becomes its first
        /// 8 characters.
        /// </summary>
        private int NameLengthLimit = 8;

        /// <summary>
        /// Set only when the window data carries ExData. A later show without ExData keeps the id
        /// from the previous show.
        /// </summary>
        private byte groupID;

        public override void InitWndOnStart()
        {
            base.InitWndOnStart();
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_cloth_groups_change_name;
        }

        protected override void Awake()
        {
            // Hooks the keyboard submit before base.Awake, so trimming is in place whenever the
            // input first fires.
            EventDelegate.Add(this.inputName.onSubmit, OnSubmit);
            base.Awake();
        }

        /// <summary>
        /// 名字编辑的键盘回调 -- 长度限制
        /// </summary>
        void OnSubmit()
        {
            inputName.value = CommonFunc.GetStringByLength(inputName.value, NameLengthLimit);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // A new asset item is created on every show. Its callback assigns the texture only
            // once loading finishes, so the panel can appear briefly without its background.
            m_imageAsset = new MainImageAssetItem("CommonTex/", "panel_bg_new", false, false);
            m_imageAsset.Load(delegate ()
            {
                uiTX.mainTexture = m_imageAsset.TexObject;
            });
            if (wndData != null && wndData.ExData != null)
            {
                // ExData must hold a boxed byte, because unboxing any other boxed type, such as an
                // int, throws InvalidCastException.
                groupID = (byte)wndData.ExData;
            }
            inputName.defaultText = "";
        }

        protected override void OnClickBtnOk(GameObject go)
        {
            string name = inputName.value;
            string word = string.Empty;
            if (string.IsNullOrEmpty(name))
            {
                //UIMessageMgr 内容空提示
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("魔法装扮名称不能为空！"));
                return;
            }
            //敏感词判定
            if (FilterSensitiveWords.IsContainSensitiveWords(ref name, out word))
            {
                UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("ContainSensitiveWords"), word));
                return;
            }
            // This still matters when the user presses OK without submitting, because the text was
            // never trimmed then.
            if (name.Length > NameLengthLimit)
            {
                string str = Localization.Get("昵称过长");
                UIMessageMgr.ShowMessageTips(str);
                return;
            }
            CloseWnd();
            UI_MagicTransformationThemeWight _theme = new UI_MagicTransformationThemeWight();
            if (_theme != null)
            {
                _theme.GetCharLenght(NameLengthLimit);
            }
            // Broadcast after CloseWnd. The listener receives the id captured at show time and the
            // name that passed every check.
            Messenger<byte, string>.Broadcast("ClothGroupChangeName", groupID, name);
        }

        protected override void OnClickCannel(GameObject go)
        {
            CloseWnd();
        }
    }
}
