/*
 * Shows a trainer level-up from an old level to a new one, and a tip about the level cap. Create
 * stores both levels in static fields before asking UIManager to open the window, and OnShowWnd
 * reads them back. The tip comes from the first break config, in list order, whose f_Level is at
 * least the new level.
 */
using System.Collections.Generic;
using Common;
using ClientData;
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace Modules.UI
{
    public class UI_TrainerLevelUp : UI_AutoSortDepthWnd
    {
        [SerializeField] private GameObject m_Btn_Close;

        [SerializeField] private UITextureEx m_Tex_Bg_Line;
        [SerializeField] private UILabel m_Label_OldLevel;
        [SerializeField] private UILabel m_Label_NewLevel;
        [SerializeField] private UILabel m_Label_Tip;
        private static byte oldLevel;
        private static byte newLevel;

        /// <summary>
        /// The levels are static, so a second Create before the window shows replaces the first
        /// pair.
        /// </summary>
        public static void Create(byte _oldLevel,byte _newLevel) {
            oldLevel = _oldLevel;
            newLevel = _newLevel;
            UIManager.ShowUISync(UIFlag.ui_level_up, UIFlag.ui_trainer_levelup);
        }

        public override void InitWndOnAwake() {
            base.InitWndOnAwake();
            UIEventListener.Get(m_Btn_Close).onClick = (x) => {
                Close();
            };
        }
        public override void OnShowWnd(UIWndData wndData) {
            base.OnShowWnd(wndData);

            m_Tex_Bg_Line.SetMainTexture("SpiritImage/", "spirit_levelup_low_1");
            m_Label_OldLevel.text = oldLevel.ToString();
            m_Label_NewLevel.text = newLevel.ToString();
            List<Item_t_spirit_break> configs= CSingleton<ClientSpirit>.Singleton.SpiritPlayerBreakConfigs;           
            m_Label_Tip.gameObject.SetActive(true);
            // Example with config levels 10, 20 and 30. A new level of 30 shows the "maxed" text,
            // 20 shows the cap message and 15 hides the tip. A new level of 35 matches nothing, so
            // the tip stays visible with its earlier text.
            for (int i = 0; i < configs.Count; i++) {
                if (newLevel <= configs[i].f_Level) {                    
                    if (i == configs.Count - 1 && newLevel== configs[i].f_Level) {
                        m_Label_Tip.text =Localization.Get( "恭喜您，训练师等级已满！");
                        return;
                    }
                    if (newLevel == configs[i].f_Level) {
                        m_Label_Tip.text = Localization.Get("已达到该阶段等级上限，突破后可继续升级");
                    }
                    else {
                        m_Label_Tip.gameObject.SetActive(false);
                    }
                    return;
                }
            }
        }

        protected override UIFlag UIFlag {
            get {
                return UIFlag.ui_trainer_levelup;
            }
        }
    }
}
