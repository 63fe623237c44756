/*
 * Fills one waiting-room list cell from a RoomPlayerData. It shows the sex icon, the name with an
 * optional VIP icon, the host flag, a ready, busy, waiting or audience label, the level, the team
 * background, the change-team button and, in idol-road rooms, the idol level. ShowInfo is the
 * entry point and keeps the last data object it was given. A repeat call with that same object
 * only reruns RefreshUI, while a new object also reloads the frame and head photo asynchronously.
 * RefreshUI reads the stored data and the isTeamType flag that ShowInfo sets, and ShowInfo only
 * calls it after storing non-null data. ClearTex and OnDestroy release the loaded frame asset and
 * textures.
 */
using UnityEngine; using GameHelper = JallaRa.GameHelper;
using UIAnimation;
using ClientData;
using Common;
namespace Modules.UI
{
    public class Cell_PlayerListItem : MonoBehaviour
    {
        [SerializeField]
        GameObject m_HeadIcon;

        // 头像贴图
        [SerializeField]
        UITexture iconTex;
        [SerializeField]
        UITexture frameTex;

        // 角色名称
        [SerializeField]
        UILabel m_RoleName;

        // 房主标志
        [SerializeField]
        GameObject m_HostFlag;

        [SerializeField]
        UILabel m_LvLbl;

        [SerializeField]
        UI_WaiteRoomWnd m_WaiteRoomWnd;

        [SerializeField]
        UILabel readyLbl;

        [SerializeField]
        UISprite sexTypeSpr;

        [SerializeField]
        GameObject m_flagOldPlayer;

        [SerializeField] private UISprite spTeamBG;//对战底图
        [SerializeField] private UISprite changeTeamBtn;//换阵营的按钮

        [SerializeField] UILabel IdolLevel = null; // 练习生等级
        [SerializeField] Transform IdolLevelIcon = null; // 练习生等级Icon

        UI_VIPIcon m_vipIcon;
        private bool isTeamType;
        /// <summary>
        /// Wires the head icon click to open the quick-action window. The change-team click is only
        /// hooked up when its sprite is assigned, matching the null check RefreshUI makes before
        /// toggling that button.
        /// </summary>
        void Awake()
        {
            UIEventListener.Get(m_HeadIcon).onClick = OnClickHeadIcon;
            
            if (changeTeamBtn != null)
            {
                UIEventListener.Get(changeTeamBtn.cachedGameObject).onClick = OnClickChangeTeam;
            }
            
        }

