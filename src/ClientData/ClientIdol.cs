/*
 * Keeps the client's view of the player's idol features in memory and exchanges messages with the
 * server for them: role stats, group membership and applications, group notices, the group battle
 * schedule, the idol shop, the throne and the idol road. Requests go out through
 * AppInterface.ClientHandle together with a response handler. Most requests show the wait
 * indicator and their handler hides it, updates the cached fields, then broadcasts one of the
 * message-name constants through Messenger for the UI. Server pushes are wired up in
 * RegisterMessage, which must run first because it also resets the flags and loads the refresh
 * prices. Update polls the battle info on a frame counter. IdolEvent and ArenaEvent let outside
 * code react when red-point state may have changed.
 */
using Common;
using Common.Messenger;
using Modules.UI;
using System;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using Dance; using MusicTool = Dance.MusicTool;
namespace ClientData
{
	/// <summary>
	/// One shared instance, reached through ClientIdol.Singleton, holds all idol state. Its
	/// handlers run on server pushes and responses, so every field here can change between two UI
	/// reads.
	/// </summary>
	public class ClientIdol : CSingleton<ClientIdol>, IClentDataProcesser
	{
		#region 消息宏
		/// <summary>
		/// Listeners subscribe by these string values, not by the constant names. Some values
		/// differ from their names: MsgGetExchangeListRes is "GetExchangeListRes". A few broadcasts
		/// later in the class pass the literal string instead of the constant, so changing a value
		/// here can silently split senders from listeners.
		/// </summary>
		public const string msg_idolShowGroupMember = "msg_idolShowGroupMember";
		public const string msg_idolGetGroupListFinish = "msg_idolGetGroupListFinish";
		public const string msg_idolGroupItemClickedToApply = "msg_idolGroupItemClickedToApply";
		public const string msg_idolApplyGroupFinish = "msg_idolApplyGroupFinish";
		public const string msg_idolAutoApplyGroupFinish = "msg_idolAutoApplyGroupFinish";
		public const string msg_idolCancelApplyGroupFinish = "msg_idolCancelApplyGroupFinish";
		public const string msg_idolCreateGroupFinish = "msg_idolCreateGroupFinish";
		public const string msg_idolSearchGroupFinish = "msg_idolSearchGroupFinish";
		public const string msg_idolRenameGroupFinish = "msg_idolRenameGroupFinish";
		public const string msg_idolChangeLeaderFinish = "msg_idolChangeLeaderFinish";
		public const string msg_idolDismissGroupFinish = "msg_idolDismissGroupFinish";
		public const string msg_idolRemoveMemberFinish = "msg_idolRemoveMemberFinish";
		public const string msg_idolGetApplyListFinish = "msg_idolGetApplyListFinish";
		public const string msg_idolNotifyChangeLeader = "msg_idolNotifyChangeLeader";
		public const string msg_idolBeRemovedGroup = "msg_idolBeRemovedGroup";
		public const string msg_idolReplyApplyFinish = "msg_idolReplyApplyFinish";
		public const string msg_idolBaatchReplyApplyFinish = "msg_idolBaatchReplyApplyFinish";
		public const string msg_idolJoinApplyGroupFinish = "msg_idolJoinApplyGroupFinish";
		public const string msg_idolQuitGroupFinish = "msg_idolQuitGroupFinish";
		public const string msg_idolSignUpCompeteFinish = "msg_idolSignUpCompeteFinish";
		public const string msg_idolStartCompeteFinish = "msg_idolStartCompeteFinish";
		public const string msg_idolGetCompeteMessageFinish = "msg_idolGetCompeteMessageFinish";
		public const string msg_idolGetCompeteMessageFailed = "msg_idolGetCompeteMessageFailed";
		public const string msg_idolStartPlayoffFinish = "msg_idolStartPlayoffFinish";
		public const string msg_idolMemberOut = "msg_idolMemberOut";
		public const string msg_idolBecomeNewLeader = "msg_idolBecomeNewLeader";
		public const string msg_idolSearchBattleGroupMessageFinish = "msg_idolSearchBattleGroupMessageFinish";
		public const string MsgGetCombinationOtherPlayerDataRes = "MsgGetCombinationOtherPlayerDataRes";
		public const string Notify_idolRenameGroupFinish = "Notify_idolRenameGroupFinish";
		public const string Notify_idolRefreshCharacterCount = "Notify_idolRefreshCharacterCount";
		public const string MsgEditIdolIconOver = "MsgEditIdolIconOver";
		public const string SetDefaultIdolIcon = "SetDefaultIdolIcon";
		public const string Refresh_SelfIdolInfo = "Refresh_SelfIdolInfo";
		public const string Notice_ApplyRes = "Notice_ApplyRes";
		public const string MgsGetNoticeListRes = "MgsGetNoticeListRes";
		public const string MsgGetNoticeRewardRes = "MsgGetNoticeRewardRes";
		public const string MsgIdolLevelUpgrade = "MsgIdolLevelUpgrade";
		public const string IdolReceiveNoticeRes = "IdolReceiveNoticeRes";
		public const string MsgGetExchangeListRes = "GetExchangeListRes";
		public const string MsgExchangeRes = "ExchangeRes";
		public const string MsgExchangeRefreshRes = "ExchangeRefreshRes";
		public const string MsgGetThroneChampionInfoRes = "GetThroneChampionInfoRes";
		public const string MsgWorshipChampionRes = "WorshipChampionRes";
		public const string MsgThroneExtendData = "MsgThroneExtendData";
		public const string Str_EnterIdolDanceRoom = "Str_EnterIdolDanceRoom";
		public const string Str_RefreshIdolEventStartUI = "Str_RefreshIdolEventStartUI";
		public const string Str_UseIdolEventSpeedUpSuccess = "Str_UseIdolEventSpeedUpSuccess";
		public const string Str_GetIdolEventRewardSuccess = "Str_GetIdolEventRewardSuccess";
		public const string Str_GetIdolChapterSucess = "Str_GetIdolChapterSucess";
		#endregion
		#region 常量
		/// <summary>
		/// Both placeholders are filled by GetCombinationPostName. For example, 3 members and index
		/// 2 give "lianxishi_3ren_02". Because the literal 0 comes before {1}, an index of 10 would
		/// give "010".
		/// </summary>
		public const string CombinationPostAniFormat = "lianxishi_{0}ren_0{1}";
		/// <summary>
		/// GetPlayoffDanceStartAnimationName(4, 1) formats this as "kaichang_4ren_01", with the
		/// same zero-prefix behaviour as the combination format.
		/// </summary>
		public const string PlayoffDanceStartAnimationFormat = "kaichang_{0}ren_0{1}";
		public const string ThroneRandomAnimFormat = "wangzuo_0{0}_idle_0{1}";
		public const ushort maxRankShowCount = 16;
		public const ushort competeSoundCount = 3;
		public const string IdolWaitRoomStageName = "";
		#endregion
		#region 字段
		/// <summary>
		/// Created by Init and filled from sundry config entry 18. Each entry is one price parsed
		/// from the '|'-separated value, in config order.
		/// </summary>
		List<uint> m_refreshExchangePrices;
		/// <summary>
		/// Starts as gem currency and is overwritten by Init with the currency type from the same
		/// config entry.
		/// </summary>
		MallCurrencyType m_refreshCurrencyType = MallCurrencyType.MallCurrencyType_Gem;
		/// <summary>
		/// A snapshot of the stats before the most recent level rise. UpdateBaseInfo writes it only
		/// when the level goes up, so it stays null until the first level-up and then keeps the
		/// last one.
		/// </summary>
		public ClientIdolBaseInfo OldBaseInfo
		{
			get { return old_BaseInfo; }
		}

		/// <summary>
		/// The stats after the most recent level rise. It is written together with OldBaseInfo, so
		/// listeners of MsgIdolLevelUpgrade can compare the two.
		/// </summary>
		public ClientIdolBaseInfo NewBaseInfo
		{
			get { return new_BaseInfo; }
		}

		public List<uint> refreshExchangePrices
		{
			get { return m_refreshExchangePrices; }
		}

		public MallCurrencyType refreshCurrencyType
		{
			get { return m_refreshCurrencyType; }
		}
		#endregion

		#region 属性
		ClientIdolBaseInfo old_BaseInfo;
		ClientIdolBaseInfo new_BaseInfo;
		/// <summary>
		/// Created by the first SyncRoleInfo push and set back to null by ClearData. UpdateBaseInfo
		/// does nothing to it while it is null.
		/// </summary>
		ClientIdolRoleInfo m_roleInfo;
		public ClientIdolRoleInfo roleInfo
		{
			get { return m_roleInfo; }
		}
		/// <summary>
		/// Null while the player has no group. IsHadGroup, mineGroupId, isLeader and most push
		/// handlers check it first, and ClearGroupMessage sets it back to null.
		/// </summary>
		ClientIdolGroupInfo m_groupInfo;
		public ClientIdolGroupInfo groupInfo
		{
			get { return m_groupInfo; }
		}
		bool m_isJoinCompete;
		public bool isBeRemovedGroup
		{
			get { return m_isBeRemovedGroup; }
		}
		public bool isGroupDismiss
		{
			get { return m_isGroupDismiss; }
		}
		public bool isCanCompete
		{
			get { return m_isCanCompete; }
		}
		/// <summary>
		/// Checks chapters from the second one on. For each chapter it asks whether the previous
		/// chapter's LastLevelAndEvent is done. It returns true at the first hit, but only when
		/// both flags are true. Example: with chapters A, B and C and both flags true, the result
		/// is true if A's or B's last event is done; C's is never checked. With fewer than two
		/// chapters, or either flag false, the result is false.
		/// </summary>
		public static bool isHaveDoneAll(bool open, bool curChapterId)
		{
			Item_t_idolroad_chapter[] chapters = Config_t_idolroad_chapter.Singleton.Array;
			for (int i = 1, count = chapters.Length; i < count; i++)
			{
				if (ClientIdol.Singleton.HasDoneEvent(chapters[i - 1].LastLevelAndEvent) && open && curChapterId)
					return true;
			}
			return false;
		}
		#endregion
		#region 对战属性
		bool m_isGroupDismiss;
		bool m_isCanCompete;
		List<ClientIdolMusicInfo> m_competeMusicList = new List<ClientIdolMusicInfo>();
		public List<ClientIdolMusicInfo> competeMusicList
		{
			get { return m_competeMusicList; }
		}
		/// <summary>
		/// Battle groups keyed by their rank, replaced as a whole by each full battle-info
		/// response. It is null until the first such response, so mineCompeteGroupMessage must not
		/// be read before then.
		/// </summary>
		Dictionary<byte, IdolBattleGroupInfo> m_competeGroupDic;
		/// <summary>
		/// Set only when the player has joined and the own group id is found among the ranked
		/// groups. Otherwise it keeps its previous value.
		/// </summary>
		byte m_mineGroupCompeteRank;
		public byte mineGroupCompeteRank
		{
			get { return m_mineGroupCompeteRank; }
		}
		public IdolBattleGroupInfo mineCompeteGroupMessage
		{
			get
			{
				if (m_competeGroupDic.ContainsKey(m_mineGroupCompeteRank))
					return m_competeGroupDic[m_mineGroupCompeteRank];
				else
					return null;
			}
		}
		/// <summary>
		/// The server's current battle stage. GetPlayoffCount matches music entries against it.
		/// </summary>
		EIdolBattleStage m_competeStage;
		IdolCompeteType m_competeType;
		public IdolCompeteType competeType
		{
			get { return m_competeType; }
		}
		/// <summary>
		/// Server time at which the current battle stage ends. It is compared against
		/// ClientPlayer.SavedServerTime.
		/// </summary>
		uint m_endTime;

