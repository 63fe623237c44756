/*
 * Fills one break-preview row with three parts. The stage title comes from the break's position in
 * the trainer's break list. The tip names the level cap after the break, and up to three material
 * cells are parsed from the config.
 */
using System.Collections.Generic;
using JallaRa;
using JallaRa.Network.Utility;
using ClientData;
using UnityEngine;

namespace Modules.UI
{
    public class UI_Spirit_Tranier_PreviewBreak_Item : MonoBehaviour
    {
        [SerializeField]
        UILabel m_Label_Level;
        [SerializeField]
        UILabel m_Label_Tip;
        [SerializeField]
        UI_Spirit_TaskRewardCell[] m_Tex_NeedMaterial;
        private List<RewardItemElem> materials;
        public void Init(Item_t_spirit_break config)
        {
            // The position in SpiritPlayerBreakConfigs plus one becomes the stage number given to
            // GetStringNumberCapital, so index 0 gives stage 1. If no entry has this level, the
            // title is left unchanged.
            var findBreakIndex = CSingleton<ClientSpirit>.Singleton.SpiritPlayerBreakConfigs.FindIndex(x => x.f_Level == config.f_Level);
            if(findBreakIndex != -1)
            {
                m_Label_Level.text = string.Format(Localization.Get("{0}阶突破"), CSingleton<ClientSpirit>.Singleton.GetStringNumberCapital(findBreakIndex + 1));
            }
            materials = GameHelper.ParseRewardItems(config.f_MaterialItem);

            // The entry after this break in the same list supplies the raised level cap shown in
            // the tip.
            var nextLevelConfig = CSingleton<ClientSpirit>.Singleton.SpiritPlayerBreakConfigs[findBreakIndex + 1];
            var str = Localization.Get("突破后等级上限提升为{0}");
            m_Label_Tip.text = string.Format(str, nextLevelConfig.f_Level);

            // Always three material cells; cells beyond the parsed rewards are hidden.
            for (int i = 0; i < 3; i++)
            {
                // An empty material string hides every cell regardless of what ParseRewardItems
                // returned. Otherwise two parsed materials show cells 0 and 1 and hide cell 2.
                if (string.IsNullOrEmpty(config.f_MaterialItem) || i >= materials.Count)
                {
                    m_Tex_NeedMaterial[i].gameObject.SetActive(false);
                }
                else
                {
                    m_Tex_NeedMaterial[i].gameObject.SetActive(true);
                    m_Tex_NeedMaterial[i].Init(materials[i]);
                }
            }
        }
    }
}
