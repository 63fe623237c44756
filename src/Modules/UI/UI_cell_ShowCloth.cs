/*
 * List cell for one clothing group that shows the group's name or a locked placeholder. When the
 * group is unlocked and clicked, the cell broadcasts the group's data under ShowCloth. RefreshCell
 * must run first to bind the data and work out the lock state.
 */
using UnityEngine;
using JallaRa.Network.Utility;
using Common;
using Common.Messenger;
using ClientData;

namespace Modules.UI
{
    public class UI_cell_ShowCloth : MonoBehaviour
    {
        [SerializeField] GameObject m_BtnSelect;
        [SerializeField] UILabel m_LblName;
        [SerializeField] UISprite m_SpIcon;

        ClientClothGroupData m_GroupData;

        bool UnLock = true;

        void Awake ()
        {
            UIEventListener.Get(m_BtnSelect.gameObject).onClick = OnClickSelectCloth;
        }

        void OnClickSelectCloth (GameObject go)
        {
            if (UnLock)
                Messenger<ClientClothGroupData>.Broadcast("ShowCloth", m_GroupData);
        }

        public void RefreshCell(ClientClothGroupData data)
        {
            m_GroupData = data;

            // Locked when groupID minus the player's m_MaxGroupID is positive, for example group 5
            // with a maximum of 3.
            UnLock = m_GroupData.groupID - CSingleton<ClientClothGroups>.Singleton.m_MaxGroupID <= 0;
            gameObject.SetActive(true);
            if (!UnLock)
            {
                m_SpIcon.color = Color.black;
                m_LblName.text = Localization.Get("未解锁").ToString();
                return;
            }

            m_SpIcon.color = Color.white;
            // Uses the group's own name if set; otherwise a default name numbered from one, so
            // groupID 0 is shown as 1.
            if (!string.IsNullOrEmpty(data.groupName))
                m_LblName.text = data.groupName;
            else
                m_LblName.text = string.Format(Localization.Get("ClothGroup_DefaultName"), m_GroupData.groupID + 1);
        }
    }
}
