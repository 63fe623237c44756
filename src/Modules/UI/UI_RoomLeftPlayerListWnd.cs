/*
 * Left-side room panel with two toggled tabs. The player tab lists everyone in the current room;
 * the NPC tab lists guide entries enabled for the room's stage. Both tabs use wrap-content pools,
 * whose cells are bound by index through the init callbacks. A tweened drawer slides the player
 * panel open and closed. The drawer and its toggle button are shifted by the safe-area width when
 * the window is shown and again on each open or close. OnShowWnd runs OnInitInfo first and only
 * then records the tween's start position, so later close animations can be computed from that
 * base.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using ClientData;
using Common;

namespace Modules.UI
{
    public class UI_RoomLeftPlayerListWnd : UIWndBase
    {
        [SerializeField] private UIWrapContentHelper cellPlayerContent;
        [SerializeField] private GameObject playerPrefab;
        [SerializeField] private TweenPosition playerTweenPos;
        [SerializeField] private UISprite btnOpenPlayer;
        [SerializeField] private GameObject playerCollider;
        [SerializeField] private UIWrapContentHelper npcCellContent;
        [SerializeField] private GameObject npcPrefab;
        [SerializeField] private UIToggle checkPlayer;
        [SerializeField] private UIToggle checkNpc;
        [SerializeField] private UISprite spritePlayer;
        [SerializeField] private GameObject playerRoot;
        [SerializeField] private GameObject npcRoot;
        /// <summary>
        /// Serialized and never changed here, so the initial reverse play in OnInitInfo runs on
        /// every show while it is true.
        /// </summary>
        [SerializeField] private bool isFirstTweenLeft = true; // 第一次将界面移走
        private List<UI_Cell_RoomPlayerInfo> listCellPlayer = new List<UI_Cell_RoomPlayerInfo>();
        private List<UI_Cell_NPCInfo> listCellNpc = new List<UI_Cell_NPCInfo>();
        /// <summary>
        /// Replaced on each refresh with the room's live player list rather than copied, so it
        /// holds whatever that list holds.
        /// </summary>
        private List<RoomPlayerData> listPlayerData = new List<RoomPlayerData>();
        private List<Item_t_world_guide> npcConfigList = new List<Item_t_world_guide>();
        private int playerCount;
        /// <summary>
        /// Starts false, so the first click opens the drawer.
        /// </summary>
        private bool isOpenPanel;

        /// <summary>
        /// Closed-position x of the drawer tween, recorded in OnShowWnd; the close path offsets
        /// from this instead of compounding on the current from value.
        /// </summary>
        private Vector3 originTpPlayerPanelFrom = Vector3.zero;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_room_left_player_list;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(btnOpenPlayer.cachedGameObject).onClick = OnClickBtnOpenPlayerPanel;
            UIEventListener.Get(playerCollider).onClick = OnClickBtnOpenPlayerPanel;
            EventDelegate.Set(checkPlayer.onChange, OnTogglePlayerList);
            EventDelegate.Set(checkNpc.onChange, OnToggleMapList);
            cellPlayerContent.onInitItem = OnInitializeItemPlayer;
            npcCellContent.onInitItem = OnInitializeItemNpc;
            // Attaches safe-area adaptation to Panel/Root, which OnShowWnd and the click handler
            // later look up to read the width w.
            SafeArea.AddComponent(transform.Find("Panel/Root"), ESafeArea.Left, null, false, ESafeAreaOffset.All);
        }

        public override void OnShowWnd(UIWndData wndData = null)
        {
            base.OnShowWnd(wndData);
            OnInitInfo();
            // Recorded after OnInitInfo, so it is the tween's from value at the moment the window
            // shows.
            originTpPlayerPanelFrom = playerTweenPos.from;
            Transform trans = transform.Find("Panel/Root");
            if (trans != null && trans.GetComponent<SafeArea>() != null)
            {
                SafeArea anchor = trans.GetComponent<SafeArea>();
                anchor.OnAdaptation();
                // Moves the drawer left and the toggle button right by the same safe-area width.
                // With w = 40, for example, the drawer goes from x 0 to -40 and the button from
                // 100 to 140.
                playerTweenPos.transform.localPosition = new Vector3(playerTweenPos.transform.localPosition.x - anchor.w,
                    playerTweenPos.transform.localPosition.y, playerTweenPos.transform.localPosition.z);
                btnOpenPlayer.transform.localPosition = new Vector3(btnOpenPlayer.transform.localPosition.x + anchor.w,
                    btnOpenPlayer.transform.localPosition.y, btnOpenPlayer.transform.localPosition.z);
            }
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        private void OnInitInfo()
        {
            // Cell objects are instantiated only once per pool; later shows reuse the cached
            // component lists.
            if (!cellPlayerContent.WasInitPrefab)
            {
                List<GameObject> lstCellObjs = cellPlayerContent.PrepareCell(playerPrefab);
                for (int i = 0, cnt = lstCellObjs.Count; i < cnt; ++i)
                {
                    UI_Cell_RoomPlayerInfo cellInfo = lstCellObjs[i].GetComponent<UI_Cell_RoomPlayerInfo>();
                    listCellPlayer.Add(cellInfo);
                }
            }

            if (isFirstTweenLeft)
            {
                playerTweenPos.PlayReverse();
            }


            // Snaps the drawer to its closed position and disables the tween, so the panel always
            // shows closed and isOpenPanel false matches it.
            playerTweenPos.cachedTransform.localPosition = playerTweenPos.from;
            playerTweenPos.enabled = false;
            // Passing true resets the scroll view as well as the cell positions.
            RefreshPlayerPanel(true);

            if (!npcCellContent.WasInitPrefab)
            {
                List<GameObject> lstCellObjs = npcCellContent.PrepareCell(npcPrefab);
                for (int i = 0, cnt = lstCellObjs.Count; i < cnt; ++i)
                {
                    UI_Cell_NPCInfo cellInfo = lstCellObjs[i].GetComponent<UI_Cell_NPCInfo>();
                    listCellNpc.Add(cellInfo);
                }
            }

            uint stageid = AppInterface.RoomModule.GetRoom().RoomParam.m_StageID;
            //NPC引导类型
            for (int i = 0; i < Config_t_world_guide.Singleton.Array.Length; i++)
            {
                if (Config_t_world_guide.Singleton.Array[i].f_SceneID == stageid &&
                    Config_t_world_guide.Singleton.Array[i].f_open == 1)
                {
                    npcConfigList.Add(Config_t_world_guide.Singleton.Array[i]);
                }
            }

            // Sizing the pool to the list length makes the wrap content call OnInitializeItemNpc
            // for each visible index.
            npcCellContent.SetItemRange(npcConfigList.Count);
            npcCellContent.ResetPanelAndClildPos();
        }

        // 玩家列表
        void RefreshPlayerPanel(bool isResetPanel)
        {
            listPlayerData = ClientData.ClientRoom.Singleton.CurrRoomInfo.AllPlayer;
            playerCount = listPlayerData.Count;
            cellPlayerContent.SetItemRange(playerCount);
            if (isResetPanel)
            {
                cellPlayerContent.ResetPanelAndClildPos();
            }
            else
            {
                cellPlayerContent.ResetChildPositions();
            }
        }

        /// <summary>
        /// 打开玩家列表
        /// </summary>
        /// <param name="go"></param>
        void OnClickBtnOpenPlayerPanel(GameObject go)
        {
            // Each click flips the state, and the sprite, button offset and tween direction follow
            // the new value.
            isOpenPanel = !isOpenPanel;
            Transform trans = transform.Find("Panel/Root");
            if (isOpenPanel)
            {
                btnOpenPlayer.spriteName = "s_jiantou1";
                if (trans != null && trans.GetComponent<SafeArea>() != null)
                {
                    SafeArea anchor = trans.GetComponent<SafeArea>();
                    // On open the button moves left by the safe-area width, undoing the rightward
                    // shift applied on show or on the last close.
                    btnOpenPlayer.transform.localPosition = new Vector3(
                        btnOpenPlayer.transform.localPosition.x - anchor.w,
                        btnOpenPlayer.transform.localPosition.y, btnOpenPlayer.transform.localPosition.z);
                }

                playerTweenPos.PlayForward();
            }
            else
            {
                btnOpenPlayer.spriteName = "s_jiantou2";
                if (trans != null && trans.GetComponent<SafeArea>() != null)
                {
                    SafeArea anchor = trans.GetComponent<SafeArea>();
                    // Close animates toward the recorded closed x minus the safe-area width,
                    // matching the offset given to the drawer in OnShowWnd.
                    playerTweenPos.from.x = originTpPlayerPanelFrom.x - anchor.w;
                    playerTweenPos.SetOnFinished(() =>
                    {
                        // The finished callback also fires after forward plays, so the button is
                        // moved back only when a reverse play finishes.
                        if (playerTweenPos.direction != AnimationOrTween.Direction.Reverse)
                        {
                            return;
                        }
                        btnOpenPlayer.transform.localPosition = new Vector3(
                            btnOpenPlayer.transform.localPosition.x + anchor.w,
                            btnOpenPlayer.transform.localPosition.y, btnOpenPlayer.transform.localPosition.z);
                        playerTweenPos.RemoveOnFinished(new EventDelegate(() =>
                        {
                            btnOpenPlayer.transform.localPosition = new Vector3(
                                btnOpenPlayer.transform.localPosition.x + anchor.w,
                                btnOpenPlayer.transform.localPosition.y, btnOpenPlayer.transform.localPosition.z);
                        }));
                    });
                }
                
                playerTweenPos.PlayReverse();
            }
        }

        void OnInitializeItemPlayer(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // minIndex is the data index for this pooled cell; past the end of the list the cell
            // is hidden, not bound.
            if (minIndex >= playerCount)
            {
                listCellPlayer[wrapIndex].Hide();
                return;
            }
            listCellPlayer[wrapIndex].Show(listPlayerData[minIndex]);
        }

        void OnInitializeItemNpc(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // Same index mapping as the player list, but visibility is set through the cell's Show
            // property.
            UI_Cell_NPCInfo cellInfo = listCellNpc[wrapIndex];
            if (minIndex >= npcConfigList.Count)
            {
                cellInfo.Show = false;
                return;
            }
            cellInfo.Show = true;
            cellInfo.Reset(npcConfigList[minIndex], false);
        }

        void OnTogglePlayerList()
        {
            // onChange fires for both toggle states, so work happens only for the one turning on.
            if (checkPlayer.value)
            {
                playerRoot.SetActive(true);
                npcRoot.SetActive(false);
                // Switching back to players reloads the room's player list, so joins and leaves
                // since the last refresh appear.
                RefreshPlayerPanel(true);
            }
        }

        void OnToggleMapList()
        {
            if (checkNpc.value)
            {
                playerRoot.SetActive(false);
                npcRoot.SetActive(true);
            }
        }
    }
}
