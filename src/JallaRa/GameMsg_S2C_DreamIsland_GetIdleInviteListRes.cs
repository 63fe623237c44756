/*
 * Server reply listing players who can be invited. It decodes a result code and the invite-type
 * byte, then a ushort count and that many BasePlayerInfo records, each decoded by its own
 * doDecode.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{

    /// <summary>
    /// 获取可邀请返回
    /// </summary>
    public class GameMsg_S2C_DreamIsland_GetIdleInviteListRes : GameMsgBase
    {
        public uint m_nMsgCode;

        public byte m_inviteType; //邀请类型3
        public List<BasePlayerInfo> m_listPlayers;

        public GameMsg_S2C_DreamIsland_GetIdleInviteListRes() : base(GameMsgType.MSG_S2C_DreamIsland_GetIdleInviteListRes)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (null != DataIn)
            {
                m_nMsgCode = DataIn.GetUInt();

                m_inviteType = DataIn.GetByte();
                m_listPlayers = new List<BasePlayerInfo>();
                // The player count follows the type byte, so both header fields must be read
                // first. Zero players gives an empty list, never null, after a decode that returns
                // true.
                ushort nCount = DataIn.GetUShort();
                for (int i = 0; i < nCount; i++)
                {
                    BasePlayerInfo info = new BasePlayerInfo();
                    info.doDecode(DataIn);
                    m_listPlayers.Add(info);
                }

                return true;
            }

            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DreamIsland_GetIdleInviteListRes();
        }
    }
}
