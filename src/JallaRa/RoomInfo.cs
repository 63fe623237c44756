#region <文件信息>
/****************************************************
    文件：RoomInfo.cs
    功能：房间相关
*****************************************************/
#endregion
using System;
using System.Collections.Generic;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 房间简要信息
    /// </summary>
    public class RoomBriefInfo
    {
		public byte 			m_nType;				//0
        public bool				m_bHasPassword;			//1
        public uint				m_nRoomID;				//2
		public string			m_strRoomName = "";			//3
		public int 				m_nScene;				//4
		public ushort			m_nCapacity;			//5
		public ushort			m_nCurCount;			//6
		public ERoomTeamType 	m_nTeamType;			//7	队伍类型，CG中的RoomTeamType类型
		public bool				m_bHasVIP;				//8	 是否有VIP玩家
		public bool				m_bHasOldPlayer;		//9	 是否有识途玩家
		public bool				m_bStart;				//10	 是否正在开始
		/// <summary>
		/// Filled with byte values widened to int, one for each entry in the sex count.
		/// </summary>
		public List<int>		m_listPlayerSex = new List<int>();		//11	 玩家性别列表,越前面越先加入的玩家
		public List<string>		m_listPlayerName = new List<string>();		//12	 玩家名字列表
		public int				m_nExtend;				//13
        public uint				m_nHostRoleId;
        public bool				m_nIsHoomRoom;
        /// <summary>
        /// True only for ERoomTeamType_Couple. It is computed from m_nTeamType on each read, so it
        /// follows any later decode.
        /// </summary>
        public bool				IsCoupleDance
        {
            get { return m_nTeamType == ERoomTeamType.ERoomTeamType_Couple; }
        }
        /// <summary>
        /// The trailing index comments on the fields do not give the read order. This method reads
        /// m_nExtend, m_nHostRoleId and m_nIsHoomRoom before the two lists numbered 11 and 12. The
        /// sex and name lists each carry their own ushort count, and nothing here checks that the
        /// two counts match.
        /// </summary>
        public void doDecode(NetReadBuffer DataIn)
        {
            m_nType = DataIn.GetByte();
            m_bHasPassword = DataIn.GetBool();
            m_nRoomID = DataIn.GetUInt();
            m_strRoomName = DataIn.GetPerfixString();
            m_nScene = DataIn.GetInt();
            m_nCapacity = DataIn.GetUShort();
            m_nCurCount = DataIn.GetUShort();
            m_nTeamType = (ERoomTeamType)DataIn.GetByte();
            m_bHasVIP = DataIn.GetBool();
            m_bHasOldPlayer = DataIn.GetBool();
            m_bStart = DataIn.GetBool();
            m_nExtend = DataIn.GetInt();
            m_nHostRoleId = DataIn.GetUInt();
            m_nIsHoomRoom = DataIn.GetBool();

            // Entries are appended to whatever the lists already hold, so decode into a new
            // instance.
            ushort len1 = DataIn.GetUShort();
            // A ushort counter is enough because each count is itself a ushort. With a count of
            // 65535, i stops at 65535 when the test fails, without wrapping.
            ushort i;
            for (i = 0; i < len1; i++)
            {
                byte sex = DataIn.GetByte();
                m_listPlayerSex.Add(sex);
            }
            ushort len2 = DataIn.GetUShort();
            for (i = 0; i < len2; i++)
            {
                string name = DataIn.GetPerfixString();
                m_listPlayerName.Add(name);
            }

        }
    }

    /// <summary>
    /// Room settings sent with a create request; it has only an encoder. The index comments match
    /// the write order in doEncode, and strings go out through PutString.
    /// </summary>
    public class CreateRoomInfo
    {
		public string	m_strName = "";		//0
		public string	m_strPassword = "";	//1
		public int 		m_nScene;			//2
		/// <summary>
		/// Team type is a raw byte here, while the decoded room structs cast the same kind of byte
		/// to ERoomTeamType.
		/// </summary>
		public byte 	m_nTeamType;		//3
		public byte 	m_nMusicMode;		//4
		public uint		m_nExtend;			//5

        public void		doEncode(NetWriteBuffer DataOut)
	    {
			DataOut.PutString(m_strName);
			DataOut.PutString(m_strPassword);
			DataOut.PutInt(m_nScene);
            DataOut.PutByte(m_nTeamType);
            DataOut.PutByte(m_nMusicMode);
			DataOut.PutUInt(m_nExtend);
	    }
    }


    /// <summary>
    /// Full room state from the server. doDecode reads a fixed header followed by five
    /// ushort-counted sections, in this order: open seats, players, actions, seat states and
    /// role-to-room pairs.
    /// </summary>
    public class RoomInfo
    {
		//roomhead
		public byte 			m_nType;
		public string			m_strName = "";
        public string           m_strPassword = "";
		public bool				m_bHasPassword;
		public uint				m_nID;
		public int 				m_nScene;
		public ushort			m_nCapacity;
		public ERoomTeamType 	m_nTeamType;
		/// <summary>
		/// A uint here, while RoomBriefInfo.m_nExtend is an int read with GetInt.
		/// </summary>
		public uint				m_nExtend;
		public List<bool>		m_listRoomPosOpened = new List<bool>();
		public List<RoomPlayerInfo> m_listPlayer = new List<RoomPlayerInfo>();
		public List<ExecuteActionInfo>	m_listActions = new List<ExecuteActionInfo>();

		//根据pos存放位置状态
		public Dictionary<uint,uint> m_dicPosState = new Dictionary<uint,uint>();
		//<roleId,roomId>Key玩家ID，value房间Id
		public Dictionary<uint, byte> m_dicPlayerRoomId = new Dictionary<uint, byte>();

		/// <summary>
		/// The header includes the password string right after the name, whereas RoomBriefInfo
		/// carries only a has-password flag. Every section is appended to the existing collections,
		/// so each RoomInfo should be decoded only once; the message classes that hold one create a
		/// new instance with each message.
		/// </summary>
		public void		doDecode(NetReadBuffer DataIn)
		{
			
			m_nType = DataIn.GetByte();
			m_bHasPassword = DataIn.GetBool();
			m_nID = DataIn.GetUInt();

			m_strName = DataIn.GetPerfixString();
			m_strPassword = DataIn.GetPerfixString();
			m_nScene = DataIn.GetInt();
			m_nCapacity = DataIn.GetUShort();
			m_nTeamType = (ERoomTeamType)DataIn.GetByte();
			m_nExtend = DataIn.GetUInt();

			// Each section starts with its own ushort count. A count of 0 reads nothing more, and
			// the next section's count follows straight away.
			ushort len = DataIn.GetUShort();
			ushort i;
			for (i = 0; i < len; i++)
			{
				m_listRoomPosOpened.Add( DataIn.GetBool() );
			}
			ushort lenP = DataIn.GetUShort();
			for (i = 0; i < lenP; i++)
			{
			    // Each player's length varies with its clothing, VIP-card and baby lists, so
			    // players can only be read one after another.
			    RoomPlayerInfo info = new RoomPlayerInfo();  
				info.doDecode(DataIn);
				m_listPlayer.Add(info);
			}
			ushort lenA = DataIn.GetUShort();
			for (i = 0; i < lenA; i++)
			{
				ExecuteActionInfo info = new ExecuteActionInfo();
				info.doDecode(DataIn);
				m_listActions.Add(info);
			}

            // Pairs of a uint position and a uint state. Dictionary.Add throws ArgumentException
            // if a position appears twice, ending the rest of the decode.
            ushort lenPosState = DataIn.GetUShort();
            for (i = 0; i < lenPosState; i++)
            {
                uint posId = DataIn.GetUInt();
                uint state = DataIn.GetUInt();

                m_dicPosState.Add(posId, state);
            }

            // Each pair is a uint role ID and a one-byte value, and a repeated role ID throws the
            // same way.
            ushort lenPlayerRoomId = DataIn.GetUShort();
            for (i = 0; i < lenPlayerRoomId; i++)
            {
                uint roleid = DataIn.GetUInt();
                byte roomId = DataIn.GetByte();

                m_dicPlayerRoomId.Add(roleid, roomId);
            }

		}
    }

    /// <summary>
    /// Three floats read as X, Y and Z in that order.
    /// </summary>
    public class PlayerPostion
    {
        public float m_fPosX;
        public float m_fPosY;
        public float m_fPosZ;

        public void doDecode(NetReadBuffer DataIn)
        {
            m_fPosX = DataIn.GetFloat();
            m_fPosY = DataIn.GetFloat();
            m_fPosZ = DataIn.GetFloat();
        }

    }


	/// <summary>
	/// One player's appearance and state in a room. doDecode reads the base player info, a run of
	/// fixed fields and the position, then three variable sections: clothes with their discolor
	/// data, VIP cards and the baby.
	/// </summary>
	public class RoomPlayerInfo
	{
		public BasePlayerInfo	playerInfo = new BasePlayerInfo();
		/// <summary>
		/// Defaults to 1 before decoding; doDecode overwrites it.
		/// </summary>
		public byte				m_nModelID = 1;
        public ushort           titleId;
        public ushort           m_nRingID;
        public byte             m_nRingEffectID;
        public uint             m_nCouplePairID;
        public byte             m_nUsingStarSkill;
        public uint             m_nSpriteTypeID;
        public string           m_strSpriteName;
        public PlayerPostion    m_position = new PlayerPostion();
        public bool				m_bHost;
		public short			m_nRoomPos;
		public byte				m_nMoveType;
		public bool				m_bOldPlayer;
		public byte 			m_nRoomRoleType;
		public byte 			m_nTeamColor;
		public byte 			m_nRoomRoleState;
		public List<uint>		m_listClothes = new List<uint>();
        /// <summary>
        /// Null until doDecode replaces it with a new array sized to the received count.
        /// </summary>
        public ushort[]			m_listVIPCards;
        public Dictionary<uint, ItemDiscolor> m_ItemDiscolors = new Dictionary<uint, ItemDiscolor>();

        /// <summary>
        /// Null until doDecode assigns a new RoomBaby.
        /// </summary>
        public RoomBaby			m_babyInfo;
        public byte				m_awakenColor;

		public void doDecode( NetReadBuffer  DataIn)
		{
            // Clearing first lets this object be decoded again without Dictionary.Add throwing on
            // keys already in the map.
            m_ItemDiscolors.Clear();
			playerInfo.doDecode(DataIn);

			m_nModelID = DataIn.GetByte();
            titleId = DataIn.GetUShort();
            m_nRingID = DataIn.GetUShort();
            m_nRingEffectID = DataIn.GetByte();
            m_nCouplePairID = DataIn.GetUInt();
            m_nUsingStarSkill = DataIn.GetByte();
            m_nSpriteTypeID = DataIn.GetUInt();
            m_strSpriteName = DataIn.GetPerfixString();
			m_bHost = DataIn.GetBool();
			m_nRoomPos = DataIn.GetShort();
			m_nMoveType = DataIn.GetByte();
			m_bOldPlayer = DataIn.GetBool();
			m_nRoomRoleType = DataIn.GetByte();
			m_nTeamColor = DataIn.GetByte();
			m_nRoomRoleState = DataIn.GetByte();
 			m_position.doDecode(DataIn);

			// Each clothing entry is an item ID followed directly by its ItemDiscolor block. The
			// ID goes into m_listClothes and also serves as the map key, so two entries with the
			// same ID make Add throw.
			ushort len = DataIn.GetUShort();
			for (int i=0; i< len; i++)
			{
				uint temp =DataIn.GetUInt();
				m_listClothes.Add(temp);
                ItemDiscolor item = new ItemDiscolor();
                item.doDecode(DataIn);
                m_ItemDiscolors.Add(temp, item);
			}

			ushort lenVIPCards = DataIn.GetUShort();
			// A fresh array is allocated on every decode; with a count of 0 it is empty rather
			// than null.
			m_listVIPCards = new ushort[lenVIPCards];
			for (int i = 0; i < lenVIPCards; i++)
			{
				m_listVIPCards[i] = DataIn.GetUShort();
			}

			// A new RoomBaby is created each time, so a caller still holding the old m_babyInfo
			// keeps its previous values.
			m_babyInfo = new RoomBaby();
			m_babyInfo.doDecode(DataIn);

            // This is the last field of the player record; in RoomInfo the next player starts
            // right after it.
            m_awakenColor = DataIn.GetByte();
		}
	}



    /// <summary>
    /// Adds no fields. Its doDecode hides rather than overrides the base method and only calls it,
    /// so it reads exactly what BasePlayerInfo reads.
    /// </summary>
    public class InviteeInfo :BasePlayerInfo
    {
        public void doDecode(NetReadBuffer DataIn)
        {
            base.doDecode(DataIn);
        }
    }


    /// <summary>
    /// Reads role ID, name, sex and VIP level in that order.
    /// </summary>
    public class InviterInfo
    {
		public uint		m_nRoleId;
		public string	m_strName = "";
		public byte		m_nSex;
        public byte     m_nVIPLevel;

		public void doDecode(NetReadBuffer DataIn)
		{
			m_nRoleId = DataIn.GetUInt();
			m_strName = DataIn.GetPerfixString();
			m_nSex = DataIn.GetByte();
            m_nVIPLevel = DataIn.GetByte();
		}
    }

    /// <summary>
    /// A room invitation made of a room header followed by a ushort-counted list of InviterInfo
    /// entries.
    /// </summary>
    public class RoomInviterInfo
    {
        public byte m_nRoomType;
        public uint m_nRoomId;
        public uint m_nHostRoleID;
        public uint m_nExtend;
        /// <summary>
        /// Unlike the other string fields here, it has no default and stays null until doDecode
        /// reads it.
        /// </summary>
        public string m_sRoomPwd;
        public List<InviterInfo> m_listInfo = new List<InviterInfo>();

        public void doDecode(NetReadBuffer DataIn)
        {
            m_nRoomType = DataIn.GetByte();
            m_nRoomId = DataIn.GetUInt();
            m_nHostRoleID = DataIn.GetUInt();
            m_nExtend = DataIn.GetUInt();
            m_sRoomPwd = DataIn.GetPerfixString();
            ushort len = DataIn.GetUShort();
            for(ushort i = 0; i < len; i ++)
            {
                InviterInfo info = new InviterInfo();
                info.doDecode(DataIn);
                m_listInfo.Add(info);
            }
        }
    }

    /// <summary>
    /// Per-note scoring record whose encode and decode use the same eight fields in the same order,
    /// so the two methods must change together.
    /// </summary>
    public class RankMark
    {
        public byte				m_nNodeType;				//节点类型，EDancingNodeType
        public byte				m_nRank;					//节点评分
        public bool				m_bBurst;					//是否特技触发
        public bool				isShowTime;					//是否显示节点触发时间
        public byte				nodeLevel;					//节点难度方面，普通，精英，噩梦
        public byte				skillID;                    //技能ID
        public byte				m_nReverseKey;              //是否反按
        public byte				m_nNormalKey;               //正常按的键值，不受反按影响

        public void		doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nNodeType);
            DataOut.PutByte(m_nRank);
            DataOut.PutBool(m_bBurst);
            DataOut.PutBool(isShowTime);
            DataOut.PutByte(nodeLevel);
            DataOut.PutByte(skillID);
            DataOut.PutByte(m_nReverseKey);
            DataOut.PutByte(m_nNormalKey);
        }

        public void doDecode(NetReadBuffer DataIn)
		{
			m_nNodeType = DataIn.GetByte();			
			m_nRank = DataIn.GetByte();		
			m_bBurst = DataIn.GetBool();	
			isShowTime = DataIn.GetBool();	
			nodeLevel = DataIn.GetByte();	
			skillID = DataIn.GetByte();	
			m_nReverseKey = DataIn.GetByte();		
			m_nNormalKey = DataIn.GetByte();			
        }
    };

    /// <summary>
    /// Decodes one player's end-of-dance result as a flat sequence: placement and rewards, hit
    /// counts, daily totals, fight scores, then an ExpAdditionInfo block.
    /// </summary>
    public class DancingResult
    {
        public uint				m_nRoleID;		//玩家角色ID
        public byte				m_nPlace;	//玩家本次共舞名次
        public byte				m_nGrade;	//玩家本次共舞评分等级，给一个名字明确一些，比如S A B C D，或1 2 3 4 5，服务器来确定。取值范围 0-4(评级客户端写一个评分等级表) 

        public ushort			m_nLoveHeart;	//玩家本次共舞获得爱心数
        /// <summary>
        /// m_nMark and m_nGold are read as signed ints, unlike the uint experience, so they can
        /// hold negative values.
        /// </summary>
        public int				m_nMark; //玩家本次共舞获得的分数
        public uint				m_nExp;		//玩家本次共舞获得的经验
        public int				m_nGold;		//玩家本次共舞新获得的金币数


        public ushort			m_nPerfect;			//完美个数
        public ushort			m_nGreat;				//很棒个数
        public ushort			m_nCool;				//很酷个数
        public ushort			m_nBad;				//不好个数
        public ushort			m_nMiss;				//miss个数
        public ushort			m_nMaxCombo;	//游戏过程中最大连击数

        public uint				m_nDailyExp;			//今日已获得共舞经验
        public uint				m_nDailyGold;			//获得共舞金币上限
        public ushort			m_nDailyIntimacy;

        public uint				m_nOldFightscore;		//获得共舞之前总战力
        public uint				m_nNewFightscore;		//获得共舞之后总战力
        //玩家经验加成信息
        public ExpAdditionInfo  m_ExpAdditionInfo;

        public void		doDecode(NetReadBuffer DataIn)
        {
            m_nRoleID = DataIn.GetUInt();			
            m_nPlace = DataIn.GetByte();	
            m_nGrade = DataIn.GetByte();	
            m_nLoveHeart = DataIn.GetUShort();	
            m_nMark = DataIn.GetInt();		
            m_nExp = DataIn.GetUInt();		
            m_nGold = DataIn.GetInt();		

            m_nPerfect = DataIn.GetUShort();		
            m_nGreat = DataIn.GetUShort();		
            m_nCool = DataIn.GetUShort();		
            m_nBad = DataIn.GetUShort();		
            m_nMiss = DataIn.GetUShort();		
            m_nMaxCombo = DataIn.GetUShort();	

            m_nDailyExp = DataIn.GetUInt();			
            m_nDailyGold = DataIn.GetUInt();			
            m_nDailyIntimacy = DataIn.GetUShort();			

            m_nOldFightscore = DataIn.GetUInt();
            m_nNewFightscore = DataIn.GetUInt();

            // A new ExpAdditionInfo is created on every decode; the field stays null until then.
            m_ExpAdditionInfo = new ExpAdditionInfo();
            m_ExpAdditionInfo.doDecode(DataIn);
        }
    };

    /// <summary>
    /// One uint followed by three floats, read in declaration order.
    /// </summary>
    public class ExpAdditionInfo
    {
        public uint m_nAdditionExp;
        public float m_fRideExpAddition;
        public float m_fCurMagnificenceExpAddition;
        public float m_fTotalMagnificenceExpAddition;

        public void doDecode(NetReadBuffer DataIn)
        {
            m_nAdditionExp = DataIn.GetUInt();
            m_fRideExpAddition = DataIn.GetFloat();
            m_fCurMagnificenceExpAddition = DataIn.GetFloat();
            m_fTotalMagnificenceExpAddition = DataIn.GetFloat();
        }
    }

    //休闲室新加行为交互信息结构体
    public class ExecuteActionInfo
    {
        public uint m_nRoleID;					//角色ID
        public uint m_nTargetRoleID;				//目标角色ID
        public uint m_nActionID;					//表情或者行为配置ID
        /// <summary>
        /// Reads three uints as actor, target and action ID. RoomInfo reads a counted run of these.
        /// </summary>
        public void doDecode(NetReadBuffer DataIn) 
        {
            m_nRoleID = DataIn.GetUInt();
            m_nTargetRoleID = DataIn.GetUInt();
            m_nActionID = DataIn.GetUInt();
        }
    }


	/// <summary>
	///  Client专用结构体 get Server
	/// </summary>
	public class S2CRankMark
	{
		public byte m_nRank;//S A B C D
		public byte m_nSkillID;
		public byte m_nNodeLevel;

		/// <summary>
		/// Reads three bytes in the order rank, skill, node level, a shorter layout than RankMark's
		/// eight fields. It always returns true.
		/// </summary>
		public bool doDecode(NetReadBuffer buffer)
		{
			m_nRank = buffer.GetByte();
			m_nSkillID = buffer.GetByte();
			m_nNodeLevel = buffer.GetByte();
			return true;
		}
	}
	/// <summary>
	/// Baby data read at the end of each RoomPlayerInfo.
	/// </summary>
	public class RoomBaby
	{
		public uint				m_nBabyID;			//萌宝ID
		public byte				m_nModelID;			//模型ID
		/// <summary>
		/// Null until doDecode reads it.
		/// </summary>
		public string			m_strName;		//名字
		public List<uint>		m_listCothType;		//部位列表
		public bool				m_bBabyView;

		public bool doDecode(NetReadBuffer buffer)
		{
			m_nBabyID = buffer.GetUInt();
			m_nModelID = buffer.GetByte();
			m_strName = buffer.GetPerfixString();
			ushort lenList = buffer.GetUShort();

			// A new list is built on each decode, so earlier clothing entries are dropped.
			m_listCothType = new List<uint>();
			for (int i = 0; i < lenList; i++)
			{
				m_listCothType.Add(buffer.GetUInt());
			}
			m_bBabyView = buffer.GetBool();
			return true;
		}

		public bool IsCarried
		{
			// A baby ID of 0 means none is carried; m_nBabyID = 0 gives false and 17 gives true.
			get { return m_nBabyID != 0; }
		}

		public bool IsBabyView
		{
			// Requires both a carried baby and the view flag, so m_bBabyView = true with ID 0
			// still yields false.
			get { return IsCarried && m_bBabyView; }
		}

		/// <summary>
		/// Reports whether the given clothing list differs from the stored one as a multiset of
		/// IDs. It returns false if either list is null and true at once if the counts differ;
		/// otherwise it sorts both and compares by index. Example: stored [5, 2] and given [2, 5]
		/// both sort to [2, 5], giving false, while given [2, 6] differs at index 1 and gives true.
		/// </summary>
		public bool IsChangeCloth(List<uint> list)
		{
			if (m_listCothType != null && list != null)
			{
				if (m_listCothType.Count != list.Count)
				{
					return true;
				}
				// Sorting reorders both lists in place, including the caller's, so their original
				// order is lost after this call.
				m_listCothType.Sort();
				list.Sort();
				for (int i = 0; i < m_listCothType.Count; i++)
				{
					if (m_listCothType[i] != list[i])
					{
						return true;
					}
				}
			}
			return false;
		}

	}
}
