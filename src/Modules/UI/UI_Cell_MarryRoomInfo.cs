/*
 * Draws one room entry in the wedding lobby. For a null room, InitRoom shows only the plus
 * placeholder. Otherwise it shows the room number, the two names colored by sex, a lock mark, the
 * head count and whether the room has started. Clicking the entry asks the lobby window to create
 * a room when the entry is empty. For a filled entry, it asks the window to enter this room with
 * String.Empty as the second argument.
 */
using UnityEngine;
using Common;
using System;
using JallaRa;
using JallaRa.Network.Utility;
using ClientData;

namespace Modules.UI
{
    public class UI_Cell_MarryRoomInfo : MonoBehaviour
    {
        [SerializeField] GameObject emptyRoomObj;
        [SerializeField] GameObject roomInfoObj;
        [SerializeField] UILabel lblRoomNumb;
        [SerializeField] UILabel lblLeftName;
        [SerializeField] UILabel lblRightName;
        [SerializeField] UILabel lblPlayerNumb;   //房间人数
        [SerializeField] UILabel lblRoomState;   //房间状态
        [SerializeField] GameObject lockObj;

        GameObject obj;
        public GameObject cachedGameObject
        {
            get
            {
                if (obj == null)
                {
                    obj = this.gameObject;
                }
                return obj;
            }
        }

        UI_MarryLobbyWnd lobbyWnd;

        bool isEmpty;

        uint roomId;

        void Start()
        {
            UIEventListener.Get(cachedGameObject).onClick = OnClickBtnSelf;
        }
        public void InitRoom(RoomBriefInfo roomInfo, UI_MarryLobbyWnd wnd)
        {
            lobbyWnd = wnd;
            //空房间只显示加号
            isEmpty = (roomInfo == null);
            emptyRoomObj.SetActive(isEmpty);
            roomInfoObj.SetActive(!isEmpty);
            if (!isEmpty)
            {
                roomId = roomInfo.m_nRoomID;
                // D3 pads the number to three digits, so room 7 shows as 007.
                lblRoomNumb.text = roomId.ToString("D3");
                // Reads indices 0 and 1, so the name and sex lists need at least two entries each.
                lblLeftName.text = roomInfo.m_listPlayerName[0];
                lblLeftName.color = MarryCommonDef.GetLoversNameColor((ClientData.Sex_Type)roomInfo.m_listPlayerSex[0]);
                lblRightName.text = roomInfo.m_listPlayerName[1];
                lblRightName.color = MarryCommonDef.GetLoversNameColor((ClientData.Sex_Type)roomInfo.m_listPlayerSex[1]);
                lockObj.SetActive(roomInfo.m_bHasPassword);
                // Shows current players over capacity, for example 3/8.
                lblPlayerNumb.text = string.Format("{0}/{1}", roomInfo.m_nCurCount, roomInfo.m_nCapacity);
                if (roomInfo.m_bStart)
                {
                    lblRoomState.text = Localization.Get("进行中");
                }
                else
                {
                    lblRoomState.text = Localization.Get("准备中");
                }
            }
        }

        void OnClickBtnSelf(GameObject go)
        {
            // Does nothing until InitRoom has stored the lobby window.
            if (lobbyWnd != null)
            {
                if (isEmpty)
                {
                    lobbyWnd.CreateNewRoom();
                }
                else
                {
                    lobbyWnd.EnterRoom(roomId, String.Empty);
                }
            }
        }
    }
}
