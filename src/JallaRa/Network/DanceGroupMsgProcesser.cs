/*
 * Routes server-to-client dance group and god messages to handler delegates that other client code
 * assigns. RegMsgConstruct registers a CreateMsg factory for each GameMsgType with the CGameClient
 * singleton's message map. ContainsMsgProcesser claims message ids by their high byte. DispatchMsg
 * takes a built GameMsgBase, finds the branch whose type matches, casts the message with as, and
 * invokes the matching public field if it is set. The handler fields are the only per-instance
 * state: they start null, a message whose handler is null is dropped silently, and a type with no
 * branch is logged as a warning.
 */
using System;
using JallaRa;
using static JallaRa.CClientCore;
using JallaRa.Network.Utility;

namespace JallaRa.Network
{
    /// <summary>
    /// Each handler is a public delegate field, not an event, so any code can replace it with =
    /// (which discards handlers chained earlier), chain another with +=, set it to null, or invoke
    /// it directly. DispatchMsg runs whatever value a field holds when the message arrives, so a
    /// handler assigned after a message was dispatched never sees that message.
    /// </summary>
    public class DanceGroupMsgProcesser : JallaRa.Network.IMsgProcesser
    {
        /// <summary>
        /// Invoked for MSG_S2C_DanceGroup_SyncInfo with the message cast to
        /// GameMsg_S2C_DanceGroup_SyncInfo. Like every field in this class, it stays null until
        /// outside code assigns it.
        /// </summary>
        public PushDanceGroup_SyncInfo pushDanceGroup_SyncInfo;
        /// <summary>
        /// Invoked for MSG_S2C_DanceGroup_SyncFacility. This is separate from
        /// pushMsgDanceGroupUpdateFacility, which receives MSG_S2C_DanceGroup_NotifyUpdateFacility.
        /// </summary>
        public PushMsgDanceGroup_SyncFacility pushMsgDanceGroup_SyncFacility;
        /// <summary>
        /// Invoked for MSG_S2C_DanceGroup_GetListRes. From here on, most field names drop the
        /// type's DanceGroup_ prefix, so match a field to its message through DispatchMsg rather
        /// than by the name.
        /// </summary>
        public DanceGroup_GetListRes danceGroup_GetListRes;
        public DanceGroup_GetSelfApplyListRes getSelfApplyListRes;
        public DanceGroup_SearchGroupRes searchGroupRes;
        public DanceGroup_ApplyRes applyRes;
        /// <summary>
        /// Receives MSG_S2C_DanceGroup_AutoApplyRes in DispatchMsg. Its type is
        /// DanceGroup_AutoApplyRes, not the Action&lt;GameMsg_S2C_DanceGroup_AutoApplyRes&gt; field
        /// declared further down.
        /// </summary>
        public DanceGroup_AutoApplyRes autoApplyRes;
        public DanceGroup_CancelApplyRes cancelApplyRes;
        /// <summary>
        /// Receives MSG_S2C_DanceGroup_CreateRes. The field name does not follow the message name,
        /// so search for the message type when tracing where creation replies go.
        /// </summary>
        public DanceGroup_CreateResRes createResRes;
        public DanceGroup_RenameRes renameRes;
        /// <summary>
        /// Receives the MSG_S2C_DanceGroup_NotifyRename push. It is distinct from renameRes above,
        /// which DispatchMsg calls for MSG_S2C_DanceGroup_RenameRes.
        /// </summary>
        public PushMsgDanceGroupRename pushMsgDanceGroupRename;
        public DanceGroup_UpdateAnnouncementRes updateAnnouncementRes;
        public PushMsgDanceGroupUpdateAnnouncement pushMsgDanceGroupUpdateAnnouncement;
        public DanceGroup_AddTitleRes addTitleRes;
        public DanceGroup_UpdateTitleRes updateTitleRes;
        public PushMsgDanceGroupUpdateTitle pushMsgDanceGroupUpdateTitle;
        /// <summary>
        /// Receives MSG_S2C_DanceGroup_RemoveTitleRes even though its name lacks the Res suffix the
        /// neighbouring reply fields carry.
        /// </summary>
        public DanceGroup_RemoveTitleRes removeTitle;
        public PushMsgDanceGroupRemoveTitle pushMsgDanceGroupRemoveTitle;
        public DanceGroup_ChangeLeaderRes changeLeaderRes;
        public PushMsgDanceGroupChangeLeader pushMsgDanceGroupChangeLeader;
        public DanceGroup_DismissRes dismissRes;
        public PushMsgDanceGroupDismiss pushMsgDanceGroupDismiss;
        public DanceGroup_SendMailRes sendMailRes;
        public DanceGroup_AssignTitleRes assignTitleRes;
        public PushMsgDanceGroupAssignTitle pushMsgDanceGroupAssignTitle;
        public DanceGroup_KickMemberRes kickMemberRes;
        /// <summary>
        /// Invoked for MSG_S2C_DanceGroup_NotifyMemberOut. The field name is used exactly as
        /// written in DispatchMsg.
        /// </summary>
        public PushMsgDanceGroupemberOut pushMsgDanceGroupemberOut;
        /// <summary>
        /// Invoked for MSG_S2C_DanceGroup_NotifyResetContribute.
        /// </summary>
        public PushMsgDanceGroupResetContribute pushMsgDanceGroupResetContribute;
        /// <summary>
        /// Receives MSG_S2C_DanceGroup_GetApplyListRes. This is the group-side list, as opposed to
        /// getSelfApplyListRes, which gets MSG_S2C_DanceGroup_GetSelfApplyListRes.
        /// </summary>
        public DanceGroup_GetApplyListRes getApplyList;
        public DanceGroup_ReplyApplyRes replyApplyRes;
        public DanceGroup_BatchReplyApplyRes batchReplyApplyRes;
        /// <summary>
        /// Invoked for MSG_S2C_DanceGroup_NotifyApplyInvalid.
        /// </summary>
        public PushMsgDanceGroupeApplyApplyInvalid pushMsgDanceGroupeApplyApplyInvalid;
        /// <summary>
        /// Invoked for MSG_S2C_DanceGroup_UpdateMemberInfo. That type name has no Notify prefix,
        /// but it is routed to this push-style field.
        /// </summary>
        public PushMsgDanceGroupeUpdateMemberInfo pushMsgDanceGroupeUpdateMemberInfo;
        /// <summary>
        /// Invoked for MSG_S2C_DanceGroup_NotifyMemberIn. It is the counterpart of
        /// pushMsgDanceGroupemberOut.
        /// </summary>
        public PushMsgDanceGroupeMemberIn pushMsgDanceGroupeMemberIn;
        public DanceGroup_GetApplySettingRes getApplySettingRes;
        public DanceGroup_UpdateApplySettingRes updateApplySettingRes;
        public DanceGroup_GetRecordListRes getRecordListRes;
        /// <summary>
        /// signRes and drawLotsRes receive MSG_S2C_DanceGroup_SignRes and
        /// MSG_S2C_DanceGroup_DrawLotsRes. DispatchMsg tests DrawLotsRes first, which changes
        /// nothing as long as the two type values differ.
        /// </summary>
        public DanceGroupSignRes signRes;
        public DanceGroupDrawLotsRes drawLotsRes;
        public DanceGroupUpdateFacilityRes updateFacilityRes;
        public PushMsgDanceGroupUpdateFacility pushMsgDanceGroupUpdateFacility;
        /// <summary>
        /// Receives MSG_S2C_DanceGroup_QuitRes.
        /// </summary>
        public DanceGroupQuitHandle danceGroupQuitHandle;
        /// <summary>
        /// From here on the handlers are plain Action&lt;T&gt; over the message class. DispatchMsg
        /// casts inline for these, inside the null check.
        /// </summary>
        public Action<GameMsg_S2C_DanceGroup_NotifyApply> notifyApply;
        public Action<GameMsg_S2C_DanceGroup_NotifyCancelApply> notifyCancelApply;

