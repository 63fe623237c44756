namespace Dance.Behavior
{
    /// <summary>
    /// The states of a pet spirit's SpiritStateController; SpiritStateFactory pools the states
    /// by this value.
    /// </summary>
    public enum eSpiritState
    {
        SpiritIdle = 0,
        SpiritMove = 1,
        SpiritFollow = 2,
        SpiritOnceAnim = 3,
    }
}
