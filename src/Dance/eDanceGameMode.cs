namespace Dance
{
    /// <summary>
    /// Dance mode of a room or a song. The room-list modes are 1..7 in the order rooms show them
    /// (All = 0 is the "all modes" filter, DanceBall is skipped there); the guide, spirit, theatre,
    /// idol and peak-match variants follow. MaxDanceMode closes the list.
    /// </summary>
    public enum eDanceGameMode
    {
        All = 0,
        Bubble = 1,
        Audition = 2,
        Dynamic = 3,
        Track = 4,
        BurstAu = 5,
        GALSAVAN = 6,
        DanceBall = 7,
        RoomDanceTaiko,
        BubbleGuide,
        AuditionGuide,
        DynamicGuide,
        TrackGuide,
        SpiritChallengeWith,
        SpiritOrdeal,
        StarlightTheatreBubble,
        StarlightTheatreAudition,
        StarlightTheatreDynamic,
        StarlightTheatreTrack,
        IdolBubble,
        IdolAudition,
        IdolDynamic,
        IdolTrack,
        PeakMatchBubble,
        PeakMatchAudition,
        PeakMatchDynamic,
        PeakMatchTrack,
        PeakMatchGALSAVAN,
        MaxDanceMode,
    }
}
