namespace Dance
{
    /// <summary>
    /// Who a dance-ball dancer is: the local player, another player, or an NPC.
    /// </summary>
    public enum eDanceBallPlayerType
    {
        none = 0,
        self = 1,
        other = 2,
        npc = 3,
    }
}
