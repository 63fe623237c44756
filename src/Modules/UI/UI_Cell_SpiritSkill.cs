/*
 * Shows one spirit skill slot: either a skill index and level for the slot's serialized skill
 * type, or a battle skill looked up in the spirit skill config. Clicks on either icon broadcast a
 * message. With no battle skill loaded the message is "ShowSpiritSkillPanel" with the slot type as
 * a byte; otherwise it is "Str_OnShowBattleSkillInfo" with the skill config.
 */
using UnityEngine;
using System;
using JallaRa.Network.Utility;
using System.Linq;
using JallaRa;

namespace Modules.UI
{
    /// <summary>
    /// 精灵技能cell
    /// </summary>
    public class UI_Cell_SpiritSkill : MonoBehaviour
    {
        [SerializeField]
        private eSkillType skillType;           //技能类型
        [SerializeField]
        private UISprite spIcon;                //技能icon
        [SerializeField]
        private UILabel lblLevel;               //技能等级
        [SerializeField]
        private UILabel lbl_BattleSkillName;    //战斗技能名称
        [SerializeField]
        private UITextureEx spIcon_BattleSkill;     //新技能icon    
        /// <summary>
        /// Stays null until the battle skill overload of Show runs. Nothing in this class clears
        /// it, so from then on the cell sends the battle skill message.
        /// </summary>
        private Item_t_spirit_skill skillInfo;      //战斗技能数据信息
        private GameObject m_Obj;
        public GameObject cachedGameObject
        {
            get
            {
                if (this.m_Obj == null)
                {
                    this.m_Obj = base.gameObject;
                }
                return this.m_Obj;
            }
        }

        /// <summary>
        /// These numeric values are the bytes that OnClickSkill sends with the skill panel message.
        /// </summary>
        private enum eSkillType
        {
            Gain = 0,
            Carry = 1,
            FullSkill1 = 2,
            FullSkill2 = 3,
            FullSkill3 = 4,
            FullSkill4 = 5,
        }

        void Awake()
        {
            UIEventListener.Get(spIcon.cachedGameObject).onClick = OnClickSkill;
            // The battle skill texture is optional, so its click is hooked only when a texture is
            // assigned.
            if (spIcon_BattleSkill != null)
                UIEventListener.Get(spIcon_BattleSkill.gameObject).onClick = OnClickSkill;
        }

        public void Show(byte skillIndex, uint lvl,UI_SpiritCultivateWnd wnd = null)
        {
            cachedGameObject.SetActive(true);

            // Sprite names count from 1, so skill index 0 gives "skill_1_1". Slots of the
            // FullSkill types are only activated by this overload.
            if(skillType == eSkillType.Gain)
            {
                spIcon.spriteName = string.Format("skill_1_{0}", skillIndex + 1);
                lblLevel.text = "Lv"+lvl.ToString();
            }
            else if(skillType == eSkillType.Carry)
            {
                spIcon.spriteName = string.Format("skill_1_{0}", skillIndex + 1);
                lblLevel.text = "Lv" + lvl.ToString();
            }
        }

       public void Show(SpriteSkill battleSkill)
        {
            cachedGameObject.SetActive(true);
            // Matches the battle skill by skill ID. The generic icon is hidden, and the texture,
            // level text and name come from the matched config row.
            skillInfo = Config_t_spirit_skill.Singleton.Array.FirstOrDefault(x => x.f_SkillID == battleSkill.m_nSkillID);
            spIcon.gameObject.SetActive(false);
            spIcon_BattleSkill.SetMainTexture("SpriteBattleSkillIcon/", skillInfo.f_SkillIcon);
            lblLevel.text = string.Format("Lv{0}", skillInfo.f_LevelText);
            lbl_BattleSkillName.text = skillInfo.f_SkillName;
        }

        void OnClickSkill(GameObject go)
        {
            if (skillInfo == null)
            {
                Common.Messenger.Messenger<byte>.Broadcast("ShowSpiritSkillPanel", (byte)skillType);
            }
            else
            {
                Common.Messenger.Messenger<Item_t_spirit_skill>.Broadcast("Str_OnShowBattleSkillInfo", skillInfo);
            }
        }
    }
}
