/*
 * Turns dance-party messages from the server into calls on optional callbacks. RegMsgConstruct
 * tells the client's msgMap which factory builds each message type. ContainsMsgProcesser claims
 * message ids by their high byte. DispatchMsg switches on the built message's Type, casts it, and
 * invokes the matching public Action field if one is set. The Action fields are the only state,
 * shared between the subscribers that assign them and the dispatch that reads them;
 * RemoveAllHandle clears them all at once. Every type registered here has its own field and its
 * own case in the switch.
 */
using System;
using JallaRa.Network.Utility;


namespace JallaRa.Network
{
	public class DancePartyMsgProcesser : IMsgProcesser
	{
		/// <summary>
		/// Each Action field is the subscription point for one message type. Callers can assign
		/// with = to replace the listener, or use += to chain several, which the delegate then runs
		/// in the order they were added. A field left null means messages of that type are received
		/// and then silently dropped.
		/// </summary>
		public Action<GameMsg_S2C_DanceParty_StatusRes> OnStatusResHandle;
		public Action<GameMsg_S2C_DanceParty_InfoRes> OnInfoResHandle;
		public Action<GameMsg_S2C_DanceParty_EnterWaitRes> OnEnterWaitResHandle;
		public Action<GameMsg_S2C_DanceParty_QuitWaitRes> OnQuitWaitResHandle;
		public Action<GameMsg_S2C_DanceParty_TeamInviteListRes> OnTeamInviteListResHandle;
		public Action<GameMsg_S2C_DanceParty_TeamInviteRes> OnTeamInviteResHandle;
		public Action<GameMsg_S2C_DanceParty_NotifyTeamInvite> OnNotifyTeamInviteHandle;
		public Action<GameMsg_S2C_DanceParty_AcceptTeamInviteRes> OnAcceptTeamInviteResHandle;
		public Action<GameMsg_S2C_DanceParty_NotifyTeamInfo> OnNotifyTeamInfoHandle;
		public Action<GameMsg_S2C_DanceParty_TeamReadyRes> OnTeamReadyResHandle;
		public Action<GameMsg_S2C_DanceParty_TeamLobbyRes> OnTeamLobbyResHandle;
		public Action<GameMsg_S2C_DanceParty_LobbyInviteRes> OnLobbyInviteResHandle;
		public Action<GameMsg_S2C_DanceParty_NotifyLobbyInvite> OnNotifyLobbyInviteHandle;
		public Action<GameMsg_S2C_DanceParty_DanceInviteRes> OnDanceInviteResHandle;
		public Action<GameMsg_S2C_DanceParty_NotifyDanceInvite> OnNotifyDanceInviteHandle;
		public Action<GameMsg_S2C_DanceParty_ReplyDanceInviteRes> OnReplyDanceInviteResHandle;
		public Action<GameMsg_S2C_DanceParty_NotifyReplyDanceInvite> OnNotifyReplyDanceInviteHandle;
		public Action<GameMsg_S2C_DanceParty_ChangeAreaRes> OnChangeAreaResHandle;
		public Action<GameMsg_S2C_DanceParty_NotifyChangeArea> OnNotifyChangeAreaHandle;
		public Action<GameMsg_S2C_DanceParty_SelectMusicRes> OnSelectMusicResHandle;
		public Action<GameMsg_S2C_DanceParty_NotifyDanceTeam> OnNotifyDanceTeamHandle;
		public Action<GameMsg_S2C_DanceParty_GiftRewardRes> OnGiftRewardResHandle;
		public Action<GameMsg_S2C_DanceParty_RankRes> OnRankResHandle;
		/// <summary>
		/// This field is invoked for MSG_S2C_DanceParty_NpcScoreRes even though its name carries an
		/// extra "Send"; the record handler on the next line follows the same naming for RecordRes.
		/// </summary>
		public Action<GameMsg_S2C_DanceParty_NpcScoreRes> OnSendNpcScoreResHandle;
		public Action<GameMsg_S2C_DanceParty_RecordRes> OnSendRecordResHandle;
		public Action<GameMsg_S2C_DanceParty_DancePowerState> OnDancePowerStateHandle;

