/*
 * Runs one catwalk battle between the local player and a stage NPC, from requesting the stage info
 * to sending the result. The work is an ordered list of step delegates. Update calls the current
 * step every frame, and a step moves the list on by calling NextEvent, either at once or later
 * from a coroutine, an asset-load callback or a window callback. Steps that start async work
 * therefore set a bool so they start only once. InitMapScenes loads the scene, runway and player
 * model and then goes idle. InitMapInfo then plays the show steps, while ReInitGame queues both
 * lists back to back. During the walk, OnTriggerEnter and OnTriggerExit react to the self player's
 * collider: they slow the walk, offer a part and record both sides' scores. LateUpdate keeps the
 * camera target beside the player, and Dispose removes every spawned object and asset so the next
 * round reloads them.
 */
using System;
using System.Linq;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using Common;
using ClientData;
using JallaRa;
using JallaRa.Network.Utility;
using Common.Messenger;
using Dance;
using Dance.Behavior;

namespace Modules.UI
{
    /// <summary>
    /// A plain class rather than a component, so whoever owns it must call Update, LateUpdate and
    /// the two trigger methods for the walk and camera to work.
    /// </summary>
    public class FashionBattleController
    {
        private GameObject m_ScenesObj;
        private NewPlayer.Player m_SelfPlayer;
        private NewPlayer.Player m_NpcPlayer;
        /// <summary>
        /// Holds m_maxMapNum + 1 runway segments. Only the first m_maxMapNum get a
        /// FashionBattleBox; the last one is plain floor leading to the end stage.
        /// </summary>
        private List<MapDataInfo> m_MapDataInfoList = new List<MapDataInfo>();//走秀地图列表，包含各区域碰撞体。

        /// <summary>
        /// The end stage instance, set in OnLoadEndMapModelHandler; it is null before that and
        /// after Dispose.
        /// </summary>
        private MapDataInfo m_EndMapDataInfo;
        /// <summary>
        /// OnTriggerEnter indexes this by m_currentIndex, so there must be a board for every box
        /// the player crosses. Boards stay hidden until their box is entered.
        /// </summary>
        private List<SelectPartMapInfo> m_SelectPartMapInfo;//走秀选择位置列表。
        private GameObject m_MapStartPoint;//角色走秀起始点位置。
        private GameObject m_PlayerBirthPoint;
        private GameObject m_NpcBirthPoint;
        /// <summary>
        /// Update and DelayGameOver compare the self player's local z with this point to stop the
        /// walk.
        /// </summary>
        private GameObject m_PlayerEndPoint;//走秀结束位置。
        private GameObject m_NpcEndPoint;
        private GameObject m_VictoryDisplayPoint;//走秀胜利后的展示位置。
        /// <summary>
        /// Created after the self player loads. ChangeCameraTargetPos moves it every frame unless
        /// m_startCaMoveIng or m_playerMoveOver is set.
        /// </summary>
        private GameObject m_CameraTargetPoint;//相机目标点位置，保证相机可以跟随人物的位置。
        private ModelAssetItem m_ScenesModelAsset;//走秀场景资源。
        private ModelAssetItem m_MapModelAsset;//走秀地图资源。
        private ModelAssetItem m_EndMapModelAsset;//走秀地图结束后，会出现的场景。
        private ModelAssetItem m_PartModelAsset;//选部位的道具资源。
        private const string ScenesModelName = "bm_level01_cj";//场景模型名称。
        private const string MapModelName = "walkstage";//走秀地图名称
        private const string EndMapModelName = "showstage";//走秀地图结束后，会出现的场景名称。
        private const string PartModelName = "clothtypebrand";//选部位的道具名称
        private float m_wight = 7.035f;//每个地图的长度。
        private float showStageWight = 5.327f;
        /// <summary>
        /// Also the index of the next part board to reveal. It advances when a box is entered, not
        /// when it is left.
        /// </summary>
        private int m_currentIndex = 0;//当前走秀的次数，当m_currentIndex = m_maxMapNum时，走秀结束。
        /// <summary>
        /// Part ids of the current stage; one board with the icon "paizi" plus the id is built per
        /// entry.
        /// </summary>
        private uint[] parts;
        private int m_maxMapNum = 3;//走秀的次数，有是有多少件装备需要走秀。
        /// <summary>
        /// The step queue. m_curEventIndex is the position in it, -1 before the first NextEvent.
        /// </summary>
        private List<System.Action> m_eventList = new List<System.Action>();
        private int m_curEventIndex = -1;
        private Action m_loadMapBack;
        /// <summary>
        /// The step Update invokes each frame; null means the controller idles.
        /// </summary>
        private Action m_curUpdate;
        private bool m_loadScenes = false;
        private bool m_loadSelfPlayer = false;
        private bool m_loadNpc = false;
        private bool m_playNpcMatchAnim = false;//是否对战动画播完。
        private bool m_playerMoveToStartPointIng = false;
        private bool m_playerMoveIng = false;//玩家是否走动。
        private bool m_showTitleIng = false;
        private bool m_moveCamera = false;
        private bool m_playerShowScoreIng = false;
        private bool m_npcShowScoreIng = false;
        private bool m_showVictoryActionIng = false;
        private bool m_delayTimeIng = false;
        /// <summary>
        /// Seconds DelayTime waits before NextEvent; both helpers that use it set it to 2 first.
        /// </summary>
        private float m_delayTime = 2f;
        private bool m_showResuletIng = false;
        private bool m_movePlayer = false;
        private bool m_showFailAction = false;
        private bool m_playerMoveOver = false;
        private bool m_startCaMoveIng = false;
        private const float m_cameraOffsetY = 0.85f;//相机相对于玩家的xy高度差
        private const float m_cameraMinDistance = 1f;//相机xy平面与目标点的最小距离
        private const float m_cameraMaxDistance = 10f;//相机相对于玩家的最大的距离
        private const float m_cameraMoveMaxDistance = 11f;
        private const float m_cameraShowMaxDistance = 12f;

        private UI_FashionBattleMainWnd m_battleWin;
        private int m_playerScore = 0;//玩家得分。
        private int m_npcScore = 0;//对手得分。
        private const float m_playerScaleValue = 2f;//角色模型缩放的比例。
        private uint m_playerSelectEquipId = 0;//玩家自己选择的装备。
        private bool m_currentSelectEquip = false;
        private List<uint> m_equipIdList = new List<uint>();//随机获取装备的id列表，
        private List<uint> m_playerSelectEquipIdList = new List<uint>();//玩家在每一个部位选择的装备结果。
        private List<uint> m_npcSelectEquipIdList = new List<uint>();//对手在每一个部位选择的装备。
        private List<uint> m_playerCurEquipIdList = new List<uint>();//获取玩家现在装备的装备id列表
        private List<int> m_playerScoreList = new List<int>();//玩家每个装备的评分列表
        private List<int> m_npcScoreList = new List<int>();//对手每个装备的评分列表
        private List<byte> m_getScore = new List<byte>();//玩家总等级的各项分数。
        private bool m_showHeadIng = false;//镜头移动到玩家头部。
        private const float m_showHeadPosY = 1.2f;
        private bool m_showFootIng = false;//镜头移动玩家脚部。
        private const float m_showFootPosY = 0.2f;
        private bool m_showLegIng = false;//镜头移动玩家腿部。
        private const float m_showLegPosY = 0.4f;
        private bool m_showMinddleIng = false;//镜头移动到玩家身体。
        private float m_playerNormalMoveSpeed = 2f;//玩家正常走动的速度
        private float m_playerSlowDownMoveSpeed = 0.5f;//玩家减速的时候走动的速度。
        private float m_playerShowTimeMoveSpeed = 2f;//展示时候走动的速度。
        private float m_playerMoveSpeed = 2f;//player走秀速度。
        /// <summary>
        /// Smoothed x and y of the camera target plus their SmoothDamp velocities; the velocities
        /// must persist between frames for SmoothDamp to ease rather than jump.
        /// </summary>
        private float m_curretnCameraOffsetY = 0f;
        private float m_curretnCameraPosX = 0f;
        private float currentY = 0;
        private float currentX = 0;

        /// <summary>
        /// Both vectors are given to every FashionBattleBox; the box depth 2.5175 also sets the
        /// part countdown in OnTriggerEnter.
        /// </summary>
        private Vector3 boxPos = new Vector3( 0f, -5.27625f, 0.59f );//碰撞盒的位置。
        private Vector3 boxSize = new Vector3( 4f, 2.5175f, 1f );//碰撞盒的大小

        private bool m_showScoreTime = false;//是否展示分数中。
        /// <summary>
        /// Each pair goes to m_battleWin.SetMouse as its two arguments: this one after the player
        /// loads, cameraMoveingPos when walking to the start and before the walk, cameraShowTimePos
        /// for the final show.
        /// </summary>
        private Vector2 cameraStartPos = new Vector2( 180f, 8f );//相机开始的位置。
        private Vector2 cameraMoveingPos = new Vector2( 195f, -4.5f );//相机移动起始点位置。
        private Vector2 cameraShowTimePos = new Vector2( 180f, 5f );//相机结束，走走的展示位置。
        /// <summary>
        /// MoveToCenterPos sets this and m_playMoveTime; PlayerShowTime reads them to walk the same
        /// character back. They are shared, so each character's walk to the center must be followed
        /// by its own grade step before the other character moves.
        /// </summary>
        private Vector3 playerOldPos;
        private float m_playMoveTime = 0f;
        private EffectAssetItem m_DisplayEffect;
        private GameObject m_DisplayEffectObj;//走到中心点，要显示的特效
        private const string DisPlayEffectName = "minigame_huanzhang";
        private EffectAssetItem m_MoveEffectAssset;
        private GameObject m_MoveEffectObj;
        private const string PlayeMoveShowEffectName = "MiniGame_badge";//人物走动，展示分数的过程，人物头上的特效
        /// <summary>
        /// Wait, in seconds, before ChangeCameraPos moves the queue on.
        /// </summary>
        private float m_moveCameraDelayTime = 0.01f;
        private GameObject LightObj;
        private Camera CurrentCamera;
        /// <summary>
        /// SmoothDamp velocity for the zoom distance in PlayCamerMoveEffect; MouseSmoothingFactor
        /// is the smooth time used by every SmoothDamp call here.
        /// </summary>
        private float m_curDis = 0;
        private float MouseSmoothingFactor = 0.3f;

        /// <summary>
        /// Filled by PlayerSureSelectEquip in the same order as m_playerSelectEquipIdList and sent
        /// by ShowResultPanel; a part the player never confirmed has no entry.
        /// </summary>
        public List<uint> m_selectPartItemId = new List<uint>();//玩家每个部位的选择结果，提交给后台。
        private List<MainImageAssetItem> m_partImageAssetItems = new List<MainImageAssetItem>();//部位图片资源。

        public FashionBattleController()
        { }

        public void StartMiniGame()
        {
            // Goes straight on to the stage info request.
            OnDownloadMiniGameBack();
        }

        /// <summary>
        /// 下载小游戏成功回调。
        /// </summary>
        private void OnDownloadMiniGameBack()
        {
            // The reply arrives in GetCatWalk_InfoRes, which hides the wait overlay shown here.
            AppInterface.ClientHandle.SendMsg_GetCatWalk_Info(GetCatWalk_InfoRes);
            UIMessageMgr.ShowMsgWait(true);
        }

