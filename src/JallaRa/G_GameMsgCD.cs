/*
 * Client-side wire messages for a home feature: room visits and styles, furniture, farmland, home
 * dance rooms, voting, pets, show states, a purchase shop and orders. Each class passes its
 * GameMsgType to the GameMsgBase constructor. Outgoing (C2S) classes override doEncode and write
 * their fields to a NetWriteBuffer in a fixed order. Incoming (S2C) classes override doDecode to
 * read the same kind of sequence from a NetReadBuffer, and offer a static CreateMsg that returns
 * an empty instance to fill. Collections travel as a ushort count followed by the elements, and
 * dictionary entries as a key followed by a value, so field order is the protocol itself.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
	/// <summary>
	/// Carries one byte for the whole home and, unlike the room updates below, has no room id.
	/// </summary>
	public class GameMsg_S2C_UpdateRoomVisit : GameMsgBase
	{
		public byte m_nVisit;
		public GameMsg_S2C_UpdateRoomVisit()
		:base(GameMsgType.MSG_S2C_UpdateRoomVisit)
		{
		}
		/// <summary>
		/// The reader is sequential, so this consumes exactly one byte. The method has no failing
		/// path of its own and always returns true.
		/// </summary>
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nVisit = DataIn.GetByte();
			return true;
		}
		/// <summary>
		/// Returns a fresh, empty instance for doDecode to fill; each call gives a new object, so
		/// decoded state is never shared.
		/// </summary>
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_UpdateRoomVisit();
		}
	}
	/// <summary>
	/// Updates the build styles of one room: a room id byte, then a ushort count, then that many
	/// DBBuildType records, each decoded by its own doDecode.
	/// </summary>
	public class GameMsg_S2C_UpdateRoomBuildStyle : GameMsgBase
	{
		public byte m_nRoomID;
		public List< DBBuildType> m_ListBuildType;
		public GameMsg_S2C_UpdateRoomBuildStyle()
		:base(GameMsgType.MSG_S2C_UpdateRoomBuildStyle)
		{
			// Creating the list here lets doDecode append without a null check, and a count of 0
			// leaves callers an empty list rather than null.
			m_ListBuildType = new List< DBBuildType>();
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			// The room id has to be read before the count because the record bytes follow the
			// count directly. The largest list a ushort count allows is 65535 records. Decoding
			// the same instance twice appends to the existing list instead of replacing it.
			m_nRoomID = DataIn.GetByte();
			ushort uListBuildTypeSize = DataIn.GetUShort();
			for (int i = 0; i < uListBuildTypeSize; ++i)
			{
				DBBuildType Element = new DBBuildType();
				Element.doDecode(DataIn);
				m_ListBuildType.Add(Element);
			}
			return true;
		}
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_UpdateRoomBuildStyle();
		}
	}
	/// <summary>
	/// Uses the same layout as the build-style update: room id byte, ushort count, then
	/// DBHomeFurniture records.
	/// </summary>
	public class GameMsg_S2C_UpdateFurnitures : GameMsgBase
	{
		public byte m_nRoomID;
		public List< DBHomeFurniture> m_listInfo;
		public GameMsg_S2C_UpdateFurnitures()
		:base(GameMsgType.MSG_S2C_UpdateFurnitures)
		{
			m_listInfo = new List< DBHomeFurniture>();
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nRoomID = DataIn.GetByte();
			ushort uListInfoSize = DataIn.GetUShort();
			for (int i = 0; i < uListInfoSize; ++i)
			{
				DBHomeFurniture Element = new DBHomeFurniture();
				Element.doDecode(DataIn);
				m_listInfo.Add(Element);
			}
			return true;
		}
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_UpdateFurnitures();
		}
	}
	/// <summary>
	/// Has no room id, so the payload starts directly with the ushort count of DBHomeFarmland
	/// records.
	/// </summary>
	public class GameMsg_S2C_UpdateFarmlands : GameMsgBase
	{
		public List< DBHomeFarmland> m_listFarmland;
		public GameMsg_S2C_UpdateFarmlands()
		:base(GameMsgType.MSG_S2C_UpdateFarmlands)
		{
			m_listFarmland = new List< DBHomeFarmland>();
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			ushort uListFarmlandSize = DataIn.GetUShort();
			for (int i = 0; i < uListFarmlandSize; ++i)
			{
				DBHomeFarmland Element = new DBHomeFarmland();
				Element.doDecode(DataIn);
				m_listFarmland.Add(Element);
			}
			return true;
		}
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_UpdateFarmlands();
		}
	}
	/// <summary>
	/// Carries one byte, the home level, and nothing else.
	/// </summary>
	public class GameMsg_S2C_UpdateHomeLevel : GameMsgBase
	{
		public byte m_nLevel;
		public GameMsg_S2C_UpdateHomeLevel()
		:base(GameMsgType.MSG_S2C_UpdateHomeLevel)
		{
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nLevel = DataIn.GetByte();
			return true;
		}
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_UpdateHomeLevel();
		}
	}
	/// <summary>
	/// Outgoing request whose whole payload is written by CreateRoomInfo.doEncode.
	/// </summary>
	public class GameMsg_C2S_CreateHomeDanceRoom : GameMsgBase
	{
		public CreateRoomInfo createRoomInfo;
		public GameMsg_C2S_CreateHomeDanceRoom()
		:base(GameMsgType.MSG_C2S_CreateHomeRoom)
		{
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			// createRoomInfo must be assigned before encoding, otherwise this call throws a
			// NullReferenceException.
			createRoomInfo.doEncode(DataOut);
			return true;
		}
	}
	/// <summary>
	/// Reply to the create request. Only the error code is guaranteed to be present; the level and
	/// both maps follow it only on success.
	/// </summary>
	public class GameMsg_S2C_CreateHomeDanceRoomRes : GameMsgBase
	{
		public ECreateRoomRes erroCode;
		public byte m_HomeLevel;
		public Dictionary< byte, DBHomeRoom> homrRoom;
		public Dictionary< byte, List<DBHomeFurniture>> furnitures;
		public GameMsg_S2C_CreateHomeDanceRoomRes()
		:base(GameMsgType.MSG_S2C_CreateHomeRoomRes)
		{
			homrRoom = new Dictionary< byte, DBHomeRoom>();
			furnitures = new Dictionary< byte, List<DBHomeFurniture>>();
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			// The code is read as a uint and cast to ECreateRoomRes. Any value other than success
			// ends decoding here, leaving m_HomeLevel at 0 and both dictionaries empty.
			erroCode = (ECreateRoomRes)DataIn.GetUInt();
			if (erroCode == ECreateRoomRes.ECreateRoomRes_Success)
			{
				m_HomeLevel = DataIn.GetByte();
				// Rooms map: a ushort count, then for each entry a key byte followed by a
				// DBHomeRoom. Dictionary.Add throws ArgumentException if a key repeats within one
				// message.
				ushort uhomrRoomSize = DataIn.GetUShort();
				for (int i = 0; i < uhomrRoomSize; ++i)
				{
					byte key = DataIn.GetByte();
					DBHomeRoom value = new DBHomeRoom();
					value.doDecode(DataIn);
					homrRoom.Add(key, value);
				}
				// Furniture map: a count, then for each entry a key byte, an inner ushort count
				// and that many DBHomeFurniture records. Example: outer count 1, key 2 and inner
				// count 3 give furnitures[2] holding three items.
				uint ufurnituresSize = DataIn.GetUShort();
				for (int i = 0; i < ufurnituresSize; ++i)
				{
					byte key = DataIn.GetByte();
					List< DBHomeFurniture> value = new List< DBHomeFurniture>();
					ushort uListElementSize = DataIn.GetUShort();
					for (int j = 0; j < uListElementSize; ++j)
					{
						DBHomeFurniture ListElement = new DBHomeFurniture();
						ListElement.doDecode(DataIn);
						value.Add(ListElement);
					}
					furnitures.Add(key, value);
				}
			}
			return true;
		}
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_CreateHomeDanceRoomRes();
		}
	}
	/// <summary>
	/// Writes roleId, then roomId, then password. Callers fill the public fields before encoding.
	/// </summary>
	public class GameMsg_C2S_EnterHomeDanceRoom : GameMsgBase
	{
		public uint roleId;
		public uint roomId;
		public string password;
		public GameMsg_C2S_EnterHomeDanceRoom()
		:base(GameMsgType.MSG_C2S_EnterHomeRoom)
		{
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUInt(roleId);
			DataOut.PutUInt(roomId);
			DataOut.PutString(password);
			return true;
		}
	}
	/// <summary>
	/// Has no fields and no doEncode override in this class; unlike the other C2S classes here, it
	/// also offers a CreateMsg factory.
	/// </summary>
	public class GameMsg_C2S_DissHomeDdanceRoom : GameMsgBase
	{
		public GameMsg_C2S_DissHomeDdanceRoom()
		:base(GameMsgType.MSG_C2S_DissHomeRoom)
		{
		}
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_C2S_DissHomeDdanceRoom();
		}
	}
	/// <summary>
	/// Reply to the enter request. The byte layout matches the create reply, but the code is cast
	/// to EEnterRoomRes and the room map is stored in m_rRoomInfo.
	/// </summary>
	public class GameMsg_S2C_EnterHomeDanceRoomRes : GameMsgBase
	{
		public EEnterRoomRes errorCode;
		public byte m_HomeLevel;
		public Dictionary< byte, DBHomeRoom> m_rRoomInfo;
		public Dictionary< byte, List<DBHomeFurniture>> furnitures;
		public GameMsg_S2C_EnterHomeDanceRoomRes()
		:base(GameMsgType.MSG_S2C_EnterHomeRoomRes)
		{
			m_rRoomInfo = new Dictionary< byte, DBHomeRoom>();
			furnitures = new Dictionary< byte, List<DBHomeFurniture>>();
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			// As in the create reply, only success lets the level and both maps be read; on
			// failure they keep their defaults.
			errorCode = (EEnterRoomRes)DataIn.GetUInt();
			if (errorCode == EEnterRoomRes.EEnterRoomRes_Success)
			{
				m_HomeLevel = DataIn.GetByte();
				ushort um_rRoomInfoSize = DataIn.GetUShort();
				for (int i = 0; i < um_rRoomInfoSize; ++i)
				{
					byte key = DataIn.GetByte();
					DBHomeRoom value = new DBHomeRoom();
					value.doDecode(DataIn);
					m_rRoomInfo.Add(key, value);
				}
				// Each furniture entry is a key byte, an inner ushort count and that many records.
				// A repeated key makes Add throw.
				uint ufurnituresSize = DataIn.GetUShort();
				for (int i = 0; i < ufurnituresSize; ++i)
				{
					byte key = DataIn.GetByte();
					List< DBHomeFurniture> value = new List< DBHomeFurniture>();
					ushort uListElementSize = DataIn.GetUShort();
					for (int j = 0; j < uListElementSize; ++j)
					{
						DBHomeFurniture ListElement = new DBHomeFurniture();
						ListElement.doDecode(DataIn);
						value.Add(ListElement);
					}
					furnitures.Add(key, value);
				}
			}
			return true;
		}
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_EnterHomeDanceRoomRes();
		}
	}
	/// <summary>
	/// Quick-enter reply with the same fields and decode steps as the enter reply, told apart only
	/// by its message type. The two decoders are separate copies, so a change to one does not reach
	/// the other.
	/// </summary>
	public class GameMsg_S2C_QuickEnterHomeDanceRoomRes : GameMsgBase
	{
		public EEnterRoomRes errorCode;
		public byte m_HomeLevel;
		public Dictionary< byte, DBHomeRoom> m_rRoomInfo;
		public Dictionary< byte, List<DBHomeFurniture>> furnitures;
		public GameMsg_S2C_QuickEnterHomeDanceRoomRes()
		:base(GameMsgType.MSG_S2C_QuickEnterHomeRoomRes)
		{
			m_rRoomInfo = new Dictionary< byte, DBHomeRoom>();
			furnitures = new Dictionary< byte, List<DBHomeFurniture>>();
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			// Only a success code lets the level and maps be read; any other value leaves them at
			// their defaults.
			errorCode = (EEnterRoomRes)DataIn.GetUInt();
			if (errorCode == EEnterRoomRes.EEnterRoomRes_Success)
			{
				m_HomeLevel = DataIn.GetByte();
				ushort um_rRoomInfoSize = DataIn.GetUShort();
				for (int i = 0; i < um_rRoomInfoSize; ++i)
				{
					byte key = DataIn.GetByte();
					DBHomeRoom value = new DBHomeRoom();
					value.doDecode(DataIn);
					m_rRoomInfo.Add(key, value);
				}
				uint ufurnituresSize = DataIn.GetUShort();
				for (int i = 0; i < ufurnituresSize; ++i)
				{
					byte key = DataIn.GetByte();
					List< DBHomeFurniture> value = new List< DBHomeFurniture>();
					ushort uListElementSize = DataIn.GetUShort();
					for (int j = 0; j < uListElementSize; ++j)
					{
						DBHomeFurniture ListElement = new DBHomeFurniture();
						ListElement.doDecode(DataIn);
						value.Add(ListElement);
					}
					furnitures.Add(key, value);
				}
			}
			return true;
		}
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_QuickEnterHomeDanceRoomRes();
		}
	}
	public class GameMsg_C2S_HomeVote : GameMsgBase
	{
		/// <summary>
		/// Both fields are private. The parameterless constructor leaves them unset, so that form
		/// sends role id 0 and false; the other constructor sets them.
		/// </summary>
		uint m_nHomeRoleID;
		bool m_bVote;
		public GameMsg_C2S_HomeVote()
		:base(GameMsgType.MSG_C2S_HomeVote)
		{
		}
		public GameMsg_C2S_HomeVote(uint homeRoleID, bool vote)
		:base(GameMsgType.MSG_C2S_HomeVote)
		{
			m_nHomeRoleID = homeRoleID;
			m_bVote = vote;
		}
		/// <summary>
		/// Writes the target home role id, then the vote flag as a bool.
		/// </summary>
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUInt(this.m_nHomeRoleID);
			DataOut.PutBool(this.m_bVote);
			return true;
		}
	}
	/// <summary>
	/// Reply with a result code and a vote value, both read as uint.
	/// </summary>
	public class GameMsg_S2C_HomeVoteRes : GameMsgBase
	{
		public uint m_nMsgCode;
		public uint m_nVote;
		public GameMsg_S2C_HomeVoteRes()
		:base(GameMsgType.MSG_S2C_HomeVoteRes)
		{
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			// The result code is read first, as in every reply in this file that carries one.
			m_nMsgCode = DataIn.GetUInt();
			m_nVote = DataIn.GetUInt();
			return true;
		}
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_HomeVoteRes();
		}
	}
	public class GameMsg_C2S_HomePetBuy : GameMsgBase
	{
		public uint m_nType;
		public string m_strName;
		public GameMsg_C2S_HomePetBuy()
		:base(GameMsgType.MSG_C2S_HomePetBuy)
		{
		}
		/// <summary>
		/// Writes the type id, then the name with PutString; the reply reads the name back with
		/// GetUTF8String.
		/// </summary>
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUInt(this.m_nType);
			DataOut.PutString(this.m_strName);
			return true;
		}
	}
	public class GameMsg_S2C_HomePetBuyRes : GameMsgBase
	{
		public uint m_nMsgCode;
		public uint m_nType;
		public string m_strName;
		public GameMsg_S2C_HomePetBuyRes()
		:base(GameMsgType.MSG_S2C_HomePetBuyRes)
		{
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			// Reads the result code, the type and the name, in the order the reply was written.
			m_nMsgCode = DataIn.GetUInt();
			m_nType = DataIn.GetUInt();
			m_strName = DataIn.GetUTF8String();
			return true;
		}
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_HomePetBuyRes();
		}
	}
	/// <summary>
	/// Rename request with the same payload layout as the buy request, sent under a different
	/// message type.
	/// </summary>
	public class GameMsg_C2S_ChangeHomePetName : GameMsgBase
	{
		public uint m_nType;
		public string m_strName;
		public GameMsg_C2S_ChangeHomePetName()
		:base(GameMsgType.MSG_C2S_ChangePetName)
		{
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUInt(this.m_nType);
			DataOut.PutString(this.m_strName);
			return true;
		}
	}
	public class GameMsg_S2C_ChangeHomePetNameRes : GameMsgBase
	{
		public uint m_nMsgCode;
		public uint m_nType;
		public string m_strName;
		public GameMsg_S2C_ChangeHomePetNameRes()
		:base(GameMsgType.MSG_S2C_ChangePetNameRes)
		{
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			// The reply has the same shape as the buy reply: code, type, then a UTF-8 name.
			m_nMsgCode = DataIn.GetUInt();
			m_nType = DataIn.GetUInt();
			m_strName = DataIn.GetUTF8String();
			return true;
		}
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_ChangeHomePetNameRes();
		}
	}
	/// <summary>
	/// There is no parameterless constructor, so the position and id must be given when the message
	/// is built.
	/// </summary>
	public class GameMsg_C2S_ChangeHomePetShow : GameMsgBase
	{
		public byte m_nPos;
		public uint m_nType;
		public GameMsg_C2S_ChangeHomePetShow(byte pos, uint id)
		:base(GameMsgType.MSG_C2S_ChangePetShow)
		{
			m_nPos = pos;
			m_nType = id;
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			// The position byte goes before the uint id; the reply reads the code first and then
			// the same two fields in the same order.
			DataOut.PutByte(this.m_nPos);
			DataOut.PutUInt(this.m_nType);
			return true;
		}
	}
	public class GameMsg_S2C_ChangeHomePetShowRes : GameMsgBase
	{
		public uint m_nMsgCode;
		public byte m_nPos;
		public uint m_nType;
		public GameMsg_S2C_ChangeHomePetShowRes()
		:base(GameMsgType.MSG_S2C_ChangePetShowRes)
		{
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			m_nMsgCode = DataIn.GetUInt();
			m_nPos = DataIn.GetByte();
			m_nType = DataIn.GetUInt();
			return true;
		}
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_ChangeHomePetShowRes();
		}
	}
	/// <summary>
	/// Both fields are private and no member assigns them, so doEncode always writes 0 for the
	/// position and 0 for the type.
	/// </summary>
	public class GameMsg_C2S_GetHomePetList : GameMsgBase
	{
		byte m_nPos;
		uint m_nType;
		public GameMsg_C2S_GetHomePetList()
		:base(GameMsgType.MSG_C2S_GetPetList)
		{
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutByte(this.m_nPos);
			DataOut.PutUInt(this.m_nType);
			return true;
		}
	}
	public class GameMsg_S2C_GetHomePetListRes : GameMsgBase
	{
		public uint m_nMsgCode;
		public List< HomePetInfo> petList;
		public GameMsg_S2C_GetHomePetListRes()
		:base(GameMsgType.MSG_S2C_GetPetListRes)
		{
			petList = new List< HomePetInfo>();
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			// Reads the code, then a ushort count and that many HomePetInfo records. A count of 0
			// yields an empty petList.
			m_nMsgCode = DataIn.GetUInt();
			ushort upetListSize = DataIn.GetUShort();
			for (int i = 0; i < upetListSize; ++i)
			{
				HomePetInfo Element = new HomePetInfo();
				Element.doDecode(DataIn);
				petList.Add(Element);
			}
			return true;
		}
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_GetHomePetListRes();
		}
	}
	/// <summary>
	/// Its doEncode writes nothing, so the request consists only of its message type.
	/// </summary>
	public class GameMsg_C2S_GetPetDropInfo : GameMsgBase
	{
		public GameMsg_C2S_GetPetDropInfo()
		:base(GameMsgType.MSG_C2S_GetPetDropInfo)
		{
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			return true;
		}
	}
	public class GameMsg_S2C_GetPetDropInfoRes : GameMsgBase
	{
		public uint m_nMsgCode;
		public uint m_nPetID;
		public PetDropRewardsInfo m_RewardsInfo;
		/// <summary>
		/// m_RewardsInfo is allocated here so doDecode can fill it in place; callers receive a
		/// non-null object even before decoding.
		/// </summary>
		public GameMsg_S2C_GetPetDropInfoRes()
		:base(GameMsgType.MSG_S2C_GetPetDropInfoRes)
		{
			m_RewardsInfo = new PetDropRewardsInfo();
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			// After the code and pet id, the remaining bytes belong to
			// PetDropRewardsInfo.doDecode.
			m_nMsgCode = DataIn.GetUInt();
			m_nPetID = DataIn.GetUInt();
			m_RewardsInfo.doDecode(DataIn);
			return true;
		}
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_GetPetDropInfoRes();
		}
	}
	public class GameMsg_C2S_PetDailyReward : GameMsgBase
	{
		public uint m_nDay;
		public GameMsg_C2S_PetDailyReward()
		:base(GameMsgType.MSG_C2S_PetDailyReward)
		{
		}
		/// <summary>
		/// The payload is a single uint, m_nDay.
		/// </summary>
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUInt(this.m_nDay);
			return true;
		}
	}
	public class GameMsg_S2C_PetDailyRewardRes : GameMsgBase
	{
		public uint m_nMsgCode;
		public List< RewardItemElem> m_listReward;
		public GameMsg_S2C_PetDailyRewardRes()
		:base(GameMsgType.MSG_S2C_PetDailyRewardRes)
		{
			m_listReward = new List< RewardItemElem>();
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			// After the code comes a ushort count of RewardItemElem records, each decoded in turn.
			m_nMsgCode = DataIn.GetUInt();
			ushort um_listRewardSize = DataIn.GetUShort();
			for (int i = 0; i < um_listRewardSize; ++i)
			{
				RewardItemElem Element = new RewardItemElem();
				Element.doDecode(DataIn);
				m_listReward.Add(Element);
			}
			return true;
		}
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_PetDailyRewardRes();
		}
	}
	/// <summary>
	/// The request has 13 fields, written in declaration order. m_nHoldTime is a float despite its
	/// prefix.
	/// </summary>
	public class GameMsg_C2S_ChangeHomeShowState : GameMsgBase
	{
		public uint m_nShowTypeID;
		public byte m_nShowType;
		public byte m_nState;
		public int m_nIndex;
		public float m_fX;
		public float m_fY;
		public float m_fZ;
		public float m_fVecX;
		public float m_fVecY;
		public float m_fVecZ;
		public uint m_nInteractRoleID;
		public uint m_nHomeRoleID;
		public float m_nHoldTime;
		public GameMsg_C2S_ChangeHomeShowState()
		:base(GameMsgType.MSG_C2S_ChangeHomeShowState)
		{
		}
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			// Position (m_fX, m_fY, m_fZ) and the vector fields (m_fVecX, m_fVecY, m_fVecZ) go out
			// as six separate floats, each group in X, Y, Z order. The request sends two role ids,
			// interact and home, before the hold time.
			DataOut.PutUInt(this.m_nShowTypeID);
			DataOut.PutByte(this.m_nShowType);
			DataOut.PutByte(this.m_nState);
			DataOut.PutInt(this.m_nIndex);
			DataOut.PutFloat(this.m_fX);
			DataOut.PutFloat(this.m_fY);
			DataOut.PutFloat(this.m_fZ);
			DataOut.PutFloat(this.m_fVecX);
			DataOut.PutFloat(this.m_fVecY);
			DataOut.PutFloat(this.m_fVecZ);
			DataOut.PutUInt(this.m_nInteractRoleID);
			DataOut.PutUInt(this.m_nHomeRoleID);
			DataOut.PutFloat(this.m_nHoldTime);
			return true;
		}
	}
	/// <summary>
	/// The server-sent counterpart shares the first ten fields with the request but carries a
	/// single m_nRoleID in place of the two role ids.
	/// </summary>
	public class GameMsg_S2C_ChangeHomeShowState : GameMsgBase
	{
		public uint m_nShowTypeID;
		public byte m_nShowType;
		public byte m_nState;
		public int m_nIndex;
		public float m_fX;
		public float m_fY;
		public float m_fZ;
		public float m_fVecX;
		public float m_fVecY;
		public float m_fVecZ;
		public uint m_nRoleID;
		public float m_nHoldTime;
		public GameMsg_S2C_ChangeHomeShowState()
		:base(GameMsgType.MSG_S2C_ChangeHomeShowState)
		{
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			// Reads the same leading ten fields as the request writes, then one uint role id and
			// the hold-time float. Reading out of this order would shift every later field.
			m_nShowTypeID = DataIn.GetUInt();
			m_nShowType = DataIn.GetByte();
			m_nState = DataIn.GetByte();
			m_nIndex = DataIn.GetInt();
			m_fX = DataIn.GetFloat();
			m_fY = DataIn.GetFloat();
			m_fZ = DataIn.GetFloat();
			m_fVecX = DataIn.GetFloat();
			m_fVecY = DataIn.GetFloat();
			m_fVecZ = DataIn.GetFloat();
			m_nRoleID = DataIn.GetUInt();
			m_nHoldTime = DataIn.GetFloat();
			return true;
		}
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_ChangeHomeShowState();
		}
	}
	public class GameMsg_C2S_CheckPetState : GameMsgBase
	{
		public uint m_nHomeRoleID;
		public uint m_nPetTypeID;
		public GameMsg_C2S_CheckPetState()
		:base(GameMsgType.MSG_C2S_CheckPetState)
		{
		}
		/// <summary>
		/// Writes the home role id before the pet type id.
		/// </summary>
		public override bool doEncode(NetWriteBuffer DataOut)
		{
			DataOut.PutUInt(this.m_nHomeRoleID);
			DataOut.PutUInt(this.m_nPetTypeID);
			return true;
		}
	}
	public class GameMsg_S2C_CheckPetStateRes : GameMsgBase
	{
		public uint m_nMsgCode;
		public uint m_nHomeRoleID;
		public byte m_nCurState;
		public GameMsg_S2C_CheckPetStateRes()
		:base(GameMsgType.MSG_S2C_CheckPetStateRes)
		{
		}
		public override bool doDecode(NetReadBuffer DataIn)
		{
			// Reads the code, the home role id as uint, then the current state as one byte.
			m_nMsgCode = DataIn.GetUInt();
			m_nHomeRoleID = DataIn.GetUInt();
			m_nCurState = DataIn.GetByte();
			return true;
		}
		public static GameMsgBase CreateMsg()
		{
			return new GameMsg_S2C_CheckPetStateRes();
		}
	}
    //家园商店协议
    public class GameMsg_C2S_GetHomePurchaseShopInfo : GameMsgBase
    {
        public GameMsg_C2S_GetHomePurchaseShopInfo()
        : base(GameMsgType.MSG_C2S_GetHomePurchase)
        {
        }
        /// <summary>
        /// Writes no payload; the request is just its message type.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }
    public class GameMsg_S2C_GetHomePurchaseShopInfoRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public Dictionary<uint, HomePurchaseShopLimite> dicHomePurchaseShopLimite;
        public GameMsg_S2C_GetHomePurchaseShopInfoRes()
        : base(GameMsgType.MSG_S2C_GetHomePurchaseRes)
        {
            dicHomePurchaseShopLimite = new Dictionary<uint, HomePurchaseShopLimite>();
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // After the code comes a ushort count of entries, each a uint key read before its
            // HomePurchaseShopLimite. A repeated key makes Add throw ArgumentException.
            m_nMsgCode = DataIn.GetUInt();
            ushort udicHomePurchaseShopLimiteSize = DataIn.GetUShort();
            for (int i = 0; i < udicHomePurchaseShopLimiteSize; ++i)
            {
                uint key = DataIn.GetUInt();
                HomePurchaseShopLimite value = new HomePurchaseShopLimite();
                value.doDecode(DataIn);
                dicHomePurchaseShopLimite.Add(key, value);
            }
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetHomePurchaseShopInfoRes();
        }
    }
    public class GameMsg_C2S_HomePurchaseShopItem : GameMsgBase
    {
        public uint m_nPurchaseID;
        public uint m_nNumber;
        /// <summary>
        /// The only constructor needs the purchase id and quantity, which are written in that
        /// order.
        /// </summary>
        public GameMsg_C2S_HomePurchaseShopItem(uint purchaseID, uint number)
        : base(GameMsgType.MSG_C2S_HomePurchaseShopItem)
        {
            m_nPurchaseID = purchaseID;
            m_nNumber = number;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(this.m_nPurchaseID);
            DataOut.PutUInt(this.m_nNumber);
            return true;
        }
    }
    public class GameMsg_S2C_HomePurchaseShopItemRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nBuyCount;
        public HomePurchaseShopLimite m_rInfo;
        public GameMsg_S2C_HomePurchaseShopItemRes()
        : base(GameMsgType.MSG_S2C_HomePurchaseShopItemRes)
        {
            // m_rInfo is preallocated so doDecode can decode into it in place.
            m_rInfo = new HomePurchaseShopLimite();
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Reads the code, then the buy count, then the limit record.
            m_nMsgCode = DataIn.GetUInt();
            m_nBuyCount = DataIn.GetUInt();
            m_rInfo.doDecode(DataIn);
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_HomePurchaseShopItemRes();
        }
    }


    /// <summary>
    /// 订单协议
    /// </summary>
    public class GameMsg_C2S_GetOrderInfo : GameMsgBase
    {
        public GameMsg_C2S_GetOrderInfo()
        : base(GameMsgType.MSG_C2S_GetOrderInfo)
        {
        }
        /// <summary>
        /// Writes no payload; the request is just its message type.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }
    public class GameMsg_S2C_GetOrderInfoRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public Dictionary<long, DBHomeOrder> m_mapOrder;
        public GameMsg_S2C_GetOrderInfoRes()
        : base(GameMsgType.MSG_S2C_GetOrderInfoRes)
        {
            m_mapOrder = new Dictionary<long, DBHomeOrder>();
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // After the code comes a ushort count of entries, each a 64-bit key read with GetInt64
            // and then a DBHomeOrder. The key has the same long type that GameMsg_C2S_SubmitOrder
            // sends as m_nID. A repeated key makes Add throw.
            m_nMsgCode = DataIn.GetUInt();
            ushort um_mapOrderSize = DataIn.GetUShort();
            for (int i = 0; i < um_mapOrderSize; ++i)
            {
                long key = DataIn.GetInt64();
                DBHomeOrder value = new DBHomeOrder();
                value.doDecode(DataIn);
                m_mapOrder.Add(key, value);
            }
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetOrderInfoRes();
        }
    }
    public class GameMsg_S2C_UpdateOrder : GameMsgBase
    {
        public List<DBHomeOrder> m_listOrder;
        public GameMsg_S2C_UpdateOrder()
        : base(GameMsgType.MSG_S2C_UpdateOrderInfo)
        {
            m_listOrder = new List<DBHomeOrder>();
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Unlike the other decoders in this file, this one checks DataIn for null and returns
            // false. Otherwise it reads a ushort count and that many DBHomeOrder records, with no
            // keys.
            if (DataIn != null)
            {
                ushort uListInfoSize = DataIn.GetUShort();
                for (int i = 0; i < uListInfoSize; ++i)
                {
                    DBHomeOrder Element = new DBHomeOrder();
                    Element.doDecode(DataIn);
                    m_listOrder.Add(Element);
                }
                return true;
            }
            return false;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_UpdateOrder();
        }
    }
    public class GameMsg_C2S_SubmitOrder : GameMsgBase
    {
        public long m_nID;
        public byte m_nOrderID;
        public GameMsg_C2S_SubmitOrder()
        : base(GameMsgType.MSG_C2S_SubmitOrder)
        {
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // Writes the 64-bit id before the order byte; swapping the two calls would change the
            // byte layout.
            DataOut.PutInt64(m_nID);
            DataOut.PutByte(m_nOrderID);
            return true;
        }
    }
}
