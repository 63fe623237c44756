/*
 * Runs the client side of the catwalk fashion-battle mini game. It picks the active catwalk event
 * from the config table by server time and tracks the current stage within that event's stage
 * list. It builds randomized outfit part pools per stage and sex, and saves the player's chosen
 * outfit per role in PlayerPrefs. It exchanges result, rank and info messages with the server. The
 * remaining-plays count and the current stage are refreshed from the server once plays run out.
 * Room-creation and team-invite events tear down the mini game's UI and assets.
 */
using static Common.AppInterface;
using AppInterface = Common.AppInterface;
using Common.Messenger;
using Modules.UI;
using System;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using UYooAsset;

namespace ClientData
{
    public class ClientMiniGameFashionBattle : CSingleton<ClientMiniGameFashionBattle>, IClentDataProcesser
    {
        #region 数据成员
        /// <summary>
        /// Defaults to 1, which SetCurrentCatWalkStage replaces with the first real stage id.
        /// </summary>
        public uint CurrentCatWalkStageId = 1;
        /// <summary>
        /// Set only by SetOpenStateCatWalk and never cleared there, so it keeps the last started
        /// event until another one matches.
        /// </summary>
        private Item_t_catwalk m_currentCatWalk;
        private Item_t_catwalk m_nextCatWalk;
        private Item_t_catwalk_stage m_currentCatWalkStage;
        private FashionBattleOpenState openState;
        public List<CatWalkRankItemData> catWalkRankItemDatas = new List<CatWalkRankItemData>();
        /// <summary>
        /// Shared settlement record: callers fill isWin before SendCatWalkResult, and the response
        /// appends rewards and hands the same object to the settlement UI.
        /// </summary>
        public FashionBattleSettlementInfo Settlementinfo = new FashionBattleSettlementInfo();     
        /// <summary>
        /// PlayerPrefs key made per role by appending the RoleID, so each character on a device
        /// keeps its own completion flag.
        /// </summary>
        public static string FinishedAllStage
        {
            get
            {
                return "FinishedAllStage" + "_" + CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
            }
        }
        #endregion

        #region 事件注册
        /// <summary>
        /// Must be paired with RemoveMessage, which detaches the same method-group handlers from
        /// the same message names.
        /// </summary>
        public void RegisterMessage()
        {
            Messenger<GameMsg_S2C_CreateRoomSuc>.AddListener(ClientRoom.m_StringCallBackCreateRoomSuc, OnCreateRoomSuc);
            Messenger<bool>.AddListener("Str_AcceptTeamInviteRes", OnAcceptTeamInviteRes);
        }

        public void RemoveMessage()
        {
            Messenger<GameMsg_S2C_CreateRoomSuc>.RemoveListener(ClientRoom.m_StringCallBackCreateRoomSuc, OnCreateRoomSuc);
            Messenger<bool>.RemoveListener("Str_AcceptTeamInviteRes", OnAcceptTeamInviteRes);
        }
        #endregion        

        #region 信息处理函数
        public void ClearData()
        {
        }

