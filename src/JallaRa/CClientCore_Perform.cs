/*
 * Sends starlight theatre perform requests (album info, song info, album rewards, the assist list,
 * starting a song) and records the callback for each reply on the shared game client's
 * starlightTheatreMsgProcesser. Every method here follows the same order: it builds the request
 * from its arguments, hands it to CGameClient.Singleton.net, then assigns the callback to that
 * request's processor slot.
 */
using System;
using System.Collections.Generic;

namespace JallaRa
{
    public partial class CClientCore
    {   // 获取星光专辑信息
        public void SendMsg_Perform_GetAlbumInfo(short[] listID, Action<GameMsg_S2C_Perform_GetAlbumInfoRes> getAlbumInfoResHandler)
        {
            GameMsg_C2S_Perform_GetAlbumInfo msg = new GameMsg_C2S_Perform_GetAlbumInfo(listID);
            CGameClient.Singleton.net.SendMessage(msg);
            // The handler is assigned with = rather than added, so calling this again before the
            // reply arrives leaves only the newer handler in that slot.
            CGameClient.Singleton.starlightTheatreMsgProcesser.GetAlbumInfoResHandler = getAlbumInfoResHandler;
        }

        //	获取某张专辑中的歌曲信息（包括奖励信息、星光榜信息等）
        public void SendMsg_Perform_GetMusicInfo(short albumID, Action<GameMsg_S2C_Perform_GetMusicInfoRes> getMusicInfoResHandler)
        {
            GameMsg_C2S_Perform_GetMusicInfo msg = new GameMsg_C2S_Perform_GetMusicInfo(albumID);
            CGameClient.Singleton.net.SendMessage(msg);
            CGameClient.Singleton.starlightTheatreMsgProcesser.GetMusicInfoResHandler = getMusicInfoResHandler;
        }

        /// <summary>
        /// albumID and rewardIndex go into the request unchanged, with no range check on the
        /// client.
        /// </summary>
        public void SendMsg_Perform_GetAlbumReward(short albumID, byte rewardIndex, Action<GameMsg_S2C_Perform_GetAlbumRewardRes> getAlbumRewardResHandler)
        {
            GameMsg_C2S_Perform_GetAlbumReward msg = new GameMsg_C2S_Perform_GetAlbumReward(albumID, rewardIndex);
            CGameClient.Singleton.net.SendMessage(msg);
            CGameClient.Singleton.starlightTheatreMsgProcesser.GetAlbumRewardResHandler = getAlbumRewardResHandler;
        }

        public void SendMsg_Perform_GetAssisted(Action<GameMsg_S2C_Perform_GetAssistedRes> getAssistedResHandler)
        {
            GameMsg_C2S_Perform_GetAssisted msg = new GameMsg_C2S_Perform_GetAssisted();
            CGameClient.Singleton.net.SendMessage(msg);
            CGameClient.Singleton.starlightTheatreMsgProcesser.GetAssistedResHandler = getAssistedResHandler;
        }

        /// <summary>
        /// orderID and mapAssistPlayer are forwarded as given, and the map is not checked for null
        /// or emptiness before it reaches the request constructor.
        /// </summary>
        public void SendMsg_Perform_StartMusic(short albumID, byte orderID, Dictionary<uint, byte> mapAssistPlayer, Action<GameMsg_S2C_Perform_StartMusicRes> startMusicResHandler)
        {
            GameMsg_C2S_Perform_StartMusic msg = new GameMsg_C2S_Perform_StartMusic(albumID, orderID, mapAssistPlayer);
            CGameClient.Singleton.net.SendMessage(msg);
            CGameClient.Singleton.starlightTheatreMsgProcesser.StartMusicResHandler = startMusicResHandler;
        }
    }
}
