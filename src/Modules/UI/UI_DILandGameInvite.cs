/*
 * Lays out one UI_DILandGamePlayerInfo card per seat under gameInvateRoot for the Conheart and
 * Shark game types, which map to the link and bite messages of ClientDreamIsLand. OnShowWnd takes
 * an AllPlayerInfo from the window data, records the local seat, game type and seat list, and
 * builds either the inviting layout or the playing layout. After that, the ClientDreamIsLand
 * events subscribed in RegisterMessage keep the seats in step. Invite updates rewrite cards in
 * place, player-info refreshes destroy and rebuild them, and turn events enlarge the active card.
 * Start, exit, finish and invite-type events switch to the playing layout or close the window.
 * otherList, teamCapacity, m_PlayerInfos and preId are the state these handlers share, so every
 * rebuild goes through ClearAll before a new layout is generated.
 */
using ClientData;
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_DILandGameInvite : UIWndBase
    {
        #region 组件引用
        [SerializeField] Transform prefabPlayerInfo;
        [SerializeField] Transform gameInvateRoot;
        [SerializeField] GameObject m_btnBack;
        [SerializeField] GameObject m_btnBack2;
        [SerializeField] GameObject m_btnStartTwo;
        [SerializeField] GameObject m_btnStartSix;
        [SerializeField] GameObject m_SixPerson;
        [SerializeField] GameObject m_TwoPerson;
        [SerializeField] GameObject LableMember;
        [SerializeField] UISprite SpriteInviteBG;
        [SerializeField] UISprite SpriteGameBG;
        [SerializeField] private GameObject m_mask;
        List<UI_DILandGamePlayerInfo> m_PlayerInfos;
        /// <summary>
        /// Horizontal spacing in local units between neighbouring cards; both layout methods place
        /// each seat at a multiple of it.
        /// </summary>
        int size=150;

        #endregion

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_dreamisland_gameinvite;
        }
        /// <summary>
        /// Caches the local RoleInfo in data once, and ShowPlayerInfos and ShowSingle later use it
        /// for the player's own card. Both start buttons share one handler that branches on
        /// GameType, and both back buttons share the confirm-and-exit handler.
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            data = CSingleton<ClientPlayer>.Singleton.RoleInfo;
            UIEventListener.Get(m_btnStartTwo).onClick = OnClickStartGame;
            UIEventListener.Get(m_btnStartSix).onClick = OnClickStartGame;
            UIEventListener.Get(m_btnBack).onClick = OnClickBack;
            UIEventListener.Get(m_btnBack2).onClick = OnClickBack;
        }
        #region 注册事件
        /// <summary>
        /// Each subscription here has a matching removal in RemoveMessage. BiteExit and LinkExitRes
        /// both go to OnGameExit, and the QuitGameOnLeaveDILand broadcast runs the same exit path
        /// as the back button, without its confirmation box.
        /// </summary>
        public override void RegisterMessage()
        {
            CSingleton<ClientDreamIsLand>.Singleton.BiteInviteInfo += OnInviteSuccess;
            CSingleton<ClientDreamIsLand>.Singleton.BiteStartRes += InviteToPlaying;
            CSingleton<ClientDreamIsLand>.Singleton.BitePlayerInfo += OnReflashPlayInfo;
            CSingleton<ClientDreamIsLand>.Singleton.BiteWhoseTurn += OnWhoseTurn;
            CSingleton<ClientDreamIsLand>.Singleton.BiteExit += OnGameExit;
            CSingleton<ClientDreamIsLand>.Singleton.BiteFinish += OnBiteFinish;
            CSingleton<ClientDreamIsLand>.Singleton.LinkExitRes  += OnGameExit;
            CSingleton<ClientDreamIsLand>.Singleton.LandLinkStartRes += OnLinkStartRes;
            CSingleton<ClientDreamIsLand>.Singleton.OnInviteClose += InviteToOtherAndCloseWnd;
            Common.Messenger.Messenger.AddListener("QuitGameOnLeaveDILand", ExitInvite);
        }

        /// <summary>
        /// Any bite-finish notification closes the window, whatever its payload.
        /// </summary>
        private void OnBiteFinish(List<DreamIslandBiteFinish> obj)
        {
            Close();
        }

        public override void RemoveMessage()
        {
            CSingleton<ClientDreamIsLand>.Singleton.BiteInviteInfo -= OnInviteSuccess;
            CSingleton<ClientDreamIsLand>.Singleton.BiteStartRes -= InviteToPlaying;
            CSingleton<ClientDreamIsLand>.Singleton.BitePlayerInfo -= OnReflashPlayInfo;
            CSingleton<ClientDreamIsLand>.Singleton.BiteWhoseTurn -= OnWhoseTurn;
            CSingleton<ClientDreamIsLand>.Singleton.BiteExit -= OnGameExit;
            CSingleton<ClientDreamIsLand>.Singleton.LinkExitRes -= OnGameExit;
            CSingleton<ClientDreamIsLand>.Singleton.LandLinkStartRes -= OnLinkStartRes;
            CSingleton<ClientDreamIsLand>.Singleton.BiteFinish -= OnBiteFinish;
            CSingleton<ClientDreamIsLand>.Singleton.OnInviteClose -= InviteToOtherAndCloseWnd;
            Common.Messenger.Messenger.RemoveListener("QuitGameOnLeaveDILand", ExitInvite);
        }
        #endregion

        #region 游戏初始化
        /// <summary>
        /// Seat index of the local player in otherList; seat 0 is treated as the captain's seat.
        /// </summary>
        int myIndex;
        RoleInfoData data;
        /// <summary>
        /// Current mode; after OnShowWnd only InviteToPlaying changes it, and only from
        /// SharkInviting to SharkPlaying.
        /// </summary>
        eGamesType GameType;
        /// <summary>
        /// 邀请列表 从0号位开始
        /// </summary>

        List<uint> otherList;
        /// <summary>
        /// Without an AllPlayerInfo in ExData the method returns right after showing the root, so
        /// no cards are built and the fields keep their earlier values. CloseGameBtn is invoked at
        /// the end, and ExitInvite and InviteToOtherAndCloseWnd invoke the paired OpenGameBtn when
        /// leaving.
        /// </summary>
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            SetActiveByRoot(true);
            AllPlayerInfo allPlayerInfo = wndData.ExData as AllPlayerInfo;
            if (null == allPlayerInfo) return;
            myIndex = allPlayerInfo.MySelfIndex;
            GameType = allPlayerInfo.GameType;
            otherList = allPlayerInfo.allPlayers;
            switch (GameType)
            {
                case eGamesType.ConheartInviting:
                    ShowInviting(allPlayerInfo);
                    break;
                case eGamesType.ConheartPlaying:
                    ShowPlaying();
                    break;
                case eGamesType.SharkInviting:
                    ShowInviting(allPlayerInfo);
                    break;
                case eGamesType.SharkPlaying:
                    ShowPlaying();
                    break;
            }
            CSingleton<ClientDreamIsLand>.Singleton.CloseGameBtn?.Invoke();
        }

        /// <summary>
        /// 开始游戏
        /// </summary>
        private void OnClickStartGame(GameObject btn)
        {
            // Conheart only sends the request and waits for LandLinkStartRes, which reaches
            // OnLinkStartRes. Shark sends the request and switches to the playing layout at once;
            // the later BiteStartRes runs InviteToPlaying again and rebuilds the cards from the
            // filtered list.
            switch (GameType)
            {
                case eGamesType.ConheartInviting:
                    CSingleton<ClientDreamIsLand>.Singleton.SendMsgDreamIsLandLinkStart();
                    break;
                case eGamesType.SharkInviting:
                    CSingleton<ClientDreamIsLand>.Singleton.SendDreamIsLandBiteStart();
                    InviteToPlaying();
                   break;
            }
        }

        /// <summary>
        /// Absent seats are dropped first, so the playing layout and its team ID see only players
        /// still in the room. ClearAll has to run before ShowPlaying, because ShowPlaying starts a
        /// fresh m_PlayerInfos list and the old card objects would otherwise stay under the root.
        /// </summary>
        private void InviteToPlaying()
        {
            CheckIcon(otherList);
            if (GameType == eGamesType.SharkInviting)
            {
                GameType = eGamesType.SharkPlaying;
            }
            ClearAll();
            ShowPlaying();
            m_mask.SetActive(false);
        }

        private void OnClickBack(GameObject btn)
        {
            // The exit happens only if the player confirms the box.
            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("IsSureQuitRoom"), () =>
            {
                ExitInvite();
            });
        }

        /// <summary>
        /// Picks the link-exit or bite-exit request from GameType, re-enables the game button and
        /// closes locally without waiting for the server's exit notification.
        /// </summary>
        private void ExitInvite()
        {
            switch (GameType)
            {
                case eGamesType.ConheartInviting:
                    CSingleton<ClientDreamIsLand>.Singleton.SendMsgDreamIsLandLinkExit();
                    break;
                case eGamesType.ConheartPlaying:
                    CSingleton<ClientDreamIsLand>.Singleton.SendMsgDreamIsLandLinkExit();
                    break;
                case eGamesType.SharkInviting:
                    CSingleton<ClientDreamIsLand>.Singleton.SendMsgDreamIsLandBiteExit();
                    break;
                case eGamesType.SharkPlaying:
                    CSingleton<ClientDreamIsLand>.Singleton.SendMsgDreamIsLandBiteExit();
                    break;
            }
            CSingleton<ClientDreamIsLand>.Singleton.OpenGameBtn?.Invoke();
            Close();
        }

        /// <summary>
        /// 将不在场的人的ID排除掉
        /// </summary>
        /// <param name="list"></param>
        private void CheckIcon(List<uint> list)
        {
            // Builds a new list instead of removing in place. An ID survives only if it is
            // non-zero and the current room still has a player with it, so [7, 0, 9] with 9 gone
            // becomes [7], and the survivors keep their relative order.
            List<uint> newList = new List<uint>();
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != 0&&Common.AppInterface.RoomModule.GetRoom().GetRoomPlayer(list[i])!=null)
                {
                    newList.Add(list[i]);
                }
            }
            otherList = newList;
        }

        #endregion

        /// <summary>
        /// 邀请人数
        /// </summary>
        int teamCapacity;

        #region 邀请界面相关
        /// <summary>
        /// True when the local player holds seat 0, or after OnInviteSuccess, when they own the
        /// first ID; only the captain sees the six-seat start button.
        /// </summary>
        bool isCaptain;
        /// <summary>
        /// True only for ConheartInviting, the two-seat layout; it changes the centring, the
        /// background widths and which of m_SixPerson and m_TwoPerson is shown.
        /// </summary>
        bool isStartUp;
        /// <summary>
        /// 邀请界面
        /// </summary>
        private void ShowInviting(AllPlayerInfo all)
        {
            isCaptain = false;
            isStartUp = false;
            if (myIndex == 0)
            {
                isCaptain = true;
            }
            if (GameType == eGamesType.ConheartInviting)
            {
                isStartUp = true;
                SpriteInviteBG.width = 450;
            }
            // Pads otherList with one zero per open invite slot, so teamCapacity below counts
            // filled and empty seats alike; a zero ID later renders as an invite button.
            for (int i = 0; i < all.inviterCount; i++)
            {
                otherList.Add(0);
            }
            // The six-seat start button is shown to the captain only, and the member label to
            // everyone else; in the Conheart two-seat layout both stay hidden.
            m_btnStartSix.SetActive(isCaptain && !isStartUp);
            LableMember.SetActive(!isCaptain && !isStartUp);
            teamCapacity = otherList.Count;
            GeneratenNewInvite(myIndex);
            m_mask.SetActive(true);
        }
        
        private void GeneratenNewInvite(int myIndex)
        {
            // m_PlayerInfos is replaced without destroying earlier cards, so a caller that
            // rebuilds clears the old ones with ClearAll first, as OnReflashPlayInfo does.
            m_PlayerInfos = new List<UI_DILandGamePlayerInfo>();
            gameInvateRoot.localPosition = new Vector3(50, -65.87f);
            int a;
            // Seat a is placed at x = 0 before the offset b, and for an even count b shifts every
            // card by half a spacing to centre the row. Six Shark seats give a = 3 and b = 75, so
            // x runs -375, -225 … 375. Two Conheart seats give a = 1 and b = 75, so -75 and 75.
            // Three Shark seats give a = 1 and b = 0, so -150, 0 and 150.
            if (isStartUp)
            {
                a = (teamCapacity + 1) / 2;
            }
            else
            {
                a = teamCapacity / 2;
            }
            int b;
            if (teamCapacity % 2 == 0)
            {
                b = size / 2;
            }
            else
            {
                b = 0;
            }
            for (int i = 0; i < teamCapacity; i++)
            {
                Transform gameInvate = Instantiate<Transform>(prefabPlayerInfo, gameInvateRoot);
                int c = (i - a) * size + b;
                gameInvate.localPosition = new Vector3(c, 0f);
                // teamCapacity can exceed otherList.Count when OnReflashPlayInfo passes in a
                // shorter list without recomputing it, and those extra seats render as empty
                // invite slots.
                if (i < otherList.Count)
                {
                    // The local player's own data is used only for seat 0. Every other non-zero
                    // seat is looked up by ID in the room.
                    if (i == myIndex && i == 0)
                    {
                        RoleInfoData data = CSingleton<ClientPlayer>.Singleton.RoleInfo;
                        gameInvate.GetComponent<UI_DILandGamePlayerInfo>().InitInfo(i + 1, data.RoleID, data.RoleSex,data.RoleName, GameType);
                    }
                    else if (otherList[i] == 0)
                    {
                        gameInvate.GetComponent<UI_DILandGamePlayerInfo>().InitInfo(i + 1, GameType);
                    }
                    else
                    {
                        gameInvate.GetComponent<UI_DILandGamePlayerInfo>().InitInfo(i + 1, otherList[i],GameType);
                    }
                }
                else
                {
                    gameInvate.GetComponent<UI_DILandGamePlayerInfo>().InitInfo(i + 1, GameType);
                } 
                gameInvate.gameObject.SetActive(true);
                m_PlayerInfos.Add(gameInvate.GetComponent<UI_DILandGamePlayerInfo>());                
            }
            // Exactly one of the two frames is shown, chosen by isStartUp.
            m_SixPerson.SetActive(!isStartUp);
            m_TwoPerson.SetActive(isStartUp);
        }

        #endregion

        #region 游戏进行界面相关
        bool isGetPlayerInfo = false;
        /// <summary>
        /// 游戏进行界面
        /// </summary>
        private void ShowPlaying()
        {
            gameInvateRoot.localPosition = new Vector3(0, -65.87f);
            m_btnStartSix.SetActive(false);
            LableMember.SetActive(false);
            teamCapacity = otherList.Count;
            m_PlayerInfos = new List<UI_DILandGamePlayerInfo>();
            // More than one seat uses the per-seat layout; otherwise only the local player's card
            // is shown.
            isGetPlayerInfo = teamCapacity > 1;
            if (isGetPlayerInfo)
            {
                ShowPlayerInfos();
            }           
            else
            {
                ShowSingle();
            }
            SpriteInviteBG.gameObject.SetActive(false);
            SpriteGameBG.gameObject.SetActive(true);
            SpriteGameBG.spriteName = "shark_headback";
            m_btnBack.SetActive(false);
            // Background width is 150 per seat, plus one extra seat when isStartUp is true; four
            // seats give 600, or 750 with isStartUp.
            if (isStartUp)
            {
                SpriteGameBG.width = (teamCapacity + 1) * 150;
            }
            else
            {
                SpriteGameBG.width = teamCapacity * 150;
            }
            // The seat-0 ID, the same one OnInviteSuccess uses to decide the captain, becomes the
            // team ID for ZegoManager; this reads otherList[0], so the list must not be empty
            // here.
            string teamID = otherList[0].ToString();
            ZegoManager.instance.SetTeamID(teamID);
        }

        private void ShowPlayerInfos()
        {
            int a = teamCapacity / 2;
            int b;
            if (teamCapacity % 2 == 0)
            {
                b = size / 2;
            }
            else
            {
                b = 0;
            }
            for (int i = 0; i < teamCapacity; i++)
            {
                // Zero IDs get no card, but positions still come from the seat index, so a gap
                // stays where the empty seat was and m_PlayerInfos ends up with fewer entries than
                // teamCapacity.
                if (otherList[i] != 0)
                {
                    Transform gameInvate = Instantiate<Transform>(prefabPlayerInfo, gameInvateRoot);
                    int c = (i - a) * size + b;
                    gameInvate.localPosition = new Vector3(c, 0f);
                    // The local seat uses the cached data instead of a room lookup.
                    if (myIndex == i)
                    {
                        gameInvate.GetComponent<UI_DILandGamePlayerInfo>().InitInfo(i + 1, data.RoleID, data.RoleSex, data.RoleName, GameType);
                    }
                    else
                    {
                        gameInvate.GetComponent<UI_DILandGamePlayerInfo>().InitInfo(i + 1, otherList[i], GameType);
                    }
                    gameInvate.gameObject.SetActive(true);
                    m_PlayerInfos.Add(gameInvate.GetComponent<UI_DILandGamePlayerInfo>());
                }              
            }
        }
        private void ShowSingle()
        {
            Transform gameInvate = Instantiate<Transform>(prefabPlayerInfo, gameInvateRoot);
            gameInvate.GetComponent<UI_DILandGamePlayerInfo>().InitInfo(1, data.RoleID, data.RoleSex, data.RoleName, GameType);
            gameInvate.gameObject.SetActive(true);
            m_PlayerInfos.Add(gameInvate.GetComponent<UI_DILandGamePlayerInfo>());
            // Only the single-player path sets CanClick; the multi-seat path leaves it as it was.
            CSingleton<ClientDreamIsLand>.Singleton.CanClick = true;
        }

        /// <summary>
        /// Role ID of the card currently enlarged by OnWhoseTurn, with 0 meaning none. ClearAll and
        /// OnHideWnd reset it, so a destroyed or stale card is never looked up.
        /// </summary>
        uint preId;
        private void OnWhoseTurn(uint roleid)
        {          
            // Repeated turns for the same role, and turns in single-player mode, are ignored. The
            // new card is enlarged before the previous one is shrunk, and both are found by RoleID
            // in m_PlayerInfos, so each of these IDs needs a card.
            if (preId != roleid && !CSingleton<ClientDreamIsLand>.Singleton.isSingle)
            {
                m_PlayerInfos.Find(p => p.RoleID == roleid).Bigger();
                if (preId > 0)
                {
                    m_PlayerInfos.Find(p => p.RoleID == preId).Normal();
                }
                preId = roleid;               
            }
        }

        /// <summary>
        /// Updates cards in place instead of rebuilding them. The first list.Count cards take the
        /// new IDs and the remaining cards revert to empty invite slots, so a list of 2 with 6
        /// cards resets cards 3 to 6. The list must be non-empty and no longer than m_PlayerInfos,
        /// since list[0] decides the captain and each index addresses a card.
        /// </summary>
        private void OnInviteSuccess(List<uint> list)
        {
            otherList = list;
            for (int i = 0; i < list.Count; i++)
            {
                ChangeListData(list[i], i);
            }
            for (int i = list.Count; i < m_PlayerInfos.Count; i++)
            {
                m_PlayerInfos[i].InitInfo(i + 1,GameType);
            }
            isCaptain = list[0] == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
            m_btnStartSix.SetActive(isCaptain && !isStartUp);
            LableMember.SetActive(!isCaptain && !isStartUp);
            m_mask.SetActive(true);
        }

        private void OnReflashPlayInfo(List<uint> list)
        {
            // During Shark play, a refresh with the same seat count is ignored, so the cards and
            // the turn highlight survive; any other refresh replaces the list and rebuilds the
            // layout for the current mode.
            if (list.Count == otherList.Count && GameType==eGamesType.SharkPlaying)
            {
                return;
            }

            otherList = list;
            ClearAll();
            switch (GameType)
            {
                case eGamesType.ConheartInviting:
                    GeneratenNewInvite(myIndex);
                    break;
                case eGamesType.SharkInviting:
                    GeneratenNewInvite(myIndex);
                    break;
                case eGamesType.SharkPlaying:
                    ShowPlaying();
                    break;
            }          
        }
        /// <summary>
        /// Writes the ID into both otherList and the card at the same index, so that card index
        /// must exist.
        /// </summary>
        private void ChangeListData(uint roleID, int index)
        {
            otherList[index] = roleID;
            m_PlayerInfos[index].InitInfo(index + 1, roleID,GameType);
        }

        /// <summary>
        /// Destroys every card object and empties the list. If preId's card is among them, preId is
        /// cleared so OnWhoseTurn does not search for it later.
        /// </summary>
        private void ClearAll()
        {
            for (int i = 0; i < m_PlayerInfos.Count; i++)
            {
                if (preId == m_PlayerInfos[i].RoleID)
                {
                    preId = 0;
                }
                Destroy(m_PlayerInfos[i].gameObject);
            }
            m_PlayerInfos.Clear();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            preId = 0;
        }
        #endregion



        #region 退出游戏
        /// <summary>
        /// Exit notifications for other players are ignored; only the local player's own exit
        /// clears the ZegoManager team ID and closes the window.
        /// </summary>
        private void OnGameExit(uint id)
        {
            if (id == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                ZegoManager.instance.SetTeamID("");
                Close();
            }
        }
        #endregion

        #region 切换邀请按钮
        /// <summary>
        /// Closes when an invite of a different kind arrives, for example a GameBite invite during
        /// ConheartInviting. In either playing mode ExchangeType returns None, so any type other
        /// than None closes the window.
        /// </summary>
        private void InviteToOtherAndCloseWnd(EDreamIslandInviteType type)
        {
            if (type != ExchangeType(GameType))
            {
                CSingleton<ClientDreamIsLand>.Singleton.OpenGameBtn?.Invoke();
                Close();
            }
        }

        /// <summary>
        /// Maps the two inviting modes to their invite type; every other mode maps to None.
        /// </summary>
        private EDreamIslandInviteType ExchangeType(eGamesType type)
        {
            switch (type)
            {
                case eGamesType.ConheartInviting:
                    return EDreamIslandInviteType.EDreamIslandInviteType_GameLink;
                case eGamesType.SharkInviting:
                    return EDreamIslandInviteType.EDreamIslandInviteType_GameBite;
                default:return EDreamIslandInviteType.EDreamIslandInviteType_None;
            }
        }
        #endregion

        /// <summary>
        /// Filters out absent players and broadcasts OnChangeUIDisplayState with false, then opens
        /// the conheart window with the filtered otherList as its data.
        /// </summary>
        private void OnLinkStartRes()
        {
            CheckIcon(otherList);
            Common.Messenger.Messenger<bool>.Broadcast("OnChangeUIDisplayState", false);
            StartCoroutine(IhideAndShow());
        }
        /// <summary>
        /// Close runs only after the ShowUIAsync yield finishes, so this window stays open until
        /// then.
        /// </summary>
        IEnumerator IhideAndShow()
        {
            yield return UIManager.ShowUIAsync(UIFlag.ui_dream_is_land, UIFlag.ui_dreamisland_conheart, UIFlag.none, false,otherList, UIFlag.none);
            Close();
        }
    }
}
