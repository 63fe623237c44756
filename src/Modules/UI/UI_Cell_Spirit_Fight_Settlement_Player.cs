/*
 * Extends the player slot for the post-fight settlement. SetInfoEx first fills the base slot. If
 * the settled level is above the stored level, it shows the level-up popup and marker. It then
 * sets the experience bar from the master level row of the settled level.
 */
using System.Linq;
using ClientData;
using UnityEngine;

namespace Modules.UI
{
    public class UI_Cell_Spirit_Fight_Settlement_Player : UI_Cell_Spirit_Fight_Player_Base
    {
        [SerializeField] private UITextureEx m_TexBgSelf;
        [SerializeField] private GameObject m_LevelUp;
        [SerializeField] private UISlider m_Slider;
        [SerializeField] private UILabel m_SliderText;

        public void SetInfoEx(int index, SpriteRoleSettleInfo settleInfo, SpritePlayerInfo spritePlayerInfo, uint exp)
        {
            // SetInfo sets m_RoleID, so an empty slot skips every settlement visual below.
            SetInfo(index, spritePlayerInfo);
            if (m_RoleID != 0)
            {
                m_TexBgSelf.SetMainTexture("SpiritImage/", "bg_spirit_battle_settlement_self");
                bool isUplevel = settleInfo.m_nLevel > spritePlayerInfo.m_spriteRole.m_nLevel;
                if (isUplevel)
                {
                    UI_TrainerLevelUp.Create(spritePlayerInfo.m_spriteRole.m_nLevel, settleInfo.m_nLevel);
                    // The new level is written back into the shared player info, so later reads
                    // see it; for example, stored 5 and settled 6 opens the popup for 5 to 6 and
                    // shows "Lv.6".
                    spritePlayerInfo.m_spriteRole.m_nLevel = settleInfo.m_nLevel;
                    SetLevel(settleInfo.m_nLevel);
                }
                
                m_LevelUp.SetActive(isUplevel);
                Item_t_master_level t_Master_Level = Config_t_master_level.Singleton.Array.FirstOrDefault(x => x.f_RoleLevel == settleInfo.m_nLevel);
                if (t_Master_Level != null)
                {
                    // The fraction of the level's required experience; for example, exp 300
                    // against f_RoleExp 1000 gives 0.3.
                    m_Slider.value =
                        (float)exp /
                        t_Master_Level
                            .f_RoleExp;
                    // Once exp reaches the row's requirement, the cap text replaces the
                    // "exp/required" text, such as "300/1000".
                    m_SliderText.text = exp >= t_Master_Level.f_RoleExp ? Localization.Get("已达到等级上限") : string.Format("{0}/{1}",exp.ToString(), t_Master_Level.f_RoleExp);
                }
                else
                {
                    // With no row for the settled level, the bar is shown full with the cap text.
                    m_Slider.value = 1;
                    m_SliderText.text = Localization.Get("已达到等级上限");
                }
                
               
            }
        }
    }
}