        private void GetCatWalk_InfoRes(GameMsg_S2C_CatWalk_InfoRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            // On success this moves to the stage after the last one reached and sets remaining
            // plays to the limit minus plays used, clamped to 0..limit. For example, a limit of 5
            // with 7 used gives 0. Any other code leaves the previous stage data in place.
            if(res.m_nMsgCode == 0)
            {
                ClientMiniGameFashionBattle.Singleton.SetCurrentCatWalkStage(ClientMiniGameFashionBattle.Singleton.GetNextStage(res.m_nLastStageID));
                ClientMiniGameFashionBattle.Singleton.CurRemainingTimes = Mathf.Clamp((int)(ClientMiniGameFashionBattle.Singleton.CurrentCatWalk.f_PlayLimit - res.m_nNum), 0, (int)ClientMiniGameFashionBattle.Singleton.CurrentCatWalk.f_PlayLimit);
            }
            // A stored 0, or no key yet, loads the pre-match plot; any other value opens the
            // battle window behind a loading screen.
            if (PlayerPrefs.GetInt(AppearanceValueMatch.AppearanceValueMatchStartPlotController.MatchBeforePlayerPrefsString, 0)==0)
            {
                AppearanceValueMatch.AppearanceValueMatchStartPlotController.Init.Load(EnumAppearanceValueMatchPlot.MatchBefore);
            }
            else
            {
                UIMessageMgr.ShowLoadingWnd(0f);
                UI_FashionBattleWnd.Create();
            }
        }

        public void InitMapScenes()
        {
            // SetBattleMainWnd must have run first, since m_battleWin is used here at once. Only
            // the scene and player loads are queued, so after the player model is ready the queue
            // runs dry until InitMapInfo is called.
            m_battleWin.SetOffsetY( 1.7f );
            m_battleWin.SetDis( m_cameraMinDistance, m_cameraMaxDistance, m_cameraMaxDistance );
            m_maxMapNum = ClientMiniGameFashionBattle.Singleton.GetCurrentStagePartsMaxNum();
            parts = ClientMiniGameFashionBattle.Singleton.GetCurrentStageParts();
            InitEventStatus();
            InitLoadScenesEventList();
            NextEvent();
        }

        public void InitMapInfo()
        {
            // Replaces the queue with the show steps and starts the first one; the loaded scene
            // and characters are kept.
            m_curEventIndex = -1;
            m_eventList.Clear();
            InitEventList();
            NextEvent();
        }

        private void ReInitGame()
        {
            // Used by NextLevel and ReStartGame after Dispose. The load steps and show steps go
            // into one list, so the show starts as soon as the player model finishes loading,
            // without an InitMapInfo call.
            m_battleWin.SetOffsetY( 1.7f );
            m_battleWin.SetDis( m_cameraMinDistance, m_cameraMaxDistance, m_cameraMaxDistance );
            m_maxMapNum = ClientMiniGameFashionBattle.Singleton.GetCurrentStagePartsMaxNum();
            parts = ClientMiniGameFashionBattle.Singleton.GetCurrentStageParts();
            InitEventStatus();
            InitLoadScenesEventList();
            InitEventList();
            NextEvent();
        }

        public void SetBattleMainWnd()
        {
            // m_battleWin is used without a null check by most steps, so this must run before any
            // of them.
            m_battleWin =(UI_FashionBattleMainWnd)UIManager.GetUIWnd( UIFlag.ui_fashion_battle_main );
        }

        private void InitEventStatus()
        {
            // Resets every step guard, score, counter and per-round list and restores the normal
            // walk speed. Loaded objects are left for Dispose.
            m_curEventIndex = -1;
            m_currentIndex = 0;
            m_loadScenes = false;
            m_loadSelfPlayer = false;
            m_loadNpc = false;
            m_playerMoveSpeed = m_playerNormalMoveSpeed;
            m_playerMoveToStartPointIng = false;
            m_playNpcMatchAnim = false;
            m_playerScore = 0;
            m_npcScore = 0;
            m_playerMoveIng = false;
            m_showTitleIng = false;
            m_moveCamera = false;
            m_playerShowScoreIng = false;
            m_npcShowScoreIng = false;
            m_showVictoryActionIng = false;
            m_showResuletIng = false;
            m_movePlayer = false;
            m_showFailAction = false;
            m_playerMoveOver = false;
            m_startCaMoveIng = false;
            m_playerSelectEquipId = 0;
            m_equipIdList.Clear();
            m_playerSelectEquipIdList.Clear();
            m_selectPartItemId.Clear();
            m_npcSelectEquipIdList.Clear();
            m_playerScoreList.Clear();
            m_npcScoreList.Clear();
            m_getScore.Clear();
            m_playerCurEquipIdList.Clear();
        }

        private void InitLoadScenesEventList()
        {
            // Clearing first drops any leftover steps. LoadScenes moves on only from the end-stage
            // load callback, and LoadPlayerModel only from its load coroutine.
            m_eventList.Clear();
            m_eventList.Add( LoadScenes );
            m_eventList.Add( LoadPlayerModel );
        }

        private void InitEventList()
        {
            // Appends rather than replaces, so callers clear the list first. Steps that only call
            // NextEvent run on consecutive frames. StartMovePlayer waits for DelayGameOver,
            // ShowPlayerVictoryAction waits for PlayPlayerVictoryAction or PlayNoAnimation, and
            // ShowResultPanel is last and never moves on.
            m_eventList.Add( ShowBgm);
            m_eventList.Add( ShowTitle );
            m_eventList.Add( MovePlayerToStartPoint );
            m_eventList.Add( ChangeCamera );
            m_eventList.Add( ShowPlayerName );
            m_eventList.Add( PlayMatchNpcAnim );
            m_eventList.Add( LoadNpcModel );
            m_eventList.Add( ShowStartScore );
            m_eventList.Add( ChangeCameraPos );
            m_eventList.Add( StartMovePlayer );
            m_eventList.Add( ShowPlayerEffect );
            m_eventList.Add( ChangeToShowTimeCameraPos );
            m_eventList.Add( MoveNpcToCenterPos );
            m_eventList.Add( ShowNpcVictoryAction );
            m_eventList.Add( ShowNpcPlayerGrade );
            m_eventList.Add( MovePlayerToCenterPos );
            m_eventList.Add( ShowPlayerVictoryAction );
            m_eventList.Add( ShowSelfPlayerGrade );
            m_eventList.Add( ShowFailAction );
            m_eventList.Add( ShowResultPanel );
        }

        /// <summary>
        /// 玩家移动到起始点。
        /// </summary>
        private void MovePlayerToStartPoint()
        {
            // This step is called every frame while current; the flag keeps a second walk
            // coroutine from starting.
            if(m_playerMoveToStartPointIng)
            {
                return;
            }
            m_playerMoveToStartPointIng = true;
            GameDefine.Mono.StartCoroutine( MovePlayerToStartPos( m_SelfPlayer ) );
        }

        private IEnumerator MovePlayerToStartPos(NewPlayer.Player player)
        {
            Vector3 pos = m_PlayerBirthPoint.transform.localPosition;
            // The walk time is distance over speed. From the load pose (0, 0.4, -0.89) to the
            // birth point (1.2, 0, 0) the distance is about 1.55, so at speed 2 the walk takes
            // about 0.77 s. The tweens and the wait use the same time, so the idle switch matches
            // arrival.
            float moveTime = Vector3.Distance(pos, player.gameObject.transform.position)/m_playerMoveSpeed;
            float delayTime = 1f;
            // Looks at the target at the model's own height, so it turns without tilting.
            player.gameObject.transform.LookAt(new Vector3(pos.x,player.gameObject.transform.localPosition.y,pos.z));
            player.PlayLoopAnim("bm_zoulu");
            // Set before the target is tweened so that ChangeCameraTargetPos does not overwrite
            // the tweened position until arrival.
            m_startCaMoveIng = true;
            m_CameraTargetPoint.transform.localPosition = new Vector3(player.gameObject.transform.localPosition.x, player.gameObject.transform.localPosition.y + m_cameraOffsetY, player.gameObject.transform.localPosition.z + 2);
            Vector3 targetCameraPos = new Vector3(0, pos.y + m_cameraOffsetY, pos.z + 2);
            MoveObjToTargetPos(player.gameObject, pos, moveTime);
            // The camera now follows the target point instead of the player model.
            Common.Messenger.Messenger<bool, GameObject, float>.Broadcast("ChangeRoomCameraState", true, m_CameraTargetPoint, 19f);
            MoveObjToTargetPos(m_CameraTargetPoint.gameObject, targetCameraPos, moveTime);
            FashionBattleCameraController.CanUsed = true;
            if (m_battleWin != null)
            {
                m_battleWin.SetMouse( cameraMoveingPos.x, cameraMoveingPos.y );
                m_battleWin.SetDis( m_cameraMinDistance, m_cameraMoveMaxDistance, m_cameraMoveMaxDistance );
            }
            yield return new WaitForSeconds(moveTime);
            // Back to idle facing +z, the direction the walk's Translate calls later move in.
            player.PlayLoopAnim("daiji");
            player.transform.localRotation = Quaternion.identity;
            m_startCaMoveIng = false;
            // A further one-second pause before the next step.
            yield return new WaitForSeconds(delayTime);
            NextEvent();
        }

        private void ChangeCamera()
        {
            // A step that only moves the queue on.
            NextEvent();
        }

        private void LoadPlayerDelayTime()
        {
            m_delayTime = 2f;
            DelayTime();
        }

        private void ShowTitleDelayTime()
        {
            m_delayTime = 2f;
            DelayTime();
        }

        private void DelayTime()
        {
            // The guard stops the per-frame step call from starting more than one wait.
            if(m_delayTimeIng)
            {
                return;
            }
            m_delayTimeIng = true;
            GameDefine.Mono.StartCoroutine(DelayTimePlayNext(m_delayTime));
        }

        private IEnumerator DelayTimePlayNext(float delayTime)
        {
            yield return new WaitForSeconds(delayTime);
            // NextEvent only swaps the delegate; the new step runs from the next Update, by which
            // time the guard below is cleared.
            NextEvent();
            m_delayTimeIng = false;
        }

        private void NextEvent()
        {
            // Going past the end sets m_curUpdate to null and stops step calls. Only resetting the
            // index starts the queue again.
            m_curEventIndex++;
            if(m_eventList.Count > m_curEventIndex)
            {
                m_curUpdate = m_eventList[m_curEventIndex];
            }
            else
            {
                m_curUpdate = null;
            }
        }

        /// <summary>
        /// 走秀人物移动，如果z轴位置没有到达终点，继续移动，如果到达，就返回不动。
        /// </summary>
        public void Update()
        {
            if(m_curUpdate != null)
            {
                // A step keeps being called every frame until it moves the queue on.
                m_curUpdate();//走秀事件的调用。
            }

            // Both models move forward in their own local space at m_playerMoveSpeed units per
            // second. For example, while slowed to 0.5, a 0.02 s frame moves them 0.01 units.
            if(m_playerMoveIng)//走秀移动。
            {
                // Once the self player is past the end point, the whole method returns for that
                // frame, including the Player.Update calls below, until DelayGameOver clears
                // m_playerMoveIng.
                if(m_SelfPlayer != null && m_SelfPlayer.gameObject.transform.localPosition.z > m_PlayerEndPoint.transform.localPosition.z)
                {
                    return;
                }
                if(m_SelfPlayer != null)
                {
                    m_SelfPlayer.gameObject.transform.Translate( Vector3.forward * Time.deltaTime * m_playerMoveSpeed );
                }
                if(m_NpcPlayer != null)
                {
                    m_NpcPlayer.gameObject.transform.Translate( Vector3.forward * Time.deltaTime * m_playerMoveSpeed );
                }
            }

            // Each model's own Update is ticked from here every frame, whether or not it is
            // walking.
            if(m_SelfPlayer != null)
            {
                m_SelfPlayer.Update();
            }
            if(m_NpcPlayer != null)
            {
                m_NpcPlayer.Update();
            }
        }

