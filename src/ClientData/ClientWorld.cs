/*
 * Holds the client's world-tour state (exchange list, taiko dance positions, firework and box
 * points, jigsaw puzzle, paid scenes, parachuting) and the queue of activity pop-up windows shown
 * on entering the world UI. Most requests follow one pattern: show the waiting indicator, send
 * through ClientHandle with a callback, then hide the indicator, update local fields only when the
 * message code is 0, and broadcast a Messenger event named by a constant below so UI listeners can
 * refresh. Server pushes for fireworks, taiko, soul and invites reach this class only after
 * RegisterMessage has been called. The pop-up queue is built from a config saved per role in
 * PlayerPrefs together with a per-role enter counter, and windows are then opened one at a time
 * from the front of that queue.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using JallaRa.Network;
using static Common.AppInterface;
using Modules.UI;
using Common.Messenger;
using SimpleJSON;
using LitJson;

namespace ClientData
{
    /// <summary>
    /// Reached elsewhere through CSingleton&lt;ClientWorld&gt;.Singleton, the same way this class
    /// reaches ClientRoom, ClientPlayer and ClientVIP, so all dictionaries and counters below are
    /// shared by every caller.
    /// </summary>
    public class ClientWorld : CSingleton<ClientWorld>, IClentDataProcesser
    {
        /// <summary>
        /// Messenger event keys for the exchange shop; listeners must subscribe with these exact
        /// strings, and each broadcast carries the server message code so failures reach the UI
        /// too.
        /// </summary>
        public const string Str_WorldTourGetExchangeListRes = "WorldTourGetExchangeListRes";
        public const string Str_BusinessGetExchangeListRes = "Str_BusinessGetExchangeListRes";
        public const string Str_WorldTourExchangeRefreshRes = "WorldTourExchangeRefreshRes";
        public const string Str_WorldTourExchangeRes = "WorldTourExchangeRes";

        /// <summary>
        /// Taiko event keys: Begin carries (position, auto-enter flag), End carries (role ID,
        /// position), the other two carry no arguments.
        /// </summary>
        public const string Str_BeginTaikoDance = "Str_BeginRoomDance";
        public const string Str_EndTaikoDance = "Str_EndRoomDance";
        public const string Str_RefreshSakuraCoin = "Str_RefreshSakuraCoin";
        public const string Str_RefreshTotalSoul = "Str_RefreshTotalSoul";
        public const string Str_SyncTaikoInfo = "Str_SyncTaikoInfo";

        /// <summary>
        /// Firework keys: the refresh event carries the positions just updated; the light and
        /// notify events carry (point, item type); the Hawaii box event also carries the number of
        /// roles that have opened the box.
        /// </summary>
        public const string Str_RefreshFireworkPoint = "Str_RefreshFireworkPoint";
        public const string Str_NotifyLightFirework = "Str_NotifyLightFirework";
        public const string Str_LightFireworkRes = "Str_LightFireworkRes";
        public const string Str_OpenHawaiiBoxRes = "Str_OpenHawaiiBoxRes";

        public const string Str_GetScenePayRes = "Str_GetScenePayRes";
        public const string Str_UseTicketRes = "Str_UseTicketRes";
        public const string Str_TW_InviteUser = "Str_TW_InviteUser";
        public const string Str_OpenTravelWorld = "Str_OpenTravelWorld";
        public const string Str_GetParachutingCountRes = "Str_GetParachutingCountRes";
        public const string Str_BeginParachutingRes = "Str_BeginParachutingRes";
        public const string Str_ParachutingFinishRes = "Str_ParachutingFinishRes";

        public const string Str_OnCloseNpcDialog = "Str_OnCloseNpcDialog";

        /// <summary>
        /// Format strings whose {0} is filled with the role ID, giving each role its own
        /// PlayerPrefs entries on a shared device.
        /// </summary>
        public const string Str_WorldPopupConfig = "WorldPopupConfig{0}";
        public const string Str_WorldUIEnterCount = "WorldUIEnterCount{0}";

        #region exchange
        /// <summary>
        /// Refresh count reported by the server; this class never increments it locally.
        /// </summary>
        private uint refreshCount = 0;
        /// <summary>
        /// Exchange item ID mapped to a flag byte; a refresh inserts every item with 0 and a
        /// successful exchange sets the item to 1.
        /// </summary>
        private Dictionary<uint, byte> mapExchangeItem = new Dictionary<uint, byte>();
        /// <summary>
        /// Remembers the item of the pending exchange, because the exchange response handler reads
        /// the ID from here; a second exchange sent before the first answer overwrites it.
        /// </summary>
        private uint m_exchangeID = 0;
        /// <summary>
        /// Exchange type of the last list request, echoed in the Business broadcast so listeners
        /// can tell which list was answered.
        /// </summary>
        private byte WorldTourExchangeType;
        /// <summary>
        /// Nothing in this class reassigns it, so RefreshCurrency reports Gem.
        /// </summary>
        private MallCurrencyType m_RefreshCurrency = MallCurrencyType.MallCurrencyType_Gem;
        /// <summary>
        /// In-memory copy of the pop-up config, loaded from PlayerPrefs by ReadWorldWndPop and
        /// updated by SaveWorldWndPop.
        /// </summary>
        private GameMsg_S2C_PushPopConfigRes m_PushPopConfig = new GameMsg_S2C_PushPopConfigRes();
        /// <summary>
        /// Windows still waiting to pop up, consumed from index 0.
        /// </summary>
        private List<EPopConfigActivity> m_PopConfigActivityWnds = new List<EPopConfigActivity>();

        /// <summary>
        /// Reads the first row of the world constant table; an empty table throws here, as it does
        /// for RefreshPrice and LeftParachutingCount.
        /// </summary>
        public uint MaxrefreshCount()
        {
            return Config_t_world_constant.Singleton.Array[0].f_RefreshTimes;
        }

        /// <summary>
        /// Returns the live dictionary, not a copy; a successful list response replaces the field
        /// with a new dictionary, so a reference kept from before that no longer tracks updates,
        /// while a refresh clears and refills in place.
        /// </summary>
        public Dictionary<uint, byte> GetmapExchangeData()
        {
            return mapExchangeItem;
        }

        public uint RefreshCount
        {
            get { return refreshCount; }
        }

        public MallCurrencyType RefreshCurrency
        {
            get { return m_RefreshCurrency; }
        }

        public uint RefreshPrice
        {
            get
            {
                return  Config_t_world_constant.Singleton.Array[0].f_RefreshCost;
            }
        }

        /// <summary>
        /// Registers the push handlers; RemoveMessage leaves them registered.
        /// </summary>
        public void RegisterMessage()
        {
            ClientHandle.RegSyncFireworkRefreshPoint(OnSyncFireworkRefreshPoint);
            ClientHandle.RegNotifyLightFirework(OnNotifyLightFirework);
            ClientHandle.RegNotifyEnterTaikoDance(NotifyUpdateTaikoDancer);
            ClientHandle.RegNotifyTaikoInfo(OnSyncTaikoInfo);
            ClientHandle.RegisterNotifyUpdateSoulHandle(OnUpdateSoulRes);
            ClientHandle.RegNotify_worldTour_NotifyInviteUser(OnNotifyInviteUser);
        }

        public void RemoveMessage()
        {
          
        }

        /// <summary>
        /// Clears nothing, so exchange, taiko, firework, puzzle and pop-up state survive a call to
        /// it.
        /// </summary>
        public void ClearData()
        {
            
        }

        public void Update()
        {
            
        }

        /// <summary>
        /// The indicator shown here is hidden in WorldTourGetExchangeListRes; the type is
        /// remembered for that response's broadcast.
        /// </summary>
        public void Send_WorldTour_GetExchangeList(byte exchangeType)
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsg_WorldTour_GetExchangeList(exchangeType, WorldTourGetExchangeListRes);
            WorldTourExchangeType = exchangeType;
        }

        /// <summary>
        /// Both events are broadcast whatever the code, while the map and count are replaced only
        /// on code 0.
        /// </summary>
        public void WorldTourGetExchangeListRes(GameMsg_S2C_WorldTour_GetExchangeListRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0u)
            {
                mapExchangeItem = res.m_mapExchangeItem;
                refreshCount = res.m_nRefreshCount;
            }

            Messenger<uint, byte>.Broadcast(Str_BusinessGetExchangeListRes, res.m_nMsgCode, WorldTourExchangeType);
            Messenger<uint>.Broadcast(Str_WorldTourGetExchangeListRes, res.m_nMsgCode);
        }

        public void SendMsg_WorldTour_ExchangeRefresh(byte exchangeType)
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsg_WorldTour_ExchangeRefresh(exchangeType, WorldTourExchangeRefreshRes);
        }

        /// <summary>
        /// On success rebuilds the map in place from the server's item list, each flagged 0;
        /// Dictionary.Add throws if the list holds the same ID twice.
        /// </summary>
        public void WorldTourExchangeRefreshRes(GameMsg_S2C_WorldTour_ExchangeRefreshRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0u)
            {
                mapExchangeItem.Clear();
                for (int i = 0; i < res.m_setExchangeItem.Count; i++)
                {
                    mapExchangeItem.Add(res.m_setExchangeItem[i], 0);
                }

                refreshCount = res.m_nRefreshCount;
            }

            Messenger<uint>.Broadcast(Str_WorldTourExchangeRefreshRes, res.m_nMsgCode);
        }

        public void SendMsg_WorldTour_Exchange(byte exchangeType, uint exchangeID)
        {
            UIMessageMgr.ShowMsgWait(true);
            m_exchangeID = exchangeID;
            ClientHandle.SendMsg_WorldTour_Exchange(exchangeType, exchangeID, WorldTourExchangeRes);
        }

        /// <summary>
        /// The indexer sets the remembered item to 1, adding it if the current map lacks it.
        /// </summary>
        public void WorldTourExchangeRes(GameMsg_S2C_WorldTour_ExchangeRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0u)
            {
                mapExchangeItem[m_exchangeID] = 1;
            }
            Messenger<uint>.Broadcast(Str_WorldTourExchangeRes, res.m_nMsgCode);
        }
        #endregion

        #region Taiko

        /// <summary>
        /// Dance position mapped to the role ID standing there.
        /// </summary>
        Dictionary<byte, uint> dicTaikoDancer = new Dictionary<byte, uint>();
        /// <summary>
        /// Today's soul, sakura and rainbow totals, overwritten by enter, quit and soul update
        /// responses.
        /// </summary>
        public uint todaySoulValue { get; set; }
        public ushort todaySakuraValue { get; set; }
        public ushort todayRainBowValue { get; set; }

        /// <summary>
        /// Returns 0 for an empty position, so 0 means nobody is dancing there.
        /// </summary>
        public uint GetDancePosRoleID(byte pos)
        {
            if (dicTaikoDancer.ContainsKey(pos))
                return dicTaikoDancer[pos];
            return 0;
        }

        public Dictionary<byte,uint> GetDancerPos
        {
            get {return dicTaikoDancer;}
        }

        public void ClearnTaikoDancerPos()
        {
            dicTaikoDancer.Clear();
        }

        /// <summary>
        /// The server map is keyed by role with the position as value, so it is inverted here:
        /// {1001:2, 1002:5} becomes {2:1001, 5:1002}; if two roles report the same position, the
        /// later one in enumeration wins.
        /// </summary>
        private void OnSyncTaikoInfo(GameMsg_S2C_SyncTaikoInfo msg)
        {
            dicTaikoDancer.Clear();
            foreach (var c in msg.m_mapRoleTaiko)
            {
                dicTaikoDancer[c.Value] = c.Key;
            }
            Messenger.Broadcast(Str_SyncTaikoInfo);
        }

        /// <summary>
        /// Song, level (the int cast to SongLevel) and game mode are written into the current room
        /// before the request is sent, so they stay set even if the server refuses entry; isOnHook
        /// selects AutoEnter over NormalEnter.
        /// </summary>
        public void SendMsgBeginTaikoDance(bool isOnHook,uint musicID, int diff, byte pos)
        {
            UIMessageMgr.ShowMsgWait(true);
            CSingleton<ClientRoom>.Singleton.CurrRoomInfo.chooseSongId = musicID;
            CSingleton<ClientRoom>.Singleton.CurrRoomInfo.chooseGameLevel = (SongLevel)diff;
            CSingleton<ClientRoom>.Singleton.CurrRoomInfo.chooseGameMode = Dance.eDanceGameMode.RoomDanceTaiko;
            ClientHandle.SendMsgEnterTaikoDance(isOnHook? EWorldTourTaikoType.EWorldTourTaikoType_AutoEnter: EWorldTourTaikoType.EWorldTourTaikoType_NormalEnter, pos,OnEnterTaikoDanceCallback);
        }

        /// <summary>
        /// Finds the local player's position by scanning for its role ID; if none is found, pos
        /// stays 0 and the quit is sent for position 0.
        /// </summary>
        public void SendMsgEndTaikoDance()
        {

            byte pos = 0;
            foreach (var c in dicTaikoDancer)
            {
                if (c.Value == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
                {
                    pos = c.Key;
                    break;
                }
            }
            ClientHandle.SendMsgEnterTaikoDance(EWorldTourTaikoType.EWorldTourTaikoType_Quit, pos, OnEnterTaikoDanceCallback);
        }

        /// <summary>
        /// Shared by enter and quit requests; the type echoed back chooses the branch, and the
        /// currency fields and sakura event are refreshed on every success before branching.
        /// </summary>
        private void OnEnterTaikoDanceCallback(GameMsg_S2C_EnterTaikoRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0u)
            {
                todaySoulValue = res.m_nCurSoul;
                todaySakuraValue = res.m_nCurSakura;
                todayRainBowValue = res.m_nCurRainBow;
                Messenger.Broadcast(Str_RefreshSakuraCoin);
                if (res.m_nType == EWorldTourTaikoType.EWorldTourTaikoType_NormalEnter)
                {
                    dicTaikoDancer[res.m_nPos] = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
                    Messenger<byte, bool>.Broadcast(Str_BeginTaikoDance, res.m_nPos, false);
                }
                else if (res.m_nType == EWorldTourTaikoType.EWorldTourTaikoType_AutoEnter)
                {
                    dicTaikoDancer[res.m_nPos] = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
                    Messenger<byte, bool>.Broadcast(Str_BeginTaikoDance, res.m_nPos, true);
                }
                else if (res.m_nType == EWorldTourTaikoType.EWorldTourTaikoType_Quit)
                {
                    dicTaikoDancer.Remove(res.m_nPos);
                    Messenger<uint, byte>.Broadcast(Str_EndTaikoDance, CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID, res.m_nPos);
                }
            }
            else
            {
                // The numeric code doubles as the localization key for the error text.
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }

        /// <summary>
        /// Pushes for dancers' enter and quit. An enter for an occupied position is ignored, which
        /// also keeps a push for the local player's own entry from broadcasting Begin a second time
        /// once OnEnterTaikoDanceCallback has recorded it; enters from pushes always broadcast the
        /// auto flag as false.
        /// </summary>
        private void NotifyUpdateTaikoDancer(GameMsg_S2C_NotifyEnterTaiko msg)
        {
            if (msg.m_nType == EWorldTourTaikoType.EWorldTourTaikoType_NormalEnter || msg.m_nType == EWorldTourTaikoType.EWorldTourTaikoType_AutoEnter)
            {
                if (!dicTaikoDancer.ContainsKey(msg.m_nPos))
                {
                    dicTaikoDancer[msg.m_nPos] = msg.m_nRoleID;
                    Messenger<byte, bool>.Broadcast(Str_BeginTaikoDance,msg.m_nPos,false);
                }
               
            }
            else if (msg.m_nType == EWorldTourTaikoType.EWorldTourTaikoType_Quit)
            {
                // A quit is applied only when the stored role at that position matches the role in
                // the push.
                if (dicTaikoDancer.ContainsKey(msg.m_nPos) && dicTaikoDancer[msg.m_nPos] == msg.m_nRoleID)
                {
                    dicTaikoDancer.Remove(msg.m_nPos);
                    Messenger<uint, byte>.Broadcast(Str_EndTaikoDance, msg.m_nRoleID, msg.m_nPos);
                }
                else
                    Debug.LogError("退出TaikoDance的pos 或 RoleID错误!");
            }
        }

        /// <summary>
        /// Has no callback; the new totals arrive through OnUpdateSoulRes, registered in
        /// RegisterMessage.
        /// </summary>
        public void SendMsgUpdateSoul(uint soulValue)
        {
            ClientHandle.SendMsg_WorldTour_UpdateSoul(soulValue);
        }

        /// <summary>
        /// Applies the totals without checking any message code, then raises both refresh events.
        /// </summary>
        private void OnUpdateSoulRes(GameMsg_S2C_WorldTour_UpdateSoulRes res)
        {
            todaySoulValue = res.m_nCurSoul;
            todaySakuraValue = res.m_nCurSakura;
            todayRainBowValue = res.m_nCurRainBow;
            Messenger.Broadcast(Str_RefreshSakuraCoin);
            Messenger.Broadcast(Str_RefreshTotalSoul);
        }
        #endregion

        #region firework
        /// <summary>
        /// Position mapped to an item type byte, which is also the key passed to
        /// Config_t_world_firework.GetConfig.
        /// </summary>
        Dictionary<ushort, byte> fireworkRefreshPt = new Dictionary<ushort, byte>();

        /// <summary>
        /// Builds a new list of positions, so callers can change it without touching the map.
        /// </summary>
        public List<ushort> FireworkPosList
        {
            get { return new List<ushort>(fireworkRefreshPt.Keys); }
        }

        /// <summary>
        /// Returns null when no item waits at the position.
        /// </summary>
        public Item_t_world_firework GetFirework(ushort pos)
        {
            if(fireworkRefreshPt.ContainsKey(pos))
            {
                return Config_t_world_firework.Singleton.GetConfig(fireworkRefreshPt[pos]);
            }
            return null;
        }

        public void ClearFireworkRefreshPoint()
        {
            fireworkRefreshPt.Clear();
        }

        /// <summary>
        /// Merges rather than replaces: points in the message are added or overwritten, points
        /// absent from it stay, and the broadcast lists only this message's positions; call
        /// ClearFireworkRefreshPoint first to start over.
        /// </summary>
        private void OnSyncFireworkRefreshPoint(GameMsg_S2C_SyncFireworkRefreshPoint msg)
        {
            List<ushort> posList = new List<ushort>();
            foreach (var c in msg.m_mapPoints)
            {
                fireworkRefreshPt[c.Key] = c.Value;
                posList.Add(c.Key);
            }
            Messenger<List<ushort>>.Broadcast(Str_RefreshFireworkPoint, posList);
        }

        /// <summary>
        /// Another player lit a point: it is removed and its item type broadcast; an unknown point
        /// is only logged.
        /// </summary>
        private void OnNotifyLightFirework(GameMsg_S2C_NotifyLightFirework msg)
        {
            if(fireworkRefreshPt.ContainsKey(msg.m_nPoint))
            {
                byte itemType = fireworkRefreshPt[msg.m_nPoint];
                fireworkRefreshPt.Remove(msg.m_nPoint);
                Messenger<ushort, byte>.Broadcast(Str_NotifyLightFirework, msg.m_nPoint,itemType);
            }
            else
                Debug.LogError("Not Find Firwork Point: "+msg.m_nPoint);
        }

        public void SendMsgLightFirework(ushort point)
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsg_WorldTour_LightFirework(point, OnLightFireworkRes);
        }

        /// <summary>
        /// What happens on success depends on the current room type; in room types not listed below
        /// a success changes nothing and broadcasts nothing.
        /// </summary>
        private void OnLightFireworkRes(GameMsg_S2C_WorldTour_LightFireworkRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0u)
            {
                // Japan, Birthday and WeddingDay rooms treat the point as a firework, used up by
                // one light.
                if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.Japan
                    || CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.Birthday
                    || CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.WeddingDay)
                {
                    if (fireworkRefreshPt.ContainsKey(res.m_nPoint))
                    {
                        byte itemType = fireworkRefreshPt[res.m_nPoint];
                        fireworkRefreshPt.Remove(res.m_nPoint);
                        Messenger<ushort, byte>.Broadcast(Str_LightFireworkRes, res.m_nPoint, itemType);
                    }
                }
                else if(CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.Hawaii)
                {
                    if (fireworkRefreshPt.ContainsKey(res.m_nPoint))
                    {
                        byte itemType = fireworkRefreshPt[res.m_nPoint];
                        // && binds tighter than ||, so the point is removed for a small box at
                        // once, or for a big box only when three roles have opened it; a big box
                        // with 2 openers stays and broadcasts count 2, and other item types are
                        // never removed here.
                        if (itemType == Config_t_world_firework.BigBoxID && res.m_setOpenRole.Count == 3 || itemType == Config_t_world_firework.SmallBoxID)
                        {
                            fireworkRefreshPt.Remove(res.m_nPoint);
                        }
                        Messenger<ushort, byte, int>.Broadcast(Str_OpenHawaiiBoxRes, res.m_nPoint, itemType,res.m_setOpenRole.Count);
                    }
                }
                
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }

        #endregion

        #region Puzzle

        /// <summary>
        /// Stores the jigsaw map and lock ID without checking the message code; until this
        /// completes, m_dicPuzzleInfo is null, so LightPuzzleCell needs it to have run first.
        /// </summary>
        public void GetPuzzleInfo(Action onRet)
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsg_WorldTour_Jigsaw(res =>
            {
                UIMessageMgr.ShowMsgWait(false);
                m_dicPuzzleInfo = res.m_mapJigsaw;
                m_lockPuzzleID = res.m_lockID;
                if(onRet != null)
                {
                    onRet.Invoke();
                }              
            });
        }

        /// <summary>
        /// On success stores the record under the jigsaw ID the response names rather than the
        /// puzzleID argument; the callback receives the code and rewards even on failure.
        /// </summary>
        public void LightPuzzleCell(byte puzzleID, byte cellIndex, Action<uint, List<RewardItemElem>> onRet)
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsg_WorldTour_JigsawOpen(puzzleID, cellIndex, res =>
            {
                UIMessageMgr.ShowMsgWait(false);
                if (res.m_nMsgCode == 0u)
                {
                    m_dicPuzzleInfo[res.m_nJigsaw] = res.m_nRecord;
                }
                if (onRet != null)
                {
                    onRet.Invoke(res.m_nMsgCode, res.m_listRewards);
                }
            });
        }

        public void LockPuzzle(byte puzzleID, Action<uint> onRet)
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsg_WorldTour_JigsawLock(puzzleID, res =>
            {
                UIMessageMgr.ShowMsgWait(false);
                if (res.m_nMsgCode == 0u)
                {
                    m_lockPuzzleID = res.m_nLockID;
                }
                if (onRet != null)
                {
                    onRet.Invoke(res.m_nMsgCode);
                }
            });
        }

        /// <summary>
        /// Keeps no local state; the result is only handed to the callback.
        /// </summary>
        public void FragmentExchange(byte count, uint[] setItemID, Action<uint, RewardItemElem> onRet)
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsg_WorldTour_JigsawExchange(count, setItemID, res => 
            {
                UIMessageMgr.ShowMsgWait(false);
                if (onRet != null)
                {
                    onRet.Invoke(res.m_nMsgCode, res.m_reward);
                }
            });
        }

        /// <summary>
        /// Sets the interaction count and the list of friends already sent a fragment, again
        /// without a code check; SendFriendFrag appends to that list and so needs this to have run
        /// first.
        /// </summary>
        public void GetDeerAndFragSendInfo(Action onRet)
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsg_WorldTour_GetJigsawDaily(res => 
            {
                UIMessageMgr.ShowMsgWait(false);
                m_deerInteractCount = res.m_nInteraction;
                m_friendsSendedFrag = res.m_setFriends;
                if(onRet != null)
                {
                    onRet.Invoke();
                }
            });
        }

        public void InteractDeer(Action<uint, List<RewardItemElem>> onRet)
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsg_WorldTour_JigsawInteraction(res => 
            {
                UIMessageMgr.ShowMsgWait(false);
                if (res.m_nMsgCode == 0u)
                {
                    m_deerInteractCount = res.m_nInteraction;
                }
                if (onRet != null)
                {
                    onRet.Invoke(res.m_nMsgCode, res.m_listRewards);
                }
            });
        }

        /// <summary>
        /// A success appends the friend ID even if it is already listed, since a List keeps
        /// duplicates.
        /// </summary>
        public void SendFriendFrag(uint itemID, uint friendID, Action<uint> onRet)
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsg_WorldTour_JigsawSend(itemID, friendID, res => 
            {
                UIMessageMgr.ShowMsgWait(false);
                if (res.m_nMsgCode == 0u)
                {
                    m_friendsSendedFrag.Add(res.m_nFriendID);
                }

                if(onRet != null)
                {
                    onRet.Invoke(res.m_nMsgCode);
                }
            });
        }

        /// <summary>
        /// Public puzzle fields filled only by the responses above; they are null or 0 until the
        /// first fetch.
        /// </summary>
        public Dictionary<byte, uint> m_dicPuzzleInfo;
        public byte m_lockPuzzleID;
        public byte m_deerInteractCount;
        public List<uint> m_friendsSendedFrag;
        #endregion

        #region TravelWorld
        /// <summary>
        /// Scene ID mapped to its pay data, rebuilt from the scene pay config table on every
        /// successful fetch.
        /// </summary>
        Dictionary<uint ,ClientPaySceneData> m_paySceneDic = new Dictionary<uint, ClientPaySceneData>();
        /// <summary>
        /// Set by a successful invite so that the next scene pay response also broadcasts
        /// Str_TW_InviteUser once, then clears.
        /// </summary>
        private bool NeedSendMsg;
        public Dictionary<uint, ClientPaySceneData> PaySceneDic
        {
            get { return m_paySceneDic; }
        }

        public void SendMsg_GetScenePay()
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsg_WorldTour_GetScenePay(OnGetScenePayRes);
        }

        /// <summary>
        /// Every configured scene first gets fresh data from its config row; only scenes the server
        /// lists are then initialised with paid data, so the rest keep their config-only state, and
        /// server IDs missing from the config are logged and skipped.
        /// </summary>
        private void OnGetScenePayRes(GameMsg_S2C_WorldTour_GetScenePayRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0u)
            {
                m_paySceneDic.Clear();
                foreach (var config in Config_t_scene_pay.Singleton.Array)
                {
                    ClientPaySceneData singleSceneData = new ClientPaySceneData(config);
                    m_paySceneDic[singleSceneData.sceneID] = singleSceneData;
                }

                foreach (uint key in res.m_payScene.m_mapPay.Keys)
                {
                    if (m_paySceneDic.ContainsKey(key))
                    {
                        m_paySceneDic[key].Init(res.m_payScene.m_mapPay[key]);
                    }
                    else
                        Debug.LogError("scene_pay error id: " + key);

                }

                // Str_GetScenePayRes goes out before the invite event, so invite listeners see the
                // refreshed dictionary.
                Messenger.Broadcast(Str_GetScenePayRes);
                if (NeedSendMsg == true)
                {
                    Messenger.Broadcast(Str_TW_InviteUser);
                    NeedSendMsg = false;
                }
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }

        }

        /// <summary>
        /// On success the event fires first, then the caller's action, then the success tip; on
        /// failure neither the event nor the action runs.
        /// </summary>
        public void SendMsg_UseTicket(uint id, uint type,Action action )
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsg_WorldTour_UseTicket(id, type, (res)=> 
            {
                UIMessageMgr.ShowMsgWait(false);
                if (res.m_nMsgCode == 0u)
                {
                    Messenger.Broadcast(Str_UseTicketRes);
                    if (action != null)
                        action();
                    UIMessageMgr.ShowMessageTips(Localization.Get("激活成功"));
                }
                else
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
                }
            });
        }

        /// <summary>
        /// After a successful invite the scene pay data is fetched again with NeedSendMsg set, so
        /// the invite event follows the refreshed data.
        /// </summary>
        public void SendMsg_InviteUser(uint sceneID, uint otherID)
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsg_WorldTour_InviteUser(sceneID, otherID, (res) =>
            {
                UIMessageMgr.ShowMsgWait(false);
                if (res.m_nMsgCode == 0u)
                {
                    NeedSendMsg = true;
                    ClientHandle.SendMsg_WorldTour_GetScenePay(OnGetScenePayRes);
                    UIMessageMgr.ShowMessageTips("邀请成功!");
                }
                else
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
                }
            });
        }

        /// <summary>
        /// The action runs only when the server approves the scene; a failure shows the localized
        /// error instead.
        /// </summary>
        public void SendMsg_CheckPayScene(uint sceneID, Action action)
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsg_worldTour_CheckPayScene(sceneID, (res) => 
            {
                UIMessageMgr.ShowMsgWait(false);
                if (res.m_nMsgCode == 0u)
                {
                    if (action != null)
                        action();
                }
                else
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
                }

            });
            
        }

        /// <summary>
        /// Invited time is in seconds and shown in hours with one decimal: 5400 becomes 1.5 and
        /// prints "1.5"; confirming opens the travel world UI and broadcasts an accepted invite.
        /// </summary>
        private void OnNotifyInviteUser(GameMsg_S2C_WorldTour_NotifyInviteUser msg)
        {
            string str = Localization.Get("您受{0}玩家邀请，获得{1}小时的{2}场景体验资格，即刻生效。");
            float leftHour = (Convert.ToInt32(msg.m_nInvitedTime)) / 3600f;
            string sceneName = Config_t_scene_pay.Singleton.GetConfig(msg.m_nSceneID).f_SceneName;
            UIMessageMgr.ShowMessageBoxOnlyOK(string.Format(str, msg.m_nOtherName, leftHour.ToString("0.0"), sceneName), () => 
            {
                UIManager.ShowUISync(UIFlag.ui_travel_world);
                Messenger<bool>.Broadcast("Str_AcceptTeamInviteRes", true);
            },null);
        }

        /// <summary>
        /// Set only by the query branch of OnGetParachutingCountRes.
        /// </summary>
        public int TodayParachutingCount { get; private set; }
        /// <summary>
        /// Clamps at 0: with a limit of 3, a count of 1 gives 2 and a count of 5 gives 0.
        /// </summary>
        public int LeftParachutingCount
        {
            get
            {
                if (TodayParachutingCount > Config_t_world_constant.Singleton.Array[0].f_ParachutingTimes)
                {
                    return 0;
                }
                return (int)(Config_t_world_constant.Singleton.Array[0].f_ParachutingTimes - TodayParachutingCount);
            }
        }

        /// <summary>
        /// Query and begin share one request, told apart by the bool (true queries, false begins),
        /// and one handler that branches on the echoed m_bGet.
        /// </summary>
        public void SendMsgGetParachutingCount()
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsg_worldTour_Parachuting(true, OnGetParachutingCountRes);
        }

        public void SendMsgBeginParachuting()
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsg_worldTour_Parachuting(false, OnGetParachutingCountRes);
        }

        /// <summary>
        /// Beginning does not change TodayParachutingCount here, so LeftParachutingCount stays
        /// stale until the next query.
        /// </summary>
        private void OnGetParachutingCountRes(GameMsg_S2C_WorldTour_ParachutingRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if(res.m_nMsgCode != 0u)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
            else if (res.m_bGet)
            {
                TodayParachutingCount = res.m_nParachuting;
                Messenger.Broadcast(Str_GetParachutingCountRes);
            }
            else
            {
                Messenger.Broadcast(Str_BeginParachutingRes);
            }
        }

        public void SendMsgParachutingFinish(ushort count)
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsg_worldTour_ParachutingFinish(count, OnParachutingFinishRes);
        }

        /// <summary>
        /// The rainbow value is only broadcast; todayRainBowValue is not updated here.
        /// </summary>
        private void OnParachutingFinishRes(GameMsg_S2C_WorldTour_ParachutingFinishRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode != 0u)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
            else
            {
                Messenger<ushort>.Broadcast(Str_ParachutingFinishRes, res.m_nCurRainBow);
            }
        }
        #endregion

        #region PopConfig
        public static string Str_RefreshPopWnd = "Str_RefreshPopWnd";
        public void SendMsgPushPopConfig()
        {
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsgPushPopConfig(OnPushPopConfigRes);
        }

        /// <summary>
        /// The saved config is loaded first so that the check below compares against the last
        /// stored next-update time; on a non-zero code nothing but the waiting indicator changes.
        /// </summary>
        private void OnPushPopConfigRes(GameMsg_S2C_PushPopConfigRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode == 0u)
            {
                ReadWorldWndPop();
                if(res.m_bChange)
                {
                    // A new update period resets the enter counter to 0 and immediately counts
                    // this entry, storing 1.
                    if(m_PushPopConfig.m_nNextUpdateTime != res.m_nNextUpdateTime)
                    {
                        SaveWorldWndCount(true);
                    }
                    SaveWorldWndPop(res.m_nNextUpdateTime, res.m_nTagPop.m_listTagActiveConfig, res.m_nPopTimes.m_listPopOrderConfig);
                }
                else
                {
                    // Unchanged config: the queue is rebuilt from the saved lists using the
                    // in-memory enter count, which only SaveWorldWndCount or ReadWorldWndCount
                    // set.
                    RefreshPopWndShow();
                }
                
            }
        }

        /// <summary>
        /// Stores every value as a JSON string field under the role's key (nextUpdateTime as
        /// LitJson's text for the number), then adopts the new lists in memory and rebuilds the
        /// queue; m_nNextUpdateTime in memory is left as read, and the stored value is picked up by
        /// the next ReadWorldWndPop.
        /// </summary>
        public void SaveWorldWndPop(uint nextUpdateTime, List<TagActiveConfig> tagConfigs, List<PopOrderConfig> orderConfigs)
        {
            JSONClass jc = new JSONClass();
            JSONArray jaConfig = new JSONArray();

            JsonData nextUpdateTimedataValue = new JsonData(nextUpdateTime);
            jc.Add("nextUpdateTime", nextUpdateTimedataValue.ToJson());

            for(int i=0,count = tagConfigs.Count;i< count; ++i)
            {
                JSONClass ja = new JSONClass();
                ja["activeID"] = tagConfigs[i].m_nActiveID.ToString();
                ja["priority"] = tagConfigs[i].m_nPriority.ToString();
                ja["popTimes"] = tagConfigs[i].m_nPopTimes.ToString();
                jaConfig.Add(string.Empty,ja);
            }
            jc.Add("tagConfig", jaConfig);

            JSONArray jaOrder = new JSONArray();
            for (int i = 0, count = orderConfigs.Count; i < count; ++i)
            {
                JSONClass ja = new JSONClass();
                ja["popOrder"] = orderConfigs[i].m_nPopOrder.ToString();
                ja["popEveryTime"] = orderConfigs[i].m_nPopEveryTime.ToString();
                jaOrder.Add(string.Empty, ja);
            }
            jc.Add("popTimesConfig", jaOrder);

            PlayerPrefs.SetString(string.Format(Str_WorldPopupConfig,CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID), jc.ToString());

            m_PushPopConfig.m_nTagPop.m_listTagActiveConfig = tagConfigs;
            m_PushPopConfig.m_nPopTimes.m_listPopOrderConfig = orderConfigs;
            RefreshPopWndShow();
        }

        /// <summary>
        /// A missing or empty entry leaves m_PushPopConfig as it was; otherwise every field is
        /// parsed back with uint.Parse or byte.Parse, which throw on text that is not a number in
        /// range.
        /// </summary>
        private void ReadWorldWndPop()
        {
            string json = PlayerPrefs.GetString(string.Format(Str_WorldPopupConfig, CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID));
            if (!string.IsNullOrEmpty(json))
            {
                JSONNode jn = JSON.Parse(json);
                uint nextUpdateTime = uint.Parse((string)jn["nextUpdateTime"]);
                JSONNode jaConfig = jn["tagConfig"];
                List<TagActiveConfig> tagConfigs = new List<TagActiveConfig>();
                for (int i=0,count = jaConfig.Count;i< count;++i)
                {
                    string str_activeID = (string)jaConfig[i]["activeID"];
                    string str_Priority = (string)jaConfig[i]["priority"];
                    string str_PopTimes = (string)jaConfig[i]["popTimes"];
                    TagActiveConfig tagConfig = new TagActiveConfig();
                    tagConfig.m_nActiveID = uint.Parse(str_activeID);
                    tagConfig.m_nPriority = byte.Parse(str_Priority);
                    tagConfig.m_nPopTimes = byte.Parse(str_PopTimes);
                    tagConfigs.Add(tagConfig);
                }

                JSONNode jaOrder = jn["popTimesConfig"];
                List<PopOrderConfig> orderConfigs = new List<PopOrderConfig>();
                for (int i = 0, count = jaOrder.Count; i < count; ++i)
                {
                    string str_popOrder = (string)jaOrder[i]["popOrder"];
                    string str_popEveryTime = (string)jaOrder[i]["popEveryTime"];
                    PopOrderConfig orderConfig = new PopOrderConfig();
                    orderConfig.m_nPopOrder = byte.Parse(str_popOrder);
                    orderConfig.m_nPopEveryTime = byte.Parse(str_popEveryTime);
                    orderConfigs.Add(orderConfig);
                }

                m_PushPopConfig.m_nNextUpdateTime = nextUpdateTime;
                m_PushPopConfig.m_nTagPop.m_listTagActiveConfig = tagConfigs;
                m_PushPopConfig.m_nPopTimes.m_listPopOrderConfig = orderConfigs;
            }
        }

        /// <summary>
        /// Times the world UI has been entered in the current update period, mirrored in
        /// PlayerPrefs per role.
        /// </summary>
        int m_CurWorldUIEnterCount = 0;
        /// <summary>
        /// Always re-reads the stored count before incrementing: a stored 4 saves and holds 5,
        /// while reset saves and holds 1.
        /// </summary>
        public void SaveWorldWndCount(bool reset = false)
        {
            ReadWorldWndCount();
            if (reset)
            {
                m_CurWorldUIEnterCount = 0;
            }
            PlayerPrefs.SetInt(string.Format(Str_WorldUIEnterCount, CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID),++m_CurWorldUIEnterCount);
        }

        private void ReadWorldWndCount()
        {
            // Defaults to 0 when the role has no stored count.
            m_CurWorldUIEnterCount = PlayerPrefs.GetInt(string.Format(Str_WorldUIEnterCount, CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID),0);
        }

        /// <summary>
        /// Builds the queue for this entry from the in-memory config and m_CurWorldUIEnterCount,
        /// then opens its first window.
        /// </summary>
        private void RefreshPopWndShow()
        {
            m_PopConfigActivityWnds.Clear();
            List<TagActiveConfig> configActivitys = m_PushPopConfig.m_nTagPop.m_listTagActiveConfig;
            List<PopOrderConfig> configOrder = m_PushPopConfig.m_nPopTimes.m_listPopOrderConfig;

            // Sorts the stored list in place, ascending by priority; List.Sort is not stable, so
            // equal priorities may come out in any order.
            configActivitys.Sort((s1, s2) => s1.m_nPriority.CompareTo(s2.m_nPriority));

            int maxPopTime = 0;
            for (int i = 0, count = configActivitys.Count;i< count; ++i)
            {
                if(maxPopTime< configActivitys[i].m_nPopTimes)
                {
                    maxPopTime = configActivitys[i].m_nPopTimes;
                }
            }

            // Deals activities in rounds: with A(priority 1, 2 pops), B(2, 1) and C(3, 3) the
            // rounds give A B C, then A C, then C, so the list is A B C A C C.
            for (int j = 0; j < maxPopTime; ++j)
            {
                for (int i = 0, count = configActivitys.Count; i < count; ++i)
                {
                    if (configActivitys[i].m_nPopTimes > j)
                    {
                        m_PopConfigActivityWnds.Add((EPopConfigActivity)configActivitys[i].m_nActiveID);
                    }
                }
            }
            // lastIndex sums popEveryTime up to the order matching the enter count: orders
            // (1,2),(2,2),(3,1) with count 2 give lastIndex -1+2+2=3 and lastEveryTime 2; with no
            // matching order, lastEveryTime stays 0.
            int lastIndex = -1; int lastEveryTime = 0;
            for (int i = 0, count = configOrder.Count; i < count; ++i)
            {
                lastIndex += configOrder[i].m_nPopEveryTime;
                if (m_CurWorldUIEnterCount == configOrder[i].m_nPopOrder)
                {
                    lastEveryTime = configOrder[i].m_nPopEveryTime;
                    break;
                }
            }

            
            if (lastEveryTime > 0)
            {
                // Keeps entries 0..lastIndex (A B C A in the example), then except on the first
                // entry keeps only the last lastEveryTime of them (C A); both RemoveRange calls
                // throw if the summed counts exceed the dealt list.
                m_PopConfigActivityWnds.RemoveRange(lastIndex + 1, m_PopConfigActivityWnds.Count - lastIndex - 1);
                if (m_CurWorldUIEnterCount != 1)//第一次进入继续弹该窗口
                {
                    m_PopConfigActivityWnds.RemoveRange(0, m_PopConfigActivityWnds.Count - lastEveryTime);
                }
            }
            else
            {
                m_PopConfigActivityWnds.Clear();
            }

            if (m_PopConfigActivityWnds.Count > 0)
            {
                RefreshNextPopWndShow();
            }
        }

        /// <summary>
        /// Shows at most one window per call; the next one opens only when this is called again or
        /// when the current one fails to open.
        /// </summary>
        public void RefreshNextPopWndShow()
        {
            if(m_PopConfigActivityWnds.Count > 0)
            {
                ShowPopWndShow(m_PopConfigActivityWnds[0]);
            }
        }

        /// <summary>
        /// The head is removed before opening, so a window that fails to open is dropped and the
        /// recursion through RefreshNextPopWndShow moves on, ending once the queue is empty.
        /// </summary>
        private void ShowPopWndShow(EPopConfigActivity configAct)
        {
            m_PopConfigActivityWnds.RemoveAt(0);
            bool isSucceed = false;
            switch (configAct)
            {
                case EPopConfigActivity.EPopConfigActivity_Carnival:
                    isSucceed = CommonFunJump.Singleton.OpenCarnivalActivity();
                    break;
                case EPopConfigActivity.EPopConfigActivity_FirstCharge:
                    // First charge opens only when the recharge-first row with f_type 1 has
                    // f_switch 1; otherwise it counts as a failure and the next window is tried.
                    if (Array.Find(Config_t_RechargeFirst.Singleton.Array, (s) => { return s.f_type == 1; }).f_switch == 1)
                    {
                        isSucceed = CSingleton<ClientVIP>.Singleton.OpenChargeWnd();
                    }
                    break;
                case EPopConfigActivity.EPopConfigActivity_NewCharge:
                    isSucceed = UI_NewGiftWnd.CreateWnd();
                    break;
                case EPopConfigActivity.EPopConfigActivity_PineutsCollection:
                    isSucceed = UI_SongZi_Treasure.CreateUI();
                    break;
                case EPopConfigActivity.EPopConfigActivity_PineutsShop:
                    isSucceed = UI_Pinenuts_Shop.CreateUI();
                    break;
                case EPopConfigActivity.EPopConfigActivity_ADTurntabke:
                    isSucceed = UI_Lucky_RouletteWnd.Create();
                    break;
                case EPopConfigActivity.EPopConfigActivity_DancerGift:
                    isSucceed = UI_DancerGift.CreateUI();
                    break;
                // Min, Max and values without a case leave isSucceed false and skip to the next
                // window.
                case EPopConfigActivity.EPopConfigActivity_Min:
                case EPopConfigActivity.EPopConfigActivity_Max:
                    break;
            }
            if(!isSucceed)
            {
                RefreshNextPopWndShow();
            }
        }
        #endregion
    }
}