        /// <summary>
        /// Invoked for MSG_S2C_God_AddExpRes.
        /// </summary>
        public Action<GameMsg_S2C_God_AddExpRes> addGodExpRes;
        /// <summary>
        /// Invoked for MSG_S2C_God_SyncLevel. The field name mentions exp as well, but the message
        /// routed to it is the level sync.
        /// </summary>
        public Action<GameMsg_S2C_God_SyncLevel> syncGodExpAndLevel;
        public Action<GameMsg_S2C_God_UpgradeRes> godUpgradeRes;
        /// <summary>
        /// Invoked for MSG_S2C_God_SyncID.
        /// </summary>
        public Action<GameMsg_S2C_God_SyncID> syncNewGodId;

        /// <summary>
        /// These seven fields take the messages registered in the sacrifice region of
        /// RegMsgConstruct. getSacrificeRankRes is reached through the enum member
        /// MSG_S2C_GodSacrificeRankRes, whose spelling differs from its class
        /// GameMsg_S2C_God_GetSacrificeRankRes.
        /// </summary>
        public Action<GameMsg_S2C_God_GetSacrificeInfoRes> getSacrificeInfoRes;
        public Action<GameMsg_S2C_God_SyncSacrificeInfo> syncSacrificeInfoRes;
        public Action<GameMsg_S2C_God_GetSacrificeRankRes> getSacrificeRankRes;
        public Action<GameMsg_S2C_God_BuySacrificeCountRes> buySacrificeCountRes;
        public Action<GameMsg_S2C_God_GetStageInfoRes> getStageInfoRes;
        public Action<GameMsg_S2C_God_SacrificeRes> sacrificeRes;
        public Action<GameMsg_S2C_God_SendStageReward> sendStageRewardRes;

        /// <summary>
        /// These four fields take the pray-region messages. godPrayRes is reached through the enum
        /// member MSG_S2C_GodPrayRes, which maps to class GameMsg_S2C_God_PrayRes.
        /// </summary>
        public Action<GameMsg_S2C_God_GetPrayInfoRes> getPrayInfoRes;
        public Action<GameMsg_S2C_God_PrayRes> godPrayRes;
        public Action<GameMsg_S2C_God_SyncBlessRewardID> godSyncBlessReward;
        public Action<GameMsg_S2C_God_SyncBlessPoint> godSyncBlessPoint;

        /// <summary>
        /// Invoked for MSG_S2C_DanceGroup_ThrowSoapRes and MSG_S2C_DanceGroup_PickUpSoapRes
        /// respectively.
        /// </summary>
        public Action<GameMsg_S2C_DanceGroup_ThrowSoapRes> throwSoapRes;
        public Action<GameMsg_S2C_DanceGroup_PickUpSoapRes> pickUpSoapRes;
        /// <summary>
        /// Invoked for the enum member MSG_S2C_DanceGroup_VotingRes. That member is built as class
        /// GameMsg_S2C_DanceGroup_VoteRes, so the enum and class names differ.
        /// </summary>
        public Action<GameMsg_S2C_DanceGroup_VoteRes> danceGroupGetVoteRes;
        public Action<GameMsg_S2C_DanceGroup_RequestVotesRes> danceGroupRequestVotesRes;
        public Action<GameMsg_S2C_DanceGroup_AutoApplyRes> danceGroup_AutoApplyRes;
        /// <summary>
        /// Capitalised, unlike the other fields. It is invoked for
        /// MSG_S2C_DanceGroup_NotifyChangedPhoto, the last branch before the warning fallback.
        /// </summary>
        public Action<GameMsg_S2C_DanceGroup_NotifyChangedPhoto> NotifyChangedPhoto;