        public void LateUpdate()
        {
            // Runs after Update has moved the player, so the camera target uses this frame's final
            // position.
            ChangeCameraTargetPos();
        }

        private void ChangeCameraTargetPos()
        {
            // After MovePlayerToCenterPos sets m_playerMoveOver, the target stays frozen until
            // InitEventStatus.
            if(!m_playerMoveOver)
            {
                if(m_CameraTargetPoint != null)
                {
                    // Each focus flag set by PlayerSureSelectEquip eases the target height toward
                    // its body height (head 1.2, leg 0.4, foot 0.2, body 0.85) and eases x toward
                    // 1.2. With no flag set, x eases back to 0. If several flags are set, the
                    // first in this order wins.
                    if(m_showHeadIng)
                    {
                        m_curretnCameraOffsetY = Mathf.SmoothDamp( m_CameraTargetPoint.transform.localPosition.y, m_showHeadPosY, ref currentY, MouseSmoothingFactor );
                        m_curretnCameraPosX = Mathf.SmoothDamp( m_CameraTargetPoint.transform.localPosition.x, m_showHeadPosY, ref currentX, MouseSmoothingFactor );
                    }
                    else if(m_showLegIng)
                    {
                        m_curretnCameraOffsetY = Mathf.SmoothDamp( m_CameraTargetPoint.transform.localPosition.y, m_showLegPosY, ref currentY, MouseSmoothingFactor );
                        m_curretnCameraPosX = Mathf.SmoothDamp( m_CameraTargetPoint.transform.localPosition.x, m_showHeadPosY, ref currentX, MouseSmoothingFactor );
                    }
                    else if(m_showFootIng)
                    {
                        m_curretnCameraOffsetY = Mathf.SmoothDamp( m_CameraTargetPoint.transform.localPosition.y, m_showFootPosY, ref currentY, MouseSmoothingFactor );
                        m_curretnCameraPosX = Mathf.SmoothDamp( m_CameraTargetPoint.transform.localPosition.x, m_showHeadPosY, ref currentX, MouseSmoothingFactor );
                    }
                    else if(m_showMinddleIng)
                    {
                        m_curretnCameraOffsetY = Mathf.SmoothDamp( m_CameraTargetPoint.transform.localPosition.y, m_cameraOffsetY, ref currentY, MouseSmoothingFactor );
                        m_curretnCameraPosX = Mathf.SmoothDamp( m_CameraTargetPoint.transform.localPosition.x, m_showHeadPosY, ref currentX, MouseSmoothingFactor );
                    }
                    else
                    {
                        m_curretnCameraOffsetY = Mathf.SmoothDamp( m_CameraTargetPoint.transform.localPosition.y, m_cameraOffsetY, ref currentY, MouseSmoothingFactor );
                        m_curretnCameraPosX = Mathf.SmoothDamp( m_CameraTargetPoint.transform.localPosition.x, 0, ref currentX, MouseSmoothingFactor );
                    }
                    // Skipped while MovePlayerToStartPos tweens the target, so the tween is not
                    // overwritten. Otherwise the target sits 2 units ahead of the player in z.
                    if (!m_startCaMoveIng)
                    {
                        m_CameraTargetPoint.transform.localPosition = new Vector3(m_curretnCameraPosX, m_SelfPlayer.gameObject.transform.localPosition.y + m_curretnCameraOffsetY, m_SelfPlayer.gameObject.transform.localPosition.z + 2);
                    }
                }
            }
        }

        /// <summary>
        /// 加载玩家模型
        /// </summary>
        public void LoadPlayerModel()
        {
            if(m_loadSelfPlayer)
            {
                return;
            }
            m_loadSelfPlayer = true;
            // The loading overlay appears only if the bundle download window is not open.
            if(UIManager.GetUIWnd(UIFlag.ui_download_minigame_bundle) == null)
            {
                UIMessageMgr.ShowLoadingWnd( 100 );
            }
            GameDefine.Mono.StartCoroutine( LoadSelfPlayerModel() );
        }

        public IEnumerator LoadSelfPlayerModel()
        {
            // Only these clips are loaded for the model; PlayLoopAnim elsewhere relies on the same
            // names.
            List<string> animPathArray = new List<string>();
            animPathArray.Add( "daiji" );
            animPathArray.Add( "shibai" );
            animPathArray.Add( "xm_shengli" );
            animPathArray.Add( "bm_zoulu" );
            m_SelfPlayer = new NewPlayer.Player( ClientPlayer.Singleton.RoleInfo.ModelID, animPathArray );
            // The player walks in the clothes currently equipped; this list is also the base
            // outfit ChangeCloth starts from.
            m_playerCurEquipIdList = ClientMiniGameFashionBattle.Singleton.GetPlayerEquipedClothID();
            m_SelfPlayer.BeginLoad( null, m_playerCurEquipIdList );
            // Checked once per frame until the model and its costumes are ready.
            while(!m_SelfPlayer.IsLoadComplete)
            {
                yield return null;
            }
            // Placed just behind the start line at double scale, facing +z.
            m_SelfPlayer.transform.localPosition = new Vector3( 0, m_showLegPosY, -0.89f );
            m_SelfPlayer.transform.localRotation = Quaternion.identity;
            m_SelfPlayer.transform.localScale = Vector3.one * m_playerScaleValue;
            // The object is named after the role id; the trigger methods recognise the self player
            // by this name.
            m_SelfPlayer.gameObject.name = ClientPlayer.Singleton.RoleInfo.RoleID.ToString();
            // Gives the model a collider for the runway boxes to react to.
            AddCapsuleCollider(m_SelfPlayer.gameObject);
            // The camera target starts on the player; ChangeCameraTargetPos tracks it from here
            // on.
            m_CameraTargetPoint = new GameObject();
            m_CameraTargetPoint.transform.localPosition = m_SelfPlayer.transform.localPosition;
            m_CameraTargetPoint.name = "camerarTargetPoint";
            Common.Messenger.Messenger<bool, GameObject, float>.Broadcast( "ChangeRoomCameraState", true, m_SelfPlayer.gameObject, 19f );
            FashionBattleCameraController.CanUsed = true;
            if (m_battleWin != null)
            {
                m_battleWin.SetMouse(cameraStartPos.x, cameraStartPos.y);
            }
            // In the load-only queue this empties the queue, leaving the controller idle until
            // InitMapInfo.
            NextEvent();
            Common.Messenger.Messenger.Broadcast(MessengerEventDef.AppearanceValueMatchLoadingCompleted);
        }

        /// <summary>
        /// 增加碰撞体
        /// </summary>
        private void AddCapsuleCollider(GameObject go)
        {
            // The capsule is 1.64 tall with radius 0.41 and is centred at half height, so it spans
            // the model from its feet up; the double model scale doubles it in the world.
            CapsuleCollider capsuleCollider =  go.AddComponent<CapsuleCollider>();
            capsuleCollider.center = new Vector3(0, 0.82f, 0);
            capsuleCollider.radius = 0.41f;
            capsuleCollider.height = 1.64f;
        }

        /// <summary>
        /// 展示玩家名称。
        /// </summary>
        private void ShowPlayerName()
        {
            m_battleWin.ShowPlayerName();
            m_battleWin.SetPlayerNameShow(true);
            // Moves on at once, without waiting on the window.
            NextEvent();
        }

        /// <summary>
        /// 播放开始走秀的动画。
        /// </summary>
        private void PlayMatchNpcAnim()
        {
            if(m_playNpcMatchAnim)
            {
                return;
            }
            m_playNpcMatchAnim = true;
            // Moves on only when the window's match effect calls back.
            m_battleWin.PlayMatchEffect( PlayMatchNpcAnimBack );
        }

        private void PlayMatchNpcAnimBack()
        {
            NextEvent();
        }

        public void LoadNpcModel()
        {
            if(m_loadNpc)
            {
                return;
            }
            m_loadNpc = true;
            GameDefine.Mono.StartCoroutine( LoadNpcPlayerModel() );
        }

        public IEnumerator LoadNpcPlayerModel()
        {
            Item_t_catwalk_npc npcInfo = ClientMiniGameFashionBattle.Singleton.GetCurrentStageNpc();
            // f_Index names the spawned object, while f_IndexesId chooses the model.
            uint npcId = npcInfo.f_Index;
            List<string> animPathArray = new List<string>();
            animPathArray.Add( "daiji" );
            animPathArray.Add( "bm_zoulu" );
            animPathArray.Add("shibai");
            animPathArray.Add("xm_shengli");
            uint indexId = npcInfo.f_IndexesId;
            m_NpcPlayer = new NewPlayer.Player( indexId, animPathArray );
            // The NPC wears the outfit listed in its config's f_Fashion.
            List<uint> equipIdList = GameHelper.ParseUIntArray( npcInfo.f_Fashion ).ToList();
            m_NpcPlayer.BeginLoad( null, equipIdList );
            while(!m_NpcPlayer.IsLoadComplete)
            {
                yield return null;
            }
            // No capsule is added, and the name is the NPC index, so the NPC never matches the
            // self-player checks in the trigger methods.
            m_NpcPlayer.transform.localPosition = m_NpcBirthPoint.transform.localPosition;
            m_NpcPlayer.gameObject.name = npcId.ToString();
            m_NpcPlayer.transform.localScale = Vector3.one * m_playerScaleValue;
            NextEvent();
        }

        public void ShowTitle()
        {
            if(m_showTitleIng)
            {
                return;
            }
            m_showTitleIng = true;
            // Fills the title area from the current stage and its tag config and moves on without
            // waiting for the title effect.
            Item_t_catwalk_tag tag = Config_t_catwalk_tag.Singleton.GetConfig(ClientMiniGameFashionBattle.Singleton.CurrentCatWalkStage.f_StageTag);
            m_battleWin.SetMapTypeNameLabel(ClientMiniGameFashionBattle.Singleton.CurrentCatWalkStage.f_StageName);
            m_battleWin.SetMaptTypeTexture(tag.f_IconName);
            m_battleWin.SetTitleNameLabel(ClientMiniGameFashionBattle.Singleton.GetCatWalkNameByOrderId(ClientMiniGameFashionBattle.Singleton.CurrentCatWalkStage.f_Stage_ID));
            m_battleWin.PlayTitleEffect();
            NextEvent();
        }

        public void ShowStartScore()
        {
            // Both totals are still 0 here after InitEventStatus.
            m_battleWin.SetPlayerScore(m_playerScore);
            m_battleWin.SetPlayerScoreShow( true );
            m_battleWin.SetNpcScore(m_npcScore);
            m_battleWin.SetNpcScoreShow( true );
            NextEvent();
        }

        public void ShowPlayerEffect()
        {
            // Attaches the move effect to the self player with a small downward offset and
            // restarts it.
            PlayPlayerMoveEffectObj(new Vector3(0, -0.072f, 0), m_SelfPlayer.gameObject.transform);
            NextEvent();
        }

