/*
 * Builds a dance-ball waiting room on top of RoomBase. The stage step reports completion at once.
 * The character step refills the shared current-room info from the dance-ball team roster. UI
 * loading runs as a coroutine that shows two panels before it signals completion. The isInRoom
 * flag is set after the roster is entered and cleared on dispose, while CheckIsInRoom reports true
 * regardless.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ClientData;
using Modules.UI;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Room
{
    /// <summary>
    /// 舞会等待房间
    /// </summary>
    public class DanceBallWaitRoom : RoomBase
    {
        /// <summary>
        /// The parameterless constructor fixes the model to DanceBallWaitRoom, and the overload
        /// lets a caller pass another model.
        /// </summary>
        public DanceBallWaitRoom() : base(eRoomModel.DanceBallWaitRoom)
        {
        }
        
        public DanceBallWaitRoom(eRoomModel model) : base(model)
        {
        }

        public override void Start(RoomParam param)
        {
            base.Start(param);
        }

        public override void Update()
        {
            base.Update();
        }

        #region Loading

        protected override void LoadStage()
        {
            // No stage asset is loaded, so completion is reported straight away.
            base.LoadStageComplete();
        }

        protected override void LoadCharacter()
        {
            var roomInfo = CSingleton<ClientRoom>.Singleton.CurrRoomInfo;
            // The shared room info object is reused, so QuitRoom runs on it before this room's
            // type and players are written.
            roomInfo.QuitRoom();
            roomInfo.roomType = CreateRoomType.DanceBall;
            var playerList = CSingleton<ClientDanceBall>.Singleton.m_team.m_mapPlayer;
            var meRoleID = CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID;
            foreach (var pair in playerList)
            {
                var roomPlayerData = new RoomPlayerData();
                roomPlayerData.roleId = pair.Value.m_playerInfo.m_nRoleID;
                roomPlayerData.roleName = pair.Value.m_playerInfo.m_strName;
                roomPlayerData.modelIndex = pair.Value.m_nModelID;
                roomPlayerData.sextype = (Sex_Type) pair.Value.m_playerInfo.m_nSex;
                // equipIdList takes the clothes map's keys, while equipDiscolors holds that same
                // map.
                roomPlayerData.equipIdList = pair.Value.m_mapClothes.Keys.ToList();
                roomPlayerData.equipDiscolors = pair.Value.m_mapClothes;
                // The leader gets position 0 and every other member gets 1, so several non-leaders
                // would share position 1.
                roomPlayerData.rolePos = pair.Value.m_bLeader ? 0 : 1;
                roomPlayerData.roleRoomType = RoleRoomType.Dancer;
                roomPlayerData.nameColorChange = pair.Value.m_playerInfo.m_nNameColor;
                // The local player's entry, matched by role ID, is also stored as meInfo.
                if (pair.Value.m_playerInfo.m_nRoleID == meRoleID)
                {
                    CSingleton<ClientRoom>.Singleton.CurrRoomInfo.meInfo = roomPlayerData;
                }

                roomInfo.EnterPlayer(roomPlayerData);
            }

            CSingleton<ClientRoom>.Singleton.CurrRoomInfo.isInRoom = true;
            IsLoadCharacterComplete = true;
        }

        protected override void InitCharacterRoomStatus()
        {
        }

        protected override bool CheckIsInRoom()
        {
            // This returns true whatever isInRoom holds.
            return true;
        }

        #endregion

        #region Dispose

        public override void Dispose()
        {
            // isInRoom is cleared before base disposal runs.
            CSingleton<ClientRoom>.Singleton.CurrRoomInfo.isInRoom = false;
            base.Dispose();
        }

        protected override void LoadOther()
        {
            base.LoadOther();
        }

        protected override void LoadOtherComplete()
        {
            base.LoadOtherComplete();
        }
        #endregion

        #region UI

        protected override void LoadUI()
        {
            GameDefine.Mono.StartCoroutine(AsyncLoadUI());
        }

        /// <summary>
        /// The enumerator is stepped by hand, yielding one frame per step, and LoadUIComplete is
        /// called only after it is exhausted.
        /// </summary>
        private IEnumerator AsyncLoadUI()
        {
            var itor2 = UIManager.ShowUIAsync(UIFlag.ui_dance_ball, UIFlag.ui_dance_ball_waitroom);
            while (itor2.MoveNext())
            {
                yield return null;
            }
            LoadUIComplete();
        }



        #endregion

        protected override void BeginEnterRoom()
        {
            base.BeginEnterRoom();
        }
    }
}
