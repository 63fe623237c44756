/*
 * Routes the server's dance group fight replies to caller-supplied callbacks. RegMsgConstruct
 * gives the client's message map a factory for each of the five message types, so that incoming
 * data can be built into typed messages. ContainsMsgProcesser claims a whole block of message ids.
 * DispatchMsg then casts each message to its concrete type and invokes the matching callback.
 * RemoveAllHandle detaches every subscriber at once.
 */
using System;
using JallaRa;
using JallaRa.Network.Utility;
namespace JallaRa.Network;

public class DanceCompanyProgresser : IMsgProcesser
{
	/// <summary>
	/// Each callback stays null until a subscriber is attached, and a message whose callback is
	/// null is dropped without any warning.
	/// </summary>
	public Action<GameMsg_S2C_DanceGroupFight_SyncInfo> OnDanceGroupFightSyncInfo;

	public Action<GameMsg_S2C_DanceGroupFight_ApplyRes> OnDanceGroupFightApplyRes;

	public Action<GameMsg_S2C_DanceGroupFight_PersonalScoreRewardRes> OnDanceGroupFightPersonalScoreRewardRes;

	public Action<GameMsg_S2C_DanceGroupFight_GroupRankListRes> OnDanceGroupFightGroupRankListRes;

	public Action<GameMsg_S2C_DanceGroupFight_RoleRankListRes> OnDanceGroupFightRoleRankListRes;

	public void RegMsgConstruct()
	{
		// These factories have to be registered before messages of these types arrive.
		CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroupFight_SyncInfo, GameMsg_S2C_DanceGroupFight_SyncInfo.CreateMsg);
		CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroupFight_ApplyRes, GameMsg_S2C_DanceGroupFight_ApplyRes.CreateMsg);
		CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroupFight_PersonalScoreRewardRes, GameMsg_S2C_DanceGroupFight_PersonalScoreRewardRes.CreateMsg);
		CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroupFight_GroupRankListRes, GameMsg_S2C_DanceGroupFight_GroupRankListRes.CreateMsg);
		CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroupFight_RoleRankListRes, GameMsg_S2C_DanceGroupFight_RoleRankListRes.CreateMsg);
	}

	public bool ContainsMsgProcesser(ushort msgId)
	{
		// Only the high byte is compared: 0x3E05 & 0xFF00 = 0x3E00 = 15872, which matches, while
		// 0x3F05 does not.
		return (msgId & 0xFF00) == 15872;
	}

	public void DispatchMsg(GameMsgBase msg)
	{
		switch (msg.Type)
		{
		case GameMsgType.MSG_S2C_DanceGroupFight_SyncInfo:
		{
			GameMsg_S2C_DanceGroupFight_SyncInfo reply = msg as GameMsg_S2C_DanceGroupFight_SyncInfo;
			OnDanceGroupFightSyncInfo?.Invoke(reply);
			break;
		}
		case GameMsgType.MSG_S2C_DanceGroupFight_ApplyRes:
		{
			GameMsg_S2C_DanceGroupFight_ApplyRes reply = msg as GameMsg_S2C_DanceGroupFight_ApplyRes;
			OnDanceGroupFightApplyRes?.Invoke(reply);
			break;
		}
		case GameMsgType.MSG_S2C_DanceGroupFight_PersonalScoreRewardRes:
		{
			GameMsg_S2C_DanceGroupFight_PersonalScoreRewardRes reply = msg as GameMsg_S2C_DanceGroupFight_PersonalScoreRewardRes;
			OnDanceGroupFightPersonalScoreRewardRes?.Invoke(reply);
			break;
		}
		case GameMsgType.MSG_S2C_DanceGroupFight_GroupRankListRes:
		{
			GameMsg_S2C_DanceGroupFight_GroupRankListRes reply = msg as GameMsg_S2C_DanceGroupFight_GroupRankListRes;
			OnDanceGroupFightGroupRankListRes?.Invoke(reply);
			break;
		}
		case GameMsgType.MSG_S2C_DanceGroupFight_RoleRankListRes:
		{
			GameMsg_S2C_DanceGroupFight_RoleRankListRes reply = msg as GameMsg_S2C_DanceGroupFight_RoleRankListRes;
			OnDanceGroupFightRoleRankListRes?.Invoke(reply);
			break;
		}
		// Ids inside the claimed block that match none of the five cases fall through to this
		// warning.
		default:
			CSingleton<CTrace>.Singleton.warn("DanceCompanyMsgProgresser ingore msg, msg type = {0}, msg id = {1}", msg.Type, msg.MsgId);
			break;
		}
	}

	public void RemoveAllHandle()
	{
		// Setting each callback to null removes every delegate that was chained with +=, not only
		// the most recent one.
		OnDanceGroupFightSyncInfo = null;
		OnDanceGroupFightApplyRes = null;
		OnDanceGroupFightPersonalScoreRewardRes = null;
		OnDanceGroupFightGroupRankListRes = null;
		OnDanceGroupFightRoleRankListRes = null;
	}
}
