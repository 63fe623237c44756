/*
 * Fills one row of a master listing from a MasterListInfo and turns clicks on it into calls to the
 * owning UI_MasterWnd or into other windows opening. Awake wires the four click handlers once.
 * Show must run before any click, because every handler reads the masterInfo and baseMasterWnd it
 * stores. Show sets the lead player's name, sex icon, head, level, the master group's level, name
 * and like count, friend status, city, tag slots and apply-button state, then activates the row.
 * Hide only deactivates the GameObject, so the same row can be shown again later with other data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Modules.UI;
using Common;
using JallaRa;
using ClientData;

namespace Modules.UI
{
    public class UI_Cell_Master : MonoBehaviour
    {
        [SerializeField]
        GameObject btnBg;
        [SerializeField]
        HeadItem headItem;
        [SerializeField]
        UILabel lblLevel;
        [SerializeField]
        UISprite spriteSex;
        [SerializeField]
        UILabel lblNickname;
        // 位置
        [SerializeField]
        GameObject CityObj;
        [SerializeField]
        UILabel labelCity;
        [SerializeField]
        UILabel lblMasterLevel;
        [SerializeField]
        UILabel lblMasterName;
        [SerializeField]
        UILabel lblMasterPrise;
        [SerializeField]
        GameObject btnAddFriend;
        [SerializeField]
        GameObject friendObj;
        [SerializeField]
        GameObject btnEnterMaster;
        [SerializeField]
        GameObject alreadyEnterMaster;
        [SerializeField]
        UIGrid grid;
        [SerializeField]
        GameObject[] state;
        [SerializeField]
        UILabel[] lblState;

        /// <summary>
        /// Owner window that receives select and add-friend requests; assigned in Show.
        /// </summary>
        UI_MasterWnd baseMasterWnd;

        MasterListInfo masterInfo;

        /// <summary>
        /// Read by OnClickAddFriend; when true, the add-friend request is skipped.
        /// </summary>
        bool isMyRole = false;

        void Awake()
        {
            UIEventListener.Get(btnBg).onClick = OnClickBg;
            UIEventListener.Get(lblNickname.gameObject).onClick = OnClickPlayer;
            UIEventListener.Get(btnAddFriend).onClick = OnClickAddFriend;
            UIEventListener.Get(btnEnterMaster).onClick = OnClickEnterMaster;
        }

        public void Show(UI_MasterWnd masterWnd, MasterListInfo masterListInfo, List<uint> listApply)
        {
            baseMasterWnd = masterWnd;
            masterInfo = masterListInfo;

            uint roleID = masterListInfo.m_LeadPlayerBaseInfo.m_nRoleID;

            lblNickname.text = masterListInfo.m_LeadPlayerBaseInfo.m_strName;
            // The sprite name is built from the raw sex number, e.g. m_nSex 1 gives "Sex_1".
            spriteSex.spriteName = string.Format("Sex_{0}", masterListInfo.m_LeadPlayerBaseInfo.m_nSex);

            headItem.InitInfo(roleID,
                (Sex_Type)masterListInfo.m_LeadPlayerBaseInfo.m_nSex,
                masterListInfo.m_LeadPlayerBaseInfo.m_nHeadFrame);
            lblLevel.text = string.Format("Lv.{0}", masterListInfo.m_LeadPlayerBaseInfo.m_nLev);

            // 师徒
            lblMasterLevel.text = string.Format("{0}", masterListInfo.m_nLevel);
            lblMasterName.text = masterListInfo.m_strName;
            lblMasterPrise.text = masterListInfo.m_nBeLike.ToString();

            // Friend status shows exactly one of the add-friend button and the already-friend
            // marker.
            bool IsFriend = CSingleton<ClientFriend>.Singleton.IsFriend(roleID);
            btnAddFriend.SetActive(!IsFriend);
            friendObj.SetActive(IsFriend);

            // 位置
            bool isAreaValid = Config_t_area.Singleton.Array.Length != 0;
            CityObj.SetActive(isAreaValid);
            if (isAreaValid)
            {
                // FirstOrDefault gives null when no area matches m_nCity, and the label is then
                // left empty. The area table only has to be non-empty to reach this line.
                var area = Config_t_area.Singleton.Array.FirstOrDefault(s => s.f_AreaId == masterListInfo.m_nCity);
                labelCity.text = area != null ? area.f_AreaName : string.Empty;

            }

            // The last slot is always shown because it holds the online-time label filled below.
            // Earlier slots show one per tag, e.g. with 4 slots and 2 tags, slots 0, 1 and 3 are
            // active and slot 2 is hidden.
            for (int i = 0, max = state.Length; i < max; ++i)
            {
                if (i == max - 1)
                {
                    state[i].SetActive(true);
                }
                else
                {
                    state[i].SetActive(masterListInfo.m_setTag.Count > i);
                }
            }

            // Reposition runs after the active flags change, so the grid lays out the new set of
            // visible slots.
            grid.Reposition();

            // Labels follow the slots above. The last one gets the online-time text from
            // m_nTimeTag, and earlier ones get tag names looked up by tag ID. Labels past the tag
            // count keep whatever text they had before.
            for (int i = 0, max = lblState.Length; i < max; ++i)
            {
                if (i == max - 1)
                {
                    EMasterApplyTimeTag timeTag = (EMasterApplyTimeTag)masterListInfo.m_nTimeTag;
                    lblState[i].text = UI_MasterSimpleInfoWnd.GetStrOnline(timeTag);
                }
                else
                {
                    if (masterListInfo.m_setTag.Count > i)
                    {
                        lblState[i].text = Config_t_master_tag.Singleton.GetConfig(masterListInfo.m_setTag[i]).f_TagName;
                    }
                }
            }

            // 按钮情况
            bool isApply = listApply.Contains(masterListInfo.m_nMasterID);
            // The apply button is hidden when this master ID is already in listApply, or when the
            // player has no master yet but PromoteMaster is non-zero. The already-applied marker
            // depends on listApply alone, so when only the second condition holds, neither the
            // button nor the marker shows.
            bool promoteMaster = CSingleton<ClientMaster>.Singleton.HasMaster == false && CSingleton<ClientMaster>.Singleton.PromoteMaster != 0;
            btnEnterMaster.SetActive(!isApply && !promoteMaster);
            alreadyEnterMaster.SetActive(isApply);

            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        void OnClickBg(GameObject go)
        {
            // Clicking the row background hands the stored entry back to the owner window for
            // selection.
            baseMasterWnd.SelectRole(masterInfo);
        }

        void OnClickAddFriend(GameObject go)
        {
            if (!isMyRole)
            {
                // Passes the lead player's role ID, sex and name to the owner window's add-friend
                // request.
                baseMasterWnd.AddFriend(masterInfo.m_LeadPlayerBaseInfo.m_nRoleID,(Sex_Type)masterInfo.m_LeadPlayerBaseInfo.m_nSex,masterInfo.m_LeadPlayerBaseInfo.m_strName);
            }
        }

        void OnClickEnterMaster(GameObject go)
        {
            UI_MasterApplicationWnd.CreateUI(masterInfo);
        }

        void OnClickPlayer(GameObject go)
        {
            //看看是不是自己
            if(masterInfo.m_LeadPlayerBaseInfo.m_nRoleID == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                // The player's own profile opens without a role ID; any other role ID opens the
                // other-player window for that ID.
                UI_PersonalInfoNewWnd.Create(UIFlag.none, null, UIFlag.none);
            }
            else
            {
                UI_OtherPlayerInfoNewWnd.Create(UIFlag.none, masterInfo.m_LeadPlayerBaseInfo.m_nRoleID, UIFlag.none);
            }
        }
    }
}
