/*
 * Defines the offline party records and the party info and list request/response messages.
 * PartyBase serializes the fields every party view shares, and PartyBriefInfo, PartySetting and
 * PartyInfo first run the base decode and then read their own additions. Each derived layout is
 * therefore its base layout with its own fields appended. The response messages create these
 * records and let each one consume the buffer in sequence, and the list response repeats the
 * PartyBriefInfo decode once per counted entry. Enum fields travel as single bytes and are cast
 * back when read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// Common party header: room type and access at one byte each, start and end times at 32 bits
    /// each, and a declaration string.
    /// </summary>
    public class PartyBase
    {
        public ERoomType m_nType;

        public EPartyAccessType m_nAccess;

        public uint m_nStartTime;

        public uint m_nEndTime;

        public string m_strDeclaration;

        /// <summary>
        /// The enums are narrowed to byte, so only values from 0 to 255 survive encoding. The field
        /// order here must match doDecode.
        /// </summary>
        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte((byte)m_nType);
            DataOut.PutByte((byte)m_nAccess);
            DataOut.PutUInt(m_nStartTime);
            DataOut.PutUInt(m_nEndTime);
            DataOut.PutString(m_strDeclaration);
        }

        /// <summary>
        /// Reads the fields in the order doEncode writes them. The bytes are cast to the enums with
        /// no range check, so unknown values are kept as read.
        /// </summary>
        public void doDecode(NetReadBuffer DataIn)
        {
            m_nType = (ERoomType)(DataIn.GetByte());
            m_nAccess = (EPartyAccessType)(DataIn.GetByte());
            m_nStartTime = DataIn.GetUInt();
            m_nEndTime = DataIn.GetUInt();
            m_strDeclaration = DataIn.GetPerfixString();
        }
    }

    //派对简要信息
    public class PartyBriefInfo : PartyBase
    {
        public uint m_nPartyID;

        public string m_strSenderName;

        public List<byte> m_listPlayerSex = new List<byte>();

        public List<BasePlayerInfo> m_listOwner = new List<BasePlayerInfo>();

        /// <summary>
        /// This has the same signature as PartyBase.doDecode without override, so it hides the base
        /// method and runs only through a PartyBriefInfo-typed reference. It reads the base header,
        /// then the party ID, the sender name, a counted list of sex bytes and a counted list of
        /// BasePlayerInfo owners.
        /// </summary>
        public void doDecode(NetReadBuffer DataIn)
        {
            base.doDecode(DataIn);

            m_nPartyID = DataIn.GetUInt();

            m_strSenderName = DataIn.GetPerfixString();

            // The sex bytes and the owners carry separate counts, and nothing here ties the two
            // lengths together.
            ushort nSize = DataIn.GetUShort();
            for (int i = 0; i < nSize; ++i)
            {
                byte nSex = DataIn.GetByte();
                m_listPlayerSex.Add(nSex);
            }

            ushort n = DataIn.GetUShort();
            for (int i = 0; i < n; ++i)
            {
                BasePlayerInfo info = new BasePlayerInfo();
                info.doDecode(DataIn);
                m_listOwner.Add(info);
            }
        }
    }

    //派对设置
    public class PartySetting : PartyBase
    {
        public uint m_nOwnerID;

        public uint m_nGold;

        public uint m_nGem;

        /// <summary>
        /// Despite its set prefix this is a List, so order is kept and duplicate IDs are not
        /// removed.
        /// </summary>
        public List<uint> m_setFriend = new List<uint>();

        /// <summary>
        /// Reads the base header, then the owner ID, gold, gem and a 16-bit count of friend IDs.
        /// </summary>
        public void doDecode(NetReadBuffer DataIn)
        {
            base.doDecode(DataIn);

            m_nOwnerID = DataIn.GetUInt();

            m_nGold = DataIn.GetUInt();

            m_nGem = DataIn.GetUInt();

            ushort nSize = DataIn.GetUShort();
            for (int i = 0; i < nSize; ++i)
            {
                uint nFrientID = DataIn.GetUInt();

                m_setFriend.Add(nFrientID);
            }

        }

        /// <summary>
        /// Mirrors doDecode field for field, so an encoded setting decodes back to the same values.
        /// The friend count is cast to ushort: with 70000 friends the prefix would be 4464, while
        /// the loop still writes all 70000 IDs.
        /// </summary>
        public void doEncode(NetWriteBuffer DataOut)
        {
            base.doEncode(DataOut);

            DataOut.PutUInt(m_nOwnerID);

            DataOut.PutUInt(m_nGold);

            DataOut.PutUInt(m_nGem);

            DataOut.PutUShort((ushort)m_setFriend.Count);
            for(int i =0; i< m_setFriend.Count;++i)
            {
                DataOut.PutUInt(m_setFriend[i]);
            }

        }
    }

    //当前派对
    public class PartyInfo : PartySetting
    {
        /// <summary>
        /// This is separate from PartyBriefInfo's field of the same name; the two classes are
        /// different branches under PartyBase.
        /// </summary>
        public uint m_nPartyID;

        public uint m_nChangeTime;

        public string m_strSenderName;

        //增加派对配置
        public uint m_nSenderID;

        public uint m_nOhterID;

        /// <summary>
        /// The base call runs PartySetting.doDecode, which reads the PartyBase header first. The
        /// full order is type, access, start, end, declaration, owner, gold, gem, friends, then
        /// party ID, change time, sender name, sender ID and other ID.
        /// </summary>
        public void doDecode(NetReadBuffer DataIn)
        {
            base.doDecode(DataIn);

            m_nPartyID = DataIn.GetUInt();

            m_nChangeTime = DataIn.GetUInt();

            m_strSenderName = DataIn.GetPerfixString();
            //增加派对配置
            m_nSenderID = DataIn.GetUInt();

            m_nOhterID = DataIn.GetUInt();
        }
    }

    //派对存储信息
    public class PartyStorageInfo
    {
        public uint m_nGold;

        public uint m_nGem;

        /// <summary>
        /// Reads gold then gem at 32 bits each; doEncode writes them in the same order.
        /// </summary>
        public void doDecode(NetReadBuffer DataIn)
        {
            m_nGold = DataIn.GetUInt();

            m_nGem = DataIn.GetUInt();
        }

        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nGold);

            DataOut.PutUInt(m_nGem);
        }
    }

    public class PartyInviteInfo
    {
        public uint m_nPartyID;

        public uint m_nOwnerID;

        public uint m_nOtherID;

        public uint m_nStartTime;

        public uint m_nEndTime;

        public ERoomType m_nType;

        public string m_strBuyerName;

        /// <summary>
        /// Decode only. The room-type byte comes after the five 32-bit fields, not first as in
        /// PartyBase, and the buyer name is read last.
        /// </summary>
        public void doDecode(NetReadBuffer DataIn)
        {
            m_nPartyID = DataIn.GetUInt();

            m_nOwnerID = DataIn.GetUInt();

            m_nOtherID = DataIn.GetUInt();

            m_nStartTime = DataIn.GetUInt();

            m_nEndTime = DataIn.GetUInt();

            m_nType = (ERoomType)(DataIn.GetByte());

            m_strBuyerName = DataIn.GetPerfixString();

        }

    }

    public class CPartyGameInfo
    {
        public uint m_nPartyID;

        public uint m_nRewardGold;

        public uint m_nRewardGem;

        public uint m_nGameStartTime;

        public uint m_nGameEndTime;

        public uint m_nTargetID;//游戏者1

        public uint m_nOtherID;//游戏者2

        /// <summary>
        /// Seven consecutive 32-bit reads with no counts or strings, so the record's layout is
        /// fixed.
        /// </summary>
        public void doDecode(NetReadBuffer DataIn)
        {
            m_nPartyID = DataIn.GetUInt();

            m_nRewardGold = DataIn.GetUInt();

            m_nRewardGem = DataIn.GetUInt();

            m_nGameStartTime = DataIn.GetUInt();

            m_nGameEndTime = DataIn.GetUInt();

            m_nTargetID = DataIn.GetUInt();

            m_nOtherID = DataIn.GetUInt();
        }
    }

    /// <summary>
    /// Request with an empty body; the message type alone identifies it.
    /// </summary>
    public class GameMsg_C2S_Party_Info : GameMsgBase
    {
        public GameMsg_C2S_Party_Info() : base(GameMsgType.MSG_C2S_Party_Info)
        {
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    public class GameMsg_S2C_Party_InfoRes : GameMsgBase
    {
        //返回值
        public uint m_nMsgCode;

        //是否需要刷新，增加下刷新按钮的请求
        public bool m_bBuy;

        //派对信息
        public PartyInfo m_party;

        //刷新剩余时间
        public uint m_nCurrRefreshTime;

        //礼物剩余次数
        public byte m_nCashGiftTimes;

        public byte m_nGameTimes;

        public GameMsg_S2C_Party_InfoRes()
           : base(GameMsgType.MSG_S2C_Party_InfoRes)
        { 
        }

        /// <summary>
        /// Order matters: the result code, the bool flag, the nested PartyInfo with its whole chain
        /// of fields, then the refresh time and two one-byte counters. A new PartyInfo is created
        /// on each decode.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt(); //返回值

            m_bBuy = DataIn.GetBool();//是否需要刷新

            m_party = new PartyInfo();
            m_party.doDecode(DataIn);

            m_nCurrRefreshTime = DataIn.GetUInt();

            m_nCashGiftTimes = DataIn.GetByte();

            m_nGameTimes = DataIn.GetByte();

            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Party_InfoRes();
        }
    }
    
    public class GameMsg_C2S_Party_List:GameMsgBase
    {
        public ushort m_nPage;


		public GameMsg_C2S_Party_List():base(GameMsgType.MSG_C2S_Party_List)
		{
		}
		/// <summary>
		/// Only the page number is sent, as 16 bits. Set m_nPage before encoding, since it
		/// otherwise stays at 0.
		/// </summary>
		public override bool doEncode(NetWriteBuffer DataOut)
		{
            DataOut.PutUShort(m_nPage);
			return true;
		}
    }

    public class GameMsg_S2C_Party_ListRes:GameMsgBase
    {
        public ushort m_nCurPage;

        public uint m_nTotalCount;

        public List<PartyBriefInfo> m_listInfo = new List<PartyBriefInfo>();

        public GameMsg_S2C_Party_ListRes()
            : base(GameMsgType.MSG_S2C_Party_ListRes)
        {
        }

        /// <summary>
        /// Reads the current page, a 32-bit total count, then a 16-bit count of entries carried in
        /// this message. Each PartyBriefInfo consumes variable-length data, so the entries must be
        /// decoded strictly in sequence. The total and the entry count are read independently, so a
        /// total of 45 may arrive with only 10 entries.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {

            m_nCurPage = DataIn.GetUShort();
            m_nTotalCount = DataIn.GetUInt();

            ushort nSize = DataIn.GetUShort();
            for (int i = 0; i < nSize; ++i)
            {
                PartyBriefInfo info = new PartyBriefInfo();
                info.doDecode(DataIn);
                m_listInfo.Add(info);
            }
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Party_ListRes();
        }

    }

}
