/*
 * Fills one player slot in the spirit fight screens from a SpritePlayerInfo. A nonzero role id
 * switches the slot to its occupied view and writes the head, name, level, sex icon, trainer stage
 * title and VIP badge; a zero id shows the empty view and skips the rest. The role id, player info
 * and index are kept in protected fields for derived slots, which call SetInfo first and then read
 * them. SetLevel is public so a caller can refresh just the level label.
 */
using System.Linq;
using ClientData;
using JallaRa.Network.Utility;
using UnityEngine;

namespace Modules.UI
{
    public class UI_Cell_Spirit_Fight_Player_Base : MonoBehaviour
    {
        [SerializeField] protected GameObject m_HasPlayer;
        [SerializeField] protected GameObject m_NoPlayer;
        [SerializeField] protected HeadItem m_HeadItem;
        [SerializeField] private UILabel m_LblName;
        [SerializeField] private UILabel m_LblTrainerLevel;
        [SerializeField] private UILabel m_LblTrainerStages;
        [SerializeField] private UISprite SpriteSex;
        [SerializeField] private Transform m_VipRoot;

        /// <summary>
        /// Zero means an empty slot; SetInfo sets it from the player info, or to 0 when the info is
        /// null.
        /// </summary>
        protected uint m_RoleID;
        /// <summary>
        /// Created on the first SetInfo that shows VIP and reused on later calls, so the badge is
        /// not added twice.
        /// </summary>
        UI_VIPIcon m_VipIcon;
        protected SpritePlayerInfo m_SpritePlayerInfo;
        protected int index = 0;

        public void SetInfo(int index, SpritePlayerInfo playerInfo)
        {
            this.index = index;
            m_SpritePlayerInfo = playerInfo;
            // A null playerInfo becomes role id 0, so the occupied view is hidden and no field of
            // the null info is read.
            m_RoleID = playerInfo != null ? playerInfo.m_PlayerBaseInfo.m_nRoleID : 0;
            if (m_HasPlayer != null)
            {
                m_HasPlayer.SetActive(m_RoleID != 0);
            }

            if (m_NoPlayer != null)
            {
                m_NoPlayer.SetActive(m_RoleID == 0);
            }

            if (m_RoleID != 0)
            {
                m_HeadItem.InitInfo(m_RoleID, (Sex_Type)playerInfo.m_PlayerBaseInfo.m_nSex,playerInfo.m_PlayerBaseInfo.m_nHeadFrame);
                m_LblName.text = playerInfo.m_PlayerBaseInfo.m_strName;
                SetLevel(playerInfo.m_spriteRole.m_nLevel);
                SpriteSex.spriteName = playerInfo.m_PlayerBaseInfo.m_nSex == (int)Sex_Type.Boy ? "Sex_0" : "Sex_1";

                // Takes the first master level row whose f_RoleLevel equals the sprite role level;
                // if no row matches, the stage label keeps its earlier text.
                Item_t_master_level t_Master_Level = Config_t_master_level.Singleton.Array.FirstOrDefault(x=>x.f_RoleLevel == playerInfo.m_spriteRole.m_nLevel);
                if (m_LblTrainerStages != null && t_Master_Level != null)
                {
                    // A broken-through level shows f_TitleAfter, otherwise f_TitleFront.
                    m_LblTrainerStages.text = playerInfo.m_spriteRole.IsBreakLv ? t_Master_Level.f_TitleAfter : t_Master_Level.f_TitleFront;
                }

                if (!playerInfo.m_PlayerBaseInfo.m_bHideVIP)
                {
                    // The first call builds the badge under m_VipRoot at offset (3, -3, 0) and
                    // scale 0.7; later calls only change its level.
                    if (m_VipIcon == null)
                        m_VipIcon = UI_VIPIcon.AddNewVipIcon((int)playerInfo.m_PlayerBaseInfo.m_nVipLev, m_VipRoot,
                            new Vector3(3f, -3f, 0f), 0.7f, false);
                    else
                        m_VipIcon.SetVipLevel((int)playerInfo.m_PlayerBaseInfo.m_nVipLev);
                }
                else
                {
                    // Hiding VIP deactivates the whole root rather than destroying the badge.
                    m_VipRoot.gameObject.SetActive(false);
                }
            }
        }

        public void SetLevel(byte level)
        {
            // For example, level 12 gives "Lv.12".
            m_LblTrainerLevel.text = string.Format("Lv.{0}", level.ToString());
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
