/*
 * Displays one slot of a spirit team. Init works out whether the team has a spirit in this slot
 * and toggles the icon, labels and empty sign. ShowConfigInfo then fills in the name, level, break
 * icon and up to three stars from the owned spirit's data. Clicking the cell opens the team edit
 * chooser for the same team and group. Init must run before ShowConfigInfo, which depends on the
 * team and slot that Init stores.
 */
using ClientData;
using UnityEngine;
using Modules.UI;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI {
    public class UI_Spirit_Trainer_Team_TeamEditCell : MonoBehaviour {
        [SerializeField]
        protected UITextureEx m_Tex_Icon;
        [SerializeField]
        protected GameObject m_Obj_NoSpiritSign;
        [SerializeField]
        protected GameObject m_Obj_BreakIcon;
        [SerializeField]
        protected UILabel m_Label_Level;
        [SerializeField]
        protected UILabel m_Label_Name;
        [SerializeField]
        protected GameObject m_Btn_ClickArea;
        [SerializeField]
        protected GameObject[] m_Obj_Stars = new GameObject[3];
        protected bool isNoSpirit = true;
        protected ClientSpiritData data;
        protected Item_t_spirit configData;
        protected uint spiritType;
        protected SpriteTeam team;
        protected byte groupID;
        protected int cellPos;
        protected SpriteBase spriteBase;
        protected virtual void Start() {
            UIEventListener.Get(m_Btn_ClickArea).onClick = OnClickEdit;
        }
        public virtual void Init(int pos, SpriteTeam teams, byte _groupID = 1, SpriteBase spriteBase = null) {
            this.spriteBase = spriteBase;
            team = teams;
            groupID = _groupID;
            cellPos = pos;
            // Cells are zero-based but m_nPos is one-based, so cell 0 matches the spirit with
            // m_nPos 1. A null or empty team also counts as an empty slot.
            isNoSpirit = teams == null || teams.m_listSprite.Count == 0 || teams.m_listSprite.Find(x => x.m_nPos == pos + 1) == null;
            m_Tex_Icon.gameObject.SetActive(!isNoSpirit);
            m_Obj_NoSpiritSign.gameObject.SetActive(isNoSpirit);
            m_Label_Level.gameObject.SetActive(!isNoSpirit);
            m_Label_Name.gameObject.SetActive(!isNoSpirit);
            // Shows the break icon for any filled slot, after which ShowConfigInfo resets it from
            // the spirit's m_bBreak.
            m_Obj_BreakIcon.SetActive(!isNoSpirit);
            ShowConfigInfo();
        }
        public virtual void ShowConfigInfo() {
            if (!isNoSpirit) {
                SpriteTeamBase spiritChoose = team.m_listSprite.Find(x => x.m_nPos == cellPos + 1);
                spiritType = spiritChoose.m_nTypeID;
                data = CSingleton<ClientSpirit>.Singleton.GetOwnedSpiritData(spiritChoose.m_strSpriteID);
                configData = data.Config;
                m_Tex_Icon.SetMainTexture("ItemIcon/", configData.f_SpiritResources, true, false, false);
                m_Label_Name.text = data.SpiritName;
                m_Label_Level.text = string.Format("Lv.{0}", data.CurrentLevel);
                m_Obj_BreakIcon.SetActive(data.m_bBreak);
            }
            for (int i = 0; i < 3; ++i) {
                if (isNoSpirit) {
                    m_Obj_Stars[i].SetActive(false);
                }
                else {
                    // Star i shows when the spirit's star count reaches i + 1, so a two-star
                    // spirit lights stars 0 and 1 and hides star 2.
                    m_Obj_Stars[i].SetActive(configData.f_SpiritStar >= i + 1);
                }
            }
        }
        void OnClickEdit(GameObject go) {
            DoCellClick();
        }
        /// <summary>
        /// Subclasses may override this. By default it opens the chooser with the stored team and
        /// group ID.
        /// </summary>
        public virtual void DoCellClick() {
            UI_Spirit_Team_Edit_Choose.Create(team, groupID);
        }
    }
}
