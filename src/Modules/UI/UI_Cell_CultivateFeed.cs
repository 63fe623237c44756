/*
 * Drives one cell in a spirit list. ShowUI fills its name, stars, skill icons, level, lock,
 * satiety and chip count from a ClientSpiritData and keeps the owning UI_SpiritCultivateWnd. Awake
 * subscribes to messenger events and the ClientSpirit feed event, and OnDestroy removes the same
 * handlers. Outside team-preset mode, a click forwards the spirit to the window. In that mode, a
 * click toggles the spirit in the window's shared teamPersetSelectedSpiritList, enforcing a
 * three-member cap and one spirit per group, and broadcasts the change. Most refresh methods act
 * only while the cell is active and expect ShowUI to have set the spirit.
 */
using LitJson;
using ClientData;
using Common;
using Common.Messenger;
using JallaRa.Network.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Modules.UI
{
    public class UI_Cell_CultivateFeed : MonoBehaviour
    {
        [SerializeField]
        private UITextureEx bg;
        [SerializeField]
        private UILabel lbl_Name;
        [SerializeField]
        private GameObject[] starArray;
        [SerializeField]
        private UILabel clipRoot;
        [SerializeField]
        private UITextureEx tx_Icon;
        [SerializeField]
        private GameObject[] tagArray;

        [SerializeField]
        private GameObject redPoint;


        private MainImageAssetItem m_IconElem;

        /// <summary>
        /// Set by ShowUI and replaced by OnUpdateSpiritLevel. It is null before the first ShowUI,
        /// when the guarded checks return false.
        /// </summary>
        private ClientData.ClientSpiritData spiritData;

        [SerializeField]
        private UITextureEx bg_Race;

        [SerializeField]
        private GameObject root_Selected;

        [SerializeField]
        private UISprite icon_Breakthrough;

        [SerializeField]
        private UISprite icon_Skill;

        [SerializeField]
        private UISprite icon_Lock;

        [SerializeField]
        private UISprite icon_Carry;

        [SerializeField]
        private UILabel lbl_Level;

        [SerializeField]
        private GameObject icon_satiety;

        /// <summary>
        /// 是否是新精灵
        /// </summary>
        /// <returns>false为不是新精灵</returns>
        public bool IsNewSpirit()
        {
            // Also returns false before ShowUI has set a spirit.
            if (cachedGameObject == null || spiritData == null)
                return false;
            return spiritData.isNewSpirit;
        }

        /// <summary>
        /// 判断是否可合成
        /// </summary>
        /// <returns></returns>
        public bool CanSummon()
        {
            if (cachedGameObject == null || spiritData == null)
                return false;
            // Only an unowned spirit qualifies, and only when its data reports CanConsume.
            return spiritData.CurrentState == ClientData.eSpiritState.Unowned&&spiritData.CanConsume;
        }

        /// <summary>
        /// 判断是否可进化
        /// </summary>
        /// <returns></returns>
        public bool CanEvolution()
        {
            return false;
        }

        /// <summary>
        /// 设置小红点状态
        /// 是新精灵或者可合成或者可进化
        /// </summary>
        /// <returns></returns>
        private bool SetRedPointState()
        {
            // CanEvolution always returns false, so the dot shows exactly when the spirit is new
            // or summonable.
            return IsNewSpirit() || CanSummon()||CanEvolution();
        }
        //创建小红点
        public LittleRedPoint CreateRedPoint()
        {
            // Hands over the same test as SetRedPointState as a delegate, together with bg_Race
            // and the offset (86, 111), under the Spirit function key.
            return new LittleRedPoint(eFuncOpenKey.Spirit, bg_Race, new Vector3(86, 111), () => (IsNewSpirit() || CanSummon()|| CanEvolution()));
        }


        private GameObject m_Obj;
        public GameObject cachedGameObject
        {
            get
            {
                // Caches gameObject on first access.
                if (m_Obj == null)
                {
                    m_Obj = gameObject;
                }
                return m_Obj;
            }
        }

        UI_SpiritCultivateWnd spiritWnd;



        /// <summary>
        /// True while the team-preset window is open, as reported by Str_OpenTeamPreset. It
        /// switches both click handling and the selection highlight.
        /// </summary>
        bool isTeamPresetOpen;

        void Awake()
        {
            // Subscribing in Awake lets the handlers run while the cell is hidden. Each
            // subscription has a matching removal in OnDestroy, including the one on the
            // ClientSpirit singleton.
            UIEventListener.Get(cachedGameObject).onClick = OnClickSelf;
            Messenger<bool>.AddListener("Str_OpenTeamPreset", OnTeamPresetWndStateChange);
            Messenger<List<ClientSpiritData>>.AddListener("Str_UpdateCellCultivateFeedSelectedState_TeamPreset", OnTeamPreset_SelectedStateChange);
            Messenger<string>.AddListener("Str_OnUpdateSpiritCellSpiritLevel", OnUpdateSpiritLevel);

            CSingleton<ClientSpirit>.Singleton.SpiritEvent += OnFeedSpirit;
        }

        void OnDestroy()
        {
            Messenger<bool>.RemoveListener("Str_OpenTeamPreset", OnTeamPresetWndStateChange);
            Messenger<List<ClientSpiritData>>.RemoveListener("Str_UpdateCellCultivateFeedSelectedState_TeamPreset", OnTeamPreset_SelectedStateChange);
            Messenger<string>.RemoveListener("Str_OnUpdateSpiritCellSpiritLevel", OnUpdateSpiritLevel);

            CSingleton<ClientSpirit>.Singleton.SpiritEvent -= OnFeedSpirit;
        }


        /// <summary>
        /// spiritWnd and spiritData are assigned first because the red point, SetState and
        /// SetSelected below all read them.
        /// </summary>
        public void ShowUI(ClientData.ClientSpiritData spirit,UI_SpiritCultivateWnd spiritWnd)
        {
            this.cachedGameObject.SetActive(true);

            this.spiritWnd = spiritWnd;

            this.spiritData = spirit;

            redPoint.SetActive(SetRedPointState());

            SpiritCommonDef.SetSpiritNameColor(lbl_Name, spirit.Quality);
            bg.SetMainTexture("SpiritImage/", "spirit_cell_bg", true, false, false);
            bg_Race.SetMainTexture("SpiritImage/", CSingleton<ClientSpirit>.Singleton.GetStrSpiritAttribute(spirit.SpiritAttribute), true, false, false);

            if (isTeamPresetOpen)
            {
                // The highlight is refreshed only in preset mode. Otherwise it is left as it was.
                root_Selected.SetActive(spiritWnd.teamPersetSelectedSpiritList.Contains(spirit));
            }

            //根据星级设置亮暗
            for (int i = 0, imax = starArray.Length; i < imax; ++i)
            {
                // Lights the first f_SpiritStar entries. Example: 3 stars with 5 slots turns on
                // slots 0 to 2 and turns off 3 and 4.
                if(i<spirit.Config.f_SpiritStar)
                {
                    starArray[i].SetActive(true);
                }
                else
                {
                    starArray[i].SetActive(false);
                }
            }
            
            SetState();

            SetSelected(spiritWnd.SelectedSpirit);

            //根据组合技特性位置设置
            eSpiritSkillType type = spirit.FullSkills.Keys.ToList()[0];
            // The icon follows the first key of FullSkills, which must have at least one key. None
            // or any other value hides the icon.
            icon_Skill.gameObject.SetActive(true);
            switch (type)
            {
                case eSpiritSkillType.Zoarium:
                    icon_Skill.spriteName = "icon_Combaination";
                    break;
                case eSpiritSkillType.SpiritMount:
                    icon_Skill.spriteName = "icon_Mount";
                    break;
                case eSpiritSkillType.Illusion:
                    icon_Skill.spriteName = "icon_Transformation";
                    break;
                case eSpiritSkillType.Avatar:
                    icon_Skill.spriteName = "icon_Incarnation";
                    break;
                case eSpiritSkillType.None:
                default:
                    icon_Skill.gameObject.SetActive(false);
                    break;
            }

            for (eSpiritSkillType i = eSpiritSkillType.Zoarium; i <= eSpiritSkillType.Avatar; ++i)
            {
                if (spirit.WhetherHasFullSkill(i))
                {
                    // tagArray is indexed by enum value minus one. Zoarium maps to slot
                    // (int)Zoarium - 1, and each following value through Avatar maps to the next
                    // slot.
                    tagArray[(int)i - 1].SetActive(true);
                }
                else
                {
                    tagArray[(int)i - 1].SetActive(false);
                }
            }

            // An unowned spirit shows its chip item's icon and name, hides the owner-only widgets
            // and returns early.
            if (spirit.CurrentState == ClientData.eSpiritState.Unowned)
            {
                tx_Icon.SetMainTexture("ItemIcon/", Config_t_item.Singleton.GetConfig(spirit.Config.f_SpiritChipID).f_IconName, true, false, false);
                lbl_Name.text = Config_t_item.Singleton.GetConfig(spirit.Config.f_SpiritChipID).f_Name;
                lbl_Level.gameObject.SetActive(false);
                icon_Breakthrough.gameObject.SetActive(false);
                icon_Lock.gameObject.SetActive(false);
                icon_satiety.SetActive(false);
                return;
            }
            tx_Icon.SetMainTexture("ItemIcon/", spirit.Config.f_SpiritResources, true, false, false);
            lbl_Name.text = spirit.SpiritName;
            lbl_Level.gameObject.SetActive(true);
            // Example: level 12 shows "LV12".
            lbl_Level.text = string.Format("LV{0}", spirit.CurrentLevel.ToString());
            icon_Breakthrough.gameObject.SetActive(spirit.m_bBreak);
            icon_Lock.gameObject.SetActive(spirit.m_bLock);
            // Shown when satiety is at or below the shared lower limit. OnFeedSpirit repeats the
            // same check.
            icon_satiety.SetActive(spirit.CurrentSatiety <= CSingleton<ClientSpirit>.Singleton.SatietyLowerLimit);
        }

        public void HideUI()
        {
            this.cachedGameObject.SetActive(false);
        }

        public void SetState()
        {
            // Does nothing while the cell is inactive or empty. States other than Rest, Leading
            // and Unowned leave the carry icon and chip label as they were.
            if (cachedGameObject.activeSelf && spiritData != null)
            {
                icon_Lock.gameObject.SetActive(spiritData.m_bLock);
                if (spiritData.CurrentState == ClientData.eSpiritState.Rest)
                {
                    icon_Carry.gameObject.SetActive(false);
                    clipRoot.cachedGameObject.SetActive(false);
                }
                else if (spiritData.CurrentState == ClientData.eSpiritState.Leading)
                {
                    icon_Carry.gameObject.SetActive(true);
                    clipRoot.cachedGameObject.SetActive(false);
                }
                else if (spiritData.CurrentState == ClientData.eSpiritState.Unowned)
                {
                    icon_Carry.gameObject.SetActive(false);
                    clipRoot.cachedGameObject.SetActive(true);
                    if (spiritData.ChipCount < spiritData.Config.f_ConsumeNum)
                    {
                        // The NGUI color tag [FF4A4A]...[-] reddens the count when chips fall
                        // short. Example: 3 of 10 shows 3 in red, while 10 of 10 shows plain text.
                        clipRoot.text = string.Format("{0}[FF4A4A]{1}[-]/{2}", Localization.Get("碎片："), spiritData.ChipCount, spiritData.Config.f_ConsumeNum);
                    }
                    else
                    {
                        clipRoot.text = string.Format("{0}{1}/{2}", Localization.Get("碎片："), spiritData.ChipCount, spiritData.Config.f_ConsumeNum);
                    }
                }
            }
        }

        public void SetSelected(ClientData.ClientSpiritData spirit)
        {
            if (cachedGameObject.activeSelf)
            {
                // Compares against this cell's own spirit, which must be set while the cell is
                // active. A null argument simply shows the normal background.
                string texName = spiritData.Equals(spirit) ? "spirit_cell_bg_selected" : "spirit_cell_bg";
                bg.SetMainTexture("SpiritImage/", texName, true, false, false);
            }
        }

        public void UpdateSpiritName(string singleID)
        {
            // Renames only the cell whose spirit has this SingleID, and only while the cell is
            // shown.
            if (cachedGameObject.activeSelf && spiritData.SingleID.Equals(singleID))
            {
                lbl_Name.text = spiritData.SpiritName;
            }
        }

        void OnClickSelf(GameObject go)
        {
            if(isTeamPresetOpen)
            {
                // The cap is checked first but skipped for current members, so a full team can
                // still drop one.
                if(spiritWnd.teamPersetSelectedSpiritList.Count >= 3 && !spiritWnd.teamPersetSelectedSpiritList.Contains(spiritData))
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("队伍成员数已达上限"));
                    return;
                }

                 //不同玩法选择精灵时 增加同一系不能选择的发能
                if (spiritWnd.teamPersetSelectedSpiritList.Any(x => x.Config.f_Group == spiritData.Config.f_Group) && !spiritWnd.teamPersetSelectedSpiritList.Contains(spiritData))
                {
                    // Reached when another member shares this spirit's f_Group. A spirit already
                    // in the list skips this branch, since its own group always matches.
                    UIMessageMgr.ShowMessageTips(Localization.Get("同一编队中同一系列的精灵不能重复选择"));
                    return;
                }

                if (spiritWnd.teamPersetSelectedSpiritList.Contains(spiritData))
                {
                    root_Selected.SetActive(false);
                    spiritWnd.teamPersetSelectedSpiritList.Remove(spiritData);

                    // Broadcasts the preset index, 0 for removal or 1 for addition, and the
                    // spirit's SingleID.
                    Messenger<int, int, string>.Broadcast("Str_TeamPresetInfoChange", (int)spiritWnd.teamPresetIndex, 0, spiritData.SingleID);
                }
                else
                {
                    spiritWnd.teamPersetSelectedSpiritList.Add(spiritData);
                    root_Selected.SetActive(true);


                    Messenger<int, int, string>.Broadcast("Str_TeamPresetInfoChange", (int)spiritWnd.teamPresetIndex, 1, spiritData.SingleID);
                }
                // The window is notified in both modes, after any toggle.
                spiritWnd.OnCellClickUI(spiritData);

            }
            else
            {
                spiritWnd.OnCellClickUI(spiritData);
            }
        }

        void OnTeamPresetWndStateChange(bool state)
        {
            isTeamPresetOpen = state;

            // Closing the preset clears the highlight. Opening it leaves the highlight until
            // ShowUI or a selection message sets it.
            if (state==false)
            {
                root_Selected.SetActive(false);
            }
        }

        void OnTeamPreset_SelectedStateChange(List<ClientSpiritData> spiritList)
        {
            // Matches by list membership of this cell's spirit object.
            root_Selected.SetActive(spiritList.Contains(spiritData));
        }

        void OnUpdateSpiritLevel(string singleID)
        {
            if(spiritData != null && spiritData.SingleID == singleID)
            {
                // Re-reads the owned spirit by SingleID so later refreshes use the new object.
                // Only the level label is redrawn here.
                spiritData = CSingleton<ClientSpirit>.Singleton.GetOwnedSpiritData(singleID);
                lbl_Level.text = string.Format("LV{0}", spiritData.CurrentLevel.ToString());
            }
        }

        void OnFeedSpirit(bool istrue)
        {
            if (spiritData == null)
            {
                return;
            }
            // The bool argument is ignored; any feed event recomputes the satiety icon for this
            // cell's spirit.
            icon_satiety.SetActive(spiritData.CurrentSatiety <= CSingleton<ClientSpirit>.Singleton.SatietyLowerLimit);
        }
    }
}