		/// <summary>
		/// The uint end time minus the int server time is computed as a long, so a stage that has
		/// ended gives a negative difference, which is then reported as 0. Example: end 1000 and
		/// now 1030 give -30, so 0 is returned.
		/// </summary>
		public int remainTime
		{
			get
			{
				int reaminTime = (int)(m_endTime - ClientPlayer.Singleton.SavedServerTime);
				if (reaminTime <= 0)
					return 0;
				else
					return reaminTime;
			}

		}
		/// <summary>
		/// False only when the end time is strictly before the server time. An end time equal to
		/// now still counts as valid.
		/// </summary>
		bool isEndTimeTrue
		{
			get
			{
				if (m_endTime < ClientPlayer.Singleton.SavedServerTime)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
		}

		/// <summary>
		/// How far the own group got in the battle. A rank key of 17 sets it to WeedOut, and the
		/// own entry in the playoff list overrides that. It is reset to Reset only by
		/// ClearGroupMessage; otherwise a response that does not mention the own group leaves it
		/// unchanged.
		/// </summary>
		EIdolBattleStage m_minebattleStage;
		public EIdolBattleStage minebattleStage
		{
			get { return m_minebattleStage; }
		}
		public Dictionary<byte, IdolBattleGroupInfo> competeGroupDic
		{
			get { return m_competeGroupDic; }
		}
		/// <summary>
		/// Rebuilt from scratch on every full battle-info response, one entry per playoff slot, in
		/// the order the server sends them.
		/// </summary>
		List<ClientIdolPlayoffGroupInfo> m_playoffGroupList = new List<ClientIdolPlayoffGroupInfo>();
		public List<ClientIdolPlayoffGroupInfo> playoffGroupList
		{
			get { return m_playoffGroupList; }
		}
		public bool IsHadGroup
		{
			get { return m_groupInfo != null; }
		}
		/// <summary>
		/// Returns 0 when there is no group. The battle-info handler compares group ids against
		/// this value, so 0 stands for "no own group" there.
		/// </summary>
		public uint mineGroupId
		{
			get
			{
				if (m_groupInfo == null)
					return 0;
				else
					return m_groupInfo.groupId;
			}
		}

		public bool isJoinCompete
		{
			get { return m_isJoinCompete; }
		}
		/// <summary>
		/// Turns the server's stage pair into a UI battle type. A non-Settlement stage maps on its
		/// own. Settlement is resolved by the previous stage: for example, a previous stage of
		/// Eight with a current stage of Settlement gives PlayoffEnd_4. Any pair not listed,
		/// including Settlement after Apply, falls through to PlayoffEnd.
		/// </summary>
		public IdolCompeteType BattleStage2CompeteType(EIdolBattleStage preStage, EIdolBattleStage currentStage)
		{
			if (currentStage == EIdolBattleStage.EIdolBattleStage_Apply)
			{
				return IdolCompeteType.SignUp;
			}
			else if (currentStage == EIdolBattleStage.EIdolBattleStage_WeedOut)
			{
				return IdolCompeteType.Compete;
			}
			else if ((currentStage == EIdolBattleStage.EIdolBattleStage_Settlement) && (preStage == EIdolBattleStage.EIdolBattleStage_WeedOut))
			{
				return IdolCompeteType.CompeteEnd;
			}
			else if (currentStage == EIdolBattleStage.EIdolBattleStage_Sixteen)
			{
				return IdolCompeteType.Playoff_8;
			}
			else if ((currentStage == EIdolBattleStage.EIdolBattleStage_Settlement) && (preStage == EIdolBattleStage.EIdolBattleStage_Sixteen))
			{
				return IdolCompeteType.PlayoffEnd_8;
			}
			else if (currentStage == EIdolBattleStage.EIdolBattleStage_Eight)
			{
				return IdolCompeteType.Playoff_4;
			}
			else if ((currentStage == EIdolBattleStage.EIdolBattleStage_Settlement) && (preStage == EIdolBattleStage.EIdolBattleStage_Eight))
			{
				return IdolCompeteType.PlayoffEnd_4;
			}
			else if (currentStage == EIdolBattleStage.EIdolBattleStage_Four)
			{
				return IdolCompeteType.Playoff_2;
			}
			else if ((currentStage == EIdolBattleStage.EIdolBattleStage_Settlement) && (preStage == EIdolBattleStage.EIdolBattleStage_Four))
			{
				return IdolCompeteType.PlayoffEnd_2;
			}
			else if (currentStage == EIdolBattleStage.EIdolBattleStage_Two)
			{
				return IdolCompeteType.Playoff_1;
			}
			else if ((currentStage == EIdolBattleStage.EIdolBattleStage_Settlement) && (preStage == EIdolBattleStage.EIdolBattleStage_Two))
			{
				return IdolCompeteType.PlayoffEnd_1;
			}
			else
			{
				return IdolCompeteType.PlayoffEnd;
			}
		}
		/// <summary>
		/// The reverse of the playoff part of BattleStage2CompeteType. Only the four Playoff_ types
		/// map back to a stage; every other type gives Reset.
		/// </summary>
		public EIdolBattleStage CompeteType2BattleStage(IdolCompeteType type)
		{
			if (type == IdolCompeteType.Playoff_8)
			{
				return EIdolBattleStage.EIdolBattleStage_Sixteen;
			}
			else if (type == IdolCompeteType.Playoff_4)
			{
				return EIdolBattleStage.EIdolBattleStage_Eight;
			}
			else if (type == IdolCompeteType.Playoff_2)
			{
				return EIdolBattleStage.EIdolBattleStage_Four;
			}
			else if (type == IdolCompeteType.Playoff_1)
			{
				return EIdolBattleStage.EIdolBattleStage_Two;
			}
			else
			{
				return EIdolBattleStage.EIdolBattleStage_Reset;
			}
		}

		/// <summary>
		/// Sets the group logo.
		/// </summary>
		/// <param name="isCustomLogo">If set to <c>true</c> is custom logo.</param>
		/// <param name="groupid">Groupid.</param>
		/// <param name="isBig">If set to <c>true</c> is big.</param>
		public void SetGroupLogo(UITexture texture, bool isCustomLogo, uint groupid, bool isBig = true)
		{
			// The texture is set inside the loader callbacks, so it may change after this method
			// has returned. isBig only affects the default icon. A custom logo is fetched by the
			// player's own server id and the given group id.
			if (isCustomLogo)
			{
				IdolIconLoadHelp.Instance.LoadIdolIconFromWeb(ClientPlayer.Singleton.RoleInfo.SereverID, groupid, (IdolIconItem iconItem) =>
					{
						texture.mainTexture = iconItem.texture;
					});
			}
			else
			{
				IdolIconLoadHelp.Instance.GetDefaultIdolIcon((Texture2D textureData) =>
					{
						texture.mainTexture = textureData;
					}, isBig);
			}
		}
		public string GetPlayoffDanceStartAnimationName(int allCount, int index)
		{
			return string.Format(PlayoffDanceStartAnimationFormat, allCount, index);
		}

		/// <summary>
		/// Returns the count of the first music entry whose stage equals the current battle stage,
		/// or 0 when none matches.
		/// </summary>
		public uint GetPlayoffCount()
		{
			if (m_competeMusicList != null)
			{
				foreach (var item in m_competeMusicList)
				{
					if (item.stage == m_competeStage)
						return item.count;
				}
			}
			return 0;
		}
		#endregion

		/// <summary>
		/// Init runs before the push handlers are registered, so flags and prices are reset before
		/// any push can arrive. Idol road info is not registered as a push like the others; instead
		/// the road-info call is given SendMsgSyncIdolRoadInfoRes as its response handler.
		/// </summary>
		public void RegisterMessage()
		{
			Init();
			// 偶像信息处理
			AppInterface.ClientHandle.RegPushMsgIdolUpdateBaseInfo(UpdateBaseInfo);
			AppInterface.ClientHandle.RegPushMsgIdolNotifyApply(NotifyApply);
			AppInterface.ClientHandle.RegPushMsgIdolNotifyApplyInvalid(NotifyApplyInvalid);
			AppInterface.ClientHandle.RegPushMsgIdolNotifyChangeLeader(NotifyChangeLeader);
			AppInterface.ClientHandle.RegPushMsgIdolNotifyDismiss(NotifyDismiss);
			AppInterface.ClientHandle.RegPushMsgIdolNotifyMemberIn(NotifyMemberIn);
			AppInterface.ClientHandle.RegPushMsgIdolNotifyMemberOut(NotifyMemberOut);
			AppInterface.ClientHandle.RegPushMsgIdolNotifyRename(NotifyRename);
			AppInterface.ClientHandle.RegPushMsgIdolSyncGroupInfo(SyncGroupInfo);
			AppInterface.ClientHandle.RegPushMsgIdolSyncRoleInfo(SyncRoleInfo);
			AppInterface.ClientHandle.RegPushMsgIdolUpdateMemberInfo(UpdateMemberInfo);
			//通知offline提交了代办
			AppInterface.ClientHandle.RegPushMsgFinishNotice(RegPushMsgFinishNotice);

			// 偶像王路
			AppInterface.ClientHandle.SendMsg_Idol_RoadInfo(SendMsgSyncIdolRoadInfoRes);
			AppInterface.ClientHandle.RegPushMsgIdolRoadReducePoint(NotifyIdolRoadReducePoint);
		}

		public void RemoveMessage()
		{
			AppInterface.ClientHandle.RemoveAllIdolRegisterMsg();
		}

		/// <summary>
		/// Clears only the shop data and the role info. Group info, applications, notices and
		/// battle state are kept.
		/// </summary>
		public void ClearData()
		{
			IdolExchangeInfo = null;
			m_roleInfo = null;
		}

		/// <summary>
		/// Polls the battle info by counting calls, and only while the player's role info exists.
		/// After a usable battle-info response, every 10th call checks remainTime; once the stage
		/// has ended it clears the flag and asks again. Clearing the flag before sending moves
		/// polling to the slow path, which re-requests when the counter passes 1000 (every 1001st
		/// call), so no request goes out every 10 calls while a reply is pending.
		/// </summary>
		public void Update()
		{
			if (ClientPlayer.Singleton.RoleInfo != null)
			{
				if (m_isGetCompeteMessage)
				{
					m_refreshCount++;
					if (m_refreshCount >= 10)
					{
						m_refreshCount = 0;
						if (remainTime == 0)
						{
							m_isGetCompeteMessage = false;
							SendMsgGetCompeteMessage();
						}
					}
				}
				else
				{
					m_refreshCount++;
					if (m_refreshCount > 1000)
					{
						m_refreshCount = 0;
						SendMsgGetCompeteMessage();
					}
				}
			}
		}

		/// <summary>
		/// Resets the per-session flags and rebuilds the refresh price list instead of appending to
		/// it, so calling RegisterMessage again adds no duplicate prices. Sundry config 18 must
		/// exist, and every '|'-separated part must parse as a uint; for example "10|20|50" gives
		/// [10, 20, 50].
		/// </summary>
		void Init()
		{
			m_endTime = 0;
			m_isQuitGroup = false;
			m_isBeJoinedApplyGroup = false;
			m_isBeRemovedGroup = false;
			m_isGroupDismiss = false;
			m_isGetCompeteMessage = false;
			m_refreshExchangePrices = new List<uint>();
			var item = Config_t_sundry.Singleton.GetConfig(18);
			string[] prices = item.f_Value.Split('|');
			for (int i = 0, count = prices.Length; i < count; i++)
			{
				refreshExchangePrices.Add(uint.Parse(prices[i]));
			}
			m_refreshCurrencyType = (MallCurrencyType)item.f_CurrencyType;
		}

		/// <summary>
		/// Treats each level's f_IdolExp as the experience at which that level starts. Example:
		/// level 3 at 100, level 4 at 300 and currExp 160 give currVal 60, totalVal 200 and a
		/// return of 0.3. At the last configured level totalVal is 0, so the previous level's span
		/// is used for both values and the bar reads full. With no previous level either, the
		/// result is 0/0 in float arithmetic.
		/// </summary>
		public float GetExpBarValLevel(uint level, uint currExp, out uint currVal, out uint totalVal)
		{
			uint lastLevelExp = 0;
			uint nextLevelExp = 0;
			//本等级总经验
			Item_t_idollevel levelData = Config_t_idollevel.Singleton.GetConfig(level);
			if (levelData != null)
				lastLevelExp = levelData.f_IdolExp;
			uint nextLevel = level + 1;
			Item_t_idollevel nextLevelData = Config_t_idollevel.Singleton.GetConfig(nextLevel);
			if (nextLevelData != null)
				nextLevelExp = nextLevelData.f_IdolExp;
			else
				nextLevelExp = lastLevelExp;
			currVal = currExp - lastLevelExp;
			totalVal = nextLevelExp - lastLevelExp;

			if (totalVal <= 0)
			{
				var beforelevel = level - 1;
				var beforelevelData = Config_t_idollevel.Singleton.GetConfig(beforelevel);
				if (beforelevelData != null)
				{
					currVal = lastLevelExp - beforelevelData.f_IdolExp;
					totalVal = lastLevelExp - beforelevelData.f_IdolExp;
				}
			}
			return 1.0f * currVal / totalVal;
		}
		/// <summary>
		/// Holds the result of the last level comparison in UpdateBaseInfo; it is reused on every
		/// call.
		/// </summary>
		private bool isUpgrade;
		void UpdateBaseInfo(GameMsg_S2C_Idol_UpdateBaseInfo msg)
		{
			// The level comparison and the old snapshot must happen before roleInfo.Init
			// overwrites the current stats. Otherwise OldBaseInfo would already hold the new
			// values.
			if (roleInfo != null)
			{
				isUpgrade = roleInfo.idolLevel < msg.baseInfo.idolLevel;
				if (isUpgrade)
				{
					if (old_BaseInfo == null)
					{
						old_BaseInfo = new ClientIdolBaseInfo();
					}
					old_BaseInfo.beat = roleInfo.beat;
					old_BaseInfo.charm = roleInfo.charm;
					old_BaseInfo.fans = roleInfo.fans;
					old_BaseInfo.feel = roleInfo.feel;
					old_BaseInfo.idolLevel = roleInfo.idolLevel;
					old_BaseInfo.shape = roleInfo.shape;
					old_BaseInfo.technique = roleInfo.technique;

					if (new_BaseInfo == null)
					{
						new_BaseInfo = new ClientIdolBaseInfo();
					}
					new_BaseInfo.Init(msg.baseInfo);
				}
				roleInfo.Init(msg.baseInfo);
				if (isUpgrade)
				{
					Messenger.Broadcast(MsgIdolLevelUpgrade);
				}
				Messenger.Broadcast(Refresh_SelfIdolInfo);
			}
			// Runs even when the role info is still null, so the own entry in the group stays
			// current.
			if (groupInfo != null)
			{
				groupInfo.RefreshMineMessage(msg.baseInfo);
			}
		}
		/// <summary>
		/// An application is appended without a check for duplicates. A withdrawal removes the
		/// first entry with the same roleId and stops right away, which keeps the foreach from
		/// going on over a changed list. IdolEvent(false) fires only when an entry was actually
		/// removed, while Notice_ApplyRes is broadcast in every case.
		/// </summary>
		void NotifyApply(GameMsg_S2C_Idol_NotifyApply msg)
		{
			if (msg.isApply)
			{
				CurrApplyList.Add(msg.info);
				if (IdolEvent != null)
				{
					IdolEvent(true);
				}
			}
			else
			{
				foreach (var item in CurrApplyList)
				{
					if (item.roleId == msg.info.roleId)
					{
						CurrApplyList.Remove(item);
						if (IdolEvent != null)
						{
							IdolEvent(false);
						}
						break;
					}
				}
			}
			Messenger.Broadcast(Notice_ApplyRes);
		}

		void NotifyApplyInvalid(GameMsg_S2C_Idol_NotifyApplyInvalid msg)
		{ }
		/// <summary>
		/// isLeader is read after ChangeLeader has updated the leader id, so it reflects the new
		/// leader. A player who is no longer leader gets an empty local application list, which
		/// also turns off IsShowApplyRedPoint.
		/// </summary>
		void NotifyChangeLeader(GameMsg_S2C_Idol_NotifyChangeLeader msg)
		{
			if (m_groupInfo != null)
			{
				m_groupInfo.ChangeLeader(msg.oldLeaderId, msg.newLeaderId);
				Messenger.Broadcast(msg_idolNotifyChangeLeader);
				if (isLeader)
				{
					SendMsgGetApplyList();
					Messenger.Broadcast(msg_idolBecomeNewLeader);
					UIMessageMgr.ShowMessageBoxOnlyOK(string.Format(Localization.Get("IdolGroupBecomeNewLeader"), groupInfo.groupName));
				}
				else
				{
					CurrApplyList.Clear();
				}
			}
		}
		/// <summary>
		/// Set to true for the whole time the player's own quit request is open, so a member-out
		/// push about the player is not treated as being removed.
		/// </summary>
		private bool m_isQuitGroup;

		/// <summary>
		/// Set by SyncRoleInfo when a player who is not leader gains a group. The next
		/// SyncGroupInfo consumes it to show the join-success box.
		/// </summary>
		private bool m_isBeJoinedApplyGroup;
		private bool m_isBeRemovedGroup;

		/// <summary>
		/// Only the dismissed flag is set while a dance is running. Outside a dance the box is
		/// shown and the group data is cleared, except in the idol notice room, where the data is
		/// kept; msg_idolBeRemovedGroup is broadcast in both cases.
		/// </summary>
		void NotifyDismiss(GameMsg_S2C_Idol_NotifyDismiss msg)
		{
			if (groupInfo != null)
			{
				m_isGroupDismiss = true;
				if (AppInterface.DanceModule.DanceLogic == null)
				{
					if (ClientRoom.Singleton.CurrRoomInfo.roomType != CreateRoomType.IdolNoticeRoom)
					{
						UIMessageMgr.ShowMessageBoxOnlyOK(string.Format(Localization.Get("IdolGroupBeDismissed"), groupInfo.groupName));
						ClearGroupMessage();
					}
					Messenger.Broadcast(msg_idolBeRemovedGroup);
				}
			}
		}

		void NotifyMemberIn(GameMsg_S2C_Idol_NotifyMemberIn msg)
		{
			if (m_groupInfo != null)
			{
				// The tip is shown only while the combination UI is open; the member count refresh
				// is broadcast either way.
				m_groupInfo.AddMember(msg.menberInfo);
				Messenger.Broadcast(Notify_idolRefreshCharacterCount);
				if (Modules.UI.UIManager.IsUIShowing(UIFlag.ui_idol_combination))
					UIMessageMgr.ShowMessageTipsById(string.Format(Localization.Get("IdolMemberIn"), msg.menberInfo.name));
			}
		}

		void NotifyMemberOut(GameMsg_S2C_Idol_NotifyMemberOut msg)
		{
			if (m_groupInfo != null)
			{
				// A push about the player counts as being removed only when no own quit request is
				// open. Like NotifyDismiss, it acts only outside a dance, and it keeps the group
				// data in the notice and playoff rooms.
				if (msg.roleId == ClientPlayer.Singleton.RoleInfo.RoleID)
				{
					if (m_isQuitGroup == false)
					{
						m_isBeRemovedGroup = true;
						if (AppInterface.DanceModule.DanceLogic == null)
						{
							if (ClientRoom.Singleton.CurrRoomInfo.roomType != CreateRoomType.IdolNoticeRoom && ClientRoom.Singleton.CurrRoomInfo.roomType != CreateRoomType.IdolPlayoffRoom)
							{
								UIMessageMgr.ShowMessageBoxOnlyOK(string.Format(Localization.Get("IdolBeRemovedGroup"), groupInfo.groupName));
								ClearGroupMessage();
							}
							Messenger.Broadcast(msg_idolBeRemovedGroup);
						}
					}
				}
				else
				{
					// The name is read from memberDic, and msg_idolMemberOut is broadcast, before
					// RemoveMember runs, so both the tip and the listeners can still look up the
					// leaving member. Dropping the cached appearance data afterwards shifts the
					// positions from GetCombinationPosById.
					if (Modules.UI.UIManager.IsUIShowing(UIFlag.ui_idol_combination) && m_groupInfo.memberDic.ContainsKey(msg.roleId))
						UIMessageMgr.ShowMessageTipsById(string.Format(Localization.Get("IdolMemberOut"), m_groupInfo.memberDic[msg.roleId].name));
					Messenger<uint>.Broadcast(msg_idolMemberOut, msg.roleId);
					m_groupInfo.RemoveMember(msg.roleId);
					RemoveMemberOtherPlayerInfoById(msg.roleId);
					Messenger.Broadcast(Notify_idolRefreshCharacterCount);
				}
			}
		}

		void NotifyRename(GameMsg_S2C_Idol_NotifyRename msg)
		{
			if (m_groupInfo != null)
			{
				m_groupInfo.groupName = msg.newName;
				Messenger.Broadcast(Notify_idolRenameGroupFinish);
			}
		}
		/// <summary>
		/// The first sync creates the group and counts as a new login; a leader then also fetches
		/// applications. Init must run before isLeader is read, because isLeader reads the synced
		/// leader id. The notice list is re-requested on every sync.
		/// </summary>
		void SyncGroupInfo(GameMsg_S2C_Idol_SyncGroupInfo msg)
		{
			bool isNewLogin = false;
			if (m_groupInfo == null)
			{
				isNewLogin = true;
				m_groupInfo = new ClientIdolGroupInfo();
			}
			m_groupInfo.Init(msg.groupInfo);
			SendMsgGetNoticeList();
			if (isNewLogin && isLeader)
			{
				SendMsgGetApplyList();
			}
			//被组合加入
			if (m_isBeJoinedApplyGroup)
			{
				m_isBeJoinedApplyGroup = false;
				UIMessageMgr.ShowMessageBoxOnlyOK(string.Format(Localization.Get("IdolJoinApplyGroupSuccess"), groupInfo.groupName));
				Messenger.Broadcast(msg_idolJoinApplyGroupFinish);
			}
		}
		/// <summary>
		/// The first sync, or a change from no group to a group, counts as a new login and triggers
		/// a battle-info request. isLeader reads the current groupInfo, so while the group is not
		/// synced yet the player counts as a non-leader and is flagged for the join-success box.
		/// The own group entry is refreshed before the role info is replaced.
		/// </summary>
		void SyncRoleInfo(GameMsg_S2C_Idol_SyncRoleInfo msg)
		{
			bool isNewLogin = false;
			if (m_roleInfo == null)
			{
				m_roleInfo = new ClientIdolRoleInfo();

				isNewLogin = true;
			}
			else if (m_roleInfo.isHaveGroup == false && msg.roleInfo.groupId != 0)
			{
				if (isLeader == false)
					m_isBeJoinedApplyGroup = true;
				isNewLogin = true;
			}

			if (groupInfo != null)
			{
				groupInfo.RefreshMineMessage(msg.roleInfo);
			}
			m_roleInfo.Init(msg.roleInfo);

			if (isNewLogin)
				SendMsgGetCompeteMessage();
		}

		void UpdateMemberInfo(GameMsg_S2C_Idol_UpdateMemberInfo msg)
		{
			if (m_groupInfo != null)
			{
				m_groupInfo.RefreshMemberMessage(msg.menberInfo);
			}
		}

		public string GetCombinationPostName(int allCount, byte index)
		{
			return string.Format(CombinationPostAniFormat, allCount, index);
		}

		/// <summary>
		/// Needs a current group, because it reads groupInfo.currentMemberCount. Example: 3 members
		/// and position 2 give "lianxishi_3ren_02".
		/// </summary>
		public string GetGetCombinationPostNameByRoleId(uint roleId)
		{
			var index = GetCombinationPosById(roleId);
			return GetCombinationPostName(groupInfo.currentMemberCount, index);
		}

		/// <summary>
		/// The player is always position 1. Other cached players take positions from 2 upward in
		/// ascending roleId order. Example: cached ids {self, 500, 300, 900} and roleId 500 sort to
		/// [300, 500, 900], giving 3. A roleId that is not cached gets 2 plus the number of other
		/// cached players.
		/// </summary>
		public byte GetCombinationPosById(uint roleId)
		{
			if (roleId == ClientPlayer.Singleton.RoleInfo.RoleID)
				return 1;
			var list = new List<KeyValuePair<uint, IdolCombinationData>>(dicOtherPlayerData);
			var fullList = list.FindAll((data) => { return data.Key != ClientPlayer.Singleton.RoleInfo.RoleID; });
			fullList.Sort((a, b) => { return a.Key.CompareTo(b.Key); });
			byte index = 2;
			foreach (var item in fullList)
			{
				if (item.Key == roleId)
				{
					break;
				}
				index++;
			}
			return index;
		}

		#region 通讯
		/// <summary>
		/// 发送创建组合消息
		/// </summary>
		public void SendMsgCreateGroup(string groupName)
		{
			UIMessageMgr.ShowMsgWait(true);
			var msg = new GameMsg_C2S_Idol_Create();
			msg.groupName = groupName;
			AppInterface.ClientHandle.SendMsg_Idol_CreateGroup(msg, OnCreateGroupResultHandle);
		}
		/// <summary>
		/// A code of 0 means success. The player's own appearance is then cached under their roleId
		/// so the combination scene can show them. Dictionary.Add needs that roleId not to be
		/// cached already. Listeners get the code in every case.
		/// </summary>
		void OnCreateGroupResultHandle(GameMsg_S2C_Idol_CreateRes msg)
		{
			UIMessageMgr.ShowMsgWait(false);
			if (msg.code == 0)
			{
				var data = new IdolCombinationData();
				data.roleId = ClientPlayer.Singleton.RoleInfo.RoleID;
				data.roleName = ClientPlayer.Singleton.RoleInfo.RoleName;
				data.roleLevel = ClientPlayer.Singleton.RoleInfo.Level;
				data.vipLevel = ClientPlayer.Singleton.RoleInfo.VipLevel;
				if (ClientDanceRegiment.Singleton.IsJoinDanceGroup)
					data.danceGroupName = ClientDanceRegiment.Singleton.CurrDanceGroupInfo.BaseInfo.m_strName;
				data.modelId = ClientPlayer.Singleton.RoleInfo.ModelID;
				data.sexType = ClientPlayer.Singleton.RoleInfo.RoleSex;
				data.equip = ClientClothGroups.Singleton.GetCurrentEquipedCloth();
				data.nameColorChange = ClientPlayer.Singleton.RoleInfo.NameColorItemID;
				dicOtherPlayerData.Add(data.roleId, data);
			}
			Messenger<uint>.Broadcast(msg_idolCreateGroupFinish, msg.code);
		}

		/// <summary>
		/// 发送获取组合列表消息
		/// </summary>
		public void SendMsgGetGroupList(ushort pageNum, EIdolGroupSearchType type)
		{
			UIMessageMgr.ShowMsgWait(true);
			var msg = new GameMsg_C2S_Idol_GetList();
			msg.pageNum = pageNum;
			msg.type = type;
			// The public flag is read at send time, so callers set it before calling this method.
			msg.isIncludeMine = isIncludeMineWithGetGroup;
			AppInterface.ClientHandle.SendMsg_Idol_GetGroupList(msg, OnGetGroupListResultHandle);
		}
		public bool isIncludeMineWithGetGroup = true;

		void OnGetGroupListResultHandle(GameMsg_S2C_Idol_GetListRes msg)
		{
			UIMessageMgr.ShowMsgWait(false);
			Messenger<ushort, List<IdolGroupListInfo>>.Broadcast(msg_idolGetGroupListFinish, msg.pageNum, msg.groupList);
		}
		/// <summary>
		/// 发送申请组合消息
		/// </summary>
		public void SendMsgApplyGroup(uint groupId)
		{
			UIMessageMgr.ShowMsgWait(true);
			var msg = new GameMsg_C2S_Idol_Apply();
			msg.groupId = groupId;
			AppInterface.ClientHandle.SendMsg_Idol_Apply(msg, OnApplyGroupResultHandle);
		}
		void OnApplyGroupResultHandle(GameMsg_S2C_Idol_ApplyRes msg)
		{
			UIMessageMgr.ShowMsgWait(false);
			Messenger<uint, uint>.Broadcast(msg_idolApplyGroupFinish, msg.code, msg.groupId);
		}
		/// <summary>
		/// 发送自动申请组合消息
		/// </summary>
		public void SendMsgAutoApplyGroup()
		{
			UIMessageMgr.ShowMsgWait(true);
			var msg = new GameMsg_C2S_Idol_AutoApply();
			AppInterface.ClientHandle.SendMsg_Idol_AutoApply(msg, OnAutoApplyGroupResultHandle);
		}
		void OnAutoApplyGroupResultHandle(GameMsg_S2C_Idol_AutoApplyRes msg)
		{
			UIMessageMgr.ShowMsgWait(false);
			Messenger<uint, List<uint>>.Broadcast(msg_idolAutoApplyGroupFinish, msg.code, msg.groupIdList);
		}
		/// <summary>
		/// 发送取消申请组合消息
		/// </summary>
		public void SendMsgCancelApplyGroup(uint groupId)
		{
			UIMessageMgr.ShowMsgWait(true);
			var msg = new GameMsg_C2S_Idol_CancelApply();
			msg.groupId = groupId;
			AppInterface.ClientHandle.SendMsg_Idol_CancelApply(msg, OnCancelApplyGroupResultHandle);
		}
		void OnCancelApplyGroupResultHandle(GameMsg_S2C_Idol_CancelApplyRes msg)
		{
			UIMessageMgr.ShowMsgWait(false);
			Messenger<uint, uint>.Broadcast(msg_idolCancelApplyGroupFinish, msg.code, msg.groupId);
		}

		/// <summary>
		/// 发送查询组合消息
		/// </summary>
		public void SendMsgSearchGroup(uint groupId)
		{
			UIMessageMgr.ShowMsgWait(true);
			var msg = new GameMsg_C2S_Idol_SearchGroup();
			msg.groupId = groupId;
			AppInterface.ClientHandle.SendMsg_Idol_SearchGroup(msg, OnSearchGroupResultHandle);
		}
		void OnSearchGroupResultHandle(GameMsg_S2C_Idol_SearchGroupRes msg)
		{
			UIMessageMgr.ShowMsgWait(false);
			Messenger<bool, IdolGroupListInfo>.Broadcast(msg_idolSearchGroupFinish, msg.isFind, msg.groupListInfo);
		}

		//发送组合重命名消息
		public void SendMsgGroupRename(string newGroupName)
		{
			UIMessageMgr.ShowMsgWait(true);
			var msg = new GameMsg_C2S_Idol_Rename();
			msg.newName = newGroupName;
			AppInterface.ClientHandle.SendMsg_Idol_GroupRename(msg, OnGroupRenameResultHandle);
		}
		void OnGroupRenameResultHandle(GameMsg_S2C_Idol_RenameRes msg)
		{
			UIMessageMgr.ShowMsgWait(false);
			if (msg.code == 0)
			{
				// The name is changed locally only on success, and on success groupInfo must
				// already exist.
				groupInfo.groupName = msg.newName;
			}
			Messenger<GameMsg_S2C_Idol_RenameRes>.Broadcast(msg_idolRenameGroupFinish, msg);
		}
		//发送组合更换Logo消息
		public void SendMsgChangeGroupLogo(bool isCustom)
		{
			// Sent without a response handler or a wait indicator; nothing local changes here.
			GameMsg_C2S_Idol_ChangedLogo gameMsg_C2S_Idol_ChangedLogo = new GameMsg_C2S_Idol_ChangedLogo();
			gameMsg_C2S_Idol_ChangedLogo.isCustom = isCustom;
			AppInterface.ClientHandle.SendMsg_Idol_ChangeGroupLogo(gameMsg_C2S_Idol_ChangedLogo);
		}
		/// <summary>
		/// 发送组合更改队长消息
		/// </summary>
		public void SendMsgChangeLeader(uint roleId)
		{
			UIMessageMgr.ShowMsgWait(true);
			var msg = new GameMsg_C2S_Idol_ChangeLeader();
			msg.newLeaderId = roleId;
			AppInterface.ClientHandle.SendMsg_Idol_ChangeLeader(msg, OnChangeLeaderResultHandle);
		}
		void OnChangeLeaderResultHandle(GameMsg_S2C_Idol_ChangeLeaderRes msg)
		{
			UIMessageMgr.ShowMsgWait(false);
			Messenger<uint, uint>.Broadcast(msg_idolChangeLeaderFinish, msg.code, msg.newLeaderId);
		}
		/// <summary>
		/// 发送解散组合消息
		/// </summary>
		public void SendMsgDismissGroup()
		{
			UIMessageMgr.ShowMsgWait(true);
			var msg = new GameMsg_C2S_Idol_Dismiss();
			AppInterface.ClientHandle.SendMsg_Idol_DismissGroup(msg, OnDismissGroupResultHandle);
		}
		void OnDismissGroupResultHandle(GameMsg_S2C_Idol_DismissRes msg)
		{
			UIMessageMgr.ShowMsgWait(false);
			Messenger<uint>.Broadcast(msg_idolDismissGroupFinish, msg.code);
		}
		/// <summary>
		/// 发送清出成员消息
		/// </summary>
		public void SendMsgRemoveMember(uint roleId)
		{
			UIMessageMgr.ShowMsgWait(true);
			var msg = new GameMsg_C2S_Idol_KickMember();
			msg.roleId = roleId;
			AppInterface.ClientHandle.SendMsg_Idol_KickMember(msg, OnRemoveMemberResultHandle);
		}
		void OnRemoveMemberResultHandle(GameMsg_S2C_Idol_KickMemberRes msg)
		{
			UIMessageMgr.ShowMsgWait(false);
			Messenger<uint, uint>.Broadcast(msg_idolRemoveMemberFinish, msg.code, msg.roleid);
		}
		/// <summary>
		/// Removes the first matching application and stops at once, so the count cached before the
		/// loop never goes past the end of the shrunk list.
		/// </summary>
		void RemoveApplyRoleById(uint roleId)
		{
			for (int i = 0, count = CurrApplyList.Count; i < count; i++)
			{
				if (CurrApplyList[i].roleId == roleId)
				{
					CurrApplyList.Remove(CurrApplyList[i]);
					if (IdolEvent != null)
					{
						IdolEvent(false);
					}
					break;
				}
			}
		}
		/// <summary>
		/// 发送申请列表消息
		/// </summary>
		public void SendMsgGetApplyList()
		{
			UIMessageMgr.ShowMsgWait(true);
			var msg = new GameMsg_C2S_Idol_GetApplyList();
			AppInterface.ClientHandle.SendMsg_Idol_GetApplyList(msg, OnGetApplyListResultHandle);
		}
		/// <summary>
		/// Public, and replaced by a different list object on every application-list response. A
		/// reference taken earlier points to the old list, which is emptied before the swap.
		/// </summary>
		public List<IdolApplyInfo> CurrApplyList = new List<IdolApplyInfo>();
		void OnGetApplyListResultHandle(GameMsg_S2C_Idol_GetApplyListRes msg)
		{
			UIMessageMgr.ShowMsgWait(false);
			if (msg != null)
			{
				// The old list is emptied before the swap. IdolEvent(true) fires only when the new
				// list is not empty; an empty result raises no event.
				CurrApplyList.Clear();
				CurrApplyList = msg.applyList;
				if (CurrApplyList.Count > 0)
				{
					if (IdolEvent != null)
					{
						IdolEvent(true);
					}
				}
			}
			Messenger.Broadcast(msg_idolGetApplyListFinish);
		}
		/// <summary>
		/// 发送批准申请列表消息
		/// </summary>
		public void SendMsgReplyApply(uint roleId, bool isAllow)
		{
			var msg = new GameMsg_C2S_Idol_ReplyApply();
			msg.roleId = roleId;
			msg.isAllow = isAllow;
			AppInterface.ClientHandle.SendMsg_Idol_ReplyApply(msg, OnReplyApplyResultHandle);
		}
		void OnReplyApplyResultHandle(GameMsg_S2C_Idol_ReplyApplyRes msg)
		{
			// The entry is removed locally only on success, but listeners get the full response
			// either way.
			if (msg.code == 0)
				RemoveApplyRoleById(msg.roleId);
			Messenger<GameMsg_S2C_Idol_ReplyApplyRes>.Broadcast(msg_idolReplyApplyFinish, msg);
		}

		/// <summary>
		/// 批准全部申请
		/// </summary>
		public void SendMsgBatchReplyApply(bool isAllow)
		{
			var msg = new GameMsg_C2S_Idol_BatchReplyApply();
			msg.isAllow = isAllow;
			AppInterface.ClientHandle.SendMsg_Idol_ReplyBatchApply(msg, SendMsgBatchReplyApplyRes);
		}
		void SendMsgBatchReplyApplyRes(GameMsg_S2C_Idol_BatchReplyApplyRes msg)
		{
			// Success empties the whole local application list and fires IdolEvent(false).
			if (msg.code == 0)
			{
				CurrApplyList.Clear();
				if (IdolEvent != null)
				{
					IdolEvent(false);
				}
			}
			Messenger<GameMsg_S2C_Idol_BatchReplyApplyRes>.Broadcast(msg_idolBaatchReplyApplyFinish, msg);
		}

		/// <summary>
		/// 发送离开组合消息
		/// </summary>
		public void SendMsgQuitGroup()
		{
			UIMessageMgr.ShowMsgWait(true);
			// The flag is set before sending, so a member-out push about the player that arrives
			// before this response is taken as a voluntary quit. The response handler resets it
			// whatever the result code is.
			m_isQuitGroup = true;
			var msg = new GameMsg_C2S_Idol_Quit();
			AppInterface.ClientHandle.SendMsg_Idol_QuitGroup(msg, OnQuitGroupResultHandle);
		}
		void OnQuitGroupResultHandle(GameMsg_S2C_Idol_QuitRes msg)
		{
			UIMessageMgr.ShowMsgWait(false);
			m_isQuitGroup = false;
			Messenger<uint>.Broadcast(msg_idolQuitGroupFinish, msg.code);
		}

		/// <summary>
		/// 队伍被解散，队伍组合信息置为空
		/// </summary>
		public void ClearGroupMessage()
		{
			// Needs m_roleInfo to be non-null, because its group id is reset here. Apart from the
			// group data, it also drops the cached player data and turns off every battle flag,
			// through SetCantCompete.
			m_groupInfo = null;
			m_roleInfo.groupId = 0;
			ClearOtherPlayerInfo();
			m_isJoinCompete = false;
			m_minebattleStage = EIdolBattleStage.EIdolBattleStage_Reset;
			m_isBeRemovedGroup = false;
			m_isGroupDismiss = false;
			SetCantCompete();
		}
		#endregion

		public bool isLeader
		{
			get { return groupInfo != null && groupInfo.leaderId == ClientPlayer.Singleton.RoleInfo.RoleID; }
		}

		public List<IdolNotice> CurrNoticeList = new List<IdolNotice>();
		/// <summary>
		/// Removes every notice in the EIdolMax state. Stepping i back after RemoveAt makes sure
		/// the element that slides into slot i is checked too; for example, [Max, Max, X] leaves
		/// [X].
		/// </summary>
		public void RemoveFinishNotice()
		{
			for (int i = 0; i < CurrNoticeList.Count; i++)
			{
				if (CurrNoticeList[i].state == EIdolNoticeState.EIdolMax)
				{
					CurrNoticeList.RemoveAt(i);
					i--;
				}
			}
		}

		public int CurrNoticeCount
		{
			get { return CurrNoticeList.Count; }
		}

		/// <summary>
		/// Set from the notice-list response and raised by one on each reward claimed locally.
		/// </summary>
		public byte CurrDayGotRewardCount;

		public int targetScore;
		public int noticeScore;

		/// <summary>
		/// True while the configured daily count is still greater than the rewards claimed today.
		/// Example: a limit of 3 with 2 claimed gives true, and with 3 claimed gives false.
		/// IsShowNoticeRedPoint needs this to be true.
		/// </summary>
		public bool HadGotAllNoticeReward
		{
			get
			{
				return Config_t_system_config.Singleton.IdolNoticeDayRefreshCount > CurrDayGotRewardCount;
			}
		}

		public bool HasExtractRewardNotice()
		{
			for (int i = 0; i < CurrNoticeList.Count; i++)
			{
				if (CurrNoticeList[i].state == EIdolNoticeState.EIdolNoticeState_Finished)
				{
					return true;
				}
			}
			return false;
		}

		public enum eNoticeRedPointPos
		{
			None,
			Left,
			Right,
			Double
		}

		/// <summary>
		/// Compares the notices with a higher id (Left) against those with a lower id (Right); the
		/// given id itself counts for neither side. The list is kept in descending id order, so
		/// higher ids come first. Example: ids [9, 7, 5, 3] with id 5 give Double if 9 and 3 are
		/// Finished, Left if only 7 is, and None if none is.
		/// </summary>
		public eNoticeRedPointPos CheckNoticeRedPointById(uint id)
		{
			var targetList = CurrNoticeList;
			List<IdolNotice> left = new List<IdolNotice>();
			List<IdolNotice> right = new List<IdolNotice>();
			left = targetList.FindAll((IdolNotice data) => { return data.noticeId > id; });
			right = targetList.FindAll((IdolNotice data) => { return data.noticeId < id; });

			var redPointPosRes = eNoticeRedPointPos.None;
			var leftRes = eNoticeRedPointPos.None;
			var rightRes = eNoticeRedPointPos.None;

			for (int i = 0, count = left.Count; i < count; i++)
			{
				if (left[i].state == EIdolNoticeState.EIdolNoticeState_Finished)
				{
					redPointPosRes = eNoticeRedPointPos.Left;
					leftRes = eNoticeRedPointPos.Left;
					break;
				}
			}
			for (int i = 0, count = right.Count; i < count; i++)
			{
				if (right[i].state == EIdolNoticeState.EIdolNoticeState_Finished)
				{
					redPointPosRes = eNoticeRedPointPos.Right;
					rightRes = eNoticeRedPointPos.Right;
					break;
				}
			}
			if (leftRes == eNoticeRedPointPos.Left && rightRes == eNoticeRedPointPos.Right)
			{
				redPointPosRes = eNoticeRedPointPos.Double;
			}
			return redPointPosRes;
		}

		public int GetNoticeScore(eSettlementLevel targetLevel, SongLevel diffLevel, eDanceGameMode mode, MusicTool.MusicData musicData)
		{
			// The difficulty value is used as a 1-based index into each mode's score table, so a
			// value of 0 would index -1. The result is truncated by integer math: a total of
			// 200000 at 85 percent gives 170000. The product is formed in int before the division,
			// so it must stay below int.MaxValue. An unknown mode throws.
			var eLevelTypeArray = (int)diffLevel;

			int totalScore;

			int scorePercent;

			switch (mode)
			{
				case eDanceGameMode.Bubble:
					totalScore = musicData.TotalScoreBubble[eLevelTypeArray - 1];
					scorePercent = StarlightTheatreDance.GetBubbleScoreLevelPercent(targetLevel);
					break;
				case eDanceGameMode.Audition:
					totalScore = musicData.TotalScoreAudition[eLevelTypeArray - 1];
					scorePercent = StarlightTheatreDance.GetAuditionScoreLevelPercent(targetLevel);
					break;
				case eDanceGameMode.Dynamic:
					totalScore = musicData.TotalScoreDynamic[eLevelTypeArray - 1];
					scorePercent = StarlightTheatreDance.GetDynamicScoreLevelPercent(targetLevel);
					break;
				case eDanceGameMode.Track:
					totalScore = musicData.TotalScoreTrack[eLevelTypeArray - 1];
					scorePercent = StarlightTheatreDance.GetTrackScoreLevelPercent(targetLevel);
					break;
				default:
					throw new InvalidOperationException("Unknown music mode: " + mode);
			}

			return (totalScore * scorePercent / 100);
		}
		public void SendMsgGetNoticeList()
		{
			// Returns before showing the wait indicator when there is no group, so no indicator is
			// left on screen.
			if (IsHadGroup == false)
				return;
			UIMessageMgr.ShowMsgWait(true);
			var msg = new GameMsg_C2S_Idol_GetNoticeList();
			AppInterface.ClientHandle.SendMsg_Idol_GetNoticeList(msg, OnGetNoticeListResultHandle);
		}
		void OnGetNoticeListResultHandle(GameMsg_S2C_Idol_GetNoticeListRes msg)
		{
			UIMessageMgr.ShowMsgWait(false);
			// The list is emptied, replaced by the server's list and sorted by id in descending
			// order. CheckNoticeRedPointById relies on that order for its Left and Right meaning.
			CurrNoticeList.Clear();
			CurrDayGotRewardCount = msg.m_nGotCount;
			CurrNoticeList = msg.noticeList;
			CurrNoticeList.Sort((a, b) =>
			{
				return -a.noticeId.CompareTo(b.noticeId);
			});
			if (IdolEvent != null)
				IdolEvent(false);
			Messenger.Broadcast(MgsGetNoticeListRes);
		}
		public void SendMsgGetNoticeReward(ushort noticeId)
		{
			UIMessageMgr.ShowMsgWait(true);
			var msg = new GameMsg_C2S_Idol_GetNoticeReward();
			msg.noticeId = noticeId;
			AppInterface.ClientHandle.SendMsg_Idol_GetNoticeReward(msg, OnGetNoticeRewardResultHandle);
		}
		void OnGetNoticeRewardResultHandle(GameMsg_S2C_Idol_GetNoticeRewardRes msg)
		{
			UIMessageMgr.ShowMsgWait(false);
			// The local claimed count goes up only for a non-null response with code 0. Listeners
			// get the response in every case, even when it is null.
			if (msg != null)
			{
				if (msg.code == 0)
				{
					CurrDayGotRewardCount++;
					if (IdolEvent != null)
					{
						IdolEvent(false);
					}
				}
			}
			Messenger<GameMsg_S2C_Idol_GetNoticeRewardRes>.Broadcast(MsgGetNoticeRewardRes, msg);
		}

		public void SendMsgIdolReceiveNotice(ushort noticeId)
		{
			UIMessageMgr.ShowMsgWait(true);
			AppInterface.ClientHandle.SendMsg_Idol_ReceiveNotice(new GameMsg_C2S_Idol_ReceiveNotice(noticeId), SendMsgIdolReceiveNoticeRes);

		}
		void SendMsgIdolReceiveNoticeRes(GameMsg_S2C_Idol_ReceiveNoticeRes msg)
		{
			UIMessageMgr.ShowMsgWait(false);
			Messenger<GameMsg_S2C_Idol_ReceiveNoticeRes>.Broadcast(IdolReceiveNoticeRes, msg);
		}

		/// <summary>
		/// Marks the matching notice Finished and fires IdolEvent(true). An id that is not in the
		/// list is ignored.
		/// </summary>
		private void SetNoticeFinishStatusById(ushort id)
		{
			//获得偶像会的代办中队完成通知的代办id
			if (CurrNoticeList != null)
			{
				for (int i = 0, count = CurrNoticeList.Count; i < count; i++)
				{
					if (id == CurrNoticeList[i].noticeId)
					{
						CurrNoticeList[i].state = EIdolNoticeState.EIdolNoticeState_Finished;
						if (IdolEvent != null)
							IdolEvent(true);
						break;
					}
				}
			}
		}
		private void RegPushMsgFinishNotice(GameMsg_S2C_Idol_NotifyFinisNotice msg)
		{
			if (msg != null)
			{
				SetNoticeFinishStatusById(msg.m_nID);
			}
		}
		#region 偶像组合对战相关
		/// <summary>
		/// True once a battle-info response left usable data, including a cancelled battle. Update
		/// picks its polling rate from it, and IsShowCompeteRedPoint needs it.
		/// </summary>
		private bool m_isGetCompeteMessage;
		/// <summary>
		/// True when some battle music is unfinished and the player can still compete. It drives
		/// the compete red point.
		/// </summary>
		private bool m_isCompeteNotFinish;
		public void SendMsgGetCompeteMessage()
		{
			var msg = new GameMsg_C2S_Idol_BattleInfo();
			AppInterface.ClientHandle.SendMsg_Idol_GetCompeteMessage(msg, OnGetCompeteMessageResultHandle);
		}

		/// <summary>
		/// Checks every debuff row, and the last row whose f_ChampionNum is at or below the win
		/// streak sets the icon, so row order decides the result. Example: rows at [2, 3, 5] and a
		/// streak of 4 match the first two, and the icon of the row at 3 is used. iconName stays
		/// empty when the debuff belongs to another group.
		/// </summary>
		public bool IsConsecutiveWin(uint idolID, ref string iconName)
		{
			bool isChampion = false;
			iconName = string.Empty;
			if (battleDebuff != null && battleDebuff.m_nGroupID == idolID)
			{
				for (int i = 0; i < Config_t_teambattle_debuff.Singleton.Array.Length; i++)
				{
					if (battleDebuff.m_nWinStreak >= Config_t_teambattle_debuff.Singleton.Array[i].f_ChampionNum)
					{
						iconName = Config_t_teambattle_debuff.Singleton.Array[i].f_Icon;
						isChampion = true;
					}
				}
			}
			return isChampion;
		}

		/// <summary>
		/// Takes the discount from the last matching row, the same way IsConsecutiveWin picks its
		/// icon. The box, whose arguments are the win streak and the discount, is shown only when
		/// that discount is not zero.
		/// </summary>
		public void ShowDebuffTipsUI(uint idolID)
		{
			if (battleDebuff != null && battleDebuff.m_nGroupID == idolID)
			{
				uint nDisContViableCharm = 0;
				for (int i = 0; i < Config_t_teambattle_debuff.Singleton.Array.Length; i++)
				{
					if (battleDebuff.m_nWinStreak >= Config_t_teambattle_debuff.Singleton.Array[i].f_ChampionNum)
					{
						nDisContViableCharm = Config_t_teambattle_debuff.Singleton.Array[i].f_MarkDiscount;
					}
				}
				if (nDisContViableCharm != 0)
				{
					UIMessageMgr.ShowMessageBoxOnlyOK(string.Format(Localization.Get("该组合已经{0}连冠了，本周的比赛，只能获得{1}%的总打Call数！"), battleDebuff.m_nWinStreak, nDisContViableCharm));
				}
			}
		}

		IdolBattleDebuff battleDebuff;
		void OnGetCompeteMessageResultHandle(GameMsg_S2C_Idol_BattleInfoRes msg)
		{
			battleDebuff = msg.m_debuff;
			m_competeStage = (EIdolBattleStage)msg.currentStage;
			m_endTime = msg.endTime;
			m_isCompeteNotFinish = false;
			// A stage that has already ended is marked Error. Clearing m_isGetCompeteMessage puts
			// Update on its slow polling path.
			if (isEndTimeTrue == false)
			{
				m_competeType = IdolCompeteType.Error;
				m_isGetCompeteMessage = false;
				Messenger.Broadcast(msg_idolGetCompeteMessageFailed);
				return;
			}
			// Outside sign-up, an empty ranking means the battle was cancelled. The early return
			// keeps the old group dictionary, music list and playoff list, and marks the data as
			// received.
			if (m_competeStage != EIdolBattleStage.EIdolBattleStage_Apply && msg.groupRankDic.Count == 0)
			{
				m_competeType = IdolCompeteType.CompeteCancel;
				Messenger.Broadcast(msg_idolGetCompeteMessageFinish);
				m_isGetCompeteMessage = true;
				return;
			}
			m_competeType = BattleStage2CompeteType((EIdolBattleStage)msg.preStage, m_competeStage);
			m_isJoinCompete = msg.isJoin;
			// Starts out eligible. The checks below can only take this away, and a later check
			// overwrites an earlier hint.
			m_isCanCompete = true;
			cantCompeteHint = "";
			m_competeMusicList.Clear();
			// The music list is rebuilt, and any unfinished entry marks the battle as not finished
			// for the red point.
			foreach (var item in msg.musicList)
			{
				var newMusicInfo = new ClientIdolMusicInfo(item);
				m_competeMusicList.Add(newMusicInfo);
				if (newMusicInfo.isFinish == false)
					m_isCompeteNotFinish = true;
			}
			foreach (var item in msg.groupRankDic)
			{
				// Own rank is looked up only for a group that has joined. A rank key of 17 sets
				// the own stage to WeedOut, and the playoff entries below can override that.
				if (isJoinCompete == true && item.Value.groupId == mineGroupId)
				{
					m_mineGroupCompeteRank = item.Key;
					if (m_mineGroupCompeteRank == 17)
					{
						m_minebattleStage = EIdolBattleStage.EIdolBattleStage_WeedOut;
					}
					break;
				}
			}
			m_competeGroupDic = msg.groupRankDic;

			m_playoffGroupList.Clear();
			for (int i = 0; i < msg.playoffGroupStage.Length; i++)
			{
				// For each playoff slot, the group name and custom-logo flag are looked up in the
				// ranking by group id. A group that is missing from the ranking gets an empty name
				// and keeps the default logo flag.
				var roomName = "";
				foreach (var item in msg.groupRankDic)
				{
					if (item.Value.groupId == msg.playoffGroupStage[i].groupId)
					{
						roomName = item.Value.groupName;
						break;
					}
				}
				var newGroupInfo = new ClientIdolPlayoffGroupInfo(i, msg.playoffGroupStage[i].groupId, roomName, (EIdolBattleStage)msg.playoffGroupStage[i].stage);
				foreach (var item in msg.groupRankDic)
				{
					if (item.Value.groupId == newGroupInfo.groupId)
					{
						newGroupInfo.isCustomLogo = item.Value.isCustomLogo;
						break;
					}
				}
				if (msg.playoffGroupStage[i].groupId == mineGroupId)
				{
					m_minebattleStage = (EIdolBattleStage)msg.playoffGroupStage[i].stage;
				}
				m_playoffGroupList.Add(newGroupInfo);
			}
			// A finished round takes eligibility away but leaves the hint empty. The chain below
			// can still set a hint, for example when there is no group.
			if (competeType == IdolCompeteType.PlayoffEnd ||
				competeType == IdolCompeteType.PlayoffEnd_1 ||
				competeType == IdolCompeteType.PlayoffEnd_2 ||
				competeType == IdolCompeteType.PlayoffEnd_4 ||
				competeType == IdolCompeteType.PlayoffEnd_8)
			{
				m_isCanCompete = false;
				cantCompeteHint = "";
			}
			// The checks run in order: no group, not signed up, then out before the current round,
			// then a ban. Example: an own stage of Sixteen during Playoff_4 gives the IdolNot16
			// hint. The ban check runs only when all earlier checks pass.
			if (IsHadGroup == false)
			{
				m_isCanCompete = false;
				cantCompeteHint = Localization.Get("IdolCompeteNoGroup");
			}
			else if (isJoinCompete == false)
			{
				m_isCanCompete = false;
				cantCompeteHint = Localization.Get("IdolCompeteNotSignUp");
			}
			else if (m_minebattleStage == EIdolBattleStage.EIdolBattleStage_WeedOut &&
					(competeType == IdolCompeteType.Playoff_8 ||
					competeType == IdolCompeteType.Playoff_4 ||
					competeType == IdolCompeteType.Playoff_2 ||
					competeType == IdolCompeteType.Playoff_1))
			{
				m_isCanCompete = false;
				cantCompeteHint = Localization.Get("IdolNotPlayoff");
			}
			else if (m_minebattleStage == EIdolBattleStage.EIdolBattleStage_Sixteen &&
					(competeType == IdolCompeteType.Playoff_4 ||
					competeType == IdolCompeteType.Playoff_2 ||
					competeType == IdolCompeteType.Playoff_1))
			{
				m_isCanCompete = false;
				cantCompeteHint = Localization.Get("IdolNot16");
			}
			else if (m_minebattleStage == EIdolBattleStage.EIdolBattleStage_Eight &&
					(competeType == IdolCompeteType.Playoff_2 ||
					competeType == IdolCompeteType.Playoff_1))
			{
				m_isCanCompete = false;
				cantCompeteHint = Localization.Get("IdolNot8");
			}
			else if (m_minebattleStage == EIdolBattleStage.EIdolBattleStage_Four &&
					competeType == IdolCompeteType.Playoff_1)
			{
				m_isCanCompete = false;
				cantCompeteHint = Localization.Get("IdolNot4");
			}
			else
			{
				int banTime;
				if (ClientIdol.Singleton.roleInfo.IsBan(out banTime))
				{
					m_isCanCompete = false;
					cantCompeteHint = Localization.Get("IdolPlayoffBan");
				}
			}
			// A player who cannot compete never shows an unfinished battle, so the compete red
			// point stays off.
			if (m_isCanCompete == false)
				m_isCompeteNotFinish = false;
			m_isGetCompeteMessage = true;
			if (ArenaEvent != null)
				ArenaEvent(false);
			Messenger.Broadcast(msg_idolGetCompeteMessageFinish);
		}
		public void SendMsgSignUpCompeteMessage()
		{
			UIMessageMgr.ShowMsgWait(true);
			var msg = new GameMsg_C2S_Idol_BattleJoin();
			AppInterface.ClientHandle.SendMsg_Idol_SignUpCompete(msg, OnSignUpCompeteMessageResultHandle);
		}
		void OnSignUpCompeteMessageResultHandle(GameMsg_S2C_Idol_BattleJoinRes msg)
		{
			UIMessageMgr.ShowMsgWait(false);
			// The joined flag is set whatever msg.code is; listeners get the code.
			m_isJoinCompete = true;
			Messenger<uint>.Broadcast(msg_idolSignUpCompeteFinish, msg.code);
		}
		public void SendMsgStartCompeteMessage(uint musicId)
		{
			UIMessageMgr.ShowMsgWait(true);
			var msg = new GameMsg_C2S_Idol_BattleWeedOut();
			msg.musicId = musicId;
			AppInterface.ClientHandle.SendMsg_Idol_StartCompete(msg, OnStartCompeteMessageResultHandle);
		}
		void OnStartCompeteMessageResultHandle(GameMsg_S2C_Idol_BattleWeedOutRes msg)
		{
			UIMessageMgr.ShowMsgWait(false);
			Messenger<uint>.Broadcast(msg_idolStartCompeteFinish, msg.code);
		}
		public void SendMsgStartPlayoffMessage()
		{
			UIMessageMgr.ShowMsgWait(true);
			var msg = new GameMsg_C2S_Idol_BattleChampion();
			AppInterface.ClientHandle.SendMsg_Idol_StartPlayoff(msg, OnStartPlayoffMessageResultHandle);
		}
		void OnStartPlayoffMessageResultHandle(GameMsg_S2C_Idol_BattleChampionRes msg)
		{
			UIMessageMgr.ShowMsgWait(false);
			Messenger<uint>.Broadcast(msg_idolStartPlayoffFinish, msg.code);
		}

		public void SendMsgSearchBattleGroupMessage(List<uint> battleGroupList, EIdolBattleStage stage)
		{
			UIMessageMgr.ShowMsgWait(true);
			var msg = new GameMsg_C2S_Idol_SearchBattleGroup();
			msg.battleGroupList = battleGroupList;
			msg.stage = stage;
			AppInterface.ClientHandle.SendMsg_Idol_SearchBattleGroupMessage(msg, OnSearchBattleGroupMessageResultHandle);
		}
		void OnSearchBattleGroupMessageResultHandle(GameMsg_S2C_Idol_SearchBattleGroupRes msg)
		{
			UIMessageMgr.ShowMsgWait(false);
			Messenger<List<IdolBattleHistory>>.Broadcast(msg_idolSearchBattleGroupMessageFinish, msg.battleGroupList);
		}
		public int GetPlayoffGroupCount(EIdolBattleStage stage)
		{
			int count = 0;
			foreach (var item in m_playoffGroupList)
			{
				if (item.stage == stage)
					count++;
			}
			return count;
		}
		/// <summary>
		/// Turns off eligibility and the unfinished marker together, which hides the compete red
		/// point. cantCompeteHint is left as it was.
		/// </summary>
		public void SetCantCompete()
		{
			m_isCanCompete = false;
			m_isCompeteNotFinish = false;
		}
		#endregion

		#region 偶像商店相关
		/// <summary>
		/// Null until the first exchange-info response and set back to null by ClearData. The
		/// exchange response handler writes into it.
		/// </summary>
		public IdolExchangeInfo IdolExchangeInfo;

		public void SendMsgGetExchangeInfo()
		{
			UIMessageMgr.ShowMsgWait(true);
			AppInterface.ClientHandle.SendMsg_Idol_GetExchangeInfo(new GameMsg_C2S_Idol_GetExchangeInfo(), GetExchangeListRes);
		}

		void GetExchangeListRes(GameMsg_S2C_Idol_GetExchangeInfoRes msg)
		{
			UIMessageMgr.ShowMsgWait(false);
			// A response without exchange data keeps the old data, but listeners are still told.
			if (msg.m_exchange != null)
			{
				IdolExchangeInfo = msg.m_exchange;
			}
			Messenger.Broadcast(MsgGetExchangeListRes);
		}

		/// <summary>
		/// 获取奖励预览列表
		/// </summary>
		/// <param name="type">Type.</param>
		public List<Item_t_teambattle_reward> GetRewardPreviewList(IdolCompeteType type)
		{
			// Type Compete picks battle type 1 rows and type Playoff picks type 2 rows. Any other
			// type gives an empty list. The result is sorted by reward id in ascending order.
			List<Item_t_teambattle_reward> sortRewardList = new List<Item_t_teambattle_reward>();
			foreach (var item in Config_t_teambattle_reward.Singleton.Array)
			{
				if (item.f_BattleType == 1 && type == IdolCompeteType.Compete)
				{
					sortRewardList.Add(item);
				}
				if (item.f_BattleType == 2 && type == IdolCompeteType.Playoff)
				{
					sortRewardList.Add(item);
				}
			}

			sortRewardList.Sort((a, b) =>
			{
				return a.f_RewardID.CompareTo(b.f_RewardID);
			});
			return sortRewardList;
		}

		public void SendMsgExchangeRefresh()
		{
			UIMessageMgr.ShowMsgWait(true);
			AppInterface.ClientHandle.SendMsg_Idol_RefreshExchangeInfo(new GameMsg_C2S_Idol_ExchangeRefresh(), OnExchangeRefreshResHandle);
		}

		void OnExchangeRefreshResHandle(GameMsg_S2C_Idol_ExchangeRefreshRes msg)
		{
			UIMessageMgr.ShowMsgWait(false);
			// The exchange data is replaced only on success; listeners are told either way.
			if (msg.m_nMsgCode == 0)
			{
				IdolExchangeInfo = msg.m_exchange;
			}
			Messenger.Broadcast(MsgExchangeRefreshRes);
		}
		/// <summary>
		/// Holds the id from the most recent SendMsgExchange. The response handler reads it,
		/// because it uses this id when it updates the counters.
		/// </summary>
		private ushort CurrExchangeId;
		public void SendMsgExchange(ushort exchangeID)
		{
			UIMessageMgr.ShowMsgWait(true);
			CurrExchangeId = exchangeID;
			AppInterface.ClientHandle.SendMsg_Idol_RefreshExchangeInfo(new GameMsg_C2S_Idol_ExchangeItem(exchangeID), OnExchangeResHandle);
		}
		/// <summary>
		/// On success, the local purchase counter goes up by one: the daily map when the item has a
		/// daily limit, otherwise the total map when it has a total limit, and nothing when it has
		/// neither. The key is cut to a byte, so id 300 is stored as 44. IdolExchangeInfo must
		/// already be loaded. On failure, the localized text keyed by the code is shown.
		/// </summary>
		void OnExchangeResHandle(GameMsg_S2C_Idol_ExchangeItemRes msg)
		{
			UIMessageMgr.ShowMsgWait(false);
			if (msg.m_nMsgCode == 0)
			{
				var currConfig = Config_t_idolshop.Singleton.GetConfig(CurrExchangeId);
				if (currConfig != null)
				{
					var currID = (byte)CurrExchangeId;
					if (currConfig.f_Limited_Times_PerDay > 0)
					{
						if (ClientIdol.Singleton.IdolExchangeInfo.m_mapDay.ContainsKey(currID))
						{
							ClientIdol.Singleton.IdolExchangeInfo.m_mapDay[currID] += 1;
						}
						else
						{
							ClientIdol.Singleton.IdolExchangeInfo.m_mapDay[currID] = 1;
						}
					}
					else if (currConfig.f_Limited_Times > 0)
					{
						if (ClientIdol.Singleton.IdolExchangeInfo.m_mapTotal.ContainsKey(currID))
						{
							ClientIdol.Singleton.IdolExchangeInfo.m_mapTotal[currID] += 1;
						}
						else
						{
							ClientIdol.Singleton.IdolExchangeInfo.m_mapTotal[currID] = 1;
						}
					}
				}
				Messenger.Broadcast("OnRefreshIdolCoin");
				Messenger<GameMsg_S2C_Idol_ExchangeItemRes, ushort>.Broadcast(MsgExchangeRes, msg, CurrExchangeId);
			}
			else
			{
				UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()));
			}
		}
		#endregion
		#region 登录阶段相关通讯
		/// <summary>
		/// GetOtherPlayerInfoByIdRes receives data only while this listener is registered;
		/// UnRegisterGetOtherPlayerInfo removes it.
		/// </summary>
		public void RegisterGetOtherPlayerInfo()
		{
			Messenger<OtherPlayerInfo>.AddListener("GetOtherRoleInfo", GetOtherPlayerInfoByIdRes);
		}
		public void UnRegisterGetOtherPlayerInfo()
		{
			Messenger<OtherPlayerInfo>.RemoveListener("GetOtherRoleInfo", GetOtherPlayerInfoByIdRes);
		}
		/// <summary>
		/// Appearance data keyed by roleId. It also holds the player's own entry after a group is
		/// created, and GetCombinationPosById orders its keys.
		/// </summary>
		public Dictionary<uint, IdolCombinationData> dicOtherPlayerData = new Dictionary<uint, IdolCombinationData>();
		public void ClearOtherPlayerInfo()
		{
			dicOtherPlayerData.Clear();
		}
		public void GetOtherPlayerInfoById(uint roleId)
		{
			ClientPlayer.Singleton.GetOtherPlayerInfoAsync(roleId);
		}

