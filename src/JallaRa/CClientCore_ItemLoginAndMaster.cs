/*
 * Routes the client's game-server traffic through the CGameClient singleton. Each request method
 * stores the caller's callback in a named slot on one of its processors (idol, item, player,
 * connect, login, mail, mall or master) and then hands the message to its net object. The
 * RegPushMsg and RegMsg methods only fill a slot, for messages the server sends on its own, and
 * the RemoveAll methods set chosen slots back to null. Each slot is set by plain assignment and
 * holds one callback, so a newer registration takes the place of an older one for the same message
 * type.
 */
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
	public partial class CClientCore : CSingletonBase<CClientCore>
	{
		#region Idol
		 /// <summary>
		 /// 发送消息 游戏：选择第一条路
		 /// </summary>
		 public void SendMsg_Idol_RoadStart(GameMsg_C2S_Idol_RoadStart sendMsg, System.Action<GameMsg_S2C_Idol_RoadStartRes> onReturn)
		{
			// The callback is stored before the message goes out. A second RoadStart issued before
			// the first reply assigns over the first callback, so only the latest caller is held
			// in this slot.
			CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolRoadStartHandle = onReturn;
			CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
		}        
		 /// <summary>
		 /// 发送消息 游戏：掷骰子，跑路
		 /// </summary>
		 public void SendMsg_Idol_RoadSpeed(GameMsg_C2S_Idol_RoadSpeed sendMsg, System.Action<GameMsg_S2C_Idol_RoadSpeedRes> onReturn)
		{
			// The slot is separate from the RoadStart one, so a dice roll and a road start can
			// each have a callback stored at the same time.
			CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolRoadSpeedHandle = onReturn;
			CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
		}
		 
		 /// <summary>
		 /// 发送消息 游戏：拾取物品奖励
		 /// </summary>
		 public void SendMsg_Idol_RoadReward(GameMsg_C2S_Idol_RoadReward sendMsg, System.Action<GameMsg_S2C_Idol_RoadRewardRes> onReturn)
		{
			// This follows the same order as the other idol requests: the reward callback is
			// stored first, then the reward request is sent.
			CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolRoadRewardHandle = onReturn;
			CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
		}

		 /// <summary>
		 /// 发送消息 游戏：剧情事件奖励
		 /// </summary>
		 public void SendMsg_Idol_RoadEventReward(GameMsg_C2S_Idol_EventReward sendMsg, System.Action<
			 GameMsg_S2C_Idol_EventRewardRes> onReturn)
		{
			// This slot is shared with the overload below that only registers. Whichever of the
			// two ran last owns the callback for event-reward results.
			CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolRoadEventRewardHandle = onReturn;
			CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
		}

		 /// <summary>
		 /// 注册剧情推送
		 /// </summary>
		 public void SendMsg_Idol_RoadEventReward(System.Action<GameMsg_S2C_Idol_EventRewardRes> onReturn)
		{
			// This overload sends nothing and only fills the same slot as the sending overload
			// above. Calling the sending overload afterwards replaces whatever was registered
			// here, and passing null empties the slot.
			CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolRoadEventRewardHandle = onReturn;
		}

		
		/// <summary>
		/// 发送消息 游戏：购买体力
		/// </summary>
		public void SendMsg_Idol_RoadBuyEnergy(GameMsg_C2S_Idol_BuyPoint sendMsg, System.Action<GameMsg_S2C_Idol_BuyPointRes> onReturn)
		{
			// The buy-energy request pairs a BuyPoint message with a BuyPointRes callback, even
			// though the method name says Energy.
			CSingleton<CGameClient>.Singleton.idolMsgProcesser.onIdolRoadBuyPointHandle = onReturn;
			CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
		}
		#endregion
		
		#region Item
		/// <summary>
		/// Every item push slot takes Action&lt;object&gt;, so the handler receives an untyped
		/// payload and must cast it itself. Nothing here checks the type.
		/// </summary>
		public void RegPushMsg_Item_Sync(System.Action<object> onReturn)
		{
			CSingleton<CGameClient>.Singleton.itemMsgProcesser.onPushMsgItemSyncHandle = onReturn;
		}
		
		/// <summary>
		/// This only registers a handler; no message is sent from here.
		/// </summary>
		public void RegPushMsg_Item_OpenGiftRes(System.Action<object> onReturn)
		{
			CSingleton<CGameClient>.Singleton.itemMsgProcesser.onPushMsgItemOpenGiftResHandle = onReturn;
		}

		/// <summary>
		/// The update push slot is independent of the sync push slot above, so both handlers can be
		/// held at the same time.
		/// </summary>
		public void RegPushMsg_Item_Update(System.Action<object> onReturn)
		{
			CSingleton<CGameClient>.Singleton.itemMsgProcesser.onPushMsgItemUpdateHandle = onReturn;
		}
		
		/// <summary>
		/// The cloth-group sync push gets its own slot, separate from the cloth-group update push
		/// registered next.
		/// </summary>
		public void RegPushMsg_Item_SyncClothGroup(System.Action<object> onReturn)
		{
			CSingleton<CGameClient>.Singleton.itemMsgProcesser.onPushMsgItemSyncClothGroupHandle = onReturn;
		}
		
		public void RegPushMsg_Item_ClothGroupUpdate(System.Action<object> onReturn)
		{
			CSingleton<CGameClient>.Singleton.itemMsgProcesser.onPushMsgItemClothGroupUpdateHandle = onReturn;
		}
	
		/// <summary>
		/// The method name says FinishHandBook, but the slot it fills is onSyncHandBookHandle.
		/// </summary>
		public void RegPushMsg_Item_SyncFinishHandBook(System.Action<object> onReturn)
		{
			CSingleton<CGameClient>.Singleton.itemMsgProcesser.onSyncHandBookHandle = onReturn;
		}
		
		/// <summary>
		/// The slot name spells Reword where the message type says Reward; both are used here as
		/// they stand.
		/// </summary>
		public void SendMsg_Item_GetFinishHandbookReward(GameMsg_C2S_Item_GetFinishHandbookReward sendMsg, System.Action<object> onReturn)
		{
			CSingleton<CGameClient>.Singleton.itemMsgProcesser.onGetFinishHandBookRewordResHandle = onReturn;
			CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
		}
		
		/// <summary>
		/// The parameter is called msg rather than sendMsg, but it flows the same way: the callback
		/// is stored first, then the message is sent.
		/// </summary>
		public void SendMsg_Item_GetHandBookActivityReward(GameMsg_C2S_Item_GetHandBookActivityReward msg, System.Action<object> onReturn) 
		{
			CSingleton<CGameClient>.Singleton.itemMsgProcesser.onGetHandBookActivityRewardResHandle = onReturn;
			CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
		}

		public void SendMsg_Item_HandBookMallExchange(GameMsg_C2S_Item_HandBookMallExchange sendMsg, System.Action<object> onReturn) 
		{
			CSingleton<CGameClient>.Singleton.itemMsgProcesser.onHandBookMallExchangeResHandle = onReturn;
			CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
		}

		//使用物品
		public void SendMsg_Item_Use(GameMsg_C2S_Item_Use sendMsg, System.Action<object> onReturn)
		{
			// Use results come back untyped, through the same Action<object> convention as the
			// rest of the item region.
			CSingleton<CGameClient>.Singleton.itemMsgProcesser.onItemUseResHandle = onReturn;
			CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
		}

		public void SendMsg_Item_SelectClothGroup(GameMsg_C2S_Item_SelectClothGroup sendMsg, System.Action<object> onReturn) 
		{
			CSingleton<CGameClient>.Singleton.itemMsgProcesser.onItemSelectClothGroupResHandle = onReturn;
			CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
		}
		
		/// <summary>
		/// Unlike its neighbours, this stores no callback and only sends the update message.
		/// </summary>
		public void SendMsg_Item_UpdateClothGroup(GameMsg_C2S_Item_UpdateClothGroup sendMsg) 
		{
			CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
		}

		public void SendMsg_Item_RenameClothGroup(GameMsg_C2S_Item_RenameClothGroup sendMsg, System.Action<object> onReturn) 
		{
			CSingleton<CGameClient>.Singleton.itemMsgProcesser.onItemRenameClothGroupResHandle = onReturn;
			CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
		}

		/// <summary>
		/// The unlock request is kept apart from the select and rename requests, so each of the
		/// three cloth-group actions holds its own callback.
		/// </summary>
		public void SendMsg_Item_UnlockClothGroup(GameMsg_C2S_Item_UnlockClothGroup sendMsg, System.Action<object> onReturn) 
		{
			CSingleton<CGameClient>.Singleton.itemMsgProcesser.onItemUnlockClothGroupResHandle = onReturn;
			CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
		}

		//物品合成
		public void SendMsg_Item_Synthesize(GameMsg_C2S_Item_Synthesize sendMsg, System.Action<object> onReturn)
		{
			// The synthesize callback is stored before sending, so it is in place when the message
			// leaves.
			CSingleton<CGameClient>.Singleton.itemMsgProcesser.onItemSynthesizeResHandle = onReturn;
			CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
		}
		
		//物品分解
		public void SendMsg_Item_Decompose(GameMsg_C2S_Item_Decompose sendMsg, System.Action<object> onReturn)
		{
			// Decompose results use onItemDecomposeResHandle, which is a different slot from the
			// decompose-code result slot further down.
			CSingleton<CGameClient>.Singleton.itemMsgProcesser.onItemDecomposeResHandle = onReturn;
			CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
		}

		//物品分解码推送
		public void RegPushMsg_Item_SyncDecomposeCode(System.Action<object> handler)
		{
			// The parameter is named handler here, but it is stored exactly like onReturn
			// elsewhere.
			CSingleton<CGameClient>.Singleton.itemMsgProcesser.onSyncDecomposeCodeHandle = handler;
		}

		//物品分解码使用
		public void SendMsg_Item_DecomposeCode(MSG_C2S_Item_DecomposeCode msg,System.Action<object> onReturn) 
		{
			// The message type here uses an MSG_ prefix rather than GameMsg_; it is passed to
			// SendMessage the same way.
			CSingleton<CGameClient>.Singleton.itemMsgProcesser.onDecomposeCodeResHandle = onReturn;
			CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
		}
		
		//激活图鉴额外奖励
		public void SendMsg_Item_GetHandBookAdditional(GameMsg_C2S_Item_GetHandBookAdditional sendMsg, System.Action<object> onReturn)
		{
			CSingleton<CGameClient>.Singleton.itemMsgProcesser.onGetHandBookAdditionalResHandle = onReturn;
			CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
		}
		
		//礼包限制推送
		public void RegPushMsg_Item_SyncGiftOpenLimit(System.Action<object> handler)
		{
			// This push-only registration sends nothing. A later call replaces the stored handler.
			CSingleton<CGameClient>.Singleton.itemMsgProcesser.onSyncGiftOpenLimitHandle = handler;
		}
		//物品兑换推送
		public void RegPushMsg_Item_AutoExChangeItemRes(System.Action<object> handler)
		{
			// The slot name lacks the Handle suffix used by most item slots; it is still a plain
			// callback field set by assignment.
			CSingleton<CGameClient>.Singleton.itemMsgProcesser.onAutoExChangeItemRes = handler;
		}
		
		public void SendMsg_Item_ExChange(GameMsg_C2S_Item_Exchange sendMsg, System.Action<object> onReturn)
		{
			// The exchange result slot, onExChangeRes, is separate from the auto-exchange push
			// slot above, so a request callback and a push handler do not overwrite each other.
			CSingleton<CGameClient>.Singleton.itemMsgProcesser.onExChangeRes = onReturn;
			CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
		}
		
		public void SendMsg_Item_UpGradeClothRate(GameMsg_C2S_Item_UpGradeClothRate sendMsg, System.Action<object> onReturn)
		{
			// The slot name starts with a capital On, unlike most item slots.
			CSingleton<CGameClient>.Singleton.itemMsgProcesser.OnUpGradeClothRateRes = onReturn;
			CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
		}
		
		public void SendMsg_GetDrawCount(GameMsg_C2S_Item_GetDrawCount sendMsg, System.Action<
			GameMsg_S2C_Item_GetDrawCountRes> onReturn)
		{
			// This is the only item callback here that is typed, so the receiver gets a
			// GameMsg_S2C_Item_GetDrawCountRes without casting.
			CSingleton<CGameClient>.Singleton.itemMsgProcesser.OnGetDrawCountRes = onReturn;
			CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
		}
		#endregion

		#region 成长线

		/////////////////////////发消息，获取成长线信息
		public void SendMsgGetGrowthLineInfo(System.Action<GameMsg_S2C_GetGrowthLineInfoRes> onReturn)
		{
			// The request message is built here with its default constructor, so callers supply
			// only the callback.
			var sendMsg = new GameMsg_C2S_GetGrowthLineInfo();
			CSingleton<CGameClient>.Singleton.playerProcesser.onGetGrowthLineInfoResHandle = onReturn;
			CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
		}
		/////////////////////////发消息，领取成长线奖励奖励
		public void SendMsgGetGrowthLineReward(GameMsg_C2S_GetGrowthLineReward sendMsg, System.Action<
			GameMsg_S2C_GetGrowthLineRewardRes> onReturn)
		{
			// The reward request arrives ready-made from the caller, unlike the info request
			// above.
			CSingleton<CGameClient>.Singleton.playerProcesser.onGetGrowthLineRewardResHandle = onReturn;
			CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
		}

		public void RemoveAllLockLevelRegisterMsg()
		{
			// Both growth-line slots are cleared, so after this the player processor no longer
			// holds either caller's callback.
			CSingleton<CGameClient>.Singleton.playerProcesser.onGetGrowthLineInfoResHandle = null;
			CSingleton<CGameClient>.Singleton.playerProcesser.onGetGrowthLineRewardResHandle = null;
		}

		#endregion

		#region network相关

		public void Connect(string server, int port, MsgCallbackConnect connectAction, MsgCallbackDisconnect disconnectAction)
		{
			// The connect and disconnect callbacks are stored before Connect is called, so both
			// are in place when the connection attempt starts.
			CSingleton<CGameClient>.Singleton.connectProcesser.connectCallback = connectAction;
			CSingleton<CGameClient>.Singleton.connectProcesser.disconnectCallback = disconnectAction;
			CSingleton<CGameClient>.Singleton.net.Connect(server, port);
		}
		public void DisConnect()
		{
			// Disconnecting does not clear the connect or disconnect callbacks; they stay in
			// connectProcesser until Connect assigns new ones.
			CSingleton<CGameClient>.Singleton.net.Disconnect();
		}

		public void Init()
		{
			// Any setup happens in CGameClient.Init; this method only forwards the call.
			CSingleton<CGameClient>.Singleton.Init();
		}
		
		public void InitXLuaProgresser()
		{
			// This forwards to CGameClient.InitXLuaProgresser with no work of its own.
			CSingleton<CGameClient>.Singleton.InitXLuaProgresser();
		}

		public void Update()
		{
			// Whatever work happens on each call is done in CGameClient.Update; this wrapper adds
			// nothing.
			CSingleton<CGameClient>.Singleton.Update();
		}

		public bool IsConnected()
		{
			// This reports the net object's IsConnected flag as it currently stands.
			return CSingleton<CGameClient>.Singleton.net.IsConnected;
		}
		
		#endregion

		#region 登录相关配置
		
		/////////////////////////////发送消息///////////////
		public void SendMsgLoginSystemReqLogin(GameMsg_C2S_Login sendMsg,
			MsgCallbackAccountS2CLoginResult sucAction)
		{
			// The login result callback uses a custom delegate type rather than System.Action, and
			// it is stored before the login request is sent.
			CSingleton<CGameClient>.Singleton.loginProcesser.loginResultCallback = sucAction;
			CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
		}

		public void SendMsgLoginSystemCreateAccount(GameMsg_C2S_CreateAccount sendMsg,
			MsgCallbackAccountS2CCreateAccountReslut suc)
		{
			// Account creation has its own callback slot, separate from the login result slot.
			CSingleton<CGameClient>.Singleton.loginProcesser.createAccountResultCallback = suc;
			CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
		}

		public void SendMsgLoginHeartBeatResponse(GameMsg_HeartBeatResponse sendMsg)
		{
			// The heartbeat reply is only sent, with no callback. It pairs with the heartbeat
			// request handler registered just below.
			CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
		}
		
		public void RegPushMsgLoginHeartBeatRequest(PushMsgLoginHeartBeatRequest handle)
		{
			// The heartbeat request handler is a push registration; a newer handle replaces the
			// stored one.
			CSingleton<CGameClient>.Singleton.loginProcesser.pushMsgHeartBeatRequest = handle;
		}
		
		public void RemoveAllLoginRegisterMsg()
		{
			// Only the heartbeat slot is cleared; the login and create-account callbacks are left
			// as they are.
			CSingleton<CGameClient>.Singleton.loginProcesser.pushMsgHeartBeatRequest = null;
		}

		/// <summary>
		/// 获取游戏服列表
		/// </summary>
		public void SendMsgGetGameServersInfo(System.Action<GameMsg_Account_S2C_GetGameServersInfoRes> onRet)
		{
			var sendMsg = new GameMsg_Account_C2S_GetGameServersInfo();
			// Here the message is sent first and the callback is stored after, the reverse of most
			// request methods in this class.
			CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
			CSingleton<CGameClient>.Singleton.loginProcesser.OnGetServersInfoRet = onRet;
		}

		public void SendMsgCheckCharge(uint chargeID, string deviceID, bool isIOS, System.Action<GameMsg_S2C_CheckChargeRes> onRet)
		{
			// The charge-check message is built from the three arguments in the order chargeID,
			// deviceID, isIOS, then sent before its callback is stored.
			var sendMsg = new GameMsg_C2S_CheckCharge(chargeID, deviceID, isIOS);
			CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
			CSingleton<CGameClient>.Singleton.loginProcesser.OnCheckChargeRes = onRet;
		}
		/// <summary>
		/// 删号
		/// </summary>
		public void SendMsgDeleteAccount(string strPUID, System.Action<GameMsg_S2C_DeleteAccountRes> onRet)
		{
			// The delete request carries strPUID as given. As with the other login-region
			// requests, the send comes before the callback is stored.
			var sendMsg = new GameMsg_C2S_DeleteAccount(strPUID);
			CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
			CSingleton<CGameClient>.Singleton.loginProcesser.OnDeleteAccountRes = onRet;
		}
		#endregion
		
		#region Mail
		public void RegPushMsg_Mail_Sync(System.Action<object> onReturn)
		{
			// Mail push handlers are untyped Action<object>, like the item ones.
			CSingleton<CGameClient>.Singleton.mailProgresser.onPushMsgMailSyncHandle = onReturn;
		}
		
		//发送消息，玩家读取邮件
		public void SendMsg_Mail_Read(GameMsg_C2S_Mail_Read sendMsg, System.Action<object> onReturn)
		{
			// The read callback is stored before the read request is sent.
			CSingleton<CGameClient>.Singleton.mailProgresser.onMailReadResHandle = onReturn;
			CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
		}

		public void RegPushMsg_Mail_Receive(System.Action<object> onReturn)
		{
			// The receive push is held in a different slot from the sync push, and both are
			// cleared by RemoveAllMailRegisterMsg.
			CSingleton<CGameClient>.Singleton.mailProgresser.onPushMsgMailReceiveHandle = onReturn;
		}

		//领取邮件物品
		public void SendMsg_Mail_GetItem(GameMsg_C2S_Mail_GetItem sendMsg, System.Action<object> onReturn)
		{
			// Collecting one mail's items and collecting all attachments use separate slots, so
			// their callbacks do not replace each other.
			CSingleton<CGameClient>.Singleton.mailProgresser.onMailGetItemResHandle = onReturn;
			CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
		}

		//一键领取附件
		public void SendMsg_Mail_GetAllItems(GameMsg_C2S_Mail_GetAllItems sendMsg, System.Action<object> onReturn)
		{
			CSingleton<CGameClient>.Singleton.mailProgresser.onMailGetAllItemsResHandle = onReturn;
			CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
		}

		//删除邮件
		public void SendMsg_Mail_Delete(GameMsg_C2S_Mail_Delete sendMsg, System.Action<object> onReturn)
		{
			// The delete callback is stored before sending, following the same pattern as the
			// other mail requests.
			CSingleton<CGameClient>.Singleton.mailProgresser.onMailDeleteResHandle = onReturn;
			CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
		}
		
		public void RemoveAllMailRegisterMsg()
		{
			// Only the two push slots are cleared; the read, get-item, get-all and delete
			// callbacks stay stored.
			CSingleton<CGameClient>.Singleton.mailProgresser.onPushMsgMailSyncHandle = null;
			CSingleton<CGameClient>.Singleton.mailProgresser.onPushMsgMailReceiveHandle = null;
		}
		

		#endregion
		
		#region Mall
		public void RegPushMsg_Mall_Sync(System.Action<object> onReturn)
		{
			// The mall sync push is registered without sending anything.
			CSingleton<CGameClient>.Singleton.mallProcesser.onPushMsgMallSyncHandle = onReturn;
		}

		public void SendMsg_Mall_Buy(GameMsg_C2S_Mall_Buy sendMsg, System.Action<object> onReturn)
		{
			// Buying and sending through the mall have separate result slots, each set right
			// before its own message goes out.
			CSingleton<CGameClient>.Singleton.mallProcesser.onMallBuyResHandle = onReturn;
			CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
		}

		public void SendMsg_Mall_Send(GameMsg_C2S_Mall_Send sendMsg, System.Action<object> onReturn)
		{
			CSingleton<CGameClient>.Singleton.mallProcesser.onMallSendResHandle = onReturn;
			CSingleton<CGameClient>.Singleton.net.SendMessage(sendMsg);
		}

		#endregion

		#region Master

		public void SendMsgMasterInfo(GameMsg_C2S_Master_Info msg, System.Action<GameMsg_S2C_Master_InfoRes> onReturn)
		{
			// Master results are typed, so each callback receives its specific response class
			// rather than object.
			CSingleton<CGameClient>.Singleton.masterProgresser.OnMasterInfoRes = onReturn;
			CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
		}
		
		public void SendMsgMasterCreate(GameMsg_C2S_Master_Create msg, System.Action<GameMsg_S2C_Master_CreateRes> onReturn)
		{
			CSingleton<CGameClient>.Singleton.masterProgresser.OnMasterCreateRes = onReturn;
			CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
		}
		
		public void RegMsgMasterSyncInfo(System.Action<GameMsg_S2C_Master_SyncInfo> onReturn)
		{
			// This registers a push only; nothing is sent.
			CSingleton<CGameClient>.Singleton.masterProgresser.OnMasterSyncInfo = onReturn;
		}
		
		public void SendMsgMasterSearch(GameMsg_C2S_Master_Search msg, System.Action<GameMsg_S2C_Master_SearchRes> onReturn)
		{
			CSingleton<CGameClient>.Singleton.masterProgresser.OnMasterSearchRes = onReturn;
			CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
		}
		
		public void SendMsgMasterApply(GameMsg_C2S_Master_Apply msg, System.Action<GameMsg_S2C_Master_ApplyRes> onReturn)
		{
			CSingleton<CGameClient>.Singleton.masterProgresser.OnMasterApplyRes = onReturn;
			CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
		}
		
		public void SendMsgMasterReplyApply(GameMsg_C2S_Master_ReplyApply msg, System.Action<GameMsg_S2C_Master_ReplyApplyRes> onReturn)
		{
			CSingleton<CGameClient>.Singleton.masterProgresser.OnMasterReplyApplyRes = onReturn;
			CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
		}
		
		public void RegMsgMasterNotifyApply(System.Action<GameMsg_S2C_Master_NotifyApply> onReturn)
		{
			// The apply notification slot is separate from the invalid-apply notification slot
			// registered next.
			CSingleton<CGameClient>.Singleton.masterProgresser.OnMasterNotifyApply = onReturn;
		}
		
		public void RegMsgMasterNotifyApplyInvalid(System.Action<GameMsg_S2C_Master_NotifyApplyInvalid> onReturn)
		{
			CSingleton<CGameClient>.Singleton.masterProgresser.OnMasterNotifyApplyInvalid = onReturn;
		}
		
		public void RegMsgMasterNotifyMemberIn(System.Action<GameMsg_S2C_Master_NotifyMemberIn> onReturn)
		{
			// The member-in push is registered like the other master notifications, replacing any
			// earlier handler.
			CSingleton<CGameClient>.Singleton.masterProgresser.OnMasterNotifyMemberIn = onReturn;
		}
		
		public void RegMsgMasterSyncMasterBaseInfo(System.Action<GameMsg_S2C_Master_SyncMasterBaseInfo> onReturn)
		{
			CSingleton<CGameClient>.Singleton.masterProgresser.OnMasterSyncMasterBaseInfo = onReturn;
		}
		
		public void SendMsgMasterList(GameMsg_C2S_Master_List msg, System.Action<GameMsg_S2C_Master_ListRes> onReturn)
		{
			// The list request follows the standard order: the callback is stored, then the
			// message is sent.
			CSingleton<CGameClient>.Singleton.masterProgresser.OnMasterListRes = onReturn;
			CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
		}
		
		public void RegMsgMasterNotifyDismiss(System.Action<GameMsg_S2C_Master_NotifyDismiss> onReturn)
		{
			// There is no RemoveAll method for the master slots here, so this handler stays stored
			// until another registration replaces it.
			CSingleton<CGameClient>.Singleton.masterProgresser.OnMasterNotifyDismiss = onReturn;
		}
		
		public void SendMsgMasterApprentice(GameMsg_C2S_Master_Apprentice msg, System.Action<GameMsg_S2C_Master_ApprenticeRes> onReturn)
		{
			// The apprentice request and the reply-apprentice request use separate slots.
			CSingleton<CGameClient>.Singleton.masterProgresser.OnMasterApprenticeRes = onReturn;
			CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
		}
		
		public void SendMsgMasterReplyApprentice(GameMsg_C2S_Master_ReplyApprentice msg, System.Action<GameMsg_S2C_Master_ReplyApprenticeRes> onReturn)
		{
			CSingleton<CGameClient>.Singleton.masterProgresser.OnMasterReplyApprenticeRes = onReturn;
			CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
		}
		
		public void SendMsgMasterBeLike(GameMsg_C2S_Master_BeLike msg, System.Action<GameMsg_S2C_Master_BeLikeRes> onReturn)
		{
			CSingleton<CGameClient>.Singleton.masterProgresser.OnMasterBeLikeRes = onReturn;
			CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
		}
		
		public void SendMsgMasterCheckIn(GameMsg_C2S_Master_CheckIn msg, System.Action<GameMsg_S2C_Master_CheckInRes> onReturn)
		{
			CSingleton<CGameClient>.Singleton.masterProgresser.OnMasterCheckInRes = onReturn;
			CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
		}
		
		public void SendMsgMasterSetTag(GameMsg_C2S_Master_SetTag msg, System.Action<GameMsg_S2C_Master_SetTagRes> onReturn)
		{
			CSingleton<CGameClient>.Singleton.masterProgresser.OnMasterSetTagRes = onReturn;
			CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
		}

		public void SendMsgMasterGetPromoteReward(GameMsg_C2S_Master_GetPromoteReward msg, System.Action<GameMsg_S2C_Master_GetPromoteRewardRes> onReturn)
		{
			// Each master reward request (promote, accumulated activity, reputation, bond) has its
			// own result slot.
			CSingleton<CGameClient>.Singleton.masterProgresser.OnMasterGetPromoteRewardRes = onReturn;
			CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
		}
		
		public void SendMsgMasterGetAccumuActiveReward(GameMsg_C2S_Master_GetAccumuActiveReward msg, System.Action<GameMsg_S2C_Master_GetAccumuActiveRewardRes> onReturn)
		{
			CSingleton<CGameClient>.Singleton.masterProgresser.OnMasterGetAccumuActiveRewardRes = onReturn;
			CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
		}
		
		public void SendMsgMasterGetReputationReward(GameMsg_C2S_Master_GetReputationReward msg, System.Action<GameMsg_S2C_Master_GetReputationRewardRes> onReturn)
		{
			CSingleton<CGameClient>.Singleton.masterProgresser.OnMasterGetReputationRewardRes = onReturn;
			CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
		}
		
		public void SendMsgMasterGetBondReward(GameMsg_C2S_Master_GetBondReward msg, System.Action<GameMsg_S2C_Master_GetBondRewardRes> onReturn)
		{
			CSingleton<CGameClient>.Singleton.masterProgresser.OnMasterGetBondRewardRes = onReturn;
			CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
		}
		
		public void SendMsgMasterExit(GameMsg_C2S_Master_Exit msg, System.Action<GameMsg_S2C_Master_ExitRes> onReturn)
		{
			// Exiting and firing have separate result slots, each set just before its own message
			// is sent.
			CSingleton<CGameClient>.Singleton.masterProgresser.OnMasterExitRes = onReturn;
			CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
		}
		
		public void SendMsgMasterFire(GameMsg_C2S_Master_Fire msg, System.Action<GameMsg_S2C_Master_FireRes> onReturn)
		{
			CSingleton<CGameClient>.Singleton.masterProgresser.OnMasterFireRes = onReturn;
			// The fire result callback is stored before the fire request is sent, as in the other
			// master requests.
			CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
		}
		#endregion
	}
}
