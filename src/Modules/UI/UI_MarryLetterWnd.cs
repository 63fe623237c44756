/*
 * Wedding invitation window. OnShowWnd reads a RoomInviterInfo from the window data, then fills in
 * a background image and both inviters' names, sex-based name colors and head photos. OK closes
 * the window and sends the player to the inviter's room through GameLogic. Cancel only closes it.
 * OnHideWnd clears the stored inviter and releases the background asset created during show.
 */
using ClientData;
using Common;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    /// 婚宴请柬
    /// </summary>
    public class UI_MarryLetterWnd : UI_VagueBackgroundWnd
    {
        [SerializeField] private UITexture txBG;
        [SerializeField] private GameObject btnOK;
        [SerializeField] private GameObject btnCancel;

        [SerializeField] private UITexture txLeftIcon;
        [SerializeField] private UITexture txRightIcon;
        [SerializeField] private UILabel lblLeftName;
        [SerializeField] private UILabel lblRightName;

        /// <summary>
        /// Set on every show and cleared on hide; the OK handler reads it to pick the destination
        /// room.
        /// </summary>
        private RoomInviterInfo inviterInfo;
        /// <summary>
        /// Background image loaded during show; OnHideWnd destroys it and sets it back to null.
        /// </summary>
        private MainImageAssetItem bgAsset;

        protected override UIFlag UIFlag => UIFlag.ui_marry_letter;

        protected override void SetWndFlag()
        {
            base.SetWndFlag();
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            UIEventListener.Get(btnOK).onClick = OnClickBtnOK;
            UIEventListener.Get(btnCancel).onClick = OnClickBtnCancel;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // ExData must be a RoomInviterInfo, otherwise the cast throws. Its m_listInfo needs at
            // least two entries: entry 0 fills the left side and entry 1 the right.
            inviterInfo = (RoomInviterInfo)wndData.ExData;

            // A new asset item is created on every show, so each show must be matched by a hide
            // that destroys it.
            bgAsset = new MainImageAssetItem("UI_BG/", "BG_MarryLetter");
            bgAsset.Load(() =>
            {
                txBG.mainTexture = bgAsset.TexObject;
            });

            lblLeftName.text = inviterInfo.m_listInfo[0].m_strName;
            lblLeftName.color = MarryCommonDef.GetLoversNameColor((Sex_Type)inviterInfo.m_listInfo[0].m_nSex);
            // Photos load asynchronously through a callback. Both photos are looked up under the
            // local player's server ID.
            PhotoLoadHelp.instance.LoadPhotoHeadItem(CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.SereverID,
            inviterInfo.m_listInfo[0].m_nRoleId, (Sex_Type)inviterInfo.m_listInfo[0].m_nSex, (_data) =>
            {
                txLeftIcon.mainTexture = _data.texture;
            });

            lblRightName.text = inviterInfo.m_listInfo[1].m_strName;
            lblRightName.color = MarryCommonDef.GetLoversNameColor((Sex_Type)inviterInfo.m_listInfo[1].m_nSex);
            PhotoLoadHelp.instance.LoadPhotoHeadItem(CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.SereverID,
            inviterInfo.m_listInfo[1].m_nRoleId, (Sex_Type)inviterInfo.m_listInfo[1].m_nSex, (_data) =>
            {
                txRightIcon.mainTexture = _data.texture;
            });
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            inviterInfo = null;

            if (bgAsset != null)
            {
                // The texture is detached before the asset is destroyed so the UITexture does not
                // keep pointing at a released texture.
                txBG.mainTexture = null;
                bgAsset.Destroy();
                bgAsset = null;
            }
        }

        protected void OnClickClose(GameObject go)
        {
            base.OnClickClose(go);
        }

        private void OnClickBtnOK(GameObject go)
        {
            // Both buttons close through the base class close handler. OK then sends the player to
            // the room taken from the stored inviter info.
            base.OnClickClose(go);

            CSingleton<GameLogic>.Singleton.GotoInvitersRoom(inviterInfo);
        }

        private void OnClickBtnCancel(GameObject go)
        {
            base.OnClickClose(go);
        }
    }
}