		void GetOtherPlayerInfoByIdRes(OtherPlayerInfo otherInfo)
		{
			// A roleId seen for the first time gets a full record. For one already cached, only
			// the equipment is refreshed, so name, level and VIP keep the values from the first
			// record. The broadcast fires in both cases.
			if (dicOtherPlayerData.ContainsKey(otherInfo.RoleID) == false)
			{
				var data = new IdolCombinationData();
				data.roleId = otherInfo.RoleID;
				data.modelId = otherInfo.ModelID;
				data.sexType = otherInfo.RoleSex;
				data.equip = otherInfo.Equip;
				data.roleName = otherInfo.Name;
				data.roleLevel = otherInfo.Level;
				data.vipLevel = otherInfo.VipLevel;
				data.isHideVIP = otherInfo.IsHideVIP;
				data.danceGroupName = otherInfo.DanceGroupName;
				data.nameColorChange = otherInfo.NameColorChange;
				dicOtherPlayerData.Add(data.roleId, data);
			}
			else
			{
				var data = dicOtherPlayerData[otherInfo.RoleID];
				data.equip = otherInfo.Equip;
			}
			Messenger.Broadcast(MsgGetCombinationOtherPlayerDataRes);
		}
		public void RemoveMemberOtherPlayerInfoById(uint roleId)
		{
			if (dicOtherPlayerData.ContainsKey(roleId))
			{
				dicOtherPlayerData.Remove(roleId);
			}
		}

