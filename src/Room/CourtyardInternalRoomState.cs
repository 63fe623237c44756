namespace Room
{
    /// <summary>
    /// Where the player stands in the house: the room triggers are named by the room's index
    /// (0, 1, ... as Config_t_home_room lists them); the trigger at the door, which starts leaving
    /// the house, is named by Outside, an index no room has.
    /// </summary>
    public enum CourtyardInternalRoomState : byte
    {
        Outside = 255,
    }
}
