/*
 * Shows one preset team of up to three spirits and keeps it in step with member edits. LoadInfo
 * stores the team list, its number and the owning window, then draws each member into the slot
 * given by its m_nPos from 1 to 3. Clicking a cell marks it selected, clears the marker on every
 * other preset cell listed by the window, and broadcasts the team number. Add and remove messages
 * carry a team index, a flag and a spirit id. The matching cell updates its list, redraws, and
 * stores the list in ClientSpirit.MapTeams, creating the entry if it is missing.
 */
using System.Collections.Generic;
using Common.Messenger;
using JallaRa;
using JallaRa.Network.Utility;
using UnityEngine;
using ClientData;

namespace Modules.UI
{
    public class UI_Cell_Spirit_TeamPreset : MonoBehaviour
    {
        [SerializeField]
        private GameObject spirit_First;
        [SerializeField]
        private GameObject spirit_Second;
        [SerializeField]
        private GameObject spirit_Third;
        [SerializeField]
        private UILabel lbl_TeamNumber;
        public GameObject selectedEffect;

        private UI_Spirit_Team_Preset ui_Spirit_Team_Preset;
        /// <summary>
        /// The list passed to LoadInfo is edited in place and the same reference goes into
        /// MapTeams, so the caller's list and the stored team change together.
        /// </summary>
        private List<SpriteTeamBase> team;
        private List<GameObject> uiList;
        public uint teamNumber;//队伍编号1-3
        private void Awake()
        {
            // The index order matches positions 1, 2 and 3; in each slot child 0 shows the icon
            // and child 1 the empty placeholder.
            uiList = new List<GameObject> { spirit_First, spirit_Second, spirit_Third };//3个位置对应的UI

            // The listener sits on the cell itself, so the whole cell is clickable.
            UIEventListener.Get(gameObject).onClick = OnClickSelf;
            Messenger<int, int, string>.AddListener("Str_TeamPresetInfoChange", OnChangeTeamMember);//队员高仿改变刷新
        }

        private void OnDestroy()
        {
            Messenger<int, int, string>.RemoveListener("Str_TeamPresetInfoChange", OnChangeTeamMember);//队员高仿改变刷新
        }

        private void OnClickSelf(GameObject go)
        {
            // A cell that is already selected ignores the click and broadcasts nothing.
            if (selectedEffect.activeSelf)
            {
                return;
            }
            selectedEffect.SetActive(true);
            // Needs the window from LoadInfo; each other preset cell in the window's dictionary
            // has its marker turned off, so only one stays selected.
            foreach (var item in ui_Spirit_Team_Preset.dic_TeamPresetUI)
            {
                if (item.Value != gameObject)
                {
                    item.Value.GetComponent<UI_Cell_Spirit_TeamPreset>().selectedEffect.SetActive(false);
                }
            }
            Messenger<uint>.Broadcast("Str_SelectTeam", teamNumber);
        }

        public void LoadInfo(List<SpriteTeamBase> team, uint number, UI_Spirit_Team_Preset wnd)
        {
            this.team = team;
            teamNumber = number;
            // Team 1 starts selected; other cells keep their marker as it is.
            if (number == 1)
            {
                selectedEffect.SetActive(true);
            }

            ui_Spirit_Team_Preset = wnd;
            // The localization key is built from the number, so each team gets its own label key.
            lbl_TeamNumber.text = Localization.Get($"队伍{number}");
            RefreshTeamMember(team);
        }
        private void RefreshTeamMember(List<SpriteTeamBase> team)
        {
            // Every slot is reset to the placeholder first, so a removed member disappears on
            // redraw.
            foreach (var item in uiList)
            {
                item.transform.GetChild(0).gameObject.SetActive(false);
                item.transform.GetChild(1).gameObject.SetActive(true);
            }

            foreach (var item in team)
            {
                // Positions outside 1 to 3 are not drawn.
                switch (item.m_nPos)
                {
                    case 1:
                        LoadSpiritInfo(spirit_First, item);
                        break;
                    case 2:
                        LoadSpiritInfo(spirit_Second, item);
                        break;
                    case 3:
                        LoadSpiritInfo(spirit_Third, item);
                        break;
                    default:
                        break;
                }
            }
        }

        private void LoadSpiritInfo(GameObject go, SpriteTeamBase info)
        {
            // The icon name comes from the owned spirit's config and is loaded from the
            // "ItemIcon/" folder.
            var icon = CSingleton<ClientSpirit>.Singleton.GetOwnedSpiritData(info.m_strSpriteID).Config
                .f_SpiritResources;
            go.transform.GetChild(0).GetComponent<UITextureEx>().SetMainTexture("ItemIcon/", icon);
            go.transform.GetChild(0).gameObject.SetActive(true);
            go.transform.GetChild(1).gameObject.SetActive(false);
        }

        private void OnChangeTeamMember(int teamindex, int isAdd, string singleID)
        {
            // Messages for other teams are ignored; the int index is compared with the unsigned
            // team number.
            if (teamindex != teamNumber)
            {
                return;
            }
            // A flag of 1 adds the spirit; any other value removes it.
            if (isAdd == 1)
            {   
                SpriteTeamBase spriteTeamBase=new SpriteTeamBase();
                // The type id comes from the spirit config's f_Group.
                spriteTeamBase.m_nTypeID= CSingleton<ClientSpirit>.Singleton.GetOwnedSpiritData(singleID).Config.f_Group;
                spriteTeamBase.m_strSpriteID = singleID;
                // The new member takes position 1 if it is free, else 2, else 3; for example,
                // members at 1 and 3 give the new one position 2.
                if (team.Find(x => x.m_nPos == 1) == null)
                {
                    spriteTeamBase.m_nPos = 1;
                }
                else if (team.Find(x => x.m_nPos == 2) == null)
                {
                    spriteTeamBase.m_nPos = 2;
                }
                else
                {
                    spriteTeamBase.m_nPos = 3;
                }
                team.Add(spriteTeamBase);
                RefreshTeamMember(team);
            }
            else
            {
                // Removes by spirit id; an id that is not in the team leaves the list unchanged.
                var info=team.Find(x=>x.m_strSpriteID==singleID);
                team.Remove(info);
                RefreshTeamMember(team);
            }
            // MapTeams is keyed by the team index cast to byte.
            if (CSingleton<ClientSpirit>.Singleton.MapTeams.ContainsKey((byte)teamindex))
            {
                CSingleton<ClientSpirit>.Singleton.MapTeams[(byte)teamindex].m_listSprite = team;
            }
            else
            {
                // A new entry is unequipped, has empty add values and shares this cell's team
                // list.
                SpriteTeam info = new SpriteTeam();
                info.m_nTeamID =(byte) teamindex;
                info.m_bEquip = false;
                info.m_strAddValues = "";
                info.m_listSprite = team;
                CSingleton<ClientSpirit>.Singleton.MapTeams[(byte)teamindex] = info;
            }
        }
    }
}
