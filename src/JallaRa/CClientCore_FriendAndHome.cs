/*
 * Sends friend, blacklist and home requests to the server and sets up the handlers for their
 * replies and for server pushes. Each request method first stores the caller's handler in a field
 * on a processor object reached through the CGameClient singleton (friendProgresser,
 * homeProgresser or roomProcesser). It then passes the message to net.SendMessage. The Reg methods
 * only store a handler and send nothing. Each slot is a single field assigned with =, so a later
 * call replaces the handler set by an earlier one instead of adding to it.
 * RemoveAllFriendRegisterMsg sets the friend and blacklist push slots back to null.
 */
using System;
using JallaRa.Network.Utility;
using Network;
namespace JallaRa
{
    public partial class CClientCore : CSingletonBase<CClientCore>
    {
        /// <summary>
        /// Registers the handler for the server push about a removed friend. Registering again
        /// replaces the previous handler, and RemoveAllFriendRegisterMsg resets this slot to null.
        /// </summary>
        public void RegPushMsgFriendHasBeenRemove(PushMsgFriendHasBeenRemoveHandle handle)
        {
            CSingleton<CGameClient>.Singleton.friendProgresser.onPushMsgFriendHasBeenRemove = handle;
        }

        /// <summary>
        /// Only stores the handler for the refuse-apply push; nothing is sent.
        /// RemoveAllFriendRegisterMsg does not reset onPushMsgBeFriendRefuseApply, so this handler
        /// stays in place after that call.
        /// </summary>
        public void RegPushMsgBeFriendRefuseApply(NotifyBeFriendRefuseApplicationHandle handle)
        {
            CSingleton<CGameClient>.Singleton.friendProgresser.onPushMsgBeFriendRefuseApply = handle;
        }

        public void SendMsgFriendApply(GameMsg_C2S_FriendApplication sendMsg, MsgCallbackFriendApplyResHandle handle)
        {
            // The reply handler is stored before the send, so it is already set when the request
            // goes out. A second application sent before the first reply arrives overwrites the
            // handler stored by the first.
            CSingleton<CGameClient>.Singleton.friendProgresser.onFriendApplyResCallback = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
        }

        public void SendMsgBatchApply(GameMsg_C2S_BatchFriendApplication sendMsg, MsgCallbackBatchFriendApplication handle)
        {
            // Batch applications use their own slot, separate from onFriendApplyResCallback. A
            // single application and a batch application can therefore each keep a handler at the
            // same time.
            CSingleton<CGameClient>.Singleton.friendProgresser.onMsgCallbackBatchFriendApplicationCallback = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
        }

        public void SendMsgFriendAcceptApply(GameMsg_C2S_AcceptApplication sendMsg, MsgCallbackFriendAcceptApplySucHandle suc, MsgCallbackFriendAcceptApplyFailHandle fail)
        {
            // Success and failure handlers go into two separate slots, and both are set before the
            // send. Passing null for either one leaves that slot null.
            CSingleton<CGameClient>.Singleton.friendProgresser.onFriendAcceptApplySucCallback = suc;
            CSingleton<CGameClient>.Singleton.friendProgresser.onFriendAcceptApplyFailCallback = fail;
            CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
        }

        public void SendMsgFriendRefuseApply(GameMsg_C2S_RefuseApplication sendMsg, MsgCallbackFriendRefuseApplyResHandle handle)
        {
            // Same store-then-send order as the other requests. Refusing an application writes
            // only onFriendRefuseApplyResCallback.
            CSingleton<CGameClient>.Singleton.friendProgresser.onFriendRefuseApplyResCallback = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
        }

        public void SendMsgFriendRemove(GameMsg_C2S_RemoveFriend sendMsg, MsgCallbackFriendRemoveResHandle handle)
        {
            // This request slot stays set after the reply arrives. RemoveAllFriendRegisterMsg does
            // not reset it either, so it keeps the last handler until the next removal request
            // replaces it.
            CSingleton<CGameClient>.Singleton.friendProgresser.onFriendRemoveResCallback = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
        }

        public void SendMsgFriendFindPlayer(GameMsg_C2S_FindPlayer sendMsg, MsgCallbackFriendFindPlayerSucHandle suc)
        {
            // Only a success handler is taken. This method sets no failure slot for a player
            // search.
            CSingleton<CGameClient>.Singleton.friendProgresser.onFriendFindPlayerSucCallback = suc;
            CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
        }