        /// <summary>
        /// Team background sprite names: a red team uses the first, a blue team the second.
        /// </summary>
        const string TeamSpName1 = "Couple/team_1";
        const string TeamSpName2 = "Couple/team_2";
        public void ShowInfo(RoomPlayerData data, bool _isTeamType = false)
        {
            isTeamType = _isTeamType;
            // Null data hides the cell and forgets the stored player, so the next non-null call
            // counts as new data and reloads the textures.
            if (data == null)
            {
                m_CurRoomPlayerData = null;
                gameObject.SetActive(false);
                return;
            }
            // Same object as last time: only labels and flags are refreshed, and the frame and
            // photo already loaded are kept.
            if (m_CurRoomPlayerData == data)
            {
                RefreshUI();
                return;
            }
            m_CurRoomPlayerData = data;
            // The sex icon is set only for Boy or Girl; any other value leaves the previous sprite
            // name in place.
            if (m_CurRoomPlayerData.sextype == Sex_Type.Boy)
            {
                sexTypeSpr.spriteName = "new/male";
            }
            else if (Sex_Type.Girl == m_CurRoomPlayerData.sextype)
            {
                sexTypeSpr.spriteName = "new/female";
            }

            RefreshUI();
            gameObject.SetActive(true);

            // The old textures and frame asset are released before the new player's are loaded, so
            // a reused cell does not keep showing the previous player's frame or photo.
            ClearTex();
            //头像框
            string frameTexPath = ItemCommonDef.GetPlayerFrameName(data.FrameID);
            frameAsset = new Common.MainImageAssetItem("ItemIcon/", frameTexPath, true, false);
            frameAsset.Load(delegate()
            {
                // The loaded frame is applied only if the frame texture is still empty when the
                // load finishes, so a texture already placed there is not overwritten.
                if(frameTex.mainTexture == null)
                {
                    frameTex.mainTexture = frameAsset.TexObject;
                }
            });

            // The id 546 passed here is the same one OnDestroy hands to UnLoadEffect_DynamicFrame.
            GameHelper.LoadEffect_DynamicFrame(data.FrameID, frameTex, iconTex, new Vector3(-1.3f, -1.7f, 0), 546);

            // 异步头像
            PhotoLoadHelp.instance.LoadPhotoHeadItem(ClientPlayer.Singleton.RoleInfo.SereverID, data.roleId, data.sextype,
                (PhotoItem _data) =>
                {
                    // The photo arrives asynchronously. A destroyed MonoBehaviour compares equal
                    // to null in Unity, so the callback stops instead of writing to a destroyed
                    // cell's texture.
                    if (this == null) { return; }
                    iconTex.mainTexture = _data.texture;
                });

            // 练习生等级
            if (IdolLevelIcon == null || IdolLevel == null)
            {
                // Cells without idol-level widgets stop here, because everything after this point
                // concerns only those widgets.
                return;
            }

            // The idol level is shown only in idol-road waiting rooms. It comes from the local
            // idol group's member list, matched by role id, so a member level of 5 shows "5"
            // followed by the localized level suffix. If no member matches, the label keeps its
            // previous text.
            if (ClientRoom.Singleton.CurrRoomInfo.roomType == CreateRoomType.IdolRoadWaitRoom)
            {
                IdolLevelIcon.gameObject.SetActive(true);
                IdolLevel.gameObject.SetActive(true);
                var infos = ClientIdol.Singleton.groupInfo.GetMemberList();
                foreach(var item in infos)
                {
                    if(item.roleId == m_CurRoomPlayerData.roleId)
                    {
                        IdolLevel.text = item.idolLevel.ToString() + Localization.Get("级");
                        return;
                    }
                }
            }
            else
            {
                IdolLevelIcon.gameObject.SetActive(false);
                IdolLevel.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Rebuilds every text and flag from the stored player data and isTeamType without touching
        /// textures, which is why ShowInfo can call it alone when the data object is unchanged.
        /// </summary>
        void RefreshUI()
        {
            // The old-player flag is optional. When it is shown, its anchors are recalculated
            // right after activation.
            if (m_flagOldPlayer != null)
            {
                if (m_CurRoomPlayerData.isOldPlayer)
                {
                    m_flagOldPlayer.SetActive(true);
                    m_flagOldPlayer.GetComponent<UIWidget>().UpdateAnchors();
                }
                else
                {
                    m_flagOldPlayer.SetActive(false);
                }
            }

            // 显示角色名字
            m_RoleName.text = m_CurRoomPlayerData.roleName;
            
            // With a visible VIP level, the name moves from x -66 to x -20, a 46-unit shift that
            // leaves room for the VIP icon parented to the name at x -32. The icon is created once
            // and afterwards only has its level changed.
            if (m_CurRoomPlayerData.vipLevel > 0 && !m_CurRoomPlayerData.isHideVip)
            {
                m_RoleName.cachedTransform.localPosition = new Vector3(-20, 3, 0);
                if (m_vipIcon == null)
                {
                    m_vipIcon = UI_VIPIcon.AddNewVipIcon((int)m_CurRoomPlayerData.vipLevel,
                        m_RoleName.cachedTransform, new Vector3(-32, 0, 0), 0.8f, false);
                }
                else
                {
                    m_vipIcon.SetVipLevel((int)m_CurRoomPlayerData.vipLevel);
                }
            }
            else
            {
                // Without VIP, or with VIP hidden, any existing icon is kept but set to level 0
                // rather than destroyed.
                m_RoleName.cachedTransform.localPosition = new Vector3(-66, 3, 0);
                if (m_vipIcon != null)
                {
                    m_vipIcon.SetVipLevel(0);
                }
            }

            // 显示玩家状态特效
            AppInterface.RoomModule.SetPlayerReadyEffectState(m_CurRoomPlayerData.roleState, m_CurRoomPlayerData);
            // A dancer shows either the host flag or a ready label; the host never gets a ready
            // label.
            if (m_CurRoomPlayerData.roleRoomType == RoleRoomType.Dancer)
            {
                if (m_CurRoomPlayerData.isHost)
                {
                    m_HostFlag.SetActive(true);
                    m_HostFlag.GetComponent<UIWidget>().UpdateAnchors();

                    readyLbl.cachedGameObject.SetActive(false);
                }
                else
                {
                    readyLbl.cachedGameObject.SetActive(true);
                    m_HostFlag.SetActive(false);
                    // Only Ready, Busy and Wait set the label, so any other state keeps the
                    // previous text and colour.
                    if (m_CurRoomPlayerData.roleState == RoleRoomState.Ready)
                    {
                        readyLbl.effectColor = RoomCommonDef.LblEffectReady;
                        readyLbl.text = string.Format(RoomCommonDef.LblColorFormatReady, Localization.Get("WaitRoom_Ready"));
                    }
                    else if (m_CurRoomPlayerData.roleState == RoleRoomState.Busy)
                    {
                        readyLbl.effectColor = RoomCommonDef.LblEffectBusy;
                        readyLbl.text = string.Format(RoomCommonDef.LblColorFormatBusy, Localization.Get("WaitRoom_Busy"));
                    }
                    else if (m_CurRoomPlayerData.roleState == RoleRoomState.Wait)
                    {
                        readyLbl.effectColor = RoomCommonDef.LblEffectUnReady;
                        readyLbl.text = string.Format(RoomCommonDef.LblColorFormatUnReady, Localization.Get("WaitRoom_UnReady"));
                    }
                }

                // Team colours other than red or blue leave the background sprite unchanged.
                if (isTeamType)
                {
                    //红蓝对阵营类型
                    if (m_CurRoomPlayerData.TeamColor == JallaRa.ERoomTeamColor.ERoomTeamColor_Red)
                    {
                        spTeamBG.spriteName = TeamSpName1;
                    }
                    else if (m_CurRoomPlayerData.TeamColor == JallaRa.ERoomTeamColor.ERoomTeamColor_Blue)
                    {
                        spTeamBG.spriteName = TeamSpName2;
                    }
                }
            }
            else if (m_CurRoomPlayerData.roleRoomType == RoleRoomType.Audience)
            {
                // An audience member never shows the host flag and always shows the audience
                // label. Role types other than dancer or audience leave both untouched.
                m_HostFlag.SetActive(false);
                readyLbl.cachedGameObject.SetActive(true);
                readyLbl.effectColor = RoomCommonDef.LblEffectAudience;
                readyLbl.text = string.Format(RoomCommonDef.LblColorFormatAudience, Localization.Get("旁观"));
            }

            // Anchors are recalculated after the label's visibility and text may have changed
            // above.
            readyLbl.UpdateAnchors();
            // 玩家等级
            if (m_CurRoomPlayerData.roleId == ClientPlayer.Singleton.RoleInfo.RoleID)
            {
                // For the local player the level is read from ClientPlayer rather than from the
                // room data.
                m_LvLbl.text = string.Format("LV.{0}", ClientPlayer.Singleton.RoleInfo.Level);
            }
            else
            {
                m_LvLbl.text = string.Format("LV.{0}", m_CurRoomPlayerData.roleLevel);
            }

            // The team background shows only in team rooms, and the change-team button only on the
            // local player's own cell in a team room.
            if (spTeamBG != null)
            {
                spTeamBG.cachedGameObject.SetActive(isTeamType);
            }

            if (changeTeamBtn != null)
            {
                changeTeamBtn.cachedGameObject.SetActive(isTeamType && m_CurRoomPlayerData.roleId == ClientPlayer.Singleton.RoleInfo.RoleID);
            }
        }

        /// <summary>
        /// Opens the quick-action window for whichever player this cell last showed.
        /// </summary>
        void OnClickHeadIcon(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_quick_action, m_CurRoomPlayerData);
        }

        /// <summary>
        /// No local state changes here; the team-change request is handed to ClientRoom.
        /// </summary>
        void OnClickChangeTeam(GameObject go)
        {
            ClientRoom.Singleton.SendMsgChangeRoomTeamColor();
        }

        /// <summary>
        /// The last data passed to ShowInfo. It is compared with == to detect a repeat call and is
        /// read by RefreshUI and OnClickHeadIcon.
        /// </summary>
        RoomPlayerData m_CurRoomPlayerData;
        /// <summary>
        /// Frame texture asset from the latest ShowInfo; it is null once ClearTex has released it.
        /// </summary>
        private MainImageAssetItem frameAsset;
        /// <summary>
        /// A second call finds the asset field already null and only clears the two textures again.
        /// </summary>
        public void ClearTex()
        {
            if (frameAsset != null)
            {
                frameAsset.Destroy();
                frameAsset = null;
            }

            iconTex.mainTexture = null;
            frameTex.mainTexture = null;
        }

        /// <summary>
        /// Releases the frame asset and unloads the dynamic frame effect under the same id used
        /// when it was loaded.
        /// </summary>
        private void OnDestroy()
        {
            ClearTex();
            GameHelper.UnLoadEffect_DynamicFrame(546);
        }

    }
}
