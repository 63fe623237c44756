/*
 * Shows one value cell of the VIP table. It highlights the cell when its column number equals the
 * player's VIP level and stripes the background on odd rows, as UI_Cell_VipContent does.
 */
using ClientData;
using Common;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Cell_VipContentNum : MonoBehaviour
    {
        [SerializeField] private UILabel m_LabelInfo;
        [SerializeField] private GameObject bg;
        public void Show(string str,uint rowIndex,ushort columnIndex)
        {
            var vipLevel = CSingleton<ClientPlayer>.Singleton.RoleInfo.VipLevel;
            // UI_Cell_CenterRow numbers columns from 1, so the cell in column 3 is highlighted for
            // a player at VIP level 3.
            m_LabelInfo.color = columnIndex == vipLevel ? new Color(0.11764706f, 0.3882353f, 0.8039216f) : new Color(0.34509805f, 0.3764706f, 0.41960785f);
            m_LabelInfo.text = str;
            gameObject.SetActive(true);
            bg.SetActive(rowIndex % 2 != 0);
        }
    }
}