        /// <summary>
        /// Each tick broadcasts true only while a catwalk window is open at the current server
        /// time, and false when no event is known or the state is waiting or ended.
        /// </summary>
        public void Update()
        {
            if (CurrentCatWalk == null)
            {
                Messenger<bool>.Broadcast("RefreshionFashionBattleTime", false);
                return;
            }
            SetOpenStateCatWalk();
            if (OpenState == FashionBattleOpenState.Started)
            {
                Messenger<bool>.Broadcast("RefreshionFashionBattleTime", true);
            }
            else
            {
                Messenger<bool>.Broadcast("RefreshionFashionBattleTime", false);
            }
        }
        #endregion
        /// <summary>
        /// Recomputes the state from server time on every read, so two reads can differ across a
        /// window boundary.
        /// </summary>
        public FashionBattleOpenState OpenState
        {
            get
            {
                SetOpenStateCatWalk();
                return openState;
            }
        }
        /// <summary>
        /// Resolves the event lazily on first read; it stays null when server time matches no event
        /// window.
        /// </summary>
        public Item_t_catwalk CurrentCatWalk
        {
            get
            {
                if (m_currentCatWalk == null)
                {
                    SetOpenStateCatWalk();
                }
                return m_currentCatWalk;
            }
        }
        public Item_t_catwalk NextCatWalk
        {
            get
            {
                return m_nextCatWalk;
            }
        }
        public Item_t_catwalk_stage CurrentCatWalkStage
        {
            get
            {
                return m_currentCatWalkStage;
            }
        }
        /// <summary>
        /// Normalizes the requested id against the current event's f_StageID list. For example,
        /// with list 101|102|103, a stageId of 0 or 1 becomes 101. The config row for the final id
        /// is then cached for the stage-part getters.
        /// </summary>
        public void SetCurrentCatWalkStage(uint stageId)
        {
            CurrentCatWalkStageId = stageId;
            List<uint> catWalkStageList = GetCatWalkStageIdList();
            if(CurrentCatWalkStageId <= 1)
            {
                CurrentCatWalkStageId = catWalkStageList[0];
            }
            if(IsLastStage())
            {
                CurrentCatWalkStageId = catWalkStageList[catWalkStageList.Count - 1];
            }
            m_currentCatWalkStage = Config_t_catwalk_stage.Singleton.GetConfig(CurrentCatWalkStageId);
        }

        /// <summary>
        /// 当前关卡的随机部件的类型的数量
        /// </summary>
        /// <returns></returns>
        public int GetCurrentStagePartsMaxNum()
        {
            // Counts the entries in the stage's f_StagePart list; GetCurrentStageParts returns the
            // same parsed ids.
            var partsIds = GameHelper.ParseUIntArray(CurrentCatWalkStage.f_StagePart);
            return partsIds.Length;
        }

        public uint[] GetCurrentStageParts()
        {
            return GameHelper.ParseUIntArray(CurrentCatWalkStage.f_StagePart);
        }
        /// <summary>
        /// Returns the id after stageID in the event's list. With list 101|102|103, 102 gives 103,
        /// while 103 (the last) or an id not in the list comes back unchanged.
        /// </summary>
        public uint GetNextStage(uint stageID)
        {
            List<uint> catWalkStageIdList = GetCatWalkStageIdList();
            for (int i = 0; i < catWalkStageIdList.Count; i++)
            {
                if (catWalkStageIdList[i] == stageID && i < catWalkStageIdList.Count - 1)
                {
                    return catWalkStageIdList[i + 1];
                }             
            }
            return stageID;
        }
        private int curRemainingTimes;
        public int CurRemainingTimes
        {
            get
            {
                return curRemainingTimes;
            }
            set
            {
                curRemainingTimes = value;
            }
        }
        /// <summary>
        /// Decrements locally; once the count reaches 0 it shows the wait overlay and asks the
        /// server for fresh catwalk info.
        /// </summary>
        public void UseRemainingTimes()
        {
            curRemainingTimes--;
            if(curRemainingTimes <= 0)
            {
                UIMessageMgr.ShowMsgWait(true);
                ClientHandle.SendMsg_GetCatWalk_Info(GetCatWalk_InfoRes);
            }
        }

        /// <summary>
        /// The wait overlay is closed whatever the result code, while stage and count are only
        /// updated on code 0.
        /// </summary>
        private void GetCatWalk_InfoRes(GameMsg_S2C_CatWalk_InfoRes msg)
        {
            if (msg.m_nMsgCode == 0)
            {
                ClientMiniGameFashionBattle.Singleton.SetCurrentCatWalkStage(GetNextStage(msg.m_nLastStageID));
                // Remaining plays are the limit minus the server's count, clamped to the range 0
                // to limit. With a limit of 5, a count of 3 gives 2, and a count above the limit
                // gives 0.
                CurRemainingTimes = Mathf.Clamp((int)(CurrentCatWalk.f_PlayLimit - msg.m_nNum), 0, (int)CurrentCatWalk.f_PlayLimit);
            }         
            UIMessageMgr.ShowMsgWait(false);
        }

