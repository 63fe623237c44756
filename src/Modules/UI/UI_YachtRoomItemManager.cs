/*
 * Switches between a birthday room card and a wedding room card and forwards room data to
 * whichever is shown. SetItemState must select a card (non-zero value) before InitRoom, since
 * InitRoom calls the stored UI_YachtRoomItem directly.
 */
using UnityEngine;
using ClientData;
using JallaRa;
using Common;

namespace Modules.UI
{
    public class UI_YachtRoomItemManager : MonoBehaviour
    {
        [SerializeField]
        GameObject m_BirthItem;
        [SerializeField]
        GameObject m_WeddingItem;

        UI_YachtRoomItem itemInfo = null;

        /// <summary>
        /// 0 hides both cards and drops the target; 1 selects the birthday card; any other value
        /// selects the wedding card.
        /// </summary>
        public void SetItemState(int chooseNum)
        {
            if(chooseNum==0)
            {
                m_BirthItem.SetActive(false);
                m_WeddingItem.SetActive(false);
                itemInfo = null;
            }
            else if(chooseNum==1)
            {
                m_BirthItem.SetActive(true);
                m_WeddingItem.SetActive(false);
                itemInfo = m_BirthItem.GetComponent<UI_YachtRoomItem>();
                
            }
            else
            {
                m_BirthItem.SetActive(false);
                m_WeddingItem.SetActive(true);
                itemInfo = m_WeddingItem.GetComponent<UI_YachtRoomItem>();
            }

        }

       public void InitRoom(PartyBriefInfo info, UI_SelectRoomWnd wnd)
        {
            itemInfo.InitRoom(info,wnd);
        
        }

    }

}
