/*
 * Shows a minimap of the courtyard. CreateWnd sets static fields (world size, correction margins,
 * map texture name) that must be in place before the window is shown, because OnShowWnd and
 * SwitchToMapPosition read them. On show, the current room state picks the outdoor or indoor map
 * layout, and a marker is created for each other player the scene lists for that area. Each marker
 * is bound to its room Player, or its ID is queued in list_playerLoading if the room has not
 * spawned that player yet. Update moves the local player marker, the camera direction marker and
 * every bound marker each frame, and drains the queue through AddPlayerToDic while isNeedLoad is
 * set. Messages add or remove markers as players come and go, toggle the panel, and close the
 * window.
 */
using System;
using ClientData;
using UnityEngine;
using System.Collections.Generic;
using NewPlayer;
using JallaRa;
using Common;
using Object = UnityEngine.Object;
using Room;
using Common.Messenger;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Courtyard_Map : UIWndBase
    {
        [SerializeField] GameObject m_ShowPanel;
        [SerializeField] GameObject btn_close;
        [SerializeField] UITextureEx map_main;
        [SerializeField] GameObject obj_self;
        [SerializeField] GameObject obj_camera_vision;
        [SerializeField] GameObject root_other_player;
        [SerializeField] GameObject obj_other_model;
        [SerializeField] GameObject InternalObj;
        /// <summary>
        /// Each lock object's name must be a room ID that parses as uint; OnShowWnd looks up the
        /// room's unlock level from it.
        /// </summary>
        [SerializeField] GameObject[] InternalRoomLock;


        private Vector3 obj_self_Vector3;
        private Vector3 cameraPos;
        /// <summary>
        /// IDs whose room Player has not been found yet; AddPlayerToDic retries them each frame
        /// while isNeedLoad is true.
        /// </summary>
        private List<uint> list_playerLoading = new List<uint>();
        /// <summary>
        /// Maps a player ID to its area value from CourtyardScenePlayer, for players listed at show
        /// time.
        /// </summary>
        private Dictionary<uint, byte> dic_otherPlayer = new Dictionary<uint, byte>();
        /// <summary>
        /// Maps a player ID to the room Player whose transform drives its marker. Update indexes
        /// dic_otherPlayerGameobject with every key here, so each key needs a marker there.
        /// </summary>
        private Dictionary<uint, Player> dic_otherPlayerPlayer = new Dictionary<uint, Player>();
        /// <summary>
        /// Maps a player ID to its marker created under root_other_player.
        /// </summary>
        private Dictionary<uint, GameObject> dic_otherPlayerGameobject = new Dictionary<uint, GameObject>();
        private Player player;
        Camera camera;

        bool isNeedLoad;
        /// <summary>
        /// Static so that CreateWnd can set these before any window instance exists.
        /// </summary>
        private static string str_map;
        private static int worldLength;
        private static int worldWidth;
        private static int correction_Length;
        private static int correction_Width;
        /// <summary>
        /// Map size in UI pixels after subtracting the correction margins. SwitchToMapPosition
        /// scales world offsets by mapWidth/worldWidth and mapLength/worldLength. For example, with
        /// m_Offset.x 198, worldWidth 400 and mapWidth 200, a player at world x 98 maps to (198 −
        /// 98) / 400 × 200 = 50 on the map's x axis. World z feeds the map's y axis the same way.
        /// </summary>
        private int mapLength;
        private int mapWidth;
        /// <summary>
        /// World position (x, z) that maps to the map origin; OnShowWnd sets it per layout.
        /// </summary>
        Vector2 m_Offset;
        /// <summary>
        /// Replaced by the room's remote player dictionary when a matching player is found on show;
        /// RefreshOtherPlayersInMap looks new players up in it.
        /// </summary>
        Dictionary<uint, RoomPlayer> dic_roomPlayer = new Dictionary<uint, RoomPlayer>();
        CourtyardExternalRoom externalRoom;
        CourtyardInternalRoom internalRoom;


        /// <summary>
        /// 设置窗口ID
        /// </summary>
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_courtyard_map;
        }

        /// <summary>
        /// Opening the map through this method sets the statics before OnShowWnd runs.
        /// </summary>
        public static void CreateWnd(int _worldLength, int _worldWidth, int _correction_Length, int _correction_Width, string _str_map)
        {
            worldLength = _worldLength;
            worldWidth = _worldWidth;
            correction_Length = _correction_Length;
            correction_Width = _correction_Width;
            str_map = _str_map;
            //参数依次为父窗口，子窗口，父窗口折叠后需要显示的窗口，不关水晶球，传递数据 本次打开的优先级为0
            UIManager.ShowUISync(UIFlag.ui_courtyard, UIFlag.ui_courtyard_map, UIFlag.none, false, null, UIFlag.none);
        }

        public void CloseWnd()
        {
            UIManager.HideUIWnd(UIFlag.ui_courtyard_map);
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(btn_close).onClick = OnClickClose;
            SafeArea.AddComponent(transform.Find("Panel_5/Widget"), ESafeArea.Left);
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            //添加or减少玩家监听
            Messenger<uint, bool>.AddListener("NotifyOtherPlayerChange", RefreshOtherPlayersInMap);
            // Both display-state messages drive the same handler, which only toggles m_ShowPanel.
            Messenger<bool>.AddListener("IsShowCourtyardUI", IsShowCourtyardUI);
            Messenger<bool>.AddListener("OnChangeUIDisplayState", IsShowCourtyardUI);
            // Lets other code close the map by message. Each listener added here is removed in
            // RemoveMessage with the same handler.
            Messenger.AddListener("str_CourtyardCloseMap", CloseWnd);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            //添加or减少玩家监听
            Messenger<uint, bool>.RemoveListener("NotifyOtherPlayerChange", RefreshOtherPlayersInMap);
            Messenger<bool>.RemoveListener("IsShowCourtyardUI", IsShowCourtyardUI);
            Messenger<bool>.RemoveListener("OnChangeUIDisplayState", IsShowCourtyardUI);
            Messenger.RemoveListener("str_CourtyardCloseMap", CloseWnd);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            //根据天气特效切换设置位置
            transform.localPosition = new Vector3(-515, 103, 0);
            //获取相机信息，玩家角色信息

            camera = Common.AppInterface.RoomModule.RoomCamera;
            // The texture name comes from the static str_map set by CreateWnd.
            map_main.SetMainTexture("Courtyard", str_map);
            //判断快速旅行界面开后是否需要隐藏房间层级，加载对应的地图文件
            switch (CSingleton<ClientCourtyard>.Singleton.selfState)
            {
                // Outdoor layout: the internal room overlay is hidden and the map is 224×224 with
                // origin offset (198, 3.5). Only scene players whose value is 0 are shown.
                case eCourtyardRoomState.SelfOutRoom:
                case eCourtyardRoomState.OtherOutRoom:
                    InternalObj.SetActive(false);
                    m_Offset = new Vector2(198, 3.5f);
                    map_main.width = 224;
                    map_main.height = 224;

                    foreach (var Player in CSingleton<ClientCourtyard>.Singleton.CourtyardScenePlayer)
                    {
                        // Skips the local player, who has a marker of its own in obj_self.
                        if (Player.Key != CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID && Player.Value == 0)
                        {
                            //初始化地图玩家对象
                            dic_otherPlayer[Player.Key] = Player.Value;
                            GameObject obj = NGUITools.AddChild(root_other_player, obj_other_model);
                            obj.SetActive(true);
                            dic_otherPlayerGameobject[Player.Key] = obj;
                            //获取房间内玩家实例
                            externalRoom = Common.AppInterface.RoomModule.GetRoom() as CourtyardExternalRoom;
                            dic_roomPlayer = externalRoom.GetDicRemotePlayers;
                            // A player the room has not spawned yet is queued for loading.
                            RoomPlayer roomPlayer;
                            if (dic_roomPlayer.TryGetValue(Player.Key, out roomPlayer))
                            {
                                dic_otherPlayerPlayer[Player.Key] = roomPlayer.player;
                            }
                            else
                            {
                                list_playerLoading.Add(Player.Key);
                                isNeedLoad = true;
                            }
                        }
                    }
                    break;
                // Indoor layout: room locks are updated, the close button moves, and the map is
                // 260×139 with offset (205, 2.5). Only scene players whose value is 1 are shown.
                case eCourtyardRoomState.SelfInRoom:
                case eCourtyardRoomState.OtherInRoom:
                    InternalObj.SetActive(true);
                    byte homelevel = CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_nLevel;
                    for (int i = 0, length = InternalRoomLock.Length; i < length; i++)
                    {
                        uint id = uint.Parse(InternalRoomLock[i].name);
                        // A lock is hidden once the home level reaches that room's unlock level.
                        // For example, home level 3 against unlock level 5 keeps the lock visible,
                        // while level 5 hides it.
                        if (homelevel >= Config_t_home_room.Singleton.GetRoom(id).f_HomeLevelOfUnlock)
                        {
                            InternalRoomLock[i].SetActive(false);
                        }
                        else
                        {
                            InternalRoomLock[i].SetActive(true);
                        }
                    }
                    btn_close.transform.localPosition = new Vector3(136, 98, 0);
                    m_Offset = new Vector2(205, 2.5f);
                    map_main.width = 260;
                    map_main.height = 139;

                    foreach (var Player in CSingleton<ClientCourtyard>.Singleton.CourtyardScenePlayer)
                    {
                        if (Player.Key != CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID && Player.Value == 1)
                        {
                            //初始化地图玩家对象
                            dic_otherPlayer[Player.Key] = Player.Value;
                            GameObject obj = NGUITools.AddChild(root_other_player, obj_other_model);
                            obj.SetActive(true);
                            dic_otherPlayerGameobject[Player.Key] = obj;
                            //获取房间内玩家实例
                            internalRoom = Common.AppInterface.RoomModule.GetRoom() as CourtyardInternalRoom;
                            dic_roomPlayer = internalRoom.GetDicRemotePlayers;
                            RoomPlayer roomPlayer;
                            if (dic_roomPlayer.TryGetValue(Player.Key, out roomPlayer))
                            {
                                dic_otherPlayerPlayer[Player.Key] = roomPlayer.player;
                            }
                            else
                            {
                                list_playerLoading.Add(Player.Key);
                                isNeedLoad = true;
                            }
                        }
                    }
                    break;
                // In this state no layout is set, so the map size and m_Offset keep their previous
                // values.
                case eCourtyardRoomState.none:
                default:
                    break;
            }
            // Computed after the switch because it depends on the size the layout just set. For
            // example, width 224 with correction_Width 24 gives mapWidth 200.
            mapWidth = map_main.width - correction_Width;
            mapLength = map_main.height - correction_Length;

            // The local player is read from whichever room is current, and Update keeps using this
            // reference.
            player = Common.AppInterface.RoomModule.GetRoom().LocalPlayer.player;
            obj_self.transform.localPosition = SwitchToMapPosition(player.transform.position);
            obj_self_Vector3 = obj_self.transform.localPosition;
            // The camera direction marker always sits on the local player marker; only its
            // rotation differs.
            obj_camera_vision.transform.localPosition = obj_self.transform.localPosition;

            // Only players already bound to a room Player are placed here. Queued ones keep their
            // marker's initial position until Update binds them.
            if (dic_otherPlayer.Count != 0)
            {
                foreach (var playerInfo in dic_otherPlayerPlayer)
                {
                    dic_otherPlayerGameobject[playerInfo.Key].transform.localPosition = SwitchToMapPosition(playerInfo.Value.transform.position);
                }
            }

        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Destroys the marker objects; the window itself is destroyed once hidden, so a later
            // show starts with empty dictionaries.
            foreach (Transform item in this.root_other_player.transform)
            {
                Destroy(item.gameObject);
            }
        }

        void OnClickClose(GameObject go)
        {
            CloseWnd();
        }


        #region 几何变化部分

        /// <summary>
        /// 刷新2D地图上玩家
        /// </summary>
        /// <param name="id"></param>
        /// <param name="isEnter"></param>
        public void RefreshOtherPlayersInMap(uint id, bool isEnter)
        {
            // Acts as a toggle on id. If a marker for id already exists, it is destroyed and the
            // method returns. Otherwise a new marker is placed at the area's configured scene
            // coordinates and follows the player once bound.
            Vector3 playerPos;
            switch (CSingleton<ClientCourtyard>.Singleton.selfState)
            {
                case eCourtyardRoomState.SelfOutRoom:
                case eCourtyardRoomState.OtherOutRoom:
                    Vector3 point = Vector3.zero;
                    // The configured coordinates are parsed into point and converted from
                    // room-local to world space before being mapped.
                    GameHelper.Parse3DPos(Config_t_scene.Singleton.GetSceneByType(SceneType.CourtyardExternal).f_Coordinates, ref point);
                    playerPos = Common.AppInterface.RoomModule.GetRoom().RoomRoot.TransformPoint(point);
                    break;
                case eCourtyardRoomState.SelfInRoom:
                case eCourtyardRoomState.OtherInRoom:
                    Vector3 point2 = Vector3.zero;
                    GameHelper.Parse3DPos(Config_t_scene.Singleton.GetSceneByType(SceneType.CourtyardInternal).f_Coordinates, ref point2);
                    playerPos = Common.AppInterface.RoomModule.GetRoom().RoomRoot.TransformPoint(point2);
                    break;
                default:
                    // Outside either area the new marker is placed from world (-999, -999).
                    playerPos = new Vector3(-999, -999);
                    break;
            }
            // The binding toggles too: a bound id is unbound, a known room player is bound, and an
            // unknown id is queued for AddPlayerToDic.
            if (dic_otherPlayerPlayer.ContainsKey(id))
            {
                dic_otherPlayerPlayer.Remove(id);
            }
            else if (dic_roomPlayer.ContainsKey(id))
            {
                dic_otherPlayerPlayer[id] = dic_roomPlayer[id].player;
            }
            else
            {
                list_playerLoading.Add(id);
                isNeedLoad = true;
            }
            if (dic_otherPlayerGameobject.ContainsKey(id))
            {
                Destroy(dic_otherPlayerGameobject[id]);
                dic_otherPlayerGameobject.Remove(id);
                return;
            }
            // Reached only when no marker existed for id.
            GameObject obj = NGUITools.AddChild(root_other_player, obj_other_model);
            dic_otherPlayerGameobject[id] = obj;
            obj.transform.localPosition = SwitchToMapPosition(playerPos);
            obj.SetActive(true);
        }

        void IsShowCourtyardUI(bool show)
        {
            m_ShowPanel.SetActive(show);
        }

        /// <summary>
        /// Retries each queued id against the current room's players, binding and dequeuing those
        /// it finds. Iterating from the end keeps RemoveAt from shifting entries not yet visited.
        /// When the queue is non-empty the method returns without clearing isNeedLoad, so the flag
        /// is cleared only by a later call that finds the queue empty, one frame after the last id
        /// is bound.
        /// </summary>
        void AddPlayerToDic()
        {
            if (list_playerLoading.Count > 0)
            {
                for (int i = list_playerLoading.Count - 1; i >= 0; i--)
                {
                    switch (CSingleton<ClientCourtyard>.Singleton.selfState)
                    {
                        case eCourtyardRoomState.SelfOutRoom:
                        case eCourtyardRoomState.OtherOutRoom:
                            externalRoom = Common.AppInterface.RoomModule.GetRoom() as CourtyardExternalRoom;
                            {
                                // GetRoomPlayer is called twice per found id; a null result leaves
                                // the id queued for the next frame.
                                if (externalRoom.GetRoomPlayer(list_playerLoading[i]) != null)
                                {
                                    dic_otherPlayerPlayer[list_playerLoading[i]] = externalRoom.GetRoomPlayer(list_playerLoading[i]).player;
                                    list_playerLoading.RemoveAt(i);
                                    continue;
                                }
                            }
                            break;
                        case eCourtyardRoomState.SelfInRoom:
                        case eCourtyardRoomState.OtherInRoom:
                            internalRoom = Common.AppInterface.RoomModule.GetRoom() as CourtyardInternalRoom;
                            {
                                if (internalRoom.GetRoomPlayer(list_playerLoading[i]) != null)
                                {
                                    dic_otherPlayerPlayer[list_playerLoading[i]] = internalRoom.GetRoomPlayer(list_playerLoading[i]).player;
                                    list_playerLoading.RemoveAt(i);
                                }
                            }
                            break;
                        // In any other state, queued ids simply stay queued.
                        default: break;
                    }
                }
                return;
            }
            isNeedLoad = false;
        }

        /// <summary>
        /// 切换地图坐标
        /// </summary>
        /// <param name="originVect"></param>
        /// <returns></returns>
        Vector3 SwitchToMapPosition(Vector3 originVect)
        {
            //修改X为负的原因是地图和场景是颠倒的，Y为负是因为原点为充满屏幕的右上角
            return new Vector3((m_Offset.x - originVect.x) / worldWidth * mapWidth, (m_Offset.y - originVect.z) / worldLength * mapLength, 0);
        }
        #endregion

        private void Update()
        {
            cameraPos = camera.transform.localEulerAngles;
            // Map rotation comes from camera yaw: yaw 90 gives z = 90 and yaw 0 gives 180. The
            // self marker instead uses minus the player's yaw.
            obj_camera_vision.transform.localEulerAngles = new Vector3(0, 0, -cameraPos.y + 180);
            obj_self.transform.localPosition = SwitchToMapPosition(player.transform.position);
            obj_self.transform.localEulerAngles = new Vector3(0, 0, -player.transform.rotation.eulerAngles.y);
            obj_camera_vision.transform.localPosition = obj_self.transform.localPosition;

            // Also sets each bound marker's rotation to minus its player's yaw.
            foreach (var playerInfo in dic_otherPlayerPlayer)
            {
                dic_otherPlayerGameobject[playerInfo.Key].transform.localPosition = SwitchToMapPosition(playerInfo.Value.transform.position);
                dic_otherPlayerGameobject[playerInfo.Key].transform.localEulerAngles = new Vector3(0, 0, -playerInfo.Value.transform.rotation.eulerAngles.y);
            }
            // Queued players are bound after the markers move, so a newly bound player's marker
            // starts moving on the next frame.
            if (isNeedLoad)
            {
                AddPlayerToDic();
            }
        }
    }
}