        public void ChangeCameraPos()
        {
            // m_moveCamera is shared with ChangeToShowTimeCameraPos; MoveCamerBack clears it so
            // that step can pass its guard later.
            if(m_moveCamera)
            {
                return;
            }
            m_moveCamera = true;
            m_battleWin.SetMouse( cameraMoveingPos.x, cameraMoveingPos.y );
            GameDefine.Mono.StartCoroutine( MoveCamerBack() );
        }

        public void ChangeToShowTimeCameraPos()
        {
            if(m_moveCamera)
            {
                return;
            }
            // Raises the maximum camera distance to 12 and moves on at once; m_moveCamera stays
            // set until InitEventStatus.
            m_moveCamera = true;
            m_battleWin.SetMouse( cameraShowTimePos.x, cameraShowTimePos.y );
            m_battleWin.SetDis( m_cameraMinDistance, m_cameraShowMaxDistance, m_cameraShowMaxDistance );
            NextEvent();
        }
        

        private IEnumerator MoveCamerBack()
        {
            // The queue moves on before the guard is cleared; the next step only runs on the
            // following Update.
            yield return new WaitForSeconds( m_moveCameraDelayTime );
            NextEvent();
            m_moveCamera = false;
        }

         /// <summary>
         /// 开始移动玩家。
         /// </summary>
        public void StartMovePlayer()
        {
            // This step never calls NextEvent; the queue moves on when DelayGameOver sees the
            // player reach the end point. Setting the normal speed also resets the walk animation
            // to its base rate.
            if(m_playerMoveIng)
            {
                return;
            }
            m_playerMoveIng = true;
            if(m_SelfPlayer != null)
            {
                m_SelfPlayer.PlayLoopAnim( "bm_zoulu" );
            }
            if(m_NpcPlayer != null)
            {
                m_NpcPlayer.PlayLoopAnim( "bm_zoulu" );
            }
            ChangePlayrMoveSpeed( m_playerNormalMoveSpeed );
        }

        /// <summary>
        /// 保证每次第二个碰撞盒只进入的一次。
        /// </summary>
        /// <param name="other"></param>
        public void OnTriggerEnter(Collider other)
        {
            // Acts only while walking and only for the self player's collider. Both the option
            // query and the board use m_currentIndex before it is incremented.
            if(m_playerMoveIng == false)
            {
                return;
            }
            if(other.gameObject.name.Equals( m_SelfPlayer.gameObject.name ))
            {
                if(ClientPlayer.Singleton.RoleInfo != null)
                {
                    // If RoleInfo is null, the options from the previous part stay in
                    // m_equipIdList.
                    m_equipIdList = ClientMiniGameFashionBattle.Singleton.GetCurrentStagePartIdsByIndex( m_currentIndex, ClientPlayer.Singleton.RoleInfo.RoleSex );
                }
                m_SelectPartMapInfo[m_currentIndex].SetPartShow( true );
                m_currentIndex += 1;
                m_currentSelectEquip = false;
                // The slowdown must come before the countdown, which divides by the new speed:
                // (2.5175 + 1) / 0.5 = 7.035 seconds.
                ChangePlayrMoveSpeed( m_playerSlowDownMoveSpeed );
                m_battleWin.RefreshPartInfo( m_equipIdList );
                m_battleWin.SetPartInfoShow( true );
                m_battleWin.ShowCountDown((boxSize.y + 1f)/m_playerMoveSpeed);
                GameDefine.Mono.StartCoroutine( DelaySelectNpcEquip() );
            }
        }

        private void ShowAllPartModel()
        {
            // Reveals every part board at once and moves the queue on.
            foreach(SelectPartMapInfo info in m_SelectPartMapInfo)
            {
                info.SetPartShow( true );
            }
            NextEvent();
        }

        public void PlayerSelectEquip(uint equipId)
        {
            // Previews a choice by dressing the model, without scoring it. OnTriggerExit confirms
            // it if no confirm came first; 0 means nothing is previewed.
            m_playerSelectEquipId = equipId;
            m_SelfPlayer.LoadAndPutOnCostume(new List<uint>() { equipId });
        }

        /// <summary>
        /// 获取当前选择的装备，随机生成npc的装备id.
        /// </summary>
        /// <param name="equipId"></param>
        public void PlayerSureSelectEquip(uint equipId)
        {
            // The NPC picks uniformly from the same options, so m_equipIdList must not be empty.
            // Integer Random.Range excludes the upper bound, giving 0 to Count - 1.
            int index = UnityEngine.Random.Range(0, m_equipIdList.Count);
            NpcSelectEquip(m_equipIdList[index]);
            // Clearing the preview and setting m_currentSelectEquip stop OnTriggerExit from
            // confirming or picking again for this part.
            m_playerSelectEquipId = 0;
            m_playerSelectEquipIdList.Add(equipId);
            m_selectPartItemId.Add( equipId );
            m_currentSelectEquip = true;
            // The grade uses the same 8 and 5 cut-offs that GetScore applies per part.
            int score = GetEquipScore(equipId);
            PartScoreType partGrade = GetScoreGrade(score);
            m_playerScoreList.Add(score);
            m_battleWin.PlayScoreType(partGrade);
            // The animation gets the total before this part is added. For example, a total of 12
            // and a score of 7 start the animation from 12, and the total then becomes 19.
            GameDefine.Mono.StartCoroutine(m_battleWin.PlayScoreElf(score,true,m_playerScore));
            m_playerScore += score;
            // Normal speed returns as soon as the player confirms, even while still inside the
            // box.
            ChangePlayrMoveSpeed( m_playerNormalMoveSpeed );
            PlayPlayerDisplayEffectObj(m_SelfPlayer.transform.position, m_SelfPlayer.transform);
            Item_t_item item = Config_t_item.Singleton.GetConfig( equipId );
            if(item != null)
            {
                // The item's f_Type2 chooses the camera focus: head-area slots, foot-area slots,
                // or body-wide and accessory slots. Any other type leaves every flag off, so the
                // default framing is kept.
                ItemCloth_3rdType cloth = (ItemCloth_3rdType)(byte)item.f_Type2;
                if(cloth == ItemCloth_3rdType.Hair || cloth == ItemCloth_3rdType.Coat || cloth == ItemCloth_3rdType.Pants || cloth == ItemCloth_3rdType.Top || cloth == ItemCloth_3rdType.Face || cloth == ItemCloth_3rdType.Finish)
                {
                    m_showHeadIng = true;
                }
                else if(cloth == ItemCloth_3rdType.Shoes || cloth == ItemCloth_3rdType.Leglet || cloth == ItemCloth_3rdType.Socks || cloth == ItemCloth_3rdType.Track)
                {
                    m_showFootIng = true;
                }
                else if(cloth == ItemCloth_3rdType.All || cloth == ItemCloth_3rdType.UpBody || cloth == ItemCloth_3rdType.AllBody || cloth == ItemCloth_3rdType.LeftShoulder ||
                    cloth == ItemCloth_3rdType.RightShoulder || cloth == ItemCloth_3rdType.Wing || cloth == ItemCloth_3rdType.LeftBangle || cloth == ItemCloth_3rdType.RightBangle ||
                    cloth == ItemCloth_3rdType.LeftHand || cloth == ItemCloth_3rdType.RightHand || cloth == ItemCloth_3rdType.Gloves || cloth == ItemCloth_3rdType.Ring ||
                     cloth == ItemCloth_3rdType.Badge || cloth == ItemCloth_3rdType.Skin || cloth == ItemCloth_3rdType.Vehicle || cloth == ItemCloth_3rdType.Sp_LeftHand ||
                      cloth == ItemCloth_3rdType.Sp_RightHand || cloth == ItemCloth_3rdType.ColorCloth)
                {
                    m_showMinddleIng = true;
                }
            }
            // The zoom runs alongside the focus flags and clears them when it zooms back out.
            GameDefine.Mono.StartCoroutine(PlayCamerMoveEffect());
            AudioManager.PlayAudio("catwalk_dressup", eAudioChannel.Sound_UI);
        }

        /// <summary>
        /// 放大镜头，镜头移动去，相当于，相机拉近人，突出装备部位。
        /// </summary>
        /// <returns></returns>
        private IEnumerator PlayCamerMoveEffect()
        {
            float moveToTime = 1.2f;
            float currentTime = 0;
            float moveOutTime = 0.8f;
            float targetPos = 6f;
            // Zooms from the walking maximum of 11 to 6 for head or body focus, and to 9 for leg
            // or foot focus.
            if(m_showLegIng || m_showFootIng)
            {
                targetPos = 9;
            }
            float currentDis = m_cameraMoveMaxDistance;
            // Zooms in for about 1.2 s and out for about 0.8 s, one step per frame. The distance
            // is only pushed to the window while walking, but the timing runs either way.
            while(currentTime <= moveToTime)
            {
                yield return null;
                currentTime += Time.deltaTime;
                currentDis = Mathf.SmoothDamp( currentDis, targetPos, ref m_curDis, MouseSmoothingFactor );
                if(m_playerMoveIng)
                {
                    m_battleWin.SetDistance( currentDis );
                }
            }
            // Clearing the focus here lets ChangeCameraTargetPos ease the target back to default
            // while the zoom goes out.
            m_showHeadIng = false; 
            m_showLegIng = false;
            m_showFootIng = false;
            m_showMinddleIng = false;
            currentTime = 0;
            targetPos = m_cameraMoveMaxDistance;
            while(currentTime <= moveOutTime)
            {
                yield return null;
                currentTime += Time.deltaTime;
                currentDis = Mathf.SmoothDamp( currentDis, m_cameraMoveMaxDistance, ref m_curDis, MouseSmoothingFactor );
                if(m_playerMoveIng)
                {
                    m_battleWin.SetDistance( currentDis );
                }
            }
        }

        private void NpcSelectEquip(uint equipId)
        {
            // The NPC's pick is dressed and scored the same way as the player's, and its animation
            // also gets the total before the add.
            m_npcSelectEquipIdList.Add(equipId);
            m_NpcPlayer.LoadAndPutOnCostume(new List<uint>() { equipId });
            int score = GetEquipScore(equipId);
            m_npcScoreList.Add(score);
            GameDefine.Mono.StartCoroutine(m_battleWin.PlayScoreElf(score,false,m_npcScore));
            m_npcScore += score;
        }

        private IEnumerator DelaySelectNpcEquip()
        {
            // Float Random.Range can return either end of 1 to 3 seconds.
            float delayTime = UnityEngine.Random.Range(1f, 3f);
            yield return new WaitForSeconds(delayTime);
        }
        public void OnTriggerExit(Collider other)
        {
            if (m_playerMoveIng == false)
            {
                return;
            }
            if(other.gameObject.name.Equals(m_SelfPlayer.gameObject.name))
            {
                // If the player never confirmed inside the box, a preview is confirmed now, which
                // also makes the NPC pick. With no preview only the NPC picks, so the player
                // scores nothing for this part and the result lists get no id for it.
                if(m_currentSelectEquip == false)
                {
                    if(m_playerSelectEquipId != 0)
                    {
                        PlayerSureSelectEquip( m_playerSelectEquipId );
                    }
                    else
                    {
                        if(m_equipIdList != null && m_equipIdList.Count > 0)
                        {
                            int index = UnityEngine.Random.Range(0, m_equipIdList.Count);
                            NpcSelectEquip(m_equipIdList[index]);
                        }
                    }
                    m_battleWin.SetPartInfoShow( false );
                }
                ChangePlayrMoveSpeed( m_playerNormalMoveSpeed );
                // After the last box, for example with m_currentIndex at 3 of 3 since it was
                // incremented on entry, the walk continues to the end point, where DelayGameOver
                // ends it.
                if(m_currentIndex >= m_maxMapNum)
                {
                    ChangePlayrMoveSpeed( m_playerNormalMoveSpeed );
                    GameDefine.Mono.StartCoroutine( DelayGameOver() );
                }
            }
        }

