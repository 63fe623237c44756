/*
 * Forwards account-range messages, ids whose high byte is 0x01, to callbacks set from outside.
 * RegMsgConstruct registers a CreateMsg factory per account message type in the msgMap on the
 * CGameClient singleton. DispatchMsg matches msg.Type against each registered type and calls the
 * corresponding field. The first three callbacks use delegate types declared on CClientCore, and
 * the last three are typed Action fields. Every branch casts msg with as before the call.
 */
using JallaRa.Network.Utility;
using System;

namespace JallaRa.Network
{
    public class LoginMsgProcesser : IMsgProcesser
    {
		public CClientCore.MsgCallbackAccountS2CLoginResult loginResultCallback;
        public CClientCore.MsgCallbackAccountS2CCreateAccountReslut createAccountResultCallback;
        /// <summary>
        /// Invoked when the server pushes a heartbeat request. This class only forwards the request
        /// and sends nothing back itself, so any reply has to come from the assigned callback.
        /// </summary>
        public CClientCore.PushMsgLoginHeartBeatRequest pushMsgHeartBeatRequest;
		public Action<GameMsg_Account_S2C_GetGameServersInfoRes> OnGetServersInfoRet;
		public Action<GameMsg_S2C_CheckChargeRes> OnCheckChargeRes;
		public Action<GameMsg_S2C_DeleteAccountRes> OnDeleteAccountRes;
		public void RegMsgConstruct()
        {
            //注册消息对应的发送类
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_ACCOUNT_LoginResult, GameMsg_S2C_LoginResult.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_ACCOUNT_CreateAccountResult, GameMsg_S2C_CreateAccountResult.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_ACCOUNT_HeartBeatRequest, GameMsg_HeartBeatRequest.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_Account_S2C_GetGameServersInfoRes, GameMsg_Account_S2C_GetGameServersInfoRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_ACCOUNT_S2C_CheckChargeRes, GameMsg_S2C_CheckChargeRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_Account_S2C_DeleteAccountRes, GameMsg_S2C_DeleteAccountRes.CreateMsg);

		}

        public bool ContainsMsgProcesser(ushort msgId)
        {
            // For example, 0x0103 & 0xFF00 is 0x0100, so that id is claimed. 0x0003 gives 0 and
            // falls in the connect range instead.
            if ((msgId & 0xFF00) == 0x0100)
            {
                return true;
            }

            return false;
        }

        public void DispatchMsg(GameMsgBase msg)
        {
            if (msg.Type == GameMsgType.MSG_ACCOUNT_LoginResult)
            {
                // as gives null instead of throwing if msg is not this class, and the callback
                // then receives that null. The same holds for every cast in the branches below.
                GameMsg_S2C_LoginResult loginResult = msg as GameMsg_S2C_LoginResult;
                if (loginResultCallback != null)
                {
                    loginResultCallback(loginResult);
                }
            }
            else if (msg.Type == GameMsgType.MSG_ACCOUNT_CreateAccountResult)
            {
                GameMsg_S2C_CreateAccountResult creatAccountResult = msg as GameMsg_S2C_CreateAccountResult;
                if (createAccountResultCallback != null)
                {
                    createAccountResultCallback(creatAccountResult);
                }
            }
            else if (msg.Type == GameMsgType.MSG_ACCOUNT_HeartBeatRequest)
            {
                GameMsg_HeartBeatRequest heartBeatMsg = msg as GameMsg_HeartBeatRequest;
                if (pushMsgHeartBeatRequest != null)
                {
                    pushMsgHeartBeatRequest(heartBeatMsg);
                }
            }
			else if (msg.Type == GameMsgType.MSG_Account_S2C_GetGameServersInfoRes)
			{
				if (OnGetServersInfoRet != null)
				{
					OnGetServersInfoRet(msg as GameMsg_Account_S2C_GetGameServersInfoRes);
				}
			}
			else if (msg.Type == GameMsgType.MSG_ACCOUNT_S2C_CheckChargeRes)
			{
				if (OnCheckChargeRes != null)
				{
					OnCheckChargeRes(msg as GameMsg_S2C_CheckChargeRes);
				}
			}
			else if(msg.Type == GameMsgType.MSG_Account_S2C_DeleteAccountRes)
			{
				if(OnDeleteAccountRes != null)
				{
					OnDeleteAccountRes(msg as GameMsg_S2C_DeleteAccountRes);
				}
			}
			else
            {
                // Unmatched account types are only logged, with their type and numeric id. A
                // matched type whose callback is unset is dropped without any log.
                CSingleton<CTrace>.Singleton.warn("LoginMsgProcesser ingore msg, msg type = {0}, msg id = {1}", msg.Type, msg.MsgId);
            }
        }
    }
}