		#endregion
		#region 偶像值班表
		/// <summary>
		/// Finds the start of the current server week by taking away today's elapsed seconds and
		/// then DayOfWeek whole days; Sunday is 0, so the week starts on Sunday at midnight.
		/// Example: Wednesday at 10:00 goes back 10 hours and 3 days. The arithmetic treats
		/// SavedServerTime and CurDtServerTime as the same moment. The end is exactly 7 days later.
		/// </summary>
		public string GetCurrWeekSeequallyonRange()
		{
			int timeStamp = ClientPlayer.Singleton.SavedServerTime;

			TimeSpan timeSpanOfDay = ClientPlayer.Singleton.CurDtServerTime.TimeOfDay;
			int currTimeInDayTimeStamp = (int)Math.Floor(timeSpanOfDay.TotalSeconds);
			int currDayOfWeek = (int)(ClientPlayer.Singleton.CurDtServerTime.DayOfWeek);
			int firstDayTimeStamp = timeStamp - currTimeInDayTimeStamp - currDayOfWeek * (24 * 60 * 60);
			int lastDayTimeStamp = firstDayTimeStamp + (24 * 60 * 60 * 7);

			DateTime firstDateTime = CommonFunc.ConvertIntDateTime(firstDayTimeStamp);
			DateTime lastDateTime = CommonFunc.ConvertIntDateTime(lastDayTimeStamp);

			string firstTimeStamp = String.Format(CommonFunc.TimeFormat_2, firstDateTime.Year, firstDateTime.Month, firstDateTime.Day);
			string lastTimeStamp = String.Format(CommonFunc.TimeFormat_2, lastDateTime.Year, lastDateTime.Month, lastDateTime.Day);

			return String.Format("{0} - {1}", firstTimeStamp, lastTimeStamp);
		}
		#endregion

