/*
 * Shows one VIP level header, formatting the config's f_VIP into the localized "VIP{0}" text and
 * coloring it by whether its column matches the player's current VIP level.
 */
using ClientData;
using Common;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Cell_TopVipLevel : MonoBehaviour
    {
        [SerializeField] private UILabel m_LabelVipLevel;
        public void Show(Item_t_vip conf, ushort columnIndex)
        {
            var vipLevel = CSingleton<ClientPlayer>.Singleton.RoleInfo.VipLevel;
            // The column equal to the player's VipLevel gets the highlight color; every other
            // column gets the plain one.
            m_LabelVipLevel.color = columnIndex == vipLevel ? new Color(0.11764706f, 0.3882353f, 0.8039216f) : new Color(0.1764706f, 0.21960784f, 0.40392157f);
            m_LabelVipLevel.text = string.Format(Localization.Get("VIP{0}"), conf.f_VIP);
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

    }
}
