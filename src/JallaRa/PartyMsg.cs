/*
 * Holds the party message set. Each client-to-server request pairs with a server response and
 * often a broadcast notify. Requests override doEncode and write their public fields in order.
 * Responses and notifies override doDecode, read fields in a fixed order, and expose a static
 * CreateMsg that returns a blank instance typed as GameMsgBase. Two notifies pass the front of the
 * buffer to CPartyGameInfo.doDecode, so their layout depends on that type reading exactly its own
 * bytes. Every encode and decode here returns true without checking what was read.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa {
    public class GameMsg_C2S_PartyStart : GameMsgBase {
        public GameMsg_C2S_PartyStart() : base(GameMsgType.MSG_C2S_PartyStart) { }

        /// <summary>
        /// Writes nothing: the message type given to the base constructor is the only thing that
        /// identifies this request.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut) {
            return true;
        }
    }
    public class GameMsg_S2C_PartyStartRes : GameMsgBase {
        public uint m_nMsgCode = 0; //返回编码

        public GameMsg_S2C_PartyStartRes() : base(GameMsgType.MSG_S2C_PartyStartRes) { }
        /// <summary>
        /// The whole body is a single uint result code.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn) {
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }
        public static GameMsgBase CreateMsg() {
            return new GameMsg_S2C_PartyStartRes();
        }
    }

    public class GameMsg_S2C_NotifyPartyStart : GameMsgBase {
        public uint m_nPartyID = 0; //派对ID
        public uint m_nStartTime = 0; //开始时间
        public GameMsg_S2C_NotifyPartyStart() : base(GameMsgType.MSG_S2C_NotifyPartyStart) { }
        /// <summary>
        /// Reads the party ID and then the start time, both as uints. The time is stored exactly as
        /// sent, with no conversion.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn) {
            m_nPartyID = DataIn.GetUInt();
            m_nStartTime = DataIn.GetUInt();
            return true;
        }
        public static GameMsgBase CreateMsg() {
            return new GameMsg_S2C_NotifyPartyStart();
        }
    }

    public class GameMsg_C2S_PartyGameStart : GameMsgBase {

        public uint m_nPartyID = 0;
        public uint m_nGold = 0;
        public uint m_nGem = 0;
        public GameMsg_C2S_PartyGameStart() : base(GameMsgType.MSG_C2S_PartyGameStart) {
        }

        /// <summary>
        /// The wire order is party ID, gold, gem. Reordering these Put calls would change which
        /// value the server puts into which field.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut) {
            DataOut.PutUInt(m_nPartyID);
            DataOut.PutUInt(m_nGold);
            DataOut.PutUInt(m_nGem);
            return true;
        }
    }

    public class GameMsg_S2C_PartyGameStartRes : GameMsgBase {
        public uint m_nMsgCode = 0;
        public uint m_nPartyID = 0;
        public GameMsg_S2C_PartyGameStartRes() : base(GameMsgType.MSG_S2C_PartyGameStartRes) { }
        public override bool doDecode(NetReadBuffer DataIn) {
            m_nMsgCode = DataIn.GetUInt();
            m_nPartyID = DataIn.GetUInt();
            return true;
        }
        public static GameMsgBase CreateMsg() {
            return new GameMsg_S2C_PartyGameStartRes();
        }
    }

    public class GameMsg_S2C_NotifyPartyGameStart : GameMsgBase {
        public CPartyGameInfo m_PartyGameInfo = null;

        public GameMsg_S2C_NotifyPartyGameStart() : base(GameMsgType.MSG_S2C_NotifyPartyGameStart) { }
        /// <summary>
        /// Builds a new CPartyGameInfo on every decode, so no data carries over from an earlier
        /// packet. The nested decoder's return value is ignored.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn) {
            m_PartyGameInfo = new CPartyGameInfo();
            m_PartyGameInfo.doDecode(DataIn);
            return true;
        }
        public static GameMsgBase CreateMsg() {
            return new GameMsg_S2C_NotifyPartyGameStart();
        }
    }

    public class GameMsg_C2S_PartyGameWish : GameMsgBase {
        public uint m_nPartyID = 0;
        public uint m_nTargetID = 0;
        public GameMsg_C2S_PartyGameWish() : base(GameMsgType.MSG_C2S_PartyGameWish) {
        }

        /// <summary>
        /// Sends the party ID followed by the target's ID, both as uints.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut) {
            DataOut.PutUInt(m_nPartyID);
            DataOut.PutUInt(m_nTargetID);
            return true;
        }
    }

    public class GameMsg_S2C_PartyGameWishRes : GameMsgBase {
        public uint m_nMsgCode = 0;
        public uint m_nTotalValue = 0;
        public GameMsg_S2C_PartyGameWishRes() : base(GameMsgType.MSG_S2C_PartyGameWishRes) { }
        /// <summary>
        /// Reads the result code and then a uint total, taking the total as sent with no range
        /// check.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn) {
            m_nMsgCode = DataIn.GetUInt();
            m_nTotalValue = DataIn.GetUInt();
            return true;
        }
        public static GameMsgBase CreateMsg() {
            return new GameMsg_S2C_PartyGameWishRes();
        }
    }

    public class GameMsg_S2C_NotifyPartyGameWish : GameMsgBase {
        public uint m_nMaxRoleID = 0;
        public uint m_nMaxValue = 0;
        public GameMsg_S2C_NotifyPartyGameWish() : base(GameMsgType.MSG_S2C_NotifyPartyGameWish) { }
        /// <summary>
        /// Reads a role ID and then its value, as two uints in that order.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn) {
            m_nMaxRoleID = DataIn.GetUInt();
            m_nMaxValue = DataIn.GetUInt();
            return true;
        }
        public static GameMsgBase CreateMsg() {
            return new GameMsg_S2C_NotifyPartyGameWish();
        }
    }
    public class GameMsg_S2C_NotifyPartyGameEnd : GameMsgBase {
        public uint m_nMsgCode = 0;
        public GameMsg_S2C_NotifyPartyGameEnd() : base(GameMsgType.MSG_S2C_NotifyPartyGameEnd) { }
        /// <summary>
        /// Carries only a uint code; nothing else about the end is decoded here.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn) {
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }
        public static GameMsgBase CreateMsg() {
            return new GameMsg_S2C_NotifyPartyGameEnd();
        }
    }

    public class GameMsg_C2S_PartyBulletScreen : GameMsgBase {
        public uint m_nPartyID = 0;
        public byte m_nType = 0;
        public uint m_nCost = 0;
        public string m_strContent = null;
        public GameMsg_C2S_PartyBulletScreen() : base(GameMsgType.MSG_C2S_PartyBulletScreen) { }

        /// <summary>
        /// Layout is party ID (uint), type (byte), cost (uint), then the content through PutString.
        /// A null m_strContent is passed straight to PutString, so how it is written depends on
        /// NetWriteBuffer.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut) {
            DataOut.PutUInt(m_nPartyID);
            DataOut.PutByte(m_nType);
            DataOut.PutUInt(m_nCost);
            DataOut.PutString(m_strContent);
            return true;
        }
    }

    public class GameMsg_S2C_PartyBulletScreenRes : GameMsgBase {
        public uint m_nMsgCode = 0;
        public byte m_nType = 0;
        public uint m_nCost = 0;
        public GameMsg_S2C_PartyBulletScreenRes() : base(GameMsgType.MSG_S2C_PartyBulletScreenRes) { }
        /// <summary>
        /// Returns the type and cost after the result code, which lets the caller match the answer
        /// to the request it sent.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn) {
            m_nMsgCode = DataIn.GetUInt();
            m_nType = DataIn.GetByte();
            m_nCost = DataIn.GetUInt();
            return true;
        }
        public static GameMsgBase CreateMsg() {
            return new GameMsg_S2C_PartyBulletScreenRes();
        }
    }

    public class GameMsg_S2C_NotifyPartyBulletScreen : GameMsgBase {
        public uint m_nSenderID = 0;
        public byte m_nSex = 0;
        public byte m_nType = 0;
        public uint m_nCost = 0;
        public string m_strSenderName = null;
        public string m_strContent = null;
        public GameMsg_S2C_NotifyPartyBulletScreen() : base(GameMsgType.MSG_S2C_NotifyPartyBulletScreen) { }
        /// <summary>
        /// Reads the numeric fields first (sender ID, two single-byte fields, then cost) and the
        /// two strings last, name before content. Both strings are read with GetPerfixString.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn) {
            m_nSenderID = DataIn.GetUInt();
            m_nSex = DataIn.GetByte();
            m_nType = DataIn.GetByte();
            m_nCost = DataIn.GetUInt();
            m_strSenderName = DataIn.GetPerfixString();
            m_strContent = DataIn.GetPerfixString();
            return true;
        }
        public static GameMsgBase CreateMsg() {
            return new GameMsg_S2C_NotifyPartyBulletScreen();
        }
    }

    public class GameMsg_S2C_NotifyPartyPlayer : GameMsgBase {
        public CPartyGameInfo m_PartyGameInfo = null;
        public uint m_nFlyerID = 0;
        public uint m_nFlyerStartTime = 0;
        public uint m_nPartyStartTime = 0;

        public GameMsg_S2C_NotifyPartyPlayer() : base(GameMsgType.MSG_S2C_NotifyPartyPlayer) { }
        /// <summary>
        /// The nested CPartyGameInfo is decoded first, and three uints follow it. If that nested
        /// decoder consumes more or fewer bytes than the server wrote, the flyer ID and both times
        /// come out shifted.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn) {
            m_PartyGameInfo = new CPartyGameInfo();
            m_PartyGameInfo.doDecode(DataIn);
            m_nFlyerID = DataIn.GetUInt();
            m_nFlyerStartTime = DataIn.GetUInt();
            m_nPartyStartTime = DataIn.GetUInt();
            return true;
        }
        public static GameMsgBase CreateMsg() {
            return new GameMsg_S2C_NotifyPartyPlayer();
        }
    }

    public class GameMsg_C2S_PartyFly : GameMsgBase {
        public uint m_nPartyID = 0;
        public GameMsg_C2S_PartyFly() : base(GameMsgType.MSG_C2S_PartyFly) { }

        /// <summary>
        /// Only the party ID is sent.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut) {
            DataOut.PutUInt(m_nPartyID);
            return true;
        }
    }
    public class GameMsg_S2C_PartyFlyRes : GameMsgBase {
        public uint m_nMsgCode = 0;
        public GameMsg_S2C_PartyFlyRes() : base(GameMsgType.MSG_S2C_PartyFlyRes) { }
        public override bool doDecode(NetReadBuffer DataIn) {
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }
        public static GameMsgBase CreateMsg() {
            return new GameMsg_S2C_PartyFlyRes();
        }
    }

    public class GameMsg_S2C_NotifyPartyFly : GameMsgBase {
        public uint m_nFlyerID = 0;
        public uint m_nFlyerStartTime = 0;
        public GameMsg_S2C_NotifyPartyFly() : base(GameMsgType.MSG_S2C_NotifyPartyFly) { }
        /// <summary>
        /// Reads the flyer's role ID and that flyer's start time. The same pair also appears right
        /// after the party info in the player notify above.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn) {
            m_nFlyerID = DataIn.GetUInt();
            m_nFlyerStartTime = DataIn.GetUInt();
            return true;
        }
        public static GameMsgBase CreateMsg() {
            return new GameMsg_S2C_NotifyPartyFly();
        }
    }
}