        public void SendMsgFriendGetRecentDance(GameMsg_C2S_GetRecentlyDanceMate sendMsg, MsgCallbackFriendGetRecentlyDanceSucHandel suc, MsgCallbackFriendGetRecentlyDanceFailHandel fail)
        {
            // Like SendMsgFriendAcceptApply, this sets separate success and failure slots before
            // sending the recent dance mate request.
            CSingleton<CGameClient>.Singleton.friendProgresser.onFriendGetRecentlyDanceSucCallback = suc;
            CSingleton<CGameClient>.Singleton.friendProgresser.onFriendGetRecentlyDanceFailCallback = fail;
            CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
        }

        public void SendMsgFriendGetRecommendFriends(GameMsg_C2S_GetRecommendFriends sendMsg, MsgCallBackFriendGetRecommendResHandel res)
        {
            // One result handler covers the reply to the recommendation request, with no separate
            // success or failure slots.
            CSingleton<CGameClient>.Singleton.friendProgresser.onFriendGetRecommendResCallback = res;
            CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
        }

        public void SendMsgFriendMakeLikeOrDislike(GameMsg_C2S_MakeLikeOrDislike sendMsg, MsgCallBackFriendMakeLikeOrDislikeResHandel res)
        {
            // The like-or-dislike result goes into its own slot, so it does not disturb handlers
            // pending for other friend requests.
            CSingleton<CGameClient>.Singleton.friendProgresser.onFriendMakeLikeOrDislikeResCallback = res;
            CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
        }

        public void SendMsgFriendAcceptAll(GameMSG_C2S_BatchReplyApplication sendMsg, MsgBatchReplyApplicationResHandel res)
        {
            // The message sent is GameMSG_C2S_BatchReplyApplication and the slot written is
            // onBatchReplyApplicationRes. This slot is separate from the single accept and refuse
            // slots.
            CSingleton<CGameClient>.Singleton.friendProgresser.onBatchReplyApplicationRes = res;
            CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
        }

        public void RegPushMsgFriendUpdateInfo(PushMsgFriendUpdateInfoHandel handle)
        {
            // Push registration for friend info updates. RemoveAllFriendRegisterMsg resets this
            // slot.
            CSingleton<CGameClient>.Singleton.friendProgresser.onPushMsgFriendUpdateInfo = handle;
        }

        public void RegPushMsgFriendNotityHasMakePair(PushMsgFriendNotityHasMakePairHandel handle)
        {
            // Push registration that RemoveAllFriendRegisterMsg also resets to null.
            CSingleton<CGameClient>.Singleton.friendProgresser.onPushMsgFriendNotityHasMakePair = handle;
        }

        public void RemoveAllFriendRegisterMsg()
        {
            // Sets nine push slots to null: seven friend pushes plus the blacklist sync and add
            // notifications. Request reply slots such as onFriendApplyResCallback and the
            // refuse-apply push slot are left as they are. Handlers stored in those slots remain
            // after this call.
            CSingleton<CGameClient>.Singleton.friendProgresser.onPushMsgFriendList = null;
            CSingleton<CGameClient>.Singleton.friendProgresser.onPushMsgFriendApplyList = null;
            CSingleton<CGameClient>.Singleton.friendProgresser.onPushMsgFriendApply = null;
            CSingleton<CGameClient>.Singleton.friendProgresser.onPushMsgFriendHasBeenAccepted = null;
            CSingleton<CGameClient>.Singleton.friendProgresser.onPushMsgFriendHasBeenRemove = null;
            CSingleton<CGameClient>.Singleton.friendProgresser.onPushMsgFriendUpdateInfo = null;
            CSingleton<CGameClient>.Singleton.friendProgresser.onPushMsgFriendNotityHasMakePair = null;
            CSingleton<CGameClient>.Singleton.friendProgresser.onSyncBlackList = null;
            CSingleton<CGameClient>.Singleton.friendProgresser.onNofityAddBlackList = null;
        }

