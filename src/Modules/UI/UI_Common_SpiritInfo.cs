/*
 * Fills a spirit detail window from a ClientSpiritData. Create opens the window through UIManager
 * with the spirit as extra data, OnShowWnd takes it back out of wndData.ExData, and InitData then
 * fills three sections in turn: name, icon, stars and level; fight stats looked up by the spirit's
 * group and level; and the battle skill. All three sections and the skill icon's click handler
 * read the shared data field, so it must be set before InitData runs. Click handlers are wired
 * once in InitWndOnAwake, while the displayed data is refreshed on every show.
 */
namespace Modules.UI
{
    using System.IO;
    using UnityEngine;
    using ClientData;
    using JallaRa.Network.Utility;

    public class UI_Common_SpiritInfo : UI_AutoSortDepthWnd
    {
        [SerializeField] private UITextureEx m_Tex_BG;
        [SerializeField] private GameObject m_Btn_Close;

        [SerializeField] private UILabel m_Label_SpiritName;
        [SerializeField] private UITextureEx m_Tex_SpiritIcon;
        [SerializeField] private GameObject m_Obj_Break;
        /// <summary>
        /// Three star objects; ShowSpiritSimpleInfo indexes 0 to 2, so the array must keep at least
        /// three entries.
        /// </summary>
        [SerializeField] private GameObject[] m_Objs_Star = new GameObject[3];
        [SerializeField] private UILabel m_Label_SpiritLevel;
        [SerializeField] private UILabel m_Label_Property_Atk;
        [SerializeField] private UILabel m_Label_Property_HP;
        [SerializeField] private UILabel m_Label_Property_MP;
        [SerializeField] private UILabel m_Label_Property_CritPro;
        [SerializeField] private UILabel m_Label_Property_CritValue;
        [SerializeField] private UILabel m_Label_Property_AtkSpeed;
        [SerializeField] private UILabel m_Label_Property_PropertyAtk;
        [SerializeField] private UISprite m_Spr_Property_AtkIcon;

        [SerializeField] private UITextureEx m_Tex_Property_SkillIcon;
        [SerializeField] private UILabel m_Label_Property_SkillLevel;
        [SerializeField] private UILabel m_Label_Property_SkillName;
        [SerializeField] private UILabel m_Label_Property_SkillLCD;
        [SerializeField] private UILabel m_Label_Property_SkillStar;
        [SerializeField] private UILabel m_Label_Property_SkillInfo;


        /// <summary>
        /// Spirit currently shown; replaced on each OnShowWnd and read by every fill method and by
        /// the skill icon click.
        /// </summary>
        private ClientSpiritData data;
        protected override UIFlag UIFlag { get { return UIFlag.ui_spirit_property_info; } }

        public static void Create(ClientSpiritData data)
        {
            // A null spirit opens nothing, so the window is never shown without data.
            if (data == null) return;
            UIManager.ShowUISync(UIFlag.ui_spirit_new, UIFlag.ui_spirit_property_info, UIFlag.none, false, data);
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(this.m_Btn_Close).onClick = (x) => { this.Close(); };
            // The lambda reads the data field at click time, so it opens the skill of whichever
            // spirit was shown last.
            UIEventListener.Get(this.m_Tex_Property_SkillIcon.gameObject).onClick = (x) => { UI_Spirit_BattleSkill_DetailWnd.Create(data.BattleSkill); };
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // The spirit passed to Create as extra data comes back here as ExData.
            this.data = wndData.ExData as ClientSpiritData;
            this.m_Tex_BG.SetMainTexture("CommonTex/", "panel_bg_new");

            this.InitData();
        }

        void InitData()
        {
            ShowSpiritSimpleInfo();
            ShowSpiritPropertyInfo();
            ShowSpiritSkillInfo();
        }

        void ShowSpiritSimpleInfo()
        {
            this.m_Label_SpiritName.text = this.data.SpiritName;
            this.m_Tex_SpiritIcon.SetMainTexture("ItemIcon/", this.data.Config.f_SpiritResources);
            for (int i = 0; i < 3; i++)
            {
                // Star i lights when the configured star count reaches i + 1; a count of 2 lights
                // stars 0 and 1 and hides star 2, and a count of 3 or more lights all three.
                this.m_Objs_Star[i].SetActive(data.Config.f_SpiritStar >= i + 1);
            }
            this.m_Obj_Break.SetActive(data.m_bBreak);
            this.m_Label_SpiritLevel.text = string.Format("Lv.{0}", data.CurrentLevel);

        }

        void ShowSpiritPropertyInfo()
        {
            // Stats come from the fight level table, keyed by the spirit's group and current
            // level.
            var propertyConfig = Config_t_spirit_fight_monsterlevel.Singleton.GetConfig(data.Config.f_Group, data.CurrentLevel);
            if (propertyConfig == null)
            {
                // With no row for that group and level, the stat labels, the attribute icon and
                // the tip type keep whatever the previous show set.
                return;
            }
            m_Label_Property_Atk.text = propertyConfig.f_Attack.ToString();
            m_Label_Property_HP.text = propertyConfig.f_HP.ToString();
            // Percent stats are stored scaled by 100 and shown divided back, so a stored 1500
            // reads as 15%.
            m_Label_Property_MP.text = string.Format("{0}%", propertyConfig.f_MagicPoint / 100);
            m_Label_Property_CritPro.text = string.Format("{0}%", propertyConfig.f_Crit / 100);
            m_Label_Property_CritValue.text = string.Format("{0}%", propertyConfig.f_CritDamage / 100);
            m_Label_Property_AtkSpeed.text = string.Format("{0}%", propertyConfig.f_AtkSpeed / 100);
            m_Label_Property_PropertyAtk.text = string.Format("{0}%", CSingleton<ClientSpirit>.Singleton.GetSpiritAttribute(data) / 100);
            m_Spr_Property_AtkIcon.spriteName = CSingleton<ClientSpirit>.Singleton.GetSpiritAttributeIconName(data);

            // The attribute icon may carry a press-to-show tip; when present, it is told this
            // spirit's attribute so the tip text matches the icon.
            var clickjump = m_Spr_Property_AtkIcon.GetComponent<UI_OnClickPropertyInfoShow>();
            if (clickjump != null)
            {
                clickjump.SetPropertyType(data);
            }
        }

        void ShowSpiritSkillInfo()
        {
            var skillConfig = Config_t_spirit_skill.Singleton.GetConfig(data.BattleSkill.m_nSkillID);
            if (skillConfig == null)
            {
                // A missing skill row is logged with its ID, and the skill section is left as it
                // was.
                Debug.LogError("SkillConfigError:" + data.BattleSkill.m_nSkillID);
                return;
            }

            this.m_Tex_Property_SkillIcon.SetMainTexture("SpriteBattleSkillIcon/", skillConfig.f_SkillIcon);
            this.m_Label_Property_SkillLevel.text = string.Format("Lv.{0}", data.BattleSkill.m_nSkillLevel);
            this.m_Label_Property_SkillLCD.text = skillConfig.f_CDTime.ToString();
            // Star energy follows the same scale-by-100 rule as the stats above.
            this.m_Label_Property_SkillStar.text = string.Format("{0}%", skillConfig.f_STEnergy / 100);
            this.m_Label_Property_SkillName.text = skillConfig.f_SkillName;
            this.m_Label_Property_SkillInfo.text = string.Format("Lv.{0}:{1}", skillConfig.f_LevelText, skillConfig.f_SkillDescription);
        }
    }
}
