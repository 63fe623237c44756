/*
 * Decodes server messages that list and remove couple actions, sends a request to switch one
 * action on or off, and decodes the numeric reply to that request. Each S2C class starts empty
 * from its CreateMsg factory and is filled only by doDecode, which reads fields in a fixed order
 * from the shared read buffer. The C2S class is filled by its constructor and written by doEncode.
 * Actions are referred to by a uint ID in all four messages.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class CoupleAction
    {
        public uint m_nID;
        public bool m_bUsed;
        public uint m_nExpiredTime;
        /// <summary>
        /// Reads the three fields in wire order straight from the caller's buffer and advances it,
        /// so list decoders can call this once per entry, back to back.
        /// </summary>
        public CoupleAction(NetReadBuffer DataIn)
        {
            m_nID = DataIn.GetUInt();
            m_bUsed = DataIn.GetBool();
            m_nExpiredTime = DataIn.GetUInt();
        }
    }
    public class GameMsg_S2C_CoupleAction_Sync : GameMsgBase
    {
        public List<CoupleAction> m_listActions;
        public static GameMsg_S2C_CoupleAction_Sync CreateMsg()
        {
            return new GameMsg_S2C_CoupleAction_Sync();
        }

        public GameMsg_S2C_CoupleAction_Sync() : base(GameMsgType.GameMsg_S2C_CoupleAction_Sync)  { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // The entry count is a ushort prefix, so a list holds 0 to 65535 actions; a count of 0
            // still leaves an empty list rather than null.
            var count = DataIn.GetUShort();
            m_listActions = new List<CoupleAction>();
            for(int i = 0; i < count; i++)
            {
                m_listActions.Add(new CoupleAction(DataIn));
            }
            return true;
        }
    }
    public class GameMsg_S2C_CoupleAction_Remove : GameMsgBase
    {
        public List<uint> m_setIDs;
        public static GameMsg_S2C_CoupleAction_Remove CreateMsg()
        {
            return new GameMsg_S2C_CoupleAction_Remove();
        }

        public GameMsg_S2C_CoupleAction_Remove() : base(GameMsgType.GameMsg_S2C_CoupleAction_Remove) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Uses the same ushort count prefix as the sync list, followed by bare uint IDs with
            // no per-entry record.
            var count = DataIn.GetUShort();
            m_setIDs = new List<uint>();
            for (int i = 0; i < count; i++)
            {
                m_setIDs.Add(DataIn.GetUInt());
            }
            return true;
        }
    }

    public class GameMsg_C2S_CoupleAction_ChangeState : GameMsgBase
    {
        public uint m_nActionID;
        public bool m_bUse;

        public GameMsg_C2S_CoupleAction_ChangeState(uint actionId, bool use) : base(GameMsgType.GameMsg_C2S_CoupleAction_ChangeState)
        {
            m_nActionID = actionId;
            m_bUse = use;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nActionID);
            DataOut.PutBool(m_bUse);
            return true;
        }
    }

    public class GameMsg_S2C_CoupleAction_ChangeStateRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public static GameMsg_S2C_CoupleAction_ChangeStateRes CreateMsg()
        {
            return new GameMsg_S2C_CoupleAction_ChangeStateRes();
        }

        public GameMsg_S2C_CoupleAction_ChangeStateRes() : base(GameMsgType.GameMsg_S2C_CoupleAction_ChangeStateRes) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }
    }
}
