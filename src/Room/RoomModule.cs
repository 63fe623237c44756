/*
 * Holds at most one active room logic object at a time: EnterRoom builds it from the requested
 * room model, and QuitRoom disposes of it. The per-frame hooks Update, OnGUI and LateUpdate pass
 * through to that room only while one exists. Callers reach the local player, the camera and the
 * player ready effects through this module. Each of these returns null or does nothing when no
 * room is open. A single directional light object is also cached and reused by GetRoomLight, apart
 * from the room lifecycle.
 */
using Common;
using UnityEngine;
using ClientData;

namespace Room
{
    /// <summary>
    /// 房间模块
    /// </summary>
    public class RoomModule : IModule, IRoomModule
    {
        #region 系统函数

        public void Start()
        {

        }

        /// <summary>
        /// 更新函数
        /// </summary>
        public void Update()
        {
            // Forwarding only when a room exists lets the module tick every frame before the first
            // EnterRoom and after QuitRoom without touching a null room.
            if (_roomLogic != null)
                _roomLogic.Update();
        }

        public void OnGUI()
        {
            if (_roomLogic != null)
                _roomLogic.OnGUI();
        }

        public void LateUpdate()
        {
            if (_roomLogic != null)
                _roomLogic.LateUpdate();
        }

        #endregion

        /// <summary>
        /// Returns null when no room is active, so callers must check the result.
        /// </summary>
        public RoomBase GetRoom()
        {
            return _roomLogic;
        }

        /// <summary>
        /// 进房间
        /// </summary>
        /// <param name="model">房间类型</param>
        /// <param name="param">进房间参数</param>
        public void EnterRoom(eRoomModel model, RoomParam param)
        {
            // A second EnterRoom while a room is active is ignored along with its param, so
            // switching rooms requires QuitRoom first. The current room is neither disposed nor
            // replaced here.
            if (_roomLogic != null)
            {
                return;
            }

            // Each listed model maps to one room class. A model that falls to default leaves
            // _roomLogic null, so Start is skipped and the module stays without a room.
            switch (model)
            {
                case eRoomModel.Waite:
                    {
                        _roomLogic = new WaitMatchRoom();
                    }
                    break;
                case eRoomModel.DanceGroup:
                    {
                        _roomLogic = new DanceGroupRoom();
                    }
                    break;
                case eRoomModel.SpiritCity:
                    {
                        // The ListeningSpirit flag is read once at entry time to choose between
                        // the guided and normal spirit city room.
                        if (NoviceGuide.ListeningSpirit)
                            _roomLogic = new Room.SpiritCityGuideRoom();
                        else
                            _roomLogic = new Room.SpiritCityRoom();
                    }
                    break;
                case eRoomModel.MarryRoom:
                    {
                        _roomLogic = new MarryRoom();
                    }
                    break;
                case eRoomModel.IdolNoticeRoom:
                    {
                        _roomLogic = new IdolNoticeRoom();
                    }
                    break;
                case eRoomModel.IdolPlayoffRoom:
                    {
                        _roomLogic = new IdolPlayoffRoom();
                    }
                    break;
                case eRoomModel.Japan:
                    {
                        _roomLogic = new RoomJapan();
                    }
                    break;
                case eRoomModel.Hawaii:
                    {
                        _roomLogic = new RoomHawaii();
                    }
                    break;
                case eRoomModel.PartyRoom:
                    {
                        _roomLogic = new PartyRoom();
                    }
                    break;
                case eRoomModel.IdolRoadWaitRoom:
                    {
                        _roomLogic = new IdolRoadWaitRoom();
                    }
                    break;
                case eRoomModel.CourtyardExternal:
                    {
                        _roomLogic = new CourtyardExternalRoom();
                    }
                    break;
                case eRoomModel.CourtyardInternal:
                    {
                        _roomLogic = new CourtyardInternalRoom();
                    }
                    break;
                case eRoomModel.CourtyardWait:
                    {
                        _roomLogic = new CourtyardWaitRoom();
                    }
                    break;
                case eRoomModel.SpiritBattleRoom:
                    {
                        _roomLogic = new SpiritBattleRoom();
                    }
                    break;
                case eRoomModel.DanceBallRoom:
                    {
                        _roomLogic = new DanceBallRoom();
                    }
                    break;
                case eRoomModel.DanceBallWaitRoom:
                    {
                        _roomLogic = new DanceBallWaitRoom();
                    }                
                    break;
                case eRoomModel.DreamIsLand:
                    {
                        _roomLogic = new DreamIsLandRoom();
                    }
                    break;
                default:
                    break;
            }



            // The room is assigned before Start runs, so GetRoom and the properties already return
            // the new room while its Start executes.
            if (_roomLogic != null)
            {
                _roomLogic.Start(param);
            }
        }


