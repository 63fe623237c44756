/*
 * Defines the party messages: each client request writes its payload in doEncode, and each server
 * reply or notice reads its payload in doDecode. Every server message also has a static CreateMsg
 * that returns an empty instance to decode into. Most replies start with a uint result code that
 * is read before any party data; the invite notice and the invite list have none. Nested party
 * structures encode or decode themselves into the same buffer, continuing from where the message's
 * own fields stopped, so field order here must match the sender's order exactly.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa {
    public class GameMsg_C2S_Party_Create : GameMsgBase {
        /// <summary>
        /// The constructor does not create this, so it must be assigned before the message is
        /// encoded; doEncode hands the buffer straight to it.
        /// </summary>
        public PartySetting m_setting;

        public GameMsg_C2S_Party_Create() : base(GameMsgType.MSG_C2S_Party_Create) { }

        public override bool doEncode(NetWriteBuffer DataOut) {
            m_setting.doEncode(DataOut);
            return true;
        }
    }

    public class GameMsg_S2C_Party_CreateRes : GameMsgBase {
        public uint m_nMsgCode;

        public GameMsg_S2C_Party_CreateRes() : base(GameMsgType.MSG_S2C_Party_CreateRes) { }

        public override bool doDecode(NetReadBuffer DataIn) {
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }

        public static GameMsgBase CreateMsg() {
            return new GameMsg_S2C_Party_CreateRes();
        }
    }

    public class GameMsg_C2S_Party_Search : GameMsgBase {
        public uint m_nPartyID;

        public GameMsg_C2S_Party_Search() : base(GameMsgType.MSG_C2S_Party_Search) { }

        public override bool doEncode(NetWriteBuffer DataOut) {
            DataOut.PutUInt(m_nPartyID);
            return true;
        }
    }

    public class GameMsg_S2C_Party_SearchRes : GameMsgBase {
        public uint m_nMsgCode;
        public PartyBriefInfo m_party;

        public GameMsg_S2C_Party_SearchRes() : base(GameMsgType.MSG_S2C_Party_SearchRes) { }

        public override bool doDecode(NetReadBuffer DataIn) {
            // The party info is decoded right after the code and is always built whatever the code
            // says, so decoding expects it to follow even when the code reports failure.
            m_nMsgCode = DataIn.GetUInt();

            m_party = new PartyBriefInfo();
            m_party.doDecode(DataIn);
            return true;
        }

        public static GameMsgBase CreateMsg() {
            return new GameMsg_S2C_Party_SearchRes();
        }
    }

    public class GameMsg_C2S_Party_QuickEnter : GameMsgBase {
        public GameMsg_C2S_Party_QuickEnter()
            : base(GameMsgType.MSG_C2S_Party_QuickEnter) { }

        /// <summary>
        /// Writes no payload; the message type alone carries the request.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut) {
            return true;
        }
    }

    public class GameMsg_S2C_Party_QuickEnterRes : GameMsgBase {
        public uint m_nMsgCode;
        public uint m_nPartyID;

        public GameMsg_S2C_Party_QuickEnterRes() : base(GameMsgType.MSG_S2C_Party_QuickEnterRes) { }

        public override bool doDecode(NetReadBuffer DataIn) {
            // Reads the code first, then the id of the party to enter.
            m_nMsgCode = DataIn.GetUInt();
            m_nPartyID = DataIn.GetUInt();
            return true;
        }

        public static GameMsgBase CreateMsg() {
            return new GameMsg_S2C_Party_QuickEnterRes();
        }
    }

    public class GameMsg_C2S_Party_Join : GameMsgBase {
        public uint m_nPartyID;

        public GameMsg_C2S_Party_Join() : base(GameMsgType.MSG_C2S_Party_Join) { }

        public override bool doEncode(NetWriteBuffer DataOut) {
            DataOut.PutUInt(m_nPartyID);
            return true;
        }
    }

    public class GameMsg_S2C_Party_JoinRes : GameMsgBase {
        public uint m_nMsgCode;
        public PartyInfo m_PartyInfo;

        public GameMsg_S2C_Party_JoinRes() : base(GameMsgType.MSG_S2C_Party_JoinRes) { }

        public override bool doDecode(NetReadBuffer DataIn) {
            m_nMsgCode = DataIn.GetUInt();

            // A new PartyInfo is made on every decode, replacing any earlier one.
            m_PartyInfo = new PartyInfo();
            m_PartyInfo.doDecode(DataIn);

            return true;
        }

        public static GameMsgBase CreateMsg() {
            return new GameMsg_S2C_Party_JoinRes();
        }
    }

    public class GameMsg_C2S_Party_Buy : GameMsgBase {
        public GameMsg_C2S_Party_Buy() : base(GameMsgType.MSG_C2S_Party_Buy) { }

        /// <summary>
        /// Like QuickEnter, this request carries no fields.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut) {
            return true;
        }
    }

    public class GameMsg_S2C_Party_BuyRes : GameMsgBase {
        public uint m_nMsgCode;

        public GameMsg_S2C_Party_BuyRes() : base(GameMsgType.MSG_S2C_Party_BuyRes) { }

        public override bool doDecode(NetReadBuffer DataIn) {
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }

        public static GameMsgBase CreateMsg() {
            return new GameMsg_S2C_Party_BuyRes();
        }
    }

    public class GameMsg_C2S_Party_Set : GameMsgBase {
        public bool m_bCancel;
        public PartySetting m_setting;

        public GameMsg_C2S_Party_Set() : base(GameMsgType.MSG_C2S_Party_Set) { }

        public override bool doEncode(NetWriteBuffer DataOut) {
            // The cancel flag goes before the setting. The setting must be assigned, because
            // nothing creates it.
            DataOut.PutBool(m_bCancel);
            m_setting.doEncode(DataOut);
            return true;
        }
    }

    public class GameMsg_S2C_Party_SetRes : GameMsgBase {
        public uint m_nMsgCode;
        public bool m_bCancel;
        public PartyInfo m_party;

        public GameMsg_S2C_Party_SetRes() : base(GameMsgType.MSG_S2C_Party_SetRes) { }

        public override bool doDecode(NetReadBuffer DataIn) {
            // Reads the code, then the cancel flag, then the full party info, in that fixed order.
            m_nMsgCode = DataIn.GetUInt();
            m_bCancel = DataIn.GetBool();
            m_party = new PartyInfo();
            m_party.doDecode(DataIn);
            return true;
        }

        public static GameMsgBase CreateMsg() {
            return new GameMsg_S2C_Party_SetRes();
        }
    }

    public class GameMsg_C2S_Party_Storage : GameMsgBase {
        public PartyStorageInfo m_storage;

        public GameMsg_C2S_Party_Storage() : base(GameMsgType.MSG_C2S_Party_Storage) { }

        public override bool doEncode(NetWriteBuffer DataOut) {
            // m_storage must be assigned before encoding; its own doEncode writes the whole
            // payload.
            m_storage.doEncode(DataOut);
            return true;
        }
    }

    public class GameMsg_S2C_Party_StorageRes : GameMsgBase {
        public uint m_nMsgCode;

        public GameMsg_S2C_Party_StorageRes() : base(GameMsgType.MSG_S2C_Party_StorageRes) { }

        public override bool doDecode(NetReadBuffer DataIn) {
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }

        public static GameMsgBase CreateMsg() {
            return new GameMsg_S2C_Party_StorageRes();
        }
    }

    public class GameMsg_C2S_Party_InviteRole : GameMsgBase {
        /// <summary>
        /// Role ids to invite. The list starts empty, so encoding an untouched message sends a zero
        /// count.
        /// </summary>
        public System.Collections.Generic.List<uint> mInviteList = new System.Collections.Generic.List<uint>();

        public GameMsg_C2S_Party_InviteRole() : base(GameMsgType.MSG_C2S_Party_InviteRole) {
        }

        public override bool doEncode(NetWriteBuffer DataOut) {
            // A ushort count is written before the ids so the reader knows how many uints follow;
            // for example, 3 ids give count 3 and then three uints. The cast keeps only the low 16
            // bits, so the list must hold at most 65535 ids for the count to match.
            DataOut.PutUShort((ushort) mInviteList.Count);
            for (int i = 0; i < mInviteList.Count; ++i)
                DataOut.PutUInt(mInviteList[i]);
            return true;
        }
    }

    public class GameMsg_S2C_Party_InviteRoleRes : GameMsgBase {
        public uint m_nMsgCode;

        public GameMsg_S2C_Party_InviteRoleRes() : base(GameMsgType.MSG_S2C_Party_InviteRoleRes) {
        }

        public override bool doDecode(NetReadBuffer DataIn) {
            m_nMsgCode = DataIn.GetUInt();

            return true;
        }

        public static GameMsgBase CreateMsg() {
            return new GameMsg_S2C_Party_InviteRoleRes();
        }
    }

    public class GameMsg_S2C_Party_NotifyInviteRole : GameMsgBase {
        public PartyInviteInfo m_inviteInfo;

        public GameMsg_S2C_Party_NotifyInviteRole() : base(GameMsgType.MSG_S2C_Party_NotifyInviteRole) {
        }

        public override bool doDecode(NetReadBuffer DataIn) {
            // The notice carries only the invite info, with no leading result code.
            m_inviteInfo = new PartyInviteInfo();
            m_inviteInfo.doDecode(DataIn);

            return true;
        }

        public static GameMsgBase CreateMsg() {
            return new GameMsg_S2C_Party_NotifyInviteRole();
        }
    }

    public class GameMsg_C2S_Party_InviteList : GameMsgBase {
        public GameMsg_C2S_Party_InviteList() : base(GameMsgType.MSG_C2S_Party_InviteList) {
        }

        /// <summary>
        /// Request with no payload.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut) {
            return true;
        }
    }

    public class GameMsg_S2C_Party_InviteListRes : GameMsgBase {
        /// <summary>
        /// Created once per instance and only appended to, so decoding the same object twice keeps
        /// the first batch and adds the second.
        /// </summary>
        public System.Collections.Generic.List<PartyInviteInfo> m_listInvites =
            new System.Collections.Generic.List<PartyInviteInfo>();

        public GameMsg_S2C_Party_InviteListRes() : base(GameMsgType.MSG_S2C_Party_InviteListRes) {
        }

        public override bool doDecode(NetReadBuffer DataIn) {
            // The ushort count says how many PartyInviteInfo records follow, and zero leaves the
            // list empty. Each record decodes itself in turn from the shared buffer.
            ushort cnt = DataIn.GetUShort();
            for (int i = 0; i < cnt; ++i) {
                PartyInviteInfo info = new PartyInviteInfo();
                info.doDecode(DataIn);
                m_listInvites.Add(info);
            }

            return true;
        }

        public static GameMsgBase CreateMsg() {
            return new GameMsg_S2C_Party_InviteListRes();
        }
    }
}
