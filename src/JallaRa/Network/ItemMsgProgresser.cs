/*
 * Turns item-range server messages into handler calls for the rest of the client. RegMsgConstruct
 * puts a CreateMsg factory for each item message type into the msgMap reached through the
 * CGameClient singleton. ContainsMsgProcesser claims every id whose high byte is 0x07. DispatchMsg
 * compares msg.Type against one branch per type and passes the message to the matching public
 * delegate field. Handlers are attached from outside by assigning those fields. A branch whose
 * field is still null drops the message without logging, and only a type with no branch at all
 * produces a warning.
 */
using JallaRa;
using JallaRa.Network.Utility;
using System;

namespace JallaRa.Network
{
    public class ItemMsgProgresser : IMsgProcesser
    {
        /// <summary>
        /// Most handlers here are Action&lt;object&gt; and receive the GameMsgBase instance
        /// unchanged, so each handler must cast to the concrete message class itself. Because these
        /// are plain delegate fields rather than events, assigning with = replaces any handler set
        /// before, while += chains several.
        /// </summary>
        public Action<object> onPushMsgItemSyncHandle;
        public Action<object> onItemUseResHandle;
        public Action<object> onPushMsgItemOpenGiftResHandle;
        public Action<object> onPushMsgItemUpdateHandle;
        public Action<object> onPushMsgItemSyncClothGroupHandle;
        public Action<object> onItemSelectClothGroupResHandle;
        public Action<object> onPushMsgItemClothGroupUpdateHandle;
        public Action<object> onItemRenameClothGroupResHandle;
        public Action<object> onItemUnlockClothGroupResHandle;
        public Action<object> onItemSynthesizeResHandle;
        public Action<object> onItemDecomposeResHandle;
        public Action<object> onSyncHandBookHandle;
        public Action<object> onGetFinishHandBookRewordResHandle;
        public Action<object> onGetHandBookActivityRewardResHandle;
        public Action<object> onHandBookMallExchangeResHandle;
        public Action<Object> onItemGetHandbookRewardResHandle;
        public Action<object> onSyncDecomposeCodeHandle;
        public Action<object> onDecomposeCodeHandle;
        public Action<object> onDecomposeCodeResHandle;
        public Action<object> onGetHandBookAdditionalHandle;
        public Action<object> onGetHandBookAdditionalResHandle;
		public Action<object> onSyncGiftOpenLimitHandle;
		public Action<object> onAutoExChangeItemRes;
		public Action<object> onExChangeRes;
		public Action<object> OnUpGradeClothRateRes;
		/// <summary>
		/// The only typed handler in this class, so a subscriber receives a
		/// GameMsg_S2C_Item_GetDrawCountRes and needs no cast of its own.
		/// </summary>
		public Action<GameMsg_S2C_Item_GetDrawCountRes> OnGetDrawCountRes;
        public void RegMsgConstruct()
        {
            // Each call maps one GameMsgType to a static CreateMsg factory in the map held by the
            // CGameClient singleton. Every processor in this namespace writes into that same map.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Item_Sync, GameMsg_S2C_Item_Sync.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Item_UseRes, GameMsg_S2C_Item_UseRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Item_OpenGiftRes, GameMsg_S2C_Item_OpenGiftRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Item_Update, GameMsg_S2C_Item_Update.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Item_SyncClothGroup, GameMsg_S2C_Item_SyncClothGroup.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Item_SelectClothGroupRes, GameMsg_S2C_Item_SelectClothGroupRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Item_UpdateClothGroupRes, GameMsg_S2C_Item_UpdateClothGroupRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Item_RenameClothGroupRes, GameMsg_S2C_Item_RenameClothGroupRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Item_UnlockClothGroupRes, GameMsg_S2C_Item_UnlockClothGroupRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Item_SynthesizeRes, GameMsg_S2C_Item_SynthesizeRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Item_DecomposeRes, GameMsg_S2C_Item_DecomposeRes.CreateMsg);
            //图鉴
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Item_SyncFinishHandbook, GameMsg_S2C_Item_SyncFinishHandbook.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Item_GetFinishHandbookRewardRes, GameMsg_S2C_Item_GetFinishHandbookRewardRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Item_GetHandBookActivityRewardRes, GameMsg_S2C_Item_GetHandBookActivityRewardRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Item_HandBookMallExchangeRes, GameMsg_S2C_Item_HandBookMallExchangeRes.CreateMsg);
            //套装解析码
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Item_SyncDecomposeCode, MSG_S2C_Item_SyncDecomposeCode.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Item_DecomposeCodeRes, MSG_S2C_Item_DecomposeCodeRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Item_GetHandBookAdditionalRes, GameMsg_S2C_Item_GetHandBookAdditionalRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Item_SyncGiftOpenLimit, GameMsg_S2C_Item_SyncGiftOpenLimit.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Item_ExChangeRes, GameMsg_S2C_Item_ExchangeRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Item_AutoExChangeItemRes, GameMsg_S2C_Item_AutoExChangeItemRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Item_UpGradeClothRateRes, GameMsg_S2C_Item_UpGradeClothRateRes.CreateMsg);
			// The draw-count factory is registered last, and DispatchMsg handles its type in the
			// final branch, the only branch in this class that casts before calling.
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Item_GetDrawCountRes, GameMsg_S2C_Item_GetDrawCountRes.CreateMsg);

		}

		public bool ContainsMsgProcesser(ushort msgId)
        {
            // Worked example: id 0x0712 & 0xFF00 gives 0x0700, so this processor claims it, while
            // 0x1205 gives 0x1200, which the mail processor claims instead. The low byte is
            // ignored, so every id from 0x0700 to 0x07FF is claimed whether or not DispatchMsg has
            // a branch for it.
            return (msgId & 0xFF00) == 0x0700;
        }

        public void DispatchMsg(GameMsgBase msg)
        {
            // Branches are tested top to bottom and the first equal Type wins. Each body checks
            // its delegate for null, so a message with no subscriber is skipped silently instead
            // of throwing NullReferenceException.
            if (msg.Type == GameMsgType.MSG_S2C_Item_Sync)
            {
                if (onPushMsgItemSyncHandle != null)
                {
                    onPushMsgItemSyncHandle(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Item_UseRes)
            {
                if (onItemUseResHandle != null)
                {
                    // The Res branches only forward the reply. Nothing in this class records which
                    // request a reply answers, so matching it up is left to the handler.
                    onItemUseResHandle(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Item_OpenGiftRes)
            {
                if (onPushMsgItemOpenGiftResHandle != null)
                {
                    onPushMsgItemOpenGiftResHandle(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Item_Update)
            {
                if (onPushMsgItemUpdateHandle != null)
                {
                    onPushMsgItemUpdateHandle(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Item_SyncClothGroup)
            {
                if (onPushMsgItemSyncClothGroupHandle != null)
                {
                    onPushMsgItemSyncClothGroupHandle(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Item_UnlockClothGroupRes)
            {
                if (onItemUnlockClothGroupResHandle != null)
                {
                    onItemUnlockClothGroupResHandle(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Item_SelectClothGroupRes)
            {
                if (onItemSelectClothGroupResHandle != null)
                {
                    onItemSelectClothGroupResHandle(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Item_UpdateClothGroupRes)
            {
                // UpdateClothGroupRes is routed to onPushMsgItemClothGroupUpdateHandle, the field
                // whose name reads as a push handler, not to a field named after the result.
                if (onPushMsgItemClothGroupUpdateHandle != null)
                {
                    onPushMsgItemClothGroupUpdateHandle(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Item_RenameClothGroupRes)
            {
                if (onItemRenameClothGroupResHandle != null)
                {
                    onItemRenameClothGroupResHandle(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Item_SynthesizeRes)
            {
                if (onItemSynthesizeResHandle != null)
                {
                    onItemSynthesizeResHandle(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Item_DecomposeRes)
            {
                if (onItemDecomposeResHandle != null)
                {
                    onItemDecomposeResHandle(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Item_SyncDecomposeCode)
            {
                if (onSyncDecomposeCodeHandle != null)
                {
                    onSyncDecomposeCodeHandle(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_C2S_Item_DecomposeCode)
            {
                if (onDecomposeCodeHandle != null)
                {
                    onDecomposeCodeHandle(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Item_DecomposeCodeRes)
            {
                if (onDecomposeCodeResHandle != null)
                {
                    onDecomposeCodeResHandle(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Item_SyncFinishHandbook)
            {
                if (onSyncHandBookHandle != null)
                {
                    // The finish-handbook sync and its reward result land in separate fields,
                    // onSyncHandBookHandle here and onGetFinishHandBookRewordResHandle below, so a
                    // subscriber wanting both must set both.
                    onSyncHandBookHandle(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Item_GetFinishHandbookRewardRes)
            {
                if (onGetFinishHandBookRewordResHandle != null)
                {
                    onGetFinishHandBookRewordResHandle(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Item_GetHandBookActivityRewardRes)
            {
                if (onGetHandBookActivityRewardResHandle != null)
                {
                    onGetHandBookActivityRewardResHandle(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Item_HandBookMallExchangeRes)
            {
                if (onHandBookMallExchangeResHandle != null)
                {
                    onHandBookMallExchangeResHandle(msg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_Item_GetHandBookAdditionalRes)
            {
                if (onGetHandBookAdditionalResHandle != null)
                {
                    onGetHandBookAdditionalResHandle(msg);
                }
            }
			else if (msg.Type == GameMsgType.MSG_S2C_Item_SyncGiftOpenLimit)
			{
				if (onSyncGiftOpenLimitHandle != null)
				{
					onSyncGiftOpenLimitHandle(msg);
				}
			}
			else if (msg.Type == GameMsgType.MSG_S2C_Item_ExChangeRes)
			{
				if (onExChangeRes != null)
				{
					onExChangeRes(msg);
				}
			}
			else if (msg.Type == GameMsgType.MSG_S2C_Item_AutoExChangeItemRes)
			{
				if (onAutoExChangeItemRes != null)
				{
					onAutoExChangeItemRes(msg);
				}
			}
			else if (msg.Type == GameMsgType.MSG_S2C_Item_UpGradeClothRateRes)
			{
				if (OnUpGradeClothRateRes != null)
				{
					// OnUpGradeClothRateRes is Action<object> despite its capitalised name, so it
					// also receives the uncast base message.
					OnUpGradeClothRateRes(msg);
				}
			}
			else if(msg.Type == GameMsgType.MSG_S2C_Item_GetDrawCountRes)
			{
				if(OnGetDrawCountRes != null)
				{
					// as yields null rather than throwing when msg is not a
					// GameMsg_S2C_Item_GetDrawCountRes, so the handler must tolerate a null
					// argument.
					OnGetDrawCountRes(msg as GameMsg_S2C_Item_GetDrawCountRes);
				}
			}
			else
            {
                // Reached for any type without a branch above. Both the enum name and the numeric
                // MsgId are logged, and the message is not passed to any handler.
                CSingleton<CTrace>.Singleton.warn("ItemMsgProgresser ingore msg, msg type = {0}, msg id = {1}", msg.Type, msg.MsgId);
            }
        }
    }
}
