namespace Room
{
    /// <summary>
    /// The kind of a home-show change sent with ClientCourtyard.ChangeHomeShowState (its showType
    /// byte); a pet changing its state is 1, as the pet quick actions send it.
    /// </summary>
    public enum EventIndex : byte
    {
        ChangeState = 1,
    }
}
