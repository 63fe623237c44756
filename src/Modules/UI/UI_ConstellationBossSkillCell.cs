/*
 * One boss skill slot: Show activates it and sets the icon, the name label and, if present, a tip
 * with the skill's name, description and icon; Hide deactivates it.
 */
using UnityEngine;
namespace Modules.UI
{
    public class UI_ConstellationBossSkillCell : MonoBehaviour
    {
        [SerializeField] private UISprite m_SpriteIcon;
        [SerializeField] private UILabel m_LabelDes;
        [SerializeField] private LittleTipsComponet m_LittleTipsComponet;

        public void Show(Item_t_star_sign_skill _data)
        {
            gameObject.SetActive(true);

            // The sprite name is the prefix plus the config's icon value, for example 3 gives
            // "boss_skill_3".
            m_SpriteIcon.spriteName = "boss_skill_" + _data.f_SkillIcon;
            m_LabelDes.text = _data.f_SkillName;
            if (m_LittleTipsComponet != null)
            {
                m_LittleTipsComponet.SetTitle(_data.f_SkillName).SetTips(_data.f_SkillIllustration).SetSprite(m_SpriteIcon);
            }
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

    }
}
