/*
 * Shows a constellation boss's profile. On show, ExData is unboxed to a sign ID, where 0 means the
 * player's current sign, and that sign's boss config fills the name, guard, blood type, hobby and
 * character labels. Its pipe-separated skill IDs fill the skill cells in order, and cells past the
 * last ID are hidden. The background is loaded on show when absent and destroyed on hide.
 */
using ClientData;
using Common;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_ConstellationBossInfoWnd : UIWndBase
    {

        [SerializeField] private GameObject m_BtnClose;
        [SerializeField] private UILabel m_LabelName;
        [SerializeField] private UILabel m_LabelGuard;
        [SerializeField] private UILabel m_LabelBlood;
        [SerializeField] private UILabel m_LabelHobby;
        [SerializeField] private UILabel m_LabelCharacter;
        [SerializeField] private UI_ConstellationBossSkillCell[] m_BossSkill;
        [SerializeField] private UITexture m_TextureBack;
        MainImageAssetItem m_SignBGElem;
        MainImageAssetItem m_BGElem;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_constellation_boss_info;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_BtnClose).onClick = OnClickBtnClose;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // This is an unboxing cast, so ExData must hold a boxed uint.
            uint signID = (uint)wndData.ExData;
            if (signID == 0)
            {
                signID = CSingleton<ClientStarSign>.Singleton.CurrStarSignID;
            }

            var config = Config_t_star_sign_boss.Singleton.GetConfig(CSingleton<ClientStarSign>.Singleton.GetStarSignData(signID).Config.f_BossID);
            m_LabelName.text = config.f_BossName;
            m_LabelGuard.text = config.f_Guard;
            m_LabelBlood.text = config.f_BloodType;
            m_LabelHobby.text = config.f_Hobby;
            m_LabelCharacter.text = config.f_Character;

            // Example: "12|34|" gives ["12","34"], since empty entries are dropped; with three
            // cells the third is hidden.
            string[] pskills = config.f_SkillID.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < m_BossSkill.Length; i++)
            {
                if (i + 1 > pskills.Length)
                {
                    m_BossSkill[i].Hide();
                    continue;
                }
                // uint.Parse throws if an entry is not a plain number.
                var pskill = Config_t_star_sign_skill.Singleton.GetConfig(uint.Parse(pskills[i]));
                m_BossSkill[i].Show(pskill);
            }
            if (m_BGElem == null)
            {
                m_BGElem = new MainImageAssetItem("UI_BG/", "BG_Red2");
                m_BGElem.Load(() =>
                {
                    m_TextureBack.mainTexture = m_BGElem.TexObject;
                });
            }
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Destroying and clearing the background on every hide makes the next show load it
            // again.
            if (m_BGElem != null)
            {
                m_BGElem.Destroy();
                m_BGElem = null;
                m_TextureBack.mainTexture = null;
            }
        }

        private void OnClickBtnClose(GameObject go)
        {
            UIManager.HideUIWnd(UIID);
        }
    }
}
