namespace Modules.UI
{
    /// <summary>
    /// Which room list the room selection window shows. Invitations cast the invite's ERoomType to it, so the shared kinds keep ERoomType's values (Heart = common room, DCW = dance group, Yacht = birthday party, Star = sign star, DanceBall).
    /// </summary>
    public enum ESelectRoomType
    {
        None = 0,
        Heart = 1,
        DCW = 2,
        Yacht = 6,
        Star = 15,
        DanceBall = 16,
    }
}