		#region 偶像王座
		public void SendMsgGetThroneChampionInfo()
		{
			UIMessageMgr.ShowMsgWait(true);
			AppInterface.ClientHandle.SendMsg_Idol_ChampionInfo(new GameMsg_C2S_Idol_ChampionInfo(), GetThroneChampionInfoRes);

		}
		public IdolThroneInfo throneInfo;
		void GetThroneChampionInfoRes(GameMsg_S2C_Idol_ChampionInfoRes msg)
		{
			UIMessageMgr.ShowMsgWait(false);
			// Replaced by a fresh object on every response.
			throneInfo = new IdolThroneInfo(msg);
			Messenger.Broadcast(MsgGetThroneChampionInfoRes);
		}

		public void SendMsgWorshipChampion(uint roleId)
		{
			UIMessageMgr.ShowMsgWait(true);
			AppInterface.ClientHandle.SendMsg_Idol_WorshipChampion(new GameMsg_C2S_Idol_Worship(roleId), WorshipChampionRes);
		}

		void WorshipChampionRes(GameMsg_S2C_Idol_WorshipRes msg)
		{
			UIMessageMgr.ShowMsgWait(false);
			// On success the worship is written into throneInfo, so throne info must have been
			// fetched before worshipping.
			if (msg.m_nMsgCode == 0)
			{
				throneInfo.m_nWorshipID = msg.m_nWorshipID;
				throneInfo.RefreshWorshipCountById(msg.m_nWorshipID);
			}
			Messenger<GameMsg_S2C_Idol_WorshipRes>.Broadcast(MsgWorshipChampionRes, msg);
		}

