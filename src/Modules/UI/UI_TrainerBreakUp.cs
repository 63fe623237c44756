/*
 * Shows a breakthrough result, for either the trainer or a spirit, chosen by the type in
 * TrainerOrSpiritBreakUpInfo. Create hands the info to UIManager as window data. OnShowWnd stores
 * it, and InitData turns on the matching layout and fills it from the break config table. The
 * close button shuts the window.
 */
using System.Linq;
using Common;
using ClientData;
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace Modules.UI {
    /// <summary>
    /// Window data: the kind of breakthrough, and the spirit that broke through, which is read only
    /// for SpiritBreak.
    /// </summary>
    public class TrainerOrSpiritBreakUpInfo {
        public UI_TrainerBreakUp.eBreakUpType breakUpType;
        public ClientData.ClientSpiritData spiritData;
    }
    public class UI_TrainerBreakUp : UI_AutoSortDepthWnd {

        [SerializeField] private GameObject m_Btn_Close;

        [SerializeField] private UITextureEx m_Tex_Bg_Line;

        [SerializeField] private UISprite m_Sprite_Title;

        [SerializeField] private GameObject m_Obj_TrainerBreakUpRoot;
        [SerializeField] private GameObject m_Obj_SpiritBreakUpRoot;
        //--------------------------------
        [SerializeField] private UILabel m_Label_Trainer_OldLevel;
        [SerializeField] private UILabel m_Label_Trainer_NextLevel; 
        //---------------------------------
        [SerializeField] private UILabel m_Label_Spirit_Tip1;
        [SerializeField] private UILabel m_Label_Spirit_Tip2;
        [SerializeField] private UILabel m_Label_Spirit_Tip3;

        private TrainerOrSpiritBreakUpInfo breakInfo;

        public static void Create(TrainerOrSpiritBreakUpInfo info)
        {
            UIManager.ShowUISync(UIFlag.ui_level_up, UIFlag.ui_trainer_break_up, UIFlag.none, false, info);
        }
        public enum eBreakUpType {
            TrainerBreak,
            SpiritBreak
        }
        public override void InitWndOnAwake() {
            base.InitWndOnAwake();
            //-----------------------------------------
            UIEventListener.Get(m_Btn_Close).onClick = (x) => {
                Close();
            };
        }
        public override void OnShowWnd(UIWndData wndData) {
            base.OnShowWnd(wndData);

            // Missing data keeps the earlier breakInfo, so reopening without data shows the last
            // result again.
            if (wndData != null && wndData.ExData != null) {
                breakInfo = wndData.ExData as TrainerOrSpiritBreakUpInfo;
            }

            if (breakInfo != null) {
                InitData();
            }
        }

        void InitData() {
            // Exactly one of the two layouts is active, depending on the type.
            m_Obj_TrainerBreakUpRoot.SetActive(breakInfo.breakUpType == eBreakUpType.TrainerBreak);
            m_Obj_SpiritBreakUpRoot.SetActive(breakInfo.breakUpType == eBreakUpType.SpiritBreak);
            //----------------------------------------------
            if (breakInfo.breakUpType == eBreakUpType.TrainerBreak) {
                m_Tex_Bg_Line.SetMainTexture("SpiritImage/", "spirit_break_low_success");
                m_Sprite_Title.spriteName = "spr_breakup";
                byte curLevel = CSingleton<ClientSpirit>.Singleton.SpiritTrainerInfo.m_nLevel;
                // The trainer config is the one whose f_Level equals the trainer's current level.
                // That level is shown as the old level and its f_FinishLevelLock as the next one.
                // If no config matches, both labels keep their earlier text.
                Item_t_spirit_break _config = CSingleton<ClientSpirit>.Singleton.SpiritPlayerBreakConfigs.Find(x => x.f_Level == curLevel);
                if (_config != null) {
                    m_Label_Trainer_OldLevel.text = _config.f_Level.ToString();
                    m_Label_Trainer_NextLevel.text = _config.f_FinishLevelLock.ToString();
                }
            }
            else {
                m_Tex_Bg_Line.SetMainTexture("SpiritImage/", "spirit_levelup_low_1");
                m_Sprite_Title.spriteName = "spr_breakup_golden";
                // For a spirit, the first config whose SpiritID equals the spirit's group supplies
                // the level and skill text. With no match, all three tips keep their earlier text.
                Item_t_spirit_break _config=Config_t_spirit_break.Singleton.Array.FirstOrDefault(x=>x.f_SpiritID== breakInfo.spiritData.Config.f_Group);
                if (_config != null) {
                    m_Label_Spirit_Tip1.text = string.Format(Localization.Get("恭喜您！{0}  成功完成灵魂突破!"), breakInfo.spiritData.SpiritName);
                    m_Label_Spirit_Tip2.text = _config.f_LevelText;
                    m_Label_Spirit_Tip3.text = _config.f_SkillText;
                }
            }
        }

        protected override UIFlag UIFlag {
            get {
                return UIFlag.ui_trainer_break_up;
            }
        }
    }
}
