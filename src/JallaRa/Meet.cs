/*
 * Tracks the state of a matching round between two roles and defines the request, reply and
 * notification messages that drive it. MeetInfo is decoded from a sync message, where the
 * match-specific fields are sent only once the state reaches Meeting. It can be cleared in part by
 * EndMeet, cleared fully by ResetInfo, or overwritten from another instance by RefreshInfo.
 * Requests to change the sex filter, switch auto mode, start, cancel, give up or like carry at
 * most one field. Replies carry a uint result code, and notifications report quests, likes and the
 * outcome.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class MeetInfo
    {
        public EMeetState m_nState;
        public bool m_bAuto;
        public byte m_nLimitSex;
        public byte m_nCount;
        public uint m_nCDTime;
        public uint m_nMatchRole;        
        public byte m_nMatchSex;
        public string m_strMatchName = "";
        public uint m_nGiveUpTime;
        public uint m_nEndTime;       
        public uint m_nLikedRole;      

        /// <summary>
        /// Kept private so that reads go through QuestId, which hides it while there is no match.
        /// </summary>
        byte m_nQuestId;

        public bool m_bFinished = false;// 是否完成所有行动

        /// <summary>
        /// A match role of 0 means no partner is assigned.
        /// </summary>
        public bool HadMatch()
        {
            return m_nMatchRole != 0;
        }

        /// <summary>
        /// Returns 0 whenever no match exists, even if an older ID is still stored; RefreshQuestId
        /// can set the stored value in either case.
        /// </summary>
        public byte QuestId
        {
            get
            {
                if (!HadMatch())
                {
                    return 0;
                }
                return m_nQuestId;
            }
        }
        /// <summary>
        /// Clears only the current match and returns the state to Init, keeping the auto flag, sex
        /// limit, count and CD time; ResetInfo clears those too.
        /// </summary>
        public void EndMeet()
        {
            m_nMatchRole = 0;
            m_nMatchSex = 0;
            m_strMatchName = "";
            m_nGiveUpTime = 0;
            m_nEndTime = 0;
            m_nState = EMeetState.EMeetState_Init;
            m_nQuestId = 0;
            m_bFinished = false;
            m_nLikedRole = 0;
        }

        /// <summary>
        /// Returns every field to its default, including the settings EndMeet keeps, and sets the
        /// match name to an empty string rather than null.
        /// </summary>
        public void ResetInfo()
        {
            m_nState = EMeetState.EMeetState_Init;
            m_bAuto = false;
            m_nLimitSex = 0;
            m_nCount = 0;
            m_nCDTime = 0;
            m_nMatchRole = 0;
            m_nMatchSex = 0;
            m_strMatchName = "";
            m_nGiveUpTime = 0;
            m_nEndTime = 0;
            m_nQuestId = 0;
            m_bFinished = false;
            m_nLikedRole = 0;
        }

        public void doDecode(NetReadBuffer DataIn)
        {
            // The state byte is cast without a range check, so an unknown value is kept as a raw
            // enum number and is still compared below.
            m_nState = (EMeetState)DataIn.GetByte();
            m_bAuto = DataIn.GetBool();
            m_nLimitSex = DataIn.GetByte();
            m_nCount = DataIn.GetByte();
            m_nCDTime = DataIn.GetUInt();

            // Relies on enum order: states at or after Meeting carry the partner block. Below that
            // state these fields are not read and keep whatever they held before, so a reused
            // instance may need EndMeet or ResetInfo first.
            if (m_nState >= EMeetState.EMeetState_Meeting)
            {
                m_nMatchRole = DataIn.GetUInt();
                m_nMatchSex = DataIn.GetByte();
                // The partner name uses the prefixed string reader, unlike the UTF-8 reader used
                // in the couple record.
                m_strMatchName = DataIn.GetPerfixString();
                m_nGiveUpTime = DataIn.GetUInt();
                m_nEndTime = DataIn.GetUInt();
                // The quest ID and the finished flag sit inside the partner block, so before
                // Meeting the quest ID is not refreshed from the wire.
                m_nQuestId = DataIn.GetByte();
                m_bFinished = DataIn.GetBool();
                m_nLikedRole = DataIn.GetUInt();
            }
        }

        /// <summary>
        /// Sets the stored quest ID directly, even without a match; QuestId still reports 0 until a
        /// match role is set.
        /// </summary>
        public void RefreshQuestId(byte id)
        {
            m_nQuestId = id;
        }

        /// <summary>
        /// Copies every field from info, including the private quest ID; passing null throws on the
        /// first read.
        /// </summary>
        public void RefreshInfo(MeetInfo info)
        {
            m_nState = info.m_nState;
            m_bAuto = info.m_bAuto;
            m_nLimitSex = info.m_nLimitSex;
            m_nCount = info.m_nCount;
            m_nCDTime = info.m_nCDTime;
            m_nMatchRole = info.m_nMatchRole;
            m_nMatchSex = info.m_nMatchSex;
            m_strMatchName = info.m_strMatchName;
            m_nGiveUpTime = info.m_nGiveUpTime;
            m_nEndTime = info.m_nEndTime;
            m_nQuestId = info.m_nQuestId;
            m_bFinished = info.m_bFinished;
            m_nLikedRole = info.m_nLikedRole;
        }
    }

    //首次同步
    public class GameMsg_S2C_Meet_Sync : GameMsgBase
    {
        /// <summary>
        /// Stays null until the first decode creates it.
        /// </summary>
        public MeetInfo meetInfo;

        public static GameMsg_S2C_Meet_Sync CreateMsg()
        {
            return new GameMsg_S2C_Meet_Sync();
        }

        public GameMsg_S2C_Meet_Sync() : base(GameMsgType.MSG_S2C_Meet_Sync) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Reuses an existing MeetInfo on repeated decodes. Together with the conditional block
            // in MeetInfo.doDecode, this means fields that are not sent keep their old values.
            // CreateMsg always starts with null.
            if (meetInfo == null)
            {
                meetInfo = new MeetInfo();
            }
            meetInfo.doDecode(DataIn);
            return true;
        }
    }

    //设置自己的异性
    public class GameMsg_C2S_Meet_ChangeSex : GameMsgBase
    {
        byte m_nSex;                                    // 请求角色性别信息 0 or 1  
        public GameMsg_C2S_Meet_ChangeSex(byte sex) : base(GameMsgType.MSG_C2S_Meet_ChangeSex)
        {
            m_nSex = sex;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The sex value is the whole body, as one byte.
            DataOut.PutByte(m_nSex);
            return true;
        }
    }
    public class GameMsg_S2C_Meet_ChangeSexRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public byte m_nSex;

        public static GameMsg_S2C_Meet_ChangeSexRes CreateMsg()
        {
            return new GameMsg_S2C_Meet_ChangeSexRes();
        }

        public GameMsg_S2C_Meet_ChangeSexRes() : base(GameMsgType.MSG_S2C_Meet_ChangeSexRes) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Reads the result code first, then one sex byte.
            m_nMsgCode = DataIn.GetUInt();
            m_nSex = DataIn.GetByte();
            return true;
        }
    }

    //设置自己的是否被动匹配 true时会在被匹配时触发聊天分支 false不会
    public class GameMsg_C2S_Meet_ChangeAuto : GameMsgBase
    {
        bool m_nAuto;
        public GameMsg_C2S_Meet_ChangeAuto(bool isAuto) : base(GameMsgType.MSG_C2S_Meet_ChangeAuto)
        {
            m_nAuto = isAuto;
        }

        /// <summary>
        /// One bool is the whole body.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutBool(m_nAuto);
            return true;
        }
    }

    public class GameMsg_S2C_Meet_ChangeAutoRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public bool m_nAuto;

        public static GameMsg_S2C_Meet_ChangeAutoRes CreateMsg()
        {
            return new GameMsg_S2C_Meet_ChangeAutoRes();
        }

        public GameMsg_S2C_Meet_ChangeAutoRes() : base(GameMsgType.MSG_S2C_Meet_ChangeAutoRes) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Reads the result code, then the auto flag, in that order.
            m_nMsgCode = DataIn.GetUInt();
            m_nAuto = DataIn.GetBool();
            return true;
        }
    }

    //开始匹配
    public class GameMsg_C2S_Meet_Match : GameMsgBase
    {
        public GameMsg_C2S_Meet_Match() : base(GameMsgType.MSG_C2S_Meet_Match)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // Empty body; the type alone asks the server to start matching.
            return true;
        }
    }
    public class GameMsg_S2C_Meet_MatchRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public static GameMsg_S2C_Meet_MatchRes CreateMsg()
        {
            return new GameMsg_S2C_Meet_MatchRes();
        }

        public GameMsg_S2C_Meet_MatchRes() : base(GameMsgType.MSG_S2C_Meet_MatchRes) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }
    }

    //取消匹配
    public class GameMsg_C2S_Meet_Cancel : GameMsgBase
    {
        public GameMsg_C2S_Meet_Cancel() : base(GameMsgType.MSG_C2S_Meet_Cancel)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }
    public class GameMsg_S2C_Meet_CancelRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nCDTime;      // 取消匹配CD的时间
        public static GameMsg_S2C_Meet_CancelRes CreateMsg()
        {
            return new GameMsg_S2C_Meet_CancelRes();
        }

        public GameMsg_S2C_Meet_CancelRes() : base(GameMsgType.MSG_S2C_Meet_CancelRes) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            // The CD time follows the result code and is read for every result code, since no
            // branch skips it.
            m_nCDTime = DataIn.GetUInt();
            return true;
        }
    }

    //放弃本次匹配 区别与取消匹配 取消匹配是无动画等无产出操作 而放弃是有动画和给coins操作   
    public class GameMsg_C2S_Meet_GiveUp : GameMsgBase
    {
        public GameMsg_C2S_Meet_GiveUp() : base(GameMsgType.MSG_C2S_Meet_GiveUp)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // Empty body, as with cancel; the two requests differ only in their message type.
            return true;
        }
    }
    public class GameMsg_S2C_Meet_GiveUpRes : GameMsgBase
    {
        public uint m_nMsgCode;

        public static GameMsg_S2C_Meet_GiveUpRes CreateMsg()
        {
            return new GameMsg_S2C_Meet_GiveUpRes();
        }

        public GameMsg_S2C_Meet_GiveUpRes() : base(GameMsgType.MSG_S2C_Meet_GiveUpRes) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }
    }

    //放弃或本次配对经过了完整的流程
    public class GameMsg_S2C_Meet_NotifyEndMatch : GameMsgBase
    {
        public static GameMsg_S2C_Meet_NotifyEndMatch CreateMsg()
        {
            return new GameMsg_S2C_Meet_NotifyEndMatch();
        }

        public GameMsg_S2C_Meet_NotifyEndMatch() : base(GameMsgType.MSG_S2C_Meet_NotifyEndMatch) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // There is nothing to read; receiving this type is the notification.
            return true;
        }
    }
    //当前匹配的任务已经完成 是否所有任务全部完成 这里的任务指的是一次匹配中的任务而不是json配置任务
    public class GameMsg_S2C_Meet_NotifyQuestFinished : GameMsgBase
    {
        public bool m_bAllFinish;
        public static GameMsg_S2C_Meet_NotifyQuestFinished CreateMsg()
        {
            return new GameMsg_S2C_Meet_NotifyQuestFinished();
        }

        public GameMsg_S2C_Meet_NotifyQuestFinished() : base(GameMsgType.Msg_S2C_Meet_NotifyQuestFinished) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_bAllFinish = DataIn.GetBool();
            return true;
        }
    }
    //下一阶段配置任务 有任务派发时发送
    public class GameMsg_S2C_Meet_NotifyNewQuest : GameMsgBase
    {
        public byte m_nQuestId;

        public static GameMsg_S2C_Meet_NotifyNewQuest CreateMsg()
        {
            return new GameMsg_S2C_Meet_NotifyNewQuest();
        }

        public GameMsg_S2C_Meet_NotifyNewQuest() : base(GameMsgType.Msg_S2C_Meet_NotifyNewQuest) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // The quest ID is a single byte, the same type that MeetInfo.RefreshQuestId takes.
            m_nQuestId = DataIn.GetByte();
            return true;
        }
    }

    //喜欢请求
    public class GameMsg_C2S_Meet_Like : GameMsgBase
    {
        public GameMsg_C2S_Meet_Like() : base(GameMsgType.Msg_C2S_Meet_Like)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // Empty body; no target ID is sent.
            return true;
        }
    }

    public class GameMsg_S2C_Meet_LikeRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public static GameMsg_S2C_Meet_LikeRes CreateMsg()
        {
            return new GameMsg_S2C_Meet_LikeRes();
        }

        public GameMsg_S2C_Meet_LikeRes() : base(GameMsgType.MSG_S2C_Meet_LikeRes) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }
    }

    //被喜欢通知 对应的就是男生女生对应的ui弹窗
    public class GameMsg_S2C_Meet_NotifyBeLiked : GameMsgBase
    {
        public static GameMsg_S2C_Meet_NotifyBeLiked CreateMsg()
        {
            return new GameMsg_S2C_Meet_NotifyBeLiked();
        }

        public GameMsg_S2C_Meet_NotifyBeLiked() : base(GameMsgType.Msg_S2C_Meet_NotifyBeLiked) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
    }

    public class GameMsg_S2C_Meet_NotifyMeetRes : GameMsgBase
    {
        public EMeetRes m_nRes;
        public static GameMsg_S2C_Meet_NotifyMeetRes CreateMsg()
        {
            return new GameMsg_S2C_Meet_NotifyMeetRes();
        }

        public GameMsg_S2C_Meet_NotifyMeetRes() : base(GameMsgType.Msg_S2C_Meet_NotifyMeetRes) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // The outcome byte is cast to EMeetRes without validation, so values outside the enum
            // pass through as raw numbers.
            m_nRes = (EMeetRes)DataIn.GetByte();
            return true;
        }
    }
}