        private IEnumerator DelayGameOver()
        {
            // Checked once per frame. On reaching the end z, walking stops, both characters idle
            // and the queue moves on to ShowPlayerEffect.
            while(m_SelfPlayer.gameObject.transform.localPosition.z < m_PlayerEndPoint.transform.localPosition.z)
            {
                yield return null;
            }
            m_playerMoveIng = false;
            if(m_SelfPlayer != null)
            {
                m_SelfPlayer.PlayLoopAnim( "daiji" );
            }
            if(m_NpcPlayer != null)
            {
                m_NpcPlayer.PlayLoopAnim( "daiji" );
            }
            NextEvent();
        }

        public void ShowSelfPlayerGrade()
        {
            if(m_playerShowScoreIng)
            {
                return;
            }
            m_playerShowScoreIng = true;
            // The self player's rolled grade values are kept in m_getScore, because
            // ShowResultPanel later totals and sends them.
            m_getScore = GetScore(m_playerScoreList);
            GameDefine.Mono.StartCoroutine(PlayerShowTime(m_SelfPlayer,m_getScore));
        }

        /// <summary>
        /// 根据身体部位的总分，计算每个部位的分数，总分的分数根据部位的数量划分为8分，5分区间。规则是这样的。
        /// </summary>
        private List<byte> GetScore(List<int> equipScore)
        {
            // Compares the summed part scores with 8 and 5 points per part. With 3 parts, a total
            // of 24 or more rolls in [8, 11), 15 to 23 in [5, 8), and anything lower in [1, 5).
            // Integer Random.Range excludes the maximum, so the values are 8 to 10, 5 to 7 or 1 to
            // 4.
            int prefectScore = 8 * m_maxMapNum;
            int greatScore = 5 * m_maxMapNum;
            int getTotalScore = 0;
            foreach(int score in equipScore)
            {
                getTotalScore += score;
            }
            List<byte> getScoreList = new List<byte>();
            int minScore = 0;
            int maxScore = 0;
            if(getTotalScore >= prefectScore)
            {
                minScore = 8;
                maxScore = 11;
            }
            else if(getTotalScore >= greatScore)
            {
                minScore = 5;
                maxScore = 8;
            }
            else
            {
                minScore = 1;
                maxScore = 5;
            }
            int score1 = 0;
            // Three values are rolled whatever the part count.
            for(int i = 0 ; i < 3 ; i++)
            {
                score1 = UnityEngine.Random.Range(minScore, maxScore);
                getScoreList.Add((byte)score1);
            }
            return getScoreList;
        }

        private void MovePlayerToCenterPos()
        {
            if(m_movePlayer)
            {
                return;
            }
            m_movePlayer = true;
            // Also freezes the camera target. m_movePlayer is shared with MoveNpcToCenterPos and
            // is cleared when the walk ends.
            m_playerMoveOver = true;
            GameDefine.Mono.StartCoroutine(MoveToCenterPos( m_SelfPlayer ,true));
        }

        private void MoveNpcToCenterPos()
        {
            if(m_movePlayer)
            {
                return;
            }
            m_movePlayer = true;
            GameDefine.Mono.StartCoroutine(MoveToCenterPos(m_NpcPlayer,false));
        }

        /// <summary>
        /// 走到中心点,并面对中心点位置。
        /// </summary>
        /// <returns></returns>
        private IEnumerator MoveToCenterPos(NewPlayer.Player player,bool isPlayer)
        {
            // The player waits 0.5 s and the NPC 1 s before walking.
            if(isPlayer)
            {
                yield return new WaitForSeconds( 0.5f );
            }
            else
            {
                yield return new WaitForSeconds( 1f );
            }
            // The start position and walk time go into shared fields, so PlayerShowTime can walk
            // the same character back over the same time.
            playerOldPos = player.gameObject.transform.position;
            // Time is distance over the current speed; at speed 2, a 3-unit walk takes 1.5 s.
            m_playMoveTime = Vector3.Distance( m_VictoryDisplayPoint.transform.position, playerOldPos ) / m_playerMoveSpeed;
            float delayTime = 1f;
            player.gameObject.transform.LookAt(m_VictoryDisplayPoint.transform);
            player.PlayLoopAnim("bm_zoulu");
            MoveObjToTargetPos(player.gameObject, m_VictoryDisplayPoint.transform.position, m_playMoveTime);
            yield return new WaitForSeconds(m_playMoveTime);
            player.PlayLoopAnim("daiji");
            player.transform.localRotation = Quaternion.identity;
            yield return new WaitForSeconds(delayTime);
            NextEvent();
            // Cleared after moving on; the next step only runs on the next Update, so the other
            // character's walk to the center can start later.
            m_movePlayer = false;
        }

        /// <summary>
        /// 展示总等级，然后回到原来的位置。
        /// </summary>
        private IEnumerator PlayerShowTime(NewPlayer.Player player,List<byte> getScore)
        {
            float showTime = 0.5f;
            m_showScoreTime = true;
            // The loop below holds until the window calls ShowScoreBack.
            m_battleWin.ShowScore(getScore, ShowScoreBack);
            while(m_showScoreTime)
            {
                yield return null;
            }
            // The sum of the rolled values, for example 9 + 8 + 10 = 27. The score animation shows
            // it, and the same sum is added to that side's total.
            int index = 0;
            for(int i = 0 ; i < getScore.Count ; i++)
            {
                index += getScore[i];
            }
            // Comparing by reference decides which side's total grows.
            if(player == m_SelfPlayer)
            {
                int willGetScore = 0;
                for(int i = 0 ; i < m_getScore.Count ; i++)
                {
                    willGetScore += getScore[i];
                }
                GameDefine.Mono.StartCoroutine(m_battleWin.PlayScoreElf(index,true,m_playerScore));
                m_playerScore += willGetScore;
            }
            else
            {
                int willGetScore = 0;
                for(int i = 0 ; i < getScore.Count ; i++)
                {
                    willGetScore += getScore[i];
                }
                GameDefine.Mono.StartCoroutine(m_battleWin.PlayScoreElf(index,false,m_npcScore));
                m_npcScore += willGetScore;
            }
            // After 0.5 s the character turns and walks back to where MoveToCenterPos found it,
            // taking as long as the walk out.
            yield return new WaitForSeconds(showTime);
            player.gameObject.transform.LookAt(playerOldPos);
            player.PlayLoopAnim("bm_zoulu");
            MoveObjToTargetPos(player.gameObject, playerOldPos, m_playMoveTime);
            yield return new WaitForSeconds(m_playMoveTime);
            player.PlayLoopAnim("daiji");
            player.transform.localRotation = Quaternion.identity;
            yield return new WaitForSeconds(0.5f);
            NextEvent();
        }

        private void ShowScoreBack()
        {
            // Releases the wait loop in PlayerShowTime.
            m_showScoreTime = false;
        }

        private void MoveObjToTargetPos(GameObject go, Vector3 targetPos, float time, Action back = null)
        {
            // A linear tween over time seconds; back, if given, runs when it finishes. Callers
            // here pass no back and wait the same number of seconds instead.
            var tw = TweenPosition.Begin( go, time, targetPos );
            tw.method = UITweener.Method.Linear;
            tw.SetOnFinished( () => 
            {
                if(back != null)
                {
                    back();
                }
            } );
        }

        public void ShowNpcPlayerGrade()
        {
            if(m_npcShowScoreIng)
            {
                return;
            }
            m_npcShowScoreIng = true;
            // The NPC's grade values are rolled from its part scores but not stored; only its
            // total changes.
            List<byte> getScoreList = GetScore( m_npcScoreList );
            GameDefine.Mono.StartCoroutine(PlayerShowTime(m_NpcPlayer,getScoreList));
        }

        public void ShowNpcVictoryAction()
        {
            // Shares m_showVictoryActionIng with ShowPlayerVictoryAction; PlayVictoryActionBack
            // clears it 5 s later, before the player's step runs.
            if(m_showVictoryActionIng)
            {
                return;
            }
            m_showVictoryActionIng = true;
            PlayNpcVictoryAction();
        }

        public void ShowPlayerVictoryAction()
        {
            if(m_showVictoryActionIng)
            {
                return;
            }
            m_showVictoryActionIng = true;
            // Opens the action-card window and does not move on. The queue continues through
            // PlayPlayerVictoryAction (5 s after the card starts) or PlayNoAnimation (at once).
            UIManager.ShowUISync(UIFlag.ui_fashion_battle,UIFlag.ui_fashion_battle_actioncard,UIFlag.none,false);
        }

        public void PlayPlayerVictoryAction(uint actionId)
        {
            // Looks up the card config by id and plays it with the NPC as partner.
            Item_t_animation_card card = Config_t_animation_card.Singleton.GetConfig( actionId );
            PlayPlayerVictoryAction( card );
        }

        public void PlayPlayerVictoryAction(Item_t_animation_card card)
        {
            PlayCardAction( card, m_SelfPlayer, m_NpcPlayer );
        }

        private void PlayerCardActionNoBack(Item_t_animation_card card, NewPlayer.Player player1, NewPlayer.Player player2)
        {
            // A card for one player plays on player1 alone; any other count plays it with player2
            // as partner. Nothing is scheduled afterwards.
            if(card.f_player_count == 1)
            {
                PlayCardAnimation(card.f_id,player1,null);
            }
            else
            {
                PlayCardAnimation( card.f_id, player1, player2 );
            }
        }

        private void PlayCardAction(Item_t_animation_card card, NewPlayer.Player player1, NewPlayer.Player player2)
        {
            PlayerCardActionNoBack(card, player1, player2);
            // The queue moves on a fixed 5 seconds later, whatever the card's own length.
            GameDefine.Mono.StartCoroutine( PlayVictoryActionBack() );
        }

        public void PlayNpcVictoryAction()
        {
            // The stage's f_animationID lists the candidate cards; one is picked uniformly, and
            // the NPC plays it with the self player as partner.
            uint[] victoryActionIds = GameHelper.ParseUIntArray( ClientMiniGameFashionBattle.Singleton.CurrentCatWalk.f_animationID );
            uint actionId = victoryActionIds[UnityEngine.Random.Range( 0, victoryActionIds.Length )];
            Item_t_animation_card card = Config_t_animation_card.Singleton.GetConfig( actionId );
            PlayCardAction( card, m_NpcPlayer, m_SelfPlayer );
        }

        private IEnumerator PlayVictoryActionBack()
        {
            yield return new WaitForSeconds(5f);
            NextEvent();
            m_showVictoryActionIng = false;
        }

        

        private void PlayCardAnimation(uint actionId,NewPlayer.Player player,NewPlayer.Player askPlayer)
        {
            AnimationCard card = new AnimationCard(actionId);
            // Both characters are grounded and taken off vehicles before the card plays. When it
            // ends, player goes back to idle and to the position saved here, which undoes any
            // movement the card made. A null askPlayer means a solo card.
            player.Land();
            player.RideDownVehicle();
            Vector3 oldPlayerPos = player.gameObject.transform.position;
            if(askPlayer != null)
            {
                askPlayer.Land();
                askPlayer.RideDownVehicle();
                player.PlayCardAnimationHasBack( card, askPlayer, () => 
                {
                    IdleState idleState = CharacterStateFactory.GetIdleState();
                    player.stateController.ChangeState( idleState );
                    player.gameObject.transform.position = oldPlayerPos;
                } );
            }
            else
            {
                player.PlayCardAnimationHasBack( card,null, () => 
                {
                    IdleState idleState = CharacterStateFactory.GetIdleState();
                    player.stateController.ChangeState( idleState );
                    player.gameObject.transform.position = oldPlayerPos;
                } );
            }
        }

