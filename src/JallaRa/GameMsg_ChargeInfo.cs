/*
 * Defines client and server messages for charge records, first-charge rewards, scene fly, notes,
 * head frames, mood, theme, background, popularity rank, beautify exchange, horse card,
 * permissions and name color, plus two records for pop-up configuration. Most client messages hold
 * their fields, often set by the constructor, and write them in doEncode. Each server message
 * reads its fields in doDecode in a fixed order and returns true, and its static CreateMsg returns
 * a fresh instance to decode into. Every list travels as a ushort count followed by that many
 * items, and nested records such as PlayerPopularity and TagActiveConfig read themselves from the
 * same buffer in sequence.
 */
using UnityEngine;
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_C2S_GetChargeInfo : GameMsgBase
    {
        public GameMsg_C2S_GetChargeInfo()
            : base(GameMsgType.MSG_C2S_GetChargeInfo)
        {
        }
    }

    /// <summary>
    /// Holds the server's charge state. Its list fields stay null until the first decode; after
    /// that, each decode replaces them with new lists, so a zero count yields an empty list rather
    /// than null.
    /// </summary>
    public class GameMsg_S2C_GetChargeInfoRes : GameMsgBase
    {
        //充值过的订单id列表
        public List<uint> m_listChargeID;
        //首冲返回类型
        public byte m_nRewardType;
        //可领取第几次首冲奖励
        public List<byte> m_setFirstChargeLevel;
        //已领取次数
        public List<byte> m_setGetFirstReward;
        // 是否已购买垂钓卡
        public bool m_bHasCardCharged;
        // 是否充值过
        public bool m_bHasCharged;
        // 是否已购买大礼包
        public bool m_bHasGiftCharged;
        public static GameMsg_S2C_GetChargeInfoRes CreateMsg()
        {
            return new GameMsg_S2C_GetChargeInfoRes();
        }
        public GameMsg_S2C_GetChargeInfoRes()
            : base(GameMsgType.MSG_S2C_GetChargeInfoRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // The wire order is: a ushort count and that many uint charge ids, a byte reward type,
            // the claimed-reward byte list, the first-charge-level byte list, and three bools. The
            // two byte lists arrive in the opposite order to their field declarations, so swapping
            // the loops would put each list's bytes into the other field.
            ushort num = DataIn.GetUShort();

            m_listChargeID = new List<uint>();

            // For example, a count of 3 followed by 101, 102 and 103 leaves m_listChargeID as
            // [101, 102, 103]. Because the count is a ushort, at most 65535 ids can be read.
            for (int i = 0; i < num; i++)
            {
                uint id = DataIn.GetUInt();
                m_listChargeID.Add(id);
            }

            m_nRewardType = DataIn.GetByte();

            m_setGetFirstReward = new List<byte>();
            // num is reused for every count and must be re-read from the buffer before each loop,
            // so that each list gets its own length.
            num = DataIn.GetUShort();

            for (int i = 0; i < num; i++)
            {
                byte num2 = DataIn.GetByte();
                m_setGetFirstReward.Add(num2);
            }

            m_setFirstChargeLevel = new List<byte>();
            num = DataIn.GetUShort();
            for (int i = 0; i < num; i++)
            {
                byte num2 = DataIn.GetByte();
                m_setFirstChargeLevel.Add(num2);
            }

            // The three flags are read last, only after both byte lists have been fully consumed.
            m_bHasCardCharged = DataIn.GetBool();
            m_bHasCharged = DataIn.GetBool();
            m_bHasGiftCharged = DataIn.GetBool();
            return true;
        }
    }

    /// <summary>
    /// Request whose body is just the reward type byte passed to the constructor.
    /// </summary>
    public class GameMsg_C2S_GetFirstChargeReward : GameMsgBase
    {
        private byte m_nRewardType;
        public GameMsg_C2S_GetFirstChargeReward(byte rewardType)
            : base(GameMsgType.MSG_C2S_GetFirstChargeReward)
        {
            m_nRewardType = rewardType;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nRewardType);
            return true;
        }
    }

    public class GameMsg_S2C_GetFirstChargeRewardRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public byte m_nRewardId;
        public static GameMsg_S2C_GetFirstChargeRewardRes CreateMsg()
        {
            return new GameMsg_S2C_GetFirstChargeRewardRes();
        }
        public GameMsg_S2C_GetFirstChargeRewardRes()
            : base(GameMsgType.MSG_S2C_GetFirstChargeRewardRes)
        {
        }

        /// <summary>
        /// Reads a uint result code and then a one-byte reward id, so the id is narrower than the
        /// code that precedes it.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nRewardId = DataIn.GetByte();
            return true;
        }
    }

    /// <summary>
    /// Server push for a single charge. It carries both first-charge lists again along with order
    /// details.
    /// </summary>
    public class GameMsg_S2C_UpdateCharge : GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nChargeID;
        public byte m_nRewardType;
        public List<byte> m_setFirstChargeLevel;
        public List<byte> m_setGetFirstReward;
        public string m_strOrderId;
        public uint m_nGetGem;
        public string m_nPaymentType;

        public static GameMsg_S2C_UpdateCharge CreateMsg()
        {
            return new GameMsg_S2C_UpdateCharge();
        }
        public GameMsg_S2C_UpdateCharge()
            : base(GameMsgType.MSG_S2C_UpdateCharge)
        {
        }

        /// <summary>
        /// The order differs from GetChargeInfoRes. After the uint code, the uint charge id and the
        /// byte reward type, the first-charge-level list comes before the claimed-reward list. Two
        /// strings close the message with a uint gem count between them, so a wrong read width
        /// earlier would shift every later field.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nChargeID = DataIn.GetUInt();
            m_nRewardType = DataIn.GetByte();
            m_setFirstChargeLevel = new List<byte>();
            ushort totalCount = DataIn.GetUShort();
            // For example, a count of 2 followed by 1 and 3 gives [1, 3]; a count of 0 skips the
            // loop and leaves an empty list.
            for (int i = 0; i < totalCount; ++i)
            {
                m_setFirstChargeLevel.Add(DataIn.GetByte());
            }

            m_setGetFirstReward = new List<byte>();
            totalCount = DataIn.GetUShort();
            for (int i = 0; i < totalCount; ++i)
            {
                m_setGetFirstReward.Add(DataIn.GetByte());
            }

            m_strOrderId = DataIn.GetUTF8String();
            m_nGetGem = DataIn.GetUInt();
            // The payment type is read with the same string reader as the order id, not as a
            // number.
            m_nPaymentType = DataIn.GetUTF8String();
            return true;
        }
    }

    /// <summary>
    /// The constructor takes no arguments, so callers must set m_nItemType before encoding; if they
    /// don't, it goes out as 0.
    /// </summary>
    public class GameMsg_C2S_ActivateSceneFly : GameMsgBase
    {
        public uint m_nItemType;
        public GameMsg_C2S_ActivateSceneFly()
            : base(GameMsgType.MSG_C2S_ActivateSceneFly)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nItemType);
            return true;
        }
    }

    public class GameMsg_S2C_ActivateSceneFlyRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nItemType;
        public static GameMsg_S2C_ActivateSceneFlyRes CreateMsg()
        {
            return new GameMsg_S2C_ActivateSceneFlyRes();
        }
        public GameMsg_S2C_ActivateSceneFlyRes()
            : base(GameMsgType.MSG_S2C_ActivateSceneFlyRes)
        {
        }

        /// <summary>
        /// The reply echoes the item type as a uint after the uint result code.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nItemType = DataIn.GetUInt();
            return true;
        }
    }

    /// <summary>
    /// Sends one byte id, which the caller sets on the public field before encoding.
    /// </summary>
    public class GameMsg_C2S_ActivateNote : GameMsgBase
    {
        public byte m_nID;
        public GameMsg_C2S_ActivateNote()
            : base(GameMsgType.MSG_C2S_ActivateNote)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nID);
            return true;
        }
    }

    public class GameMsg_S2C_ActivateNoteRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public GameMsg_S2C_ActivateNoteRes()
            : base(GameMsgType.MSG_S2C_ActivateNoteRes)
        {
        }

        /// <summary>
        /// The reply carries only the uint result code and no id.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ActivateNoteRes();
        }
    }

    public class GameMsg_C2S_ChangeHeadFrame : GameMsgBase
    {
        public uint m_nItemType;
        /// <summary>
        /// Takes the item type at construction; doEncode writes it as one uint.
        /// </summary>
        public GameMsg_C2S_ChangeHeadFrame(uint itemType)
            : base(GameMsgType.MSG_C2S_ChangeHeadFrame)
        {
            m_nItemType = itemType;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nItemType);
            return true;
        }
    }

    public class GameMsg_S2C_ChangeHeadFrameRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nItemType;

        public static GameMsg_S2C_ChangeHeadFrameRes CreateMsg()
        {
            return new GameMsg_S2C_ChangeHeadFrameRes();
        }
        public GameMsg_S2C_ChangeHeadFrameRes()
            : base(GameMsgType.MSG_S2C_ChangeHeadFrameRes)
        {
        }

        /// <summary>
        /// Reads the uint code and then the uint item type, the same width that the request wrote.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nItemType = DataIn.GetUInt();
            return true;
        }
    }

    public class GameMsg_C2S_ChangeMood : GameMsgBase
    {
        public byte m_nMoodID;
        /// <summary>
        /// The mood id is sent as a single byte; the reply below reads it back as a byte after its
        /// uint code.
        /// </summary>
        public GameMsg_C2S_ChangeMood(byte moodID)
            : base(GameMsgType.MSG_C2S_ChangeMood)
        {
            m_nMoodID = moodID;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nMoodID);
            return true;
        }
    }

    public class GameMsg_S2C_ChangeMoodRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public byte m_nMoodID;

        public static GameMsg_S2C_ChangeMoodRes CreateMsg()
        {
            return new GameMsg_S2C_ChangeMoodRes();
        }
        public GameMsg_S2C_ChangeMoodRes()
            : base(GameMsgType.MSG_S2C_ChangeMoodRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nMoodID = DataIn.GetByte();
            return true;
        }
    }

    public class GameMsg_C2S_ChangeTheme : GameMsgBase
    {
        public uint m_nThemeID;
        /// <summary>
        /// The theme id is sent as a uint, and the reply reads a uint code followed by a uint theme
        /// id.
        /// </summary>
        public GameMsg_C2S_ChangeTheme(uint themeID)
            : base(GameMsgType.MSG_C2S_ChangeTheme)
        {
            m_nThemeID = themeID;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nThemeID);
            return true;
        }
    }

    public class GameMsg_S2C_ChangeThemeRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nThemeID;

        public static GameMsg_S2C_ChangeThemeRes CreateMsg()
        {
            return new GameMsg_S2C_ChangeThemeRes();
        }
        public GameMsg_S2C_ChangeThemeRes()
            : base(GameMsgType.MSG_S2C_ChangeThemeRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nThemeID = DataIn.GetUInt();
            return true;
        }
    }

    public class GameMsg_C2S_ChangeBackground : GameMsgBase
    {
        public byte m_nType;
        public uint m_nBackgroundID;

        /// <summary>
        /// The background request writes a byte type and then a uint id, in that order.
        /// </summary>
        public GameMsg_C2S_ChangeBackground(byte type, uint backgroundID)
            : base(GameMsgType.MSG_C2S_ChangeBackground)
        {
            m_nType = type;
            m_nBackgroundID = backgroundID;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nType);
            DataOut.PutUInt(m_nBackgroundID);
            return true;
        }
    }

    public class GameMsg_S2C_ChangeBackgroundRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public byte m_nType;
        public uint m_nBackgroundID;

        public static GameMsg_S2C_ChangeBackgroundRes CreateMsg()
        {
            return new GameMsg_S2C_ChangeBackgroundRes();
        }
        public GameMsg_S2C_ChangeBackgroundRes()
            : base(GameMsgType.MSG_S2C_ChangeBackgroundRes)
        {
        }

        /// <summary>
        /// Same layout as the request, with a uint result code in front: code, byte type, uint id.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nType = DataIn.GetByte();
            m_nBackgroundID = DataIn.GetUInt();
            return true;
        }
    }

    /// <summary>
    /// Reads itself from the buffer inside its constructor (role id, popularity value, then time,
    /// each a uint), so constructing one advances the shared read position by three fields.
    /// </summary>
    public class PlayerPopularity
    {
        public uint m_nRoleID;
        public uint m_nPopularityValue;
        public uint m_nTime;

        public PlayerPopularity(NetReadBuffer DataIn)
        {
            m_nRoleID = DataIn.GetUInt();
            m_nPopularityValue = DataIn.GetUInt();
            m_nTime = DataIn.GetUInt();
        }
    }

    public class GameMSG_C2S_GetPopularityRank : GameMsgBase
    {
        public GameMSG_C2S_GetPopularityRank()
            : base(GameMsgType.MSG_C2S_GetPopularityRank)
        {
        }

        /// <summary>
        /// The rank request has no body: doEncode writes nothing and reports success.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    public class GameMSG_S2C_GetPopularityRankRes : GameMsgBase
    {
        public List<PlayerPopularity> m_setPopularityRank;

        public static GameMSG_S2C_GetPopularityRankRes CreateMsg()
        {
            return new GameMSG_S2C_GetPopularityRankRes();
        }
        public GameMSG_S2C_GetPopularityRankRes()
            : base(GameMsgType.MSG_S2C_GetPopularityRankRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // For example, a count of 2 makes the loop build two PlayerPopularity objects, which
            // together consume six uints in role, value, time order.
            ushort count = DataIn.GetUShort();

            // The list is replaced on every decode, so earlier ranks are not kept.
            m_setPopularityRank = new List<PlayerPopularity>();
            for (int i = 0; i < count; ++i)
            {
                PlayerPopularity popularity = new PlayerPopularity(DataIn);
                m_setPopularityRank.Add(popularity);
            }

            return true;
        }
    }

    public class GameMSG_C2S_BeautifyExchange : GameMsgBase
    {
        public ushort m_nExchangeID;
	    public GameMSG_C2S_BeautifyExchange(ushort exchangeID)
	        :base(GameMsgType.MSG_C2S_BeautifyExchange)
	    {
		    m_nExchangeID = exchangeID;
	    }

        /// <summary>
        /// The exchange id is written as a ushort, and the reply reads it back as a ushort after
        /// its uint code.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nExchangeID);
            return true;
        }

    }

    public class GameMSG_S2C_BeautifyExchangeRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public ushort m_nExchangeID;

        public static GameMSG_S2C_BeautifyExchangeRes CreateMsg()
        {
            return new GameMSG_S2C_BeautifyExchangeRes();
        }
        public GameMSG_S2C_BeautifyExchangeRes()
            : base(GameMsgType.MSG_S2C_BeautifyExchangeRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nExchangeID = DataIn.GetUShort();
            return true;
        }
    }

    public class GameMsg_C2S_SetHorseCardID : GameMsgBase
    {
        public uint m_nHorseCardID;
        public GameMsg_C2S_SetHorseCardID(uint nHorseCardID)
            : base(GameMsgType.MSG_C2S_SetHorseCardID)
        {
            m_nHorseCardID = nHorseCardID;
        }

        /// <summary>
        /// The horse card id chosen at construction is written as one uint.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nHorseCardID);
            return true;
        }
    }

    public class GameMsg_S2C_SetHorseCardIDRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nHorsetCardID;

        public static GameMsg_S2C_SetHorseCardIDRes CreateMsg()
        {
            return new GameMsg_S2C_SetHorseCardIDRes();
        }
        public GameMsg_S2C_SetHorseCardIDRes()
            : base(GameMsgType.MSG_S2C_SetHorseCardIDRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Reads the uint code and then the uint card id into m_nHorsetCardID.
            m_nMsgCode = DataIn.GetUInt();
            m_nHorsetCardID = DataIn.GetUInt();
            return true;
        }
    }

    public class GameMsg_S2C_UpdatePermission : GameMsgBase
    {
        /// <summary>
        /// The initializer keeps the list non-null before any decode.
        /// </summary>
        public List<byte> m_listPermission = new List<byte>();

        public static GameMsg_S2C_UpdatePermission CreateMsg()
        {
            return new GameMsg_S2C_UpdatePermission();
        }
        public GameMsg_S2C_UpdatePermission()
            : base(GameMsgType.MSG_S2C_UpdatePermission)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            ushort num = DataIn.GetUShort();
            // Replaced on each decode, so entries from earlier messages are dropped. For example,
            // a count of 2 followed by 1 and 4 yields [1, 4].
            m_listPermission = new List<byte>();
            for (int i = 0; i < num; ++i)
            {
                m_listPermission.Add((DataIn.GetByte()));
            }
            return true;
        }
    }

    public class GameMsg_C2S_UpdateNameColor : GameMsgBase
    {
        public uint m_nNickNameColorID;
        /// <summary>
        /// Sent under MSG_C2S_ChangeNameColor; its reply below is decoded under
        /// MSG_S2C_ChangeNameColorRes.
        /// </summary>
        public GameMsg_C2S_UpdateNameColor(uint nickNameColorID)
            : base(GameMsgType.MSG_C2S_ChangeNameColor)
        {
            m_nNickNameColorID = nickNameColorID;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nNickNameColorID);
            return true;
        }
    }

    public class GameMsg_S2C_UpdateNameColorRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nNickNameColorID;

        public static GameMsg_S2C_UpdateNameColorRes CreateMsg()
        {
            return new GameMsg_S2C_UpdateNameColorRes();
        }
        public GameMsg_S2C_UpdateNameColorRes()
            : base(GameMsgType.MSG_S2C_ChangeNameColorRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nNickNameColorID = DataIn.GetUInt();
            return true;
        }
    }

    public class TagActiveConfig
    {
        public uint m_nActiveID;//活动id
        public byte m_nPriority;//优先级
        public byte m_nPopTimes;//弹出次数
        /// <summary>
        /// Reads one entry for TagPopConfig in a fixed order: a uint id, a byte priority and a byte
        /// pop count.
        /// </summary>
        public bool doDecode(NetReadBuffer DataIn)
        {
            m_nActiveID = DataIn.GetUInt();
            m_nPriority = DataIn.GetByte();
            m_nPopTimes = DataIn.GetByte();
            return true;
        }
    }

	public class TagPopConfig
	{
        public List<TagActiveConfig> m_listTagActiveConfig = new List<TagActiveConfig>();
        public TagPopConfig()
        {

        }
        /// <summary>
        /// Appends to the existing list without clearing it, so a second decode into the same
        /// instance adds to the entries already there. For example, a count of 2 reads two
        /// three-field entries in sequence.
        /// </summary>
        public bool doDecode(NetReadBuffer DataIn)
		{
            ushort count = DataIn.GetUShort();
            for (int i = 0; i < count; ++i)
            {
                TagActiveConfig cfg = new TagActiveConfig();
                // The entry's return value is ignored; what matters is that its reads advance the
                // shared buffer to the next entry.
                cfg.doDecode(DataIn);
                m_listTagActiveConfig.Add(cfg);

            }
			return true;
		}
	}
}
