/*
 * Defines the request and reply messages for the world-tour jigsaw, paid-scene, invitation and
 * parachuting exchanges, each built on GameMsgBase with its own GameMsgType. Request classes hold
 * values given to their constructors (or, in one case, a public field) and write them into a
 * NetWriteBuffer in doEncode. Reply classes rebuild their fields from a NetReadBuffer in doDecode
 * and expose a static CreateMsg that returns a fresh instance. Each decode reads fields in one
 * fixed order and width, and a variable-length part is framed by a ushort count followed by that
 * many elements. WorldTourPayScene and WorldTourPerPayScene are nested decoders that
 * GetScenePayRes runs on the same buffer partway through its own decode.
 */
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// Request with an empty body: doEncode writes nothing and returns true, so only the
    /// GameMsgType passed to the base constructor distinguishes it.
    /// </summary>
    public class GameMsg_C2S_WorldTour_Jigsaw : GameMsgBase
    {
        public GameMsg_C2S_WorldTour_Jigsaw()
            : base(GameMsgType.MSG_C2S_WorldTour_Jigsaw)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }
    /// <summary>
    /// Reply layout is one lock byte, a ushort entry count, then that many pairs of a byte piece
    /// key and a uint timestamp; for example, a count of 2 makes a body of 1 + 2 + 2 × 5 = 13
    /// bytes.
    /// </summary>
    public class GameMsg_S2C_WorldTour_JigsawRes : GameMsgBase
    {
        public byte m_lockID;
        public Dictionary<byte, uint> m_mapJigsaw; // 玩家已经收集的拼图碎片

        public static GameMsg_S2C_WorldTour_JigsawRes CreateMsg()
        {
            return new GameMsg_S2C_WorldTour_JigsawRes();
        }

        public GameMsg_S2C_WorldTour_JigsawRes() :
            base(GameMsgType.MSG_S2C_WorldTour_JigsawRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_lockID = DataIn.GetByte();
            // A new dictionary is made on every decode, so decoding again into the same instance
            // replaces the old entries instead of merging with them; a count of zero leaves it
            // empty rather than null.
            m_mapJigsaw = new Dictionary<byte, uint>();
            var nUserJigsaw = DataIn.GetUShort();
            for (int nIndex = 0; nIndex < nUserJigsaw; ++nIndex)
            {
                var nJigsaw = DataIn.GetByte();
                var nTimeStamp = DataIn.GetUInt();
                // The indexer overwrites rather than throwing, so if a key repeats in the stream
                // the later timestamp wins and the dictionary ends up with fewer entries than the
                // count read.
                m_mapJigsaw[nJigsaw] = nTimeStamp;
            }
            return true;
        }
    }

    /// <summary>
    /// Body is exactly two bytes, the jigsaw byte first and the piece byte second, in the order the
    /// constructor received them.
    /// </summary>
    public class GameMsg_C2S_WorldTour_JigsawOpen : GameMsgBase
    {
        private byte m_nJigsaw;
        private byte m_nPiece;

        public GameMsg_C2S_WorldTour_JigsawOpen(byte jigsaw, byte piece) :
            base(GameMsgType.MSG_C2S_WorldTour_JigsawOpen)
        {
            m_nJigsaw = jigsaw;
            m_nPiece = piece;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nJigsaw);
            DataOut.PutByte(m_nPiece);
            return true;
        }
    }

    /// <summary>
    /// Reply layout is a uint result code, a uint record, a jigsaw byte, a ushort reward count,
    /// then that many RewardItemElem records.
    /// </summary>
    public class GameMsg_S2C_WorldTour_JigsawOpenRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nRecord;
        public byte m_nJigsaw;
        public List<RewardItemElem> m_listRewards;

        public static GameMsg_S2C_WorldTour_JigsawOpenRes CreateMsg()
        {
            return new GameMsg_S2C_WorldTour_JigsawOpenRes();
        }

        public GameMsg_S2C_WorldTour_JigsawOpenRes() :
            base(GameMsgType.MSG_S2C_WorldTour_JigsawOpenRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nRecord = DataIn.GetUInt();
            m_nJigsaw = DataIn.GetByte();
            var nRewardCount = DataIn.GetUShort();
            m_listRewards = new List<RewardItemElem>();
            for(int nIndex=0; nIndex < nRewardCount; ++nIndex)
            {
                var item = new RewardItemElem();
                // Each RewardItemElem consumes its own bytes from the shared buffer, so the
                // rewards must be decoded one after another in stream order; a misread element
                // shifts every later read.
                item.doDecode(DataIn);
                m_listRewards.Add(item);
            }
            
            return true;
        }
    }

    /// <summary>
    /// Body is the single lock byte.
    /// </summary>
    public class GameMsg_C2S_WorldTour_JigsawLock : GameMsgBase
    {
        private byte m_nLockID;
        public GameMsg_C2S_WorldTour_JigsawLock(byte lockID) :
            base(GameMsgType.MSG_C2S_WorldTour_JigsawLock)
        {
            m_nLockID = lockID;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nLockID);
            return true;
        }
    }

    /// <summary>
    /// Reply is a uint result code followed by the lock byte, five bytes in all.
    /// </summary>
    public class GameMsg_S2C_WorldTour_JigsawLockRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public byte m_nLockID;

        public static GameMsg_S2C_WorldTour_JigsawLockRes CreateMsg()
        {
            return new GameMsg_S2C_WorldTour_JigsawLockRes();
        }
        public GameMsg_S2C_WorldTour_JigsawLockRes() :
            base(GameMsgType.MSG_S2C_WorldTour_JigsawLockRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nLockID = DataIn.GetByte();
            return true;
        }
    }

    /// <summary>
    /// Request with an empty body; doEncode writes nothing.
    /// </summary>
    public class GameMsg_C2S_WorldTour_GetJigsawDaily : GameMsgBase
    {
        public GameMsg_C2S_WorldTour_GetJigsawDaily() :
            base(GameMsgType.MSG_C2S_WorldTour_GetJigsawDaily)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    /// <summary>
    /// Reply layout is one interaction byte, a ushort count, then that many uint ids.
    /// </summary>
    public class GameMsg_S2C_WorldTour_GetJigsawDailyRes : GameMsgBase
    {
        public byte m_nInteraction;
        /// <summary>
        /// Although named as a set, this is a List: ids keep their stream order and any repeated id
        /// is kept as a separate entry.
        /// </summary>
        public List<uint> m_setFriends;

        public static GameMsg_S2C_WorldTour_GetJigsawDailyRes CreateMsg()
        {
            return new GameMsg_S2C_WorldTour_GetJigsawDailyRes();
        }
        public GameMsg_S2C_WorldTour_GetJigsawDailyRes() :
            base(GameMsgType.MSG_S2C_WorldTour_GetJigsawDailyRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nInteraction = DataIn.GetByte();
            m_setFriends = new List<uint>();
            var nCount = DataIn.GetUShort();
            for(int nIndex = 0; nIndex < nCount; ++nIndex)
            {
                var item = DataIn.GetUInt();
                m_setFriends.Add(item);
            }
            return true;
        }
    }

    /// <summary>
    /// Request with an empty body; doEncode writes nothing.
    /// </summary>
    public class GameMsg_C2S_WorldTour_JigsawInteraction :GameMsgBase
    {
        public GameMsg_C2S_WorldTour_JigsawInteraction() :
            base(GameMsgType.MSG_C2S_WorldTour_JigsawInteraction)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    /// <summary>
    /// Same reward-list layout as the jigsaw open reply, but only a uint result code and an
    /// interaction byte come before the ushort reward count.
    /// </summary>
    public class GameMsg_S2C_WorldTour_JigsawInteractionRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public byte m_nInteraction;
        public List<RewardItemElem> m_listRewards;
        public static GameMsg_S2C_WorldTour_JigsawInteractionRes CreateMsg()
        {
            return new GameMsg_S2C_WorldTour_JigsawInteractionRes();
        }
        public GameMsg_S2C_WorldTour_JigsawInteractionRes() :
            base(GameMsgType.MSG_S2C_WorldTour_JigsawInteractionRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nInteraction = DataIn.GetByte();
            var nRewardCount = DataIn.GetUShort();
            m_listRewards = new List<RewardItemElem>();
            for (int nIndex = 0; nIndex < nRewardCount; ++nIndex)
            {
                var item = new RewardItemElem();
                item.doDecode(DataIn);
                m_listRewards.Add(item);
            }

            return true;
        }
    }

    /// <summary>
    /// Sends the count byte and the item id array as two separate values, so the byte does not have
    /// to match the array length.
    /// </summary>
    public class GameMsg_C2S_WorldTour_JigsawExchange : GameMsgBase
    {
        private byte m_nNum;
        private uint[] m_setItemID;
        public GameMsg_C2S_WorldTour_JigsawExchange(byte count, uint[] setItemID) :
            base(GameMsgType.MSG_C2S_WorldTour_JigsawExchange)
        {
            m_nNum = count;
            m_setItemID = setItemID;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nNum);
            // The cast keeps only the low 16 bits of the length, so the array must hold at most
            // 65535 ids for the written count to match the ids that follow; the array must also be
            // non-null because its Length is read here.
            DataOut.PutUShort((ushort)m_setItemID.Length);
            // Worked size: a count of 2 with ids {7, 9} writes 1 byte, then a ushort of 2, then
            // two uints, for 1 + 2 + 4 + 4 = 11 bytes.
            for(int nIndex = 0; nIndex < m_setItemID.Length; ++nIndex)
            {
                DataOut.PutUInt(m_setItemID[nIndex]);
            }

            return true;
        }
    }

    /// <summary>
    /// Decodes a uint result code, the count byte and the id array in the same shape the exchange
    /// request writes them, then one RewardItemElem.
    /// </summary>
    public class GameMsg_S2C_WorldTour_JigsawExchangeRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public byte m_nNum;
        public uint[] m_setItemID;
        public RewardItemElem m_reward;
        public static GameMsg_S2C_WorldTour_JigsawExchangeRes CreateMsg()
        {
            return new GameMsg_S2C_WorldTour_JigsawExchangeRes();
        }
        public GameMsg_S2C_WorldTour_JigsawExchangeRes() :
            base(GameMsgType.MSG_S2C_WorldTour_JigsawExchangeRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nNum = DataIn.GetByte();
            var nCount = DataIn.GetUShort();
            // The array is sized exactly to the ushort count read, so a count of zero gives an
            // empty array rather than null.
            m_setItemID = new uint[nCount];
            for(int nIndex = 0; nIndex < nCount; ++nIndex)
            {
                m_setItemID[nIndex] = DataIn.GetUInt();
            }
            // The single reward is always decoded last, after every id, and reads straight on from
            // the buffer position the loop left.
            m_reward = new RewardItemElem();
            m_reward.doDecode(DataIn);
            return true;
        }
    }

    /// <summary>
    /// Body is two uints, the item id and then the friend id, eight bytes in all.
    /// </summary>
    public class GameMsg_C2S_WorldTour_JigsawSend : GameMsgBase
    {
        private uint m_nItemID;
        private uint m_nFriendID;
        public GameMsg_C2S_WorldTour_JigsawSend(uint itemID, uint friendID) :
            base(GameMsgType.MSG_C2S_WorldTour_JigsawSend)
        {
            m_nItemID = itemID;
            m_nFriendID = friendID;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nItemID);
            DataOut.PutUInt(m_nFriendID);
            return true;
        }
    }
    /// <summary>
    /// Reply is three uints, the result code, then the item id and the friend id, twelve bytes in
    /// all.
    /// </summary>
    public class GameMsg_S2C_WorldTour_JigsawSendRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nItemID;
        public uint m_nFriendID;
        public static GameMsg_S2C_WorldTour_JigsawSendRes CreateMsg()
        {
            return new GameMsg_S2C_WorldTour_JigsawSendRes();
        }
        public GameMsg_S2C_WorldTour_JigsawSendRes() :
            base(GameMsgType.MSG_S2C_WorldTour_JigsawSendRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nItemID = DataIn.GetUInt();
            m_nFriendID = DataIn.GetUInt();
            return true;
        }
    }

    /// <summary>
    /// Request with an empty body; doEncode writes nothing.
    /// </summary>
    public class GameMsg_C2S_WorldTour_GetScenePay : GameMsgBase
    {
        public GameMsg_C2S_WorldTour_GetScenePay() :
            base(GameMsgType.MSG_C2S_WorldTour_GetScenePay)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    // 用于存储付费景点信息 
    public class WorldTourPayScene
    {
        /// <summary>
        /// The map is created with the object and doDecode only adds to it, so decoding twice into
        /// one instance keeps the earlier scenes.
        /// </summary>
        public Dictionary<uint, WorldTourPerPayScene> m_mapPay = new Dictionary<uint, WorldTourPerPayScene>();
        public bool doDecode(NetReadBuffer buff)
        {
            ushort unSceneCount= buff.GetUShort();
            for(int nIndex = 0; nIndex < unSceneCount; ++nIndex)
            {
                var nSceneID = buff.GetUInt();
                var scene = new WorldTourPerPayScene();
                scene.doDecode(buff);
                // Add throws ArgumentException if a scene id is already present, so a scene id
                // repeated in the stream, or one left from an earlier decode, stops the decode.
                m_mapPay.Add(nSceneID, scene);
            }
            return true;
        }
    }
    /// <summary>
    /// Layout per scene is an enter-time uint, an invited-time uint, a ushort count, then that many
    /// uint role ids.
    /// </summary>
    public class WorldTourPerPayScene
    {
        public uint m_nEnterTime;
        public uint m_nInvitedTime;
        /// <summary>
        /// Created with the object and only appended to in doDecode, so the ids from a repeated
        /// decode accumulate.
        /// </summary>
        public List<uint> m_setInviteRole = new List<uint>();        
        public bool doDecode(NetReadBuffer buff)
        {
            m_nEnterTime = buff.GetUInt();
            m_nInvitedTime = buff.GetUInt();
            ushort unRoleCount = buff.GetUShort();
            for (int nIndex = 0; nIndex < unRoleCount; ++nIndex)
                m_setInviteRole.Add(buff.GetUInt());
            return true;
        }
    }

    /// <summary>
    /// Reply is a uint result code followed by the paid-scene block, which begins with its own
    /// ushort scene count.
    /// </summary>
    public class GameMsg_S2C_WorldTour_GetScenePayRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public WorldTourPayScene m_payScene;
        public GameMsg_S2C_WorldTour_GetScenePayRes() :
            base(GameMsgType.MSG_S2C_WorldTour_GetScenePayRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            // The nested decoder carries on from the buffer position just after the result code,
            // so the code must be read first.
            m_payScene = new WorldTourPayScene();
            m_payScene.doDecode(DataIn);
            return true;
        }
        public static GameMsg_S2C_WorldTour_GetScenePayRes CreateMsg()
        {
            return new GameMsg_S2C_WorldTour_GetScenePayRes();
        }
    }



    /// <summary>
    /// Body is the scene id uint followed by the item type uint, eight bytes in all.
    /// </summary>
    public class GameMsg_C2S_WorldTour_UseTicket : GameMsgBase
    {
        public uint m_nSceneID;
        public uint m_nItemType;
        public GameMsg_C2S_WorldTour_UseTicket(uint id, uint type) :
            base(GameMsgType.MSG_C2S_WorldTour_UseTicket)
        {
            m_nSceneID = id;
            m_nItemType = type;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nSceneID);
            DataOut.PutUInt(m_nItemType);
            return true;
        }
    }
    /// <summary>
    /// Reply is three uints: the result code, the scene id and the enter time.
    /// </summary>
    public class GameMsg_S2C_WorldTour_UseTicketRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nSceneID;
        public uint m_nEnterTime;
        public GameMsg_S2C_WorldTour_UseTicketRes() :
            base(GameMsgType.MSG_S2C_WorldTour_UseTicketRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nSceneID = DataIn.GetUInt();
            m_nEnterTime = DataIn.GetUInt();
            return true;
        }
        public static GameMsg_S2C_WorldTour_UseTicketRes CreateMsg()
        {
            return new GameMsg_S2C_WorldTour_UseTicketRes();
        }
    }


    /// <summary>
    /// Body is the scene id uint followed by the other player's id uint.
    /// </summary>
    public class GameMsg_C2S_WorldTour_InviteUser : GameMsgBase
    {
        public uint m_nSceneID;
        public uint m_nOtherID;
        public GameMsg_C2S_WorldTour_InviteUser(uint sceneID, uint otherID) :
            base(GameMsgType.MSG_C2S_WorldTour_InviteUser)
        {
            m_nSceneID = sceneID;
            m_nOtherID = otherID;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nSceneID);
            DataOut.PutUInt(m_nOtherID);
            return true;
        }
    }
    /// <summary>
    /// Reply is three uints: the result code, the scene id and the other player's id.
    /// </summary>
    public class GameMsg_S2C_WorldTour_InviteUserRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nSceneID;
        public uint m_nOtherID;
        public GameMsg_S2C_WorldTour_InviteUserRes() :
            base(GameMsgType.MSG_S2C_WorldTour_InviteUserRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nSceneID = DataIn.GetUInt();
            m_nOtherID = DataIn.GetUInt();
            return true;
        }
        public static GameMsg_S2C_WorldTour_InviteUserRes CreateMsg()
        {
            return new GameMsg_S2C_WorldTour_InviteUserRes();
        }
    }


    /// <summary>
    /// Unlike most replies here, this notification starts with no result code: three uints come
    /// first, then a string read by GetPerfixString.
    /// </summary>
    public class GameMsg_S2C_WorldTour_NotifyInviteUser : GameMsgBase
    {
        public uint m_nOtherID;
        public uint m_nSceneID;
        public uint m_nInvitedTime;
        public string m_nOtherName;
        public GameMsg_S2C_WorldTour_NotifyInviteUser() :
            base(GameMsgType.MSG_S2C_WorldTour_NotifyInviteUser)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nOtherID = DataIn.GetUInt();
            m_nSceneID = DataIn.GetUInt();
            m_nInvitedTime = DataIn.GetUInt();
            // The string is read last, after a fixed 12 bytes of ids and time, so its length does
            // not affect where the earlier fields sit.
            m_nOtherName = DataIn.GetPerfixString();
            return true;
        }
        public static GameMsg_S2C_WorldTour_NotifyInviteUser CreateMsg()
        {
            return new GameMsg_S2C_WorldTour_NotifyInviteUser();
        }
    }



    /// <summary>
    /// Body is the single scene id uint.
    /// </summary>
    public class GameMsg_C2S_WorldTour_CheckPayScene : GameMsgBase
    {
        public uint m_nSceneID;
        public GameMsg_C2S_WorldTour_CheckPayScene(uint sceneID) :
            base(GameMsgType.MSG_C2S_WorldTour_CheckPayScene)
        {
            m_nSceneID = sceneID;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nSceneID);
            return true;
        }
    }
    /// <summary>
    /// Reply carries only the uint result code.
    /// </summary>
    public class GameMsg_S2C_WorldTour_CheckPaySceneRes : GameMsgBase
    {
        public uint m_nMsgCode;     
        public GameMsg_S2C_WorldTour_CheckPaySceneRes() :
            base(GameMsgType.MSG_S2C_WorldTour_CheckPaySceneRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }
        public static GameMsg_S2C_WorldTour_CheckPaySceneRes CreateMsg()
        {
            return new GameMsg_S2C_WorldTour_CheckPaySceneRes();
        }
    }

    /// <summary>
    /// Body is the single flag written by PutBool.
    /// </summary>
    public class GameMsg_C2S_WorldTour_Parachuting : GameMsgBase
    {
        public bool m_bGet;
        public GameMsg_C2S_WorldTour_Parachuting(bool bGet) :
            base(GameMsgType.MSG_C2S_WorldTour_Parachuting)
        {
            m_bGet = bGet;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutBool(m_bGet);
            return true;
        }
    }

    /// <summary>
    /// Reply is a uint result code, the flag read by GetBool, then a ushort count, in that order.
    /// </summary>
    public class GameMsg_S2C_WorldTour_ParachutingRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public bool m_bGet;
        public ushort m_nParachuting;

        public GameMsg_S2C_WorldTour_ParachutingRes() :
            base(GameMsgType.MSG_S2C_WorldTour_ParachutingRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_bGet = DataIn.GetBool();
            m_nParachuting = DataIn.GetUShort();
            return true;
        }
        public static GameMsg_S2C_WorldTour_ParachutingRes CreateMsg()
        {
            return new GameMsg_S2C_WorldTour_ParachutingRes();
        }
    }

    /// <summary>
    /// The constructor takes no arguments, so the caller must set the public m_nGetRainBow field
    /// before encoding; left unset, it is sent as 0.
    /// </summary>
    public class GameMsg_C2S_WorldTour_ParachutingFinish : GameMsgBase
    {
        public ushort m_nGetRainBow;
        public GameMsg_C2S_WorldTour_ParachutingFinish() :
            base(GameMsgType.MSG_C2S_WorldTour_ParachutingFinish)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nGetRainBow);
            return true;
        }
    }

    /// <summary>
    /// Reply is a uint result code followed by a ushort value, six bytes in all.
    /// </summary>
    public class GameMsg_S2C_WorldTour_ParachutingFinishRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public ushort m_nCurRainBow;
        public GameMsg_S2C_WorldTour_ParachutingFinishRes() :
            base(GameMsgType.MSG_S2C_WorldTour_ParachutingFinishRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nCurRainBow = DataIn.GetUShort();
            return true;
        }
        public static GameMsg_S2C_WorldTour_ParachutingFinishRes CreateMsg()
        {
            return new GameMsg_S2C_WorldTour_ParachutingFinishRes();
        }
    }
}
