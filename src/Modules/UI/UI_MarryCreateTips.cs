/*
 * Popup telling the player that their lover has created a wedding room. On show, it writes a
 * localized message with the lover's name into the label, but only when couple info is present.
 * Pressing OK asks GameLogic to go to the lover's room, using the room ID and password stored in
 * ClientCouple.
 */
using UnityEngine;
using Utility = JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    /// 情侣可创建单独婚房的界面提示
    /// </summary>
    public class UI_MarryCreateTips : UI_PopupWnd
    {
        [SerializeField] private UILabel lblTips;

        #region 基础UI方法

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_marry_create_tips;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // With no couple info the label is left untouched, so it keeps whatever text it
            // already had.
            if (Utility.CSingleton<ClientData.ClientCouple>.Singleton.CoupleInfo != null)
            {
                string strLoverName = Utility.CSingleton<ClientData.ClientCouple>.Singleton.GetLoversName;
                lblTips.text = string.Format(Localization.Get("您的情侣{0}创建了婚房。\n望穿秋水，等伊人来~"), strLoverName);
            }
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        #endregion

        #region 点击处理

        protected override void OnClickBtnOk(GameObject go)
        {
            base.OnClickBtnOk(go);

            // The room ID and password are read when OK is clicked, not stored at show time, so
            // they reflect ClientCouple as it is at that moment.
            Utility.CSingleton<GameLogic>.Singleton.GotoLoversCreateMarryRoom(Utility.CSingleton<ClientData.ClientCouple>.Singleton.LoversCreateRoomID,
            Utility.CSingleton<ClientData.ClientCouple>.Singleton.LoversCreateRoomPwd);
        }

        #endregion
    }
}