        public void PlayNoAnimation()
        {
            // Moves past the victory-action step when the player plays no card.
            NextEvent();
        }

        private int GetEquipScore(uint equipId)
        {
            // f_ItemScore holds one score per stage tag, counted from 1, so tag 2 reads scores[1].
            // A missing part config, a short list, or a tag of 0 (which wraps to uint.MaxValue)
            // all log and score 0.
            Item_t_catwalk_part part = Config_t_catwalk_part.Singleton.GetConfig( equipId );
            if(part == null)
            {
                UnityEngine.Debug.Log("t_catwalk_part is error = "+equipId.ToString());
                return 0;
            }
            uint orderId = ClientMiniGameFashionBattle.Singleton.CurrentCatWalkStage.f_StageTag;
            int[] scores = GameHelper.ParseIntArray( part.f_ItemScore );
            uint index = orderId - 1;
            if(scores != null && scores.Length > index)
            {
                return scores[index];
            }
            UnityEngine.Debug.Log( "t_catwalk_part is error = " + equipId.ToString() );
            return 0;
        }

        private PartScoreType GetScoreGrade( int score )
        {
            // 8 or more is Prefect, 5 to 7 is Great, and anything lower, including 0, is Cool.
            if(score >= 8)
            {
                return PartScoreType.Prefect;
            }
            else if(score >= 5)
            {
                return PartScoreType.Great;
            }
            return PartScoreType.Cool;
        }

        private void ShowFailAction()
        {
            if(m_showFailAction)
            {
                return;
            }
            // The loser plays card 4004 and moves the queue on after 5 s; the winner plays card
            // 4006 with no callback. A tie counts as a loss, matching IsWin's strict comparison.
            m_showFailAction = true;
            //输的一方播放失败动画
            Item_t_animation_card failCard = Config_t_animation_card.Singleton.GetConfig( 4004 );
            Item_t_animation_card playerCard = Config_t_animation_card.Singleton.GetConfig( 4006 );
            if(m_playerScore > m_npcScore)
            {
                PlayCardAction( failCard, m_NpcPlayer, m_SelfPlayer );
                PlayerCardActionNoBack( playerCard, m_SelfPlayer, m_NpcPlayer );
            }
            else
            {
                PlayCardAction( failCard, m_SelfPlayer, m_NpcPlayer );
                PlayerCardActionNoBack( playerCard, m_NpcPlayer, m_SelfPlayer );
            }
        }

        private void ShowResultPanel()
        {
            if(m_showResuletIng)
            {
                return;
            }
            // The last step; it never moves the queue on.
            m_showResuletIng = true;
            m_battleWin.SetUINodeActive(false);
            FashionBattleSettlementInfo info = new FashionBattleSettlementInfo();

            // score is the running total, which includes the part scores and the grade values
            // added in PlayerShowTime; totalScore is only the sum of the self player's three grade
            // values.
            info.isWin = IsWin();
            info.curStage = ClientMiniGameFashionBattle.Singleton.CurrentCatWalkStage.f_Stage_ID;
            info.score = m_playerScore;
            List<uint> ids = new List<uint>();
            // Works out the final outfit from the confirmed picks and stores its main-slot ids as
            // the equipped clothes.
            info.playerCloths = ChangeCloth(m_playerSelectEquipIdList, out ids);
            ClientMiniGameFashionBattle.Singleton.SetPlayerEquipedClothIds(ids);
            List<byte> partScores = new List<byte>();
            for(int i = 0 ; i < m_getScore.Count ; i++)
            {
                info.totalScore += m_getScore[i];
            }
            ClientMiniGameFashionBattle.Singleton.Settlementinfo = null;
            
            //结算界面参数
            ClientMiniGameFashionBattle.Singleton.Settlementinfo = info;
            // The grade list is copied before being cleared, so the sent list keeps its values.
            ClientMiniGameFashionBattle.Singleton.SendCatWalkResult( info.curStage, (uint)info.totalScore, info.isWin, m_selectPartItemId, new List<byte>(m_getScore) );
            m_getScore.Clear();
        }

        public void NextLevel()
        {
            // Same sequence as ReStartGame: tear down, restore the window's UI, then queue a full
            // reload and replay.
            UIMessageMgr.ShowLoadingWnd(0f);
            Dispose();
            m_battleWin.ResetUIShow();
            m_battleWin.SetUINodeActive( true );
            ReInitGame();
        }

        public void ReStartGame()
        {
            UIMessageMgr.ShowLoadingWnd( 0f );
            Dispose();
            m_battleWin.ResetUIShow();
            m_battleWin.SetUINodeActive( true );
            ReInitGame();
        }

        public void CloseBattle()
        {
            // Tears down the round, reloads the scene and player through the load-only queue, and
            // reopens the battle window; the show steps wait for InitMapInfo again.
            m_battleWin.ResetUIShow();
            m_battleWin.SetUINodeActive( false );
            Dispose();
            InitMapScenes();
            UI_FashionBattleWnd.Create();
        }

        public void Dispose()
        {
            // Stops step calls and walking first, then destroys spawned objects and releases
            // assets. Assets are set to null because the loaders only load when their field is
            // null. The room light is kept; DestoryLight removes it separately.
            m_eventList.Clear();
            m_curUpdate = null;
            m_playerMoveIng = false;
            if(m_MapDataInfoList != null)
            {
                foreach(MapDataInfo info in m_MapDataInfoList)
                {
                    UnityEngine.Object.Destroy( info.mapObj );
                }
                m_MapDataInfoList.Clear();
            }
            if(m_EndMapDataInfo != null)
            {
                UnityEngine.Object.Destroy( m_EndMapDataInfo.mapObj );
                m_EndMapDataInfo = null;
            }
            if(m_SelectPartMapInfo != null)
            {
                foreach(SelectPartMapInfo info in m_SelectPartMapInfo)
                {
                    UnityEngine.Object.Destroy( info.mapObj );
                }
                m_SelectPartMapInfo.Clear();
            }
            if(m_ScenesObj != null)
            {
                UnityEngine.Object.Destroy(m_ScenesObj);
            }
            if(m_SelfPlayer != null)
            {
                m_SelfPlayer.Destroy();
                m_SelfPlayer = null;
            }
            if(m_NpcPlayer != null)
            {
                m_NpcPlayer.Destroy();
                m_NpcPlayer = null;
            }
            if(m_ScenesModelAsset != null)
            {
                m_ScenesModelAsset.Destroy();
                m_ScenesModelAsset = null;
            }
            if(m_MapModelAsset != null)
            {
                m_MapModelAsset.Destroy();
                m_MapModelAsset = null;
            }
            if(m_EndMapModelAsset != null)
            {
                m_EndMapModelAsset.Destroy();
                m_EndMapModelAsset = null;
            }
            if(m_PartModelAsset != null)
            {
                m_PartModelAsset.Destroy();
                m_PartModelAsset = null;
            }
            if(m_DisplayEffect != null)
            {
                m_DisplayEffect.Destroy();
                m_DisplayEffect = null;
            }
            if(m_MoveEffectAssset != null)
            {
                m_MoveEffectAssset.Destroy();
                m_MoveEffectAssset = null;
            }
            // Releases each icon asset from the end backwards, then clears the list.
            for(int i = m_partImageAssetItems.Count - 1; i >= 0; i--)
            {
                m_partImageAssetItems[i].Destroy();
                m_partImageAssetItems[i] = null;
            }
            m_partImageAssetItems.Clear();
            if(m_VictoryDisplayPoint != null)
            {
                UnityEngine.Object.Destroy( m_VictoryDisplayPoint );
                m_VictoryDisplayPoint = null;
            }
            if(m_CameraTargetPoint != null)
            {
                UnityEngine.Object.Destroy( m_CameraTargetPoint );
                m_CameraTargetPoint = null;
            }
            if(m_MapStartPoint != null)
            {
                UnityEngine.Object.Destroy( m_MapStartPoint );
                m_MapStartPoint = null;
            }
            if(m_PlayerBirthPoint != null)
            {
                UnityEngine.Object.Destroy( m_PlayerBirthPoint );
                m_PlayerBirthPoint = null;
            }
            if(m_NpcBirthPoint != null)
            {
                UnityEngine.Object.Destroy( m_NpcBirthPoint );
                m_NpcBirthPoint = null;
            }
            if(m_DisplayEffectObj != null)
            {
                UnityEngine.Object.Destroy( m_DisplayEffectObj );
                m_DisplayEffectObj = null;
            }
            if(m_PlayerEndPoint != null)
            {
                UnityEngine.Object.Destroy( m_PlayerEndPoint );
                m_PlayerEndPoint = null;
            }
            if(m_MoveEffectObj != null)
            {
                UnityEngine.Object.Destroy( m_MoveEffectObj );
                m_MoveEffectObj = null;
            }
        }

        public void DestoryLight()
        {
            UnityEngine.Object.Destroy( LightObj );
            LightObj = null;
        }

        public bool IsWin()
        {
            // A strict comparison, so equal scores count as a loss.
            return m_playerScore > m_npcScore;
        }

        public void ShowBgm()
        {
            ShowBgmAudio();
            NextEvent();
        }

        private void ShowBgmAudio()
        {
            // Silences the room BGM module and paused BGM, then loops the catwalk track on the BGM
            // channel.
            AppInterface.BGMModule.GetBGM().SetDataState( false );
            AudioManager.PauseBGM();
            AudioManager.PlayAudio( "catwalk_bgm", eAudioChannel.BGM );
            AudioManager.GetAudioSource( eAudioChannel.BGM ).loop = true;
        }