        /// <summary>
        /// Picks the boy or girl random-part column for the slot. Indices 3 and 4 share the fourth
        /// column, and any other index logs and returns null.
        /// </summary>
        public string GetCurrentStagePartsByIndex(int index,Sex_Type sex)
        {
            switch (index)
            {
                case 0:
                    return sex == Sex_Type.Sex_Boy ? CSingleton<ClientMiniGameFashionBattle>.Singleton.CurrentCatWalkStage.f_RandomBPart1 : CSingleton<ClientMiniGameFashionBattle>.Singleton.CurrentCatWalkStage.f_RandomGPart1;                   
                case 1:
                    return sex == Sex_Type.Sex_Boy ? CSingleton<ClientMiniGameFashionBattle>.Singleton.CurrentCatWalkStage.f_RandomBPart2 : CSingleton<ClientMiniGameFashionBattle>.Singleton.CurrentCatWalkStage.f_RandomGPart2;
                case 2:
                    return sex == Sex_Type.Sex_Boy ? CSingleton<ClientMiniGameFashionBattle>.Singleton.CurrentCatWalkStage.f_RandomBPart3 : CSingleton<ClientMiniGameFashionBattle>.Singleton.CurrentCatWalkStage.f_RandomGPart3;
                case 3:
                case 4:
                    return sex == Sex_Type.Sex_Boy ? CSingleton<ClientMiniGameFashionBattle>.Singleton.CurrentCatWalkStage.f_RandomBPart4 : CSingleton<ClientMiniGameFashionBattle>.Singleton.CurrentCatWalkStage.f_RandomGPart4;
                default:
                    Debug.Log("can't find this type parts" + index);
                    break;
            }
            return null;
        }
        /// <summary>
        /// The column string is read as groups split by '|', each a comma list of alternatives. One
        /// id is drawn at random from each group, and zero or unparsable picks are dropped. For
        /// "11,12|21|0" the result holds one of 11 or 12, plus 21. A null or empty column yields an
        /// empty list.
        /// </summary>
        public List<uint> GetCurrentStagePartIdsByIndex(int index, Sex_Type sex)
        {
            List<uint> result = new List<uint>();
            string valueString = GetCurrentStagePartsByIndex(index, sex);
            if (string.IsNullOrEmpty(valueString))
            {
                return result;
            }
            var split1 = valueString.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            if (split1 != null && split1.Length > 0)
            {
                for (int i = 0; i < split1.Length; i++)
                {
                    var split2 = split1[i].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    if (split2 != null && split2.Length > 0)
                    {
                        uint parts;
                        // A failed parse leaves parts at 0, so the check below discards it.
                        uint.TryParse(split2[UnityEngine.Random.Range(0, split2.Length)], out parts);
                        if (parts > 0)
                        {
                            result.Add(parts);
                        }
                    }
                }
            }
            int count = result.Count;
            // Shuffles by swapping each position from the end with a random position drawn from
            // the whole list.
            for (int i = count - 1; i >= 0; --i)
            {
                int randomIndex = UnityEngine.Random.Range(0, count);
                var temp = result[randomIndex];
                result[randomIndex] = result[i];
                result[i] = temp;
            }
            return result;
        }

        /// <summary>
        /// The NPC list is filtered by the player's sex. On the first stage a fixed entry is chosen
        /// (index 1 for boys, 0 otherwise), and on later stages the index comes from
        /// UnityEngine.Random.Range with an exclusive upper bound of Count - 1.
        /// </summary>
        public Item_t_catwalk_npc GetCurrentStageNpc()
        {
            var npcs = Config_t_catwalk_npc.Singleton.GetConfigListBySex(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex);
            if (npcs == null)
            {
                return null;
            }
            int index = 0;
            if (IsFirstStage())
            {
                index = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Sex_Boy ? 1 : 0; 
            }
            else
            {
                index = UnityEngine.Random.Range(0, npcs.Count - 1);
            }
            return npcs[index];
        }

