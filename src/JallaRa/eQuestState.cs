namespace JallaRa
{
    /// <summary>
    /// State of a quest as the server reports it (a byte).
    /// </summary>
    public enum eQuestState : byte
    {
        eQuestState_Accepted = 0,
        eQuestState_Done = 1,
        eQuestState_HasReward = 2,
        eQuestState_Completed = 3,
    }
}
