/*
 * Shows the 3D world map. It loads a prefab chosen by time of day, builds a list of clickable
 * buildings from the children of City/Buildings, and scrolls the City transform along x within
 * limits that depend on the screen. Horizontal movement comes from three sources, and all of them
 * end in SetMapPos: the start position set in Awake, a drag speed set by DragMap and decayed each
 * Update, and a centering move started by MoveBuildingToCenter and stepped in Update. A click is
 * matched by raycast to a building collider and may play that building's animation first.
 * OpenBuilding then checks the unlock state and opens the matching window or room. After map
 * moves, UI_WorldMapWnd is given the camera and the building list so it can refresh.
 */
using System.Collections.Generic;
using Common;
using UIAnimation.Actions;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class WorldMapView : MonoBehaviour
    {
        public enum BuildingType
        {
            Church = 0,
            DanceRegiment,
            DanceHall,
            Arena,
            Mall,
            HallofFame,
            WishingWell,
            Planetarium,
            ElvenTown,
            ImagingCenter,
            Theatre,
            Socity,
            Idol,
            BabyHouse,
            Plane,
            Courtyard,
            DreamIsLand,//夏日梦岛
        }

        public const string AssetName = "WorldMap2_2";
		public const string AssetName2 = "WorldMap2";

        public class Building
        {
            public BuildingType Type;
            public ActionRunner Obj;
            public BoxCollider Collider;

            /// <summary>
            /// Returns null after logging an error when the child transform is missing, so callers
            /// must skip null results.
            /// </summary>
            public static Building TryGetBuilding(Transform root, BuildingType type)
            {
                var transName = GetTransName(type);
                var trans = root.Find(transName);

                if (!trans)
                {
                    Debug.LogError(string.Format("Building not found, type: {0}, transform name: {1}", type, transName));
                    return null;
                }

                return new Building(trans, type);
            }

            private static string GetTransName(BuildingType type)
            {
                // Most types use their enum name as the child transform name. DanceRegiment is
                // looked up as "Home", and Idol is looked up as "DanceRegiment".
                switch (type)
                {
                    case BuildingType.DanceRegiment:
                        return "Home";
                    case BuildingType.Idol:
                        return "DanceRegiment";
                    default:
                        return type.ToString();
                }
            }

            public Building(Transform trans, BuildingType type)
            {
                Type = type;
                Obj = trans.GetComponent<ActionRunner>();
                // Each building transform must have an ActionRunner component and a child named
                // "Collider" with a BoxCollider. Clicks are matched against this collider by
                // reference.
                Collider = trans.Find("Collider").GetComponent<BoxCollider>();
                Obj.gameObject.SetActive(true);
            }
        }

        public Camera Camera => m_camera;

        private ModelAssetItem m_asset;

        private Vector3 m_mapSrcPos;
        private UI_WorldMapWnd m_window;
        /// <summary>
        /// Base horizontal limits for the City local x position. Despite its name, BoundY holds the
        /// right (upper) x limit. Both are narrowed per screen in Bound.
        /// </summary>
        public static float BoundX = -60f;
        public static float BoundY = 45f;

        /// <summary>
        /// DragSpeed scales the value passed to DragMap. DragLag is the fraction of drag speed
        /// removed each frame by the Lerp in Update.
        /// </summary>
        public static float DragSpeed = 1f;
        public static float DragLag = 0.09f;

        /// <summary>
        /// The building being scrolled toward the camera, and the callback to run when that stops.
        /// Update clears the target once the move finishes.
        /// </summary>
        private Building m_buildingMovingCenter;
        private System.Action m_onBuildingMovedCenter;
        /// <summary>
        /// Step size used while centering. The speed-and-delay overload of MoveBuildingToCenter
        /// overwrites it, and the new value stays in effect for later moves.
        /// </summary>
        float moveSpeed = 10f;

        private float m_dragSpeed;
        private Building m_animPlayingBuilding;
        private Camera m_camera;
        private Vector2 m_bound;
        //主城(包括桌子，建筑)
        private Transform m_mainCity;

        private List<Building> m_buildings;
        private float previewDelayTime;

        public Building GetBuilding(BuildingType type)
        {
            return m_buildings.Find(x => x.Type == type);
        }

        private UI_WorldMapWnd Window
        {
            get
            {
                // The window is looked up lazily and cached. While none exists, every access
                // repeats the lookup and returns null.
                if (!m_window)
                    m_window = UIManager.GetUIWnd(UIFlag.ui_world_map) as UI_WorldMapWnd;
                return m_window;
            }
        }

        public bool Show
        {
            get { return gameObject.activeSelf; }
            set
            {
                gameObject.SetActive(value);
                if (Window)
                    Window.SetActiveByRoot(value);
            }
        }

        private Vector2 Bound
        {
            get
            {
                var left = BoundX;
                var right = BoundY;
                // The range narrows on screens wider than 16:9 and widens on narrower ones. At
                // 16:9, wid is 0 and the range is (-60, 45). At a 2:1 aspect, (2 / 1.778 - 1) * 65
                // is about 8.1, giving roughly (-51.9, 36.9).
                var wid = ((float)Screen.width / Screen.height / (16f / 9) - 1) * 65;
                left += wid; //左边减少一据
                right -= wid; //右边减少
                return new Vector2(left, right);
            }
        }

        public static void Create(System.Action<WorldMapView> onCreated)
        {
            // Picks the day or night map prefab from the player's daytime state. The instance is
            // then named after AssetName2 whichever asset was loaded.
            ModelAssetItem asset = new ModelAssetItem(ModelAssetHelp.SubFolder_Stage, CSingleton<ClientData.ClientPlayer>.Singleton.IsItDaytime()?AssetName:AssetName2);
            asset.Load(delegate
            {
                GameObject inst = Object.Instantiate(asset.Prefab,new Vector3(-300,200,0),Quaternion.identity) as GameObject;
				inst.transform.localScale = Vector3.one;
                var sb = Help.StringBuilderCache.Acquire();
                sb.Append(AssetName2).Append("(Clone)");
                inst.transform.name = sb.ToString();
                // AddComponent runs Awake on the new component at once, so the map is built before
                // m_asset is assigned and onCreated is called.
                WorldMapView world = inst.AddComponent<WorldMapView>();
                world.m_asset = asset;
                if (onCreated != null)
                    onCreated(world);
            });
        }

        //剧情屏蔽宿舍建筑
        void HideCourtyardBuilding()
        {
            if (transform.Find("City/Buildings/Courtyard"))
                transform.Find("City/Buildings/Courtyard").gameObject.SetActive(false);

            // InitBuildings adds each type at most once, so removing the first Courtyard entry is
            // enough. Clicks on its collider then match no building.
            for (int i = 0; i < m_buildings.Count; i++)
            {
                if (m_buildings[i].Type == BuildingType.Courtyard)
                {
                    m_buildings.RemoveAt(i);
                    break;
                }

            }

        }

        public void Destroy()
        {
            Object.Destroy(gameObject);
        }

        private void OnDestroy()
        {
            // Releases the loaded prefab asset and removes the companion window along with the
            // map.
            m_asset.Destroy();
            if (Window)
                UI_WorldMapWnd.Destroy();
        }

        void InitBuildings()
        {
            var type = typeof(BuildingType);
            // Tries every enum value. Types without a matching child transform are logged and left
            // out, so m_buildings can hold fewer entries than the enum.
            var values = System.Enum.GetValues(type);
            m_buildings = new List<Building>();
            var root = transform.Find("City/Buildings");
            for (var i = 0; i < values.Length; i++)
            {
                var value = (BuildingType)values.GetValue(i);
                var building = Building.TryGetBuilding(root, value);
                if (building != null)
                    m_buildings.Add(building);
            }


            Building building1= m_buildings.Find(s => s.Type == BuildingType.DreamIsLand);
            if (building1 != null)
                building1.Obj.transform.Find("Tween/Plane").gameObject.SetActive(true);
           

        }

        void Awake()
        {
            m_mainCity = transform.Find("City");
            m_camera = transform.Find("Camera").GetComponent<Camera>();
            InitBuildings();
            // The bound is computed once here, so later changes to screen size or BoundX/BoundY do
            // not affect this instance.
            m_bound = Bound;
            m_mapSrcPos = m_mainCity.localPosition;
            //相机上移35，向后退56
            m_camera.transform.localPosition = new Vector3(0, 35, -56);
            m_camera.depth = 0;
            // Starts the map at the right x limit.
            SetMapPos(m_bound.y);
            if (!Window)
                UI_WorldMapWnd.Create();
            // A nonzero connection time is reported once as an analytics event when a player is
            // present. It is then reset to 0 so the next Awake does not send it again.
            if(JallaRa.Network.TCPConnect.connetTime!=0)
            {
                ClientData.RoleInfoData player = CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo;
                if (player!=null)
                Analysis.AnalysisManager.FireBaseServerEvent(Analysis.AnalysisEventType.SERVER_TIME, player.RoleID.ToString(), JallaRa.Network.TCPConnect.connetTime.ToString());
                JallaRa.Network.TCPConnect.connetTime = 0;
            }
            // A small nonzero speed makes the first Update frames refresh the window. At 0.01 it
            // is not below the cutoff, so it decays to 0.0091 and nudges the map. On the next
            // frame it falls under the cutoff and becomes 0.
            m_dragSpeed = 0.01f;

        }

        void Update()
        {
            // While a drag is still coasting, the window overlay is refreshed every frame.
            if (Window && m_dragSpeed != 0)
                Window.Reset(m_camera, m_buildings);

            if (m_buildingMovingCenter != null)
            {
                float offsetX;
                // The && skips moving when the building is already within 10 units of the camera.
                // A building to the right (offsetX > 0) steps the map by -moveSpeed. The move also
                // ends when SetMapPos reports the map reached a bound, and the callback runs in
                // every case.
                var moveResult = !BuildingInCenter(m_buildingMovingCenter, out offsetX) && MoveMapBy(offsetX > 0 ? -moveSpeed : moveSpeed);
                if (!moveResult)
                {
                    m_buildingMovingCenter = null;
                    if (m_onBuildingMovedCenter != null)
                        m_onBuildingMovedCenter();
                }
            }

            if (m_dragSpeed != 0)
            {
                // Each frame the speed is multiplied by 1 - DragLag (0.91 by default) and applied
                // as a move, so the drag coasts to a stop. It snaps to 0 once its size falls under
                // 0.01.
                if (Mathf.Abs(m_dragSpeed) < 0.01f)
                {
                    m_dragSpeed = 0;
                }
                else
                {
                    m_dragSpeed = Mathf.Lerp(m_dragSpeed, 0, DragLag);
                    MoveMapBy(m_dragSpeed);
                }
            }
        }
        
        public void ClickMap()
        {
            RaycastHit hit;
            var ray = m_camera.ScreenPointToRay(Input.mousePosition);
            // The ray reaches as far as the camera's far clip plane and only hits layers in the
            // given mask. A miss does nothing.
            if (Physics.Raycast(ray, out hit, m_camera.farClipPlane, 2048))
            {
                ClickMap(hit.collider);
            }
        }

        public void ClickMap(Collider buildingCollider)
        {
            if (!buildingCollider)
            {
                Debug.LogError("!buildingCollider");
                return;
            }

            // Colliders that belong to no building in m_buildings return silently, without the
            // click sound.
            var building = GetBuildingByCollider(buildingCollider);

            if (building == null)
            {
                return;
            }

            if (building.Obj)
            {
                // Any earlier building's finish handler is detached first. Only the building
                // clicked last will then open when its animation ends.
                foreach (var item in m_buildings)
                {
                    var obj = item.Obj;
                    if (!obj)
                        continue;
                    obj.OnFinishedAllActionsEvent -= OnBuildingAnimFinished;
                }
                m_animPlayingBuilding = building;
                building.Obj.OnFinishedAllActionsEvent += OnBuildingAnimFinished;
                // Stop before Run restarts the click animation even if it is already playing.
                building.Obj.Stop();
                building.Obj.Run();

                // The empty mask blocks further input until OnBuildingAnimFinished removes it.
                UIMessageMgr.ShowMsgEmptyMask(true);
            }
            else
            {
                OpenBuilding(building.Type);
            }

            //房间特效音
            AudioManager.PlayAudio("click", eAudioChannel.Sound_UI);
        }

        void OnBuildingAnimFinished()
        {
            // The mask is removed first so the opened window can receive input. The handler is
            // detached after opening, so each click opens the building only once.
            UIMessageMgr.ShowMsgEmptyMask(false);
            if (m_animPlayingBuilding != null)
            {
                OpenBuilding(m_animPlayingBuilding.Type);
                m_animPlayingBuilding.Obj.OnFinishedAllActionsEvent -= OnBuildingAnimFinished;
                m_animPlayingBuilding = null;
            }
        }

        private Building GetBuildingByCollider(Collider collider)
        {
            Building building = null;
            for (int i = 0; i < m_buildings.Count; i++)
            {
                var item = m_buildings[i];
                // Matching is by reference against each building's own BoxCollider. Null is
                // returned when nothing matches.
                if (collider == item.Collider)
                {
                    building = item;
                    break;
                }
            }
            return building;
        }

        /// <summary>
        /// Static, so other screens can open a building without a map instance. hideFlag is passed
        /// to the window calls that accept it. Every enum value has its own case, so the default
        /// tip appears only for integers cast outside the enum.
        /// </summary>
        public static void OpenBuilding(BuildingType type, UIFlag hideFlag = UIFlag.none)
        {
            //检查相关功能的入口是否开启
            eFuncOpenKey key;
            // A locked function shows its lock tip and stops before any statistic is sent.
            if(BuildingUnlocked(type,out key) == false)
            {
                FuncOpenManager.Singleton.PopLockTips(key);
                return;
            }

            switch (type)
            {
                case BuildingType.Church:
                    {
                        //教堂
                        //点击教堂UI打点
                        CSingleton<WebQueue>.Singleton.Add("5000", WebQueue.SendType.Statistic);
                        UIManager.ShowUISync(UIFlag.ui_church, UIFlag.ui_church_map, UIFlag.ui_world, false, null, hideFlag);
                        break;
                    }
                case BuildingType.DanceRegiment:
                    {
                        //舞团
                        CSingleton<WebQueue>.Singleton.Add("3000", WebQueue.SendType.Statistic);
                        // Members of a dance group go straight into the group's room. Other
                        // players get the group list window.
                        if (CSingleton<ClientData.ClientDanceRegiment>.Singleton.IsJoinDanceGroup)
                        {
                            Room.RoomParam param = new Room.RoomParam();
                            param.m_StageID = 60001;
                            param.m_StageName = ClientData.ClientDanceRegiment.DanceGroupStageName;
                            AppInterface.RoomModule.EnterRoom(Room.eRoomModel.DanceGroup, param);
                        }
                        else
                        {
                            UIManager.ShowUISync(UIFlag.ui_dance_regiment, UIFlag.ui_dance_regiment_list, UIFlag.none, false, null, hideFlag);
                        }

                        break;
                    }
                case BuildingType.DanceHall:
                    {
                        //舞厅
                        CSingleton<WebQueue>.Singleton.Add("4000", WebQueue.SendType.Statistic);
                        UI_SelectRoomWnd.RoomExtendData data = null;
                        UIManager.ShowUISync(UIFlag.ui_select_room, UIFlag.ui_world, data, hideFlag);
                        break;
                    }
                case BuildingType.Mall:
                    {
                        //商城: 2-2-2
                        CSingleton<WebQueue>.Singleton.Add("7000", WebQueue.SendType.Statistic);
                        UIManager.ShowUISync(UIFlag.ui_bag, UIFlag.ui_mall, UIFlag.ui_world, false, null, hideFlag);
                        break;
                    }
                case BuildingType.HallofFame:
                    {
                        //名人堂/声望榜
                        CSingleton<WebQueue>.Singleton.Add("8000", WebQueue.SendType.Statistic);
                        UIManager.ShowUISync(UIFlag.ui_rank, UIFlag.ui_world, null, hideFlag);
                        break;
                    }
                case BuildingType.WishingWell:
                    {
                        //许愿池
                        CSingleton<WebQueue>.Singleton.Add("9000", WebQueue.SendType.Statistic);
                        UIManager.ShowUISync(UIFlag.ui_wishingwell, UIFlag.ui_world, null, hideFlag);
                        break;
                    }
                case BuildingType.Planetarium:
                    {
                        //星象馆
                        CSingleton<WebQueue>.Singleton.Add("10000", WebQueue.SendType.Statistic);
                        UIManager.ShowUISync(UIFlag.ui_constellation, UIFlag.ui_world, null, hideFlag);
                        break;
                    }
                case BuildingType.ElvenTown:
                    {
                        //小精灵小镇
                        CSingleton<WebQueue>.Singleton.Add("2000", WebQueue.SendType.Statistic);
                        // While the player is in a room, a confirmation is shown. On OK, the
                        // spirit window is marked to open later and a quit-room broadcast is sent.
                        // Otherwise the spirit scene's resource and ID are read from the scene
                        // config to enter its room.
                        if (CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.isInRoom)
                        {
                            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("is_QuitCurrStage"), delegate
                            {
                                UI_WorldWnd.SetNeedOpenUI(UIFlag.ui_spirit);
                                Common.Messenger.Messenger.Broadcast(ClientData.ClientRoom.QuitRoomFun);
                            });
                        }
                        else
                        {
                            Item_t_scene itemSceneSprite = Config_t_scene.Singleton.GetSceneByType(ClientData.SceneType.Spirit);
                            Room.RoomParam param = new Room.RoomParam();
                            param.m_StageName = itemSceneSprite.f_Resources;
                            param.m_StageID = itemSceneSprite.f_SceneID;
                            AppInterface.RoomModule.EnterRoom(Room.eRoomModel.SpiritCity, param);
                        }

                        break;
                    }
                case BuildingType.Arena:
                    {
                        //舞台(对战大厅)
                        CSingleton<WebQueue>.Singleton.Add("6000", WebQueue.SendType.Statistic);
                        // The Arena is gated by the same Idol function switch as the Idol
                        // building. A closed switch shows the unopened tip instead.
                        if (CSingleton<ClientData.ClientPlayer>.Singleton.isSystemOpen(ClientData.EFunctionSwitch.EFunctionSwitch_Idol))
                        {
                            UIManager.ShowUISync(UIFlag.ui_bulim_gather, UIFlag.ui_world, null, hideFlag);
                        }
                        else
                        {
                            UIMessageMgr.ShowMessageTipsById("All_SystemUnopened");
                        }

                        break;
                    }
                case BuildingType.Theatre:
                    {
                        //星光剧院
                        CSingleton<WebQueue>.Singleton.Add("11000", WebQueue.SendType.Statistic);
                        UI_StarlightTheatreWnd.OpenThemes();
                        break;
                    }
                case BuildingType.ImagingCenter:
                    {
                        //画像中心
                        CSingleton<WebQueue>.Singleton.Add("12000", WebQueue.SendType.Statistic);
                        UIManager.ShowUISync(UIFlag.ui_honor, UIFlag.ui_world, null, hideFlag);
                        break;
                    }
                case BuildingType.Socity:
                    {
                        //学园
                        CSingleton<WebQueue>.Singleton.Add("13000", WebQueue.SendType.Statistic);
                        UIManager.ShowUISync(UIFlag.ui_society, UIFlag.ui_world, null, hideFlag);
                        break;
                    }
                case BuildingType.Idol:
                    {
                        //偶像养成
                        CSingleton<WebQueue>.Singleton.Add("14000", WebQueue.SendType.Statistic);
                        if (CSingleton<ClientData.ClientPlayer>.Singleton.isSystemOpen(ClientData.EFunctionSwitch.EFunctionSwitch_Idol))
                        {
                            // Players who already belong to an idol group open the combination
                            // page. Everyone else opens the entry page.
                            if (CSingleton<ClientData.ClientIdol>.Singleton.roleInfo != null && CSingleton<ClientData.ClientIdol>.Singleton.roleInfo.isHaveGroup)
                            {
                                ExtendIdolCombinationWnd extend = new ExtendIdolCombinationWnd();
                                extend.preWnd = UIFlag.ui_world;
                                UIManager.ShowUISync(UIFlag.ui_idol, UIFlag.ui_idol_combination, UIFlag.none, false, extend, hideFlag);
                            }
                            else
                            {
                                UIManager.ShowUISync(UIFlag.ui_idol, UIFlag.ui_idol_entry, UIFlag.ui_world, false, null, hideFlag);
                            }
                        }
                        else
                        {
                            UIMessageMgr.ShowMessageTipsById("All_SystemUnopened");
                        }

                        break;
                    }
                case BuildingType.BabyHouse:
                    {
                        //家园
                        CSingleton<ClientData.ClientBaby>.Singleton.OpenBabyHouse(false, hideFlag);
                        break;
                    }
                case BuildingType.Plane:
                    {
                        //飞行器
                        CSingleton<WebQueue>.Singleton.Add("16000", WebQueue.SendType.Statistic);
                        if (CSingleton<ClientData.ClientPlayer>.Singleton.isSystemOpen(ClientData.EFunctionSwitch.EFunctionSWitch_TravelWorld))
                        {
                            UI_TravelWorldWnd.Create();
                        }
                        else
                        {
                            UIMessageMgr.ShowMessageTipsById("All_SystemUnopened");
                        }

                        break;
                    }
                case BuildingType.Courtyard:
                    {
                        //宿舍
                        CSingleton<WebQueue>.Singleton.Add("17000", WebQueue.SendType.Statistic);
                        // Sends a home-visit check for the local player's own role ID.
                        CSingleton<ClientData.ClientCourtyard>.Singleton.SendCheckHomeVisit(CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID, null);
                        break;
                    }
                case BuildingType.DreamIsLand:
                    {
                        //夏日梦岛
                        CSingleton<WebQueue>.Singleton.Add("1000", WebQueue.SendType.Statistic);
                        CSingleton<ClientData.ClientDreamIsLand>.Singleton.SendDreamIslandQuickEnterRoom();
                        break;
                    }
                default:
                    {
                        UIMessageMgr.ShowSystemUnopenedMsgTip();
                        break;
                    }
            }
        }

        public static bool BuildingUnlocked(BuildingType type, out eFuncOpenKey key)
        {
            // key is filled in whether or not the function is enabled, so callers can show the
            // matching lock tip.
            key = FuncOpenManager.Singleton.GetFunOpenKeyByMapType(type);
            return FuncOpenManager.Singleton.IsEnabled(key);
        }

        public void DragMap(float x)
        {
            // The value is only stored here. Update applies it as movement and decays it over the
            // following frames.
            m_dragSpeed = x * DragSpeed;
        }

        private bool MoveMapBy(float x)
        {
            // The step is scaled by frame time and 10. For example, a speed of 10 at 60 frames per
            // second moves about 1.67 units per frame.
            float left = m_mainCity.localPosition.x + x * Time.deltaTime * 10;
            var ret = SetMapPos(left);
            return ret;
        }

        private bool SetMapPos(float x)
        {
            // The result is false when the requested x was outside the bound, but the position is
            // still clamped and applied. Callers use false as the sign that an edge was reached.
            bool ret = x >= m_bound.x && x <= m_bound.y;
            x = Mathf.Clamp(x, m_bound.x, m_bound.y);
            // Only x changes. The y and z values stay at the City's original local position read
            // in Awake.
            m_mainCity.localPosition = new Vector3(x, m_mapSrcPos.y, m_mapSrcPos.z);
            if (Window)
                Window.Reset(m_camera, m_buildings);
            return ret;
        }
        public void MoveBuildingToCenter(Collider collider, System.Action onFinished)
        {
            // An unknown collider yields null, which the private overload logs as an error.
            var building = GetBuildingByCollider(collider);
            MoveBuildingToCenter(building, onFinished);
        }
        public void MoveBuildingToCenter(BuildingType building, System.Action onFinished, float moveSpeed = 10f, float delayBackTime = 1f)
        {
            this.moveSpeed = moveSpeed;
            // The caller's callback is run delayDelay seconds after centering ends, through a
            // coroutine on this component, so it is skipped if the component is destroyed first.
            MoveBuildingToCenter(building, ()=> StartCoroutine(PreviewDelay(onFinished, delayBackTime)));
        }

        private System.Collections.IEnumerator PreviewDelay(System.Action onFinished, float delayBackTime)
        {
            yield return new WaitForSeconds(delayBackTime);
            if (onFinished != null)
                onFinished();

        }

        public void MoveBuildingToCenter(BuildingType building, System.Action onFinished)
        {
            Building building1 = null;
            for (int i = 0; i < m_buildings.Count; i++)
            {
                var item = m_buildings[i];
                if (building == item.Type)
                {
                    building1 = item;
                    break;
                }
            }
            // When no building of this type is present, nothing happens and onFinished is never
            // called.
            if (building1 != null)
            {
                MoveBuildingToCenter(building1, onFinished);
            }
        }

        private void MoveBuildingToCenter(Building building, System.Action onFinished)
        {
            if (building == null)
            {
                Debug.LogError("building==null");
                return;
            }
            float offsetX;
            // A building already in the center runs the callback at once. Otherwise the target and
            // callback are stored for Update. A newer call replaces any pending target, and the
            // replaced callback is never called.
            if (!BuildingInCenter(building, out offsetX))
            {
                m_buildingMovingCenter = building;
                m_onBuildingMovedCenter = onFinished;
            }
            else
            {
                if (onFinished != null)
                    onFinished();
            }
        }

        private bool BuildingInCenter(Building building, out float offsetX)
        {
            // A null building counts as centered with zero offset, so callers stop rather than
            // move.
            if (building == null)
            {
                Debug.LogError("building==null");
                offsetX = 0;
                return true;
            }
            // Offset is measured along world x between the building and the camera. Anything under
            // 10 units away counts as centered.
            offsetX = building.Obj.transform.position.x - m_camera.transform.position.x;
            return Mathf.Abs(offsetX) < 10;
        }

    }
}
