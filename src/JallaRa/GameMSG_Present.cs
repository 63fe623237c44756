/*
 * Decodes a server push of present counts. The push message hands the buffer to CRolePresentInfo,
 * which reads a ushort row count and then one CPresentInfo per row, each an ID and a count read as
 * two uints. Rows are keyed by present ID. The client request message has an empty payload.
 */
using System.Collections.Generic;

namespace JallaRa
{
    public class CPresentInfo
    {
        public uint PresentID;
        public uint Count;

        public void doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            PresentID = DataIn.GetUInt();
            Count = DataIn.GetUInt();
        }
    }

    public class CRolePresentInfo
    {
        public Dictionary<uint, CPresentInfo> MapPresent = new Dictionary<uint, CPresentInfo>();

        public void doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            ushort count = DataIn.GetUShort();
            for (int row = 0; row < count; ++row)
            {
                CPresentInfo presInfo = new CPresentInfo();
                presInfo.doDecode(DataIn);
                // Entries are added to the dictionary made with the object, which is not cleared
                // here. A present ID that is already in it makes Dictionary.Add throw.
                MapPresent.Add(presInfo.PresentID, presInfo);
            }
        }
    }

    public class GameMSG_C2S_RequirePresentInfo : Network.GameMsgBase
    {
        public GameMSG_C2S_RequirePresentInfo() : base(Network.GameMsgType.MSG_C2S_RequirePresentInfo)
        { }

        public override bool doEncode(Network.Utility.NetWriteBuffer DataOut)
        {
            // Empty body: the message type alone forms the request.
            return true;
        }
    }

    public class GameMSG_S2C_PushPresentInfo : Network.GameMsgBase
    {
        public CRolePresentInfo InfoRolePresent = new CRolePresentInfo();

        public GameMSG_S2C_PushPresentInfo() : base(Network.GameMsgType.MSG_S2C_PushPresentInfo)
        {
        }
        public override bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            InfoRolePresent.doDecode(DataIn);
            return true;
        }
        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMSG_S2C_PushPresentInfo();
        }
    }
}
