/*
 * One row in the spirit fight invite list. InitData shows the friend at index min, or hides the
 * row when min is past the end. ResetData fills the head, sex, name and VIP icon, syncs the toggle
 * with the window's chosen role ids, and asks the server for that friend's spirit role. The reply
 * comes back as "Str_OnSpriteFightGetRoleSpriteRes"; every row listens, so RefreshRoleSprite
 * applies the level and trainer title only when the role id matches this row's friend. Toggle
 * changes go back to the window through ChooseItem. The listener is added in Awake and removed in
 * OnDestroy.
 */
using Common.Messenger;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Modules.UI
{
    public class UI_Cell_Spirit_Fight_InviteItem : MonoBehaviour
    {
        [SerializeField]
        private HeadItem m_Tex_Head;

        [SerializeField]
        private UILabel m_Label_Name;

        [SerializeField]
        private UISprite m_Sprite_Sex;

        [SerializeField]
        private UILabel m_Label_Level;

        [SerializeField]
        private UILabel m_Label_Trainer;

        [SerializeField]
        private UIToggle toggle;

        [SerializeField]
        private GameObject m_Obj_VIPRoot;

        private ClientData.Sex_Type gender;
        /// <summary>
        /// True while vipPrefab holds a live icon under m_Obj_VIPRoot.
        /// </summary>
        private bool isCreated;
        private UI_VIPIcon vipPrefab;
        private UI_Spirit_Fight_InviteWnd wnd;
        private ClientData.FriendInfo playerInfo;

        void Awake()
        {
            EventDelegate.Add(toggle.onChange, OnToggleChange);
            Messenger<uint, JallaRa.SpriteRole>.AddListener("Str_OnSpriteFightGetRoleSpriteRes", RefreshRoleSprite);
        }

        void OnDestroy()
        {
            Messenger<uint, JallaRa.SpriteRole>.RemoveListener("Str_OnSpriteFightGetRoleSpriteRes", RefreshRoleSprite);
        }

        void RefreshRoleSprite(uint roleID, JallaRa.SpriteRole spriteRole)
        {
            // Until ResetData runs, playerInfo is null and every reply is ignored.
            if (playerInfo != null && roleID == playerInfo.RoleID)
            {
                m_Label_Level.text = string.Format("Lv. {0}", spriteRole.m_nLevel);
                Item_t_spirit_level level = Config_t_spirit_level.Singleton.GetConfig(spriteRole.m_nLevel);

                // Takes the first master level row whose role level equals the spirit level; with
                // no match the title label keeps its old text.
                Item_t_master_level masterLevel = Config_t_master_level.Singleton.Array.FirstOrDefault(x => x.f_RoleLevel == spriteRole.m_nLevel);

                // The title label is optional; a break level picks the after title, otherwise the
                // front title.
                if (m_Label_Trainer != null && masterLevel != null)
                    m_Label_Trainer.text = spriteRole.IsBreakLv ? masterLevel.f_TitleAfter : masterLevel.f_TitleFront;
            }
        }

        public void InitData(int min, int max, List<ClientData.FriendInfo> list, UI_Spirit_Fight_InviteWnd wnd)
        {
            // With a list of 5, min 5 or more hides the row; otherwise min is the index shown.
            if (min >= list.Count)
            {
                HideItem();
                return;
            }
            ResetData(list[min], wnd);
        }

        private void ResetData(ClientData.FriendInfo info, UI_Spirit_Fight_InviteWnd _wnd)
        {
            wnd = _wnd;
            playerInfo = info;

            this.gender = info.Sex;
            m_Tex_Head.InitInfo(info.RoleID, this.gender, info.frameID);
            m_Sprite_Sex.spriteName = info.Sex == ClientData.Sex_Type.Boy ? "Sex_0" : "Sex_1";
            m_Label_Name.text = info.Name;

            // The icon is shown only for a nonzero VIP level that is not hidden; an existing icon
            // is destroyed and rebuilt so a reused row shows the new level.
            if (info.VipLevel != 0 && !info.IsHideVIP)
            {
                if (!isCreated)
                {
                    vipPrefab = UI_VIPIcon.AddNewVipIcon((int)info.VipLevel, m_Obj_VIPRoot.transform, Vector3.zero, 0.6f);
                    isCreated = true;
                }
                else
                {
                    // DestroyImmediate removes the old icon at once, so it is gone before the new
                    // one is added under the same root.
                    DestroyImmediate(vipPrefab.gameObject);
                    vipPrefab = UI_VIPIcon.AddNewVipIcon((int)info.VipLevel, m_Obj_VIPRoot.transform, Vector3.zero, 0.6f);
                }
            }
            else
            {
                if (isCreated)
                {
                    DestroyImmediate(vipPrefab.gameObject);
                    isCreated = false;
                }
            }

            // Runs after wnd and playerInfo are set, since it reads both.
            InitValue();
            JallaRa.Network.Utility.CSingleton<ClientData.ClientSpirit>.Singleton.SendMsgPVPSpriteGetRoleSprite(info.RoleID);
        }

        private void InitValue()
        {
            // The toggle mirrors whether the window already lists this role id as chosen.
            if (wnd.m_ListChooseRoleIDs.Contains(playerInfo.RoleID) == true)
            {
                toggle.Set(true);
            }
            else
            {
                toggle.Set(false);
            }
        }

        private void OnToggleChange()
        {
            // wnd is null until the first ResetData, so toggle changes before then are not
            // reported.
            if (wnd != null)
            {
                wnd.ChooseItem(playerInfo.RoleID, toggle.value);
            }
        }

        private void HideItem()
        {
            this.gameObject.SetActive(false);
        }
    }
}
