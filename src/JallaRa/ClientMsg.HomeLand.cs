/*
 * Serializes and parses the home feature's network messages. Each class passes a GameMsgType to
 * the base constructor, which ties it to one message id. Client-to-server classes override
 * doEncode to write their public fields into a NetWriteBuffer. Server-to-client classes override
 * doDecode to read fields back from a NetReadBuffer in a fixed positional order, and each of them
 * offers a static CreateMsg factory that returns a new empty instance. Every list or map on the
 * wire is a UInt16 count followed by that many entries, and none of these methods report failure,
 * since each returns true.
 */
using System;
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    #region 家园功能
    
    #region 删除农作物

    /// <summary>
    /// Crop-removal request whose body is only the target field's id.
    /// </summary>
    public class GameMsg_C2S_DelCrops : GameMsgBase
    {
        /// <summary>
        /// Written as a single byte, so only field ids 0 to 255 can be sent.
        /// </summary>
        public byte m_nFieldID;

        public GameMsg_C2S_DelCrops()
            : base(GameMsgType.MSG_C2S_DelCrops)
        {

        }

        public override Boolean doEncode(NetWriteBuffer DataOut)
        {
            // The whole request body is this one byte.
            DataOut.PutByte(m_nFieldID);

            return true;
        }
    }

    /// <summary>
    /// Reply to crop removal, carrying a result code, the field id and a daily counter.
    /// </summary>
    public class GameMsg_S2C_DelCropsRes : GameMsgBase
    {
        public uint                    m_nMsgCode;
        public byte                    m_nFieldID;
        public uint                    m_DailyTimes;

        public GameMsg_S2C_DelCropsRes()
            : base(GameMsgType.MSG_S2C_DelCropsRes)
        {

        }

		/// <summary>
		/// Reads are positional: the three values must arrive in exactly this order, and swapping
		/// any two reads would shift every value after them into the wrong field.
		/// </summary>
		public override Boolean doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nFieldID = DataIn.GetByte();
            m_DailyTimes = DataIn.GetUInt();
            return true;
        }

		/// <summary>
		/// Returns a fresh instance, so each decode fills an object whose lists and maps start
		/// empty rather than holding a previous reply's data.
		/// </summary>
		public static GameMsgBase CreateMsg()
		{
		    return new GameMsg_S2C_DelCropsRes();
		}
    }
    #endregion

    #region 给农作物浇水

    public class GameMsg_C2S_WaterPlant : GameMsgBase
    {
        /// <summary>
        /// One-byte farmland id, so the range is 0 to 255.
        /// </summary>
        public byte m_nFarmlandID;

        public GameMsg_C2S_WaterPlant()
            : base(GameMsgType.MSG_C2S_WaterPlant)
        {

        }

        public override Boolean doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nFarmlandID);

            return true;
        }
    }

    /// <summary>
    /// Reply to watering one plot, carrying a result code, the plot id and any rewards granted.
    /// </summary>
    public class GameMsg_S2C_WaterPlantRes : GameMsgBase
    {
        public UInt32          m_nMsgCode;
        public byte            m_nFieldID;
        /// <summary>
        /// Created together with the object, so doDecode appends to it, and an instance from
        /// CreateMsg starts empty.
        /// </summary>
        public List<RewardItemElem> m_listReward = new List<RewardItemElem>();

        public GameMsg_S2C_WaterPlantRes()
            : base(GameMsgType.MSG_S2C_WaterPlantRes)
        {

        }

		public override Boolean doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nFieldID = DataIn.GetByte();
            
            // The reward count is a UInt16, so a reply carries 0 to 65535 rewards; at zero the
            // loop is skipped and the list stays empty. Example: a count of 2 is followed by two
            // RewardItemElem records read back to back.
            UInt16 nCountZ = DataIn.GetUShort();
            for (Int32 i = 0; i < nCountZ; ++i)
            {
                RewardItemElem rRewardItem = new RewardItemElem();
                // Each element decodes itself from the shared buffer, and the next read starts
                // after its bytes.
                rRewardItem.doDecode(DataIn);
                m_listReward.Add(rRewardItem);
            }

            return true;
        }

		public static GameMsgBase CreateMsg()
		{
		    return new GameMsg_S2C_WaterPlantRes();
		}
    }
    #endregion

    #region 一键铲除

    /// <summary>
    /// One-click removal request that has no fields.
    /// </summary>
    public class GameMsg_C2S_OneClickDelCrops : GameMsgBase
    {
        public GameMsg_C2S_OneClickDelCrops()
            : base(GameMsgType.MSG_C2S_OneClickDelCrops)
        {

        }

        /// <summary>
        /// Nothing is written, so the message type alone identifies this request.
        /// </summary>
        public override Boolean doEncode(NetWriteBuffer DataOut)
        {

            return true;
        }
    }

    /// <summary>
    /// Reply to one-click removal, carrying a result code and the daily seeding count.
    /// </summary>
    public class GameMsg_S2C_OneClickDelCropsRes : GameMsgBase
    {
        public UInt32 m_nMsgCode;
        public UInt32 m_nDailySeedingTimes;

        public GameMsg_S2C_OneClickDelCropsRes()
            : base(GameMsgType.MSG_S2C_OneClickDelCropsRes)
        {

        }

        public override Boolean doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nDailySeedingTimes = DataIn.GetUInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_OneClickDelCropsRes();
        }
    }
    #endregion

    #region 一键浇水

    /// <summary>
    /// One-click watering request with an empty body.
    /// </summary>
    public class GameMsg_C2S_OneClickWaterEvent : GameMsgBase
    {
        public GameMsg_C2S_OneClickWaterEvent()
            : base(GameMsgType.MSG_C2S_OneClickWaterEvent)
        {

        }

        public override Boolean doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    public class GameMsg_S2C_OneClickWaterEventRes : GameMsgBase
    {
        public UInt32 m_nMsgCode;
        /// <summary>
        /// Null until doDecode runs, which assigns a new list on every decode.
        /// </summary>
        public List<RewardItemElem> m_listReward;

        public GameMsg_S2C_OneClickWaterEventRes()
            : base(GameMsgType.MSG_S2C_OneClickWaterEventRes)
        {

        }

        public override Boolean doDecode(NetReadBuffer DataIn)
        {
            // Created before any read, so the list is non-null even when the count is zero, and
            // decoding again does not add to the previous rewards.
            m_listReward = new List<RewardItemElem>();
            m_nMsgCode = DataIn.GetUInt();
            UInt16 nCountZ = DataIn.GetUShort();
            for (Int32 i = 0; i < nCountZ; ++i)
            {
                RewardItemElem rRewardItem = new RewardItemElem();
                rRewardItem.doDecode(DataIn);
                m_listReward.Add(rRewardItem);
            }

            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_OneClickWaterEventRes();
        }

        
    }
    #endregion

    #region 帮助农作物浇水

    /// <summary>
    /// Request to water a plot in another player's home.
    /// </summary>
    public class GameMsg_C2S_HelpWaterPlant : GameMsgBase
    {
        public byte m_nFarmlandID;
        public UInt32 m_nHomeRoleID;

        public GameMsg_C2S_HelpWaterPlant()
            : base(GameMsgType.MSG_C2S_HelpWaterPlant)
        {

        }

        public override Boolean doEncode(NetWriteBuffer DataOut)
        {
            // The farmland byte comes before the home owner's role id, and this order is part of
            // the wire format.
            DataOut.PutByte(m_nFarmlandID);
            DataOut.PutUInt(m_nHomeRoleID);

            return true;
        }
    }

    /// <summary>
    /// Reply to watering a plot in another player's home.
    /// </summary>
    public class GameMsg_S2C_HelpWaterPlantRes : GameMsgBase
    {
        public UInt32 m_nMsgCode;
        public UInt32 n_nDailyHelpNumber;
        public Byte m_nFarmlandID;
        /// <summary>
        /// Filled in place by doDecode, starting empty on a new instance.
        /// </summary>
        public List<RewardItemElem> m_rReward = new List<RewardItemElem>();
        public bool m_bHelpPoint;

        public GameMsg_S2C_HelpWaterPlantRes()
            : base(GameMsgType.MSG_S2C_HelpWaterPlantRes)
        {

        }

        /// <summary>
        /// Layout: code, n_nDailyHelpNumber, farmland byte, counted reward list, then a trailing
        /// bool.
        /// </summary>
        public override Boolean doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            n_nDailyHelpNumber = DataIn.GetUInt();
            m_nFarmlandID = DataIn.GetByte();
            UInt16 nCountZ = DataIn.GetUShort();
            for (Int32 i = 0; i < nCountZ; ++i)
            {
                RewardItemElem rRewardItem = new RewardItemElem();
                rRewardItem.doDecode(DataIn);
                m_rReward.Add(rRewardItem);
            }
            // This bool follows the variable-length reward list, so it is read only after every
            // reward has been consumed. Example: with a count of 1, the bool is the first value
            // after that single RewardItemElem.
            m_bHelpPoint = DataIn.GetBool();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_HelpWaterPlantRes();
        }
    }
    #endregion

    #region 一键帮助农作物浇水

    /// <summary>
    /// One-click help watering for a whole home, addressed only by the owner's role id.
    /// </summary>
    public class GameMsg_C2S_OneClickHelpWaterEvent : GameMsgBase
    {
        public UInt32 m_nHomeRoleID;

        public GameMsg_C2S_OneClickHelpWaterEvent()
            : base(GameMsgType.MSG_C2S_OneClickHelpWaterEvent)
        {

        }

        public override Boolean doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nHomeRoleID);

            return true;
        }
    }

    /// <summary>
    /// Same layout as the single-plot help reply, but without the farmland byte.
    /// </summary>
    public class GameMsg_S2C_OneClickHelpWaterEventRes : GameMsgBase
    {
        public UInt32 m_nMsgCode;
        public UInt32 n_nDailyHelpNumber;
        public List<RewardItemElem> m_rReward;
        public bool m_bHelpPoint;

        public GameMsg_S2C_OneClickHelpWaterEventRes()
            : base(GameMsgType.MSG_S2C_OneClickHelpWaterEventRes)
        {

        }

        public override Boolean doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            n_nDailyHelpNumber = DataIn.GetUInt();
            // Replaced with a new list on each decode, so the field is null before the first
            // decode.
            m_rReward = new List<RewardItemElem>();
            UInt16 nCountZ = DataIn.GetUShort();
            for (Int32 i = 0; i < nCountZ; ++i)
            {
                RewardItemElem rRewardItem = new RewardItemElem();
                rRewardItem.doDecode(DataIn);
                m_rReward.Add(rRewardItem);
            }
            m_bHelpPoint = DataIn.GetBool();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_OneClickHelpWaterEventRes();
        }
    }
    #endregion

    #region 改变家园类型

    /// <summary>
    /// Request to change a home's type, sending the role id first and then the type byte.
    /// </summary>
    public class GameMsg_C2S_ChangeHomeType : GameMsgBase
    {
        public UInt32 m_nHomeRoleID;
        public Byte m_nType;

        public GameMsg_C2S_ChangeHomeType()
            : base(GameMsgType.MSG_C2S_ChangeHomeType)
        {

        }

        public override Boolean doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nHomeRoleID);
            DataOut.PutByte(m_nType);

            return true;
        }
    }

    /// <summary>
    /// Reply carrying only a result code.
    /// </summary>
    public class GameMsg_S2C_ChangeHomeTypeRes : GameMsgBase
    {
        public UInt32 m_nMsgCode;

        public GameMsg_S2C_ChangeHomeTypeRes()
            : base(GameMsgType.MSG_S2C_ChangeHomeTypeRes)
        {

        }

        public override Boolean doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ChangeHomeTypeRes();
        }
    }
    #endregion

    #region 获取家园类型
    /// <summary>
    /// Requests the type of the home identified by the role id.
    /// </summary>
    public class GameMsg_C2S_GetHomeType : GameMsgBase
    {
        public uint m_nHomeRoleID;
        public GameMsg_C2S_GetHomeType()
            : base(GameMsgType.MSG_C2S_GetHomeType)
        {

        }

        public override Boolean doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nHomeRoleID);
            return true;
        }
    }

    public class GameMsg_S2C_GetHomeTypeRes : GameMsgBase
    {
        /// <summary>
        /// Maps a home role id to its type byte.
        /// </summary>
        public Dictionary<uint, byte> m_mapType = new Dictionary<uint, byte>();

        public GameMsg_S2C_GetHomeTypeRes()
            : base(GameMsgType.MSG_S2C_GetHomeTypeRes)
        {

        }

        public override Boolean doDecode(NetReadBuffer DataIn)
        {
            // Each entry is a role id followed by one type byte.
            UInt16 nCountZ = DataIn.GetUShort();
            for (int i = 0; i < nCountZ; i++)
            {
                uint nHomeRoleId = DataIn.GetUInt();
                byte nType = DataIn.GetByte();
                // Dictionary.Add throws ArgumentException when a role id appears twice in one
                // reply, and the entries added before that point stay in the map.
                m_mapType.Add(nHomeRoleId, nType);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetHomeTypeRes();
        }
    }
    #endregion

    #region 检查家园无光拜访
    /// <summary>
    /// Visit-check request with the target role id and an invite flag.
    /// </summary>
    public class GameMsg_C2S_CheckHomeVisit : GameMsgBase
    {
        public uint m_nVisitRoleID;
        public bool m_bInvite;

        public GameMsg_C2S_CheckHomeVisit()
            : base(GameMsgType.MSG_C2S_CheckHomeVisit)
        {

        }

        public override Boolean doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nVisitRoleID);
            // The flag is written after the role id.
            DataOut.PutBool(m_bInvite);
            return true;
        }
    }

    /// <summary>
    /// Visit-check reply with a result code, a home role id and a line value.
    /// </summary>
    public class GameMsg_S2C_CheckHomeVisitRes : GameMsgBase
    {
        public UInt32 m_nMsgCode;
        public uint m_nHomeRoleID;
        public int m_nLine;

        public GameMsg_S2C_CheckHomeVisitRes()
            : base(GameMsgType.MSG_S2C_CheckHomeVisitRes)
        {

        }

        public override Boolean doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nHomeRoleID = DataIn.GetUInt();
            // Read as a signed int, unlike the unsigned ids before it.
            m_nLine = DataIn.GetInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_CheckHomeVisitRes();
        }
    }
    #endregion

    #region 请求拜访家园

    /// <summary>
    /// Home visit request that carries only the target role id.
    /// </summary>
    public class GameMsg_C2S_HomeVisit : GameMsgBase
    {
        public UInt32 m_nVisitRoleID;

        public GameMsg_C2S_HomeVisit()
            : base(GameMsgType.MSG_C2S_HomeVisit)
        {

        }

        public override Boolean doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nVisitRoleID);

            return true;
        }
    }

    /// <summary>
    /// Full home visit reply: home data, vote flag, other players' pets, daily help counters, and
    /// the home's level and magnificence.
    /// </summary>
    public class GameMsg_S2C_HomeVisitRes : GameMsgBase
    {
        public UInt32 m_nMsgCode;
        public HomeInfo m_rInfo = new HomeInfo();
        public bool m_bVote;
        public UInt32 m_nDailyHelpOrderTimes;
        public UInt32 m_nDailyHelpFertilizationTimes;
        public UInt32 m_nDailyHelpWaterTimes;
        /// <summary>
        /// Keyed by the UInt32 read just before each pet record.
        /// </summary>
        public Dictionary<UInt32, HomeShowPetInfoEx> m_OtherPlayerPetInfo = new Dictionary<UInt32, HomeShowPetInfoEx>();
        public Byte    m_nHomeLevel;
        public UInt32  m_nHomeMagnificence;

        public GameMsg_S2C_HomeVisitRes()
            : base(GameMsgType.MSG_S2C_HomeVisitRes)
        {

        }

        public override Boolean doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            // HomeInfo decodes its own block in the middle of the stream, so every later read
            // depends on it consuming exactly its own bytes.
            m_rInfo.doDecode(DataIn);
            m_bVote = DataIn.GetBool();
            // Each entry is a UInt32 id followed by a HomeShowPetInfoEx record. A repeated id
            // makes Add throw.
            UInt16 nCountZ1 = DataIn.GetUShort();
            for (Int32 i = 0; i < nCountZ1; ++i)
            {
                UInt32 nID = DataIn.GetUInt();
                HomeShowPetInfoEx rPetInfo = new HomeShowPetInfoEx();
                rPetInfo.doDecode(DataIn);
                m_OtherPlayerPetInfo.Add(nID, rPetInfo);
            }
            // These counters and the level and magnificence come after the variable-length pet
            // map, so where they start depends on how many pets were sent.
            m_nDailyHelpOrderTimes = DataIn.GetUInt();
            m_nDailyHelpFertilizationTimes = DataIn.GetUInt();
            m_nDailyHelpWaterTimes = DataIn.GetUInt();

            // The level is read as a byte, so its range is 0 to 255, and the UInt32 magnificence
            // follows it.
            m_nHomeLevel = DataIn.GetByte();
            m_nHomeMagnificence = DataIn.GetUInt();

            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_HomeVisitRes();
        }
    }
    #endregion

    #region 请求获取房间信息

    /// <summary>
    /// Request for one room of a visited home: the role id, then a one-byte room id.
    /// </summary>
    public class GameMsg_C2S_RoomVisit : GameMsgBase
    {
        public UInt32 m_nVisitRoleID;
        public Byte m_nVisitRoomID;

        public GameMsg_C2S_RoomVisit()
            : base(GameMsgType.MSG_C2S_RoomVisit)
        {

        }

        public override Boolean doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nVisitRoleID);
            DataOut.PutByte(m_nVisitRoomID);

            return true;
        }
    }
    /// <summary>
    /// Room visit reply: code, the room record, then a counted furniture list.
    /// </summary>
    public class GameMsg_S2C_RoomVisitRes : GameMsgBase
    {
        public UInt32 m_nMsgCode;
        public DBHomeRoom m_rRoomInfo = new DBHomeRoom();
        public List<DBHomeFurniture> m_listFurniture = new List<DBHomeFurniture>();

        public GameMsg_S2C_RoomVisitRes()
            : base(GameMsgType.MSG_S2C_RoomVisitRes)
        {

        }

        public override Boolean doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            // The room record is decoded before the furniture count, so the count's position
            // depends on the room record's length.
            m_rRoomInfo.doDecode(DataIn);
            UInt16 nCountZ1 = DataIn.GetUShort();
            for (Int32 i = 0; i < nCountZ1; ++i)
            {
                DBHomeFurniture rFurniture = new DBHomeFurniture();
                rFurniture.doDecode(DataIn);
                m_listFurniture.Add(rFurniture);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RoomVisitRes();
        }
    }
    #endregion

    #region 访问家园农田

    /// <summary>
    /// Farmland visit request carrying only the owner's role id, sent under the MSG_C2S_FeildVisit
    /// type.
    /// </summary>
    public class GameMsg_C2S_FieldVisiter : GameMsgBase
    {
        public uint m_nVisitRoleID;

        public GameMsg_C2S_FieldVisiter()
            : base(GameMsgType.MSG_C2S_FeildVisit)
        {

        }

        public override Boolean doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nVisitRoleID);

            return true;
        }
    }

    /// <summary>
    /// Farmland visit reply with a result code and a counted list of farmland records.
    /// </summary>
    public class GameMsg_S2C_FieldVisiterRes : GameMsgBase
    {
        public UInt32 m_nMsgCode;
        public List<DBHomeFarmland> m_listFarmland = new List<DBHomeFarmland>();

        public GameMsg_S2C_FieldVisiterRes()
            : base(GameMsgType.MSG_S2C_FeildVisitRes)
        {

        }

		public override Boolean doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            // A count of 0 leaves the farmland list empty.
            UInt16 nCountZ1 = DataIn.GetUShort();
            for (Int32 i = 0; i < nCountZ1; ++i)
            {
                DBHomeFarmland rFarmland = new DBHomeFarmland();
                rFarmland.doDecode(DataIn);
                m_listFarmland.Add(rFarmland);
            }
            return true;
        }

		public static GameMsgBase CreateMsg()
		{
		    return new GameMsg_S2C_FieldVisiterRes();
		}
    }
    #endregion

    #region 请求访问给作物化肥

    /// <summary>
    /// Single-plot fertilizing request sent under the MSG_C2S_HelpOneFertilizer type.
    /// </summary>
    public class GameMsg_C2S_VisitFertilizer : GameMsgBase
    {
        public UInt32 m_nVisitRoleID;
        public byte m_nFarmlandID;
        public UInt32 m_nFertilizerType;
        public GameMsg_C2S_VisitFertilizer()
            : base(GameMsgType.MSG_C2S_HelpOneFertilizer)
        {

        }

        public override Boolean doEncode(NetWriteBuffer DataOut)
        {
            // Written as role id, then farmland byte, then fertilizer type; the type follows the
            // one-byte id.
            DataOut.PutUInt(m_nVisitRoleID);
            DataOut.PutByte(m_nFarmlandID);
            DataOut.PutUInt(m_nFertilizerType);
            return true;
        }
    }

    /// <summary>
    /// Reply for fertilizing one plot, decoded from MSG_S2C_HelpOneFertilizerRes.
    /// </summary>
    public class GameMsg_S2C_VisitFertilizerRes : GameMsgBase
    {
        public UInt32 m_nMsgCode;
        public UInt32 n_nDailyHelpNumber;
        public UInt32    m_nFertilizerType;
        public byte m_nFarmlandID;
        public List<RewardItemElem> m_rReward;
        public bool     m_bHelpPoint;
        public byte m_nShiFeiTimes;

        public GameMsg_S2C_VisitFertilizerRes()
            : base(GameMsgType.MSG_S2C_HelpOneFertilizerRes)
        {

        }

        /// <summary>
        /// Layout: code, n_nDailyHelpNumber, fertilizer type, farmland byte, counted rewards, a
        /// bool, then one final byte.
        /// </summary>
        public override Boolean doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            n_nDailyHelpNumber = DataIn.GetUInt();
            m_nFertilizerType = DataIn.GetUInt();
            m_nFarmlandID = DataIn.GetByte();
            // A new list per decode, so the field is null until the first decode.
            m_rReward = new List<RewardItemElem>();
            UInt16 nCountZ = DataIn.GetUShort();
            for (Int32 i = 0; i < nCountZ; ++i)
            {
                RewardItemElem rRewardItem = new RewardItemElem();
                rRewardItem.doDecode(DataIn);
                m_rReward.Add(rRewardItem);
            }
            m_bHelpPoint = DataIn.GetBool();
            // m_nShiFeiTimes is the last byte, read only after the reward list and the bool.
            m_nShiFeiTimes = DataIn.GetByte();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_VisitFertilizerRes();
        }
    }
    #endregion

    #region 请求访问一键给作物施肥
    /// <summary>
    /// One-click fertilizing request sent under the MSG_C2S_HelpFertilizer type.
    /// </summary>
    public class GameMsg_C2S_VisitOneClickFertilizer : GameMsgBase
    {
        public UInt32 m_nVisitRoleID;
        public UInt32    m_nFertilizeType;
        /// <summary>
        /// A single byte, so the requested number ranges from 0 to 255.
        /// </summary>
        public byte    m_nFertilizeNumber;

        public GameMsg_C2S_VisitOneClickFertilizer()
            : base(GameMsgType.MSG_C2S_HelpFertilizer)
        {

        }

        public override Boolean doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nVisitRoleID);
            DataOut.PutUInt(m_nFertilizeType);
            DataOut.PutByte(m_nFertilizeNumber);
            return true;
        }
    }

    /// <summary>
    /// Reply to one-click fertilizing, decoded from MSG_S2C_HelpFertilizerRes.
    /// </summary>
    public class GameMsg_S2C_VisitOneClickFertilizer : GameMsgBase
    {
        public UInt32 m_nMsgCode;
        public UInt32 n_nDailyHelpNumber;
        public UInt32    m_nFertilizeType;
        public byte    m_nFertilizeNumber;
        public List<RewardItemElem> m_rReward;
        public bool     m_bHelpPoint;

        public GameMsg_S2C_VisitOneClickFertilizer()
            : base(GameMsgType.MSG_S2C_HelpFertilizerRes)
        {

        }

        /// <summary>
        /// The fertilizer type and number come before the reward list, and the bool is read after
        /// every reward.
        /// </summary>
        public override Boolean doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            n_nDailyHelpNumber = DataIn.GetUInt();
            m_nFertilizeType = DataIn.GetUInt();
            m_nFertilizeNumber = DataIn.GetByte();
            m_rReward = new List<RewardItemElem>();
            UInt16 nCountZ = DataIn.GetUShort();
            for (Int32 i = 0; i < nCountZ; ++i)
            {
                RewardItemElem rRewardItem = new RewardItemElem();
                rRewardItem.doDecode(DataIn);
                m_rReward.Add(rRewardItem);
            }
            m_bHelpPoint = DataIn.GetBool();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_VisitOneClickFertilizer();
        }
    }
    #endregion

    #region 获取家园访问，留言信息
    /// <summary>
    /// Request with an empty body for home visit and message data.
    /// </summary>
    public class GameMsg_C2S_GetHomeVisitInfo : GameMsgBase
    {
        public GameMsg_C2S_GetHomeVisitInfo()
            : base(GameMsgType.MSG_C2S_GetHomeVisitInfo)
        {

        }

        public override Boolean doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    public class GameMsg_S2C_GetHomeVisitInfoRes : GameMsgBase
    {
        public UInt32 m_nMsgCode;
        /// <summary>
        /// Maps a role id to that role's list of visit records.
        /// </summary>
        public Dictionary<uint, List<DBHomeVisit>> m_mapVisitInfo = new Dictionary< uint, List<DBHomeVisit>>();

        public GameMsg_S2C_GetHomeVisitInfoRes()
            : base(GameMsgType.MSG_S2C_GetHomeVisitInfoRes)
        {

        }

        /// <summary>
        /// Nested counts: an outer UInt16 count of role ids, each followed by its own UInt16 count
        /// of DBHomeVisit records. Example: outer 2, then id A with inner count 3 and three
        /// records, then id B with inner count 0, which adds B with an empty list.
        /// </summary>
        public override Boolean doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            UInt16 nCountZ = DataIn.GetUShort();
            for (Int32 i = 0; i < nCountZ; ++i)
            {
                UInt32 nIdlRoleID = DataIn.GetUInt();
                UInt16 nCountY = DataIn.GetUShort();
                // A new list for each key, so no two roles share one list.
                List<DBHomeVisit> listVisit = new List<DBHomeVisit>();
                for (Int32 j = 0; j < nCountY; ++j)
                {
                    DBHomeVisit rVisitInfo = new DBHomeVisit();
                    rVisitInfo.doDecode(DataIn);
                    listVisit.Add(rVisitInfo);
                }
                // A role id repeated in the outer list makes Add throw.
                m_mapVisitInfo.Add(nIdlRoleID, listVisit);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetHomeVisitInfoRes();
        }
    }
    #endregion

    #region 获取家园访问，列表

    /// <summary>
    /// Player-list request. The type byte is written before the role id, the reverse of the order
    /// in the home-type change request.
    /// </summary>
    public class GameMsg_C2S_GetHomePlayerList : GameMsgBase
    {
        public Byte m_nType;
        public uint m_nHomeRoleID;
        public GameMsg_C2S_GetHomePlayerList()
            : base(GameMsgType.MSG_C2S_GetHomePlayerList)
        {

        }

        public override Boolean doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nType);
            DataOut.PutUInt(m_nHomeRoleID);
            return true;
        }
    }

    /// <summary>
    /// Player-list reply: code, the echoed type byte, then a counted list.
    /// </summary>
    public class GameMsg_S2C_GetHomePlayerListRes : GameMsgBase
    {
        public UInt32 m_nMsgCode;
        public Byte m_nType;
        public List<HomeFriendsInfo> m_listIdl;

        public GameMsg_S2C_GetHomePlayerListRes()
            : base(GameMsgType.MSG_S2C_GetHomePlayerListRes)
        {

        }

        public override Boolean doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nType = DataIn.GetByte();
            // Allocated inside doDecode, so the list is null until a decode has run.
            m_listIdl = new List<HomeFriendsInfo>();
            UInt16 nCountZ = DataIn.GetUShort();
            for (Int32 i = 0; i < nCountZ; ++i)
            {
                HomeFriendsInfo rIdlInfo = new HomeFriendsInfo();
                rIdlInfo.doDecode(DataIn);
                m_listIdl.Add(rIdlInfo);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetHomePlayerListRes();
        }
    }
    #endregion

    #region 每日更新
    /// <summary>
    /// Server message with a result code and two daily counters.
    /// </summary>
    public class GameMsg_S2C_UpdateDailyInfoRes : GameMsgBase
    {
        public UInt32 m_nMsgCode;
        public UInt32 m_nDailySeedingTimes;
        public UInt32 m_nDailyHelpTimes;

        public GameMsg_S2C_UpdateDailyInfoRes()
            : base(GameMsgType.MSG_S2C_UpdateDailyInfoRes)
        {

        }

        public override Boolean doDecode(NetReadBuffer DataIn)
        {
            // Three UInt32 values read in a fixed order: code, seeding count, help count.
            m_nMsgCode = DataIn.GetUInt();
            m_nDailySeedingTimes = DataIn.GetUInt();
            m_nDailyHelpTimes = DataIn.GetUInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_UpdateDailyInfoRes();
        }
    }
    #endregion

    #region 更新家园访问信息

    /// <summary>
    /// Server message with a result code and one visit record.
    /// </summary>
    public class GameMsg_S2C_UpdateVisitInfoRes : GameMsgBase
    {
        public uint m_nMsgCode;
        /// <summary>
        /// Created with the object and filled in place by doDecode.
        /// </summary>
        public DBHomeVisit m_rHomeVisitInfo = new DBHomeVisit();

        public GameMsg_S2C_UpdateVisitInfoRes()
            : base(GameMsgType.MSG_S2C_UpdateVisitInfoRes)
        {

        }

        public override Boolean doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_rHomeVisitInfo.doDecode(DataIn);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_UpdateVisitInfoRes();
        }
    }
    #endregion

    #region 购买家具(背包中未开放的)
    /// <summary>
    /// Request that sends a list of home items to buy.
    /// </summary>
    public class GameMsg_C2S_HomeBuyItems : GameMsgBase
    {
        public List<HomeItemInfo> m_listInfo = new List<HomeItemInfo>();

        public GameMsg_C2S_HomeBuyItems()
            : base(GameMsgType.MSG_C2S_HomeBuyItems)
        {

        }

        public override Boolean doEncode(NetWriteBuffer DataOut)
        {
            // The count is written as a UInt16 ahead of the records, so the list must hold at most
            // 65535 entries for the count to match the records that follow. An empty list writes
            // only the zero count.
            DataOut.PutUShort((UInt16)m_listInfo.Count);
            for (int i = 0; i < m_listInfo.Count; i++)
            {
                // Each item appends its own encoding in list order, right after the count.
                m_listInfo[i].doEncode(DataOut);
            }

            return true;
        }
    }

    /// <summary>
    /// Reply to the purchase request, carrying only a result code.
    /// </summary>
    public class GameMsg_S2C_HomeBuyItemsRes : GameMsgBase
    {
        public UInt32 m_nMsgCode;

        public GameMsg_S2C_HomeBuyItemsRes()
            : base(GameMsgType.MSG_S2C_HomeBuyItemsRes)
        {

        }

        public override Boolean doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_HomeBuyItemsRes();
        }
    }
    #endregion

    #region 家园出售家具
    /// <summary>
    /// Sell request whose wire format is the same as the buy request; only the message type
    /// differs.
    /// </summary>
    public class GameMsg_C2S_HomeSellItems : GameMsgBase
    {
        public List<HomeItemInfo> m_listInfo = new List<HomeItemInfo>();

        public GameMsg_C2S_HomeSellItems()
            : base(GameMsgType.MSG_C2S_HomeSellItems)
        {

        }

        public override Boolean doEncode(NetWriteBuffer DataOut)
        {
            // The same UInt16 count rule applies: at most 65535 items, and an empty list sends
            // only a zero count.
            DataOut.PutUShort((UInt16)m_listInfo.Count);
            for (int i = 0; i < m_listInfo.Count; i++)
            {
                m_listInfo[i].doEncode(DataOut);
            }
            return true;
        }
    }

    /// <summary>
    /// Sell reply: result code, then a counted list of returned item elements.
    /// </summary>
    public class GameMsg_S2C_HomeSellItemsRes : GameMsgBase
    {
        public UInt32 m_nMsgCode;
        public List<RewardItemElem> m_listItems = new List<RewardItemElem>();

        public GameMsg_S2C_HomeSellItemsRes()
            : base(GameMsgType.MSG_S2C_HomeSellItemsRes)
        {

        }

        public override Boolean doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            // At zero the loop is skipped and m_listItems stays empty.
            UInt16 nCountZ = DataIn.GetUShort();
            for (Int32 i = 0; i < nCountZ; ++i)
            {
                RewardItemElem rItem = new RewardItemElem();
                rItem.doDecode(DataIn);
                m_listItems.Add(rItem);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_HomeSellItemsRes();
        }
    }
    #endregion

    #region 退出拜访
    /// <summary>
    /// Request to leave a visited home, carrying a role id.
    /// </summary>
    public class GameMsg_C2S_ExitHome : GameMsgBase
    {
        public uint m_nRoleID;
        public GameMsg_C2S_ExitHome() : base(GameMsgType.MSG_C2S_ExitHome) { }

        public override Boolean doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRoleID);
            return true;
        }
    }

    /// <summary>
    /// Reply to leaving a visited home, carrying only a result code.
    /// </summary>
    public class GameMsg_S2C_ExitHomeRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public GameMsg_S2C_ExitHomeRes() : base(GameMsgType.MSG_S2C_ExitHomeRes) { }

        public override Boolean doDecode(NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ExitHomeRes();
        }
    }
    #endregion

    #region 更新家园名字
    /// <summary>
    /// Server message whose body holds only the home's new name.
    /// </summary>
    public class GameMsg_S2C_UpdateHomeName : GameMsgBase
    {
        public string m_strName;
        public GameMsg_S2C_UpdateHomeName() : base(GameMsgType.MSG_S2C_UpdateHomeName) { }

        public override Boolean doDecode(NetReadBuffer DataIn)
        {
            // GetPerfixString reads the name, which is the only value in this body.
            m_strName = DataIn.GetPerfixString();
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_UpdateHomeName();
        }
    }
    #endregion

    #endregion
}
