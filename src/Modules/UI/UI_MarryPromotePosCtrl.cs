/*
 * Sliding panel for choosing a room member to promote. Show slides the panel in, fills eight
 * player cells from room seats 4 to 11, and turns on a background collider that closes the panel.
 * Cells call ChoosePlayer to record a role ID and move the marker onto it. OK looks the chosen
 * player up again and asks the server to raise that seat's position level, then hides the panel.
 * Refresh redraws the cells while the panel is shown and clears any pick.
 */
using UnityEngine;
using Utility = JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    /// 婚宴提升麦位
    /// </summary>
    public class UI_MarryPromotePosCtrl : MonoBehaviour
    {
        [SerializeField] private TweenPosition tpPromotePos;
        [SerializeField] private GameObject btnClose;
        [SerializeField] private GameObject btnOK;

        [SerializeField] private UI_Cell_PromotePosPlayer[] players;
        [SerializeField] private GameObject spChoose;

        [SerializeField] private GameObject colliderObj;

        [SerializeField] private UIGrid listGrid;
        /// <summary>
        /// Zero means nothing is picked; OnClickOK then sends nothing.
        /// </summary>
        private uint chooseRoleID;
        private int addPos;

        /// <summary>
        /// Refresh checks this flag, so updates are ignored while the panel is hidden.
        /// </summary>
        private bool isShow;

        private void Start()
        {
            // Puts the tween at its start value and turns the collider off, so the panel starts
            // closed and does not catch clicks.
            colliderObj.SetActive(false);
            tpPromotePos.enabled = false;
            tpPromotePos.value = tpPromotePos.from;
            UIEventListener.Get(colliderObj).onClick = OnClickClose;
            UIEventListener.Get(btnClose).onClick = OnClickClose;
            UIEventListener.Get(btnOK).onClick = OnClickOK;
        }

        public void Show(int pos)
        {
            isShow = true;
            chooseRoleID = 0;
            addPos = pos;
            tpPromotePos.PlayForward();
            spChoose.SetActive(false);

            ClientData.ClientRoomInfo roomInfo = Utility.CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo;
            ClientData.RoomPlayerData roomPlayerInfo = null;
            int spCnt = 0;
            // Seat i goes to cell i-4; for example, seat 6 goes to cell 2. The counter also
            // advances for empty seats, so players needs at least eight entries.
            for (int i = 4; i < 12; i++)
            {
                roomPlayerInfo = roomInfo.GetPlayerByPos(i);
                if (roomPlayerInfo != null)
                {
                    players[spCnt].Show(roomPlayerInfo, this);
                }
                else
                {
                    players[spCnt].Hide();
                }
                spCnt++;
            }

            colliderObj.SetActive(true);
            // Re-lays out the grid after cells are shown or hidden.
            listGrid.Reposition();
        }

        public void Hide()
        {
            isShow = false;
            tpPromotePos.PlayReverse();
            colliderObj.SetActive(false);
        }

        public void Refresh()
        {
            if (isShow)
            {
                chooseRoleID = 0;
                spChoose.SetActive(false);
                ClientData.ClientRoomInfo roomInfo = Utility.CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo;
                ClientData.RoomPlayerData roomPlayerInfo = null;
                int spCnt = 0;
                for (int i = 4; i < 12; i++)
                {
                    roomPlayerInfo = roomInfo.GetPlayerByPos(i);
                    if (roomPlayerInfo != null)
                    {
                        players[spCnt].Show(roomPlayerInfo, this);
                    }
                    else
                    {
                        players[spCnt].Hide();
                    }
                    spCnt++;
                }
                listGrid.Reposition();
            }
        }


        private void OnClickClose(GameObject go)
        {
            Hide();
        }

        private void OnClickOK(GameObject go)
        {
            if (chooseRoleID != 0)
            {
                // The player is looked up by ID again at confirm time, so a changed seat is picked
                // up. If that player has left the room, nothing is sent.
                ClientData.RoomPlayerData roomPlayerInfo = Utility.CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.GetPlayerById(chooseRoleID);
                if (roomPlayerInfo != null)
                {
                    // Sends the player's current seat as a short, with the flag set to true.
                    Utility.CSingleton<ClientData.ClientRoom>.Singleton.SendMsgChangeRoomRolePosLevel((short)roomPlayerInfo.rolePos, true);
                }
            }

            Hide();
        }


        public void ChoosePlayer(uint roleID, Transform trans)
        {
            chooseRoleID = roleID;

            // The marker stays hidden until the first pick after each Show or refresh and then moves
            // onto the picked cell.
            if (!spChoose.activeSelf)
                spChoose.SetActive(true);
            spChoose.transform.position = trans.position;
        }
    }
}