        /// <summary>
        /// True when the event's f_cosume does not exceed the role's Apt value.
        /// </summary>
        public bool IsHaveEnoughConsume()
        {
            return CurrentCatWalk.f_cosume <= CSingleton<ClientPlayer>.Singleton.RoleInfo.Apt;
        }

        /// <summary>
        /// Treats the config array as ordered by date, with the last row's f_EndDate as the end of
        /// all events, so the array must hold at least one row. A failed date parse leaves
        /// DateTime.MinValue, so an unparsable final end date makes every time count as ended.
        /// </summary>
        public void SetOpenStateCatWalk()
        {
            Item_t_catwalk[] allconfig = Config_t_catwalk.Singleton.Array;
            int num = allconfig.Length;
            DateTime curTime = CSingleton<ClientPlayer>.Singleton.CurDtServerTime;
            DateTime lastTime;
            DateTime.TryParse(allconfig[num - 1].f_EndDate, out lastTime);
            if (curTime <= lastTime)
            {
                openState = FashionBattleOpenState.WaitingToOpen;
                // Stops at the first row whose window contains now, marking it current and
                // Started, or at the first row still in the future, remembering it as next while
                // the state stays WaitingToOpen.
                for (int i = 0; i < num; i++)
                {
                    DateTime startTime;
                    DateTime endTime;
                    DateTime.TryParse(allconfig[i].f_BeginDate, out startTime);
                    DateTime.TryParse(allconfig[i].f_EndDate, out endTime);
                    if (curTime >= startTime && curTime <= endTime)
                    {
                        m_currentCatWalk = allconfig[i];
                        openState = FashionBattleOpenState.Started;
                        break;
                    }
                    else if (curTime < startTime)
                    {
                        m_nextCatWalk = allconfig[i];
                        break;
                    }
                }                
            }
            else
            {
                openState = FashionBattleOpenState.End;
            }
        }

        public List<uint> GetPlayerEquipedClothID()
        {        
            // The saved value is a '|' separated id list under a per-role key. When nothing is
            // saved, the fashion list of NPC config row 998 for boys or 999 otherwise is used
            // instead.
            string value = PlayerPrefs.GetString(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID + "_minigamefashionbattleequipids", "");
            if(string.IsNullOrEmpty(value))
            {
                uint specialNpcId = 0;
                if (CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Sex_Boy)
                {
                    specialNpcId = 998;
                }
                else
                {
                    specialNpcId = 999;
                }
                value = Config_t_catwalk_npc.Singleton.GetConfig(specialNpcId).f_Fashion;
            }
            return new List<uint>(GameHelper.ParseUIntArray(value));
        }

        /// <summary>
        /// Writes each id followed by '|', so [5, 7] is stored as "5|7|". An empty list stores "",
        /// which makes the next read fall back to the NPC outfit.
        /// </summary>
        public void SetPlayerEquipedClothIds(List<uint> equipIds)
        {
            string value = "";
            foreach(uint test in equipIds)
            {
                value = value + test.ToString() + "|";
            }
            PlayerPrefs.SetString(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID + "_minigamefashionbattleequipids", value);
        }
        /// <summary>
        /// Uses the one-based position of the id in the stage list. With list 101|102|103, id 102
        /// fills the localized format with 2. An id not in the list gives IndexOf -1 and therefore
        /// 0.
        /// </summary>
        public string GetCatWalkNameByOrderId(uint orderId)
        {
            int stageIndex = GetCatWalkStageIndex(orderId) + 1;
            return  string.Format(Localization.Get("第{0}关"), stageIndex);
        }
        private int GetCatWalkStageIndex(uint orderId)
        {
            List<uint> catWalkStageIdList = GetCatWalkStageIdList();
            return catWalkStageIdList.IndexOf(orderId);
        }

