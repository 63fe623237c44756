/*
 * Keeps the client-side copy of the player's aquarium and runs each fishing and aquarium request
 * against the server. Most operations are a pair of methods: a Send method shows the wait overlay,
 * may stash request data in a field, and passes the matching Get or On method to ClientHandle as
 * the reply callback. On a zero m_nMsgCode the reply updates the cached collections and broadcasts
 * a Messenger event for the UI; any other code shows the localized error text. A per-role
 * PlayerPrefs snapshot of fish counts per type is rewritten on entry, deletion and
 * GetLastFishList, so missing fish can be found later. Separately, daily aquarium notices are
 * posted to, and history is read back from, a web log service.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common;
using Common.Messenger;
using Modules.UI;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using UnityEngine.Networking;
using Room;

namespace ClientData
{
  /// <summary>
  /// Singleton data processor for the aquarium; RegisterMessage must run before server-pushed
  /// aquarium info and daily notices reach it.
  /// </summary>
  public class ClientFish : CSingleton<ClientFish>, IClentDataProcesser
  {
        /// <summary>
        /// Messenger event names; str_OnOneCollectAll is broadcast after a successful one-click
        /// collect and str_OnOneFeedAll by OnOneFeedFishRes.
        /// </summary>
        public const string str_OnOneCollectAll = "str_OnOneCollectAll";
        public const string str_OnOneFeedAll = "str_OnOneFeedAll";
        public const string str_OnOneDelAll = "str_OnOneDelAll";
        public const string str_UpdateFoodCount = "str_UpdateFoodCount";
        /// <summary>
        /// Handbook state by fish type, replaced whole by each self-info reply; a handbook reply
        /// only flips entries that already exist here.
        /// </summary>
        public Dictionary<uint, bool> myHandbookDir = new Dictionary<uint, bool>();
        /// <summary>
        /// The player's own fish keyed by m_nFishID; the hungry lists, feed-all, the reward check
        /// and the PlayerPrefs snapshot are all built from it.
        /// </summary>
        public Dictionary<long, FishInfo> myAquariumFishDir = new Dictionary<long, FishInfo>();
        /// <summary>
        /// IDs the player has already sent fish to, seeded from the server and extended by
        /// GetSendFishRes without duplicates.
        /// </summary>
        public List<uint> sendList = new List<uint>();
        /// <summary>
        /// Fish returned by the last successful into-aquarium reply, kept for listeners of
        /// str_OnAquariumEnWater.
        /// </summary>
        public List<FishInfo> enWaterFishList = new List<FishInfo>();  
        public List<RewardItemElem> recycleItemList = new List<RewardItemElem>();
        public List<RewardItemElem> rewardItemList = new List<RewardItemElem>();
        /// <summary>
        /// Aquariums of family members keyed by the m_nRoleID in each visit reply; cleared at the
        /// start of every SendGetFamilysAquarium round.
        /// </summary>
        public Dictionary<uint, OtherRolerFish> familyRolerFish = new Dictionary<uint, OtherRolerFish>();
        public List<RewardItemElem> collectRewardItems = new List<RewardItemElem>();
        /// <summary>
        /// Fish IDs collected since the last ClearCollectData, one entry per successful collect
        /// reply.
        /// </summary>
        public List<long> localCollectData = new List<long>();

        /// <summary>
        /// Raised with true after every successful self-info reply, after the
        /// str_OnAquariumUpdateInfo broadcast.
        /// </summary>
        public Action<bool> FishChangeEvent; 
        private uint aquariumCapCount;
        /// <summary>
        /// Zero counts as unset, so reading it after it was set to 0 (for example a reply with
        /// m_nCurCapacity 0) yields AquariumDefCapCount and caches that instead.
        /// </summary>
        public uint AquariumCapCount
        {
            get
            {
                if (aquariumCapCount == 0)
                {
                    aquariumCapCount = AquariumDefCapCount;
    
                }
                return aquariumCapCount;
            }
            set
            {
                aquariumCapCount = value;
            }
        }

        private uint aquariumMaxCapCount;
        /// <summary>
        /// Read lazily from entry 1 of the aquarium constant config; a config value of 0 is never
        /// cached and is looked up again on every read.
        /// </summary>
        public uint AquariumMaxCapCount
        {
            get
            {
                if (aquariumMaxCapCount == 0)
                {
                    aquariumMaxCapCount = Config_t_aquarium_constant.Singleton.GetConfig(1).f_Capacity_Limit;
                }
                return aquariumMaxCapCount;
            }
        }

        private uint aquariumDefCapCount;
        /// <summary>
        /// Same lazy pattern as AquariumMaxCapCount, from the f_Default_Capacity field of config
        /// entry 1; AquariumCapCount falls back to it.
        /// </summary>
        public uint AquariumDefCapCount
        {
            get
            {
                if (aquariumDefCapCount == 0)
                {
                    aquariumDefCapCount = Config_t_aquarium_constant.Singleton.GetConfig(1).f_Default_Capacity;
                }
                return aquariumDefCapCount;
            }
        }

        private uint aquariumFoodCount;
        /// <summary>
        /// Queried live from the item bag on every read (item 94), so it reflects food used or
        /// gained without any refresh call.
        /// </summary>
        public uint AquariumFoodCount
        {
            get
            {
                return ClientItem.Singleton.GetItemAllCount(94);
            }
        }
        /// <summary>
        /// Food value of one item 94, from its item config; SendFeedAllFish divides each fish's
        /// missing hunger by it to get items per fish.
        /// </summary>
        public uint fishFoodPerCount
        {
            get
            {
                return Config_t_item.Singleton.GetConfig(94).f_Assignment;
            }
        }
        /// <summary>
        /// Set by every SendFeedFish call and read by GetFeedFishRes to tell a feed-all from a
        /// manual feed.
        /// </summary>
        public bool isFeedAll { get; set; }
        /// <summary>
        /// Seeded from m_nCollectCount on self-info and raised by one per successful collect reply.
        /// </summary>
        public uint curCollectCountOfFriamy;
        public uint lastUpdateTime;

        public RoleFish selfFishInfo;//玩家自己的鱼缸信息
        public OtherRolerFish otherRolerFish;


        /// <summary>
        /// Rebuilt as a fresh object on each successful start-fishing reply and also broadcast with
        /// str_OnAquariumStartFishType.
        /// </summary>
        public StartFishType FishingType;
        private uint fishingFoodID;
        /// <summary>
        /// Bait item chosen for fishing; 0 means none, which makes FishFoodCount report 0.
        /// </summary>
        public uint FishingFoodID
        {
            get
            {
                return fishingFoodID;
            }
            set
            {
                fishingFoodID = value;
            }
        }

        private FishingParameter curFishParame;
        public FishingParameter CurFishParame
        {
            get
            {
                return curFishParame;
            }
            set
            {
                curFishParame = value;
            }
        }

        /// <summary>
        /// Resets the bait to 0 and drops the fishing parameters, so FishFoodCount reads 0 until a
        /// new bait is set.
        /// </summary>
        public void ClearFishingData()
        {
            FishingFoodID = 0;
            CurFishParame = null;
        }

        /// <summary>
        /// Bag count of the current bait item, or 0 when no bait is set, without touching the bag.
        /// </summary>
        public uint FishFoodCount
        {
            get
            {
                if (FishingFoodID != 0)
                {
                    return ClientItem.Singleton.GetItemAllCount(FishingFoodID);
                }
                return 0;
            }
        }
        private uint curHandBookID;
        public uint CurHandBookID
        {
            get
            {
                return curHandBookID;
            }
            set
            {
                curHandBookID = value;
            }
        }
        private float timer;
        //====================================================================Local
        string FishListStr = "";
        /// <summary>
        /// Fish type to count from the stored snapshot, refilled by GetLastFishData.
        /// </summary>
        Dictionary<uint, uint> fishOldDir = new Dictionary<uint, uint>();
        /// <summary>
        /// Loads the snapshot for the current role into fishOldDir and returns true only when the
        /// stored text is non-empty; with empty text fishOldDir keeps its previous contents.
        /// </summary>
        public bool GetLastFishData()
        {
            FishListStr = PlayerPrefs.GetString(string.Format("{0}_{1}", ClientPlayer.Singleton.RoleInfo.RoleID, "fishListData"), "");
            Debug.Log("<--------------GetData:" + FishListStr);
            if (FishListStr != "")
            {
                fishOldDir.Clear();
                // Example: "5,2|8,1" splits into "5,2" and "8,1", which give fishOldDir entries
                // 5→2 and 8→1.
                string[] alldir = FishListStr.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var temp in alldir)
                {
                    string[] tempdata = temp.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    fishOldDir.Add(uint.Parse(tempdata[0]), uint.Parse(tempdata[1]));
                }

                return true;
            }
            return false;
        }
        /// <summary>
        /// Writes the current per-type counts under the key "&lt;RoleID&gt;_fishListData"; an empty
        /// aquarium stores an empty string, which GetLastFishData then reports as no data.
        /// </summary>
        private void SetFishData()
        {
            if (myAquariumFishDir.Count < 1)
            {
                PlayerPrefs.SetString(string.Format("{0}_{1}", ClientPlayer.Singleton.RoleInfo.RoleID, "fishListData"), "");
            }
            else
            {
                Dictionary<uint, uint> tempfishDir = ParseFishDir();
                int index = 0;
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                foreach (KeyValuePair<uint, uint> temp in tempfishDir)
                {
                    sb.Append(temp.Key);
                    sb.Append(",");
                    sb.Append(temp.Value);
                    // The separator is appended after every pair but the last, so counts {5:2,
                    // 8:1} become "5,2|8,1" with no trailing bar.
                    if (index < tempfishDir.Count - 1)
                    {
                        index += 1;
                        sb.Append("|");
                    }
                }
                PlayerPrefs.SetString(string.Format("{0}_{1}", ClientPlayer.Singleton.RoleInfo.RoleID, "fishListData"), sb.ToString());
                Debug.Log("-------------->SetData:" + sb.ToString());
            }
        }
        /// <summary>
        /// Counts fish per m_nFishType over the whole aquarium; for example three fish of types 5,
        /// 5 and 8 give {5:2, 8:1}.
        /// </summary>
        private Dictionary<uint, uint> ParseFishDir()
        {
            Dictionary<uint, uint> fishDir = new Dictionary<uint, uint>();
            foreach (KeyValuePair<long, FishInfo> temp in myAquariumFishDir)
            {
                uint fishType = temp.Value.m_nFishType;
                if (fishDir.ContainsKey(fishType))
                {
                    uint tempCount = 0;
                    fishDir.TryGetValue(fishType, out tempCount);
                    tempCount++;
                    fishDir[fishType] = tempCount;
                }
                else
                {
                    fishDir.Add(fishType, 1);
                }
            }
            return fishDir;
        }
        //更新自鱼缸鱼列表
        public Dictionary<uint, uint> GetLastFishList()
        {
            if (!GetLastFishData())
            {
                return null;
            }
            if (fishOldDir.Count < 1)
            {
                return null;
            }
            Dictionary<uint, uint> fishDir = ParseFishDir();
            Dictionary<uint, uint> newfishDir = new Dictionary<uint, uint>();
            foreach (KeyValuePair<uint, uint> temp in fishOldDir)
            {
                if (fishDir.ContainsKey(temp.Key))
                {
                    uint tempCount = 0;
                    fishDir.TryGetValue(temp.Key, out tempCount);
                    // Only losses count: stored {5:3} against current {5:1} gives 2, while a
                    // current count at or above the stored one gives 0 and no entry.
                    uint countDir = temp.Value > tempCount ? temp.Value - tempCount : 0;
                    if (countDir > 0)
                    {
                        newfishDir.Add(temp.Key, countDir);
                    }
                }
                else
                {
                    newfishDir.Add(temp.Key, temp.Value);
                }
            }

            // The snapshot is overwritten with the current counts after the diff, so a second call
            // without changes returns an empty dictionary, or null once the aquarium is empty.
            SetFishData();
            return newfishDir;
        }
        //======================================================================
        public void RegisterMessage()
        {
            // Both handlers receive server pushes: updated self aquarium info and daily aquarium
            // notices.
            Common.AppInterface.ClientHandle.RegNotifyUpdateMyAquariumInfo(GetSelfAquariumInfoRes);
            Common.AppInterface.ClientHandle.RegNotifyGetAquariumData(GetAquariumData);
        }
        public void RemoveMessage()
        {
        }
        public void ClearData()
        {
        }

        public void Update()
        {

        }
        #region MyAquariumGotSelfAquariumInfo
        //============================================异常鱼缸模块=========================================
        //判断自己是否可以一键领取
        public bool CheckAquariumCanRewardAll()
        {
            if (myAquariumFishDir.Count > 0)
            {
                foreach (KeyValuePair<long, FishInfo> item in myAquariumFishDir)
                {
                    if (item.Value.m_listDrop.Count > 0)
                    {
                        return true;
                    }
                }
                return false;
            }
            return false;
        }
        //获取饱度小于50的鱼ID列表
        public List<long> GetHangerFishIDList()
        {
            List<long> hangerList = new List<long>();
            if (myAquariumFishDir.Count > 0)
            {
                foreach (KeyValuePair<long, FishInfo> item in myAquariumFishDir)
                {
                    if(item.Value.m_nHungary<50)
                    {
                        hangerList.Add(item.Value.m_nFishID);
                    }
                }
            }
            return hangerList;
        }
        //获取饱度小于50的鱼信息列表
        public List<FishInfo> GetHangerFishList()
        {
            List<FishInfo> hangerList = new List<FishInfo>();
            if (myAquariumFishDir.Count > 0)
            {
                foreach (KeyValuePair<long, FishInfo> item in myAquariumFishDir)
                {
                    if (item.Value.m_nHungary < 50)
                    {
                        hangerList.Add(item.Value);
                    }
                }
            }
            return hangerList;
        }
        //获取全部鱼信息ID列表
        public List<long> GetAllFishList()
        {
            List<long> hangerList = new List<long>();
            if (myAquariumFishDir.Count > 0)
            {
                foreach (KeyValuePair<long, FishInfo> item in myAquariumFishDir)
                {
                    hangerList.Add(item.Value.m_nFishID);
                }
            }
            return hangerList;
        }
        //获取全部鱼信息列表
        public List<FishInfo> GetAllFishInfo()
        {
            List<FishInfo> hangerList = new List<FishInfo>();
            if (myAquariumFishDir.Count > 0)
            {
                foreach (KeyValuePair<long, FishInfo> item in myAquariumFishDir)
                {
                    hangerList.Add(item.Value);
                }
            }
            return hangerList;
        }
        #endregion
        //---------------------------------Bag 鱼
        public List<uint> GetBagFishList()
        {
            Dictionary<uint, Item_t_fishing_handbook> config = Config_t_fishing_handbook.Singleton.configDic;
            List<uint> bagList = new List<uint>();
            foreach (KeyValuePair<uint, Item_t_fishing_handbook> item in config)
            {
                if (ClientItem.Singleton.GetItemAllCount(item.Key) > 0)
                {
                    bagList.Add(item.Key);
                }
            }
            return bagList;
        }
        //进入鱼缸查询自身鱼信息
        public void GetSelfAquariumInfo()
        {
            Common.AppInterface.ClientHandle.SendGetSelfAquariumInfo();
        }
        /// <summary>
        /// Replaces the cached state with the collections of the reply message itself; the snapshot
        /// is not rewritten here, so GetLastFishList compares against what was stored before this
        /// refresh.
        /// </summary>
        public void GetSelfAquariumInfoRes(GameMsg_S2C_GetFishRes msg)
        {
            if (msg.m_nMsgCode == 0)
            {
                selfFishInfo = msg.m_fish;
                // Goes through the AquariumCapCount setter, so a reported capacity of 0 falls back
                // to the default.
                AquariumCapCount = selfFishInfo.m_nCurCapacity;
                curCollectCountOfFriamy = selfFishInfo.m_nCollectCount;
                //handbook
                myHandbookDir = selfFishInfo.m_mapHandbook;
                myAquariumFishDir = selfFishInfo.m_mapFish;
                // The list from the message replaces the local one, dropping any IDs added locally
                // since the last refresh.
                sendList = selfFishInfo.m_setSend;//已贈送好友id

                Messenger.Broadcast("str_OnAquariumUpdateInfo");
                if(FishChangeEvent != null)
                {
                    FishChangeEvent(true);
                }
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()));
            }
        }
        //查看图鉴 Handbook
        public void SendFishHandBook(GameMsg_C2S_FishHandbook msg)
        {
            UIMessageMgr.ShowMsgWait(true, "");
            CurHandBookID = msg.m_nFishType;
            Common.AppInterface.ClientHandle.SendGetFishHandBook(msg, GetFishHandBookRes);
        }
        /// <summary>
        /// Ignores the reply code; if CurHandBookID already has a handbook entry it is set true,
        /// and the broadcast and hiding the wait overlay happen in every case.
        /// </summary>
        public void GetFishHandBookRes(GameMsg_S2C_FishHandbookRes res)
        {
            if (myHandbookDir.ContainsKey(CurHandBookID))
            {
                myHandbookDir[CurHandBookID] = true;
            }
            Messenger.Broadcast("str_OnFishHandBookRes");
            UIMessageMgr.ShowMsgWait(false, "");
        }
        //开始钓鱼
        public void SendStartFish(GameMsg_C2S_StartFishing msg)
        {
            UIMessageMgr.ShowMsgWait(true, "");
            Common.AppInterface.ClientHandle.SendStartFish(msg, GetStartFishRes);
        }
        /// <summary>
        /// On success wraps the returned fish type and seconds in a new StartFishType for the UI.
        /// </summary>
        public void GetStartFishRes(GameMsg_S2C_StartFishingRes res)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            if (res.m_nMsgCode == 0)
            {
                FishingType = new StartFishType();
                FishingType.fishType = res.m_nFishType;
                FishingType.fishSecond = res.m_nSecond;
                Messenger<StartFishType>.Broadcast("str_OnAquariumStartFishType", FishingType);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }
        //请求抛竿结束
        public void SendEndFish(GameMsg_C2S_EndFishing msg)
        {
            UIMessageMgr.ShowMsgWait(true, "");
            Common.AppInterface.ClientHandle.SendEndFish(msg, GetEndFishRes);
        }
        /// <summary>
        /// On success passes only the caught fish type on to listeners; no local collection changes
        /// here.
        /// </summary>
        public void GetEndFishRes(GameMsg_S2C_EndFishingRes res)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            if (res.m_nMsgCode == 0)
            {
                Messenger<uint>.Broadcast("str_OnAquariumEndFishRes", res.m_nFishType);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }
        //extend cup
        public void SendExtendAquariumCup(GameMsg_C2S_ExtendAquarium msg)
        {
            UIMessageMgr.ShowMsgWait(true, "");
            Common.AppInterface.ClientHandle.SendExtendAquariumCup(msg, ExtendAquariumCupRes);
        }
        /// <summary>
        /// Stores the new capacity from the reply before broadcasting str_OnAquariumCapChange, so
        /// listeners read the updated AquariumCapCount.
        /// </summary>
        public void ExtendAquariumCupRes(GameMsg_S2C_ExtendAquariumRes res)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            if (res.m_nMsgCode == 0)
            {
                AquariumCapCount = res.m_nCurCapacity;
                Common.Messenger.Messenger.Broadcast("str_OnAquariumCapChange");
            }
            else
            {     
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }

        //鱼进鱼缸 EnWater
        public void SendEnWaterFish(GameMsg_C2S_IntoAquarium msg)
        {
            UIMessageMgr.ShowMsgWait(true, "");
            Common.AppInterface.ClientHandle.SendEnWaterFish(msg, GetEnWaterFishRes);
        }
        /// <summary>
        /// Adds each fish from the reply to myAquariumFishDir under its m_nFishID and keeps the
        /// list itself in enWaterFishList.
        /// </summary>
        public void GetEnWaterFishRes(GameMsg_S2C_IntoAquariumRes res)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            if (res.m_nMsgCode == 0)
            {
                enWaterFishList = res.m_listFish;
                for (int i = 0; i < enWaterFishList.Count; i++)
                {
                    myAquariumFishDir.Add(enWaterFishList[i].m_nFishID, enWaterFishList[i]);

                }
                // Rewriting the snapshot here stops fish that just entered from showing up as new
                // differences later.
                SetFishData();//新鱼入缸
                Common.Messenger.Messenger.Broadcast("str_OnAquariumEnWater");
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }
        //删除鱼 DelFish
        System.Action onDelFishAction;
        /// <summary>
        /// The optional callback is kept in onDelFishAction and runs only on a successful reply; a
        /// second call before the reply replaces it.
        /// </summary>
        public void SendDelFish(GameMsg_C2S_DeleteAquarium msg,System.Action ac=null)
        {
            UIMessageMgr.ShowMsgWait(true, "");
            onDelFishAction = ac;
            Common.AppInterface.ClientHandle.SendDelFish(msg, GetDelFishRes);
        }
        public void GetDelFishRes(GameMsg_S2C_DeleteAquariumRes res)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            if (res.m_nMsgCode == 0)
            {
                // The callback runs before the fish are removed from myAquariumFishDir, so it
                // still sees the deleted fish.
                if (onDelFishAction!=null)
                {
                    onDelFishAction();
                }
                for (int i = 0; i < res.m_nFishID.Count; i++)
                {
                    myAquariumFishDir.Remove(res.m_nFishID[i]);
                }
                // The snapshot follows the deletion, so fish deleted by the player are not later
                // reported missing by GetLastFishList.
                SetFishData();//鱼删除
                Common.Messenger.Messenger<List<long>>.Broadcast("str_OnAquariumDelFish", res.m_nFishID);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }
        //投送鱼 SendFish
        private uint sendFamilyID;
        /// <summary>
        /// The target ID is stashed in sendFamilyID because the reply handler adds it to sendList
        /// and takes no ID from the reply.
        /// </summary>
        public void SendSendFish(GameMsg_C2S_SendFamily msg)
        {
            UIMessageMgr.ShowMsgWait(true, "");
            sendFamilyID = msg.m_nFamilyID;
            Common.AppInterface.ClientHandle.SendSendFish(msg, GetSendFishRes);
        }
        public void GetSendFishRes(GameMsg_S2C_SendFamilyRes res)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            if (res.m_nMsgCode == 0)
            {
                if (!sendList.Contains(sendFamilyID))
                {
                    sendList.Add(sendFamilyID);
                }
                Common.Messenger.Messenger.Broadcast("str_OnAquariumSendFish");
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }
        //Recycle
        public void SendRecycleFish(GameMsg_C2S_Recycle msg)
        {
            UIMessageMgr.ShowMsgWait(true, "");
            Common.AppInterface.ClientHandle.SendRecycleFish(msg, GetRecycleFishRes);
        }
        /// <summary>
        /// Keeps the recycle rewards in recycleItemList before broadcasting, so listeners read them
        /// from this singleton.
        /// </summary>
        public void GetRecycleFishRes(GameMsg_S2C_RecycleRes res)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            if (res.m_nMsgCode == 0)
            {
                recycleItemList = res.m_listRewards;
                Common.Messenger.Messenger.Broadcast("str_OnAquariumRecycle");
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }
        //Exchange
        public void SendExchangeFish(GameMsg_C2S_Exchange msg)
        {
            UIMessageMgr.ShowMsgWait(true, "");
            Common.AppInterface.ClientHandle.SendExchangeFish(msg, GetExchangeFishRes);
        }
        /// <summary>
        /// Passes the whole reply to listeners; no local state changes on exchange.
        /// </summary>
        public void GetExchangeFishRes(GameMsg_S2C_ExchangeRes res)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            if (res.m_nMsgCode == 0)
            {
                Common.Messenger.Messenger<GameMsg_S2C_ExchangeRes>.Broadcast("str_OnAquariumExchange", res);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }
        //========================================Feed Comm==========================
        //喂食一键喂食
        private Dictionary<long, uint> feedAllFishDir = new Dictionary<long, uint>();
        System.Action feedAllSuccess;
        /// <summary>
        /// Plans a feed for all fish, or only those below 50 hunger, as one item 94 feed followed
        /// by per-fish eat requests; onFaild gets the shortfall in items, and onSuccess runs when
        /// nothing needs feeding or after the eat requests are sent.
        /// </summary>
        public void SendFeedAllFish(Action<uint> onFaild, bool isAll, Action onSuccess=null)
        {
            feedAllSuccess = onSuccess;
            feedAllFishDir.Clear();
            // The plan in feedAllFishDir is rebuilt on every call and read by GetFeedFishRes, so
            // it describes the latest feed-all request.
            List<FishInfo> fishs = isAll ? GetAllFishInfo() : GetHangerFishList();            
            if (fishs.Count <= 0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("数量错误"));
                return;
            }
            uint countAll = 0;            
            for (int i = 0; i < fishs.Count; i++)
            {
                // Items needed to top a fish up to 100, rounded up: hunger 37 with 10 per item
                // gives ceil(63 / 10) = 7; hunger 100 gives 0 and the fish is left out of the
                // plan.
                uint count = (uint)Math.Ceiling((100d - fishs[i].m_nHungary) / fishFoodPerCount);
                if (count > 0)
                {
                    feedAllFishDir.Add(fishs[i].m_nFishID, count);
                }
                // Total items for the whole plan, compared with the bag count below and sent as
                // one feed request.
                countAll += count;
            }
            if (countAll == 0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("食物充足，不需要投喂"));
                if (onSuccess != null)
                {
                    onSuccess();
                }
                return;
            }
            // Example: 12 items needed with 9 in the bag calls onFaild(3) and sends nothing;
            // feedAllSuccess was already replaced at the top.
            if (countAll > AquariumFoodCount)
            {
                onFaild(countAll - AquariumFoodCount);
                return;
            }
            // A single feed of the total count of item 94 for the player's own aquarium; m_nMatune
            // is set to -1.
            RewardItemElem item = new RewardItemElem();
            item.m_nItemID = 94;
            item.m_nCount = countAll;
            item.m_nMatune = -1;
            GameMsg_C2S_Feed feedmsg = new GameMsg_C2S_Feed();
            feedmsg.m_nOwnerID = ClientPlayer.Singleton.RoleInfo.RoleID;
            feedmsg.m_feed = item;
            // Passing true marks the request as feed-all so the reply handler sends the per-fish
            // eat requests.
            SendFeedFish(feedmsg, true);
        }
        //手动一条条喂食
        public void SendFeedFish(GameMsg_C2S_Feed msg, bool _isFeedAll = false)
        {
            UIMessageMgr.ShowMsgWait(true, "");
            isFeedAll = _isFeedAll;
            Common.AppInterface.ClientHandle.SendFeedFish(msg, GetFeedFishRes);
        }
        public void GetFeedFishRes(GameMsg_S2C_FeedRes res)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            if (res.m_nMsgCode == 0)
            {
                // After a successful feed-all, each planned fish gets an eat request with its own
                // item count, e.g. fish A 7 and fish B 5 after a feed of 12.
                if (isFeedAll && feedAllFishDir.Count > 0)
                {
                    foreach (var item in feedAllFishDir)
                    {
                        GameMsg_C2S_Eat msg = new GameMsg_C2S_Eat();
                        msg.m_nOwnerID = ClientPlayer.Singleton.RoleInfo.RoleID;
                        msg.m_nFishID = item.Key;
                        msg.m_nCount = item.Value;
                        SendFishEat(msg);
                    }                    
                    // feedAllSuccess runs right after the eat requests are sent, before any eat
                    // reply arrives.
                    if(feedAllSuccess!=null)
                    {
                        feedAllSuccess();
                    }
                }
                // The broadcast carries the owner from the reply and whether this was a feed-all,
                // and fires for manual feeds too.
                Common.Messenger.Messenger<uint,bool>.Broadcast("str_OnAquariumFeedFish", res.m_nOwnerID, isFeedAll);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }
        //吃食： FishEat
        public void SendFishEat(GameMsg_C2S_Eat msg)
        {
            Common.AppInterface.ClientHandle.SendFishEat(msg, GetFishEatRes);
        }
        public void GetFishEatRes(GameMsg_S2C_EatRes res)
        {
            if (res.m_nMsgCode == 0)
            {
                Common.Messenger.Messenger<GameMsg_S2C_EatRes>.Broadcast("str_OnAquariumFishEat", res);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }
        //领取奖励： FishReward
        public void SendFishReward(GameMsg_C2S_Reward msg)
        {
            // Also runs without the wait overlay; on success the rewards are kept in
            // rewardItemList before the broadcast.
            Common.AppInterface.ClientHandle.SendGetFishReward(msg, GetFishRewardRes);
        }
        public void GetFishRewardRes(GameMsg_S2C_RewardRes res)
        {
            if (res.m_nMsgCode == 0)
            {
                rewardItemList = res.m_rewards;
                Common.Messenger.Messenger.Broadcast("str_OnAquariumRewards");
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }
        //collectOne
        public void SendOneClickCollect()
        {
            UIMessageMgr.ShowMsgWait(true, "");
            GameMsg_C2S_RewardAll msg = new GameMsg_C2S_RewardAll();
            Common.AppInterface.ClientHandle.SendRewardAll(msg, OnOneClickCollectRes);
        }
        private void OnOneClickCollectRes(GameMsg_S2C_RewardAllRes msg)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            if (msg.m_nMsgCode == 0)
            {
                UI_ItemRewardWnd.Create(msg.m_listRewards);
                Common.Messenger.Messenger.Broadcast(str_OnOneCollectAll);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()));
            }
        }
        //投喂一条鱼
        public void SendOneFeedFish()
        {

        }
        private void OnOneFeedFishRes()
        {
            Common.Messenger.Messenger.Broadcast(str_OnOneFeedAll);
        }
        //============================================ Visit //其他玩家 & 好友
        public void SendVisit(GameMsg_C2S_Visit msg)
        {           
            UIMessageMgr.ShowMsgWait(true, "");
            Common.AppInterface.ClientHandle.SendVisit(msg, GetVisitRes);
        }
        public void GetVisitRes(GameMsg_S2C_VisitRes res)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            if (res.m_nMsgCode == 0)
            {
                otherRolerFish = res.m_fish;
                Common.Messenger.Messenger.Broadcast("str_OnAquariumVisit");
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }
        private uint familyCount;
        private List<ClientFamilyMember> familyList = new List<ClientFamilyMember>();
        /// <summary>
        /// Sends one visit request per member of the player's own family list, with no wait
        /// overlay, and resets the reply counter and family cache first.
        /// </summary>
        public void SendGetFamilysAquarium()
        {
            familyCount = 0;
            familyRolerFish.Clear();
            familyList = ClientFamily.Singleton.SelfFamilyMemberList;
            for (int i = 0; i < familyList.Count; i++)
            {
                GameMsg_C2S_Visit msg = new GameMsg_C2S_Visit();
                //通过psid查询玩家id
                msg.m_nFamilyID = familyList[i].roleID;
                Common.AppInterface.ClientHandle.SendVisit(msg, GetFamilyAquariumInfo);
            }
        }
        /// <summary>
        /// Counts only successful replies; str_OnAquariumGetFamilyInfo fires once that count
        /// reaches the number of members that were queried.
        /// </summary>
        public void GetFamilyAquariumInfo(GameMsg_S2C_VisitRes res)
        {
            if(res.m_nMsgCode==0)
            {            
                familyCount += 1;               
                // The indexer replaces an existing entry, so a member whose aquarium arrives twice
                // keeps the later data.
                familyRolerFish[res.m_fish.m_nRoleID] = res.m_fish;
                if (familyCount == familyList.Count)
                {                  
                    Common.Messenger.Messenger.Broadcast("str_OnAquariumGetFamilyInfo");
                }
            }
        }
        //========================================== Collect
        private long colletID;
        /// <summary>
        /// The fish ID is stashed in colletID because the reply handler records it in
        /// localCollectData and takes no ID from the reply.
        /// </summary>
        public void SendFishCollect(GameMsg_C2S_Collect msg)
        {
            colletID = msg.m_nFishID;
            UIMessageMgr.ShowMsgWait(true, "");
            Common.AppInterface.ClientHandle.SendFishCollect(msg, GetFishCollectRes);

        }
        public void GetFishCollectRes(GameMsg_S2C_CollectRes res)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            if (res.m_nMsgCode == 0)
            {
                // Records the collected fish, keeps the rewards and raises the collect count
                // before broadcasting, so listeners see all three.
                localCollectData.Add(colletID);
                collectRewardItems = res.m_listRewards;
                curCollectCountOfFriamy += 1;
                Common.Messenger.Messenger.Broadcast("str_OnAquariumCollect");
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
        }
        //Clear Collect         
        public void ClearCollectData()
        {
            localCollectData.Clear();
            colletID = 0;
        }
        /// <summary>
        /// Handles the pushed daily notice: the UI gets it first through str_OnS2CUpdateDailyInfo,
        /// then it is posted to the web log.
        /// </summary>
        public void GetAquariumData(GameMsg_S2C_Daily res)
        {
            Common.Messenger.Messenger<GameMsg_S2C_Daily>.Broadcast("str_OnS2CUpdateDailyInfo", res);
            PostFishDataInfo(res);//网站后台日志
        }
        /// <summary>
        /// Sends the notice fields together with the player's server ID to the log service as a
        /// Hashtable body; the reply is only written to the log, nothing is retried or returned.
        /// </summary>
        public void PostFishDataInfo(GameMsg_S2C_Daily res)
        {
            Hashtable body = new Hashtable();
            body.Add("serverid", ClientPlayer.Singleton.RoleInfo.SereverID);
            body.Add("newroleid", res.m_nTargetID);
            body.Add("oldroleid", res.m_nRoleID);
            body.Add("itemid", res.m_nItemType);
            body.Add("itemnum", res.m_nItemNum);
            body.Add("action", res.m_nAction);

            // The endpoint is a fixed path under the log service base address from WebServer.
            string webURL = Common.WebServer.instance.AddressLogUrl + "/api/v1/fish";
            Common.WebServer.instance.Post(webURL, body,
                (result) =>
                {
                    Debug.Log(result.text);
                    string errorText = result.error;
                    // With no transport error the body is parsed as JSON, and a non-zero "code"
                    // logs the service's "msg"; a transport error is logged as an error.
                    if (string.IsNullOrEmpty(result.error))
                    {
                        SimpleJSON.JSONNode info = SimpleJSON.JSON.Parse(result.text);
                        int code = int.Parse(info["code"]);
                        if (code != 0)
                        {
                            errorText = (string)info["msg"];
                            Debug.Log("code:" + code + "msg:" + errorText);
                        }
                    }
                    else
                    {
                        //数据提交到log中心失败，数据即丢失，可由客户端日志补齐，需要程序重点监控该条error关键字
                        Debug.LogError("PostError:" + result.error);
                    }
                }
            );
        }
        /// <summary>
        /// Fetches this player's daily log entries from the same service and passes the error text,
        /// the parsed entries and a success flag to onReturn; onReturn may be null.
        /// </summary>
        public void GetFishDataInfo(Action<string, List<FishDayData>, bool> onReturn)
        {
            System.Text.StringBuilder path = new System.Text.StringBuilder();
            path.Append(Common.WebServer.instance.AddressLogUrl);
            // The query selects by the player's server ID and role ID as newroleid, the same field
            // PostFishDataInfo fills from m_nTargetID.
            path.AppendFormat("/api/v1/fish?serverid={0}&newroleid={1}"
                , ClientPlayer.Singleton.RoleInfo.SereverID
                , ClientPlayer.Singleton.RoleInfo.RoleID);
            Common.WebServer.instance.GetDataByUrl(path.ToString(),
                (result) =>
                {
                    List<FishDayData> dayData = new List<FishDayData>();
                    string errorText = result.error;
                    bool dataOK = false;
                    Debug.Log(result.downloadHandler.text);
                    if (string.IsNullOrEmpty(result.error))
                    {
                        SimpleJSON.JSONNode info = SimpleJSON.JSON.Parse(result.downloadHandler.text);
                        int code = int.Parse(info["code"]);
                        if (code == 0)
                        {
                            SimpleJSON.JSONNode list = info["list"];
                            // Each entry keeps year, month, day, action, itemid and oldroleid
                            // inside its "_id" object and itemnum at the top level; every field is
                            // parsed from text.
                            int itemCount = list.Count;

                            for (int i = 0; i < itemCount; i++)
                            {
                                FishDayData dayItem = new FishDayData();
                                dayItem.year = uint.Parse(list[i]["_id"]["year"]);
                                dayItem.month = uint.Parse(list[i]["_id"]["month"]);
                                dayItem.day = uint.Parse(list[i]["_id"]["day"]);
                                dayItem.action = byte.Parse(list[i]["_id"]["action"]);
                                dayItem.itemid = uint.Parse(list[i]["_id"]["itemid"]);
                                dayItem.oldroleid = uint.Parse(list[i]["_id"]["oldroleid"]);

                                dayItem.itemnum = uint.Parse(list[i]["itemnum"]);
                                dayData.Add(dayItem);
                            }
                            dataOK = true;
                        }
                        else
                        {
                            errorText = (string)info["msg"];
                        }

                    }
                    // On failure dayData is empty and dataOK is false; errorText holds the
                    // transport error or the service "msg" for a non-zero code.
                    if (onReturn != null)
                    {
                        onReturn(errorText, dayData, dataOK);
                    }
                }
            );
        }

    }
}
