/*
 * Routes four star-sign server responses to delegates that other code assigns. RegMsgConstruct
 * pairs each response type with its CreateMsg factory in the shared msgMap. ContainsMsgProcesser
 * claims ids whose high byte is 0x2D. DispatchMsg picks the branch for msg.Type and calls that
 * branch's delegate if one is set, and logs a warning for any other type.
 */
using JallaRa;
using JallaRa.Network.Utility;
namespace JallaRa.Network
{
    public class StarSignMsgProcesser : IMsgProcesser
    {
        #region 成员
        /// <summary>
        /// Each delegate is null until other code assigns it. DispatchMsg skips a null one, so the
        /// matching message then has no effect.
        /// </summary>
        public CClientCore.PushMsgGetStarSignInfoHandle onPushMsgGetStarSignInfo;
        public CClientCore.MsgCallbackChangeStarSignHandle onChangeStarSignCallback;
        public CClientCore.MsgCallbackInjectStarSandHandle onInjectStarSandCallback;
        public CClientCore.MsgCallbackChartCallHandle onChartCallCallback;
        #endregion

        #region 接口实现
        public void RegMsgConstruct()
        {
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_StarSign_SyncInfo, GameMsg_S2C_StarSign_SyncInfo.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_StarSign_SwitchRes, GameMsg_S2C_StarSign_SwitchRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_StarSign_InjectSandRes, GameMsg_S2C_StarSign_InjectSandRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_StarSign_OpenChartRes, GameMsg_S2C_StarSign_OpenChartRes.CreateMsg);
        }

        public bool ContainsMsgProcesser(ushort msgId)
        {
            // For example, 0x2D05 & 0xFF00 gives 0x2D00 and is claimed, while 0x2E05 gives 0x2E00
            // and is not. The check covers the whole 0x2D00 to 0x2DFF range, not just the four
            // registered types.
            if ((msgId & 0xFF00) == 0x2D00)
            {
                return true;
            }
            return false;
        }

        public void DispatchMsg(GameMsgBase msg)
        {
            // Each branch casts with as, so a handler receives null rather than an exception if
            // the object's class does not match its Type.
            if (msg.Type == GameMsgType.MSG_S2C_StarSign_SyncInfo)
            {
                GameMsg_S2C_StarSign_SyncInfo rawMsg = msg as GameMsg_S2C_StarSign_SyncInfo;
                if (onPushMsgGetStarSignInfo != null)
                {
                    onPushMsgGetStarSignInfo(rawMsg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_StarSign_SwitchRes)
            {
                GameMsg_S2C_StarSign_SwitchRes rawMsg = msg as GameMsg_S2C_StarSign_SwitchRes;
                if (onChangeStarSignCallback != null)
                {
                    onChangeStarSignCallback(rawMsg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_StarSign_InjectSandRes)
            {
                GameMsg_S2C_StarSign_InjectSandRes rawMsg = msg as GameMsg_S2C_StarSign_InjectSandRes;
                if (onInjectStarSandCallback != null)
                {
                    onInjectStarSandCallback(rawMsg);
                }
            }
            else if (msg.Type == GameMsgType.MSG_S2C_StarSign_OpenChartRes)
            {
                GameMsg_S2C_StarSign_OpenChartRes rawMsg = msg as GameMsg_S2C_StarSign_OpenChartRes;
                if (onChartCallCallback != null)
                {
                    onChartCallCallback(rawMsg);
                }
            }
            else
            {
                // Types without a branch end here and are logged, not thrown, so nothing further
                // happens to them.
                CTrace.Singleton.warn("StarSignMsgProcesser ingore msg, msg type = {0}, msg id = {1}", msg.Type, msg.MsgId);
            }
        }
        #endregion
    }
}