        public void RegPushMsgSyncBlackList(SyncBlacklistHandle handle)
        {
            // Stores the blacklist sync handler. RemoveAllFriendRegisterMsg clears it.
            CSingleton<CGameClient>.Singleton.friendProgresser.onSyncBlackList = handle;
        }

        public void RegPushMsgNotifyAddBlackList(NotifyAddBlacklistHandle handle)
        {
            // The field written is onNofityAddBlackList, the same one RemoveAllFriendRegisterMsg
            // resets.
            CSingleton<CGameClient>.Singleton.friendProgresser.onNofityAddBlackList = handle;
        }

        public void SendMsgAddBlackList(GameMsg_C2S_AddBlacklist sendMsg, MsgCallbackAddBlackListResHandle res)
        {
            // The add reply goes in onAddBackListCallback, and the removal reply uses
            // onRemoveBackListCallback. Adding and removing can each have a handler pending at the
            // same time.
            CSingleton<CGameClient>.Singleton.friendProgresser.onAddBackListCallback = res;
            CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
        }

        public void SendMsgRemoveBlackList(GameMsg_C2S_RemoveBlacklist sendMsg, MsgCallbackRemoveBlackListResHandle res)
        {
            // Separate slot from the add request, set before the removal message is sent.
            CSingleton<CGameClient>.Singleton.friendProgresser.onRemoveBackListCallback = res;
            CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
        }

        public void SendMsgChangeComment(MSG_C2S_ChangeComment sendMsg, MsgCallbackChangeCommentResHandle res)
        {
            // The reply handler for changing a comment goes to friendProgresser like the other
            // friend requests, even though the message type uses the MSG_C2S prefix.
            CSingleton<CGameClient>.Singleton.friendProgresser.onChangeCommentCallback = res;
            CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
        }