        /// <summary>
        /// Registers, with the CGameClient singleton's msgMap, each server message type this class
        /// routes, paired with the static CreateMsg of the class DispatchMsg later casts it to. The
        /// pairing must match: if a type id were registered with a different class's factory, the
        /// as-cast in DispatchMsg would yield null and the handler would be called with null. The
        /// method reads no fields of this instance, so it can run before or after handlers are
        /// assigned.
        /// </summary>
        public void RegMsgConstruct()
        {
            #region GWStage_xxx
            // Each call hands the map one type id plus its factory method group. Calls to
            // AddMsgConstructer are the only code in this method.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroup_SyncInfo, GameMsg_S2C_DanceGroup_SyncInfo.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroup_SyncFacility, GameMsg_S2C_DanceGroup_SyncFacility.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroup_GetListRes, GameMsg_S2C_DanceGroup_GetListRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroup_GetSelfApplyListRes, GameMsg_S2C_DanceGroup_GetSelfApplyListRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroup_SearchGroupRes, GameMsg_S2C_DanceGroup_SearchGroupRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroup_ApplyRes, GameMsg_S2C_DanceGroup_ApplyRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroup_CancelApplyRes, GameMsg_S2C_DanceGroup_CancelApplyRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroup_CreateRes, GameMsg_S2C_DanceGroup_CreateRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroup_RenameRes, GameMsg_S2C_DanceGroup_RenameRes.CreateMsg);
            // Notify types are registered right after the reply type they relate to, as in
            // RenameRes followed by NotifyRename. DispatchMsg keeps the same order.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroup_NotifyRename, GameMsg_S2C_DanceGroup_NotifyRename.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroup_UpdateAnnouncementRes, GameMsg_S2C_DanceGroup_UpdateAnnouncementRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroup_NotifyUpdateAnnouncement, GameMsg_S2C_DanceGroup_NotifyUpdateAnnouncement.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroup_AddTitleRes, GameMsg_S2C_DanceGroup_AddTitleRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroup_UpdateTitleRes, GameMsg_S2C_DanceGroup_UpdateTitleRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroup_NotifyUpdateTitle, GameMsg_S2C_DanceGroup_NotifyUpdateTitle.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroup_RemoveTitleRes, GameMsg_S2C_DanceGroup_RemoveTitleRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroup_NotifyRemoveTitle, GameMsg_S2C_DanceGroup_NotifyRemoveTitle.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroup_ChangeLeaderRes, GameMsg_S2C_DanceGroup_ChangeLeaderRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroup_NotifyChangeLeader, GameMsg_S2C_DanceGroup_NotifyChangeLeader.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroup_DismissRes, GameMsg_S2C_DanceGroup_DismissRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroup_NotifyDismiss, GameMsg_S2C_DanceGroup_NotifyDismiss.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroup_SendMailRes, GameMsg_S2C_DanceGroup_SendMailRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroup_AssignTitleRes, GameMsg_S2C_DanceGroup_AssignTitleRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroup_NotifyAssignTitle, GameMsg_S2C_DanceGroup_NotifyAssignTitle.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroup_KickMemberRes, GameMsg_S2C_DanceGroup_KickMemberRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroup_NotifyMemberOut, GameMsg_S2C_DanceGroup_NotifyMemberOut.CreateMsg);
            // NotifyResetContribute has no reply counterpart here. It is routed only to
            // pushMsgDanceGroupResetContribute.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroup_NotifyResetContribute, GameMsg_S2C_DanceGroup_NotifyResetContribute.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroup_GetApplyListRes, GameMsg_S2C_DanceGroup_GetApplyListRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroup_ReplyApplyRes, GameMsg_S2C_DanceGroup_ReplyApplyRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroup_BatchReplyApplyRes, GameMsg_S2C_DanceGroup_BatchReplyApplyRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroup_NotifyApplyInvalid, GameMsg_S2C_DanceGroup_NotifyApplyInvalid.CreateMsg);
            // UpdateMemberInfo is registered among the Notify types. Its enum member has no Notify
            // in its name.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroup_UpdateMemberInfo, GameMsg_S2C_DanceGroup_UpdateMemberInfo.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroup_NotifyMemberIn, GameMsg_S2C_DanceGroup_NotifyMemberIn.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroup_GetApplySettingRes, GameMsg_S2C_DanceGroup_GetApplySettingRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroup_UpdateApplySettingRes, GameMsg_S2C_DanceGroup_UpdateApplySettingRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroup_GetRecordListRes, GameMsg_S2C_DanceGroup_GetRecordListRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroup_SignRes, GameMsg_S2C_DanceGroup_SignRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroup_DrawLotsRes, GameMsg_S2C_DanceGroup_DrawLotsRes.CreateMsg);

            // The facility update reply and push are registered together, and QuitRes follows, all
            // still inside the first region.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroup_UpdateFacilityRes, GameMsg_S2C_DanceGroup_UpdateFacilityRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroup_NotifyUpdateFacility, GameMsg_S2C_DanceGroup_NotifyUpdateFacility.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroup_QuitRes, GameMsg_S2C_DanceGroup_QuitRes.CreateMsg);
            #endregion

            #region Soap
            // The soap region also carries the NotifyApply pair. Those two enum members are
            // spelled Msg_ rather than MSG_, and DispatchMsg compares against the same spelling.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroup_ThrowSoapRes, GameMsg_S2C_DanceGroup_ThrowSoapRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroup_PickUpSoapRes, GameMsg_S2C_DanceGroup_PickUpSoapRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.Msg_S2C_DanceGroup_NotifyApply, GameMsg_S2C_DanceGroup_NotifyApply.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.Msg_S2C_DanceGroup_NotifyCancelApply, GameMsg_S2C_DanceGroup_NotifyCancelApply.CreateMsg);
            #endregion

            #region God
            // God experience, level, upgrade and id sync messages. Each is routed to the Action
            // field of the same message class.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_God_AddExpRes, GameMsg_S2C_God_AddExpRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_God_SyncLevel, GameMsg_S2C_God_SyncLevel.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_God_UpgradeRes, GameMsg_S2C_God_UpgradeRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_God_SyncID, GameMsg_S2C_God_SyncID.CreateMsg);
            #endregion

            #region 供奉相关消息
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_God_GetSacrificeInfoRes, GameMsg_S2C_God_GetSacrificeInfoRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_God_SyncSacrificeInfo, GameMsg_S2C_God_SyncSacrificeInfo.CreateMsg);
            // Enum member MSG_S2C_GodSacrificeRankRes pairs with class
            // GameMsg_S2C_God_GetSacrificeRankRes. Renaming either needs the matching branch in
            // DispatchMsg updated as well.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GodSacrificeRankRes, GameMsg_S2C_God_GetSacrificeRankRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_God_BuySacrificeCountRes, GameMsg_S2C_God_BuySacrificeCountRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_God_GetStageInfoRes, GameMsg_S2C_God_GetStageInfoRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_God_SacrificeRes, GameMsg_S2C_God_SacrificeRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_God_SendStageReward, GameMsg_S2C_God_SendStageReward.CreateMsg);
            #endregion

