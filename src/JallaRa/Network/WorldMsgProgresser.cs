/*
 * Connects world tour server responses to listeners. RegMsgConstruct puts a factory for each
 * response id into the game client's MsgMap so that deCodeMsg can build those messages.
 * ContainsMsgProcesser claims every id whose high byte is 0x1d, and DispatchMsg hands a decoded
 * message to the public Action field for its type. Listeners are assigned by outside code and are
 * called synchronously inside DispatchMsg. An unassigned field drops the message quietly, while a
 * claimed type with no branch only logs a warning.
 */
using System;
using JallaRa.Network.Utility;


namespace JallaRa.Network
{
	public class WorldMsgProgresser : IMsgProcesser
	{

		/// <summary>
		/// Each call stores a static CreateMsg under its id in MsgMap's plain table, replacing any
		/// earlier entry. This must run before matching frames arrive, or deCodeMsg skips them as
		/// unknown types. A factory added for the same id through AddMsgContructerById would still
		/// be chosen instead.
		/// </summary>
		public void RegMsgConstruct ()
		{
            // Each of the nineteen types registered here has a branch in DispatchMsg and a field
            // below, so adding a response means changing all three places.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_WorldTour_GetExchangeListRes,
                GameMsg_S2C_WorldTour_GetExchangeListRes.CreateMsg);

            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_WorldTour_ExchangeRefreshRes,
                GameMsg_S2C_WorldTour_ExchangeRefreshRes.CreateMsg);

            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_WorldTour_ExchangeRes,
                GameMsg_S2C_WorldTour_ExchangeRes.CreateMsg);

            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_WorldTour_LightFireworkRes,
                GameMsg_S2C_WorldTour_LightFireworkRes.CreateMsg);

            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_WorldTour_UpdateSoulRes,
                GameMsg_S2C_WorldTour_UpdateSoulRes.CreateMsg);

            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_WorldTour_JigsawRes,
                GameMsg_S2C_WorldTour_JigsawRes.CreateMsg);

            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_WorldTour_JigsawOpenRes,
                GameMsg_S2C_WorldTour_JigsawOpenRes.CreateMsg);

            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_WorldTour_JigsawLockRes,
                GameMsg_S2C_WorldTour_JigsawLockRes.CreateMsg);

            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_WorldTour_GetJigsawDailyRes,
                GameMsg_S2C_WorldTour_GetJigsawDailyRes.CreateMsg);

            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_WorldTour_JigsawInteractionRes,
                GameMsg_S2C_WorldTour_JigsawInteractionRes.CreateMsg);

            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_WorldTour_JigsawExchangeRes,
                GameMsg_S2C_WorldTour_JigsawExchangeRes.CreateMsg);

            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_WorldTour_JigsawSendRes,
                GameMsg_S2C_WorldTour_JigsawSendRes.CreateMsg);

            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_WorldTour_GetScenePayRes,
                GameMsg_S2C_WorldTour_GetScenePayRes.CreateMsg);

            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_WorldTour_UseTicketRes,
                GameMsg_S2C_WorldTour_UseTicketRes.CreateMsg);

            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_WorldTour_InviteUserRes,
                GameMsg_S2C_WorldTour_InviteUserRes.CreateMsg);

            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_WorldTour_NotifyInviteUser,
                GameMsg_S2C_WorldTour_NotifyInviteUser.CreateMsg);

            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_WorldTour_CheckPaySceneRes,
                GameMsg_S2C_WorldTour_CheckPaySceneRes.CreateMsg);

            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_WorldTour_ParachutingRes,
                GameMsg_S2C_WorldTour_ParachutingRes.CreateMsg);

            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_WorldTour_ParachutingFinishRes,
                GameMsg_S2C_WorldTour_ParachutingFinishRes.CreateMsg);
        }

		/// <summary>
		/// Only the high byte is compared: 0x1d07 &amp; 0xff00 is 0x1d00 and is claimed, while
		/// 0x1c07 gives 0x1c00 and is not. Ids in this range with no branch below are still claimed
		/// and reach the warning.
		/// </summary>
		public bool ContainsMsgProcesser (UInt16 msgId)
		{ 
			return (ushort)(msgId & 0xff00) == 0x1d00;
		}

		/// <summary>
		/// The branches are tested in order, one per registered type, and at most one runs. The as
		/// cast gives null when msg's class does not match, and the listener is then called with
		/// null.
		/// </summary>
		public void DispatchMsg (GameMsgBase msg)
		{
            if (msg.Type == GameMsgType.MSG_S2C_WorldTour_GetExchangeListRes)
            {
                // The ?. operator skips the call when no listener is assigned, so such a message
                // is dropped without any log.
                GetExchangeListResHandler?.Invoke(
                    msg as GameMsg_S2C_WorldTour_GetExchangeListRes);
            }
            else if(msg.Type == GameMsgType.MSG_S2C_WorldTour_ExchangeRefreshRes)
            {
                // GetExchangeRefreshResHandler is the listener for ExchangeRefreshRes even though
                // its name adds Get.
                GetExchangeRefreshResHandler?.Invoke(
                    msg as GameMsg_S2C_WorldTour_ExchangeRefreshRes);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_WorldTour_ExchangeRes)
            {
                GetExchangeResHandler?.Invoke(
                    msg as GameMsg_S2C_WorldTour_ExchangeRes);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_WorldTour_LightFireworkRes)
            {
                LightFirworkHandler?.Invoke(
                    msg as GameMsg_S2C_WorldTour_LightFireworkRes);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_WorldTour_UpdateSoulRes)
            {
                updateSoulResHandler?.Invoke(
                    msg as GameMsg_S2C_WorldTour_UpdateSoulRes);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_WorldTour_JigsawRes)
            {
                // From here on each field takes the message type's name after WorldTour_, while
                // the five above use Handler names; each field still matches exactly one branch.
                WorldTour_JigsawRes?.Invoke(
                    msg as GameMsg_S2C_WorldTour_JigsawRes);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_WorldTour_JigsawOpenRes)
            {
                WorldTour_JigsawOpenRes?.Invoke(
                    msg as GameMsg_S2C_WorldTour_JigsawOpenRes);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_WorldTour_JigsawLockRes)
            {
                WorldTour_JigsawLockRes?.Invoke(
                    msg as GameMsg_S2C_WorldTour_JigsawLockRes);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_WorldTour_GetJigsawDailyRes)
            {
                WorldTour_GetJigsawDailyRes?.Invoke(
                    msg as GameMsg_S2C_WorldTour_GetJigsawDailyRes);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_WorldTour_JigsawInteractionRes)
            {
                WorldTour_JigsawInteractionRes?.Invoke(
                    msg as GameMsg_S2C_WorldTour_JigsawInteractionRes);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_WorldTour_JigsawExchangeRes)
            {
                WorldTour_JigsawExchangeRes?.Invoke(
                    msg as GameMsg_S2C_WorldTour_JigsawExchangeRes);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_WorldTour_JigsawSendRes)
            {
                WorldTour_JigsawSendRes?.Invoke(
                    msg as GameMsg_S2C_WorldTour_JigsawSendRes);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_WorldTour_GetScenePayRes)
            {
                WorldTour_GetScenePayRes?.Invoke(
                    msg as GameMsg_S2C_WorldTour_GetScenePayRes);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_WorldTour_UseTicketRes)
            {
                WorldTour_UseTicketRes?.Invoke(
                    msg as GameMsg_S2C_WorldTour_UseTicketRes);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_WorldTour_InviteUserRes)
            {
                WorldTour_InviteUserRes?.Invoke(
                    msg as GameMsg_S2C_WorldTour_InviteUserRes);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_WorldTour_NotifyInviteUser)
            {
                // NotifyInviteUser is the only type here without the Res suffix, yet it is routed
                // the same way as the rest.
                WorldTour_NotifyInviteUser?.Invoke(
                    msg as GameMsg_S2C_WorldTour_NotifyInviteUser);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_WorldTour_CheckPaySceneRes)
            {
                WorldTour_CheckPaySceneRes?.Invoke(
                    msg as GameMsg_S2C_WorldTour_CheckPaySceneRes);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_WorldTour_ParachutingRes)
            {
                // The two parachuting types are the last pair registered and dispatched, so new
                // types follow them in all three lists.
                WorldTour_ParachutingRes?.Invoke(
                    msg as GameMsg_S2C_WorldTour_ParachutingRes);
            }
            else if (msg.Type == GameMsgType.MSG_S2C_WorldTour_ParachutingFinishRes)
            {
                WorldTour_ParachutingFinishRes?.Invoke(
                    msg as GameMsg_S2C_WorldTour_ParachutingFinishRes);
            }
            else {
				// Reached for any type without a branch, including ids outside 0x1d00 if a caller
				// passes them in; apart from this warning the message is ignored.
				CSingleton<CTrace>.Singleton.warn("WorldMsgProgresser ingore msg, msg type = {0}, msg id = {1}"
					, msg.Type, msg.MsgId);
			}
		}

        /// <summary>
        /// These are plain public delegate fields, not events. Assigning with = replaces every
        /// earlier listener and += adds one, and outside code may also invoke or clear them
        /// directly.
        /// </summary>
        public System.Action<JallaRa.GameMsg_S2C_WorldTour_GetExchangeListRes> GetExchangeListResHandler;

        public System.Action<JallaRa.GameMsg_S2C_WorldTour_ExchangeRefreshRes> GetExchangeRefreshResHandler;

        public System.Action<JallaRa.GameMsg_S2C_WorldTour_ExchangeRes> GetExchangeResHandler;

        public System.Action<JallaRa.GameMsg_S2C_WorldTour_LightFireworkRes> LightFirworkHandler;

        public System.Action<JallaRa.GameMsg_S2C_WorldTour_UpdateSoulRes> updateSoulResHandler;

        public System.Action<JallaRa.GameMsg_S2C_WorldTour_JigsawRes> WorldTour_JigsawRes;

        public System.Action<JallaRa.GameMsg_S2C_WorldTour_JigsawOpenRes> WorldTour_JigsawOpenRes;

        public System.Action<JallaRa.GameMsg_S2C_WorldTour_JigsawLockRes> WorldTour_JigsawLockRes;

        public System.Action<JallaRa.GameMsg_S2C_WorldTour_GetJigsawDailyRes> WorldTour_GetJigsawDailyRes;

        public System.Action<JallaRa.GameMsg_S2C_WorldTour_JigsawInteractionRes> WorldTour_JigsawInteractionRes;

        public System.Action<JallaRa.GameMsg_S2C_WorldTour_JigsawExchangeRes> WorldTour_JigsawExchangeRes;

        public System.Action<JallaRa.GameMsg_S2C_WorldTour_JigsawSendRes> WorldTour_JigsawSendRes;

        public System.Action<JallaRa.GameMsg_S2C_WorldTour_GetScenePayRes> WorldTour_GetScenePayRes;

        public System.Action<JallaRa.GameMsg_S2C_WorldTour_UseTicketRes> WorldTour_UseTicketRes;

        public System.Action<JallaRa.GameMsg_S2C_WorldTour_InviteUserRes> WorldTour_InviteUserRes;

        /// <summary>
        /// The last five fields name their message types without the JallaRa prefix. They resolve
        /// because code in JallaRa.Network also sees types declared in the enclosing JallaRa
        /// namespace.
        /// </summary>
        public System.Action<GameMsg_S2C_WorldTour_NotifyInviteUser> WorldTour_NotifyInviteUser;

        public System.Action<GameMsg_S2C_WorldTour_CheckPaySceneRes> WorldTour_CheckPaySceneRes;

        public System.Action<GameMsg_S2C_WorldTour_ParachutingRes> WorldTour_ParachutingRes;

        /// <summary>
        /// Listener for the ParachutingFinish result; like every field here it stays null until
        /// outside code assigns it.
        /// </summary>
        public System.Action<GameMsg_S2C_WorldTour_ParachutingFinishRes>WorldTour_ParachutingFinishRes;
	}
}
