/*
 * Passes one starlight level's config, the player's sex and two byte lists on to a common-reward
 * cell and a VIP-reward cell, and hides both together.
 */
using System.Collections.Generic;
using ClientData;
using UnityEngine;

namespace Modules.UI
{
    public class UI_CellAwardItem : MonoBehaviour
    {
        [SerializeField] private UI_CellCommAwardItem m_commonAward;
        [SerializeField] private UI_CellVipAwardItem m_vipAwardItem;
       
        public void InitData(Item_t_activity_starlight_level config, Sex_Type selfSex,
            List<byte> comm, List<byte> vip)
        {
            m_commonAward.InitData(config,  selfSex,  comm);
            m_vipAwardItem.InitData( config, selfSex, vip);
        }

        public void HideUI()
        {
            m_commonAward.HideUI();
            m_vipAwardItem.HideUI();
        }
    }
}
