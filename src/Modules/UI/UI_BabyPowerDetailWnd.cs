/*
 * Lists, for one baby ability type, the level at which each action or recipe unlocks, greying out
 * levels above the baby's current level. Create passes an object array of ability type, sex and
 * level; OnShowWnd unpacks it, sets the header labels, and clones a template row for each config
 * entry with a non-empty description. ResetStarObj fills and parents each row, and the grid is
 * repositioned once at the end. Hide plays the closing animation and closes the window when it
 * finishes.
 */
using Common;
using UIAnimation;
using UnityEngine;
using JallaRa;

namespace Modules.UI
{
    /// <summary>
    /// A popup showing unlock levels for the language, motion or DIY ability.
    /// </summary>
    public class UI_BabyPowerDetailWnd : UI_AutoSortDepthWnd
    {
        /// <summary>
        /// Holds one row's level and description, taken from whichever config table applies.
        /// </summary>
        private class BabyStudyPowerShowItem
        {
            public uint level;
            public string actionDesc;
        }
        [SerializeField]
        private Transform m_root;
        [SerializeField]
        private GameObject m_btnClose;
        [SerializeField]
        private BackAndForthWindow m_anim;
        [SerializeField]
        private GameObject m_objTemplate;
        [SerializeField]
        private UIGrid m_grid;
        [SerializeField]
        private UILabel m_labelLevel;
        [SerializeField]
        private UILabel m_labelAction;

        /// <summary>
        /// Selects which config table and header texts OnShowWnd uses.
        /// </summary>
        private EBabyAbilityType m_useShowPowerType;
        /// <summary>
        /// 0 selects the DIY F-suffixed descriptions; any other value selects the M-suffixed ones.
        /// </summary>
        private int sex;
        private int currentLevel;

        protected override UIFlag UIFlag { get=>UIFlag.ui_baby_power_detail; }
        
        /// <summary>
        /// data must be an object array of an EBabyAbilityType, a boxed int and a boxed byte, since
        /// OnShowWnd unboxes them with those exact types.
        /// </summary>
        public static void Create(object[] data)
        {
            UIManager.ShowUISync(UIFlag.ui_baby_house,UIFlag.ui_baby_power_detail,UIFlag.none,false,data,UIFlag.none);
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_btnClose).onClick = go =>
            {
                Hide();
            };
        }
        
        /// <summary>
        /// Turns a cloned template into one grid row showing the level and its description.
        /// </summary>
        private void ResetStarObj(GameObject obj, BabyStudyPowerShowItem config)
        {
            obj.SetActive(true);
            // The row is named after its zero-padded level; the grid orders children by name when
            // repositioning.
            obj.name = config.level.ToString("D10");
            // Setting parent keeps the world transform, so the local scale is reset to one
            // afterwards.
            obj.transform.parent = m_grid.transform;
            obj.transform.localScale = Vector3.one;
            // The template must have children named "_@Level" and "_@Action", or these lookups
            // fail.
            var levelLabel = obj.transform.Find("_@Level").GetComponent<UILabel>();
            var desLabel = obj.transform.Find("_@Action").GetComponent<UILabel>();
            
            
            // 当前宝宝能力等级小于该等级未解锁
            if (config.level > currentLevel)
            {
                // With currentLevel 3, a level-5 row is greyed out, while a level-3 row keeps the
                // template's colours.
                levelLabel.color = Color.gray;
                desLabel.color = Color.gray;
            }
            // The level is inserted into the localized level format.
            levelLabel.text = string.Format(Localization.Get("{0}级"),config.level);
            desLabel.text = $"{config.actionDesc}";
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            var datas = (object[])wndData.ExData;
            m_useShowPowerType = (EBabyAbilityType)datas[0];
            sex = (int)datas[1];
            // The third element must be a boxed byte; it is widened to int for comparison with row
            // levels.
            currentLevel = (byte)datas[2];
            
            // The root starts at 0.1 scale before the back-and-forth animation shows it.
            m_root.localScale = new Vector3(0.1f,0.1f);
            m_anim.Show();
            if (m_useShowPowerType==EBabyAbilityType.EBabyAbilityType_Language)
            {
                m_labelLevel.text = string.Format(Localization.Get("语言等级"));
                m_labelAction.text = string.Format(Localization.Get("解锁语言"));
                // Config entries with a null or empty description produce no row.
                foreach (Item_t_baby_study1 config in Config_t_baby_study1.Singleton.Array)
                {
                     if (config.f_UnlockDesc != null && !config.f_UnlockDesc.Equals(""))
                     {
                         var newObj = Object.Instantiate(m_objTemplate);
                         BabyStudyPowerShowItem configTemp = new BabyStudyPowerShowItem();
                         configTemp.level = config.f_AbilityLevel;
                         configTemp.actionDesc = config.f_UnlockDesc;
                         ResetStarObj(newObj,configTemp);
                     }
                }
            }
            else if (m_useShowPowerType==EBabyAbilityType.EBabyAbilityType_Motion) {
                m_labelLevel.text = string.Format(Localization.Get("运动等级"));
                m_labelAction.text = string.Format(Localization.Get("解锁动作"));
                foreach (Item_t_baby_study2 config in Config_t_baby_study2.Singleton.Array)
                {
                    if (config.f_UnlockDesc != null && !config.f_UnlockDesc.Equals(""))
                    {
                        var newObj = Object.Instantiate(m_objTemplate);
                        BabyStudyPowerShowItem configTemp = new BabyStudyPowerShowItem();
                        configTemp.level = config.f_AbilityLevel;
                        configTemp.actionDesc = config.f_UnlockDesc;
                        ResetStarObj(newObj,configTemp);
                    }
                }
            }
            else if(m_useShowPowerType==EBabyAbilityType.EBabyAbilityType_DIY)
            {
                m_labelLevel.text = string.Format(Localization.Get("动手等级"));
                m_labelAction.text = string.Format(Localization.Get("解锁时装配方"));
                foreach (Item_t_baby_study3 config in Config_t_baby_study3.Singleton.Array)
                {
                    // DIY rows depend on sex as well, and entries whose chosen description is
                    // empty are skipped.
                    BabyStudyPowerShowItem configTemp = new BabyStudyPowerShowItem();
                    // 根据性别区分配置
                    if (sex==0)
                    {
                        if (config.f_UnlockDesc_F == null || config.f_UnlockDesc_F.Equals(""))
                        {
                            continue;
                        }
                        configTemp.level = config.f_AbilityLevel;
                        configTemp.actionDesc = config.f_UnlockDesc_F;
                    }
                    else
                    {
                        if (config.f_UnlockDesc_M == null || config.f_UnlockDesc_M.Equals(""))
                        {
                            continue;
                        }
                        configTemp.level = config.f_AbilityLevel;
                        configTemp.actionDesc = config.f_UnlockDesc_M;
                    }
                    var newObj = Object.Instantiate(m_objTemplate);
                    ResetStarObj(newObj,configTemp);
                }
            }
            // Runs once after all rows are added, so the grid lays out the complete list.
            m_grid.Reposition();
        }

        /// <summary>
        /// The close callback is attached to the animation, so the window closes when the hide
        /// animation ends.
        /// </summary>
        public void Hide()
        {
            m_anim.Hide();
            m_anim.OnHide = Close;
        }
        
        /// <summary>
        /// Adds nothing beyond the base hide behaviour.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }
    }
}
