/*
 * Request and handler-registration helpers for a lucky roulette, an ad gift and item welfare,
 * working the same way as the other CClientCore activity helpers. Messages go out through
 * CGameClient.Singleton.net.SendMessage, and each callback is stored in its own slot on
 * activityMsgProcesser, replacing the one stored before. Handlers here are stored before the
 * message is sent, and methods named Reg or OnPush only register a handler.
 */
using System;
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public partial class CClientCore
    {
        #region 转盘抽奖
        public void SendMsg_GetLuckyRouletteInfo(GameMsg_C2S_GetLuckyRouletteInfo msg, System.Action<GameMsg_S2C_GetLuckyRouletteInfoRes> handle)
        {
            CGameClient.Singleton.activityMsgProcesser.OnSendMsg_GetLuckyRouletteInfoRes = handle;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        public void SendMsg_GetRouletteCountReward(GameMsg_C2S_GetRouletteCountReward msg, System.Action<GameMsg_S2C_GetRouletteCountRewardRes> handle)
        {
            CGameClient.Singleton.activityMsgProcesser.OnSendMsg_GetRouletteCountRewardRes = handle;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        /// <summary>
        /// Despite the name, this only registers a handler for roulette result reward messages and
        /// sends nothing.
        /// </summary>
        public void RegMsg_GetRouletteCountReward(System.Action<GameMsg_S2C_GetRouletteResultReward> handle)
        {
            CGameClient.Singleton.activityMsgProcesser.OnSendMsg_GetRouletteResultReward = handle;
        }
        #endregion
        #region 广告礼包
        /// <summary>
        /// Stores the handler for synced ad-gift info; it sends nothing.
        /// </summary>
        public void OnPushMsg_GetADGiftInfo(System.Action<GameMsg_S2C_SyncADGiftInfo> handle)
        {
            CGameClient.Singleton.activityMsgProcesser.OnSendMsg_GetADGiftInfo = handle;
        }

        public void SendMsg_GetADGiftReward(GameMsg_C2S_GetADGiftReward msg, System.Action<GameMsg_S2C_GetADGiftRewardRes> handle)
        {
            CGameClient.Singleton.activityMsgProcesser.OnSendMsg_GetADGiftReward = handle;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        #endregion

        /// <summary>
        /// 物品福利
        /// </summary>
        public void SendMsg_ItemWelfareInfo(Action<GameMsg_S2C_ItemWelfareInfoRes> onReturn)
        {
            // The welfare info request takes no arguments; the handler slot is filled before the
            // send.
            GameMsg_C2S_ItemWelfareInfo msg = new GameMsg_C2S_ItemWelfareInfo();
            CGameClient.Singleton.activityMsgProcesser.ItemWelfareInfoRes = onReturn;
            CGameClient.Singleton.net.SendMessage(msg);
        }

        public void SendMsg_GetItemWelfareReward(uint id,Action<GameMsg_S2C_GetItemWelfareRewardRes> onReturn)
        {
            // id goes into the message unchanged as a uint.
            GameMsg_C2S_GetItemWelfareReward msg = new GameMsg_C2S_GetItemWelfareReward(id);
            CGameClient.Singleton.activityMsgProcesser.GetItemWelfareRewardRes = onReturn;
            CGameClient.Singleton.net.SendMessage(msg);
        }
    }
}
