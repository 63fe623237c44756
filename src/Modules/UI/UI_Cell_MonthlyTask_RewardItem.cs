/*
 * Holds the icon, amount, grey mask, tick and lock that the monthly reward cell toggles per slot.
 */
using UnityEngine;

namespace Modules.UI
{
    public class UI_Cell_MonthlyTask_RewardItem : MonoBehaviour
    {
        public UITextureEx m_ItemIcon;
        public UILabel m_Amount;
        public GameObject m_Sprite_Grey;
        public GameObject m_Tick;
        public GameObject m_Lock;
    }
}
