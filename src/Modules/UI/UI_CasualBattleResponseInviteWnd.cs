/*
 * Invite-response popup for casual battle that reuses the base response-invite window under its
 * own UI ID, with going to the inviter's room overridden to do nothing.
 */
namespace Modules.UI
{
    /// <summary>
    /// 【响应别人的匹配邀请弹窗】
    /// </summary>
    public class UI_CasualBattleResponseInviteWnd : UI_ResponseInviteWnd
    {
        #region 生命周期与调用顺序

        /// <summary>
        /// 提供UIID
        /// </summary>
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_casual_battle_response_invite;
        }

        #endregion

        #region 逻辑方法

        protected override void GotoInvitersRoom()
        {

        }

        #endregion
    }
}
