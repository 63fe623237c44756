/*
 * Defines family-related network messages. Client-to-server requests write their fields into a
 * NetWriteBuffer in doEncode, and server-to-client replies read fields from a NetReadBuffer in
 * doDecode. Each class passes its GameMsgType to the GameMsgBase constructor, and each reply
 * offers a static CreateMsg that returns a new empty instance for doDecode to fill. Every reply
 * reads a uint m_nMsgCode first. The suggestion-list reply then reads a ushort-counted run of
 * BasePlayerInfo entries. Fields are read and written strictly in the order shown, so that order
 * is the wire layout.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JallaRa
{
    public class GameMsg_S2C_ProcessFamilyApplicationRes : JallaRa.Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public GameMsg_S2C_ProcessFamilyApplicationRes() : base(JallaRa.Network.GameMsgType.MSG_S2C_ProcessFamilyApplicationRes)
        {
        }

        public override bool doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            this.m_nMsgCode = DataIn.GetUInt();
            return true;
        }
        public static JallaRa.Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ProcessFamilyApplicationRes();
        }
    }

    public class GameMsg_C2S_DeleteFamilyMember : JallaRa.Network.GameMsgBase
    {
        public uint m_nDeleteRoleID;
        /// <summary>
        /// The role ID is fixed at construction, and doEncode writes it as the message's only uint.
        /// </summary>
        public GameMsg_C2S_DeleteFamilyMember(uint roleID) :
            base(JallaRa.Network.GameMsgType.MSG_C2S_DeleteFamily)
        {
            m_nDeleteRoleID = roleID;
        }


        public override bool doEncode(JallaRa.Network.Utility.NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(this.m_nDeleteRoleID);
            return true;
        }
    }

    public class GameMsg_S2C_DeleteFamilyMemberRes : JallaRa.Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public GameMsg_S2C_DeleteFamilyMemberRes() : base(JallaRa.Network.GameMsgType.MSG_S2C_DeleteFamilyRes)
        {
        }

        public override bool doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            this.m_nMsgCode = DataIn.GetUInt();
            return true;
        }
        public static JallaRa.Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DeleteFamilyMemberRes();
        }
    }

    public class GameMsg_C2S_GetFamilyMemberSuggestionList : JallaRa.Network.GameMsgBase
    {
        public GameMsg_C2S_GetFamilyMemberSuggestionList() :
            base(JallaRa.Network.GameMsgType.MSG_C2S_GetFamilyMemberSuggestionList)
        {
        }

        public override bool doEncode(JallaRa.Network.Utility.NetWriteBuffer DataOut)
        {
            // Nothing is written, so this request carries no fields beyond its message type.
            return true;
        }

    }

    public class GameMsg_S2C_GetFamilyMemberSuggestionListRes : JallaRa.Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public List<BasePlayerInfo> m_listMemberInfo = new List<BasePlayerInfo>();
        public GameMsg_S2C_GetFamilyMemberSuggestionListRes() : base(JallaRa.Network.GameMsgType.MSG_S2C_GetFamilyMemberSuggestionListRes)
        {
        }

        public override bool doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            this.m_nMsgCode = DataIn.GetUInt();
            // A ushort count comes before the entries, so at most 65535 members arrive, and a
            // count of 0 leaves the list empty. The ushort loop counter cannot overflow because it
            // stops at the count; for 65535 the last pass runs with i = 65534.
            ushort memberCount = DataIn.GetUShort();
            for (ushort i = 0; i < memberCount; i++)
            {
                BasePlayerInfo item = new BasePlayerInfo();
                // Each BasePlayerInfo reads its own bytes from the shared buffer, so the next
                // entry starts right after it. Entries are appended in server order, and the list
                // is not cleared first.
                item.doDecode(DataIn);
                this.m_listMemberInfo.Add(item);
            }
            return true;
        }
        public static JallaRa.Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetFamilyMemberSuggestionListRes();
        }
    }

    public class GameMsg_C2S_GetFamilyHeadFrame : JallaRa.Network.GameMsgBase
    {
        public uint m_nItemType;
        /// <summary>
        /// The itemID argument is stored as m_nItemType and sent as the only uint.
        /// </summary>
        public GameMsg_C2S_GetFamilyHeadFrame(uint itemID) : base(JallaRa.Network.GameMsgType.MSG_C2S_GetFamilyHeadFrame)
        {
            m_nItemType = itemID;
        }

        public override bool doEncode(JallaRa.Network.Utility.NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nItemType);
            return true;
        }
    }

    public class GameMsg_S2C_GetFamilyHeadFrameRes : JallaRa.Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public GameMsg_S2C_GetFamilyHeadFrameRes() : base(JallaRa.Network.GameMsgType.MSG_S2C_GetFamilyHeadFrameRes)
        {
        }

        public override bool doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            this.m_nMsgCode = DataIn.GetUInt();
            return true;
        }
        public static JallaRa.Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetFamilyHeadFrameRes();
        }
    }

}
