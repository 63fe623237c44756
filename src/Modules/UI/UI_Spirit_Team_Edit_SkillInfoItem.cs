/*
 * Fills one skill info row for an owned spirit, looked up by id in the client spirit cache. The
 * row shows the spirit's name, the skill name with its level appended (for example name followed
 * by "Lv.3"), and the skill description. Active only shows or hides the row.
 */
namespace Modules.UI
{
    using UnityEngine;
    using ClientData;
    using JallaRa.Network.Utility;

    public class UI_Spirit_Team_Edit_SkillInfoItem : MonoBehaviour
    {
        [SerializeField] private UILabel m_Label_SpiritName;
        [SerializeField] private UILabel m_Label_SkillName;
        [SerializeField] private UILabel m_Label_SkillContent;

        private string spiritID;
        public void InitData(string id)
        {
            spiritID = id;
            // The lookup result is dereferenced without a check, so the id must belong to an owned
            // spirit.
            var clientData = CSingleton<ClientSpirit>.Singleton.GetOwnedSpiritData(spiritID);
            m_Label_SpiritName.text = clientData.SpiritName;
            m_Label_SkillName.text = string.Format("{0}Lv.{1}", clientData.BattleSkillConfig.f_SkillName, clientData.BattleSkill.m_nSkillLevel);
            m_Label_SkillContent.text = clientData.BattleSkillConfig.f_SkillDescription;
        }

        public void Active(bool isShow)
        {
            this.gameObject.SetActive(isShow);
        }
    }
}
