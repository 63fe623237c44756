/*
 * Declares the codes for family relations, idol group search filters, idol notice states and the
 * meet states and outcomes, each starting at 0 as its default.
 */
using UnityEngine;

namespace JallaRa
{
    public enum EFamily_Relation
    {
        EFamily_Relation_Couple = 0,

        EFamily_Relation_Member = 1,
    }

    public enum EIdolGroupSearchType : byte
    {
        EIdolGroupSearchType_All = 0,

        EIdolGroupSearchType_Idle = 1,

        EIdolGroupSearchType_Full = 2,

        EIdolGroupSearchType_Max = 3,
    }

    public enum EIdolNoticeState : byte
    {
        EIdolNoticeState_Init = 0,

        EIdolNoticeState_Finished = 1,

        EIdolNoticeState_InProcess = 2,

        EIdolNoticeState_Waiting = 3,

        /// <summary>
        /// EIdolMax at 4 is one past Waiting; note that Finished is 1 and InProcess 2.
        /// </summary>
        EIdolMax = 4,
    }

    public enum EMeetState
    {
        EMeetState_Init = 0,

        EMeetState_InCD = 1,

        EMeetState_Meeting = 2,

        EMeetState_Executing = 3,

        EMeetState_Selecting = 4,
    }

    public enum EMeetRes
    {
        EMeetRes_None = 0,

        EMeetRes_BeCouple = 1,

        EMeetRes_BeFriend = 2,
    }
}
