/*
 * Defines paired network messages for one game feature. The C2S classes carry public fields that
 * the caller fills, and each doEncode writes them into a NetWriteBuffer in a fixed order. The S2C
 * classes read the same kinds of fields back from a NetReadBuffer in doDecode, and each also has a
 * static CreateMsg that returns a blank instance to be decoded into. Every constructor passes its
 * GameMsgType to GameMsgBase, which ties the class to a message id. No state is shared between
 * classes. Fields must be set before encoding and read only after doDecode returns true.
 */
using System;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /*
	 * C2S_DreamIsland_ChangeState 
	 */
    public class GameMsg_C2S_DreamIsland_ChangeState : JallaRa.Network.GameMsgBase
    {
        /// <summary>
        /// Sent as a single byte. If the caller never assigns it, the C# default of 0 goes on the
        /// wire.
        /// </summary>
        public byte m_nStateID;

        /// <summary>
        /// The GameMsgType handed to the base constructor is what pairs this class with its id.
        /// Changing it makes the message travel under a different type.
        /// </summary>
        public GameMsg_C2S_DreamIsland_ChangeState() : base(JallaRa.Network.GameMsgType.MSG_C2S_DreamIsland_ChangeState)
        {

        }

        /// <summary>
        /// The payload is just the state byte, so the server must read exactly one byte after the
        /// message header.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nStateID);
            return true;
        }
    }

    /*
	 * S2C_DreamIsland_ChangeStateRes 
	 */
    public class GameMsg_S2C_DreamIsland_ChangeStateRes : JallaRa.Network.GameMsgBase
    {
        /// <summary>
        /// Always read first, before the state byte. doDecode stores it unchanged and does not
        /// check its value.
        /// </summary>
        public uint m_nMsgCode;
        public byte m_stateData;


        public GameMsg_S2C_DreamIsland_ChangeStateRes() : base(JallaRa.Network.GameMsgType.MSG_S2C_DreamIsland_ChangeStateRes)
        {

        }
        /// <summary>
        /// Returns false only when no buffer is given. Otherwise it reads the uint and then the
        /// byte, in the order the sender wrote them, and returns true. So the result tells whether
        /// a buffer existed, not whether it held enough data.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                m_nMsgCode = DataIn.GetUInt();
                m_stateData = DataIn.GetByte();
                return true;
            }
            return false;
        }



        /// <summary>
        /// Gives a fresh instance whose fields hold C# defaults (0) until doDecode fills them. Each
        /// call creates a new object, so decoded messages never share field storage.
        /// </summary>
        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DreamIsland_ChangeStateRes();
        }
    }

    /*
	 * C2S_DreamIsland_PerformMusic 
	 */
    public class GameMsg_C2S_DreamIsland_PerformMusic : JallaRa.Network.GameMsgBase
    {
        /// <summary>
        /// Written with PutBool and read back on the response side with GetBool, so both sides must
        /// agree on the bool encoding NetWriteBuffer uses.
        /// </summary>
        public bool m_bStart;

        public GameMsg_C2S_DreamIsland_PerformMusic() : base(JallaRa.Network.GameMsgType.MSG_C2S_DreamIsland_PerformMusic)
        {

        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutBool(m_bStart);
            return true;
        }
    }

    /*
	 * S2C_DreamIsland_PerformMusicRes 
	 */
    public class GameMsg_S2C_DreamIsland_PerformMusicRes : JallaRa.Network.GameMsgBase
    {
        /// <summary>
        /// The response carries four fields in the order code, start flag, music id, end time.
        /// doDecode must consume them in exactly that order.
        /// </summary>
        public uint m_nMsgCode;
        public bool m_bStart;
        public uint m_nMusicID;
        public uint m_nEndTime;


        public GameMsg_S2C_DreamIsland_PerformMusicRes() : base(JallaRa.Network.GameMsgType.MSG_S2C_DreamIsland_PerformMusicRes)
        {

        }
        /// <summary>
        /// m_nMusicID and m_nEndTime are both read with GetUInt. If the sender swapped them,
        /// decoding would still succeed and the two values would silently trade places, so the
        /// order here has to match the server's writer.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                m_nMsgCode = DataIn.GetUInt();
                m_bStart = DataIn.GetBool();
                m_nMusicID = DataIn.GetUInt();
                m_nEndTime = DataIn.GetUInt();
                return true;
            }
            return false;
        }



        /// <summary>
        /// Blank instance for the decoder to fill. It has no constructor arguments, so any caller
        /// can build one without knowing the payload.
        /// </summary>
        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DreamIsland_PerformMusicRes();
        }
    }

    /*
	 * C2S_DreamIsland_RoomInvite 
	 */
    public class GameMsg_C2S_DreamIsland_RoomInvite : JallaRa.Network.GameMsgBase
    {
        /// <summary>
        /// There is no initializer, so the list is null until the caller assigns it. doEncode reads
        /// its Count, so it must be set before encoding.
        /// </summary>
        public System.Collections.Generic.List<uint> m_listRoleID;

        public GameMsg_C2S_DreamIsland_RoomInvite() : base(JallaRa.Network.GameMsgType.MSG_C2S_DreamIsland_RoomInvite)
        {

        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The count is narrowed to UInt16 before it is written, and the loop uses that
            // narrowed value. For a list {7, 9} the wire gets count 2, then 7, then 9. A list of
            // 65537 ids would narrow to 1, and only the first id would be sent.
            UInt16 nCount = (UInt16)m_listRoleID.Count;
            DataOut.PutUShort(nCount);
            for (int i = 0; i < nCount; ++i)
            {
                // Each role id is written as a uint in list order. The receiver can rebuild the
                // list in the same order by reading count-many uints.
                DataOut.PutUInt(m_listRoleID[i]);
            }
            return true;
        }
    }

    /*
	 * S2C_DreamIsland_RoomInviteRes 
	 */
    public class GameMsg_S2C_DreamIsland_RoomInviteRes : JallaRa.Network.GameMsgBase
    {
        /// <summary>
        /// The only field of this response. The decoder reads one uint and nothing else.
        /// </summary>
        public uint m_nMsgCode;

        public GameMsg_S2C_DreamIsland_RoomInviteRes() : base(JallaRa.Network.GameMsgType.MSG_S2C_DreamIsland_RoomInviteRes)
        {

        }
        /// <summary>
        /// Like the other response decoders, it returns false only for a null buffer. A non-null
        /// buffer yields true after the single read.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                m_nMsgCode = DataIn.GetUInt();

                return true;
            }
            return false;
        }


        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DreamIsland_RoomInviteRes();
        }
    }

    /*
	 * C2S_DreamIsland_RespondInvite 
	 */
    public class GameMsg_C2S_DreamIsland_RespondInvite : JallaRa.Network.GameMsgBase
    {
        /// <summary>
        /// These three fields are written in the order role id, type byte, result bool. The
        /// matching response below echoes them back after a leading message code.
        /// </summary>
        public uint m_nRoleId;
        public byte m_nType;
        public bool m_bResult;

        public GameMsg_C2S_DreamIsland_RespondInvite() : base(JallaRa.Network.GameMsgType.MSG_C2S_DreamIsland_RespondInvite)
        {

        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The order of the three Put calls is the wire layout. Reordering them without
            // changing the server's reader would shift every field after the first.
            DataOut.PutUInt(m_nRoleId);
            DataOut.PutByte(m_nType);
            DataOut.PutBool(m_bResult);
            return true;
        }
    }

    /*
	 * S2C_DreamIsland_RespondInviteRes 
	 */
    public class GameMsg_S2C_DreamIsland_RespondInviteRes : JallaRa.Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nRoleId;
        public byte m_nType;
        public bool m_bResult;


        public GameMsg_S2C_DreamIsland_RespondInviteRes() : base(JallaRa.Network.GameMsgType.MSG_S2C_DreamIsland_RespondInviteRes)
        {

        }
        /// <summary>
        /// Reads the code first, then the same role id, type and result that the request wrote, in
        /// the request's order. So a response can be matched against the request it answers.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                m_nMsgCode = DataIn.GetUInt();
                m_nRoleId = DataIn.GetUInt();
                m_nType = DataIn.GetByte();
                m_bResult = DataIn.GetBool();
                return true;
            }
            return false;
        }



        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DreamIsland_RespondInviteRes();
        }
    }


    /*
	 * S2C_DreamIsland_NotifyRoomInvite 
	 */
    public class GameMsg_S2C_DreamIsland_NotifyRoomInvite : JallaRa.Network.GameMsgBase
    {
        public uint m_nInviteID;
        public string m_strName;
        /// <summary>
        /// Signed, unlike the neighbouring ids, and read with GetInt rather than GetUInt.
        /// </summary>
        public Int32 m_nLine;
        public uint m_nRoomID;

        public GameMsg_S2C_DreamIsland_NotifyRoomInvite() : base(JallaRa.Network.GameMsgType.MSG_S2C_DreamIsland_NotifyRoomInvite)
        {

        }
        /// <summary>
        /// Reads a uint, then a string via GetPerfixString, then an int and a uint. The string sits
        /// between fixed-width fields, so the reader must consume it fully before m_nLine is read.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                m_nInviteID = DataIn.GetUInt();
                // Whatever GetPerfixString consumes decides where m_nLine starts. A mismatch in
                // the string's encoding would misalign both trailing fields.
                m_strName = DataIn.GetPerfixString();
                m_nLine = DataIn.GetInt();
                m_nRoomID = DataIn.GetUInt();
                return true;
            }
            return false;
        }


        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DreamIsland_NotifyRoomInvite();
        }
    }


    /*
	 * S2C_DreamIsland_NotifyInvited 
	 */
    public class GameMsg_S2C_DreamIsland_NotifyInvited : JallaRa.Network.GameMsgBase
    {
        public byte m_nType;
        public uint m_nRoleID;
        public byte m_nParam;
        public string m_strName;

        public GameMsg_S2C_DreamIsland_NotifyInvited() : base(JallaRa.Network.GameMsgType.MSG_S2C_DreamIsland_NotifyInvited)
        {

        }
        /// <summary>
        /// Layout: type byte, role id, param byte, then the name string last. Because the string is
        /// last, any extra bytes after it are left unread.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                m_nType = DataIn.GetByte();
                m_nRoleID = DataIn.GetUInt();
                m_nParam = DataIn.GetByte();
                m_strName = DataIn.GetPerfixString();
                return true;
            }
            return false;
        }


        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DreamIsland_NotifyInvited();
        }
    }

    /*
	 * S2C_DreamIsland_NotifyRespondInvited 
	 */
    public class GameMsg_S2C_DreamIsland_NotifyRespondInvited : JallaRa.Network.GameMsgBase
    {
        public byte m_nType;
        public uint m_nRoleID;
        public byte m_nParam;
        public bool m_bResult;

        public GameMsg_S2C_DreamIsland_NotifyRespondInvited() : base(JallaRa.Network.GameMsgType.MSG_S2C_DreamIsland_NotifyRespondInvited)
        {

        }
        /// <summary>
        /// Shares the first three fields with NotifyInvited, in the same order, but ends with a
        /// bool result instead of a name string.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                m_nType = DataIn.GetByte();
                m_nRoleID = DataIn.GetUInt();
                m_nParam = DataIn.GetByte();
                m_bResult = DataIn.GetBool();
                return true;
            }
            return false;
        }


        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DreamIsland_NotifyRespondInvited();
        }
    }


    /*
	 * C2S_DreamIsland_SayHello
	 */
    public class GameMsg_C2S_DreamIsland_SayHello : JallaRa.Network.GameMsgBase
    {
        public byte m_nType;

        public GameMsg_C2S_DreamIsland_SayHello() : base(JallaRa.Network.GameMsgType.MSG_C2S_DreamIsland_SayHello)
        {

        }

        /// <summary>
        /// Returns true without writing anything, so this message carries no payload beyond what
        /// GameMsgBase adds for its type.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    /*
	 * S2C_DreamIsland_SayHelloRes
	 */
    public class GameMsg_S2C_DreamIsland_SayHelloRes : JallaRa.Network.GameMsgBase
    {
        public uint m_nMsgCode;


        public GameMsg_S2C_DreamIsland_SayHelloRes() : base(JallaRa.Network.GameMsgType.MSG_S2C_DreamIsland_SayHelloRes)
        {

        }
        /// <summary>
        /// Reads only the message code, using the same null-buffer rule as the other decoders.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                m_nMsgCode = DataIn.GetUInt();

                return true;
            }
            return false;
        }


        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DreamIsland_SayHelloRes();
        }
    }

    /// <summary>
    /// Request to enter a room by id, sending the room id followed by the password string.
    /// </summary>
    public class GameMsg_C2S_DreamIsland_EnterRoom : JallaRa.Network.GameMsgBase
    {
        public uint m_nRoomID;
        public string m_strPassword;

        public GameMsg_C2S_DreamIsland_EnterRoom() : base(JallaRa.Network.GameMsgType.MSG_C2S_DreamIsland_EnterRoom)
        {

        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRoomID);
            // Written after the room id. The server must read the uint before the string for the
            // password to line up.
            DataOut.PutString(m_strPassword);
            return true;
        }
    }

    /// <summary>
    /// Carries no fields: doEncode writes nothing, so the message type alone is the request.
    /// </summary>
    public class GameMsg_C2S_DreamIsland_QuickEnterRoom : JallaRa.Network.GameMsgBase
    {
        public GameMsg_C2S_DreamIsland_QuickEnterRoom() : base(JallaRa.Network.GameMsgType.MSG_C2S_DreamIsland_QuickEnterRoom)
        {

        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            
            return true;
        }
    }

    /// <summary>
    /// Also payload-free. Its doEncode only returns true.
    /// </summary>
    public class GameMsg_C2S_DreamIsland_QuitRoom : JallaRa.Network.GameMsgBase
    {
        public GameMsg_C2S_DreamIsland_QuitRoom() : base(JallaRa.Network.GameMsgType.MSG_C2S_DreamIsland_QuitRoom)
        {

        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    /*
	 * S2C_DreamIsland_NotifyRoomPlayerInfo 
	 */
    public class GameMsg_S2C_DreamIsland_NotifyRoomPlayerInfo : JallaRa.Network.GameMsgBase
    {
        /// <summary>
        /// Decoded in the order of these declarations: role id, piano id, two uints, four maps,
        /// then m_nTodayAddExp last.
        /// </summary>
        public uint m_nRoleId;
        /// <summary>
        /// This is the only field read as a UShort, so it is narrower than the uint ids around it.
        /// </summary>
        public UInt16 m_nPianoID;
        public uint m_nTime;
        public uint m_nMikeTime;
        public System.Collections.Generic.Dictionary<uint, byte> m_mapState;
        public System.Collections.Generic.Dictionary<uint, byte> m_mapTitle;
        public System.Collections.Generic.Dictionary<UInt32, UInt32> m_mapPullHands;
        public System.Collections.Generic.Dictionary<UInt32, float> m_mapFurnitureAngle;
        public UInt32 m_nTodayAddExp;

        public GameMsg_S2C_DreamIsland_NotifyRoomPlayerInfo() : base(JallaRa.Network.GameMsgType.MSG_S2C_DreamIsland_NotifyRoomPlayerInfo)
        {

        }
        /// <summary>
        /// Each map is preceded by its own UShort count, and nStateCount is reused for all four.
        /// The final uint is read only after the fourth map, so a wrong count in any map shifts
        /// every later field.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                m_nRoleId = DataIn.GetUInt();
                m_nPianoID = DataIn.GetUShort();
                m_nTime = DataIn.GetUInt();
                m_nMikeTime = DataIn.GetUInt();
                // A new dictionary is created on each decode, so decoding the same instance twice
                // replaces the earlier map instead of merging into it.
                m_mapState = new System.Collections.Generic.Dictionary<uint, byte>();
                UInt16 nStateCount = DataIn.GetUShort();
                for (int i = 0; i < nStateCount; ++i)
                {
                    uint nKey = DataIn.GetUInt();
                    byte nState = DataIn.GetByte();
                    // Dictionary.Add throws ArgumentException on a repeated key. A payload listing
                    // key 5 twice would stop decoding at that point, leaving the later maps
                    // unassigned.
                    m_mapState.Add(nKey, nState);

                }

                // The second count is read before m_mapTitle is allocated. The order of these two
                // lines does not matter, but the count read must come right after the first map's
                // last pair.
                nStateCount = DataIn.GetUShort();
                m_mapTitle = new System.Collections.Generic.Dictionary<uint, byte>();
                for (int i = 0; i < nStateCount; ++i)
                {
                    uint nKey = DataIn.GetUInt();
                    byte nState = DataIn.GetByte();
                    m_mapTitle.Add(nKey, nState);
                }

                nStateCount = DataIn.GetUShort();
                // Both key and value are uints here, so each pair takes two GetUInt calls. For a
                // count of 2 the decoder performs four GetUInt reads for this map.
                m_mapPullHands = new System.Collections.Generic.Dictionary<uint, uint>();
                for (int i = 0; i < nStateCount; ++i)
                {
                    uint nKey = DataIn.GetUInt();
                    uint nState = DataIn.GetUInt();
                    m_mapPullHands.Add(nKey, nState);
                }


                nStateCount = DataIn.GetUShort();
                m_mapFurnitureAngle = new System.Collections.Generic.Dictionary<uint, float>();
                for (int i = 0; i < nStateCount; ++i)
                {
                    uint nKey = DataIn.GetUInt();
                    // Values here are floats read with GetFloat, unlike the integer values of the
                    // three maps before it.
                    float nAngle = DataIn.GetFloat();
                    m_mapFurnitureAngle.Add(nKey, nAngle);
                }
                // Read only after all four maps, so it depends on every preceding count having
                // been correct.
                m_nTodayAddExp = DataIn.GetUInt();
                return true;
            }
            return false;
        }


        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DreamIsland_NotifyRoomPlayerInfo();
        }
    }


    /*
	 * S2C_DreamIsland_NotifySayHello
	 */
    public class GameMsg_S2C_DreamIsland_NotifySayHello : JallaRa.Network.GameMsgBase
    {
        public uint m_nRoleID;

        public GameMsg_S2C_DreamIsland_NotifySayHello() : base(JallaRa.Network.GameMsgType.MSG_S2C_DreamIsland_NotifySayHello)
        {

        }
        /// <summary>
        /// Reads a single role id and returns true when a buffer is present.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                m_nRoleID = DataIn.GetUInt();

                return true;
            }
            return false;
        }


        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DreamIsland_NotifySayHello();
        }
    }

    /*
	 * S2C_DreamIsland_NotifyPullHands
	 */
    public class GameMsg_S2C_DreamIsland_NotifyPullHands : JallaRa.Network.GameMsgBase
    {
        public bool m_bEnd;
        public uint m_nInviterID;
        public uint m_nReceiverID;

        public GameMsg_S2C_DreamIsland_NotifyPullHands() : base(JallaRa.Network.GameMsgType.MSG_S2C_DreamIsland_NotifyPullHands)
        {

        }
        /// <summary>
        /// Layout: end flag first, then inviter id and receiver id. The two uints share a type, so
        /// their order must match the sender or the roles swap silently.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                m_bEnd = DataIn.GetBool();
                m_nInviterID = DataIn.GetUInt();
                m_nReceiverID = DataIn.GetUInt();
                return true;
            }
            return false;
        }


        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DreamIsland_NotifyPullHands();
        }
    }

    /*
	 * S2C_DreamIsland_NotifyStateChange
	 */
    public class GameMsg_S2C_DreamIsland_NotifyStateChange : JallaRa.Network.GameMsgBase
    {
        public uint m_nRoleID;
        public byte m_stateData;


        public GameMsg_S2C_DreamIsland_NotifyStateChange() : base(JallaRa.Network.GameMsgType.MSG_S2C_DreamIsland_NotifyStateChange)
        {

        }
        /// <summary>
        /// Same layout as ChangeStateRes except that a role id replaces the message code, so this
        /// form reports another role's state byte.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                m_nRoleID = DataIn.GetUInt();
                m_stateData = DataIn.GetByte();
                return true;
            }
            return false;
        }



        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DreamIsland_NotifyStateChange();
        }
    }

    /*
	 * C2S_DreamIsland_CancelPullHands 
	 */
    public class GameMsg_C2S_DreamIsland_CancelPullHands : JallaRa.Network.GameMsgBase
    {
        /// <summary>
        /// The single bool written by doEncode. Nothing else is sent with the cancel request.
        /// </summary>
        public bool m_IsInvite;

        public GameMsg_C2S_DreamIsland_CancelPullHands() : base(JallaRa.Network.GameMsgType.MSG_C2S_DreamIsland_CancelPullHands)
        {

        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutBool(m_IsInvite);
            return true;
        }
    }

    /*
	 * S2C_DreamIsland_CancelPullHands 
	 */
    public class GameMsg_S2C_DreamIsland_CancelPullHandsRes : JallaRa.Network.GameMsgBase
    {
        public uint m_nMsgCode;

        /// <summary>
        /// Its response carries only a message code read as a uint.
        /// </summary>
        public GameMsg_S2C_DreamIsland_CancelPullHandsRes() : base(JallaRa.Network.GameMsgType.MSG_S2S_DreamIsland_CancelPullHandsRes)
        {

        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                m_nMsgCode = DataIn.GetUInt();

                return true;
            }
            return false;
        }


        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DreamIsland_CancelPullHandsRes();
        }
    }

    /*
	 * C2S_DreamIsland_SwitchKowtowState 
	 */
    public class GameMsg_C2S_DreamIsland_SwitchKowtowState : JallaRa.Network.GameMsgBase
    {
        /// <summary>
        /// The flag is written before the title byte, and both the response and the notify message
        /// decode them in that order.
        /// </summary>
        public bool m_bKowtow;
        public byte m_nTitle;

        public GameMsg_C2S_DreamIsland_SwitchKowtowState() : base(JallaRa.Network.GameMsgType.MSG_C2S_DreamIsland_SwitchKowtowState)
        {

        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutBool(m_bKowtow);
            DataOut.PutByte(m_nTitle);
            return true;
        }
    }

    /*
	 * S2C_DreamIsland_SwitchKowtowStateRes 
	 */
    public class GameMsg_S2C_DreamIsland_SwitchKowtowStateRes : JallaRa.Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public bool m_bKowtow;
        public byte m_nTitle;

        public GameMsg_S2C_DreamIsland_SwitchKowtowStateRes() : base(JallaRa.Network.GameMsgType.MSG_S2C_DreamIsland_SwitchKowtowStateRes)
        {

        }
        /// <summary>
        /// Reads code, flag and title, mirroring the request's two fields behind a leading code.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                m_nMsgCode = DataIn.GetUInt();
                m_bKowtow = DataIn.GetBool();
                m_nTitle = DataIn.GetByte();

                return true;
            }
            return false;
        }


        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DreamIsland_SwitchKowtowStateRes();
        }
    }

    /*
	 * S2C_DreamIsland_NotifySwitchKowtowState 
	 */
    public class GameMsg_S2C_DreamIsland_NotifySwitchKowtowState : JallaRa.Network.GameMsgBase
    {
        public bool m_bKowtow;
        public uint m_nRoleID;
        public byte m_nTitle;

        public GameMsg_S2C_DreamIsland_NotifySwitchKowtowState() : base(JallaRa.Network.GameMsgType.MSG_S2C_DreamIsland_NotifySwitchKowtowState)
        {

        }
        /// <summary>
        /// Here the flag comes first and the role id sits between it and the title. The layout
        /// differs from SwitchKowtowStateRes, so the two decoders cannot be swapped.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                m_bKowtow = DataIn.GetBool();
                m_nRoleID = DataIn.GetUInt();
                m_nTitle = DataIn.GetByte();

                return true;
            }
            return false;
        }


        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DreamIsland_NotifySwitchKowtowState();
        }
    }

    /*
	 * S2C_DreamIsland_NotifyPerformMusic 
	 */
    public class GameMsg_S2C_DreamIsland_NotifyPerformMusic : JallaRa.Network.GameMsgBase
    {
        public UInt32 m_nRoleID;
        public uint m_nMusicID;
        public uint m_nEndTime;

        public GameMsg_S2C_DreamIsland_NotifyPerformMusic() : base(JallaRa.Network.GameMsgType.MSG_S2C_DreamIsland_NotifyPerformMusic)
        {

        }
        /// <summary>
        /// Reads role id, music id and end time, all as uints. This is the PerformMusicRes layout
        /// without its code and start flag.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                m_nRoleID = DataIn.GetUInt();
                m_nMusicID = DataIn.GetUInt();
                m_nEndTime = DataIn.GetUInt();

                return true;
            }
            return false;
        }


        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DreamIsland_NotifyPerformMusic();
        }
    }



    /*
	 * C2S_DreamIsland_BiteStart 
	 */
    public class GameMsg_C2S_DreamIsland_BiteStart : JallaRa.Network.GameMsgBase
    {
        public GameMsg_C2S_DreamIsland_BiteStart() : base(JallaRa.Network.GameMsgType.MSG_C2S_DreamIsland_BiteStart)
        {

        }

        /// <summary>
        /// No payload: the request is identified by its message type alone.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    /*
	 * S2C_DreamIsland_BiteStartRes 
	 */
    public class GameMsg_S2C_DreamIsland_BiteStartRes : JallaRa.Network.GameMsgBase
    {
        public uint m_nMsgCode;


        public GameMsg_S2C_DreamIsland_BiteStartRes() : base(JallaRa.Network.GameMsgType.MSG_S2C_DreamIsland_BiteStartRes)
        {

        }
        /// <summary>
        /// Reads only the result code.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                m_nMsgCode = DataIn.GetUInt();

                return true;
            }
            return false;
        }



        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DreamIsland_BiteStartRes();
        }
    }

    /*
	 * C2S_DreamIsland_BiteRotate 
	 */
    public class GameMsg_C2S_DreamIsland_BiteRotate : JallaRa.Network.GameMsgBase
    {
        public float m_fRotate;

        public GameMsg_C2S_DreamIsland_BiteRotate() : base(JallaRa.Network.GameMsgType.MSG_C2S_DreamIsland_BiteRotate)
        {

        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The rotation goes out as a float, and the response reads one float back with
            // GetFloat.
            DataOut.PutFloat(m_fRotate);
            return true;
        }
    }

    /*
	 * S2C_DreamIsland_BiteRotateRes 
	 */
    public class GameMsg_S2C_DreamIsland_BiteRotateRes : JallaRa.Network.GameMsgBase
    {
        public float m_fRotate;


        public GameMsg_S2C_DreamIsland_BiteRotateRes() : base(JallaRa.Network.GameMsgType.MSG_S2C_DreamIsland_BiterRotateRes)
        {

        }
        /// <summary>
        /// The response has no message code. Its whole payload is the single float.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                m_fRotate = DataIn.GetFloat();

                return true;
            }
            return false;
        }



        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DreamIsland_BiteRotateRes();
        }
    }

    /*
	 * C2S_DreamIsland_BiteSelect 
	 */
    public class GameMsg_C2S_DreamIsland_BiteSelect : JallaRa.Network.GameMsgBase
    {
        public byte m_nTeethIndex;

        public GameMsg_C2S_DreamIsland_BiteSelect() : base(JallaRa.Network.GameMsgType.MSG_C2S_DreamIsland_BiteSelect)
        {

        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The index is written as one byte, so only values 0 to 255 can be sent.
            DataOut.PutByte(m_nTeethIndex);
            return true;
        }
    }

    /*
	 * S2C_DreamIsland_BiteSelectRes 
	 */
    public class GameMsg_S2C_DreamIsland_BiteSelectRes : JallaRa.Network.GameMsgBase
    {
        public byte m_nTeethIndex;
        public GameMsg_S2C_DreamIsland_BiteSelectRes() : base(JallaRa.Network.GameMsgType.MSG_S2C_DreamIsland_BiteSelectRes)
        {

        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                // Reads the index byte back with no code in front of it, unlike BiteEnsureRes.
                m_nTeethIndex = DataIn.GetByte();

                return true;
            }
            return false;
        }



        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DreamIsland_BiteSelectRes();
        }
    }

    /// <summary>
    /// Confirms a choice by sending one index byte, the same layout as BiteSelect, under a
    /// different message type.
    /// </summary>
    public class GameMsg_C2S_DreamIsland_BiteEnsure : JallaRa.Network.GameMsgBase
    {
        public byte m_nTeethIndex;

        public GameMsg_C2S_DreamIsland_BiteEnsure() : base(JallaRa.Network.GameMsgType.MSG_C2S_DreamIsland_BiteEnsure)
        {

        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nTeethIndex);
            return true;
        }
    }

    /// <summary>
    /// Response carrying a code followed by the confirmed index byte.
    /// </summary>
    public class GameMsg_S2C_DreamIsland_BiteEnsureRes: JallaRa.Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public byte m_nTeethIndex;
        public GameMsg_S2C_DreamIsland_BiteEnsureRes() : base(JallaRa.Network.GameMsgType.MSG_S2C_DreamIsland_BiteEnsureRes)
        {

        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                m_nMsgCode = DataIn.GetUInt();
                m_nTeethIndex = DataIn.GetByte();

                return true;
            }
            return false;
        }



        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DreamIsland_BiteEnsureRes();
        }

    }

    /*
	 * C2S_DreamIsland_BiteNext 
	 */
    public class GameMsg_C2S_DreamIsland_BiteNext : JallaRa.Network.GameMsgBase
    {
        public GameMsg_C2S_DreamIsland_BiteNext() : base(JallaRa.Network.GameMsgType.MSG_C2S_DreamIsland_BiteNext)
        {

        }

        /// <summary>
        /// Payload-free, like BiteStart and BiteExit.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    /*
     * S2C_DreamIsland_BiteInfo 
     */
    public class GameMsg_S2C_DreamIsland_BiteInfo : JallaRa.Network.GameMsgBase
    {
        public bool m_bStart;
        public uint m_nRoleIndex;
        public System.Collections.Generic.List<byte>  m_setTeeth;
        public System.Collections.Generic.List<UInt32> m_listRole;

        public GameMsg_S2C_DreamIsland_BiteInfo() : base(JallaRa.Network.GameMsgType.MSG_S2C_DreamIsland_BiteInfo)
        {

        }
        /// <summary>
        /// Reads the start flag, the role index, then two counted lists: first bytes, then uints.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                m_bStart = DataIn.GetBool();
                m_nRoleIndex = DataIn.GetUInt();

                m_setTeeth = new System.Collections.Generic.List<byte>();
                // The UShort count is widened into a UInt32 local, so it can never exceed 65535.
                // The same local is reused for the second list.
                UInt32 nCount = DataIn.GetUShort();
                for (int i = 0; i < nCount; ++i)
                {
                    byte nTeethIndex = DataIn.GetByte();
                    // Entries are kept in wire order, and duplicates are not removed even though
                    // the field name suggests a set.
                    m_setTeeth.Add(nTeethIndex);
                }

                m_listRole = new System.Collections.Generic.List<uint>();
                // Read only after all the byte entries. A wrong first count would make this count
                // come from the wrong position.
                nCount = DataIn.GetUShort();
                for (int i = 0; i < nCount; ++i)
                {
                    UInt32 nRoleID = DataIn.GetUInt();
                    m_listRole.Add(nRoleID);
                }
                return true;
            }
            return false;
        }



        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DreamIsland_BiteInfo();
        }
    }

    /*
	 * S2C_DreamIsland_BiteFinish 
	 */
    public class GameMsg_S2C_DreamIsland_BiteFinish : JallaRa.Network.GameMsgBase
    {
        public UInt32 m_nBiteRoleID;
        public System.Collections.Generic.List<uint> m_listRole;
        public System.Collections.Generic.Dictionary<uint, byte> m_mapRole;

        public GameMsg_S2C_DreamIsland_BiteFinish() : base(JallaRa.Network.GameMsgType.MSG_S2C_DreamIsland_BiteFinish)
        {

        }
        /// <summary>
        /// Reads a role id, then a counted list of uints, then a counted map from uint to byte,
        /// each with its own UShort count.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                m_nBiteRoleID = DataIn.GetUInt();

                m_listRole = new System.Collections.Generic.List<uint>();
                ushort nCount = DataIn.GetUShort();
                for (int i = 0; i < nCount; ++i)
                {
                    UInt32 nRoleID = DataIn.GetUInt();
                    m_listRole.Add(nRoleID);
                }

                nCount = DataIn.GetUShort();
                m_mapRole = new System.Collections.Generic.Dictionary<uint, byte>();
                for (int i = 0; i < nCount; ++i)
                {
                    uint nRoleID = DataIn.GetUInt();
                    byte nTeeth = DataIn.GetByte();
                    // Dictionary.Add throws on a repeated role id, so a payload naming the same
                    // role twice ends decoding here.
                    m_mapRole.Add(nRoleID, nTeeth);
                }
                return true;
            }
            return false;
        }


        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DreamIsland_BiteFinish();
        }
    }

    /*
     * C2S_DreamIsland_BiteExit 
     */
    public class GameMsg_C2S_DreamIsland_BiteExit: JallaRa.Network.GameMsgBase
    {
        public GameMsg_C2S_DreamIsland_BiteExit() : base(JallaRa.Network.GameMsgType.MSG_C2S_DreamIsland_BiteExit)
        {

        }

        /// <summary>
        /// Sends no fields.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }


    /*
     * C2S_DreamIsland_BegReward 
     */
    public class GameMSG_C2S_DreamIsland_BegReward : JallaRa.Network.GameMsgBase
    {
        public uint m_nRoleID;
        public byte m_nType;
        /// <summary>
        /// Initialized at declaration, so a freshly built message can be encoded without assigning
        /// the list. Its count then goes out as 0.
        /// </summary>
        public System.Collections.Generic.List<BuyItem> m_listItems = new System.Collections.Generic.List<BuyItem>();
        public uint m_nGiftID;
        public uint m_nCount;
        public byte m_nTitle;
        public byte m_nReplyTitle;

        public GameMSG_C2S_DreamIsland_BegReward() : base(JallaRa.Network.GameMsgType.MSG_C2S_DreamIsland_BegReward)
        {

        }

        /// <summary>
        /// Layout: role id, type byte, item count, each item, gift id, count, title, reply title.
        /// Items are written between the count and the gift id, so their encoding length decides
        /// where the trailing fields fall.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRoleID);
            DataOut.PutByte(m_nType);

            DataOut.PutUShort((ushort)m_listItems.Count);
            for (int i = 0; i < m_listItems.Count; ++i)
            {
                // Each BuyItem writes its own fields through its doEncode into the same buffer, in
                // list order.
                m_listItems[i].doEncode(DataOut);
            }

            DataOut.PutUInt(m_nGiftID);
            DataOut.PutUInt(m_nCount);
            DataOut.PutByte(m_nTitle);
            DataOut.PutByte(m_nReplyTitle);
            return true;
        }
    }

    /*
	 * S2C_DreamIsland_BegRewardRes 
	 */
    public class GameMsg_S2C_DreamIsland_BegRewardRes : JallaRa.Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nRoleID;
        public byte m_nType;
        public System.Collections.Generic.List<RewardItemElem> m_listItems = new System.Collections.Generic.List<RewardItemElem>();
        public uint m_nGiftID;
        public uint m_nCount;
        public byte m_nTitle;
        public byte m_nReplyTitle;

        public GameMsg_S2C_DreamIsland_BegRewardRes() : base(JallaRa.Network.GameMsgType.MSG_S2C_DreamIsland_BegRewardRes)
        {

        }
        /// <summary>
        /// Mirrors the request layout behind a leading code, but its items are RewardItemElem
        /// objects, each decoded by its own doDecode.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                m_nMsgCode = DataIn.GetUInt();
                m_nRoleID = DataIn.GetUInt();
                m_nType = DataIn.GetByte();
                var nCount = DataIn.GetUShort();
                // Replaces the list made by the field initializer, so each decode starts from an
                // empty list even on a reused instance.
                m_listItems = new System.Collections.Generic.List<RewardItemElem>();
                for (int i = 0; i < nCount; ++i)
                {
                    RewardItemElem item = new RewardItemElem();
                    // Each element reads its own fields from the shared buffer, which advances the
                    // position before the next element or m_nGiftID is read.
                    item.doDecode(DataIn);
                    m_listItems.Add(item);
                }
                m_nGiftID = DataIn.GetUInt();
                m_nCount = DataIn.GetUInt();
                m_nTitle = DataIn.GetByte();
                m_nReplyTitle = DataIn.GetByte();
                return true;
            }
            return false;
        }



        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DreamIsland_BegRewardRes();
        }
    }
}