            #region 祈福相关
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_God_GetPrayInfoRes, GameMsg_S2C_God_GetPrayInfoRes.CreateMsg);
            // Enum member MSG_S2C_GodPrayRes pairs with class GameMsg_S2C_God_PrayRes. DispatchMsg
            // tests that same member.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_GodPrayRes, GameMsg_S2C_God_PrayRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_God_SyncBlessRewardID, GameMsg_S2C_God_SyncBlessRewardID.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_God_SyncBlessPoint, GameMsg_S2C_God_SyncBlessPoint.CreateMsg);

            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_God_SyncBlessRewardID, GameMsg_S2C_God_SyncBlessRewardID.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_God_SyncBlessPoint, GameMsg_S2C_God_SyncBlessPoint.CreateMsg);
            #endregion

            #region 投票相关
            // Enum member MSG_S2C_DanceGroup_VotingRes pairs with class
            // GameMsg_S2C_DanceGroup_VoteRes, which danceGroupGetVoteRes receives.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroup_VotingRes, GameMsg_S2C_DanceGroup_VoteRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroup_RequestVotesRes, GameMsg_S2C_DanceGroup_RequestVotesRes.CreateMsg);
            #endregion

            // These two types are registered outside any region. DispatchMsg routes AutoApplyRes
            // through autoApplyRes and NotifyChangedPhoto through NotifyChangedPhoto.
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroup_AutoApplyRes, GameMsg_S2C_DanceGroup_AutoApplyRes.CreateMsg);
            CSingleton<CGameClient>.Singleton.msgMap.AddMsgConstructer(GameMsgType.MSG_S2C_DanceGroup_NotifyChangedPhoto, GameMsg_S2C_DanceGroup_NotifyChangedPhoto.CreateMsg);
        }

        /// <summary>
        /// Claims a message id when its high byte is 0x1B, meaning any of the 256 ids 0x1B00
        /// through 0x1BFF; the low byte is ignored. For example, 0x1B2A &amp; 0xFF00 = 0x1B00 gives
        /// true, and 0x1C2A &amp; 0xFF00 = 0x1C00 gives false. It does not consult the
        /// registrations above, so it can claim an id that DispatchMsg has no branch for.
        /// </summary>
        public bool ContainsMsgProcesser(ushort msgId)
        {
           return (msgId & 0xFF00) == 0x1B00;
        }

        /// <summary>
        /// Tests msg.Type against each known type in a single if/else-if chain, so only the first
        /// matching branch runs and at most one handler is called per message. msg must not be
        /// null, because its Type is read by the first test. Within a branch, as returns null
        /// instead of throwing when the object is not the expected class, and that null is passed
        /// on to the handler.
        /// </summary>
        public void DispatchMsg(GameMsgBase msg)
        {

            // Branch order only matters if two compared enum members share a value. In that case
            // the earlier branch wins and the later one is never reached.
            if (GameMsgType.MSG_S2C_DanceGroup_SyncInfo == msg.Type)
            {
                // The as-cast result is kept in a local named call and handed on unchanged,
                // including when it is null.
                GameMsg_S2C_DanceGroup_SyncInfo call = msg as  GameMsg_S2C_DanceGroup_SyncInfo;
                
                // A null handler means the message is consumed with no log. Only the final else
                // branch, for unknown types, writes a warning.
                if (pushDanceGroup_SyncInfo != null)
                {
                    pushDanceGroup_SyncInfo(call);
                }
            }
            else if (GameMsgType.MSG_S2C_DanceGroup_SyncFacility == msg.Type)
            {
                GameMsg_S2C_DanceGroup_SyncFacility call = msg as GameMsg_S2C_DanceGroup_SyncFacility;

                if (pushMsgDanceGroup_SyncFacility != null)
                {
                    pushMsgDanceGroup_SyncFacility(call);
                }
            }
            else if (GameMsgType.MSG_S2C_DanceGroup_GetListRes == msg.Type)
            {
                // Every branch down to the quit reply follows the same pattern: cast to a local,
                // then invoke the field if set. Only the field name changes from branch to branch.
                GameMsg_S2C_DanceGroup_GetListRes call = msg as GameMsg_S2C_DanceGroup_GetListRes;

                if (danceGroup_GetListRes != null)
                {
                    danceGroup_GetListRes(call);
                }
            }
            else if (GameMsgType.MSG_S2C_DanceGroup_GetSelfApplyListRes == msg.Type)
            {
                GameMsg_S2C_DanceGroup_GetSelfApplyListRes call = msg as GameMsg_S2C_DanceGroup_GetSelfApplyListRes;
                
                if (getSelfApplyListRes != null)
                {
                    getSelfApplyListRes(call);
                }
            }
            else if (GameMsgType.MSG_S2C_DanceGroup_SearchGroupRes == msg.Type)
            {
                GameMsg_S2C_DanceGroup_SearchGroupRes call = msg as GameMsg_S2C_DanceGroup_SearchGroupRes;
                
                if (searchGroupRes != null)
                {
                    searchGroupRes(call);
                }
            }
            else if (GameMsgType.MSG_S2C_DanceGroup_ApplyRes == msg.Type)
            {
                GameMsg_S2C_DanceGroup_ApplyRes call = msg as GameMsg_S2C_DanceGroup_ApplyRes;
                
                if (applyRes != null)
                {
                    applyRes(call);
                }
            }
            else if (GameMsgType.MSG_S2C_DanceGroup_AutoApplyRes == msg.Type)
            {
                // Auto-apply replies go to the autoApplyRes field, whose declared type is
                // DanceGroup_AutoApplyRes.
                GameMsg_S2C_DanceGroup_AutoApplyRes call = msg as GameMsg_S2C_DanceGroup_AutoApplyRes;

                if (autoApplyRes != null)
                {
                    autoApplyRes(call);
                }
            }
            else if (GameMsgType.MSG_S2C_DanceGroup_CancelApplyRes == msg.Type)
            {
                GameMsg_S2C_DanceGroup_CancelApplyRes call = msg as GameMsg_S2C_DanceGroup_CancelApplyRes;
                
                if (cancelApplyRes != null)
                {
                    cancelApplyRes(call);
                }
            }
            else if (GameMsgType.MSG_S2C_DanceGroup_CreateRes == msg.Type)
            {
                // The CreateRes reply is delivered to createResRes.
                GameMsg_S2C_DanceGroup_CreateRes call = msg as GameMsg_S2C_DanceGroup_CreateRes;
                
                if (createResRes != null)
                {
                    createResRes(call);
                }
            }
            else if (GameMsgType.MSG_S2C_DanceGroup_RenameRes == msg.Type)
            {
                GameMsg_S2C_DanceGroup_RenameRes call = msg as GameMsg_S2C_DanceGroup_RenameRes;
                
                if (renameRes != null)
                {
                    renameRes(call);
                }
            }
            else if (GameMsgType.MSG_S2C_DanceGroup_NotifyRename == msg.Type)
            {
                // A rename push goes to its own field, so a screen that only assigned renameRes
                // does not see renames made elsewhere.
                GameMsg_S2C_DanceGroup_NotifyRename call = msg as GameMsg_S2C_DanceGroup_NotifyRename;
                
                if (pushMsgDanceGroupRename != null)
                {
                    pushMsgDanceGroupRename(call);
                }
            }
            else if (GameMsgType.MSG_S2C_DanceGroup_UpdateAnnouncementRes == msg.Type)
            {
                GameMsg_S2C_DanceGroup_UpdateAnnouncementRes call = msg as GameMsg_S2C_DanceGroup_UpdateAnnouncementRes;
                
                if (updateAnnouncementRes != null)
                {
                    updateAnnouncementRes(call);
                }
            }
            else if (GameMsgType.MSG_S2C_DanceGroup_NotifyUpdateAnnouncement == msg.Type)
            {
                GameMsg_S2C_DanceGroup_NotifyUpdateAnnouncement call = msg as GameMsg_S2C_DanceGroup_NotifyUpdateAnnouncement;
                
                if (pushMsgDanceGroupUpdateAnnouncement != null)
                {
                    pushMsgDanceGroupUpdateAnnouncement(call);
                }
            }
            else if (GameMsgType.MSG_S2C_DanceGroup_AddTitleRes == msg.Type)
            {
                GameMsg_S2C_DanceGroup_AddTitleRes call = msg as GameMsg_S2C_DanceGroup_AddTitleRes;
                
                if (addTitleRes != null)
                {
                    addTitleRes(call);
                }
            }
            
            else if (GameMsgType.MSG_S2C_DanceGroup_UpdateTitleRes == msg.Type)
            {
                GameMsg_S2C_DanceGroup_UpdateTitleRes call = msg as GameMsg_S2C_DanceGroup_UpdateTitleRes;
                
                if (updateTitleRes != null)
                {
                    updateTitleRes(call);
                }
            }
            else if (GameMsgType.MSG_S2C_DanceGroup_NotifyUpdateTitle == msg.Type)
            {
                GameMsg_S2C_DanceGroup_NotifyUpdateTitle call = msg as GameMsg_S2C_DanceGroup_NotifyUpdateTitle;
                
                if (pushMsgDanceGroupUpdateTitle != null)
                {
                    pushMsgDanceGroupUpdateTitle(call);
                }
            }
            else if (GameMsgType.MSG_S2C_DanceGroup_RemoveTitleRes == msg.Type)
            {
                // The RemoveTitleRes reply goes to the field named removeTitle.
                GameMsg_S2C_DanceGroup_RemoveTitleRes call = msg as GameMsg_S2C_DanceGroup_RemoveTitleRes;
                
                if (removeTitle != null)
                {
                    removeTitle(call);
                }
            }
            else if (GameMsgType.MSG_S2C_DanceGroup_NotifyRemoveTitle == msg.Type)
            {
                GameMsg_S2C_DanceGroup_NotifyRemoveTitle call = msg as GameMsg_S2C_DanceGroup_NotifyRemoveTitle;
                
                if (pushMsgDanceGroupRemoveTitle != null)
                {
                    pushMsgDanceGroupRemoveTitle(call);
                }
            }
            else if (GameMsgType.MSG_S2C_DanceGroup_ChangeLeaderRes == msg.Type)
            {
                GameMsg_S2C_DanceGroup_ChangeLeaderRes call = msg as GameMsg_S2C_DanceGroup_ChangeLeaderRes;
                
                if (changeLeaderRes != null)
                {
                    changeLeaderRes(call);
                }
            }
            else if (GameMsgType.MSG_S2C_DanceGroup_NotifyChangeLeader == msg.Type)
            {
                GameMsg_S2C_DanceGroup_NotifyChangeLeader call = msg as GameMsg_S2C_DanceGroup_NotifyChangeLeader;
                
                if (pushMsgDanceGroupChangeLeader != null)
                {
                    pushMsgDanceGroupChangeLeader(call);
                }
            }
            else if (GameMsgType.MSG_S2C_DanceGroup_DismissRes == msg.Type)
            {
                GameMsg_S2C_DanceGroup_DismissRes call = msg as GameMsg_S2C_DanceGroup_DismissRes;
                
                if (dismissRes != null)
                {
                    dismissRes(call);
                }
            }
            else if (GameMsgType.MSG_S2C_DanceGroup_NotifyDismiss == msg.Type)
            {
                GameMsg_S2C_DanceGroup_NotifyDismiss call = msg as GameMsg_S2C_DanceGroup_NotifyDismiss;
                
                if (pushMsgDanceGroupDismiss != null)
                {
                    pushMsgDanceGroupDismiss(call);
                }
            }
            else if (GameMsgType.MSG_S2C_DanceGroup_SendMailRes == msg.Type)
            {
                GameMsg_S2C_DanceGroup_SendMailRes call = msg as GameMsg_S2C_DanceGroup_SendMailRes;
                
                if (sendMailRes != null)
                {
                    sendMailRes(call);
                }
            }
            else if (GameMsgType.MSG_S2C_DanceGroup_AssignTitleRes == msg.Type)
            {
                GameMsg_S2C_DanceGroup_AssignTitleRes call = msg as GameMsg_S2C_DanceGroup_AssignTitleRes;
                
                if (assignTitleRes != null)
                {
                    assignTitleRes(call);
                }
            }
            else if (GameMsgType.MSG_S2C_DanceGroup_NotifyAssignTitle == msg.Type)
            {
                GameMsg_S2C_DanceGroup_NotifyAssignTitle call = msg as GameMsg_S2C_DanceGroup_NotifyAssignTitle;
                
                if (pushMsgDanceGroupAssignTitle != null)
                {
                    pushMsgDanceGroupAssignTitle(call);
                }
            }
            else if (GameMsgType.MSG_S2C_DanceGroup_KickMemberRes == msg.Type)
            {
                GameMsg_S2C_DanceGroup_KickMemberRes call = msg as GameMsg_S2C_DanceGroup_KickMemberRes;
                
                if (kickMemberRes != null)
                {
                    kickMemberRes(call);
                }
            }
            else if (GameMsgType.MSG_S2C_DanceGroup_NotifyMemberOut == msg.Type)
            {
                // NotifyMemberOut is delivered to pushMsgDanceGroupemberOut.
                GameMsg_S2C_DanceGroup_NotifyMemberOut call = msg as GameMsg_S2C_DanceGroup_NotifyMemberOut;
                
                if (pushMsgDanceGroupemberOut != null)
                {
                    pushMsgDanceGroupemberOut(call);
                }
            }
            else if (GameMsgType.MSG_S2C_DanceGroup_NotifyResetContribute == msg.Type)
            {
                GameMsg_S2C_DanceGroup_NotifyResetContribute call = msg as GameMsg_S2C_DanceGroup_NotifyResetContribute;
                
                if (pushMsgDanceGroupResetContribute != null)
                {
                    pushMsgDanceGroupResetContribute(call);
                }
            }
            else if (GameMsgType.MSG_S2C_DanceGroup_GetApplyListRes == msg.Type)
            {
                // The GetApplyListRes reply goes to getApplyList.
                GameMsg_S2C_DanceGroup_GetApplyListRes call = msg as GameMsg_S2C_DanceGroup_GetApplyListRes;
                
                if (getApplyList != null)
                {
                    getApplyList(call);
                }
            }
            else if (GameMsgType.MSG_S2C_DanceGroup_ReplyApplyRes == msg.Type)
            {
                GameMsg_S2C_DanceGroup_ReplyApplyRes call = msg as GameMsg_S2C_DanceGroup_ReplyApplyRes;
                
                if (replyApplyRes != null)
                {
                    replyApplyRes(call);
                }
            }
            else if (GameMsgType.MSG_S2C_DanceGroup_BatchReplyApplyRes == msg.Type)
            {
                GameMsg_S2C_DanceGroup_BatchReplyApplyRes call = msg as GameMsg_S2C_DanceGroup_BatchReplyApplyRes;
                
                if (batchReplyApplyRes != null)
                {
                    batchReplyApplyRes(call);
                }
            }
            else if (GameMsgType.MSG_S2C_DanceGroup_NotifyApplyInvalid == msg.Type)
            {
                // NotifyApplyInvalid is delivered to pushMsgDanceGroupeApplyApplyInvalid.
                GameMsg_S2C_DanceGroup_NotifyApplyInvalid call = msg as GameMsg_S2C_DanceGroup_NotifyApplyInvalid;
                
                if (pushMsgDanceGroupeApplyApplyInvalid != null)
                {
                    pushMsgDanceGroupeApplyApplyInvalid(call);
                }
            }
            else if (GameMsgType.MSG_S2C_DanceGroup_UpdateMemberInfo == msg.Type)
            {
                // UpdateMemberInfo is delivered to a push-style field even though its enum name
                // carries no Notify.
                GameMsg_S2C_DanceGroup_UpdateMemberInfo call = msg as GameMsg_S2C_DanceGroup_UpdateMemberInfo;
                
                if (pushMsgDanceGroupeUpdateMemberInfo != null)
                {
                    pushMsgDanceGroupeUpdateMemberInfo(call);
                }
            }
            else if (GameMsgType.MSG_S2C_DanceGroup_NotifyMemberIn == msg.Type)
            {
                GameMsg_S2C_DanceGroup_NotifyMemberIn call = msg as GameMsg_S2C_DanceGroup_NotifyMemberIn;
                
                if (pushMsgDanceGroupeMemberIn != null)
                {
                    pushMsgDanceGroupeMemberIn(call);
                }
            }
            else if (GameMsgType.MSG_S2C_DanceGroup_GetApplySettingRes == msg.Type)
            {
                GameMsg_S2C_DanceGroup_GetApplySettingRes call = msg as GameMsg_S2C_DanceGroup_GetApplySettingRes;
                
                if (getApplySettingRes != null)
                {
                    getApplySettingRes(call);
                }
            }
            else if (GameMsgType.MSG_S2C_DanceGroup_UpdateApplySettingRes == msg.Type)
            {
                GameMsg_S2C_DanceGroup_UpdateApplySettingRes call = msg as GameMsg_S2C_DanceGroup_UpdateApplySettingRes;
                
                if (updateApplySettingRes != null)
                {
                    updateApplySettingRes(call);
                }
            }
            else if (GameMsgType.MSG_S2C_DanceGroup_GetRecordListRes == msg.Type)
            {
                GameMsg_S2C_DanceGroup_GetRecordListRes call = msg as GameMsg_S2C_DanceGroup_GetRecordListRes;
                
                if (getRecordListRes != null)
                {
                    getRecordListRes(call);
                }
            }
            else if (GameMsgType.MSG_S2C_DanceGroup_DrawLotsRes == msg.Type)
            {
                // DrawLotsRes is tested before SignRes, reversing the field order. Only the type
                // values decide which branch runs.
                GameMsg_S2C_DanceGroup_DrawLotsRes call = msg as GameMsg_S2C_DanceGroup_DrawLotsRes;
                
                if (drawLotsRes != null)
                {
                    drawLotsRes(call);
                }
            }
            else if (GameMsgType.MSG_S2C_DanceGroup_SignRes == msg.Type)
            {
                GameMsg_S2C_DanceGroup_SignRes call = msg as GameMsg_S2C_DanceGroup_SignRes;
                
                if (signRes != null)
                {
                    signRes(call);
                }
            }
            else if (GameMsgType.MSG_S2C_DanceGroup_UpdateFacilityRes == msg.Type)
            {
                GameMsg_S2C_DanceGroup_UpdateFacilityRes call = msg as GameMsg_S2C_DanceGroup_UpdateFacilityRes;
                
                if (updateFacilityRes != null)
                {
                    updateFacilityRes(call);
                }
            }
            else if (GameMsgType.MSG_S2C_DanceGroup_NotifyUpdateFacility == msg.Type)
            {
                GameMsg_S2C_DanceGroup_NotifyUpdateFacility call = msg as GameMsg_S2C_DanceGroup_NotifyUpdateFacility;
                
                if (pushMsgDanceGroupUpdateFacility != null)
                {
                    pushMsgDanceGroupUpdateFacility(call);
                }
            }
            else if (GameMsgType.MSG_S2C_DanceGroup_QuitRes == msg.Type)
            {
                // The QuitRes reply is delivered to danceGroupQuitHandle.
                GameMsg_S2C_DanceGroup_QuitRes call = msg as GameMsg_S2C_DanceGroup_QuitRes;
                
                if (danceGroupQuitHandle != null)
                {
                    danceGroupQuitHandle(call);
                }
            }
            else if (GameMsgType.MSG_S2C_DanceGroup_ThrowSoapRes == msg.Type)
            {
                // The soap branches still keep a typed local before the null check, like the group
                // branches above.
                GameMsg_S2C_DanceGroup_ThrowSoapRes call = msg as GameMsg_S2C_DanceGroup_ThrowSoapRes;
                if (throwSoapRes != null)
                {
                    throwSoapRes(call);
                }
            }
            else if (GameMsgType.MSG_S2C_DanceGroup_PickUpSoapRes == msg.Type)
            {
                GameMsg_S2C_DanceGroup_PickUpSoapRes call = msg as GameMsg_S2C_DanceGroup_PickUpSoapRes;
                if (pickUpSoapRes != null)
                {
                    pickUpSoapRes(call);
                }
            }
            else if (GameMsgType.Msg_S2C_DanceGroup_NotifyApply == msg.Type)
            {
                // From here on the cast sits inside the null check, so no cast is done at all when
                // the handler is unset.
                if (notifyApply != null)
                {
                    notifyApply(msg as GameMsg_S2C_DanceGroup_NotifyApply);
                }
            }
            else if (GameMsgType.Msg_S2C_DanceGroup_NotifyCancelApply == msg.Type)
            {
                if (notifyCancelApply != null)
                {
                    notifyCancelApply(msg as GameMsg_S2C_DanceGroup_NotifyCancelApply);
                }
            }
            // 神仙
            else if (GameMsgType.MSG_S2C_God_AddExpRes == msg.Type)
            {
                if (addGodExpRes != null)
                {
                    addGodExpRes(msg as GameMsg_S2C_God_AddExpRes);
                }
            }
            else if (GameMsgType.MSG_S2C_God_SyncLevel == msg.Type)
            {
                // SyncLevel goes to syncGodExpAndLevel.
                if (syncGodExpAndLevel != null)
                {
                    syncGodExpAndLevel(msg as GameMsg_S2C_God_SyncLevel);
                }
            }
            else if (GameMsgType.MSG_S2C_God_UpgradeRes == msg.Type)
            {
                if (godUpgradeRes != null)
                {
                    godUpgradeRes(msg as GameMsg_S2C_God_UpgradeRes);
                }
            }
            else if (GameMsgType.MSG_S2C_God_SyncID == msg.Type)
            {
                // SyncID goes to syncNewGodId.
                if (syncNewGodId != null)
                {
                    syncNewGodId(msg as GameMsg_S2C_God_SyncID);
                }
            }
            else if (GameMsgType.MSG_S2C_God_GetSacrificeInfoRes == msg.Type)
            {
                if (getSacrificeInfoRes != null)
                {
                    getSacrificeInfoRes(msg as GameMsg_S2C_God_GetSacrificeInfoRes);
                }
            }
            else if (GameMsgType.MSG_S2C_God_SyncSacrificeInfo == msg.Type)
            {
                // The sacrifice-info push has its own handler, separate from getSacrificeInfoRes,
                // which DispatchMsg calls for the GetSacrificeInfoRes reply.
                if (syncSacrificeInfoRes != null)
                {
                    syncSacrificeInfoRes(msg as GameMsg_S2C_God_SyncSacrificeInfo);
                }
            }
            else if (GameMsgType.MSG_S2C_GodSacrificeRankRes == msg.Type)
            {
                // Compared against MSG_S2C_GodSacrificeRankRes, the same enum member used at
                // registration, and cast to GameMsg_S2C_God_GetSacrificeRankRes.
                if (getSacrificeRankRes != null)
                {
                    getSacrificeRankRes(msg as GameMsg_S2C_God_GetSacrificeRankRes);
                }
            }
            else if (GameMsgType.MSG_S2C_God_BuySacrificeCountRes == msg.Type)
            {
                if (buySacrificeCountRes != null)
                {
                    buySacrificeCountRes(msg as GameMsg_S2C_God_BuySacrificeCountRes);
                }
            }
            else if (GameMsgType.MSG_S2C_God_GetStageInfoRes == msg.Type)
            {
                if (getStageInfoRes != null)
                {
                    getStageInfoRes(msg as GameMsg_S2C_God_GetStageInfoRes);
                }
            }
            else if (GameMsgType.MSG_S2C_God_SacrificeRes == msg.Type)
            {
                if (sacrificeRes != null)
                {
                    sacrificeRes(msg as GameMsg_S2C_God_SacrificeRes);
                }
            }
            else if (GameMsgType.MSG_S2C_God_SendStageReward == msg.Type)
            {
                // The stage reward message goes to sendStageRewardRes.
                if (sendStageRewardRes != null)
                {
                    sendStageRewardRes(msg as GameMsg_S2C_God_SendStageReward);
                }
            }
            else if (GameMsgType.MSG_S2C_God_GetPrayInfoRes == msg.Type)
            {
                if (getPrayInfoRes != null)
                {
                    getPrayInfoRes(msg as GameMsg_S2C_God_GetPrayInfoRes);
                }
            }
            else if (GameMsgType.MSG_S2C_GodPrayRes == msg.Type)
            {
                // Compared against MSG_S2C_GodPrayRes and cast to GameMsg_S2C_God_PrayRes,
                // matching the registration.
                if (godPrayRes != null)
                {
                    godPrayRes(msg as GameMsg_S2C_God_PrayRes);
                }
            }
            else if (GameMsgType.MSG_S2C_God_SyncBlessRewardID == msg.Type)
            {
                // The bless reward id sync goes to godSyncBlessReward, and the bless point sync in
                // the next branch goes to godSyncBlessPoint.
                if (godSyncBlessReward != null)
                {
                    godSyncBlessReward(msg as GameMsg_S2C_God_SyncBlessRewardID);
                }
            }
            else if (GameMsgType.MSG_S2C_God_SyncBlessPoint == msg.Type)
            {
                if (godSyncBlessPoint != null)
                {
                    godSyncBlessPoint(msg as GameMsg_S2C_God_SyncBlessPoint);
                }
            }
            else if (GameMsgType.MSG_S2C_DanceGroup_VotingRes == msg.Type)
            {
                // This if has no braces, so only the single call after it is conditional. Adding a
                // second statement to this branch requires braces, or it would run even when the
                // handler is null.
                if (danceGroupGetVoteRes != null)
                    danceGroupGetVoteRes(msg as GameMsg_S2C_DanceGroup_VoteRes);
            }
            else if (GameMsgType.MSG_S2C_DanceGroup_RequestVotesRes == msg.Type)
            {
                // This is also a braceless if. Only the invocation depends on
                // danceGroupRequestVotesRes being set.
                if (danceGroupRequestVotesRes != null)
                    danceGroupRequestVotesRes(msg as GameMsg_S2C_DanceGroup_RequestVotesRes);
            }
            else if (GameMsgType.MSG_S2C_DanceGroup_NotifyChangedPhoto == msg.Type)
            {
                // This is the last typed branch. Any type not matched by this point falls through
                // to the warning.
                if (NotifyChangedPhoto != null)
                    NotifyChangedPhoto(msg as GameMsg_S2C_DanceGroup_NotifyChangedPhoto);
            }
            else
            {
				// No message need to do handling.  
				CSingleton<CTrace>.Singleton.warn(
			        "DanceGroupMsgProcesser ingore msg, msg type = {0}, msg id = {1}",
			        msg.Type, msg.MsgId);
			}
		}
    }
}
