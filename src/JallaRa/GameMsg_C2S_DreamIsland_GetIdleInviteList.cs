/*
 * Client request for the list of players who can be invited. The list is filtered by a single
 * invite-type byte, which doEncode writes as the whole body.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 获取可邀请列表
    /// </summary>
    public class GameMsg_C2S_DreamIsland_GetIdleInviteList : GameMsgBase
    {
        public byte m_inviteType;

        public GameMsg_C2S_DreamIsland_GetIdleInviteList() : base(GameMsgType.MSG_C2S_DreamIsland_GetIdleInviteList)
        {

        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_inviteType);
            return true;
        }

    }
}
