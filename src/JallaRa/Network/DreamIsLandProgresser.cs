/*
 * Routes Dream Island server-to-client messages to callbacks that other client code subscribes to.
 * RegMsgConstruct puts a CreateMsg factory for each handled message type into the msgMap of the
 * shared CGameClient singleton. ContainsMsgProcesser claims a message id when its high byte is
 * 0x3C. DispatchMsg then switches on the message's Type, casts it to the matching concrete class
 * and invokes the public Action field for that type. RemoveAllHandle sets every one of those
 * fields back to null. For each type, the factory registered here and the class cast to in
 * DispatchMsg must agree, because that cast is what gives a handler its typed message.
 */
using System;
using UnityEngine;
using JallaRa.Network.Utility;

namespace JallaRa.Network
{
	/// <summary>
	/// 与梦幻岛相关的协议解析
	/// </summary>
	public class DreamIsLandProgresser : IMsgProcesser
	{
		/// <summary>
		/// 协议注册
		/// </summary>
		#region 协议注册

		public void RegMsgConstruct()
		{
			// Each call pairs a GameMsgType key with the static CreateMsg factory of the class
			// that DispatchMsg casts to for the same key. Adding a message therefore takes four
			// edits that must stay in step: a line here, a case in DispatchMsg, an Action field,
			// and a null reset in RemoveAllHandle.
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_GetIdleInviteListRes, GameMsg_S2C_DreamIsland_GetIdleInviteListRes.CreateMsg);
			// The map belongs to the CGameClient singleton, not to this instance. These
			// registrations therefore stay in place after RemoveAllHandle, which clears only the
			// callback fields of this object.
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_InvitePlayerRes, GameMsg_S2C_DreamIsland_InvitePlayerRes.CreateMsg);
			// Every type registered in this method has a matching case in DispatchMsg, so none of
			// these messages reaches the warning in the default branch.
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_ChangeStateRes, GameMsg_S2C_DreamIsland_ChangeStateRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_PerformMusicRes, GameMsg_S2C_DreamIsland_PerformMusicRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_RoomInviteRes, GameMsg_S2C_DreamIsland_RoomInviteRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_RespondInviteRes, GameMsg_S2C_DreamIsland_RespondInviteRes.CreateMsg);
			// Notify* types are registered exactly like the *Res types. DispatchMsg treats both
			// the same way, with one case and one Action field each.
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_NotifyRoomInvite, GameMsg_S2C_DreamIsland_NotifyRoomInvite.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_NotifyInvited, GameMsg_S2C_DreamIsland_NotifyInvited.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_NotifyRespondInvited, GameMsg_S2C_DreamIsland_NotifyRespondInvited.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_SayHelloRes, GameMsg_S2C_DreamIsland_SayHelloRes.CreateMsg);
			// The room-player broadcast is registered here and dispatched to
			// OnDreamIslandNotifyRoomPlayerInfo. Other code reacts to room joins and leaves only
			// through that field.
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_NotifyRoomPlayerInfo, GameMsg_S2C_DreamIsland_NotifyRoomPlayerInfo.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_NotifySayHello, GameMsg_S2C_DreamIsland_NotifySayHello.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_NotifyPullHands, GameMsg_S2C_DreamIsland_NotifyPullHands.CreateMsg);
			// This ends the first group, whose fourteen handler fields are also the first fourteen
			// reset in RemoveAllHandle and declared first in the event region.
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_NotifyStateChange, GameMsg_S2C_DreamIsland_NotifyStateChange.CreateMsg);
			//协议
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2S_DreamIsland_CancelPullHandsRes, GameMsg_S2C_DreamIsland_CancelPullHandsRes.CreateMsg);
			// The cancel-pull-hands registration just above is keyed by an MSG_S2S_ value, and
			// DispatchMsg's case uses that same key. For the reply to be dispatched here, its
			// numeric id must also have the 0x3C high byte that ContainsMsgProcesser tests.
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_BiteInfo, GameMsg_S2C_DreamIsland_BiteInfo.CreateMsg);
			// In the Bite group that follows, the rotate reply is keyed by
			// MSG_S2C_DreamIsland_BiterRotateRes but built by
			// GameMsg_S2C_DreamIsland_BiteRotateRes. DispatchMsg uses the same key spelling, so a
			// rename must change both places.
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_BiteStartRes, GameMsg_S2C_DreamIsland_BiteStartRes.CreateMsg);
			//协议【开始本子游戏玩家开始转动啃羊骨头的时间反馈协议】
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_BiterRotateRes, GameMsg_S2C_DreamIsland_BiteRotateRes.CreateMsg);
			//协议【本子游戏中玩家选择骨头】
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_BiteSelectRes, GameMsg_S2C_DreamIsland_BiteSelectRes.CreateMsg);
			//协议【开始本子游戏玩家开始玩家的骨头游戏开始的反馈协议】
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_BiteEnsureRes, GameMsg_S2C_DreamIsland_BiteEnsureRes.CreateMsg);
			//协议【结束啃羊骨头】
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_BiteFinish, GameMsg_S2C_DreamIsland_BiteFinish.CreateMsg);

			//协议【邀请接头】
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_LinkInviteRes, GameMsg_S2C_DreamIsland_LinkInviteRes.CreateMsg);
			//协议【开始接头】
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_LinkStartRes, GameMsg_S2C_DreamIsland_LinkStartRes.CreateMsg);
			//协议【开门】
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_LinkOpenRes, GameMsg_S2C_DreamIsland_LinkOpenRes.CreateMsg);
			//协议【提示信息】
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_LinkTipRes, GameMsg_S2C_DreamIsland_LinkTipRes.CreateMsg);
			//协议【对话成功】
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_LinkFinishRes, GameMsg_S2C_DreamIsland_LinkFinishRes.CreateMsg);
			//离开比耶协议
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_LinkExitRes, GameMsg_S2C_DreamIsland_LinkExitRes.CreateMsg);
			//协议【玩家切换跪拜状态】
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_SwitchKowtowStateRes, GameMsg_S2C_DreamIsland_SwitchKowtowStateRes.CreateMsg);
			//协议【广播玩家跪拜状态切换】
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_NotifySwitchKowtowState, GameMsg_S2C_DreamIsland_NotifySwitchKowtowState.CreateMsg);
			//协议【广播演奏谱子】
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_NotifyPerformMusic, GameMsg_S2C_DreamIsland_NotifyPerformMusic.CreateMsg);
			//开始抛绣球
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_FireWorkStartRes, GameMSG_S2C_DreamIsland_FireWorkStartRes.CreateMsg);
			//放炮匹配确认
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_FireWork_MatchRes, GameMsg_S2C_DreamIsland_FireWork_MatchRes.CreateMsg);
			//更新乞讨倍数信息
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_NotifyBegReward, GameMsg_S2C_DreamIsland_NotifyBegReward.CreateMsg);
			//广播其他玩家乞讨信息
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_NotifyBegToAll, GameMsg_S2C_DreamIsland_NotifyBegToAll.CreateMsg);
			//乞讨结果反馈
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_BegRewardRes, GameMsg_S2C_DreamIsland_BegRewardRes.CreateMsg);
			//修改互动玩法角度结果反馈
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_ChangeInteractionAngleRes, GameMsg_S2C_DreamIsland_ChangeInteractionAngleRes.CreateMsg);
			//修改互动角度通知广播
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_NotifyInteractionAngleChange, GameMsg_S2C_DreamIsland_NotifyInteractionAngleChange.CreateMsg);
			//通知焰火绽放队伍
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_NotifyFireWorkTeam, GameMsg_S2C_DreamIsland_NotifyFireWorkTeam.CreateMsg);
			//获取梦幻岛玩法排行榜/焰火排行榜 反馈
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_RankRes, GameMsg_S2C_DreamIsland_RankRes.CreateMsg);
			// The pre-rank reply is registered apart from the rank reply above and has its own
			// handler, OnDreamIslandPreRankRes. A subscriber to OnDreamIslandRankRes does not
			// receive it.
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_PreRankRes, GameMsg_S2C_DreamIsland_PreRankRes.CreateMsg);
			// The drink reply and the drink broadcast that follows go to two separate fields,
			// OnDreamIslandDrinkRes and OnDreamIslandNotifyDrink. Code that needs both the local
			// result and other players' drinks must subscribe to each.
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_DrinkRes, GameMsg_S2C_DreamIsland_DrinkRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_NotifyDrink, GameMsg_S2C_DreamIsland_NotifyDrink.CreateMsg);
			// The unlock-chat reply is dispatched to OnDreamIslandUnlockChatRes. Like the rest of
			// this block, it was given no comment of its own in the original list.
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_UnlockChatRes, GameMsg_S2C_DreamIsland_UnlockChatRes.CreateMsg);
			//获取趣味玩法推荐状态
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_GetGuessBetInfoRes, GameMsg_S2C_DreamIsland_GetGuessBetInfoRes.CreateMsg);
			// The guess replies registered here reach handler fields whose names differ from the
			// message names. GuessGambleRes goes to OnDreamIsLandGetGuessGambleRes, and
			// GetGuessRecordRes goes to OnDreamIsLandGetGuessGambleRecordRes.
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_GuessGambleRes, GameMsg_S2C_DreamIsland_GuessGambleRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_GetGuessRecordRes, GameMsg_S2C_DreamIsland_GetGuessRecordRes.CreateMsg);
			// SyncGuessResult is dispatched to OnDreamIsLandSyncGuessResults, with a plural
			// ending. GuessBetRankRes, on the next line, is dispatched to
			// OnDreamIsLandSyncGuessBetRankRes.
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_SyncGuessResult, GameMsg_S2C_DreamIsland_SyncGuessResult.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_GuessBetRankRes, GameMsg_S2C_DreamIsland_GuessBetRankRes.CreateMsg);
			// The three clap registrations end in OnDreamIsLandClapToFriendRes,
			// OnDreamIsLandClapChoiceRes and OnDreamIsLandNotifyClap. The middle one drops the
			// Change prefix of its message type.
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_ClapToFriendRes, GameMsg_S2C_DreamIsland_ClapToFriendRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_ChangeClapChoiceRes, GameMsg_S2C_DreamIsland_ChangeClapChoiceRes.CreateMsg);
			// The clap broadcast is registered next to the clap replies. In DispatchMsg it has its
			// own case, separate from the reply cases.
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_NotifyClap, GameMsg_S2C_DreamIsland_NotifyClap.CreateMsg);
			//增加梦幻岛经验
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_NotifyAddExp, GameMsg_S2C_DreamIsland_NotifyAddExp.CreateMsg);
			//获取礼物包信息
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_GetGiftInfoRes, GameMsg_S2C_DreamIsland_GetGiftInfoRes.CreateMsg);
			//领取礼物
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_PickGiftRes, GameMsg_S2C_DreamIsland_PickGiftRes.CreateMsg);
			//广播礼物信息
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DreamIsland_NotifyGiftInfo, GameMsg_S2C_DreamIsland_NotifyGiftInfo.CreateMsg);
		}
		#endregion

		/// <summary>
		/// 协议解析
		/// </summary>
		#region 协议解析

		public bool ContainsMsgProcesser(ushort msgId)
		{
			// The mask keeps only the high byte of the 16-bit id. For example, 0x3C05 & 0xFF00 =
			// 0x3C00, so the id is claimed. Every id from 0x3C00 through 0x3CFF passes this test,
			// even one that DispatchMsg has no case for.
			if ((msgId & 0xFF00) == 0x3C00)
			{
				// Returning true here means DispatchMsg will receive the message, whether or not a
				// case exists for its Type.
				return true;
			}

			// Any other high byte is refused. For example, 0x3D01 & 0xFF00 = 0x3D00, which is not
			// 0x3C00, so this processor is not offered that message.
			return false;
		}

		/// <summary>
		/// The only work done per message is to pick one case by Type, cast, and invoke one Action
		/// field. No state is kept between calls, and nothing is returned to the caller.
		/// </summary>
		public void DispatchMsg(GameMsgBase msg)
		{
			// The switch reads msg.Type, so msg must not be null, because reading a member through
			// a null reference throws. The switch uses Type rather than MsgId; MsgId appears only
			// in the default warning.
			switch (msg.Type)
			{
				case GameMsgType.MSG_S2C_DreamIsland_GetIdleInviteListRes: //邀请列表返回
					{
						// An as-cast yields null instead of throwing when the object is of another
						// class. If the factory registered for this type built a different class,
						// the handler would be called with null rather than failing here.
						GameMsg_S2C_DreamIsland_GetIdleInviteListRes tempMsg = msg as GameMsg_S2C_DreamIsland_GetIdleInviteListRes;
						// The null-conditional Invoke does nothing when no one has subscribed, so
						// the message is dropped without the warning that the default branch logs.
						// With several subscribers, they run in the order they were added. An
						// exception in one stops the later ones and leaves DispatchMsg.
						OnDreamIslandGetIdleInviteListRes?.Invoke(tempMsg);
					}
					break;
				case GameMsgType.MSG_S2C_DreamIsland_InvitePlayerRes: //邀请响应结果
					{
						GameMsg_S2C_DreamIsland_InvitePlayerRes tempMsg = msg as GameMsg_S2C_DreamIsland_InvitePlayerRes;
						// Same pattern: the InvitePlayerRes class is cast and its own field is
						// invoked. Replacing that field with = instead of += silently removes
						// earlier listeners.
						OnDreamIslandInvitePlayerRes?.Invoke(tempMsg);
					}
					break;
				case GameMsgType.MSG_S2C_DreamIsland_ChangeStateRes: //房间状态切换返回(LobbyPlayerControlModel)
					{
						GameMsg_S2C_DreamIsland_ChangeStateRes tempMsg = msg as GameMsg_S2C_DreamIsland_ChangeStateRes;
						// The state-change reply and the state-change broadcast near the end of
						// this group go to different fields. A listener on one does not see the
						// other.
						OnDreamIslandChangeStateRes?.Invoke(tempMsg);
					}
					break;
				case GameMsgType.MSG_S2C_DreamIsland_PerformMusicRes: //玩家结束演奏乐器返回(LobbyPlayerControlModel)
					{
						GameMsg_S2C_DreamIsland_PerformMusicRes tempMsg = msg as GameMsg_S2C_DreamIsland_PerformMusicRes;
						OnDreamIslandPerformMusicRes?.Invoke(tempMsg);
					}
					break;
				case GameMsgType.MSG_S2C_DreamIsland_RoomInviteRes: //王国内邀请玩家响应
					{
						GameMsg_S2C_DreamIsland_RoomInviteRes tempMsg = msg as GameMsg_S2C_DreamIsland_RoomInviteRes;
						// The room invite reply reaches only OnDreamIslandRoomInviteRes. The
						// related broadcasts below each have their own field.
						OnDreamIslandRoomInviteRes?.Invoke(tempMsg);
					}
					break;
				case GameMsgType.MSG_S2C_DreamIsland_RespondInviteRes: //王国内回复邀请响应
					{
						GameMsg_S2C_DreamIsland_RespondInviteRes tempMsg = msg as GameMsg_S2C_DreamIsland_RespondInviteRes;
						OnDreamIslandRespondInviteRes?.Invoke(tempMsg);
					}
					break;
				case GameMsgType.MSG_S2C_DreamIsland_NotifyRoomInvite: //被邀请方广播面板
					{
						GameMsg_S2C_DreamIsland_NotifyRoomInvite tempMsg = msg as GameMsg_S2C_DreamIsland_NotifyRoomInvite;
						// The invite broadcast for the invited side is distinct from
						// NotifyInvited, which follows. Each reaches only its own field.
						OnDreamIslandNotifyRoomInvite?.Invoke(tempMsg);
					}
					break;
				case GameMsgType.MSG_S2C_DreamIsland_NotifyInvited: //同王国玩家响应邀请广播面板
					{
						GameMsg_S2C_DreamIsland_NotifyInvited tempMsg = msg as GameMsg_S2C_DreamIsland_NotifyInvited;
						OnDreamIslandNotifyInvited?.Invoke(tempMsg);
					}
					break;
				case GameMsgType.MSG_S2C_DreamIsland_NotifyRespondInvited: //广播回复邀请状态(PartyInviteModel)
					{
						GameMsg_S2C_DreamIsland_NotifyRespondInvited tempMsg = msg as GameMsg_S2C_DreamIsland_NotifyRespondInvited;
						// Replies to invites are broadcast through this field.
						OnDreamIslandNotifyRespondInvited?.Invoke(tempMsg);
					}
					break;
				case GameMsgType.MSG_S2C_DreamIsland_SayHelloRes: //向其他玩家打招呼返回(LobbyPlayerControlModel)
					{
						GameMsg_S2C_DreamIsland_SayHelloRes tempMsg = msg as GameMsg_S2C_DreamIsland_SayHelloRes;
						// The hello reply here and the hello broadcast two cases below are handled
						// separately. Subscribing to one does not deliver the other.
						OnDreamIslandSayHelloRes?.Invoke(tempMsg);
					}
					break;
				case GameMsgType.MSG_S2C_DreamIsland_NotifyRoomPlayerInfo: //广播玩家加入房间或者离开
					{
						GameMsg_S2C_DreamIsland_NotifyRoomPlayerInfo tempMsg = msg as GameMsg_S2C_DreamIsland_NotifyRoomPlayerInfo;
						// Room join and leave broadcasts arrive only through this field. If
						// nothing is subscribed, they are dropped quietly.
						OnDreamIslandNotifyRoomPlayerInfo?.Invoke(tempMsg);
					}
					break;
				case GameMsgType.MSG_S2C_DreamIsland_NotifySayHello: //广播玩家打招呼(LobbyPlayerControlModel)
					{
						GameMsg_S2C_DreamIsland_NotifySayHello tempMsg = msg as GameMsg_S2C_DreamIsland_NotifySayHello;
						OnDreamIslandNotifySayHello?.Invoke(tempMsg);
					}
					break;
				case GameMsgType.MSG_S2C_DreamIsland_NotifyPullHands: //玩家拉手广播(LobbyPlayerControlModel)
					{
						GameMsg_S2C_DreamIsland_NotifyPullHands tempMsg = msg as GameMsg_S2C_DreamIsland_NotifyPullHands;
						// The pull-hands broadcast is dispatched here, while the cancel reply is
						// dispatched in the case just after this group. Listeners that track
						// pulled hands need both fields.
						OnDreamIslandNotifyPullHands?.Invoke(tempMsg);
					}
					break;
				case GameMsgType.MSG_S2C_DreamIsland_NotifyStateChange: //广播玩家房间状态改变
					{
						GameMsg_S2C_DreamIsland_NotifyStateChange tempMsg = msg as GameMsg_S2C_DreamIsland_NotifyStateChange;
						OnDreamIslandNotifyStateChange?.Invoke(tempMsg);
					}
					break;
				//接口
				case GameMsgType.MSG_S2S_DreamIsland_CancelPullHandsRes://发送取消拉手协议
					{
						GameMsg_S2C_DreamIsland_CancelPullHandsRes tempMsg = msg as GameMsg_S2C_DreamIsland_CancelPullHandsRes;
						// This case is selected by the MSG_S2S_ key, matching the key used at
						// registration. The message class is still the S2C class
						// GameMsg_S2C_DreamIsland_CancelPullHandsRes.
						OnDreamIslandCancelPullHandsRes?.Invoke(tempMsg);
					}
					break;
				case GameMsgType.MSG_S2C_DreamIsland_SwitchKowtowStateRes://玩家切换跪拜状态
					{
						GameMsg_S2C_DreamIsland_SwitchKowtowStateRes tempMsg = msg as GameMsg_S2C_DreamIsland_SwitchKowtowStateRes;
						// The kowtow reply and the kowtow broadcast below go to two fields. Only
						// the broadcast field covers changes made by other players.
						OnDreamIslandSwitchKowtowStateRes?.Invoke(tempMsg);
					}
					break;
				case GameMsgType.MSG_S2C_DreamIsland_NotifySwitchKowtowState://广播玩家跪拜状态切换
					{
						GameMsg_S2C_DreamIsland_NotifySwitchKowtowState tempMsg = msg as GameMsg_S2C_DreamIsland_NotifySwitchKowtowState;
						OnDreamIslandNotifySwitchKowtowState?.Invoke(tempMsg);
					}
					break;
				case GameMsgType.MSG_S2C_DreamIsland_NotifyPerformMusic://广播玩家是否演奏乐谱
					{
						GameMsg_S2C_DreamIsland_NotifyPerformMusic tempMsg = msg as GameMsg_S2C_DreamIsland_NotifyPerformMusic;
						// The broadcast of music performance is separate from the PerformMusicRes
						// reply handled earlier.
						OnDreamIslandNotifyPerformMusic?.Invoke(tempMsg);
					}
					break;
				//本地游戏
				case GameMsgType.MSG_S2C_DreamIsland_BiteInfo://协议【玩家自己转动啃羊骨头】
					{
						GameMsg_S2C_DreamIsland_BiteInfo tempMsg = msg as GameMsg_S2C_DreamIsland_BiteInfo;
						// BiteInfo is the first of six Bite cases. Each has its own field, and
						// nothing in this switch enforces an order between them.
						OnDreamIslandBiteInfo?.Invoke(tempMsg);
					}
					break;
				case GameMsgType.MSG_S2C_DreamIsland_BiteStartRes://协议【开始本子游戏玩家开始转动啃羊骨头的时间反馈协议】
					{
						GameMsg_S2C_DreamIsland_BiteStartRes tempMsg = msg as GameMsg_S2C_DreamIsland_BiteStartRes;
						OnDreamIslandBiteStartRes?.Invoke(tempMsg);
					}
					break;
				case GameMsgType.MSG_S2C_DreamIsland_BiterRotateRes://协议【开始本子游戏玩家开始转动啃羊骨头的时间反馈协议】玩家进入蛋仔转动啃羊骨头游戏的回调
					{
						GameMsg_S2C_DreamIsland_BiteRotateRes tempMsg = msg as GameMsg_S2C_DreamIsland_BiteRotateRes;
						// This case matches the BiterRotateRes key but casts to the BiteRotateRes
						// class. That is the pairing set up by the registration.
						OnDreamIslandBiteRotateRes?.Invoke(tempMsg);
					}
					break;
				case GameMsgType.MSG_S2C_DreamIsland_BiteSelectRes://协议【本子游戏中玩家选择骨头】
					{
						GameMsg_S2C_DreamIsland_BiteSelectRes tempMsg = msg as GameMsg_S2C_DreamIsland_BiteSelectRes;
						OnDreamIslandBiteSelectRes?.Invoke(tempMsg);
					}
					break;
				case GameMsgType.MSG_S2C_DreamIsland_BiteEnsureRes://协议【发送结果和选择】截止时间到根据发送结果和现实选择计算抽取玩家选择的骨头
					{
						GameMsg_S2C_DreamIsland_BiteEnsureRes tempMsg = msg as GameMsg_S2C_DreamIsland_BiteEnsureRes;
						// The ensure reply reaches OnDreamIslandBiteEnsureRes only. The finish
						// message in the next case uses a separate field.
						OnDreamIslandBiteEnsureRes?.Invoke(tempMsg);
					}
					break;
				case GameMsgType.MSG_S2C_DreamIsland_BiteFinish://协议【结束啃羊骨头】
					{
						GameMsg_S2C_DreamIsland_BiteFinish tempMsg = msg as GameMsg_S2C_DreamIsland_BiteFinish;
						// The finish message goes through this field. RemoveAllHandle resets the
						// field like all the others.
						OnDreamIslandBiteFinish?.Invoke(tempMsg);
					}
					break;
				case GameMsgType.MSG_S2C_DreamIsland_LinkInviteRes://协议【服务器给查看发起者的聊天内容】
					{
						GameMsg_S2C_DreamIsland_LinkInviteRes tempMsg = msg as GameMsg_S2C_DreamIsland_LinkInviteRes;
						// The Link cases, from invite through exit, each dispatch to a field of
						// the same suffix. Renaming a message class means changing its cast here
						// and its field type.
						OnDreamIslandLinkInviteRes?.Invoke(tempMsg);
					}
					break;
				case GameMsgType.MSG_S2C_DreamIsland_LinkStartRes://协议【服务器广播开始接头的时间】
					{
						GameMsg_S2C_DreamIsland_LinkStartRes tempMsg = msg as GameMsg_S2C_DreamIsland_LinkStartRes;
						OnDreamIslandLinkStartRes?.Invoke(tempMsg);
					}
					break;
				case GameMsgType.MSG_S2C_DreamIsland_LinkOpenRes://协议【开门】
					{
						GameMsg_S2C_DreamIsland_LinkOpenRes tempMsg = msg as GameMsg_S2C_DreamIsland_LinkOpenRes;
						// The open reply is dispatched to OnDreamIslandLinkOpenRes.
						OnDreamIslandLinkOpenRes?.Invoke(tempMsg);
					}
					break;
				case GameMsgType.MSG_S2C_DreamIsland_LinkTipRes://协议【服务器广播给双方提示信息】
					{
						GameMsg_S2C_DreamIsland_LinkTipRes tempMsg = msg as GameMsg_S2C_DreamIsland_LinkTipRes;
						OnDreamIslandLinkTipRes?.Invoke(tempMsg);
					}
					break;
				case GameMsgType.MSG_S2C_DreamIsland_LinkFinishRes://协议【服务器广播对话结果】
					{
						GameMsg_S2C_DreamIsland_LinkFinishRes tempMsg = msg as GameMsg_S2C_DreamIsland_LinkFinishRes;
						// The finish reply is dispatched here; the exit notice, a separate
						// message, follows in the next case.
						OnDreamIslandLinkFinishRes?.Invoke(tempMsg);
					}
					break;
				case GameMsgType.MSG_S2C_DreamIsland_LinkExitRes://协议【离开比耶通知】
					{
						GameMsg_S2C_DreamIsland_LinkExitRes tempMsg = msg as GameMsg_S2C_DreamIsland_LinkExitRes;
						OnDreamIslandLinkExitRes?.Invoke(tempMsg);
					}
					break;
				//乞讨协议
				case GameMsgType.MSG_S2C_DreamIsland_NotifyBegReward: //乞讨协议(LobbyPlayerControlModel)
					{
						GameMsg_S2C_DreamIsland_NotifyBegReward tempMsg = msg as GameMsg_S2C_DreamIsland_NotifyBegReward;
						// The message type NotifyBegReward is delivered to a field whose name ends
						// in Res: OnDreamIslandNotifyBegRewardRes.
						OnDreamIslandNotifyBegRewardRes?.Invoke(tempMsg);
					}
					break;
				case GameMsgType.MSG_S2C_DreamIsland_BegRewardRes://乞讨结果反馈
					{
						GameMsg_S2C_DreamIsland_BegRewardRes tempMsg = msg as GameMsg_S2C_DreamIsland_BegRewardRes;
						// The beg result reply reaches OnDreamIslandBegRewardRes, distinct from
						// the NotifyBegReward field above.
						OnDreamIslandBegRewardRes?.Invoke(tempMsg);
					}
					break;
				case GameMsgType.MSG_S2C_DreamIsland_NotifyBegToAll: //广播其他玩家乞讨信息
					{
						GameMsg_S2C_DreamIsland_NotifyBegToAll tempMsg = msg as GameMsg_S2C_DreamIsland_NotifyBegToAll;
						// NotifyBegToAll is likewise delivered to a field with an added Res
						// ending, OnDreamIslandNotifyBegToAllRes.
						OnDreamIslandNotifyBegToAllRes?.Invoke(tempMsg);
					}
					break;
				case GameMsgType.MSG_S2C_DreamIsland_ChangeInteractionAngleRes://修改互动玩法角度结果反馈
					{
						GameMsg_S2C_DreamIsland_ChangeInteractionAngleRes tempMsg = msg as GameMsg_S2C_DreamIsland_ChangeInteractionAngleRes;
						// The angle-change reply here and the angle-change broadcast in the next
						// case use separate fields.
						OnDreamIslandChangeInteractionAngleRes?.Invoke(tempMsg);
					}
					break;
				case GameMsgType.MSG_S2C_DreamIsland_NotifyInteractionAngleChange://修改互动角度通知广播
					{
						GameMsg_S2C_DreamIsland_NotifyInteractionAngleChange tempMsg = msg as GameMsg_S2C_DreamIsland_NotifyInteractionAngleChange;
						OnDreamIslandNotifyInteractionAngleChange?.Invoke(tempMsg);
					}
					break;
				case GameMsgType.MSG_S2C_DreamIsland_FireWorkStartRes://开始抛绣球
					{
						// This class name uses GameMSG_ with capital letters, unlike the GameMsg_
						// classes around it. Its registration and its field type use the same
						// spelling.
						GameMSG_S2C_DreamIsland_FireWorkStartRes tempMsg = msg as GameMSG_S2C_DreamIsland_FireWorkStartRes;
						// Subscribers to the start reply attach to OnDreamIslandStartRes, whose
						// name leaves out the FireWork part of the message.
						OnDreamIslandStartRes?.Invoke(tempMsg);
					}
					break;
				case GameMsgType.MSG_S2C_DreamIsland_NotifyFireWorkTeam://广播焰火绽放队伍
					{
						GameMsg_S2C_DreamIsland_NotifyFireWorkTeam tempMsg = msg as GameMsg_S2C_DreamIsland_NotifyFireWorkTeam;
						// The firework team broadcast reaches OnDreamIslandNotifyFireWorkTeam. The
						// match reply is handled several cases further down.
						OnDreamIslandNotifyFireWorkTeam?.Invoke(tempMsg);
					}
					break;
				case GameMsgType.MSG_S2C_DreamIsland_RankRes://获取梦幻岛玩法排行榜/焰火排行榜 反馈
					{
						GameMsg_S2C_DreamIsland_RankRes tempMsg = msg as GameMsg_S2C_DreamIsland_RankRes;
						// One reply type serves both rank lists named in the comment on this case.
						// Any difference between them is read from the message, not chosen by this
						// switch.
						OnDreamIslandRankRes?.Invoke(tempMsg);
					}
					break;
				case GameMsgType.MSG_S2C_DreamIsland_PreRankRes:
					{
						GameMsg_S2C_DreamIsland_PreRankRes tempMsg = msg as GameMsg_S2C_DreamIsland_PreRankRes;
						// The pre-rank reply has its own field and does not pass through
						// OnDreamIslandRankRes.
						OnDreamIslandPreRankRes?.Invoke(tempMsg);
					}
					break;
				case GameMsgType.MSG_S2C_DreamIsland_UnlockChatRes:
					{
						GameMsg_S2C_DreamIsland_UnlockChatRes tempMsg = msg as GameMsg_S2C_DreamIsland_UnlockChatRes;
						OnDreamIslandUnlockChatRes?.Invoke(tempMsg);
					}
					break;
				case GameMsgType.MSG_S2C_DreamIsland_FireWork_MatchRes://放炮匹配确认
					{
						GameMsg_S2C_DreamIsland_FireWork_MatchRes tempMsg = msg as GameMsg_S2C_DreamIsland_FireWork_MatchRes;
						// The firework match reply is dispatched through
						// OnDreamIslandFireworkMatchRes. This field name uses a lower-case w,
						// unlike the FireWork in the message type.
						OnDreamIslandFireworkMatchRes?.Invoke(tempMsg);
					}
					break;
				case GameMsgType.MSG_S2C_DreamIsland_DrinkRes:
					{
						GameMsg_S2C_DreamIsland_DrinkRes tempMsg = msg as GameMsg_S2C_DreamIsland_DrinkRes;
						// The drink reply goes to its own field; the drink broadcast is in the
						// case below.
						OnDreamIslandDrinkRes?.Invoke(tempMsg);
					}
					break;
				case GameMsgType.MSG_S2C_DreamIsland_NotifyDrink:
					{
						GameMsg_S2C_DreamIsland_NotifyDrink tempMsg = msg as GameMsg_S2C_DreamIsland_NotifyDrink;
						OnDreamIslandNotifyDrink?.Invoke(tempMsg);
					}
					break;
				case GameMsgType.MSG_S2C_DreamIsland_GetGuessBetInfoRes:
					{
						GameMsg_S2C_DreamIsland_GetGuessBetInfoRes tempMsg = msg as GameMsg_S2C_DreamIsland_GetGuessBetInfoRes;
						// From this case through the clap cases, the handler fields are spelled
						// OnDreamIsLand with a capital L, while the fields around them use
						// OnDreamIsland.
						OnDreamIsLandGetGuessBetInfoRes?.Invoke(tempMsg);
					}
					break;
				case GameMsgType.MSG_S2C_DreamIsland_GuessGambleRes:
					{
						GameMsg_S2C_DreamIsland_GuessGambleRes tempMsg = msg as GameMsg_S2C_DreamIsland_GuessGambleRes;
						OnDreamIsLandGetGuessGambleRes?.Invoke(tempMsg);
					}
					break;
				case GameMsgType.MSG_S2C_DreamIsland_GetGuessRecordRes:
					{
						GameMsg_S2C_DreamIsland_GetGuessRecordRes tempMsg = msg as GameMsg_S2C_DreamIsland_GetGuessRecordRes;
						OnDreamIsLandGetGuessGambleRecordRes?.Invoke(tempMsg);
					}
					break;
				case GameMsgType.MSG_S2C_DreamIsland_SyncGuessResult:
					{
						GameMsg_S2C_DreamIsland_SyncGuessResult tempMsg = msg as GameMsg_S2C_DreamIsland_SyncGuessResult;
						// SyncGuessResult is dispatched to the plural-named
						// OnDreamIsLandSyncGuessResults.
						OnDreamIsLandSyncGuessResults?.Invoke(tempMsg);
					}
					break;
				case GameMsgType.MSG_S2C_DreamIsland_GuessBetRankRes:
					{
						GameMsg_S2C_DreamIsland_GuessBetRankRes tempMsg = msg as GameMsg_S2C_DreamIsland_GuessBetRankRes;
						OnDreamIsLandSyncGuessBetRankRes?.Invoke(tempMsg);
					}
					break;
				case GameMsgType.MSG_S2C_DreamIsland_ClapToFriendRes:
					{
						GameMsg_S2C_DreamIsland_ClapToFriendRes tempMsg = msg as GameMsg_S2C_DreamIsland_ClapToFriendRes;
						OnDreamIsLandClapToFriendRes?.Invoke(tempMsg);
					}
					break;
				case GameMsgType.MSG_S2C_DreamIsland_ChangeClapChoiceRes:
					{
						GameMsg_S2C_DreamIsland_ChangeClapChoiceRes tempMsg = msg as GameMsg_S2C_DreamIsland_ChangeClapChoiceRes;
						// ChangeClapChoiceRes is dispatched to OnDreamIsLandClapChoiceRes, which
						// drops the Change part of the message name.
						OnDreamIsLandClapChoiceRes?.Invoke(tempMsg);
					}
					break;
				case GameMsgType.MSG_S2C_DreamIsland_NotifyClap:
					{
						GameMsg_S2C_DreamIsland_NotifyClap tempMsg = msg as GameMsg_S2C_DreamIsland_NotifyClap;
						OnDreamIsLandNotifyClap?.Invoke(tempMsg);
					}
					break;
				case GameMsgType.MSG_S2C_DreamIsland_NotifyAddExp:
					{
						GameMsg_S2C_DreamIsland_NotifyAddExp tempMsg = msg as GameMsg_S2C_DreamIsland_NotifyAddExp;
						// The experience broadcast returns to the OnDreamIsland spelling, as do
						// the three gift cases after it.
						OnDreamIslandNotifyAddExp?.Invoke(tempMsg);
					}
					break;
				case GameMsgType.MSG_S2C_DreamIsland_GetGiftInfoRes:
					{
						GameMsg_S2C_DreamIsland_GetGiftInfoRes tempMsg = msg as GameMsg_S2C_DreamIsland_GetGiftInfoRes;
						OnDreamIslandGetGiftInfoRes?.Invoke(tempMsg);
					}
					break;
				case GameMsgType.MSG_S2C_DreamIsland_PickGiftRes:
					{
						GameMsg_S2C_DreamIsland_PickGiftRes tempMsg = msg as GameMsg_S2C_DreamIsland_PickGiftRes;
						// The gift pick reply and the gift info broadcast below go to separate
						// fields.
						OnDreamIslandPickGiftRes?.Invoke(tempMsg);
					}
					break;
				case GameMsgType.MSG_S2C_DreamIsland_NotifyGiftInfo:
					{
						GameMsg_S2C_DreamIsland_NotifyGiftInfo tempMsg = msg as GameMsg_S2C_DreamIsland_NotifyGiftInfo;
						OnDreamIslandNotifyGiftInfo?.Invoke(tempMsg);
					}
					break;
				default://未处理的消息
					{
						// This branch is reached by an id that ContainsMsgProcesser accepted,
						// because its high byte is 0x3C, but that has no case above. It logs both
						// the Type and the numeric MsgId through the CTrace singleton and discards
						// the message.
						CSingleton<CTrace>.Singleton.warn("DreamIsLandMsgProgresser ingore msg, msg type = {0}, msg id = {1}", msg.Type, msg.MsgId);
					}
					break;
			}
		}
		#endregion

		/// <summary>
		/// 清除注册的协议
		/// </summary>
		#region 清除注册的协议

		public void RemoveAllHandle()
		{
			// Setting each field to null drops every subscriber at once, including those attached
			// by other objects, not only one caller's own. After this, DispatchMsg still runs, but
			// each Invoke does nothing until handlers are attached again.
			OnDreamIslandGetIdleInviteListRes = null;
			OnDreamIslandInvitePlayerRes = null;
			OnDreamIslandChangeStateRes = null;
			OnDreamIslandPerformMusicRes = null;
			OnDreamIslandRoomInviteRes = null;
			OnDreamIslandRespondInviteRes = null;
			OnDreamIslandNotifyRoomInvite = null;
			OnDreamIslandNotifyInvited = null;
			OnDreamIslandNotifyRespondInvited = null;
			OnDreamIslandSayHelloRes = null;
			OnDreamIslandNotifyRoomPlayerInfo = null;
			OnDreamIslandNotifySayHello = null;
			OnDreamIslandNotifyPullHands = null;
			OnDreamIslandNotifyStateChange = null;

			//请求协议
			OnDreamIslandCancelPullHandsRes = null;
			// The reset covers every Action field declared in the event region. A field added
			// later must also get a line here, or its old subscribers stay attached.
			OnDreamIslandSwitchKowtowStateRes = null;
			OnDreamIslandNotifySwitchKowtowState = null;
			OnDreamIslandNotifyPerformMusic = null;
			OnDreamIslandNotifyBegRewardRes = null;
			OnDreamIslandBegRewardRes = null;
			OnDreamIslandBiteInfo = null;
			OnDreamIslandBiteStartRes = null;
			OnDreamIslandBiteRotateRes = null;
			OnDreamIslandBiteSelectRes = null;
			OnDreamIslandBiteEnsureRes = null;
			OnDreamIslandBiteFinish = null;
			OnDreamIslandLinkInviteRes = null;
			OnDreamIslandLinkStartRes = null;
			OnDreamIslandLinkOpenRes = null;
			OnDreamIslandLinkTipRes = null;
			OnDreamIslandLinkFinishRes = null;
			OnDreamIslandLinkExitRes = null;
			OnDreamIslandBiteFinish = null;
			OnDreamIslandNotifyBegToAllRes = null;
			OnDreamIslandChangeInteractionAngleRes = null;
			OnDreamIslandNotifyInteractionAngleChange = null;
			// OnDreamIslandStartRes is the field for the firework start reply.
			OnDreamIslandStartRes = null;
			OnDreamIslandNotifyFireWorkTeam = null;
			//排行榜
			OnDreamIslandRankRes = null;
			//喝横店
			OnDreamIslandDrinkRes = null;
			OnDreamIslandNotifyDrink = null;
			OnDreamIslandUnlockChatRes = null;
			// The resets follow no fixed order. Since each is a plain assignment, reordering them
			// changes nothing.
			OnDreamIslandPreRankRes = null;
			//放炮匹配确认
			OnDreamIslandFireworkMatchRes = null;
			//趣味玩法推荐状态
			OnDreamIsLandGetGuessBetInfoRes = null;
			OnDreamIsLandGetGuessGambleRes = null;
			OnDreamIsLandGetGuessGambleRecordRes = null;
			OnDreamIsLandSyncGuessResults = null;
			OnDreamIsLandSyncGuessBetRankRes = null;
			OnDreamIsLandClapToFriendRes = null;
			OnDreamIsLandClapChoiceRes = null;
			OnDreamIsLandNotifyClap = null;
			OnDreamIslandNotifyAddExp = null;
			OnDreamIslandGetGiftInfoRes = null;
			OnDreamIslandPickGiftRes = null;
			// Only callbacks are cleared here. The factories added by RegMsgConstruct stay in the
			// client's msgMap.
			OnDreamIslandNotifyGiftInfo = null;
		}
		#endregion

		#region 响应事件
		/// <summary>
		/// These are public Action fields, not events. Any code can invoke them directly or replace
		/// every listener with =, so subscribers should use += and -=. Each field is null until
		/// someone subscribes.
		/// </summary>
		public Action<GameMsg_S2C_DreamIsland_GetIdleInviteListRes> OnDreamIslandGetIdleInviteListRes;
		public Action<GameMsg_S2C_DreamIsland_InvitePlayerRes> OnDreamIslandInvitePlayerRes;
		public Action<GameMsg_S2C_DreamIsland_ChangeStateRes> OnDreamIslandChangeStateRes;
		public Action<GameMsg_S2C_DreamIsland_PerformMusicRes> OnDreamIslandPerformMusicRes;
		public Action<GameMsg_S2C_DreamIsland_RoomInviteRes> OnDreamIslandRoomInviteRes;
		public Action<GameMsg_S2C_DreamIsland_RespondInviteRes> OnDreamIslandRespondInviteRes;
		public Action<GameMsg_S2C_DreamIsland_NotifyRoomInvite> OnDreamIslandNotifyRoomInvite;
		public Action<GameMsg_S2C_DreamIsland_NotifyInvited> OnDreamIslandNotifyInvited;
		public Action<GameMsg_S2C_DreamIsland_NotifyRespondInvited> OnDreamIslandNotifyRespondInvited;
		public Action<GameMsg_S2C_DreamIsland_SayHelloRes> OnDreamIslandSayHelloRes;
		public Action<GameMsg_S2C_DreamIsland_NotifyRoomPlayerInfo> OnDreamIslandNotifyRoomPlayerInfo;
		public Action<GameMsg_S2C_DreamIsland_NotifySayHello> OnDreamIslandNotifySayHello;
		public Action<GameMsg_S2C_DreamIsland_NotifyPullHands> OnDreamIslandNotifyPullHands;
		public Action<GameMsg_S2C_DreamIsland_NotifyStateChange> OnDreamIslandNotifyStateChange;
		//协议
		public Action<GameMsg_S2C_DreamIsland_CancelPullHandsRes> OnDreamIslandCancelPullHandsRes;
		/// <summary>
		/// The kowtow reply field. The broadcast for kowtow changes by any player has its own field
		/// on the next declared line.
		/// </summary>
		public Action<GameMsg_S2C_DreamIsland_SwitchKowtowStateRes> OnDreamIslandSwitchKowtowStateRes;

		/// <summary>
		/// The kowtow broadcast field is invoked only from the NotifySwitchKowtowState case.
		/// </summary>
		public Action<GameMsg_S2C_DreamIsland_NotifySwitchKowtowState> OnDreamIslandNotifySwitchKowtowState;
		public Action<GameMsg_S2C_DreamIsland_NotifyPerformMusic> OnDreamIslandNotifyPerformMusic;
		public Action<GameMsg_S2C_DreamIsland_NotifyBegReward> OnDreamIslandNotifyBegRewardRes;
		public Action<GameMsg_S2C_DreamIsland_NotifyBegToAll> OnDreamIslandNotifyBegToAllRes;
		public Action<GameMsg_S2C_DreamIsland_BegRewardRes> OnDreamIslandBegRewardRes;
		//======================================本子游戏==============================================
		//协议【玩家自己转动啃羊骨头】这个是服务器返回的
		public Action<GameMsg_S2C_DreamIsland_BiteInfo> OnDreamIslandBiteInfo;
		//协议【开始本子游戏玩家开始转动啃羊骨头的时间反馈协议】
		public Action<GameMsg_S2C_DreamIsland_BiteStartRes> OnDreamIslandBiteStartRes;
		//协议【开始本子游戏玩家开始转动啃羊骨头的时间反馈协议】玩家进入蛋仔转动啃羊骨头游戏的回调
		public Action<GameMsg_S2C_DreamIsland_BiteRotateRes> OnDreamIslandBiteRotateRes;
		//协议【本子游戏中玩家选择骨头】
		public Action<GameMsg_S2C_DreamIsland_BiteSelectRes> OnDreamIslandBiteSelectRes;
		//协议【发送结果和选择截止时间到根据发送结果和现实选择计算抽取玩家选择的骨头】
		public Action<GameMsg_S2C_DreamIsland_BiteEnsureRes> OnDreamIslandBiteEnsureRes;
		//协议【结束啃羊骨头】
		public Action<GameMsg_S2C_DreamIsland_BiteFinish> OnDreamIslandBiteFinish;
		//======================================接头协议==============================================
		//协议【邀请接头】
		public Action<GameMsg_S2C_DreamIsland_LinkInviteRes> OnDreamIslandLinkInviteRes;
		//协议【开始接头】
		public Action<GameMsg_S2C_DreamIsland_LinkStartRes> OnDreamIslandLinkStartRes;
		//协议【开门】
		public Action<GameMsg_S2C_DreamIsland_LinkOpenRes> OnDreamIslandLinkOpenRes;
		//协议【提示信息】
		public Action<GameMsg_S2C_DreamIsland_LinkTipRes> OnDreamIslandLinkTipRes;
		//协议【对话成功】
		public Action<GameMsg_S2C_DreamIsland_LinkFinishRes> OnDreamIslandLinkFinishRes;
		//离开比耶协议
		public Action<GameMsg_S2C_DreamIsland_LinkExitRes> OnDreamIslandLinkExitRes;

		/// <summary>
		/// The angle reply field and the angle broadcast field after it are invoked from two
		/// different cases in DispatchMsg.
		/// </summary>
		public Action<GameMsg_S2C_DreamIsland_ChangeInteractionAngleRes> OnDreamIslandChangeInteractionAngleRes;
		public Action<GameMsg_S2C_DreamIsland_NotifyInteractionAngleChange> OnDreamIslandNotifyInteractionAngleChange;
		/// <summary>
		/// This field takes the GameMSG_ class for the firework start reply. DispatchMsg invokes it
		/// from the FireWorkStartRes case.
		/// </summary>
		public Action<GameMSG_S2C_DreamIsland_FireWorkStartRes> OnDreamIslandStartRes;

		/// <summary>
		/// The field for the firework team broadcast. It is unrelated to
		/// OnDreamIslandFireworkMatchRes declared further down.
		/// </summary>
		public Action<GameMsg_S2C_DreamIsland_NotifyFireWorkTeam> OnDreamIslandNotifyFireWorkTeam;
		//排行榜
		public Action<GameMsg_S2C_DreamIsland_RankRes> OnDreamIslandRankRes;
		//喝横店
		public Action<GameMsg_S2C_DreamIsland_DrinkRes> OnDreamIslandDrinkRes;
		/// <summary>
		/// The drink broadcast field, invoked from the NotifyDrink case.
		/// </summary>
		public Action<GameMsg_S2C_DreamIsland_NotifyDrink> OnDreamIslandNotifyDrink;
		public Action<GameMsg_S2C_DreamIsland_UnlockChatRes> OnDreamIslandUnlockChatRes;
		/// <summary>
		/// This field is kept apart from OnDreamIslandRankRes, so rank screens that need both lists
		/// subscribe to each.
		/// </summary>
		public Action<GameMsg_S2C_DreamIsland_PreRankRes> OnDreamIslandPreRankRes;
		//放炮成功匹配确认
		public Action<GameMsg_S2C_DreamIsland_FireWork_MatchRes> OnDreamIslandFireworkMatchRes;
		//趣味玩法推荐状态
		public Action<GameMsg_S2C_DreamIsland_GetGuessBetInfoRes> OnDreamIsLandGetGuessBetInfoRes;
		/// <summary>
		/// The guess fields from here to the clap fields use the OnDreamIsLand spelling. Searches
		/// for OnDreamIsland will not find them.
		/// </summary>
		public Action<GameMsg_S2C_DreamIsland_GuessGambleRes> OnDreamIsLandGetGuessGambleRes;
		public Action<GameMsg_S2C_DreamIsland_GetGuessRecordRes> OnDreamIsLandGetGuessGambleRecordRes;
		public Action<GameMsg_S2C_DreamIsland_SyncGuessResult> OnDreamIsLandSyncGuessResults;
		/// <summary>
		/// This field is fed by GuessBetRankRes despite its Sync prefix.
		/// </summary>
		public Action<GameMsg_S2C_DreamIsland_GuessBetRankRes> OnDreamIsLandSyncGuessBetRankRes;
		public Action<GameMsg_S2C_DreamIsland_ClapToFriendRes> OnDreamIsLandClapToFriendRes;
		/// <summary>
		/// This field is fed by ChangeClapChoiceRes.
		/// </summary>
		public Action<GameMsg_S2C_DreamIsland_ChangeClapChoiceRes> OnDreamIsLandClapChoiceRes;
		public Action<GameMsg_S2C_DreamIsland_NotifyClap> OnDreamIsLandNotifyClap;
		/// <summary>
		/// The experience broadcast field is invoked only from the NotifyAddExp case.
		/// </summary>
		public Action<GameMsg_S2C_DreamIsland_NotifyAddExp> OnDreamIslandNotifyAddExp;
		public Action<GameMsg_S2C_DreamIsland_GetGiftInfoRes> OnDreamIslandGetGiftInfoRes;
		public Action<GameMsg_S2C_DreamIsland_PickGiftRes> OnDreamIslandPickGiftRes;
		/// <summary>
		/// The gift broadcast field. Like every field here, it is reset by RemoveAllHandle and
		/// invoked from exactly one case in DispatchMsg.
		/// </summary>
		public Action<GameMsg_S2C_DreamIsland_NotifyGiftInfo> OnDreamIslandNotifyGiftInfo;
		#endregion
	}
}
