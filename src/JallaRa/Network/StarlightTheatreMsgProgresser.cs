/*
 * Routes five performance-related server responses to handler delegates. RegMsgConstruct pairs
 * each response type with its CreateMsg factory in the msgMap shared through
 * CGameClient.Singleton. ContainsMsgProcesser claims ids whose high byte is 0x1C. DispatchMsg
 * matches msg.Type, casts the message and invokes the corresponding handler when one is assigned.
 * The handlers are the only state, and a message whose handler is null is dropped without notice.
 */
using JallaRa;
using JallaRa.Network.Utility;

namespace JallaRa.Network
{
    public class StarlightTheatreMsgProgresser : IMsgProcesser
    {
        /// <summary>
        /// Public delegate fields, so = replaces any earlier subscriber and += adds one. Each stays
        /// null until assigned elsewhere.
        /// </summary>
        public System.Action<GameMsg_S2C_Perform_GetAlbumInfoRes> GetAlbumInfoResHandler;  //获取专辑信息
        public System.Action<GameMsg_S2C_Perform_GetMusicInfoRes> GetMusicInfoResHandler;  //获取乐曲信息
        public System.Action<GameMsg_S2C_Perform_GetAlbumRewardRes> GetAlbumRewardResHandler;  //获取专辑奖励
        public System.Action<GameMsg_S2C_Perform_GetAssistedRes> GetAssistedResHandler;          //获取名望信物
        public System.Action<GameMsg_S2C_Perform_StartMusicRes> StartMusicResHandler;            //开始演奏

        /// <summary>
        /// Registers one factory per type handled in DispatchMsg. A new response type needs both an
        /// entry here and a branch there; without the branch it falls through to the warning.
        /// </summary>
        public void RegMsgConstruct()
        {
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Perform_GetAlbumInfoRes, GameMsg_S2C_Perform_GetAlbumInfoRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Perform_GetMusicInfoRes, GameMsg_S2C_Perform_GetMusicInfoRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Perform_GetAlbumRewardRes, GameMsg_S2C_Perform_GetAlbumRewardRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Perform_GetAssistedRes, GameMsg_S2C_Perform_GetAssistedRes.CreateMsg);
            CGameClient.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_Perform_StartMusicRes, GameMsg_S2C_Perform_StartMusicRes.CreateMsg);
        }

        public bool ContainsMsgProcesser(ushort msgId)
        {
            // For example, 0x1C03 & 0xFF00 gives 0x1C00 and returns true, while 0x1D03 gives
            // 0x1D00 and returns false. Any id from 0x1C00 to 0x1CFF is claimed, whatever its
            // type.
            if ((msgId & 0xFF00) == 0x1C00)
            {
                return true;
            }
            return false;
        }

        public void DispatchMsg(GameMsgBase msg) 
        {
            // The if-else chain runs at most one branch. The as cast yields null instead of
            // throwing if the object's class does not match msg.Type, and that null is passed to
            // the handler.
            if (msg.Type == GameMsgType.MSG_S2C_Perform_GetAlbumInfoRes)
            {
                GameMsg_S2C_Perform_GetAlbumInfoRes rawMsg = msg as GameMsg_S2C_Perform_GetAlbumInfoRes;
                if (GetAlbumInfoResHandler != null)
                {
                    GetAlbumInfoResHandler(rawMsg);
                }
            }
             else if (msg.Type == GameMsgType.MSG_S2C_Perform_GetMusicInfoRes)
            {
                GameMsg_S2C_Perform_GetMusicInfoRes rawMsg = msg as GameMsg_S2C_Perform_GetMusicInfoRes;
                if (GetMusicInfoResHandler != null)
                {
                    GetMusicInfoResHandler(rawMsg);
                }
            }
             else if (msg.Type == GameMsgType.MSG_S2C_Perform_GetAlbumRewardRes)
            {
                GameMsg_S2C_Perform_GetAlbumRewardRes rawMsg = msg as GameMsg_S2C_Perform_GetAlbumRewardRes;
                if (GetAlbumRewardResHandler != null)
                {
                    GetAlbumRewardResHandler(rawMsg);
                }
            }
             else if (msg.Type == GameMsgType.MSG_S2C_Perform_GetAssistedRes)
            {
                GameMsg_S2C_Perform_GetAssistedRes rawMsg = msg as GameMsg_S2C_Perform_GetAssistedRes;
                if (GetAssistedResHandler != null)
                {
                    GetAssistedResHandler(rawMsg);
                }
            }
             else if (msg.Type == GameMsgType.MSG_S2C_Perform_StartMusicRes)
            {
                GameMsg_S2C_Perform_StartMusicRes rawMsg = msg as GameMsg_S2C_Perform_StartMusicRes;
                if (StartMusicResHandler != null)
                {
                    StartMusicResHandler(rawMsg);
                }
             }
            else {
                // Any type without a branch lands here. It is only logged with its type and id,
                // and no handler is called.
                CTrace.Singleton.warn("StarlightTheatreMsgProgresser ingore msg, msg type = {0}, msg id = {1}", msg.Type, msg.MsgId);
            }
        }
    }
}