        public void GetHomeLevelUp(GameMsg_C2S_HomeLevelUp msg, MsgHomeLevelUpRes handle)
        {
            // The home requests from here on follow the same store-then-send pattern, but on
            // homeProgresser instead of friendProgresser.
            CSingleton<CGameClient>.Singleton.homeProgresser.GetHomeLevelUpRes = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        public void SendHomeChangeName(GameMsg_C2S_ChangeHomeName msg, MsgHomeChangeName handle)
        {
            // Stores the rename reply handler in GetHomeChangeNameRes before sending.
            CSingleton<CGameClient>.Singleton.homeProgresser.GetHomeChangeNameRes = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        public void SendHomeChangeCanVisit(GameMsg_C2S_ChangeHomeVisit msg, MsgHomeChangeCanVisit handle)
        {
            // The visit-permission reply has its own slot, GetHomeCanVisitRes.
            CSingleton<CGameClient>.Singleton.homeProgresser.GetHomeCanVisitRes = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        public void GetChangeHomeBuildingName(byte m_nRoomID, string name,System.Action<GameMsg_S2C_ChangeHomeBuildingNameRes> handle)
        {
            // Unlike most methods here, this one builds the request from the room id and the new
            // name. The handler is stored first, before the message object is built.
            CSingleton<CGameClient>.Singleton.homeProgresser.ChangeHomeBuildingNameRes = handle;
            GameMsg_C2S_ChangeHomeBuildingName msg = new GameMsg_C2S_ChangeHomeBuildingName(m_nRoomID, name);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);

        }
        public void GetChangeHomeSpriteShow(byte pos, uint id,System.Action<GameMsg_S2C_ChangeHomeSpriteShowRes> handle)
        {
            // Same shape as GetChangeHomeBuildingName: pos and id are passed to the message
            // constructor in that order.
            CSingleton<CGameClient>.Singleton.homeProgresser.ChangeHomeSpriteShow = handle;
            GameMsg_C2S_ChangeHomeSpriteShow msg = new GameMsg_C2S_ChangeHomeSpriteShow(pos, id);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        public void SendChangeHomePetShow(byte pos, uint id,System.Action< GameMsg_S2C_ChangeHomePetShowRes> handle)
        {
            // This overload and the later one that takes a ready GameMsg_C2S_ChangeHomePetShow
            // both write changeHomePetShowRes. Whichever is called last owns the reply handler.
            CSingleton<CGameClient>.Singleton.homeProgresser.changeHomePetShowRes = handle;
            GameMsg_C2S_ChangeHomePetShow msg = new GameMsg_C2S_ChangeHomePetShow(pos, id);
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        public void SendChangeHomeBuildingType(GameMsg_C2S_ChangeBuildType msg, System.Action<GameMsg_S2C_ChangeBuildTypeRes> handle)
        {
            // The building-type reply goes into ChangeHomeBuildingTypeRes, set before the caller's
            // message is sent.
            CSingleton<CGameClient>.Singleton.homeProgresser.ChangeHomeBuildingTypeRes = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        public void SendChangeHomeChangeFurniture(GameMsg_C2S_ChangeFurniture msg, System.Action<GameMsg_S2C_ChangeFurnitureRes> handle)
        {
            // The furniture-change reply uses its own slot, separate from the buy and sell slots
            // further down.
            CSingleton<CGameClient>.Singleton.homeProgresser.ChangeHomeChangeFurnitureRes = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        public void SendPlant(GameMsg_C2S_Plant msg, System.Action<GameMsg_S2C_PlantRes> handle)
        {// 发送种植的回调
            // Single planting keeps its handler in SendPlantRes, apart from the one-click slot.
            CSingleton<CGameClient>.Singleton.homeProgresser.SendPlantRes = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        public void SendOneClick_Plant(GameMsg_C2S_OneClick_Plant msg, System.Action<GameMsg_S2C_OneClick_PlantRes> handle)
        {// 发送一键种植的回调
            // One-click planting uses SendOneClick_PlantRes, so a pending single planting request
            // and a one-click request keep separate handlers.
            CSingleton<CGameClient>.Singleton.homeProgresser.SendOneClick_PlantRes = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        public void SendFertilize_Plant(GameMsg_C2S_Fertilize msg, System.Action<GameMsg_S2C_FertilizeRes> handle)
        {// 发送施加化肥的回调
            // Fertilizing your own field uses SendFertilize_PlantRes. Fertilizing another player's
            // field uses SendClickFertilizerOtherRes further down.
            CSingleton<CGameClient>.Singleton.homeProgresser.SendFertilize_PlantRes = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        public void SendOneClick_FertilizePlant(GameMsg_C2S_OneClick_Fertilize msg, System.Action<GameMsg_S2C_OneClick_FertilizeRes> handle)
        {// 发送施加一键施化肥的回调
            // One-click fertilizing has its own slot, separate from single fertilizing.
            CSingleton<CGameClient>.Singleton.homeProgresser.SendOneClick_Fertilize_PlantRes = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        public void SendCollectPlants(GameMsg_C2S_CollectPlants msg, System.Action<GameMsg_S2C_CollectPlantsRes> handle)
        {// 发送采摘植物的回调
            // Collecting single plants and one-click collecting write different slots, so each
            // keeps its own handler.
            CSingleton<CGameClient>.Singleton.homeProgresser.SendCollectPlantsRes = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        public void SendOneClick_CollectPlants(GameMsg_C2S_OneClick_CollectPlants msg, System.Action<GameMsg_S2C_OneClick_CollectPlantsRes> handle)
        {// 发送一键采摘植物的回调
            // Stored in SendOneClick_CollectPlantsRes before the send.
            CSingleton<CGameClient>.Singleton.homeProgresser.SendOneClick_CollectPlantsRes = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        public void SendHomeVisit(GameMsg_C2S_HomeVisit msg, System.Action<GameMsg_S2C_HomeVisitRes> handle)
        {// 发送进入合作小屋请求的回调
            // HomeVisit, RoomVisit and FieldVisiter each have their own reply slot. Sending one
            // does not replace the handler of the others.
            CSingleton<CGameClient>.Singleton.homeProgresser.SendHomeVisitRes = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        public void SendRomeVisit(GameMsg_C2S_RoomVisit msg, System.Action<GameMsg_S2C_RoomVisitRes> handle)
        {// 发送进入合作小屋的前的探针的回调
            // The slot name SendRomeVisitRes is used exactly as written on homeProgresser.
            CSingleton<CGameClient>.Singleton.homeProgresser.SendRomeVisitRes = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        public void SendPlantVisit(GameMsg_C2S_FieldVisiter msg, System.Action<GameMsg_S2C_FieldVisiterRes> handle)
        {// 发送拜访好友小屋的前的探针的回调
            // Stores the field-visit probe handler in SendPlantVisitRes.
            CSingleton<CGameClient>.Singleton.homeProgresser.SendPlantVisitRes = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        //施加化肥
        public void SendClickFertilizerOther(GameMsg_C2S_VisitFertilizer msg, System.Action<GameMsg_S2C_VisitFertilizerRes> handle)
        {// 施肥——>其他人
            // Fertilizing for another player writes SendClickFertilizerOtherRes, not the slot used
            // for your own field.
            CSingleton<CGameClient>.Singleton.homeProgresser.SendClickFertilizerOtherRes = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        public void SendOneClickFertilizerOther(GameMsg_C2S_VisitOneClickFertilizer msg, System.Action<GameMsg_S2C_VisitOneClickFertilizer> handle)
        {// 一键施肥——>其他人
            // The reply type here is GameMsg_S2C_VisitOneClickFertilizer, without a Res suffix,
            // and it matches the handler type passed in.
            CSingleton<CGameClient>.Singleton.homeProgresser.SendOneClickFertilizerOtherRes = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        public void SendGetHomeVisitInfo(GameMsg_C2S_GetHomeVisitInfo msg, System.Action<GameMsg_S2C_GetHomeVisitInfoRes> handle)
        {// 获取合作小屋家具信息
            // Stores the visit-info handler in SendGetHomeVisitInfoRes.
            CSingleton<CGameClient>.Singleton.homeProgresser.SendGetHomeVisitInfoRes = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        public void RegNotifyUpdateDailyInfo(System.Action<GameMsg_S2C_UpdateDailyInfoRes> handle)
        {
            // Registers a handler for daily info updates. No reset method exists here for the home
            // notify slots, so this handler stays until another registration replaces it.
            CSingleton<CGameClient>.Singleton.homeProgresser.regNotifyUpdateDailyInfo = handle;
        }
        public void RegNotifyUpdateVisitInfo(System.Action<GameMsg_S2C_UpdateVisitInfoRes> handle)
        {
            // Same registration pattern for visit info updates.
            CSingleton<CGameClient>.Singleton.homeProgresser.regNotifyUpdateVisitInfo = handle;
        }
        public void SendHomeBuyItems(GameMsg_C2S_HomeBuyItems msg, System.Action<GameMsg_S2C_HomeBuyItemsRes> handle)
        {// 修房子，买家具，家具升级
            // Buying and selling keep separate slots, SendHomeBuyItems and SendHomeSellItems, so a
            // pending buy does not replace a pending sell handler.
            CSingleton<CGameClient>.Singleton.homeProgresser.SendHomeBuyItems = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        public void SendHomeSellItems(GameMsg_C2S_HomeSellItems msg, System.Action<GameMsg_S2C_HomeSellItemsRes> handle)
        {// 修房子，卖家具
            // Stored in SendHomeSellItems before the send.
            CSingleton<CGameClient>.Singleton.homeProgresser.SendHomeSellItems = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        public void SendExitHome(GameMsg_C2S_ExitHome msg, System.Action<GameMsg_S2C_ExitHomeRes> handle)
        {// 退出home的回调
            // Stores the exit handler in SendExitHomeRes. Nothing here clears other home slots on
            // exit.
            CSingleton<CGameClient>.Singleton.homeProgresser.SendExitHomeRes = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        public void RegNotifyUpdateHomeName(System.Action<GameMsg_S2C_UpdateHomeName> handle)
        {
            // The notify registrations that follow each store one handler in their own
            // homeProgresser field and send nothing.
            CSingleton<CGameClient>.Singleton.homeProgresser.regNotifyUpdateHomeName = handle;
        }
        public void RegNotifyUpdateRoomVisit(System.Action<GameMsg_S2C_UpdateRoomVisit> handle)
        {
            CSingleton<CGameClient>.Singleton.homeProgresser.regNotifyUpdateRoomVisit = handle;
        }
        public void RegNotifyUpdateRoomBuildStyle(System.Action<GameMsg_S2C_UpdateRoomBuildStyle> handle)
        {
            CSingleton<CGameClient>.Singleton.homeProgresser.regNotifyUpdateRoomBuildStyle = handle;
        }
        public void RegNotifyUpdateFurnitures(System.Action<GameMsg_S2C_UpdateFurnitures> handle)
        {
            CSingleton<CGameClient>.Singleton.homeProgresser.regNotifyUpdateFurnitures = handle;
        }
        public void RegNotifyUpdateFarmlands(System.Action<GameMsg_S2C_UpdateFarmlands> handle)
        {
            CSingleton<CGameClient>.Singleton.homeProgresser.regNotifyUpdateFarmlands = handle;
        }
        public void RegNotifyReFreshHomePetState(System.Action<GameMsg_S2C_ChangeHomeShowState> handle)
        {
            // The field written is regNotifyChangeHomePetState, even though the method name says
            // ReFreshHomePetState.
            CSingleton<CGameClient>.Singleton.homeProgresser.regNotifyChangeHomePetState = handle;
        }
        public void SendCreateHomeWaitRoom(MsgCallbackCreateRoomSuc suc, GameMsg_C2S_CreateHomeDanceRoom msg, System.Action<GameMsg_S2C_CreateHomeDanceRoomRes> handle)
        {// 创建舞会房间的回调
            // Writes to two processors: the room-creation success handler goes to roomProcesser,
            // and the home-specific reply handler goes to homeProgresser. Both are set before the
            // single send, and suc replaces any createRoomSucCallback stored earlier.
            CSingleton<CGameClient>.Singleton.roomProcesser.createRoomSucCallback = suc;
            CSingleton<CGameClient>.Singleton.homeProgresser.sendCreateHomeWaitRoom = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        public void SendEnterHomeWaitRoom(MsgCallbackCreateRoomSuc suc, GameMsg_C2S_EnterHomeDanceRoom msg, System.Action<GameMsg_S2C_EnterHomeDanceRoomRes> handle, MsgCallbackEnterRoomFailed failed)
        {// 进舞会的回调
            // Entering reuses roomProcesser.createRoomSucCallback, the same slot as creating. It
            // also sets enterRoomFailedCallback, so three slots are written before the send.
            CSingleton<CGameClient>.Singleton.roomProcesser.createRoomSucCallback = suc;
            CSingleton<CGameClient>.Singleton.homeProgresser.enterHomeDanceRoom = handle;
            CSingleton<CGameClient>.Singleton.roomProcesser.enterRoomFailedCallback = failed;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        public void SendDissHomeWaitRoom(GameMsg_C2S_DissHomeDdanceRoom msg)
        {
            // Sends without storing any handler, so this call updates no reply slot.
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        public void SendDelPlant(GameMsg_C2S_DelCrops msg, System.Action<GameMsg_S2C_DelCropsRes> handle)
        {
            // Deleting crops stores its handler in sendDelPlant, separate from the planting and
            // collecting slots.
            CSingleton<CGameClient>.Singleton.homeProgresser.sendDelPlant = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        public void RegNotifyUpdateHomeLevel(System.Action<GameMsg_S2C_UpdateHomeLevel> handle)
        {
            // Registers a handler for home level updates. It is separate from GetHomeLevelUpRes,
            // which holds the reply to the level-up request.
            CSingleton<CGameClient>.Singleton.homeProgresser.regNotifyUpdateHomeLevel = handle;
        }
        public void SendHomeVote(GameMsg_C2S_HomeVote msg, System.Action<GameMsg_S2C_HomeVoteRes> handle)
        {// 请求投票
            // The vote reply handler goes into homeVoteRes before the request is sent.
            CSingleton<CGameClient>.Singleton.homeProgresser.homeVoteRes = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        public void SendHomePetBuy(GameMsg_C2S_HomePetBuy msg, System.Action<GameMsg_S2C_HomePetBuyRes> handle)
        {// 请求购买宠物
            // Pet purchase replies go into homePetBuyRes.
            CSingleton<CGameClient>.Singleton.homeProgresser.homePetBuyRes = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        public void SendChangeHomePetName(GameMsg_C2S_ChangeHomePetName msg, System.Action<GameMsg_S2C_ChangeHomePetNameRes> handle)
        {// 请求修改宠物名字
            // Pet rename replies have their own slot, changeHomePetNameRes.
            CSingleton<CGameClient>.Singleton.homeProgresser.changeHomePetNameRes = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        public void SendChangeHomePetShow(GameMsg_C2S_ChangeHomePetShow msg, System.Action<GameMsg_S2C_ChangeHomePetShowRes> handle)
        {// 请求修改宠物是否展示在家展
            // This is the same changeHomePetShowRes slot as the overload that builds the message
            // from pos and id.
            CSingleton<CGameClient>.Singleton.homeProgresser.changeHomePetShowRes = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        public void SendGetHomePetList(GameMsg_C2S_GetHomePetList msg, System.Action<GameMsg_S2C_GetHomePetListRes> handle)
        {// 请求获取已拥有的宠物列表
            CSingleton<CGameClient>.Singleton.homeProgresser.getHomePetListRes = handle;
            // The pet list reply is stored in getHomePetListRes.
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        public void SendGetPetDropInfo(GameMsg_C2S_GetPetDropInfo msg, System.Action<GameMsg_S2C_GetPetDropInfoRes> handle)
        {// 请求获取已拥有的宠物掉落信息
            // The pet drop info reply goes into getPetDropInfoRes, separate from the daily reward
            // slot.
            CSingleton<CGameClient>.Singleton.homeProgresser.getPetDropInfoRes = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        public void SendGetPetDailyReward(GameMsg_C2S_PetDailyReward msg, System.Action<GameMsg_S2C_PetDailyRewardRes> handle)
        {// 请求获取宠物每日奖励
            // Stores the daily reward handler in petDailyRewardRes.
            CSingleton<CGameClient>.Singleton.homeProgresser.petDailyRewardRes = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        public void SendGetHomePurchaseShopInfo(GameMsg_C2S_GetHomePurchaseShopInfo msg, System.Action<GameMsg_S2C_GetHomePurchaseShopInfoRes> handle)
        {// 请求获取限时购买信息
            // Fetching the time-limited shop info and buying a shop item use two different slots.
            CSingleton<CGameClient>.Singleton.homeProgresser.getHomePurchaseShopInfoRes = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        public void SendGetHomePurchaseShopItem(GameMsg_C2S_HomePurchaseShopItem msg, System.Action<GameMsg_S2C_HomePurchaseShopItemRes> handle)
        {// 请求限时购买物品
            // Stored in homePurchaseShopItemRes before the purchase request is sent.
            CSingleton<CGameClient>.Singleton.homeProgresser.homePurchaseShopItemRes = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        public void SendGetOrderInfoRes(GameMsg_C2S_GetOrderInfo msg, System.Action<GameMsg_S2C_GetOrderInfoRes> handle)
        {// 请求初始化订单信息
            // The order info reply is a one-off request handler. Later order changes arrive
            // through the handler registered in RegNotifyUpdateOrder.
            CSingleton<CGameClient>.Singleton.homeProgresser.getOrderInfoRes = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        public void RegNotifyUpdateOrder(System.Action<GameMsg_S2C_UpdateOrder> handle)
        {// 广播更新订单
            // Registers the handler for order update broadcasts in updateOrder. Nothing is sent.
            CSingleton<CGameClient>.Singleton.homeProgresser.updateOrder = handle;
        }
        public void SendHelpSingleOrder(GameMsg_C2S_HelpOneOrder msg, System.Action<GameMsg_S2C_HelpOneOrderRes> handle)
        {// 给好友单独订单协助
            // The reply to helping with one order goes into helpOneOrderRes. The broadcast about
            // such help uses the separate broadcastHelpOneOrder slot.
            CSingleton<CGameClient>.Singleton.homeProgresser.helpOneOrderRes = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
        public void RegNotifyHelpOneOrderRes(System.Action<GameMsg_S2C_BroadcastHelpOneOrder> handle)
        {// 广播单独订单信息
            // Registers the handler for the broadcast about help on a single order. Nothing is
            // sent.
            CSingleton<CGameClient>.Singleton.homeProgresser.broadcastHelpOneOrder = handle;
        }
        public void SendHelpPlayerList(GameMsg_C2S_GetHelpPlayerList msg, System.Action<GameMsg_S2C_GetHelpPlayerListRes> handle)
        {// 获取选择关注协助的好友列表
            // The help player list reply is stored in getHelpPlayerList before the request is
            // sent.
            CSingleton<CGameClient>.Singleton.homeProgresser.getHelpPlayerList = handle;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }
    }
}
