/*
 * Fills one row of the shark game result list with a 1-based rank, the player's head item, name
 * and bite count, plus two objects shown only when that player was bitten. One Show overload reads
 * name, sex and frame from the current room's player record for info.roleID; the other takes them
 * from a RoleInfoData. Both activate the row last.
 */
using UnityEngine;
using ClientData;
using Common;
using JallaRa;

namespace Modules.UI
{
    public class CellSharkGradeInfo : MonoBehaviour
    {
        [SerializeField] private UILabel m_LableNumber;
        [SerializeField] private HeadItem m_headItem;
        [SerializeField] private UILabel m_LableName;
        [SerializeField] private GameObject m_SpriteShark;
        [SerializeField] private GameObject m_Texturekuqi;
        [SerializeField] private UILabel m_LableCount;

        public void Show(int index, DreamIslandBiteFinish info)
        {
            // index is 0-based, so index 0 is shown as rank 1.
            m_LableNumber.text = (index + 1).ToString();
            RoomPlayerData playerData = AppInterface.RoomModule.GetRoom().GetRoomPlayer(info.roleID).roomPlayer;
            m_headItem.InitInfo(info.roleID,playerData.sextype,playerData.FrameID);
            m_LableName.text = playerData.roleName;
            m_SpriteShark.SetActive(info.isBit);
            m_Texturekuqi.SetActive(info.isBit);
            m_LableCount.text = info.count.ToString();
            this.gameObject.SetActive(true);
        }

        public void Show(int index, RoleInfoData data, bool isBitted, int count)
        {
            m_LableNumber.text = (index + 1).ToString();
            m_headItem.InitInfo(data.RoleID,data.RoleSex,data.HeadFrame);
            m_LableName.text = data.RoleName;
            m_SpriteShark.SetActive(isBitted);
            m_Texturekuqi.SetActive(isBitted);
            m_LableCount.text = count.ToString();
            this.gameObject.SetActive(true);
        }
    }
}
