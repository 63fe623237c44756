/*
 * Fills the casual-battle invite prompt from the RoomInviterInfo passed in ExData. The first
 * inviter's name is wrapped in one of two color tags chosen by m_nSex, and room type 1 selects the
 * single-mode text while any other value selects the double-mode text.
 */
using System;
using System.Text;

using Common;
using ClientData;


namespace Modules.UI
{
    public class UI_CasualBattleInvitedWnd : UI_ResponseInviteWnd
    {
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_casual_battle_invited;
        }

        protected override void ShowInfo(UIWndData wndData)
        {
            this.inviterInfo = (JallaRa.RoomInviterInfo)wndData.ExData;
            StringBuilder builderName = new StringBuilder();
            if (inviterInfo.m_listInfo[0].m_nSex == 0)
            {
                builderName.AppendFormat("[1F9FF2FF]{0}[-]", inviterInfo.m_listInfo[0].m_strName);
            }
            else
            {
                builderName.AppendFormat("[FF00F8FF]{0}[-]", inviterInfo.m_listInfo[0].m_strName);
            }

            string modeStr = "";
            if (inviterInfo.m_nRoomType == 1)
            {
                //单人
                modeStr = Localization.Get("[FF0000FF]单人模式的休闲对战[-]");
            }
            else
            {
                modeStr = Localization.Get("[FF0000FF]双人模式的休闲对战[-]");
            }
            lblContent.text = String.Format(Localization.Get("IsAcceptInvite1"), builderName.ToString(), modeStr);

            //随机的房间类型
            this.inviterInfo.m_nRoomType = 60;
            // After the text is built, m_nRoomType is replaced with 60 and ColdDownOver is
            // scheduled through Unity's Invoke after 15 seconds.
            Invoke("ColdDownOver", 15f);
        }

        public override void ResetUIData()
        {
            UIManager.HideUIWnd(m_UIID);
        }
    }
}
