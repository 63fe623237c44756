
/*
 * Declares the daily fish actions, byte-backed pray draw kinds, blind box statuses and idol battle
 * stages, each with a Max one past its last member.
 */
namespace JallaRa
{
    public enum EFishDailyAction
    {
        EFishDailyAction_None = 0,

        EFishDailyAction_Collect = 1,

        EFishDailyAction_Feed = 2,

        EFishDailyAction_Dead = 3,

        EFishDailyAction_Max = 4,
    }

    public enum EPrayPollDrawType : byte
    {
        EPrayPollDrawType_None = 0,

        EPrayPollDrawType_One = 1,

        EPrayPollDrawType_Ten = 2,

        /// <summary>
        /// Free is 3, after the one and ten draws at 1 and 2.
        /// </summary>
        EPrayPollDrawType_Free = 3,

        EPrayPollDrawType_Max = 4,
    }

    public enum EBlindboxStatus
    {
        EBlindboxStatus_Buy = 0,

        EBlindboxStatus_Open = 1,

        EBlindboxStatus_Destroy = 2,

        EBlindboxStatus_Max = 3,
    }

    /// <summary>
    /// Stages run 0 to 8, with Reset and Settlement at 0 and 1, before Apply at 2.
    /// </summary>
    public enum EIdolBattleStage
    {
        EIdolBattleStage_Reset = 0,

        EIdolBattleStage_Settlement = 1,

        EIdolBattleStage_Apply = 2,

        EIdolBattleStage_WeedOut = 3,

        EIdolBattleStage_Sixteen = 4,

        EIdolBattleStage_Eight = 5,

        EIdolBattleStage_Four = 6,

        EIdolBattleStage_Two = 7,

        EIdolBattleStage_Champion = 8,

        EIdolBattleStage_Max = 9,
    }
}
