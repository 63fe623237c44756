namespace Room
{
    /// <summary>
    /// The NPCs of the dance-ball (cruise) room by their config id (Item_t_npc.f_NpcID): the
    /// maid at the reception, the butler, and the cruise guest (游轮男). The room places them,
    /// walks the player up to them and plays their answer to an invitation.
    /// </summary>
    public enum JpanNPCGame : uint
    {
        NPC_FemalieReceptionist = 601,
        NPC_MaleReceptionist = 602,
        NPC_YLN = 603,
    }
}