		#endregion
		#region 偶像王路
		/// <summary>
		/// 当前事件ID
		/// </summary>
		public uint CurIdolRoadEventID
		{
			// Set by SendMsgIdolEnterRoom before the request goes out, so the chosen event is
			// known before the server answers.
			get; set;
		}
		/// <summary>
		/// 偶像王路
		/// </summary>
		/// <value>The idol road info.</value>
		public IdolRoleRoad IdolRoadInfo { get; private set; }

		/// <summary>
		/// On failure the previous road info is kept; it is still null if no request has succeeded
		/// yet.
		/// </summary>
		private void SendMsgSyncIdolRoadInfoRes(GameMsg_S2C_Idol_RoadInfoRes msg)
		{
			UIMessageMgr.ShowMsgWait(false);
			if (msg.m_nMsgCode == 0)
			{
				IdolRoadInfo = msg.m_idolRoad;
			}
			else
			{
				UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()));
			}
		}

		/// <summary>
		/// Always false until road info has arrived.
		/// </summary>
		public bool HasDoneEvent(uint eventID)
		{
			if (IdolRoadInfo == null)
			{
				return false;
			}
			return IdolRoadInfo.m_setFinishEvent.Contains(eventID);
		}
		/// <summary>
		/// 当前剧情章节关卡完成数，已消灭的事件数量
		/// </summary>
		public uint GetFinishedEventCountByID(uint chapterID)
		{
			Item_t_idolroad_chapter configChapter = Config_t_idolroad_chapter.Singleton.GetConfigById(chapterID);
			uint finishedEventCount = 0;
			if (configChapter != null)
			{
				List<Item_t_idolroad_level> levelList = configChapter.SortedLevelList;
				for (int i = 0; i < levelList.Count; i++)
				{
					for (int j = 0; j < levelList[i].EventList.Count; j++)
					{
						if (this.HasDoneEvent(configChapter.SortedLevelList[i].EventIDList[j]))
						{
							finishedEventCount++;
						}
					}
				}
			}
			return finishedEventCount;
		}
		/// <summary>
		/// 当前剧情章节关卡 剧情总数，全部剧情
		/// </summary>
		public uint GetEventCountByID(uint chapterID)
		{
			Item_t_idolroad_chapter configChapter = Config_t_idolroad_chapter.Singleton.GetConfigById(chapterID);
			uint finishedEventCount = 0;
			if (configChapter != null)
			{
				finishedEventCount = (uint)configChapter.SortedLevelList.Count;
			}
			return finishedEventCount;
		}

		/// <summary>
		/// 偶像王号 进入等等界面
		/// </summary>
		public void SendMsgIdolEnterRoom(uint m_nEventID)
		{
			UIMessageMgr.ShowMsgWait(true);
			//预存储
			ClientIdol.Singleton.CurIdolRoadEventID = m_nEventID;
			AppInterface.ClientHandle.SendMsg_Idol_RoadEnter(new GameMsg_C2S_Idol_RoadEnter(m_nEventID), SendMsgIdolEnterRoomRes);
		}
		private void SendMsgIdolEnterRoomRes(GameMsg_S2C_Idol_RoadEnterRes msg)
		{
			UIMessageMgr.ShowMsgWait(false);
			// A type 0 event opens the dance room. Any other type is a timed event: its id and
			// time are stored in the road info and the start UI is refreshed. Code 5165 gets its
			// own tip, and other codes show their localized text.
			if (msg.m_nMsgCode == 0)
			{
				Item_t_idolroad_event configEvent = Config_t_idolroad_event.Singleton.GetItemById(msg.m_nEventID);
				if (configEvent != null)
				{
					if (configEvent.f_Event_Type == 0)
					{
						Messenger.Broadcast(Str_EnterIdolDanceRoom);

					}
					else
					{
						ClientIdol.Singleton.IdolRoadInfo.m_nEventID = msg.m_nEventID;
						ClientIdol.Singleton.IdolRoadInfo.m_nTime = msg.m_nTime;
						UIMessageMgr.ShowMessageBox(MsgBoxType.OK, configEvent.f_Event_Name + Localization.Get("进行中...\n(继续点击开始按钮,可使用道具加速哦)"), null, null);
						Messenger.Broadcast(Str_RefreshIdolEventStartUI);
					}
				}
			}
			else if (msg.m_nMsgCode == 5165)
			{
				UIMessageMgr.ShowMessageTips(Localization.Get("你的偶像正能量不足"));
			}
			else
			{
				UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()));
			}
		}
		/// <summary>
		/// 偶像王号 开始进入舞蹈
		/// </summary>
		public void SendMsgIdolStartDance()
		{
			UIMessageMgr.ShowMsgWait(true);
			AppInterface.ClientHandle.SendMsg_Idol_RoadStart(new GameMsg_C2S_Idol_RoadStart(), SendMsgIdolStartDanceRes);
		}
		private void SendMsgIdolStartDanceRes(GameMsg_S2C_Idol_RoadStartRes msg)
		{
			UIMessageMgr.ShowMsgWait(false);
			// Only failures are handled here; on success nothing local changes.
			if (msg.m_nMsgCode != 0)
			{
				if (msg.m_nMsgCode == 5165)
				{
					UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("{0}的偶像正能量已用完(已通知TA)"), msg.m_strName));

				}
				else
				{
					UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()));
				}

			}
		}
		/// <summary>
		/// 偶像王号 加速
		/// </summary>
		public void SendMsgUseIdolEventSpeedUp(uint itemID, uint eventID)
		{
			UIMessageMgr.ShowMsgWait(true);
			AppInterface.ClientHandle.SendMsg_Idol_RoadSpeed(new GameMsg_C2S_Idol_RoadSpeed(itemID, eventID), SendMsgUseIdolEventSpeedUpRes);
		}

		private void SendMsgUseIdolEventSpeedUpRes(GameMsg_S2C_Idol_RoadSpeedRes msg)
		{
			UIMessageMgr.ShowMsgWait(false);
			// The speed-up broadcast comes first. Only type 1 events then store the new id and
			// time from the response.
			if (msg.m_nMsgCode == 0)
			{
				Messenger.Broadcast(Str_UseIdolEventSpeedUpSuccess);

				Item_t_idolroad_event configEvent = Config_t_idolroad_event.Singleton.GetItemById(msg.m_nEventID);
				if (configEvent != null)
				{
					if (configEvent.f_Event_Type == 1)
					{
						ClientIdol.Singleton.IdolRoadInfo.m_nEventID = msg.m_nEventID;
						ClientIdol.Singleton.IdolRoadInfo.m_nTime = msg.m_nTime;
						UIMessageMgr.ShowMessageTips(Localization.Get("加速成功"));
					}
				}
			}
			else
			{
				UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()));
			}
		}

		private void NotifyIdolRoadReducePoint(GameMsg_S2C_Idol_RoadReducePoint msg)
		{
			// Ignored until road info has arrived. Otherwise the left points are overwritten and
			// the energy UI is told to refresh.
			if (ClientIdol.Singleton.IdolRoadInfo != null)
			{
				ClientIdol.Singleton.IdolRoadInfo.m_daily.m_nLeftPoint = msg.m_nLeftPoint;
				if (ClientIdol.Singleton.IdolRoadInfo.m_daily.m_nLeftPoint < 0)
				{
					ClientIdol.Singleton.IdolRoadInfo.m_daily.m_nLeftPoint = 0;
				}
				Messenger.Broadcast("Str_OnRefreshIdolEnergyHandle");
			}
		}

		/// <summary>
		/// 偶像王号 领取章节奖励
		/// </summary>
		public void SendMsgIdolRoadReward(uint chapterID, uint eventNum)
		{
			UIMessageMgr.ShowMsgWait(true);
			// Kept in fields because the response handler uses them to record what was claimed.
			this.chapterID = chapterID;
			this.eventNum = eventNum;
			AppInterface.ClientHandle.SendMsg_Idol_RoadReward(new GameMsg_C2S_Idol_RoadReward(chapterID, eventNum), SendMsgIdolRoadRewardRes);
		}

		uint chapterID;
		uint eventNum;

		private void SendMsgIdolRoadRewardRes(GameMsg_S2C_Idol_RoadRewardRes msg)
		{
			UIMessageMgr.ShowMsgWait(false);
			if (msg.m_nMsgCode == 0)
			{
				// Creates the chapter's list when it is missing or null, then records the claimed
				// event number in it.
				if (ClientIdol.Singleton.IdolRoadInfo.m_daily.m_mapReard.ContainsKey(chapterID) == false ||
					ClientIdol.Singleton.IdolRoadInfo.m_daily.m_mapReard[chapterID] == null)
				{
					ClientIdol.Singleton.IdolRoadInfo.m_daily.m_mapReard[chapterID] = new List<uint>();
				}
				ClientIdol.Singleton.IdolRoadInfo.m_daily.m_mapReard[chapterID].Add(eventNum);
				Messenger<uint, uint, List<RewardItemElem>>.Broadcast(Str_GetIdolChapterSucess, chapterID, eventNum, msg.m_listRewards);
			}
			else
			{
				UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()));
			}
		}

		/// <summary>
		/// 发送消息 获取事件奖励
		/// </summary>
		public void SendMsgGetIdolEventReward()
		{
			UIMessageMgr.ShowMsgWait(true);
			AppInterface.ClientHandle.SendMsg_Idol_RoadEventReward(new GameMsg_C2S_Idol_EventReward(), SendMsgGetIdolEventRewardRes);
		}

		public void GetIdolEventReward()
		{
			// Shares its response handler with SendMsgGetIdolEventReward but shows no wait
			// indicator first.
			AppInterface.ClientHandle.SendMsg_Idol_RoadEventReward(SendMsgGetIdolEventRewardRes);
		}
		private void SendMsgGetIdolEventRewardRes(GameMsg_S2C_Idol_EventRewardRes msg)
		{
			UIMessageMgr.ShowMsgWait(false);
			if (msg.m_nMsgCode == 0)
			{
				// The event is recorded once, the current event and its time are cleared, and the
				// reward window opens. Then the count of the item named in the first row's
				// f_Activity_Drop_Limit is added to today's drop number. The broadcast string
				// equals the value of Str_GetIdolEventRewardSuccess.
				if (ClientIdol.Singleton.IdolRoadInfo.m_setFinishEvent.Contains(msg.m_nEventID) == false)
				{
					ClientIdol.Singleton.IdolRoadInfo.m_setFinishEvent.Add(msg.m_nEventID);
				}
				ClientIdol.Singleton.IdolRoadInfo.m_nTime = 0;
				ClientIdol.Singleton.IdolRoadInfo.m_nEventID = 0;
				Modules.UI.UI_ItemRewardWnd.Create(msg.m_listReward, Modules.UI.UIFlag.none);
				Item_t_activity_idolroad_constant[] dropLimitItems = Config_t_activity_idolroad_constant.Singleton.Array;
				if (dropLimitItems.Length > 0)
				{
					GameHelper.RewardItem itemLimitReward = GameHelper.ParseReward(dropLimitItems[0].f_Activity_Drop_Limit);
					foreach (RewardItemElem elem in msg.m_listReward)
					{
						if (elem.m_nItemID == itemLimitReward.ItemID)
						{
							ClientIdol.Singleton.IdolRoadInfo.m_daily.m_nDropNum += elem.m_nCount;
						}
					}
				}
				Messenger.Broadcast("Str_GetIdolEventRewardSuccess");
			}
			else
			{
				UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()));
			}
		}
		/// <summary>
		/// 偶像王号 购买偶像正能量
		/// </summary>
		public void SendMsgBuyIdolEnergy(byte buyCount)
		{
			UIMessageMgr.ShowMsgWait(true);
			AppInterface.ClientHandle.SendMsg_Idol_RoadBuyEnergy(new GameMsg_C2S_Idol_BuyPoint(buyCount), SendMsgBuyIdolEnergyRes);
		}
		private void SendMsgBuyIdolEnergyRes(GameMsg_S2C_Idol_BuyPointRes msg)
		{
			UIMessageMgr.ShowMsgWait(false);
			if (msg.m_nMsgCode == 0)
			{
				// The buy count is taken from the server, not added up locally.
				IdolRoadInfo.m_daily.m_nBuyNum = msg.m_nBuyNum;
				UIMessageMgr.ShowMessageTips(Localization.Get("购买成功"));
				Messenger.Broadcast("Str_OnRefreshIdolEnergyHandle");
			}
			else
			{
				UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()));
			}
		}
		#endregion
		#region 红点相关
		public bool IsShowApplyRedPoint()
		{
			if (IsHadGroup && CurrApplyList.Count > 0)
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// During sign-up, a group that has not joined shows the dot until the sign-up window has
		/// been entered. Otherwise the dot is shown only while some music is unfinished and the
		/// type is Compete or one of the Playoff_ rounds.
		/// </summary>
		public bool IsShowCompeteRedPoint()
		{
			if (IsHadGroup && m_isGetCompeteMessage)
			{
				if (competeType == IdolCompeteType.SignUp && m_isJoinCompete == false)
				{
					return !isEnterSignUpWnd;
				}
				else if (m_isCompeteNotFinish)
				{
					if (competeType == IdolCompeteType.Compete ||
						competeType == IdolCompeteType.Playoff_8 ||
						competeType == IdolCompeteType.Playoff_4 ||
						competeType == IdolCompeteType.Playoff_2 ||
						competeType == IdolCompeteType.Playoff_1)
					{
						return true;
					}
				}
			}
			return false;
		}
		public bool IsShowNoticeRedPoint()
		{
			return (IsHadGroup && HadGotAllNoticeReward && HasExtractRewardNotice());
		}
		#endregion

		#region 进入对战界面
		/// <summary>
		/// Read by IsShowCompeteRedPoint; once it is true, the sign-up dot stays hidden.
		/// </summary>
		public bool isEnterSignUpWnd;
		public bool isEnterCompeteWnd;
		/// <summary>
		/// Empty when the player can compete or when the round is over; otherwise set to a
		/// localized reason by the battle-info handler.
		/// </summary>
		public string cantCompeteHint;

		public bool isOtherSceneToIdolScene;
		public bool isDanceEndToCompetePanel;

		public bool isOtherSceneToIdolRoad;

		#endregion

		#region 物品的事件

		/// <summary>
		/// Fired with true when something new needs attention, such as an added application or a
		/// finished notice, and with false after removals, claims or list refreshes.
		/// </summary>
		public System.Action<bool> IdolEvent;

		/// <summary>
		/// Fired with false at the end of each full battle-info response.
		/// </summary>
		public System.Action<bool> ArenaEvent;

		#endregion

		/// <summary>
		/// Call counter used by Update for both polling rates; it goes back to 0 each time a
		/// threshold is reached.
		/// </summary>
		uint m_refreshCount;
	}
}
