
/*
 * Popup that renames the current courtyard room. OnShowWnd shows the current name and clears the
 * input. The OK button runs Send, which rejects an empty name, the old name, a name with sensitive
 * words, or a name over the input's character limit; each rejection shows a message and keeps the
 * window open. A valid name goes out as a home-rename request when the player state is
 * SelfOutRoom, and otherwise as a building rename using the current room's ID. The window then
 * closes.
 */
using ClientData;

using UnityEngine;

using JallaRa;



namespace Modules.UI

{

    /// <summary>

    /// 家园重命名

    /// </summary>

    public class UI_CourtyardRenamed : UI_PopupWnd

    {

        [SerializeField] private UILabel OldName;

        [SerializeField] private UIInput InputName;

        [SerializeField] private UITextureEx UITx;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_courtyard_renamed;
        }

        protected override void Awake()

        {

            EventDelegate.Add(InputName.onSubmit, OnSubmit);     // input

            base.Awake();

            InputName.defaultText = Localization.Get("请输入新的名称");

        }

        private void OnSubmit()
        {
            // On submit, the typed text is cut to the input's character limit by the common
            // helper.
            InputName.value = Common.CommonFunc.GetStringByLength(InputName.value, InputName.characterLimit);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            UITx.SetMainTexture("CommonTex/", "panel_bg_new", false, false, false);
            InputName.value = "";

            OldName.text = ClientCourtyard.Singleton.GetCurRoomName();

        }

        protected override void OnClickBtnOk(GameObject go)
        {
            Send();
        }

        void Send()

        {

            string value = InputName.value;

            string word = string.Empty;



            if (string.IsNullOrEmpty(value))

            {

                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("房间名称不能为空！"));

                return;

            }

            // Compared against the label that OnShowWnd filled from GetCurRoomName.
            if (OldName.text == value)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("不能跟旧名字相同"));
                return;
            }
            // The filter takes the text by ref, and word receives the matched term shown in the
            // tip.
            if (FilterSensitiveWords.IsContainSensitiveWords(ref value, out word))
            {
                UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("ContainSensitiveWords"), word));
                return;
            }

            if (value.Length > InputName.characterLimit)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("昵称过长"));
                return;
            }

            if (ClientCourtyard.Singleton.selfState == eCourtyardRoomState.SelfOutRoom)
            {
                GameMsg_C2S_ChangeHomeName homeChangeName = new GameMsg_C2S_ChangeHomeName();
                homeChangeName.m_strName = value;
                ClientCourtyard.Singleton.SendHomeChangeName(homeChangeName);
            }
            else
            {
                // Outside SelfOutRoom, the active room is cast to CourtyardInternalRoom to get the
                // room ID for the building rename.
                Room.CourtyardInternalRoom courtyardInternalRoom = (Room.CourtyardInternalRoom)Common.AppInterface.RoomModule.GetRoom();
                ClientCourtyard.Singleton.GetChangeHomeBuildingName(courtyardInternalRoom.GetRoomId(), value);
            }
            CloseWnd();

        }

    }

}
