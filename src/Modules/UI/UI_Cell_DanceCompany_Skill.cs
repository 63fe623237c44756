/*
 * Shows one dance skill cell, with name, level over the maximum level for its type, icon and
 * selection mark, and broadcasts the skill type when it is clicked. ShowUI must run first, since
 * it sets the skill that RefreshUI and the click handler read.
 */
using UnityEngine;

using Common.Messenger;

namespace Modules.UI
{
	public class UI_Cell_DanceCompany_Skill : MonoBehaviour
	{
		[SerializeField] private UILabel m_lblSkillName;
		[SerializeField] private UILabel m_lblSkillLevel;
		[SerializeField] private UITextureEx m_SkillIcon;
		[SerializeField] private GameObject m_btnSkill;
		[SerializeField] private GameObject m_select;

		private Item_t_dance_skill skill;

		private void Awake()
		{
			UIEventListener.Get(m_btnSkill).onClick = OnClickItem;
		}

		private void OnDestroy()
		{
			m_SkillIcon.UnloadAsset();
		}

		public void ShowUI(uint skillID, uint curSkillID)
		{
			skill = Config_t_dance_skill.Singleton.configDic[skillID];
			RefreshUI(curSkillID);
		}

		public void RefreshUI(uint curSkillID)
		{
			m_lblSkillName.text = skill.f_SkillName;
			m_lblSkillLevel.text = string.Format("{0}/{1}", skill.f_SkillLevel, Config_t_dance_skill.Singleton.GetMaxLevelBySkillType((byte)skill.f_SkillType));
			m_SkillIcon.SetMainTexture("ItemIcon/", skill.f_SkillIcon + "", true, false, false);
			// The cell is marked selected when its skill ID matches the current one.
			m_select.SetActive(curSkillID == skill.f_SkillID);
		}

		private void OnClickItem(GameObject go)
		{
			// Sends the skill type, not the ID, so listeners act per skill family.
			Messenger<byte>.Broadcast(MessengerEventDef.OnClickSkillIcon, (byte)skill.f_SkillType);
		}
	}
}