		/// <summary>
		/// Maps each message type to the static CreateMsg factory of its class, so that when data
		/// of that type arrives the msgMap can build the typed object that DispatchMsg later casts.
		/// A type left out here gets no factory from this class, even though its id still passes
		/// ContainsMsgProcesser.
		/// </summary>
		public void RegMsgConstruct()
		{
			// The second argument is a method group, not a call: CreateMsg runs later, once per
			// received message, not at registration.
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceParty_StatusRes, GameMsg_S2C_DanceParty_StatusRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceParty_InfoRes, GameMsg_S2C_DanceParty_InfoRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceParty_EnterWaitRes, GameMsg_S2C_DanceParty_EnterWaitRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceParty_QuitWaitRes, GameMsg_S2C_DanceParty_QuitWaitRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceParty_TeamInviteListRes, GameMsg_S2C_DanceParty_TeamInviteListRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceParty_TeamInviteRes, GameMsg_S2C_DanceParty_TeamInviteRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceParty_NotifyTeamInvite, GameMsg_S2C_DanceParty_NotifyTeamInvite.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceParty_AcceptTeamInviteRes, GameMsg_S2C_DanceParty_AcceptTeamInviteRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceParty_NotifyTeamInfo, GameMsg_S2C_DanceParty_NotifyTeamInfo.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceParty_TeamReadyRes, GameMsg_S2C_DanceParty_TeamReadyRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceParty_TeamLobbyRes, GameMsg_S2C_DanceParty_TeamLobbyRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceParty_LobbyInviteRes, GameMsg_S2C_DanceParty_LobbyInviteRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceParty_NotifyLobbyInvite, GameMsg_S2C_DanceParty_NotifyLobbyInvite.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceParty_DanceInviteRes, GameMsg_S2C_DanceParty_DanceInviteRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceParty_NotifyDanceInvite, GameMsg_S2C_DanceParty_NotifyDanceInvite.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceParty_ReplyDanceInviteRes, GameMsg_S2C_DanceParty_ReplyDanceInviteRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceParty_NotifyReplyDanceInvite, GameMsg_S2C_DanceParty_NotifyReplyDanceInvite.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceParty_ChangeAreaRes, GameMsg_S2C_DanceParty_ChangeAreaRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceParty_NotifyChangeArea, GameMsg_S2C_DanceParty_NotifyChangeArea.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceParty_SelectMusicRes, GameMsg_S2C_DanceParty_SelectMusicRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceParty_NotifyDanceTeam, GameMsg_S2C_DanceParty_NotifyDanceTeam.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceParty_GiftRewardRes, GameMsg_S2C_DanceParty_GiftRewardRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceParty_RankRes, GameMsg_S2C_DanceParty_RankRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceParty_NpcScoreRes, GameMsg_S2C_DanceParty_NpcScoreRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceParty_RecordRes, GameMsg_S2C_DanceParty_RecordRes.CreateMsg);
			CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceParty_DancePowerState, GameMsg_S2C_DanceParty_DancePowerState.CreateMsg);
		}

		/// <summary>
		/// Claims a message by its high byte only, so the whole block of ids from 0x3A00 to 0x3AFF
		/// belongs to this processor whether or not DispatchMsg has a case for it. For example,
		/// 0x3A05 &amp; 0xFF00 gives 0x3A00 and returns true, while 0x3B05 gives 0x3B00 and returns
		/// false.
		/// </summary>
		public bool ContainsMsgProcesser(ushort msgId)
		{
			// The mask clears the low byte, which is what lets one comparison cover 256 ids.
			if ((msgId & 0xFF00) == 0x3A00)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Expects a message whose id has already passed ContainsMsgProcesser. Each case casts to
		/// the concrete class and hands it to its delegate. The delegate runs synchronously before
		/// DispatchMsg returns, and an exception thrown by a listener propagates out of this method
		/// and stops any later listeners chained on the same field.
		/// </summary>
		public void DispatchMsg(GameMsgBase msg)
		{
			GameMsgType type = msg.Type;
			switch (type)
			{
				case GameMsgType.MSG_S2C_DanceParty_NotifyTeamInvite:
					{
						// The as operator yields null instead of throwing when the object is not
						// of this class, so a message whose Type and class disagree would reach
						// the listener as a null argument.
						var mmsg = msg as GameMsg_S2C_DanceParty_NotifyTeamInvite;
						// The null test skips types nobody subscribed to; calling Invoke on a null
						// delegate would throw a NullReferenceException.
						if (null != OnNotifyTeamInviteHandle)
						{
							OnNotifyTeamInviteHandle.Invoke(mmsg);
						}
						break;
					}

				case GameMsgType.MSG_S2C_DanceParty_NotifyTeamInfo:
					{
						var mmsg = msg as GameMsg_S2C_DanceParty_NotifyTeamInfo;
						if (null != OnNotifyTeamInfoHandle)
						{
							OnNotifyTeamInfoHandle.Invoke(mmsg);
						}
						break;
					}
				// Responses and server notifications share this switch. The order of the cases
				// does not matter, because each ends with break and no two share a label.
				case GameMsgType.MSG_S2C_DanceParty_SelectMusicRes:
					{
						var mmsg = msg as GameMsg_S2C_DanceParty_SelectMusicRes;
						if (null != OnSelectMusicResHandle)
						{
							OnSelectMusicResHandle.Invoke(mmsg);
						}
						break;
					}

				case GameMsgType.MSG_S2C_DanceParty_NotifyDanceTeam:
					{
						var mmsg = msg as GameMsg_S2C_DanceParty_NotifyDanceTeam;
						if (null != OnNotifyDanceTeamHandle)
						{
							OnNotifyDanceTeamHandle.Invoke(mmsg);
						}
						break;
					}
				case GameMsgType.MSG_S2C_DanceParty_EnterWaitRes:
					{
						var mmsg = msg as GameMsg_S2C_DanceParty_EnterWaitRes;
						if (null != OnEnterWaitResHandle)
						{
							OnEnterWaitResHandle.Invoke(mmsg);
						}
						break;
					}
				case GameMsgType.MSG_S2C_DanceParty_TeamReadyRes:
					{
						var mmsg = msg as GameMsg_S2C_DanceParty_TeamReadyRes;
						if (null != OnTeamReadyResHandle)
						{
							OnTeamReadyResHandle.Invoke(mmsg);
						}
						break;
					}
				case GameMsgType.MSG_S2C_DanceParty_AcceptTeamInviteRes:
					{
						var mmsg = msg as GameMsg_S2C_DanceParty_AcceptTeamInviteRes;
						if (null != OnAcceptTeamInviteResHandle)
						{
							OnAcceptTeamInviteResHandle.Invoke(mmsg);
						}
						break;
					}
				case GameMsgType.MSG_S2C_DanceParty_DanceInviteRes:
					{
						var mmsg = msg as GameMsg_S2C_DanceParty_DanceInviteRes;
						if (null != OnDanceInviteResHandle)
						{
							OnDanceInviteResHandle.Invoke(mmsg);
						}
						break;
					}
				case GameMsgType.MSG_S2C_DanceParty_NotifyDanceInvite:
					{
						var mmsg = msg as GameMsg_S2C_DanceParty_NotifyDanceInvite;
						if (null != OnNotifyDanceInviteHandle)
						{
							OnNotifyDanceInviteHandle.Invoke(mmsg);
						}
						break;
					}
				case GameMsgType.MSG_S2C_DanceParty_ReplyDanceInviteRes:
					{
						var mmsg = msg as GameMsg_S2C_DanceParty_ReplyDanceInviteRes;
						if (null != OnReplyDanceInviteResHandle)
						{
							OnReplyDanceInviteResHandle.Invoke(mmsg);
						}
						break;
					}
				case GameMsgType.MSG_S2C_DanceParty_NotifyReplyDanceInvite:
					{
						var mmsg = msg as GameMsg_S2C_DanceParty_NotifyReplyDanceInvite;
						if (null != OnNotifyReplyDanceInviteHandle)
						{
							OnNotifyReplyDanceInviteHandle.Invoke(mmsg);
						}
						break;
					}
				case GameMsgType.MSG_S2C_DanceParty_StatusRes:
					{
						var mmsg = msg as GameMsg_S2C_DanceParty_StatusRes;
						if (null != OnStatusResHandle)
						{
							OnStatusResHandle.Invoke(mmsg);
						}
						break;
					}
				case GameMsgType.MSG_S2C_DanceParty_InfoRes:
					{
						var mmsg = msg as GameMsg_S2C_DanceParty_InfoRes;
						if (null != OnInfoResHandle)
						{
							OnInfoResHandle.Invoke(mmsg);
						}
						break;
					}
				case GameMsgType.MSG_S2C_DanceParty_QuitWaitRes:
					{
						var mmsg = msg as GameMsg_S2C_DanceParty_QuitWaitRes;
						if (null != OnQuitWaitResHandle)
						{
							OnQuitWaitResHandle.Invoke(mmsg);
						}
						break;
					}
				case GameMsgType.MSG_S2C_DanceParty_TeamInviteListRes:
					{
						var mmsg = msg as GameMsg_S2C_DanceParty_TeamInviteListRes;
						if (null != OnTeamInviteListResHandle)
						{
							OnTeamInviteListResHandle.Invoke(mmsg);
						}
						break;
					}
				case GameMsgType.MSG_S2C_DanceParty_TeamInviteRes:
					{
						var mmsg = msg as GameMsg_S2C_DanceParty_TeamInviteRes;
						if (null != OnTeamInviteResHandle)
						{
							OnTeamInviteResHandle.Invoke(mmsg);
						}
						break;
					}
				case GameMsgType.MSG_S2C_DanceParty_TeamLobbyRes:
					{
						var mmsg = msg as GameMsg_S2C_DanceParty_TeamLobbyRes;
						if (null != OnTeamLobbyResHandle)
						{
							OnTeamLobbyResHandle.Invoke(mmsg);
						}
						break;
					}
				case GameMsgType.MSG_S2C_DanceParty_LobbyInviteRes:
					{
						var mmsg = msg as GameMsg_S2C_DanceParty_LobbyInviteRes;
						if (null != OnLobbyInviteResHandle)
						{
							OnLobbyInviteResHandle.Invoke(mmsg);
						}
						break;
					}
				case GameMsgType.MSG_S2C_DanceParty_NotifyLobbyInvite:
					{
						var mmsg = msg as GameMsg_S2C_DanceParty_NotifyLobbyInvite;
						if (null != OnNotifyLobbyInviteHandle)
						{
							OnNotifyLobbyInviteHandle.Invoke(mmsg);
						}
						break;
					}
				case GameMsgType.MSG_S2C_DanceParty_ChangeAreaRes:
					{
						var mmsg = msg as GameMsg_S2C_DanceParty_ChangeAreaRes;
						if (null != OnChangeAreaResHandle)
						{
							OnChangeAreaResHandle.Invoke(mmsg);
						}
						break;
					}
				case GameMsgType.MSG_S2C_DanceParty_NotifyChangeArea:
					{
						var mmsg = msg as GameMsg_S2C_DanceParty_NotifyChangeArea;
						if (null != OnNotifyChangeAreaHandle)
						{
							OnNotifyChangeAreaHandle.Invoke(mmsg);
						}
						break;
					}
				case GameMsgType.MSG_S2C_DanceParty_GiftRewardRes:
					{
						var mmsg = msg as GameMsg_S2C_DanceParty_GiftRewardRes;
						if (null != OnGiftRewardResHandle)
						{
							OnGiftRewardResHandle.Invoke(mmsg);
						}
						break;
					}
				case GameMsgType.MSG_S2C_DanceParty_RankRes:
					{
						var mmsg = msg as GameMsg_S2C_DanceParty_RankRes;
						if (null != OnRankResHandle)
						{
							OnRankResHandle.Invoke(mmsg);
						}
						break;
					}

				case GameMsgType.MSG_S2C_DanceParty_NpcScoreRes:
					{
						var mmsg = msg as GameMsg_S2C_DanceParty_NpcScoreRes;
						if (null != OnSendNpcScoreResHandle)
						{
							OnSendNpcScoreResHandle.Invoke(mmsg);
						}
						break;
					}

				case GameMsgType.MSG_S2C_DanceParty_RecordRes:
					{
						var mmsg = msg as GameMsg_S2C_DanceParty_RecordRes;
						if (null != OnSendRecordResHandle)
						{
							OnSendRecordResHandle.Invoke(mmsg);
						}
						break;
					}

				// This is the last explicit case. A new dance-party message type needs a field, a
				// registration in RegMsgConstruct, a case here and a reset line in
				// RemoveAllHandle, or it will fall to the default branch.
				case GameMsgType.MSG_S2C_DanceParty_DancePowerState:
					{
						var mmsg = msg as GameMsg_S2C_DanceParty_DancePowerState;
						if (null != OnDancePowerStateHandle)
						{
							OnDancePowerStateHandle.Invoke(mmsg);
						}
						break;
					}

				// Reached by any id in the 0x3A00 block that has no case, including a type whose
				// factory is registered but which lacks a case. The message is logged as a warning
				// with its Type and MsgId and then discarded, without throwing.
				default:
					CSingleton<CTrace>.Singleton.warn("DancePartyMsgProcesser ingore msg, msg type = {0}, msg id = {1}", msg.Type, msg.MsgId);
					break;
			}
		}

		/// <summary>
		/// Sets every handler field back to null, so no listener keeps receiving messages and the
		/// objects captured by the delegates are no longer held through this processor. Afterwards
		/// DispatchMsg still runs, but each case finds a null field and does nothing. Listeners
		/// that want messages again must resubscribe.
		/// </summary>
		public void RemoveAllHandle()
		{

			// Assigning null drops all listeners chained on a field at once, not only the last one
			// added.
			OnStatusResHandle = null;
			OnInfoResHandle = null;
			OnEnterWaitResHandle = null;
			OnQuitWaitResHandle = null;
			OnTeamInviteListResHandle = null;
			OnTeamInviteResHandle = null;
			OnNotifyTeamInviteHandle = null;
			OnAcceptTeamInviteResHandle = null;
			OnNotifyTeamInfoHandle = null;
			OnTeamReadyResHandle = null;
			OnTeamLobbyResHandle = null;
			OnLobbyInviteResHandle = null;
			OnNotifyLobbyInviteHandle = null;
			OnChangeAreaResHandle = null;
			OnNotifyChangeAreaHandle = null;
			OnDanceInviteResHandle = null;
			OnNotifyDanceInviteHandle = null;
			OnReplyDanceInviteResHandle = null;
			OnNotifyReplyDanceInviteHandle = null;
			OnSelectMusicResHandle = null;
			OnNotifyDanceTeamHandle = null;
			OnGiftRewardResHandle = null;
			OnRankResHandle = null;
			OnSendNpcScoreResHandle = null;
			OnSendRecordResHandle = null;
			OnDancePowerStateHandle = null;
		}
	}
}