        private List<ClientItemData> ChangeCloth(List<uint> IDs,out List<uint> clothIDs)
        {
            // Builds the result-screen outfit by laying the confirmed picks over the equipped
            // clothes, slot by slot. It returns null if no slot is filled, and clothIDs receives
            // only the main clothing slots.
            Dictionary<ItemCloth_3rdType, NewPlayer.PlayerCostumeBase> costumeItems = new Dictionary<ItemCloth_3rdType, NewPlayer.PlayerCostumeBase>();
            Dictionary<ItemCloth_3rdType, NewPlayer.PlayerCostumeBase> dictDefaultDefaultCloth = new Dictionary<ItemCloth_3rdType, NewPlayer.PlayerCostumeBase>( ItemCommonDef.ClothEnumComparer );
            Item_t_default_fashion headInfo = Config_t_default_fashion.Singleton.GetConfig( ClientPlayer.Singleton.RoleInfo.ModelID );
            Sex_Type sexType = (Sex_Type)(byte)headInfo.f_Gender;
            clothIDs = new List<uint>();

            // Equipped items keyed by their slot; when two share a slot, the first is kept.
            foreach(uint id in m_playerCurEquipIdList)
            {
               NewPlayer.PlayerCostumeBase costume = new NewPlayer.PlayerCostumeBase( id,sexType );
                if(!costumeItems.ContainsKey( costume.ItemType ))
                {
                    costumeItems.Add( costume.ItemType, costume );
                }
            }


            // Always true here, since the dictionary was just created. It gets the model's default
            // clothes, used to refill slots that a removed item covered.
            if(dictDefaultDefaultCloth.Count == 0)
            {
                for(Int32 i = 0; i < headInfo.ClothesID.Length; i++)
                {
                    NewPlayer.PlayerCostumeBase costume = new NewPlayer.PlayerCostumeBase( headInfo.ClothesID[i], sexType );
                    dictDefaultDefaultCloth.Add( costume.ItemType, costume );
                }
            }
            for(int i = 0 ; i < IDs.Count ; i++)
            {
                Item_t_item item = Config_t_item.Singleton.GetConfig( IDs[i] );
                if(item != null)
                {
                    // For each picked type, slots that clash are cleared, and a removed item that
                    // covered several slots has them refilled with defaults. For example, a type 6
                    // pick clears seven slots with no refill, and a type 3 pick over an AllBody
                    // item refills Hair, Coat and Pants.
                    if(item.f_Type2 == 4)
                    {
                        if(costumeItems.ContainsKey( ItemCloth_3rdType.All ))
                        {
                            costumeItems.Remove( ItemCloth_3rdType.All );
                        }
                        if(costumeItems.ContainsKey( ItemCloth_3rdType.UpBody))
                        {
                            costumeItems.Remove( ItemCloth_3rdType.UpBody );
                            costumeItems.Add( ItemCloth_3rdType.Hair, dictDefaultDefaultCloth[ItemCloth_3rdType.Hair] );
                        }
                        if(costumeItems.ContainsKey( ItemCloth_3rdType.AllBody ))
                        {
                            costumeItems.Remove(ItemCloth_3rdType.AllBody);
                            costumeItems.Add( ItemCloth_3rdType.Hair, dictDefaultDefaultCloth[ItemCloth_3rdType.Hair] );
                            costumeItems.Add( ItemCloth_3rdType.Shoes, dictDefaultDefaultCloth[ItemCloth_3rdType.Shoes] );
                        }
                        if(costumeItems.ContainsKey( ItemCloth_3rdType.Coat ))
                        {
                            costumeItems.Remove( ItemCloth_3rdType.Coat );
                        }
                        if(costumeItems.ContainsKey( ItemCloth_3rdType.Pants ))
                        {
                            costumeItems.Remove( ItemCloth_3rdType.Pants );
                        }
                    }
                    else if(item.f_Type2 == 6)
                    {
                        if(costumeItems.ContainsKey( ItemCloth_3rdType.AllBody ))
                        {
                            costumeItems.Remove(ItemCloth_3rdType.AllBody);
                        }
                        if(costumeItems.ContainsKey( ItemCloth_3rdType.All ))
                        {
                            costumeItems.Remove( ItemCloth_3rdType.All );
                        }
                        if(costumeItems.ContainsKey( ItemCloth_3rdType.UpBody ))
                        {
                            costumeItems.Remove(ItemCloth_3rdType.UpBody);
                        }
                        if(costumeItems.ContainsKey( ItemCloth_3rdType.Coat ))
                        {
                            costumeItems.Remove( ItemCloth_3rdType.Coat );
                        }
                        if(costumeItems.ContainsKey( ItemCloth_3rdType.Pants ))
                        {
                            costumeItems.Remove( ItemCloth_3rdType.Pants );
                        }
                        if(costumeItems.ContainsKey( ItemCloth_3rdType.Hair ))
                        {
                            costumeItems.Remove( ItemCloth_3rdType.Hair );
                        }
                        if(costumeItems.ContainsKey( ItemCloth_3rdType.Shoes ))
                        {
                            costumeItems.Remove( ItemCloth_3rdType.Shoes );
                        }
                    }
                    else if(item.f_Type2 == 5)
                    {
                        if(costumeItems.ContainsKey( ItemCloth_3rdType.UpBody ))
                        {
                            costumeItems.Remove(ItemCloth_3rdType.UpBody);
                        }
                        if(costumeItems.ContainsKey( ItemCloth_3rdType.AllBody ))
                        {
                            costumeItems.Remove( ItemCloth_3rdType.AllBody );
                            costumeItems.Add( ItemCloth_3rdType.Pants, dictDefaultDefaultCloth[ItemCloth_3rdType.Pants] );
                            costumeItems.Add( ItemCloth_3rdType.Shoes, dictDefaultDefaultCloth[ItemCloth_3rdType.Shoes] );
                        }
                        if(costumeItems.ContainsKey( ItemCloth_3rdType.All ))
                        {
                            costumeItems.Remove( ItemCloth_3rdType.All );
                            costumeItems.Add( ItemCloth_3rdType.Pants, dictDefaultDefaultCloth[ItemCloth_3rdType.Pants] );
                        }
                        if(costumeItems.ContainsKey( ItemCloth_3rdType.Hair ))
                        {
                            costumeItems.Remove( ItemCloth_3rdType.Hair );
                        }
                        if(costumeItems.ContainsKey( ItemCloth_3rdType.Coat ))
                        {
                            costumeItems.Remove( ItemCloth_3rdType.Coat );
                        }
                    }
                    else if(item.f_Type2 == 0)
                    {
                        if(costumeItems.ContainsKey( ItemCloth_3rdType.Hair ))
                        {
                            costumeItems.Remove( ItemCloth_3rdType.Hair );
                        }
                        if(costumeItems.ContainsKey( ItemCloth_3rdType.UpBody ))
                        {
                            costumeItems.Remove( ItemCloth_3rdType.UpBody );
                            costumeItems.Add( ItemCloth_3rdType.Coat, dictDefaultDefaultCloth[ItemCloth_3rdType.Coat] );
                        }
                        if(costumeItems.ContainsKey( ItemCloth_3rdType.AllBody ))
                        {
                            costumeItems.Remove( ItemCloth_3rdType.AllBody );
                            costumeItems.Add( ItemCloth_3rdType.Coat, dictDefaultDefaultCloth[ItemCloth_3rdType.Coat] );
                            costumeItems.Add( ItemCloth_3rdType.Pants, dictDefaultDefaultCloth[ItemCloth_3rdType.Pants] );
                            costumeItems.Add( ItemCloth_3rdType.Shoes, dictDefaultDefaultCloth[ItemCloth_3rdType.Shoes] );
                        }
                    }
                    else if(item.f_Type2 == 1)
                    {
                        if(costumeItems.ContainsKey( ItemCloth_3rdType.Coat ))
                        {
                            costumeItems.Remove( ItemCloth_3rdType.Coat );
                        }
                        if(costumeItems.ContainsKey( ItemCloth_3rdType.UpBody ))
                        {
                            costumeItems.Remove( ItemCloth_3rdType.UpBody );
                            costumeItems.Add( ItemCloth_3rdType.Hair, dictDefaultDefaultCloth[ItemCloth_3rdType.Hair] );
                        }
                        if(costumeItems.ContainsKey( ItemCloth_3rdType.AllBody ))
                        {
                            costumeItems.Remove( ItemCloth_3rdType.AllBody );
                            costumeItems.Add( ItemCloth_3rdType.Hair, dictDefaultDefaultCloth[ItemCloth_3rdType.Hair] );
                            costumeItems.Add( ItemCloth_3rdType.Pants, dictDefaultDefaultCloth[ItemCloth_3rdType.Pants] );
                            costumeItems.Add( ItemCloth_3rdType.Shoes, dictDefaultDefaultCloth[ItemCloth_3rdType.Shoes] );
                        }
                        if(costumeItems.ContainsKey( ItemCloth_3rdType.All ))
                        {
                            costumeItems.Remove( ItemCloth_3rdType.All );
                            costumeItems.Add( ItemCloth_3rdType.Pants, dictDefaultDefaultCloth[ItemCloth_3rdType.Pants] );
                        }
                    }
                    else if(item.f_Type2 == 2)
                    {
                        if(costumeItems.ContainsKey( ItemCloth_3rdType.Pants ))
                        {
                            costumeItems.Remove( ItemCloth_3rdType.Pants );
                        }
                        if(costumeItems.ContainsKey( ItemCloth_3rdType.AllBody ))
                        {
                            costumeItems.Remove( ItemCloth_3rdType.AllBody );
                            costumeItems.Add( ItemCloth_3rdType.Hair, dictDefaultDefaultCloth[ItemCloth_3rdType.Hair] );
                            costumeItems.Add( ItemCloth_3rdType.Coat, dictDefaultDefaultCloth[ItemCloth_3rdType.Coat] );
                            costumeItems.Add( ItemCloth_3rdType.Shoes, dictDefaultDefaultCloth[ItemCloth_3rdType.Shoes] );
                        }
                        if(costumeItems.ContainsKey( ItemCloth_3rdType.All ))
                        {
                            costumeItems.Remove( ItemCloth_3rdType.All );
                            costumeItems.Add( ItemCloth_3rdType.Coat, dictDefaultDefaultCloth[ItemCloth_3rdType.Coat] );
                        }
                    }
                    else if(item.f_Type2 == 3)
                    {
                        if(costumeItems.ContainsKey( ItemCloth_3rdType.Shoes ))
                        {
                            costumeItems.Remove( ItemCloth_3rdType.Shoes );
                        }
                        if(costumeItems.ContainsKey( ItemCloth_3rdType.AllBody ))
                        {
                            costumeItems.Remove( ItemCloth_3rdType.AllBody );
                            costumeItems.Add( ItemCloth_3rdType.Hair, dictDefaultDefaultCloth[ItemCloth_3rdType.Hair] );
                            costumeItems.Add( ItemCloth_3rdType.Coat, dictDefaultDefaultCloth[ItemCloth_3rdType.Coat] );
                            costumeItems.Add( ItemCloth_3rdType.Pants, dictDefaultDefaultCloth[ItemCloth_3rdType.Pants] );
                        }
                    }
                    // The pick then takes its own slot, replacing whatever is left there.
                    NewPlayer.PlayerCostumeBase cloth = new NewPlayer.PlayerCostumeBase(item.f_ItemID, sexType );
                    costumeItems[(ItemCloth_3rdType)item.f_Type2] = cloth;
                }
            }
            List<ClientItemData> IDList = new List<ClientItemData>();
            foreach(var entry in costumeItems)
            {
                ClientItemData data =new ClientItemData();
                data = ClientItemData.CreateItem( entry.Value.ItemID );
                // Every slot becomes a ClientItemData, but only these seven main slots go into
                // clothIDs.
                if(entry.Key == ItemCloth_3rdType.All || entry.Key == ItemCloth_3rdType.Hair || entry.Key == ItemCloth_3rdType.Coat || entry.Key == ItemCloth_3rdType.Shoes || entry.Key == ItemCloth_3rdType.UpBody || entry.Key == ItemCloth_3rdType.AllBody || entry.Key == ItemCloth_3rdType.Pants)
                {
                    clothIDs.Add( entry.Value.ItemID );
                }
                IDList.Add( data );
            }
            if(IDList.Count > 0)
            {
                return IDList;
            }
            return null;
        }

        #region XML_Model
        public void LoadScenes()
        {
            // Starts the load chain: scene, then runway, then the end stage together with boards
            // and effects. The queue moves on from the end-stage callback. If the scene asset
            // already exists nothing loads and the queue does not move, so Dispose must have
            // cleared it.
            if(m_loadScenes)
            {
                return;
            }
            UnityEngine.Debug.Log( "LoadScenes" );
            m_loadScenes = true;
            if(m_ScenesModelAsset == null)
            {
                m_ScenesModelAsset = new ModelAssetItem( ModelAssetHelp.SubFolder_MiniGame, ScenesModelName );
                m_ScenesModelAsset.Load( OnLoadScenesModelHandler );
            }
        }

