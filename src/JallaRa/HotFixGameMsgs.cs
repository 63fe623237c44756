/*
 * Defines the messages the client sends and receives for the idol group feature. That covers
 * renaming, leader transfer, dismissal, membership and applications, group notices and their
 * rewards, the battle contest stages, the exchange shop and champion voting. Each C2S class fixes
 * its message type through the GameMsgBase constructor, and those with data override doEncode to
 * write their fields into a NetWriteBuffer in a set order. Each S2C class has a static CreateMsg
 * factory and overrides doDecode to read its fields from a NetReadBuffer in the order they arrive,
 * with nested records such as IdolApplyInfo decoding themselves from the same buffer. Every list
 * in a reply arrives as a ushort count followed by that many entries, so reordering or resizing
 * any read shifts every field after it.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
using System.Collections.Generic;

namespace JallaRa
{
    #region C2S
    /// <summary>
    /// 更改名称
    /// </summary>
    public class GameMsg_C2S_Idol_Rename : GameMsgBase
    {
        /// <summary>
        /// The whole payload of the rename request: doEncode writes only this string, so the
        /// message body is the name and nothing else.
        /// </summary>
        public string newName;

        public GameMsg_C2S_Idol_Rename() : base(GameMsgType.MSG_C2S_Idol_Rename)
        {
        }

        /// <summary>
        /// No check of the name is made here; the value goes straight to PutString and the method
        /// always reports success.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(newName);
            return true;
        }
    }

    /// <summary>
    /// 转让偶像团团长
    /// </summary>
    public class GameMsg_C2S_Idol_ChangeLeader : GameMsgBase
    {
        /// <summary>
        /// Role id of the member who is to take over as leader, sent as a uint.
        /// </summary>
        public uint newLeaderId;

        public GameMsg_C2S_Idol_ChangeLeader() : base(GameMsgType.MSG_C2S_Idol_ChangeLeader)
        {
        }

        /// <summary>
        /// The body is exactly one uint; no other field is written.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(newLeaderId);
            return true;
        }
    }

    /// <summary>
    /// 注销偶像团
    /// </summary>
    public class GameMsg_C2S_Idol_Dismiss : GameMsgBase
    {
        /// <summary>
        /// Has no fields and no doEncode override, so the message type alone identifies the
        /// request.
        /// </summary>
        public GameMsg_C2S_Idol_Dismiss() : base(GameMsgType.MSG_C2S_Idol_Dismiss)
        {
        }
    }

    /// <summary>
    /// 踢人
    /// </summary>
    public class GameMsg_C2S_Idol_KickMember : GameMsgBase
    {
        /// <summary>
        /// Role id of the member to remove; doEncode sends it as the entire body.
        /// </summary>
        public uint roleId;

        public GameMsg_C2S_Idol_KickMember() : base(GameMsgType.MSG_C2S_Idol_KickMember)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(roleId);
            return true;
        }
    }

    /// <summary>
    /// No payload and no doEncode override; the request is carried by its message type.
    /// </summary>
    public class GameMsg_C2S_Idol_GetApplyList : GameMsgBase
    {
        public GameMsg_C2S_Idol_GetApplyList() : base(GameMsgType.MSG_C2S_Idol_GetApplyList)
        {
        }
    }

    /// <summary>
    /// 同意或拒绝入团申请
    /// </summary>
    public class GameMsg_C2S_Idol_ReplyApply : GameMsgBase
    {
        /// <summary>
        /// True accepts and false rejects the application from the role named in roleId.
        /// </summary>
        public bool isAllow;
        public uint roleId;

        public GameMsg_C2S_Idol_ReplyApply() : base(GameMsgType.MSG_C2S_Idol_ReplyApply)
        {
        }

        /// <summary>
        /// Wire order is isAllow first, then roleId; swapping these two writes changes the layout
        /// any reader of this message expects.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutBool(isAllow);
            DataOut.PutUInt(roleId);
            return true;
        }
    }

    /// <summary>
    /// 同意或拒绝所有申请
    /// </summary>
    public class GameMsg_C2S_Idol_BatchReplyApply : GameMsgBase
    {
        /// <summary>
        /// One decision applied to all pending applications, so unlike the single reply no role id
        /// is sent.
        /// </summary>
        public bool isAllow;

        public GameMsg_C2S_Idol_BatchReplyApply() : base(GameMsgType.MSG_C2S_Idol_BatchReplyApply)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutBool(isAllow);
            return true;
        }
    }

    /// <summary>
    /// 退出偶像团
    /// </summary>
    public class GameMsg_C2S_Idol_Quit : GameMsgBase
    {
        /// <summary>
        /// No payload; the message type alone carries the request.
        /// </summary>
        public GameMsg_C2S_Idol_Quit() : base(GameMsgType.MSG_C2S_Idol_Quit)
        {
        }
    }

    /// <summary>
    /// 获取团内通知列表
    /// </summary>
    public class GameMsg_C2S_Idol_GetNoticeList : GameMsgBase
    {
        /// <summary>
        /// No payload; the message type alone carries the request.
        /// </summary>
        public GameMsg_C2S_Idol_GetNoticeList() : base(GameMsgType.MSG_C2S_Idol_GetNoticeList)
        {
        }
    }

    /// <summary>
    /// 获取团内通知奖励
    /// </summary>
    public class GameMsg_C2S_Idol_GetNoticeReward : GameMsgBase
    {
        /// <summary>
        /// Notice ids are 16-bit here, the same width used by the notice reward reply and the
        /// receive-notice messages.
        /// </summary>
        public ushort noticeId;

        public GameMsg_C2S_Idol_GetNoticeReward() : base(GameMsgType.MSG_C2S_Idol_GetNoticeReward)
        {
        }

        /// <summary>
        /// The body is a single ushort.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(noticeId);
            return true;
        }
    }

    /// <summary>
    ///  获取傲娇大赛报名赛的相关信息
    /// </summary>
    public class GameMsg_C2S_Idol_BattleInfo : GameMsgBase
    {
        /// <summary>
        /// No payload; the message type alone carries the request.
        /// </summary>
        public GameMsg_C2S_Idol_BattleInfo() : base(GameMsgType.MSG_C2S_Idol_BattleInfo)
        {
        }
    }

    /// <summary>
    /// 报名参加初赛
    /// </summary>
    public class GameMsg_C2S_Idol_BattleJoin : GameMsgBase
    {
        /// <summary>
        /// No payload; the message type alone carries the request.
        /// </summary>
        public GameMsg_C2S_Idol_BattleJoin() : base(GameMsgType.MSG_C2S_Idol_BattleJoin)
        {
        }
    }

    /// <summary>
    /// 淘汰掌声最少的歌曲
    /// </summary>
    public class GameMsg_C2S_Idol_BattleWeedOut : GameMsgBase
    {
        /// <summary>
        /// Id of the song to eliminate, sent as a uint and the only field in the body.
        /// </summary>
        public uint musicId;

        public GameMsg_C2S_Idol_BattleWeedOut() : base(GameMsgType.MSG_C2S_Idol_BattleWeedOut)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(musicId);
            return true;
        }
    }

    /// <summary>
    /// 设置冠军
    /// </summary>
    public class GameMsg_C2S_Idol_BattleChampion : GameMsgBase
    {
        public GameMsg_C2S_Idol_BattleChampion() : base(GameMsgType.MSG_S2C_Idol_BattleChampion)
        {
        }

        /// <summary>
        /// Overridden but writes nothing, so the body stays empty and the call still reports
        /// success.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    /// <summary>
    /// 查询对战小组
    /// </summary>
    public class GameMsg_C2S_Idol_SearchBattleGroup : GameMsgBase
    {
        //如果为null则查询所有可以查询的对阵
        public List<uint> battleGroupList;
        /// <summary>
        /// Written after the id list as a single byte, so only stage values that fit in 0 to 255
        /// survive the cast.
        /// </summary>
        public EIdolBattleStage stage;

        public GameMsg_C2S_Idol_SearchBattleGroup() : base(GameMsgType.MSG_S2C_Idol_SearchBattleGroup)
        {
        }
        
        /// <summary>
        /// With a list, the body is a ushort count, one uint per id, then the stage byte; with
        /// null, the count is left out entirely and only the stage byte is written. Example: list
        /// {7, 9} and a stage whose byte is 2 gives ushort 2, uint 7, uint 9, byte 2.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut) {
            if (battleGroupList != null) {
                // The loop bound reuses this cast value, so the number of ids written always
                // equals the count written ahead of them.
                ushort len = (ushort)battleGroupList.Count;
                DataOut.PutUShort(len);
                for (int i=0;i<len;i++) {
                    DataOut.PutUInt(battleGroupList[i]);
                }
            }
            // The stage byte always comes last, whether or not a list was written.
            DataOut.PutByte((byte)stage);
            return true;
        }
    }
    
    /// <summary>
    /// 领取通知
    /// </summary>
    public sealed class GameMsg_C2S_Idol_ReceiveNotice : GameMsgBase
    {
        public ushort m_nNoticeID;
        /// <summary>
        /// The notice id is supplied at construction, so the message is fully populated the moment
        /// it exists.
        /// </summary>
        public GameMsg_C2S_Idol_ReceiveNotice(ushort _m_nNoticeID) : base(GameMsgType.MSG_C2S_Idol_ReceiveNotice)
        {
            m_nNoticeID = _m_nNoticeID;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The body is one ushort holding the notice id.
            DataOut.PutUShort(m_nNoticeID);
            return true;
        }
    }

    /// <summary>
    /// 商店兑换信息
    /// </summary>
    public sealed class GameMsg_C2S_Idol_GetExchangeInfo : GameMsgBase
    {
        /// <summary>
        /// No payload; the message type alone carries the request.
        /// </summary>
        public GameMsg_C2S_Idol_GetExchangeInfo() : base(GameMsgType.MSG_C2S_Idol_GetExchangeInfo)
        {
        }
    }

    /// <summary>
    /// 商店刷新
    /// </summary>
    public sealed class GameMsg_C2S_Idol_ExchangeRefresh : GameMsgBase
    {
        /// <summary>
        /// No payload; the message type alone carries the request.
        /// </summary>
        public GameMsg_C2S_Idol_ExchangeRefresh() : base(GameMsgType.MSG_C2S_Idol_ExchangeRefresh)
        {
        }
    }

    /// <summary>
    /// 商店兑换
    /// </summary>
    public sealed class GameMsg_C2S_Idol_ExchangeItem : GameMsgBase
    {
        /// <summary>
        /// Private and assigned only in the constructor, so the exchange id cannot change after the
        /// message is built.
        /// </summary>
        private uint m_nExchangeID;
        public GameMsg_C2S_Idol_ExchangeItem(uint exchangeId) : base(GameMsgType.MSG_C2S_Idol_ExchangeItem)
        {
            m_nExchangeID = exchangeId;
        }
        
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The body is the exchange id as one uint.
            DataOut.PutUInt(m_nExchangeID);
            return true;
        }
    }

    /// <summary>
    /// 获取冠军投票相关数据
    /// </summary>
    public sealed class GameMsg_C2S_Idol_ChampionInfo : GameMsgBase
    {
        /// <summary>
        /// No payload; the message type alone carries the request.
        /// </summary>
        public GameMsg_C2S_Idol_ChampionInfo() : base(GameMsgType.MSG_C2S_Idol_ChampionInfo)
        {
        }
    }
    
    /// <summary>
    /// 为冠军投票
    /// </summary>
    public sealed class GameMsg_C2S_Idol_Worship : GameMsgBase
    {
         /// <summary>
         /// Private and assigned only in the constructor; doEncode sends it as the whole body.
         /// </summary>
         private uint m_nWorshipID;
         public GameMsg_C2S_Idol_Worship(uint worshipId) : base(GameMsgType.MSG_C2S_Idol_Worship)
         {
             m_nWorshipID = worshipId;
         }
        
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nWorshipID);
            return true;
        }
    }
    
    #endregion
    
    #region S2C
    /// <summary>
    /// 改名返回
    /// </summary>
    public class GameMsg_S2C_Idol_RenameRes : GameMsgBase
    {
        /// <summary>
        /// Result code, read first; this class does not interpret it.
        /// </summary>
        public uint code;
        public string newName;
        public GameMsg_S2C_Idol_RenameRes() : base(GameMsgType.MSG_S2C_Idol_RenameRes)
        {
        }

        public static GameMsg_S2C_Idol_RenameRes CreateMsg()
        {
            return new GameMsg_S2C_Idol_RenameRes();
        }

        /// <summary>
        /// Reads the uint code and then the name string; the order must match the incoming layout
        /// or both fields come out wrong.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            code = DataIn.GetUInt();
            newName = DataIn.GetPerfixString();
            return true;
        }
    }

    /// <summary>
    /// 偶像团名称变更
    /// </summary>
    public class GameMsg_S2C_Idol_NotifyRename : GameMsgBase
    {
        /// <summary>
        /// The group's new name, the only field of this notification.
        /// </summary>
        public string newName;
        public GameMsg_S2C_Idol_NotifyRename() : base(GameMsgType.MSG_S2C_Idol_NotifyRename)
        {
        }
        
        /// <summary>
        /// Returns a fresh, empty instance for doDecode to fill.
        /// </summary>
        public static GameMsg_S2C_Idol_NotifyRename CreateMsg() {
            return new GameMsg_S2C_Idol_NotifyRename();
        }
        
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // The body is just the name string, with no result code in front of it.
            newName = DataIn.GetPerfixString();
            return true;
        }
    }

    /// <summary>
    /// 更改偶像团长返回
    /// </summary>
    public class GameMsg_S2C_Idol_ChangeLeaderRes : GameMsgBase
    {
        /// <summary>
        /// Result code, read before the leader id.
        /// </summary>
        public uint code;
        public uint newLeaderId;
        public GameMsg_S2C_Idol_ChangeLeaderRes() : base(GameMsgType.MSG_S2C_Idol_ChangeLeaderRes)
        {
        }

        public static GameMsg_S2C_Idol_ChangeLeaderRes CreateMsg()
        {
            return new GameMsg_S2C_Idol_ChangeLeaderRes();
        }

        /// <summary>
        /// Reads code then newLeaderId, each as a uint.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            code = DataIn.GetUInt();
            newLeaderId = DataIn.GetUInt();
            return true;
        }
    }

    /// <summary>
    /// 偶像团长变更
    /// </summary>
    public class GameMsg_S2C_Idol_NotifyChangeLeader : GameMsgBase
    {
        /// <summary>
        /// Declared first but read second; see doDecode for the actual wire order.
        /// </summary>
        public uint oldLeaderId;
        public uint newLeaderId;
        public GameMsg_S2C_Idol_NotifyChangeLeader() : base(GameMsgType.MSG_S2C_Idol_NotifyChangeLeader)
        {
        }

        public static GameMsg_S2C_Idol_NotifyChangeLeader CreateMsg()
        {
            return new GameMsg_S2C_Idol_NotifyChangeLeader();
        }

        /// <summary>
        /// The wire order is new leader first, then old leader, the reverse of the field
        /// declarations; reordering these reads would swap the two ids.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            newLeaderId = DataIn.GetUInt();
            oldLeaderId = DataIn.GetUInt();
            return true;
        }
    }

    /// <summary>
    /// 注销偶像团返回
    /// </summary>
    public class GameMsg_S2C_Idol_DismissRes : GameMsgBase
    {
        /// <summary>
        /// Result code and the only field of the reply.
        /// </summary>
        public uint code;
        public GameMsg_S2C_Idol_DismissRes() : base(GameMsgType.MSG_S2C_Idol_DismissRes)
        {
        }

        public static GameMsg_S2C_Idol_DismissRes CreateMsg()
        {
            return new GameMsg_S2C_Idol_DismissRes();
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            code = DataIn.GetUInt();
            return true;
        }
    }

    /// <summary>
    /// 偶像团解散
    /// </summary>
    public class GameMsg_S2C_Idol_NotifyDismiss : GameMsgBase
    {
        public GameMsg_S2C_Idol_NotifyDismiss() : base(GameMsgType.MSG_S2C_Idol_NotifyDismiss)
        {
        }

        /// <summary>
        /// The notification has an empty body, so nothing is read and decoding always succeeds.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
        
        /// <summary>
        /// Returns a fresh instance; with no fields, decoding leaves it unchanged.
        /// </summary>
        public static GameMsg_S2C_Idol_NotifyDismiss CreateMsg() {
            return new GameMsg_S2C_Idol_NotifyDismiss();
        }
    }

    /// <summary>
    /// 踢人返回
    /// </summary>
    public class GameMsg_S2C_Idol_KickMemberRes : GameMsgBase
    {
        /// <summary>
        /// Result code, read before the role id.
        /// </summary>
        public uint code;
        /// <summary>
        /// Role id of the kicked member as carried in the reply, read after the code.
        /// </summary>
        public uint roleid;
        public GameMsg_S2C_Idol_KickMemberRes() : base(GameMsgType.MSG_S2C_Idol_KickMemberRes)
        {
        }

        public static GameMsg_S2C_Idol_KickMemberRes CreateMsg()
        {
            return new GameMsg_S2C_Idol_KickMemberRes();
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            code = DataIn.GetUInt();
            roleid = DataIn.GetUInt();
            return true;
        }
    }

    /// <summary>
    /// 请求申请列表
    /// </summary>
    public class GameMsg_S2C_Idol_GetApplyListRes : GameMsgBase
    {
        /// <summary>
        /// Created empty with the message and only appended to by doDecode, so each incoming
        /// message needs a fresh instance from CreateMsg.
        /// </summary>
        public List<IdolApplyInfo> applyList = new List<IdolApplyInfo>();

        public GameMsg_S2C_Idol_GetApplyListRes() : base(GameMsgType.MSG_S2C_Idol_GetApplyListRes)
        {
        }

        public static GameMsg_S2C_Idol_GetApplyListRes CreateMsg()
        {
            return new GameMsg_S2C_Idol_GetApplyListRes();
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // A ushort count followed by that many IdolApplyInfo records, each decoding itself
            // from the same buffer. A count of 0 leaves the list empty; a count of 3 reads three
            // records back to back.
            ushort count = DataIn.GetUShort();
            for (int i = 0; i < count; i++)
            {
                IdolApplyInfo info = new IdolApplyInfo();
                info.doDecode(DataIn);
                applyList.Add(info);
            }

            return true;
        }
    }

    /// <summary>
    /// 同意或拒绝入团申请返回
    /// </summary>
    public class GameMsg_S2C_Idol_ReplyApplyRes : GameMsgBase
    {
        /// <summary>
        /// Result code, read before the role id.
        /// </summary>
        public uint code;
        public uint roleId;
        public GameMsg_S2C_Idol_ReplyApplyRes() : base(GameMsgType.MSG_S2C_Idol_ReplyApplyRes)
        {
        }

        public static GameMsg_S2C_Idol_ReplyApplyRes CreateMsg()
        {
            return new GameMsg_S2C_Idol_ReplyApplyRes();
        }

        /// <summary>
        /// Reads code then roleId, both as uints.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            code = DataIn.GetUInt();
            roleId = DataIn.GetUInt();
            return true;
        }
    }

    /// <summary>
    /// 同意或拒绝所有申请返回
    /// </summary>
    public class GameMsg_S2C_Idol_BatchReplyApplyRes : GameMsgBase
    {
        /// <summary>
        /// Result code, read before the allow flag.
        /// </summary>
        public uint code;
        /// <summary>
        /// Read as a bool right after the code.
        /// </summary>
        public bool m_bAllow;

        public GameMsg_S2C_Idol_BatchReplyApplyRes() : base(GameMsgType.MSG_S2C_Idol_BatchReplyApplyRes)
        {
        }

        public static GameMsg_S2C_Idol_BatchReplyApplyRes CreateMsg()
        {
            return new GameMsg_S2C_Idol_BatchReplyApplyRes();
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Order is code, then the allow flag.
            code = DataIn.GetUInt();
            m_bAllow = DataIn.GetBool();
            return true;
        }
    }

    /// <summary>
    /// 有人入团申请失效（满了或者被处理过）
    /// </summary>
    public class GameMsg_S2C_Idol_NotifyApplyInvalid : GameMsgBase
    {
        /// <summary>
        /// Group id carried by the notification, its only field.
        /// </summary>
        public uint groupId;
        public GameMsg_S2C_Idol_NotifyApplyInvalid() : base(GameMsgType.MSG_S2C_Idol_NotifyApplyInvalid)
        {
        }

        public static GameMsg_S2C_Idol_NotifyApplyInvalid CreateMsg()
        {
            return new GameMsg_S2C_Idol_NotifyApplyInvalid();
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            groupId = DataIn.GetUInt();
            return true;
        }
    }

    /// <summary>
    /// 有通知完成
    /// </summary>
    public class GameMsg_S2C_Idol_NotifyFinisNotice : GameMsgBase
    {
        /// <summary>
        /// Notice id as a ushort, matching the width used by the other notice messages.
        /// </summary>
        public ushort m_nID;
        /// <summary>
        /// The message type used here is MSG_S2C_NotifyFinishNotice, which carries no Idol prefix,
        /// unlike the class name.
        /// </summary>
        public GameMsg_S2C_Idol_NotifyFinisNotice() : base(GameMsgType.MSG_S2C_NotifyFinishNotice)
        {
        }

        public static GameMsg_S2C_Idol_NotifyFinisNotice CreateMsg()
        {
            return new GameMsg_S2C_Idol_NotifyFinisNotice();
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nID = DataIn.GetUShort();
            return true;
        }
    }

    /// <summary>
    /// 偶像团成员信息变更（长时间没登陆、发生点赞后）
    /// </summary>
    public class GameMsg_S2C_Idol_UpdateMemberInfo : GameMsgBase
    {
        /// <summary>
        /// Replaced with a new IdolMemberInfo on every decode; the record then reads its own fields
        /// from the buffer.
        /// </summary>
        public IdolMemberInfo menberInfo;
        public GameMsg_S2C_Idol_UpdateMemberInfo() : base(GameMsgType.MSG_S2C_Idol_UpdateMemberInfo)
        {
        }

        public static GameMsg_S2C_Idol_UpdateMemberInfo CreateMsg()
        {
            return new GameMsg_S2C_Idol_UpdateMemberInfo();
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // A fresh record is built before decoding, so no data from an earlier message is
            // carried over.
            menberInfo = new IdolMemberInfo();
            menberInfo.doDecode(DataIn);
            return true;
        }
    }

    /// <summary>
    /// 有人加入本团
    /// </summary>
    public class GameMsg_S2C_Idol_NotifyMemberIn : GameMsgBase
    {
        /// <summary>
        /// Replaced with a new IdolMemberInfo on every decode, and filled from the buffer by the
        /// record itself.
        /// </summary>
        public IdolMemberInfo menberInfo;
        public GameMsg_S2C_Idol_NotifyMemberIn() : base(GameMsgType.MSG_S2C_Idol_NotifyMemberIn)
        {
        }

        public static GameMsg_S2C_Idol_NotifyMemberIn CreateMsg()
        {
            return new GameMsg_S2C_Idol_NotifyMemberIn();
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            menberInfo = new IdolMemberInfo();
            menberInfo.doDecode(DataIn);
            return true;
        }
    }

    /// <summary>
    /// 有人离开本团（退出或踢出）
    /// </summary>
    public class GameMsg_S2C_Idol_NotifyMemberOut : GameMsgBase
    {
        /// <summary>
        /// Role id of the member who left, the only field of the message.
        /// </summary>
        public uint roleId;
        public GameMsg_S2C_Idol_NotifyMemberOut() : base(GameMsgType.MSG_S2C_Idol_NotifyMemberOut)
        {
        }

        public static GameMsg_S2C_Idol_NotifyMemberOut CreateMsg()
        {
            return new GameMsg_S2C_Idol_NotifyMemberOut();
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            roleId = DataIn.GetUInt();
            return true;
        }
    }

    /// <summary>
    /// 有人申请加入本团
    /// </summary>
    public class GameMsg_S2C_Idol_NotifyApply : GameMsgBase
    {
        /// <summary>
        /// Read as a bool before the application record.
        /// </summary>
        public bool isApply;
        public IdolApplyInfo info;

        public GameMsg_S2C_Idol_NotifyApply() : base(GameMsgType.MSG_S2C_Idol_NotifyApply)
        {
        }

        public static GameMsg_S2C_Idol_NotifyApply CreateMsg()
        {
            return new GameMsg_S2C_Idol_NotifyApply();
        }

        /// <summary>
        /// The flag must be read before the IdolApplyInfo record; reading the record first would
        /// misalign both.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            isApply = DataIn.GetBool();
            info = new IdolApplyInfo();
            info.doDecode(DataIn);
            return true;
        }
    }

    /// <summary>
    /// 退出偶像团返回
    /// </summary>
    public class GameMsg_S2C_Idol_QuitRes : GameMsgBase
    {
        /// <summary>
        /// Result code and the only field of the reply.
        /// </summary>
        public uint code;
        public GameMsg_S2C_Idol_QuitRes() : base(GameMsgType.MSG_S2C_Idol_QuitRes)
        {
        }

        public static GameMsg_S2C_Idol_QuitRes CreateMsg()
        {
            return new GameMsg_S2C_Idol_QuitRes();
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            code = DataIn.GetUInt();
            return true;
        }
    }

    /// <summary>
    /// 获得通知列表返回
    /// </summary>
    public class GameMsg_S2C_Idol_GetNoticeListRes : GameMsgBase
    {
        /// <summary>
        /// A single byte, so its range is 0 to 255; it is read before the list count.
        /// </summary>
        public byte m_nGotCount;
        public List<IdolNotice> noticeList = new List<IdolNotice>();

        public GameMsg_S2C_Idol_GetNoticeListRes() : base(GameMsgType.MSG_S2C_Idol_GetNoticeListRes)
        {
        }

        public static GameMsg_S2C_Idol_GetNoticeListRes CreateMsg()
        {
            return new GameMsg_S2C_Idol_GetNoticeListRes();
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Layout is the byte counter, a ushort notice count, then that many IdolNotice
            // records; a count of 0 leaves noticeList empty.
            m_nGotCount = DataIn.GetByte();
            ushort count = DataIn.GetUShort();
            for (int i = 0; i < count; i++)
            {
                IdolNotice item = new IdolNotice();
                item.doDecode(DataIn);
                noticeList.Add(item);
            }

            return true;
        }
    }

    /// <summary>
    /// 获取团内通知奖励返回
    /// </summary>
    public class GameMsg_S2C_Idol_GetNoticeRewardRes : GameMsgBase
    {
        /// <summary>
        /// Read before the code, the reverse of the other replies here, which put the code first.
        /// </summary>
        public ushort noticeId;
        public uint code;
        public GameMsg_S2C_Idol_GetNoticeRewardRes() : base(GameMsgType.MSG_S2C_Idol_GetNoticeRewardRes)
        {
        }

        public static GameMsg_S2C_Idol_GetNoticeRewardRes CreateMsg()
        {
            return new GameMsg_S2C_Idol_GetNoticeRewardRes();
        }

        /// <summary>
        /// Order is a ushort notice id, then a uint code; the two reads have different widths, so
        /// swapping them would corrupt both values.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            noticeId = DataIn.GetUShort();
            code = DataIn.GetUInt();
            return true;
        }
    }

    /// <summary>
    /// 返回傲娇大赛报名赛的相关信息
    /// </summary>
    public class GameMsg_S2C_Idol_BattleInfoRes : GameMsgBase
    {
        /// <summary>
        /// 上一阶段
        /// </summary>
        public byte preStage;

        /// <summary>
        /// 当前阶段
        /// </summary>
        public byte currentStage;

        /// <summary>
        /// 阶段结束时间戳
        /// </summary>
        public uint endTime;

        /// <summary>
        /// 是否已经参加
        /// </summary>
        public bool isJoin;

        /// <summary>
        /// 参加的歌曲信息
        /// </summary>
        public List<IdolBattleMusic> musicList = new List<IdolBattleMusic>();

        /// <summary>
        /// 各组信息
        /// </summary>
        public Dictionary<byte, IdolBattleGroupInfo> groupRankDic = new Dictionary<byte, IdolBattleGroupInfo>();
        
        /// <summary>
        /// 淘汰赛配置
        /// </summary>
        public IdolBattleGroupStage[] playoffGroupStage;
        
        /// <summary>
        /// 增益减益效果
        /// </summary>
        public IdolBattleDebuff m_debuff;

        public GameMsg_S2C_Idol_BattleInfoRes() : base(GameMsgType.MSG_S2C_Idol_BattleInfoRes)
        {
        }

        public static GameMsg_S2C_Idol_BattleInfoRes CreateMsg()
        {
            return new GameMsg_S2C_Idol_BattleInfoRes();
        }

        /// <summary>
        /// Fixed read order: previous stage byte, current stage byte, end time uint, joined flag,
        /// song list, group dictionary, playoff stage array, then the buff/debuff record.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            preStage = DataIn.GetByte();
            currentStage = DataIn.GetByte();
            endTime = DataIn.GetUInt();
            isJoin = DataIn.GetBool();
            // Song list as a ushort count followed by IdolBattleMusic records.
            ushort musicCount = DataIn.GetUShort();
            for (int i = 0; i < musicCount; i++)
            {
                IdolBattleMusic item = new IdolBattleMusic();
                item.doDecode(DataIn);
                musicList.Add(item);
            }

            // Group count, followed by that many pairs of order byte and IdolBattleGroupInfo.
            ushort groupCount = DataIn.GetUShort();
            for (int i = 0; i < groupCount; i++)
            {
                // Each group record is prefixed by its order byte, which becomes the dictionary
                // key. Dictionary.Add throws on a repeated order byte, so the same byte twice in
                // one message aborts the decode.
                byte orderId = DataIn.GetByte();
                IdolBattleGroupInfo item = new IdolBattleGroupInfo();
                item.doDecode(DataIn);
                groupRankDic.Add(orderId, item);
            }
            ushort playoffGroupStageCount = DataIn.GetUShort();
            // Allocated to the exact count, so a count of 0 gives an empty array rather than null,
            // and slots are filled by index.
            playoffGroupStage = new IdolBattleGroupStage[playoffGroupStageCount];
            for (int i = 0; i < playoffGroupStageCount; i++)
            {
                IdolBattleGroupStage item = new IdolBattleGroupStage();
                item.doDecode(DataIn);
                playoffGroupStage[i] = item;
            }

            // The buff/debuff record is always present and always last, so it is decoded
            // unconditionally after the playoff stages.
            m_debuff = new IdolBattleDebuff();
            m_debuff.doDecode(DataIn);
            return true;
        }
    }

    /// <summary>
    /// 报名参加初赛返回
    /// </summary>
    public class GameMsg_S2C_Idol_BattleJoinRes : GameMsgBase
    {
        /// <summary>
        /// Result code and the only field of the reply.
        /// </summary>
        public uint code;
        public GameMsg_S2C_Idol_BattleJoinRes() : base(GameMsgType.MSG_S2C_Idol_BattleJoinRes)
        {
        }

        public static GameMsg_S2C_Idol_BattleJoinRes CreateMsg()
        {
            return new GameMsg_S2C_Idol_BattleJoinRes();
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            code = DataIn.GetUInt();
            return true;
        }
    }

    /// <summary>
    /// 淘汰掌声最少的歌曲返回
    /// </summary>
    public class GameMsg_S2C_Idol_BattleWeedOutRes : GameMsgBase
    {
        public uint code;
        /// <summary>
        /// A song record follows the code in every reply; doDecode reads it whatever the code's
        /// value.
        /// </summary>
        public IdolBattleMusic music;

        public GameMsg_S2C_Idol_BattleWeedOutRes() : base(GameMsgType.MSG_S2C_Idol_BattleWeedOutRes)
        {
        }

        public static GameMsg_S2C_Idol_BattleWeedOutRes CreateMsg()
        {
            return new GameMsg_S2C_Idol_BattleWeedOutRes();
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Code first, then the IdolBattleMusic record decoded from the same buffer.
            code = DataIn.GetUInt();
            music = new IdolBattleMusic();
            music.doDecode(DataIn);
            return true;
        }
    }

    /// <summary>
    /// 设置冠军
    /// </summary>
    public class GameMsg_S2C_Idol_BattleChampionRes : GameMsgBase
    {
        /// <summary>
        /// Result code and the only field of the reply.
        /// </summary>
        public uint code;
        public GameMsg_S2C_Idol_BattleChampionRes() : base(GameMsgType.MSG_S2C_Idol_BattleChampionRes)
        {
        }

        public static GameMsg_S2C_Idol_BattleChampionRes CreateMsg()
        {
            return new GameMsg_S2C_Idol_BattleChampionRes();
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            code = DataIn.GetUInt();
            return true;
        }
    }

    /// <summary>
    /// 查询对战小组历史
    /// </summary>
    public class GameMsg_S2C_Idol_SearchBattleGroupRes : GameMsgBase
    {
        /// <summary>
        /// Read last, as one byte cast to EIdolBattleStage.
        /// </summary>
        public EIdolBattleStage stage;
        public List<IdolBattleHistory> battleGroupList = new List<IdolBattleHistory>();

        public GameMsg_S2C_Idol_SearchBattleGroupRes() : base(GameMsgType.MSG_S2C_Idol_SearchBattleGroupRes)
        {
        }

        public static GameMsg_S2C_Idol_SearchBattleGroupRes CreateMsg()
        {
            return new GameMsg_S2C_Idol_SearchBattleGroupRes();
        }

        /// <summary>
        /// Same order as the request: list, then stage. Here the ushort count is always present; a
        /// count of 0 yields an empty list before the stage byte.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            ushort len = DataIn.GetUShort();
            for (int i = 0; i < len; i++)
            {
                IdolBattleHistory item = new IdolBattleHistory();
                item.doDecode(DataIn);
                battleGroupList.Add(item);
            }
            stage = (EIdolBattleStage)DataIn.GetByte();
            return true;
        }
    }
    
    /// <summary>
    /// 领取通知返回
    /// </summary>
    public sealed class GameMsg_S2C_Idol_ReceiveNoticeRes : GameMsgBase
    {
        /// <summary>
        /// Result code and the only field of the reply.
        /// </summary>
        public uint m_nMsgCode;
        public GameMsg_S2C_Idol_ReceiveNoticeRes() : base(GameMsgType.MSG_S2C_Idol_ReceiveNoticeRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }

        public static GameMsg_S2C_Idol_ReceiveNoticeRes CreateMsg()
        {
            return new GameMsg_S2C_Idol_ReceiveNoticeRes();
        }
    }
    
    /// <summary>
    /// 商店信息返回
    /// </summary>
    public sealed class GameMsg_S2C_Idol_GetExchangeInfoRes : GameMsgBase
    {
        /// <summary>
        /// Created in the constructor so that doDecode can fill it in place without allocating.
        /// </summary>
        public IdolExchangeInfo m_exchange;
        public GameMsg_S2C_Idol_GetExchangeInfoRes() : base(GameMsgType.MSG_S2C_Idol_GetExchangeInfoRes)
        {
            m_exchange = new IdolExchangeInfo();
        }

        public static GameMsg_S2C_Idol_GetExchangeInfoRes CreateMsg() {
            return new GameMsg_S2C_Idol_GetExchangeInfoRes();
        }
        
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // The whole body is one IdolExchangeInfo record, which decodes itself.
            m_exchange.doDecode(DataIn);
            return true;
        }
    }
    
    /// <summary>
    /// 商店刷新返回
    /// </summary>
    public sealed class GameMsg_S2C_Idol_ExchangeRefreshRes : GameMsgBase
    {
        /// <summary>
        /// Result code, read before the shop data.
        /// </summary>
        public uint m_nMsgCode;
        public IdolExchangeInfo m_exchange;
        public GameMsg_S2C_Idol_ExchangeRefreshRes() : base(GameMsgType.MSG_S2C_Idol_ExchangeRefreshRes)
        {
            // Created in the constructor so doDecode can fill it in place.
            m_exchange = new IdolExchangeInfo();
        }

        public static GameMsg_S2C_Idol_ExchangeRefreshRes CreateMsg() {
            return new GameMsg_S2C_Idol_ExchangeRefreshRes();
        }
        
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Shop data is read after the code in every reply, whatever the code's value.
            m_nMsgCode = DataIn.GetUInt();
            m_exchange.doDecode(DataIn);
            return true;
        }
    }
    
    /// <summary>
    /// 商店兑换返回
    /// </summary>
    public sealed class GameMsg_S2C_Idol_ExchangeItemRes : GameMsgBase
    {
        /// <summary>
        /// Result code and the only field of the reply.
        /// </summary>
        public uint m_nMsgCode;
        public GameMsg_S2C_Idol_ExchangeItemRes() : base(GameMsgType.MSG_S2C_Idol_ExchangeItemRes)
        {
        }

        public static GameMsg_S2C_Idol_ExchangeItemRes CreateMsg() {
            return new GameMsg_S2C_Idol_ExchangeItemRes();
        }
        
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }
    }

    /// <summary>
    /// 获取冠军投票相关数据返回
    /// </summary>
    public sealed class GameMsg_S2C_Idol_ChampionInfoRes : GameMsgBase
    {
        /// <summary>
        /// 0 不能投票且没有冠军 1可以投票 2能领取 3领取完毕
        /// </summary>
        public byte m_Status;
        /// <summary>
        /// 如果本团冠军 则此节点有意义
        /// </summary>
        public uint m_nWorshipID;
        /// <summary>
        /// Created with the message; doDecode fills it in place after the status byte and worship
        /// id.
        /// </summary>
        public IdolGroupListInfo m_groupInfo = new IdolGroupListInfo();
        /// <summary>
        /// 组ID,投票数
        /// 数量取决于有效组数
        /// </summary>
        public Dictionary<uint,uint> m_dicWorshipCount = new Dictionary<uint, uint>();
        
        public GameMsg_S2C_Idol_ChampionInfoRes() : base(GameMsgType.MSG_S2C_Idol_ChampionInfoRes)
        {
        }

        public static GameMsg_S2C_Idol_ChampionInfoRes CreateMsg() {
            return new GameMsg_S2C_Idol_ChampionInfoRes();
        }
        
        /// <summary>
        /// Order is the status byte, worship id uint, group record, then a ushort count of id/vote
        /// pairs.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_Status = DataIn.GetByte();
            m_nWorshipID = DataIn.GetUInt();
            m_groupInfo.doDecode(DataIn);
            ushort count = DataIn.GetUShort();
            for (int i=0;i<count;i++) {
                // C# evaluates arguments left to right, so the first GetUInt is the key and the
                // second its vote count. Dictionary.Add throws on a repeated key. Example: count 2
                // and values 5, 12, 8, 3 give {5: 12, 8: 3}.
                m_dicWorshipCount.Add(DataIn.GetUInt(),DataIn.GetUInt());
            }
            return true;
        }
    }
    #endregion
}