        private List<uint> GetCatWalkStageIdList()
        {
            return new List<uint>(GameHelper.ParseUIntArray(CurrentCatWalk.f_StageID));
        }
        /// <summary>
        /// Compares the stored stage id, not a parameter, against the last entry of f_StageID;
        /// IsFirstStage does the same against the first entry.
        /// </summary>
        public bool IsLastStage()
        {
            var array = GameHelper.ParseUIntArray(CurrentCatWalk.f_StageID);
            return CurrentCatWalkStageId == array[array.Length - 1];
        }
        public bool IsFirstStage()
        {
            var array = GameHelper.ParseUIntArray(CurrentCatWalk.f_StageID);
            return CurrentCatWalkStageId == array[0];
        }       
        //排行榜
        public ushort curPage;
        public ushort myRank;
        public uint myScore;

        /// <summary>
        /// Shows the wait overlay before sending; the rank response handler below fills the page
        /// fields and the row list.
        /// </summary>
        public void SendMsgGetCatWalkRankDate(byte perPageMaxCount, ushort currPage)
        {
            GameMsg_C2S_CatWalk_Rank CatWalkRankMessage = new GameMsg_C2S_CatWalk_Rank();
            CatWalkRankMessage.m_nCount = perPageMaxCount;
            CatWalkRankMessage.m_nPage = currPage;
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsgCatWalkRank(CatWalkRankMessage, SendCatWalkRankInfoRes);
        }
        /// <summary>
        /// Builds a new list from the response map, taking each key as the rank and each value as
        /// the row in the map's enumeration order. It then swaps the list in whole and broadcasts
        /// "CatWalkRankRes" for listeners to redraw.
        /// </summary>
        void SendCatWalkRankInfoRes(GameMsg_S2C_CatWalk_RankRes msg)
        {
            curPage = msg.m_nPage;
            myRank = msg.m_nMyRank;
            myScore = msg.m_nMyScore;
            List<CatWalkRankItemData> orderdInfos = new List<CatWalkRankItemData>();
            foreach (var info in msg.m_mapRank)
            {
                var orderdInfo = new CatWalkRankItemData();
                orderdInfo.row = info.Value;
                orderdInfo.rank = info.Key;
                orderdInfos.Add(orderdInfo);
            }
            catWalkRankItemDatas = orderdInfos;
            Messenger.Broadcast("CatWalkRankRes");
        }

        public void ResetPageData()
        {
            curPage = 0;
        }
        //通关结算
        public void SendCatWalkResult(uint stageId, uint Totalscore, bool isWin, List<uint> itemIds, List<byte> randomScores)
        {
            GameMsg_C2S_CatWalk_Result msg = new GameMsg_C2S_CatWalk_Result();
            msg.m_nStageID = stageId;
            msg.m_nScore = Totalscore;
            msg.m_bSuccess = isWin;
            msg.m_vecChoiceItem = itemIds;
            msg.m_vecRandomScore = randomScores;
            UIMessageMgr.ShowMsgWait(true);
            ClientHandle.SendMsgCatWalkResult(msg, SendCatWalkResultRes);
        }
        void SendCatWalkResultRes(GameMsg_S2C_CatWalk_ResultRes msg)
        {
            // Evaluated from the stored stage and Settlementinfo.isWin before any stage advance
            // below, since that advance would change what IsLastStage compares against.
            bool finishedAllStage = IsLastStage() && Settlementinfo.isWin;
            if (msg.m_nMsgCode == 0)
            {
                // Rewards are appended, so Settlementinfo.rewardItemDatas keeps earlier entries
                // unless the caller clears it between plays.
                for (int i = 0; i < msg.m_listItem.Count; i++)
                {
                    ClientItemData clientItemData = ClientItemData.CreateItem(msg.m_listItem[i].m_nItemID, msg.m_listItem[i].m_nCount, msg.m_listItem[i].m_nMatune);
                    Settlementinfo.rewardItemDatas.Add(clientItemData);
                }
                if (Settlementinfo.isWin)
                {
                    SetCurrentCatWalkStage(GetNextStage(CurrentCatWalkStageId));
                }
                // Each successful result consumes one play, which can trigger the server info
                // refresh when the count runs out.
                UseRemainingTimes();
            }
            else
            {
                // A failed request uses its numeric code as the localization key and keeps the
                // stage and play count unchanged.
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()));
            }