        private void OnLoadScenesModelHandler()
        {
            UnityEngine.Debug.Log( "OnLoadScenesModelHandler" );
            m_ScenesObj = GameObject.Instantiate( m_ScenesModelAsset.Prefab ) as GameObject;
            m_ScenesObj.transform.localPosition = new Vector3(1.69f,4.78f,3.32f);
            m_ScenesObj.transform.localRotation = Quaternion.identity;
            m_ScenesObj.transform.localScale = Vector3.one;
            m_ScenesObj.name = "scenes";
            m_ScenesObj.SetActive( true );
            // Needs a DanceRoot object with a Main Camera child in the scene.
            Transform parent = GameObject.Find("DanceRoot").transform;
            LightObj =  AppInterface.RoomModule.GetRoomLight( parent.transform, 0.8f );
            CurrentCamera = parent.Find( "Main Camera" ).gameObject.GetComponent<Camera>();
            m_MapStartPoint = new GameObject();
            m_MapStartPoint.transform.localPosition = new Vector3(0f,0f,0f);
            m_MapStartPoint.name = "mapstartPoint";
            m_PlayerBirthPoint = new GameObject();
            // The player and NPC start points sit 1.2 units either side of the runway centre line.
            m_PlayerBirthPoint.transform.localPosition = new Vector3(1.2f,0f,0f);
            m_PlayerBirthPoint.name = "playerBirthPoint";
            m_NpcBirthPoint = new GameObject();
            m_NpcBirthPoint.transform.localPosition = new Vector3( -1.2f, 0f, 0f );
            m_NpcBirthPoint.name = "npcBirthPoint";
            LoadMap();
        }

        public void LoadMap()
        {
            UnityEngine.Debug.Log( "LoadMap" );
            if(m_MapModelAsset == null)
            {
                m_MapModelAsset = new ModelAssetItem( ModelAssetHelp.SubFolder_MiniGame, MapModelName );
                m_MapModelAsset.Load( OnLoadMapModelHandler );
            }
        }

        private IEnumerator LoadMapAsync()
        {
            ResourceRequest rsRequest = Resources.LoadAsync( MapModelName );
            while(!rsRequest.isDone)
            {
                yield return null;
            }
        }

        private void OnLoadMapModelHandler()
        {
            UnityEngine.Debug.Log( "OnLoadMapModelHandler" );
            float width = 3.0175f;
            // Spawns segments along z starting at 3.0175, 7.035 apart. With 3 parts they sit at
            // 3.0175, 10.0525, 17.0875 and 24.1225, and the last has no box.
            for(uint i = 0 ; i <= m_maxMapNum ; i++)
            {
                MapDataInfo info = new MapDataInfo();
                GameObject newMap = GameObject.Instantiate( m_MapModelAsset.Prefab ) as GameObject;
                newMap.transform.localPosition = new Vector3(0, -0.8f, width +  i * m_wight);
                newMap.transform.localScale = Vector3.one;
                newMap.name = "mapModel" + i;
                if(i < m_maxMapNum)
                {
                    newMap.AddComponent<FashionBattleBox>().SetBoxCenterAndSiz( boxPos, boxSize );
                }
                info.mapObj = newMap;
                m_MapDataInfoList.Add( info );
            }
            // These four loads start together, and only the end-stage callback moves the queue on.
            LoadEndMap();
            LoadSelectPartModel();
            LoadDisPlayEffectEffect();
            LoadPlayerShowEffect();
        }

        public void LoadEndMap()
        {
            UnityEngine.Debug.Log( "LoadEndMap" );
            if(m_EndMapModelAsset == null)
            {
                m_EndMapModelAsset = new ModelAssetItem( ModelAssetHelp.SubFolder_MiniGame, EndMapModelName );
                m_EndMapModelAsset.Load( OnLoadEndMapModelHandler );
            }
        }
        private IEnumerator LoadEndMapAsync()
        {
            ResourceRequest rsRequest = Resources.LoadAsync( EndMapModelName );
            while(!rsRequest.isDone)
            {
                yield return null;
            }
        }

        private void OnLoadEndMapModelHandler()
        {
            UnityEngine.Debug.Log( "OnLoadEndMapModelHandler" );
            // With 3 parts, 3.0175 + 21.105 + 3.5175 + 2.6635 - 0.9430003 - 0.0665 is about
            // 29.294, so the end point is near 28.294 on the player's lane and the victory point
            // near 30.294.
            float width = 3.0175f + m_maxMapNum * m_wight + 3.5175f + 2.6635f - 0.9430003f - 0.0665f;

            MapDataInfo info = new MapDataInfo();
            GameObject newMap = GameObject.Instantiate( m_EndMapModelAsset.Prefab ) as GameObject;
            newMap.transform.localPosition = new Vector3( 0, -0.8f, width );
            newMap.transform.localScale = Vector3.one;
            newMap.name = "endMap";
            info.mapObj = newMap;
            m_EndMapDataInfo = info;

            m_PlayerEndPoint = new GameObject();
            m_PlayerEndPoint.transform.localPosition = new Vector3(1.2f,0f,width - 1f);
            m_PlayerEndPoint.name = "EndPoint";

            m_VictoryDisplayPoint = new GameObject();
            m_VictoryDisplayPoint.transform.localPosition = new Vector3(0f,0f,width + 1f);
            m_VictoryDisplayPoint.name = "VictoryDisplayPoint";
            NextEvent();
        }

        public void LoadSelectPartModel()
        {
            UnityEngine.Debug.Log( "LoadSelectPartModel" );
            if(m_PartModelAsset == null)
            {
                m_PartModelAsset = new ModelAssetItem( ModelAssetHelp.SubFolder_MiniGame, PartModelName );
                m_PartModelAsset.Load( OnLoadSelectPartModelHandler );
            }
        }

        private IEnumerator LoadPartModeAsync()
        {
            ResourceRequest rsRequest = Resources.LoadAsync( PartModelName );
            while(!rsRequest.isDone)
            {
                yield return null;
            }
        }


        private void OnLoadSelectPartModelHandler()
        {
            UnityEngine.Debug.Log( "OnLoadSelectPartModelHandler" );
            m_SelectPartMapInfo = new List<SelectPartMapInfo>();
            // One board per stage part, placed 4.5175 ahead of the matching segment (7.535 for
            // segment 0), so parts must not outnumber the m_maxMapNum + 1 segments.
            for(int i = 0 ; i < parts.Length ; i++)
            {
                GameObject newMap = GameObject.Instantiate( m_PartModelAsset.Prefab ) as GameObject;
                newMap.transform.localScale = Vector3.one;
                newMap.name = "selectPartModel" + i;
                SelectPartMapInfo info = new SelectPartMapInfo();
                GameObject iconObj = newMap.transform.Find("icon").gameObject;
                // Reading renderer.material gives this board its own material copy, so each board
                // keeps its own icon texture.
                var material = iconObj.GetComponent<MeshRenderer>().material;
                material.shader = UnityEngine.Shader.Find( "Unlit/Transparent Colored" );
                MainImageAssetItem assest = new MainImageAssetItem( "FashionBattle/", "paizi" + parts[i], true, false );
                m_partImageAssetItems.Add(assest);
                // The icon is applied whenever its image finishes loading; the asset is kept in
                // m_partImageAssetItems for Dispose.
                assest.Load( () => 
                {
                    material.SetTexture( "_MainTex", assest.TexObject );
                } );
                info.mapObj = newMap;
                info.SetPartShow( false );
                Vector3 pos = m_MapDataInfoList[i].mapObj.transform.localPosition;
                info.SetPartPos(new Vector3(pos.x,pos.y,pos.z + 3.5175f + 1f));
                m_SelectPartMapInfo.Add( info );
            }
        }

        private void LoadDisPlayEffectEffect()
        {
            if(m_DisplayEffect == null)
            {
                m_DisplayEffect = new EffectAssetItem( EffectAssetHelp.Subfolder_Scene, DisPlayEffectName );
                m_DisplayEffect.Load( LoadEffectCallback );
            }
        }

        private void LoadEffectCallback()
        {
            // Kept inactive at double scale until PlayPlayerDisplayEffectObj attaches it.
            m_DisplayEffectObj = GameObject.Instantiate( m_DisplayEffect.Prefab ) as GameObject;
            m_DisplayEffectObj.name = "displayEffect";
            m_DisplayEffectObj.SetActive( false );
            m_DisplayEffectObj.transform.localPosition = Vector3.zero;
            m_DisplayEffectObj.transform.localScale = Vector3.one * 2f;
        }

        private void PlayPlayerDisplayEffectObj(Vector3 pos, Transform parent)
        {
            // Does nothing until the effect has loaded. Turning the object off and on replays it
            // even if it is already showing.
            if(m_DisplayEffectObj == null)
            {
                return;
            }
            m_DisplayEffectObj.transform.parent = parent;
            m_DisplayEffectObj.transform.position = pos;
            m_DisplayEffectObj.SetActive(false);
            m_DisplayEffectObj.SetActive( true );
        }

        private void LoadPlayerShowEffect()
        {
            if(m_MoveEffectAssset == null)
            {
                m_MoveEffectAssset = new EffectAssetItem( EffectAssetHelp.Subfolder_Scene, PlayeMoveShowEffectName );
                m_MoveEffectAssset.Load( LoadMoveShowEffectBack );
            }
        }

        private void LoadMoveShowEffectBack()
        {
            // Kept inactive until PlayPlayerMoveEffectObj attaches it to a character.
            m_MoveEffectObj = GameObject.Instantiate( m_MoveEffectAssset.Prefab ) as GameObject;
            m_MoveEffectObj.name = "playMoveEffect";
            m_MoveEffectObj.SetActive( false );
            m_MoveEffectObj.transform.localPosition = Vector3.zero;
            m_MoveEffectObj.transform.localScale = Vector3.one;
        }

        private void PlayPlayerMoveEffectObj(Vector3 pos,Transform parent)
        {
            // Uses the same restart as the display effect, but the position is in the parent's
            // local space.
            if(m_MoveEffectObj == null)
            {
                return;
            }
            m_MoveEffectObj.transform.parent = parent;
            m_MoveEffectObj.transform.localPosition = pos;
            m_MoveEffectObj.SetActive(false);
            m_MoveEffectObj.SetActive(true );
        }

        private void ChangePlayrMoveSpeed(float speed)
        {
            // The walk animation rate follows the speed ratio: 0.5 / 2 plays it at a quarter of
            // its rate, and 2 / 2 at its normal rate. Both players must exist, since the helper
            // reads their components without a null check.
            m_playerMoveSpeed = speed;
            float attackSpeed = m_playerMoveSpeed / m_playerNormalMoveSpeed;
            ChangePlayerAnimationSpeed( m_SelfPlayer, attackSpeed );
            ChangePlayerAnimationSpeed( m_NpcPlayer, attackSpeed );
        }

        private void ChangePlayerAnimationSpeed(NewPlayer.Player player, float speed)
        {
            // Needs an Animation component on the model; only the bm_zoulu clip is rescaled, and a
            // model without that clip is left unchanged.
            AnimationState animationState = player.gameObject.GetComponent<Animation>()["bm_zoulu"];
            if(animationState != null)
            {
                animationState.speed = speed;
            }
        }
        #endregion
    }
}
