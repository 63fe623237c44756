namespace Dance
{
    /// <summary>
    /// The occasion a dance is played for; it selects the rules that differ from a common room
    /// dance (boss fight, idol contests, spirit ordeal, ...).
    /// </summary>
    public enum eDanceGameType
    {
        None = 0,
        Common,
        Normal,
        StarBoss,
        IdolNotice,
        IdolCompete,
        IdolPlayoff,
        IdolRoadDance,
        SpiritOrdeal,
        DanceParty,
        PeakMatch,
        StarSign,
    }
}