            // The settlement window opens on both success and failure with the same shared record.
            UI_CatWalk_Settlement.Create(Settlementinfo);
            UIMessageMgr.ShowMsgWait(false);

            // Uses the stage just played, taken before any stage advance, whether or not the
            // request succeeded.
            if(finishedAllStage)
            {
                PlayerPrefs.SetInt(FinishedAllStage, 1);
            }
            else
            {
                PlayerPrefs.SetInt(FinishedAllStage, 0);
            }
        }

        /// <summary>
        /// Disposes the fashion-battle controller and lights, hides both mini game windows, and
        /// shows the world map. The BGM is restored only for a non-null response whose room type is
        /// not DreamIsland. The hot-fix asset package and unused resources are then unloaded.
        /// </summary>
        private void OnCreateRoomSuc(GameMsg_S2C_CreateRoomSuc res)
        {
            AppInterface.GUIModule.FashionBattleCtrl.Dispose();
            AppInterface.GUIModule.FashionBattleCtrl.DestoryLight();
            UIManager.HideUIWnd(UIFlag.ui_fashion_battle_main);
            UIManager.HideUIWnd(UIFlag.ui_fashion_battle);
            AppInterface.GUIModule.WorldMapCtrl.SetActive(true);
            if (res != null && res.m_RoomInfo.m_nType != (byte)CreateRoomType.DreamIsland)
            {
                AppInterface.BGMModule.GetBGM().SetDataState(true);
            }
            YooAssetLoadAot.Single.UnloadAllAssets(PackageType.HotFixDll);
            Resources.UnloadUnusedAssets();
        }
        private void OnAcceptTeamInviteRes(bool needOpenWorld)
        {
            // The world UI is reopened only when the caller asks for it and one of the mini game
            // windows was showing before teardown.
            needOpenWorld = (UIManager.IsUIShowing(UIFlag.ui_fashion_battle_main) || UIManager.IsUIShowing(UIFlag.ui_fashion_battle)) && needOpenWorld;
            // Passing null runs the same teardown while skipping the room-type BGM step.
            OnCreateRoomSuc(null);
            if (needOpenWorld)
            {
                // An existing world window is reactivated after unloading unused assets; otherwise
                // the world UI is loaded anew.
                UIWndBase uiWorld = UIManager.GetUIWnd(UIFlag.ui_world);
                if (uiWorld != null)
                {
                    Resources.UnloadUnusedAssets();
                    uiWorld.SetActiveByRoot(true);
                }
                else
                {
                    CSingleton<GameLogic>.Singleton.LoadWorldUI(true);
                }
            }
        }
    }

    /// <summary>
    /// One leaderboard row; rank comes from the response map key, and isSelect is left for the UI
    /// to set.
    /// </summary>
    public class CatWalkRankItemData
    {
        public CCatWalkRankRow row;
        public ushort rank;
        public bool isSelect;
    }

    /// <summary>
    /// Filled partly by the caller and partly by the result response, then passed whole to the
    /// settlement window.
    /// </summary>
    public class FashionBattleSettlementInfo
    {
        public bool isWin;
        public int score;
        public int totalScore;
        public uint curStage;
        public List<ClientItemData> playerCloths = new List<ClientItemData>();
        public List<ClientItemData> rewardItemDatas = new List<ClientItemData>();
    }
}
