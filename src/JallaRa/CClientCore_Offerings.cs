/*
 * Wires the god-offering feature: experience, upgrades, sacrifices, rank, stage info and rewards,
 * prayers and blessings. Each request method stores its reply callback in a field of the shared
 * danceGroupMsgProcesser, the same object that holds the dance group slots, and then sends the
 * message through net. Each push method only stores a handler and sends nothing. Every slot holds
 * one callback, so a later call to the same method replaces the earlier one, even while its reply
 * is still pending.
 */
using UnityEngine;
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
    public partial class CClientCore : CSingletonBase<CClientCore>
    {
        // 添加神的经验
        public void SendMsgAddGodExp(GameMsg_C2S_God_AddExp msg,System.Action<GameMsg_S2C_God_AddExpRes> action)
        {
            // The callback is assigned before SendMessage so the slot already holds it when the
            // request leaves. Swapping these two lines would send while the previous callback is
            // still in place.
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.addGodExpRes = action;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        // 尝试升级
        public void SendMsgGodUpgrade(GameMsg_C2S_God_Upgrade msg,System.Action<GameMsg_S2C_God_UpgradeRes> action)
        {
            // The upgrade reply has its own slot, separate from addGodExpRes, so adding experience
            // and upgrading can be outstanding together.
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.godUpgradeRes = action;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        // 同步神的等级和经验
        public void PushNotifySyncGodExpAndLevel(System.Action<GameMsg_S2C_God_SyncLevel> action)
        {
            // Only stores the handler and sends nothing. A second registration overwrites the
            // first.
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.syncGodExpAndLevel = action;
        }

        /// <summary>
        /// 同步神的信息
        /// </summary>
        public void PushNotifySyncNewGod(System.Action<GameMsg_S2C_God_SyncID> action)
        {
            // New-god sync and level sync use separate slots, so each must be registered on its
            // own.
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.syncNewGodId = action;
        }

        // 请求供奉神灵信息
        public void SendMsgGetSacrificeInfo(GameMsg_C2S_God_GetSacrificeInfo msg ,System.Action<GameMsg_S2C_God_GetSacrificeInfoRes> action)
        {
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.getSacrificeInfoRes = action;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        // 同步每个神的供奉信息
        public void PushNotifySyncSacrificeInfo(System.Action<GameMsg_S2C_God_SyncSacrificeInfo> action)
        {
            // Although this is a push handler, its field is named syncSacrificeInfoRes like a
            // reply slot. Keep that name when editing the processor.
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.syncSacrificeInfoRes = action;
        }

        // 请求供奉排行榜
        public void SendMsg_GetSacrificeRank(GameMsg_C2S_God_GetSacrificeRank msg,System.Action<GameMsg_S2C_God_GetSacrificeRankRes> action)
        {
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.getSacrificeRankRes = action;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        // 购买供奉次数
        public void SendMsgGod_BuySacrificeCount(GameMsg_C2S_God_BuySacrificeCount msg,System.Action<GameMsg_S2C_God_BuySacrificeCountRes> action)
        {
            // Buying counts and sacrificing use separate slots, buySacrificeCountRes and
            // sacrificeRes, so one does not override the other.
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.buySacrificeCountRes = action;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        // 获取阶段信息
        public void SendMsg_GetStageInfo(GameMsg_C2S_God_GetStageInfo msg ,System.Action<GameMsg_S2C_God_GetStageInfoRes> action)
        {
            // The stage info reply and the stage reward push are stored in different fields.
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.getStageInfoRes = action;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        // 供奉
        public void SendMsgGod_Sacrifice(GameMsg_C2S_God_Sacrifice msg, System.Action<GameMsg_S2C_God_SacrificeRes> action)
        {
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.sacrificeRes = action;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        // 推送阶段奖励
        public void PushStageReward(System.Action<GameMsg_S2C_God_SendStageReward> action)
        {
            // A push handler stored in a field named sendStageRewardRes. Keep that name when
            // touching the processor.
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.sendStageRewardRes = action;
        }

        // 获取祈祷信息
        public void SendMsgGetPrayInfo(GameMsg_C2S_God_GetPrayInfo msg,System.Action<GameMsg_S2C_God_GetPrayInfoRes> action)
        {
            // The pray info reply and the pray reply have separate slots, getPrayInfoRes and
            // godPrayRes.
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.getPrayInfoRes = action;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        // 祈祷
        public void SendMsgGodPray(GameMsg_C2S_God_Pray msg ,System.Action<GameMsg_S2C_God_PrayRes> action)
        {
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.godPrayRes = action;
            CSingleton<CGameClient>.Singleton.net.SendMessage(msg);
        }

        // 同步对神的祝福奖励Id
        public void GodSyncBlessReward(System.Action<GameMsg_S2C_God_SyncBlessRewardID> action)
        {
            // The bless reward ID and bless point pushes have separate slots, so each needs its
            // own registration.
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.godSyncBlessReward = action;
        }
        // 同步对神的祝福值
        public void GodSyncBlessPoint(System.Action<GameMsg_S2C_God_SyncBlessPoint> action)
        {
            CSingleton<CGameClient>.Singleton.danceGroupMsgProcesser.godSyncBlessPoint = action;
        }
    }
}
