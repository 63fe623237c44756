/*
 * Popup that asks the player to accept a room invitation, with text chosen by the room type.
 * Create opens it with a RoomInviterInfo as ExData, and OnShowWnd stores that info, fills the
 * label and starts a 15-second timer. If the player does not answer in time, the timer runs the
 * same path as the cancel button. Accepting calls the base OK handling and then asks GameLogic to
 * travel to the inviter's room. Hiding the window cancels the pending timer.
 */
using UnityEngine;
using JallaRa.Network.Utility;
using JallaRa;

namespace Modules.UI
{
    public class UI_ResponseInviteWnd : UI_PopupWnd
    {

        [SerializeField]
        protected UILabel lblContent;
        protected RoomInviterInfo inviterInfo;
        /// <summary>
        /// Opens the window with the invitation as its ExData, which ShowInfo casts back to
        /// RoomInviterInfo.
        /// </summary>
        public static void Create(RoomInviterInfo inviterInfo)
        {
            UIManager.ShowUISync(UIFlag.ui_select_room, UIFlag.ui_response_invite, UIFlag.none, false, inviterInfo);
        }


        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_response_invite;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            ShowInfo(wndData);
        }

        protected virtual void ShowInfo(UIWndData wndData)
        {
            // This is a direct cast, so ExData must be a RoomInviterInfo; anything else throws
            // here.
            inviterInfo = (RoomInviterInfo)wndData.ExData;
            ShowLabelContent();
            // Starts a 15-second countdown through Unity's Invoke. OnHideWnd cancels it by the
            // same method name, so the two strings must stay in step with ColdDownOver.
            Invoke("ColdDownOver", 15);
        }

        /// <summary>
        /// Every branch reads the name from the first entry of m_listInfo, so the list must hold at
        /// least one entry.
        /// </summary>
        protected virtual void ShowLabelContent()
        {
            switch (((ERoomType)(inviterInfo.m_nRoomType)))
            {
                case ERoomType.ERoomType_HomeCourtyard:
                    lblContent.text = string.Format(Localization.Get("{0}邀请您到Ta的家园"), inviterInfo.m_listInfo[0].m_strName);
                    break;
                case ERoomType.ERoomType_SpriteBattle:
                    // For sprite battles, m_nExtend is used as the chapter config id. The chapter
                    // then supplies the area id, its name and its difficulty text.
                    Item_t_spirit_fight_chapter chapterItem = Config_t_spirit_fight_chapter.Singleton.GetConfig(inviterInfo.m_nExtend);
                    lblContent.text = string.Format(Localization.Get("{0}邀请您参加\n\n{1}-{2}-{3}"), 
                        inviterInfo.m_listInfo[0].m_strName,
                        Config_t_spirit_fight_area.Singleton.GetConfig(chapterItem.f_AreaID).f_AreaName,
                        chapterItem.f_ChapterName,
                        chapterItem.f_ChapterDifficultyName);
                    break;
                case ERoomType.ERoomType_DanceBall:
                    lblContent.text = string.Format(Localization.Get("玩家[{0}]邀请您前往浪漫舞会共舞，是否同意邀请？"), inviterInfo.m_listInfo[0].m_strName);
                    break;
                case ERoomType.ERoomType_DreamIsland:
                    lblContent.text = string.Format(Localization.Get("玩家[{0}]邀请您前往派对岛，是否同意邀请？"), inviterInfo.m_listInfo[0].m_strName);
                    break;
                default:
                    // Fallback for other room types: a localized template that also receives the
                    // room id as its second argument.
                    lblContent.text = string.Format(Localization.Get("IsAcceptInvite"), inviterInfo.m_listInfo[0].m_strName, inviterInfo.m_nRoomId);
                    break;
            }
         
        }
 
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Stops the auto-cancel so it cannot fire after the window has already been closed
            // another way.
            CancelInvoke("ColdDownOver");
        }

        /// <summary>
        /// Runs when the 15-second timer ends and treats the timeout as a cancel click, with no
        /// source object.
        /// </summary>
        protected void ColdDownOver()
        {
            OnClickCannel(null);
        }

        protected override void OnClickBtnOk(GameObject go)
        {
            base.OnClickBtnOk(go);
            // The base OK handling runs first, then the move to the inviter's room using the info
            // stored by ShowInfo.
            GotoInvitersRoom();
        }

        protected virtual void GotoInvitersRoom()
        {
            CSingleton<GameLogic>.Singleton.GotoInvitersRoom(inviterInfo);        
        }

        protected override void OnClickCannel(GameObject go)
        {
            base.OnClickCannel(go);
        }

        protected override void OnClickBtnTopClose(GameObject go)
        {
            base.OnClickBtnTopClose(go);
        }
        /// <summary>
        /// Resetting UI data just closes this popup.
        /// </summary>
        public override void ResetUIData()
        {
            UIManager.HideUIWnd(m_UIID);
        }
    }
}
