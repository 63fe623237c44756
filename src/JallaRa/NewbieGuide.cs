/*
 * Builds and parses the newbie-guide messages. Guide progress and skip requests go out as three
 * bytes identifying a system, a module and a step. The skip reply sends that triple back together
 * with a result code and a count-prefixed list of RewardItemElem rewards. GuideData holds the same
 * byte triple and encodes or decodes itself, and the system-skip reply reads a counted list of
 * those triples followed by a counted reward list.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// Client report that a guide step was reached. The three IDs are private and set only through
    /// the constructor.
    /// </summary>
    public class GameMsg_C2S_NewPlayerGuide : GameMsgBase
    {
        private byte m_systemId;

        private byte m_moduleId;

        private byte m_stepId;

        public GameMsg_C2S_NewPlayerGuide(byte systemId,byte moduleId,byte stepId) : base(GameMsgType.GameMsg_C2S_NewPlayerGuide)
        {
            this.m_systemId = systemId;
            this.m_moduleId = moduleId;
            this.m_stepId = stepId;
        }

        /// <summary>
        /// Writes the system, module and step bytes in that order, so the payload is exactly three
        /// bytes.
        /// </summary>
        public override bool doEncode(NetWriteBuffer dataOut)
        {
            if (dataOut != null)
            {
                dataOut.PutByte(m_systemId);
                dataOut.PutByte(m_moduleId);
                dataOut.PutByte(m_stepId);
            }

            return true;
        }

    }

    /// <summary>
    /// Client request to skip from the given guide step. The payload layout is identical to
    /// GameMsg_C2S_NewPlayerGuide; only the message type differs.
    /// </summary>
    public class GameMsg_C2S_SkipGuide : GameMsgBase
    {

        private byte m_systemId;

        private byte m_moduleId;

        private byte m_stepId;

        public GameMsg_C2S_SkipGuide(byte systemId, byte moduleId, byte stepId) : base(GameMsgType.MSG_C2S_SkipGuide)
        {
            this.m_systemId = systemId;
            this.m_moduleId = moduleId;
            this.m_stepId = stepId;
        }

        public override bool doEncode(NetWriteBuffer dataOut)
        {
            if (dataOut != null)
            {
                dataOut.PutByte(m_systemId);
                dataOut.PutByte(m_moduleId);
                dataOut.PutByte(m_stepId);
            }
            return true;
        }
    }

    public class GameMsg_S2C_Item_SkipGuideRes : GameMsgBase
    {
        public uint m_nMsgCode;

        public byte m_systemId;

        public byte m_moduleId;

        public byte m_stepId;

        public List<RewardItemElem> m_listSkipRewards = new List<RewardItemElem>();

        public static GameMsg_S2C_Item_SkipGuideRes CreateMsg()
        {
            return new GameMsg_S2C_Item_SkipGuideRes();
        }

        public GameMsg_S2C_Item_SkipGuideRes()
            : base(GameMsgType.MSG_S2C_SkipGuideRes)
        {

        }


        /// <summary>
        /// Reads the 32-bit result code, the system, module and step bytes, then a 16-bit reward
        /// count, and each reward decodes itself from the buffer. A count of 2 reads two
        /// RewardItemElem values in sequence, while 0 leaves m_listSkipRewards empty.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_systemId = DataIn.GetByte();
            m_moduleId = DataIn.GetByte();
            m_stepId = DataIn.GetByte();
            ushort size = DataIn.GetUShort();

            for (int i = 0; i < size; ++i)
            {
                RewardItemElem newRelem = new RewardItemElem();
                newRelem.doDecode(DataIn);
                m_listSkipRewards.Add(newRelem);
            }

            return true;
        }
    }

    /// <summary>
    /// One guide position held as three bytes. doEncode and doDecode use the same system, module,
    /// step order, so a value written by one reads back unchanged through the other.
    /// </summary>
    public class GuideData
    {
        public byte m_nSystemId;
        public byte m_nModuleId;
        public byte m_nStepId;

        public bool doEncode(NetWriteBuffer DataOut)
        {
            if (DataOut != null)
            {
                DataOut.PutByte(m_nSystemId);
                DataOut.PutByte(m_nModuleId);
                DataOut.PutByte(m_nStepId);

            }
            return true;

        }
        /// <summary>
        /// This consumes exactly three reads, which keeps the next element aligned when it is
        /// called in a loop.
        /// </summary>
        public bool doDecode(NetReadBuffer DataIn)
        {
            m_nSystemId = DataIn.GetByte();
            m_nModuleId = DataIn.GetByte();
            m_nStepId = DataIn.GetByte();

            return true;
        }

    }

    public class GameMsg_C2S_SkipSystemGuide : GameMsgBase
    {
        public List<GuideData> m_data = new List<GuideData>();
        public GameMsg_C2S_SkipSystemGuide() : base(GameMsgType.MSG_C2S_SkipSystemGuide)
        {
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    //服务器->客户端 跳过提示
    public class GameMsg_S2C_SkipSystemGuideRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public List<GuideData> m_data = new List<GuideData>();
        public List<RewardItemElem> m_RewardLsit = new List<RewardItemElem>();
        public static GameMsg_S2C_SkipSystemGuideRes CreateMsg()
        {
            return new GameMsg_S2C_SkipSystemGuideRes();
        }

        public GameMsg_S2C_SkipSystemGuideRes()
            : base(GameMsgType.MSG_S2C_SkipSystemGuideRes)
        {
        }
        /// <summary>
        /// Two count-prefixed lists are read back to back, guide triples first and rewards second.
        /// The reward count is read only after every triple, so with 2 triples it comes right after
        /// their six bytes.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            ushort nSize = DataIn.GetUShort();
            for (int i = 0; i < nSize; ++i)
            {
                GuideData dataElement = new GuideData();
                dataElement.doDecode(DataIn);
                m_data.Add(dataElement);
            }

            ushort nSizeRwList = DataIn.GetUShort();
            for (int i = 0; i < nSizeRwList; ++i)
            {
                RewardItemElem dataElement = new RewardItemElem();
                dataElement.doDecode(DataIn);
                m_RewardLsit.Add(dataElement);
            }
            return true;
        }
    }

}