        /// <summary>
        /// 清除房间逻辑
        /// </summary>
        public void QuitRoom()
        {
            // Quitting with no active room returns at once, so repeated calls do nothing.
            if (_roomLogic == null)
            {
                return;
            }
            // When the active room reports the guided spirit city model, the novice guide's spirit
            // guide is ended before disposal, but only if a guide instance exists.
            if (_roomLogic.EModel == eRoomModel.Guide_SpiritCity)
            {
                if (NoviceGuide.Instance != null)
                    NoviceGuide.Instance.EndSpiritGuide();
            }

            // Dispose runs while the field still holds the room. Clearing the field afterwards is
            // what lets the next EnterRoom proceed.
            _roomLogic.Dispose();
            _roomLogic = null;
        }

        /// <summary>
        /// Ready effect changes are dropped when no room is active.
        /// </summary>
        public void SetPlayerReadyEffectState(RoleRoomState state, RoomPlayerData playerInfo)
        {
            if (_roomLogic != null)
            {
                _roomLogic.SetPlayerReadyEffectState(state, playerInfo);
            }
        }

        /// <summary>
        /// 取得本地玩家对象
        /// </summary>
        public RoomPlayer RoomPlayer
        {
            get
            {
                if (_roomLogic == null)
                    return null;
                return _roomLogic.LocalPlayer;
            }
        }


        /// <summary>
        /// 取得房间摄像机
        /// </summary>
        public Camera RoomCamera
        {
            // Null when no room is active; otherwise it is whatever camera the room currently
            // reports.
            get { return (_roomLogic == null) ? null : _roomLogic.CurrentCamera; }
        }

        //获取房间的灯
        public GameObject GetRoomLight(Transform parent = null, float intensity = 0.8f)
        {
            // The light is built once and cached, and later calls ignore parent and only reset
            // intensity and color. For example, GetRoomLight(a, 0.5f) followed by GetRoomLight(b,
            // 1f) leaves the light under a with intensity 1. If the cached object was destroyed,
            // Unity's overloaded == treats it as null and a new light is built.
            if (_roomLightObj == null)
            {
                _roomLightObj = new GameObject("StageLight");
                // Position and rotation are local to parent, or in world space when parent is
                // null.
                _roomLightObj.transform.parent = parent;
                _roomLightObj.transform.localPosition = new Vector3(5, 5, 0);
                _roomLightObj.transform.localEulerAngles = new Vector3(0, 145, 0);

                Light light = _roomLightObj.AddComponent<Light>();
                light.color = Color.white;
                light.intensity = intensity;
                light.type = LightType.Directional;//灯光类型是平行光
                light.shadows = LightShadows.None;//设置无阴影
                light.cullingMask = 4212737;

            }
            else
            {
                Light light = _roomLightObj.GetComponent<Light>();
                light.intensity = intensity;
                light.color = Color.white;
            }
            return _roomLightObj;
        }
        /// <summary>
        /// 当前混合场景的灯
        /// </summary>
        private GameObject _roomLightObj = null;
        /// <summary>
        /// 当前房间逻辑对象
        /// </summary>
        private RoomBase _roomLogic = null;
    }
}
