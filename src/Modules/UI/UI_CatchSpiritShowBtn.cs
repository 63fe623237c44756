/*
 * Shows a catch button with the nearest spirit's head when the local player is within 3 units of a
 * spirit in the spirit city room, and starts the catch flow when it is clicked. Update runs
 * CalSpiritBtn about every 0.3 seconds. CalSpiritBtn picks the nearest spirit into curChooseSpirit
 * and reloads the head texture only when that pick changes, which it tracks through
 * lastChooseSpirit. The "ShowWorldChatShowState" message toggles the whole root; its listener is
 * added in Awake and removed in OnDestroy. A click passes the picked spirit to onClick, which
 * checks that its refresh point still exists before it stops the player's path and shows the
 * spirit UI.
 */
using System.Collections.Generic;
using Common.Messenger;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_CatchSpiritShowBtn : MonoBehaviour {

        [SerializeField]
        UITextureEx m_Tex_Head;
        [SerializeField]
        GameObject m_Obj_Root;
        [SerializeField]
        UISprite m_Sprite_CatchBtn;

        private Room.SpiritCityRoom room;
        /// <summary>
        /// Collects frame time so the nearest-spirit search runs about every 0.3 seconds instead of
        /// every frame.
        /// </summary>
        private float timer = 0.0f;

        List<Room.RoomSpirit> roomSpirits = new List<Room.RoomSpirit>();
        /// <summary>
        /// Compared by reference with curChooseSpirit, so the head texture is only reloaded when
        /// the nearest spirit changes.
        /// </summary>
        private Room.RoomSpirit lastChooseSpirit = null;      //上一次的目标精灵
        private Room.RoomSpirit curChooseSpirit = null;      //选中的精灵对象
        /// <summary>
        /// Reset to 100 before each search, so spirits 100 or more units away are never picked;
        /// after the loop it holds the nearest distance found.
        /// </summary>
        private float minDis = 100.0f;                    //最近距离

        private void Awake()
        {
            Messenger<bool>.AddListener("ShowWorldChatShowState", SetShowState);
            UIEventListener.Get(m_Tex_Head.cachedGameObject).onClick = OnClickBtn;
            // Cached once; the cast with as yields null when the current room is of another type.
            room = Common.AppInterface.RoomModule.GetRoom() as Room.SpiritCityRoom;
        }

        public void SetShowState(bool open)
        {
            m_Obj_Root.SetActive(open);
        }

        private void Update()
        {
            timer += Time.deltaTime;
            // The timer is set back to 0 rather than reduced by 0.3, so time past the threshold is
            // dropped; at 60 fps the search runs about every 19 frames.
            if (timer > 0.3f)
            {
                CalSpiritBtn();
                timer = 0.0f;
            }
        }

        private void CalSpiritBtn()
        {
            roomSpirits = room.GetRoomSpiritList();
            // A null list leaves the button exactly as it was.
            if (roomSpirits == null) return;
            // In the guide room the head button is hidden and no search is done.
            if (CheckBtnShowState() == false)
            {
                m_Tex_Head.cachedGameObject.SetActive(false);
                return;
            }
            // curChooseSpirit is not cleared here, so it keeps the earlier pick when no spirit is
            // nearer than 100.
            minDis = 100.0f;
            for (int i = 0; i < roomSpirits.Count; ++i)
            {
                // Straight-line distance in world space; a spirit at (3,0,4) with the player at
                // the origin gives 5, which beats 100 but fails the under-3 test below.
                float dis = (roomSpirits[i].SpiritObject.transform.position - room.LocalPlayer.player.transform.position).magnitude;
                if (dis < minDis)
                {
                    curChooseSpirit = roomSpirits[i];
                    minDis = dis;
                }         

            }
            // Only a spirit closer than 3 units shows the button; the sprite name follows the
            // room's day flag.
            if (minDis < 3)
            {
                m_Tex_Head.cachedGameObject.SetActive(true);
                if (room.isDay)
                {
                    m_Sprite_CatchBtn.spriteName = "btn_spiritcatch";
                }
                else
                {
                    m_Sprite_CatchBtn.spriteName = "btn_spiritcatch_y";
                }
                // The head texture is loaded only for a newly picked spirit, and the pick is then
                // remembered.
                if (lastChooseSpirit != curChooseSpirit)
                {
                    string spiritHead = CSingleton<ClientData.ClientSpirit>.Singleton.GetSpiritHeadName(curChooseSpirit.SpiritID);
                    m_Tex_Head.SetMainTexture("SpiritCatchBtn", spiritHead);
                    lastChooseSpirit = curChooseSpirit;
                }
            }
            else
            {
                m_Tex_Head.cachedGameObject.SetActive(false);
            }
            
        }

        /// <summary>
        /// Queries the room module again instead of using the cached room, so the check reflects
        /// the room current at call time.
        /// </summary>
        private bool CheckBtnShowState()
        {
            var room = Common.AppInterface.RoomModule.GetRoom();
            if (room is Room.SpiritCityGuideRoom) return false;
            
            return true;
        }

        private void OnDestroy()
        {
            Messenger<bool>.RemoveListener("ShowWorldChatShowState", SetShowState);
        }

        void OnClickBtn(GameObject go)
        {
            if (curChooseSpirit != null)
            {
                onClick(curChooseSpirit.area, curChooseSpirit.Point, curChooseSpirit.SpiritID);
            }
        }

        public void onClick(byte area,ushort point,uint id)
        {
            // The lookup uses curChooseSpirit's area and point, not the parameters; the parameters
            // only feed the removal broadcast below.
            ClientData.ClientSpiritRefreshPoint sprite = CSingleton<ClientData.ClientSpirit>.Singleton.GetSpiritPointData(curChooseSpirit.area, curChooseSpirit.Point);
            // With no refresh point data, a tip is shown and "OnRemoveSpriteCityPoint" is
            // broadcast with the area and point as ints, and nothing else happens.
            if (sprite == null)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("精灵不存在"));
                Messenger<int, int>.Broadcast("OnRemoveSpriteCityPoint", area, point);
                return;
            }
            // ResetPath is only called while the navigation agent is enabled, which clears the
            // player's current path before the UI opens.
            if (room.LocalPlayer.agent.enabled)
            {
                room.LocalPlayer.agent.ResetPath();
            }
            // The window data is taken from the refresh point record, with its catch type passed
            // as gameModel.
            ClientData.SpiritGameExData exData = new ClientData.SpiritGameExData();
            exData.area = sprite.area;
            exData.spiritID = sprite.SpiritID;
            exData.gameModel = sprite.CatchType;
            exData.spiritPoint = sprite.Point;

            UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_game_help, UIFlag.ui_spirit, false, exData);
        }
    }
}
