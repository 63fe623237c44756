/*
 * Defines the home feature's wire records and its request/response messages, each reading or
 * writing its fields in a fixed order against NetReadBuffer and NetWriteBuffer. Small records such
 * as furniture, farmland, visits, orders and pets expose doDecode, and sometimes doEncode. Larger
 * structures like HomeInfo and the response messages call these records in sequence to build
 * nested data, putting a ushort count before each collection. Client-to-server messages derive
 * from GameMsgBase, pass their message type to the base constructor and override doEncode.
 * Server-to-client messages override doDecode and provide a static CreateMsg factory; their
 * decoders never clear collections first, so decoding one instance twice appends to or collides
 * with earlier entries.
 */
namespace JallaRa
{
    /// <summary>
    /// The layout matches in both directions: doEncode writes a uint, a bool and then a string in
    /// the same order doDecode reads them. Reordering one method without the other shifts every
    /// field that follows.
    /// </summary>
    public class UpdateShowPetInfo
    {
       public uint m_nType;    //宠物ID
       public bool bDel;       //是否要删除宠物
       public string m_strName; //宠物的名字
       /// <summary>
       /// Reads from wherever DataIn currently stands, so the caller must have positioned it at the
       /// start of this record. Whatever the caller reads next depends on these three reads
       /// consuming exactly this record.
       /// </summary>
       public void doDecode(Network.Utility.NetReadBuffer DataIn)
       {
            m_nType = DataIn.GetUInt();
            bDel = DataIn.GetBool();
            m_strName = DataIn.GetUTF8String();           
       }
       public void doEncode(Network.Utility.NetWriteBuffer DataOut)
       {
            DataOut.PutUInt(m_nType);
            DataOut.PutBool(bDel);
            DataOut.PutString(m_strName);
       }
    } 

    //宿舍展示家具
    public class DBHomeSpriteShow
    {
        public byte m_nPos;         //位置
        public uint m_nSpriteType;  //精灵type
        public byte m_nShowType;    //展示类型
        public uint m_nCreateTime;  //展示时间

        /// <summary>
        /// The two byte fields are interleaved with the two uint fields. Swapping any pair of reads
        /// misaligns every value after it.
        /// </summary>
        public void doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            m_nPos = DataIn.GetByte();
            m_nSpriteType = DataIn.GetUInt();
            m_nShowType = DataIn.GetByte();
            m_nCreateTime = DataIn.GetUInt();
        }
    }

    //宿舍交互家具
    public class HomeShowPetInfoEx
    {
        public byte m_nState;       //0未展示,1展示boss,3展示家具,4展示幻兽
        public int m_nIndex;        //方位
        public float m_fX;
        public float m_fY;
        public float m_fZ;
        public float m_fVecX;
        public float m_fVecY;
        public float m_fVecZ;
        public uint m_nRoleId;
        /// <summary>
        /// Despite the m_n prefix, this value is a float and is read with GetFloat.
        /// </summary>
        public float m_nHoldTime;   //交互时间

        public string m_PetName;    //幻兽的名字

        /// <summary>
        /// The read order is the state byte, a signed int index, the position triple, the vector
        /// triple, the role id and the hold time. The UTF-8 name comes last and is the only field
        /// whose length varies.
        /// </summary>
        public void doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            m_nState = DataIn.GetByte();
            m_nIndex = DataIn.GetInt();
            m_fX = DataIn.GetFloat();
            m_fY = DataIn.GetFloat();
            m_fZ = DataIn.GetFloat();
            m_fVecX = DataIn.GetFloat();
            m_fVecY = DataIn.GetFloat();
            m_fVecZ = DataIn.GetFloat();
            m_nRoleId = DataIn.GetUInt();
            m_nHoldTime = DataIn.GetFloat();
            m_PetName = DataIn.GetUTF8String();
        }
    };

    /// <summary>
    /// The map is created in the constructor, so it is never null, even before doDecode runs.
    /// </summary>
    public class PetDropRewardsInfo
    {
        public System.Collections.Generic.Dictionary<uint, bool> m_mapDrop;
        public PetDropRewardsInfo()
        {
            m_mapDrop = new System.Collections.Generic.Dictionary<uint, bool>();
        }
        /// <summary>
        /// Reads a ushort count followed by that many (uint id, bool) pairs. The map is filled by
        /// indexer assignment, so a repeated id overwrites rather than throws: the pairs
        /// (5,true),(5,false) leave one entry, 5→false. The map is not cleared, so a second decode
        /// merges into the existing entries. The method returns true in every case; nothing here
        /// checks the reads.
        /// </summary>
        public bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            // A count of zero reads nothing more and leaves the map unchanged.
            ushort uSize = DataIn.GetUShort();
            for (int i = 0; i < uSize; i++)
            {
                uint nPetTypeId = DataIn.GetUInt();
                bool bCollection = DataIn.GetBool();
                m_mapDrop[nPetTypeId] = bCollection;
            }
            return true;
        }
    }

    //商城购买限制
    public class HomePurchaseShopLimite
    {
        public uint nPurchaseID;
        public uint nTotal;
        public uint nDaily;
        public void doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            nPurchaseID = DataIn.GetUInt();
            nTotal = DataIn.GetUInt();
            nDaily = DataIn.GetUInt();
        }
    }

    /// <summary>
    /// The room, id, position and facing fields round-trip through doEncode and doDecode in
    /// identical order.
    /// </summary>
    public class DBHomeFurniture
    {
        public byte m_nRoomID;              //房间ID
        public uint m_nFurnitureID;         //家具ID
        public ushort m_nFurniturePos;  //家具位置
        public byte m_nFurnitureVec;    //家具朝向
        /// <summary>
        /// Neither doDecode nor doEncode touches this field, so it holds only what client code
        /// assigns locally and is never carried through the buffer.
        /// </summary>
        public Node.ModelInfo m_ModelInfo;    //家具模型

        /// <summary>
        /// Reads byte, uint, ushort, byte. doEncode below must keep exactly this sequence and these
        /// widths.
        /// </summary>
        public void doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            m_nRoomID = DataIn.GetByte();
            m_nFurnitureID = DataIn.GetUInt();
            m_nFurniturePos = DataIn.GetUShort();
            m_nFurnitureVec = DataIn.GetByte();
        }
        public void doEncode(Network.Utility.NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nRoomID);
            DataOut.PutUInt(m_nFurnitureID);
            DataOut.PutUShort(m_nFurniturePos);
            DataOut.PutByte(m_nFurnitureVec);
        }
    };

    /// <summary>
    /// A byte followed by a uint, written and read in the same order. GameMsg_C2S_ChangeBuildType
    /// sends a list of these.
    /// </summary>
    public class DBBuildType
    {
        public byte m_nBuildType;       //建筑物ID
        public uint m_nBuildId;         //建筑物TypeId

        public void doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            m_nBuildType = DataIn.GetByte();
            m_nBuildId = DataIn.GetUInt()
;
        }
        public void doEncode(Network.Utility.NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nBuildType);
            DataOut.PutUInt(m_nBuildId);
        }
    }
    /// <summary>
    /// Decode-only record. It is shared by HomeInfo and by the single and one-click plant and
    /// fertilize responses.
    /// </summary>
    public class DBHomeFarmland
    {
        public byte m_nFarmlandID;
        public uint m_nSeedType;
        public uint m_nPlantTime;
        public uint m_nHarvestTime;
        public bool m_bSow;
        public byte m_nFertilizerTimes;
        public uint m_nWaterEventTime;
        public bool m_bReward;
        /// <summary>
        /// Eight sequential reads: id byte, seed type, plant time, harvest time, sow flag,
        /// fertilizer count byte, water event time, reward flag. Bools and bytes sit between the
        /// uints, so each read width matters for alignment.
        /// </summary>
        public void doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            m_nFarmlandID = DataIn.GetByte();
            m_nSeedType = DataIn.GetUInt();
            m_nPlantTime = DataIn.GetUInt();
            m_nHarvestTime = DataIn.GetUInt();
            m_bSow = DataIn.GetBool();
            m_nFertilizerTimes = DataIn.GetByte();
            m_nWaterEventTime = DataIn.GetUInt();
            m_bReward = DataIn.GetBool();
        }
    }

    /// <summary>
    /// HomeInfo decodes these and places each one in both its pet map and its pet list.
    /// </summary>
    public class HomePetInfo
    {
        public uint m_nTypeID;
        public byte m_nState;
        public string m_strName;

        public void doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            m_nTypeID = DataIn.GetUInt();
            m_nState = DataIn.GetByte();
            m_strName = DataIn.GetUTF8String();
        }
    }

    /// <summary>
    /// Decode-only record of two role ids, a time, a one-byte counter and a uint amount, in that
    /// order.
    /// </summary>
    public class DBHomeVisit
    {
        public uint m_nRoleID;  //被拜访玩家id
        public uint m_nVisitRoleID; //拜访玩家
        public uint m_nVisitTime;   //拜访时间
        public byte m_nFertilizeTimes; //协助浇水次数
        public uint m_nStealCoin;   //剩余偷取框金币数

        public void doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            m_nRoleID = DataIn.GetUInt();
            m_nVisitRoleID = DataIn.GetUInt();
            m_nVisitTime = DataIn.GetUInt();
            m_nFertilizeTimes = DataIn.GetByte();
            m_nStealCoin = DataIn.GetUInt();
        }
    }

    /// <summary>
    /// Holds a 64-bit id, order fields, a count-prefixed progress list and a trailing help time.
    /// </summary>
    public class DBHomeOrder
    {
        public long m_ID;
        public byte m_nOrderID;
        public uint m_nState;
        public uint m_nUpdateTime;
        public uint m_nCreateTime;
        /// <summary>
        /// The list is created at construction and never cleared, so decoding twice on one instance
        /// appends a second set of entries.
        /// </summary>
        public System.Collections.Generic.List<RewardItemElem> m_listProgress = new System.Collections.Generic.List<RewardItemElem>();
        public uint m_nHelpTime;
        public void doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            // This is the only Int64 read in the record; it is the only field wider than a uint.
            m_ID = DataIn.GetInt64();
            m_nOrderID = DataIn.GetByte();
            m_nState = DataIn.GetUInt();
            m_nUpdateTime = DataIn.GetUInt();
            m_nCreateTime = DataIn.GetUInt();
            // The ushort count comes before the RewardItemElem entries, and each entry decodes its
            // own bytes. m_nHelpTime is read after the list, so it is only correct if every
            // element consumes exactly its share.
            ushort uSize = DataIn.GetUShort();
            for (int i = 0; i < uSize; ++i)
            {
                RewardItemElem elem = new RewardItemElem();
                elem.doDecode(DataIn);
                m_listProgress.Add(elem);
            }
            m_nHelpTime = DataIn.GetUInt();
        }
    }

    //自己的家
    public class HomeInfo
    {
        public string m_strHomeName;    //家园名字
        public byte m_nLevel;       //家园等级
        public uint m_nDailySeedingTimes;   //播种次数
        public uint m_nWeekOrderTimes;  //完成订单数
        public uint m_nWeekBuyOrders;   //购买的订单数
        public uint m_nVote; //投票
        public byte m_nVisit; //拜访权限
        /// <summary>
        /// doDecode never assigns this field, so it stays at its default unless other code sets it.
        /// </summary>
        public uint m_nHomeMagnificence;//家园总奢华值

        public System.Collections.Generic.Dictionary<byte, DBHomeRoom> m_mapRoom = new System.Collections.Generic.Dictionary<byte, DBHomeRoom>();  //房间情况
        public System.Collections.Generic.Dictionary<byte, uint> m_mapShowSpriteType = new System.Collections.Generic.Dictionary<byte, uint>(); //展示家具
        public System.Collections.Generic.Dictionary<byte, uint> m_mapShowPetType = new System.Collections.Generic.Dictionary<byte, uint>(); //展示幻兽
        public System.Collections.Generic.Dictionary<byte, System.Collections.Generic.List<DBHomeFurniture> > m_mapFurniture = new System.Collections.Generic.Dictionary<byte, System.Collections.Generic.List<DBHomeFurniture> >(); //房间内家具情况
        public System.Collections.Generic.Dictionary<byte, DBHomeFarmland> m_mapFarmland = new System.Collections.Generic.Dictionary<byte, DBHomeFarmland>();  //农田内情况
        /// <summary>
        /// This map and petList hold the same HomePetInfo objects, so a change made through one is
        /// visible through the other.
        /// </summary>
        public System.Collections.Generic.Dictionary<uint, HomePetInfo> m_mapPet = new System.Collections.Generic.Dictionary<uint, HomePetInfo>();
        public System.Collections.Generic.List<HomePetInfo> petList = new System.Collections.Generic.List<HomePetInfo>(); //家园内幻兽
        
        /// <summary>
        /// Decodes, in order: name, level, seeding count, rooms, sprite shows, per-room furniture,
        /// farmland, three weekly counters, visit byte, shown pets and home pets. Each keyed
        /// section uses Dictionary.Add, so a repeated key throws ArgumentException and stops
        /// decoding with the earlier sections already filled. A second call on the same instance
        /// throws the same way on the first key it repeats.
        /// </summary>
        public void doDecode(Network.Utility.NetReadBuffer dataIn)
        {
            // The name is read with GetPerfixString, not GetUTF8String, so the sender must encode
            // it in the format that reader expects.
            m_strHomeName = dataIn.GetPerfixString();
            m_nLevel = dataIn.GetByte();
            m_nDailySeedingTimes = dataIn.GetUInt();

            // Room section: a ushort count, then for each room a key byte followed by a DBHomeRoom
            // body, which decodes its own bytes.
            ushort uSize = dataIn.GetUShort();
            for (int  i = 0; i < uSize;++i )
            {
                byte nKey = dataIn.GetByte();
                DBHomeRoom dbHomeRoom = new DBHomeRoom();
                dbHomeRoom.doDecode(dataIn);
                m_mapRoom.Add(nKey, dbHomeRoom);
            }

            // The sprite-show section reuses uSize. Each entry is a byte key and a uint sprite
            // type.
            uSize = dataIn.GetUShort();
            for (int i = 0; i < uSize; ++i)
            {
                byte nKey = dataIn.GetByte();
                uint nSpriteType = dataIn.GetUInt();
                m_mapShowSpriteType.Add(nKey, nSpriteType);
            }

            // Furniture has a nested count per room. With an outer count of 2, room 1 holding 3
            // items and room 2 holding 0, the code reads: byte, ushort 3, three furniture records,
            // byte, ushort 0. Room 2 then maps to an empty list rather than being absent.
            uSize = dataIn.GetUShort();
            for (int i = 0; i < uSize; ++i)
            {
                byte nKey = dataIn.GetByte();
                System.Collections.Generic.List<DBHomeFurniture> vFurniture = new System.Collections.Generic.List<DBHomeFurniture>();
                ushort listSize = dataIn.GetUShort();
                for (int j = 0; j < listSize; ++j )
                {
                    DBHomeFurniture elem = new DBHomeFurniture();
                    elem.doDecode(dataIn);
                    vFurniture.Add(elem);
                }
                m_mapFurniture.Add(nKey, vFurniture);
            }

            // Farmland entries are a byte key followed by a full DBHomeFarmland record.
            uSize = dataIn.GetUShort();
            for (int i = 0; i < uSize; ++i)
            {
                byte nKey = dataIn.GetByte();
                DBHomeFarmland value = new DBHomeFarmland();
                value.doDecode(dataIn);
                m_mapFarmland.Add(nKey, value);
            }

            // These three uints and the following visit byte have fixed positions between the
            // farmland section and the pet sections.
            m_nWeekOrderTimes = dataIn.GetUInt();
            m_nWeekBuyOrders = dataIn.GetUInt();
            m_nVote = dataIn.GetUInt();

            m_nVisit = dataIn.GetByte();

            // Shown pets use a byte key and a uint value, the same shape as the sprite-show
            // section.
            ushort uShowPetSize = dataIn.GetUShort();
            for (int i = 0; i < uShowPetSize; ++i)
            {
                byte nKey = dataIn.GetByte();
                uint value = dataIn.GetUInt();
                m_mapShowPetType.Add(nKey, value);
            }
            // Home pets are keyed by a uint, unlike the byte keys of every earlier section.
            ushort uShowHomePetSize = dataIn.GetUShort();
            for (int i = 0; i < uShowHomePetSize; ++i)
            {
                uint nKey = dataIn.GetUInt();
                HomePetInfo value = new HomePetInfo();
                value.doDecode(dataIn);
                // If this Add throws on a duplicate key, the line below never runs, so that pet is
                // missing from petList as well.
                m_mapPet.Add(nKey, value);
                petList.Add(value);
            }
        }
    };

    //家园列表
    public class HomeFriendsInfo
    {
        public uint m_nFriendRoleID;        //玩家roleid
        public uint m_nFriendHeadFrame; //头像框
        public string m_strFriendName;  //玩家名字
        public byte m_nFriendSex;   //玩家性别
        public ushort m_nFriendLevel;   //玩家等级
        public byte m_nFriendVIPLevel;      //玩家vip等级
        public byte m_nFriendHomeLevel;     //家园等级
        public bool m_bVisitHelp;       //拜访协助
        public bool m_bOnline;      //是否在线
        public bool m_bHideVIP;    //屏蔽vip等级显示

        /// <summary>
        /// The name is read with GetPerfixString and the level is a ushort; the remaining fields
        /// are bytes and bools.
        /// </summary>
        public void doDecode(Network.Utility.NetReadBuffer dataIn)
        {
            m_nFriendRoleID = dataIn.GetUInt();
            m_nFriendHeadFrame = dataIn.GetUInt();
            m_strFriendName = dataIn.GetPerfixString();
            m_nFriendSex = dataIn.GetByte();
            m_nFriendLevel = dataIn.GetUShort();
            m_nFriendVIPLevel = dataIn.GetByte();
            m_nFriendHomeLevel = dataIn.GetByte();
            m_bVisitHelp = dataIn.GetBool();
            m_bOnline = dataIn.GetBool();
            m_bHideVIP = dataIn.GetBool();
        }
    }

    //家园消耗的物品信息
    public class HomeItemInfo
    {
        public  uint m_nHomeItem;      //物品id
        public  uint m_nItemNumber;    //物品个数
        public  byte m_nHomeItemType;  //物品消耗类型

        public void doDecode(Network.Utility.NetReadBuffer dataIn)
        {
            m_nHomeItem = dataIn.GetUInt();
            m_nItemNumber = dataIn.GetUInt();
            m_nHomeItemType = dataIn.GetByte();
        }
        public void doEncode(Network.Utility.NetWriteBuffer dataOut)
        {
            dataOut.PutUInt(m_nHomeItem);
            dataOut.PutUInt(m_nItemNumber);
            dataOut.PutByte(m_nHomeItemType);
        }
    }

    //家园升级消息
    public class GameMsg_C2S_HomeLevelUp : Network.GameMsgBase
    {
        public GameMsg_C2S_HomeLevelUp()
            : base(Network.GameMsgType.MSG_C2S_HomeLevelUp)
        {
        }
        /// <summary>
        /// Returns true without writing anything, so the payload is empty.
        /// </summary>
        public override bool doEncode(Network.Utility.NetWriteBuffer DataOut)
        {
            return true;
        }
    };

    public class GameMsg_S2C_HomeLevelUpRes : Network.GameMsgBase
    {
        //0.升级成功 1.账号等级不足无法升级 2.家元宝不足 3.Vip等级不足无法升级
        public uint m_nMsgCode; 
        public byte m_nHomeLevel;
        public GameMsg_S2C_HomeLevelUpRes()
            : base(Network.GameMsgType.MSG_S2C_HomeLevelUpRes)
        {

        }
        /// <summary>
        /// Reads the result code and then the new level byte. There is no null check on DataIn
        /// here, unlike some responses further down.
        /// </summary>
        public override bool doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nHomeLevel = DataIn.GetByte();
            return true;
        }
        /// <summary>
        /// Builds a new, empty instance for each call, returned as the base type, ready for
        /// doDecode to fill.
        /// </summary>
        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_HomeLevelUpRes();
        }
    }


    /// <summary>
    /// There is no constructor argument, so m_strName must be assigned before doEncode runs.
    /// </summary>
    public class GameMsg_C2S_ChangeHomeName : Network.GameMsgBase
    {
        public string m_strName;
        public GameMsg_C2S_ChangeHomeName()
            : base(Network.GameMsgType.MSG_C2S_ChangeHomeName)
        {

        }
        public override bool doEncode(JallaRa.Network.Utility.NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strName);
            return true;
        }
    };

    public class GameMsg_S2C_ChangeHomeNameRes : Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public string m_strName;
        public GameMsg_S2C_ChangeHomeNameRes()
            : base(Network.GameMsgType.MSG_S2C_ChangeHomeNameRes)
        {

        }
        /// <summary>
        /// The confirmed name is read with GetPerfixString after the uint code.
        /// </summary>
        public override bool doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_strName = DataIn.GetPerfixString();
            return true;
        }
        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ChangeHomeNameRes();
        }
    }

    /// <summary>
    /// Sends only the visit byte.
    /// </summary>
    public class GameMsg_C2S_ChangeHomeVisit : Network.GameMsgBase
    {
        public byte m_nVisit;
        public GameMsg_C2S_ChangeHomeVisit()
            : base(Network.GameMsgType.MSG_C2S_ChangeHomeVisit)
        {

        }
        public override bool doEncode(JallaRa.Network.Utility.NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nVisit);
            return true;
        }
    };

    /// <summary>
    /// The response carries only the result code.
    /// </summary>
    public class GameMsg_S2C_ChangeHomeVisitRes : Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public GameMsg_S2C_ChangeHomeVisitRes()
            : base(Network.GameMsgType.MSG_S2C_ChangeHomeVisitRes)
        {

        }
        public override bool doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            return true;
        }
        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ChangeHomeVisitRes();
        }
    }

    /// <summary>
    /// Both fields arrive through the constructor rather than being set afterwards.
    /// </summary>
    public class GameMsg_C2S_ChangeHomeBuildingName : Network.GameMsgBase
    {
        public byte m_nRoomID;
        public string m_strName;
        public GameMsg_C2S_ChangeHomeBuildingName(byte m_nRoomID, string m_strName)
            : base(Network.GameMsgType.MSG_C2S_ChangeHomeBuildingName)
        {
            // The parameters share the fields' names, so the this. prefix is what makes these
            // assignments reach the fields. Without it the parameters would be assigned to
            // themselves and the fields would stay at their defaults.
            this.m_nRoomID = m_nRoomID;
            this.m_strName = m_strName;
        }
        public override bool doEncode(JallaRa.Network.Utility.NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nRoomID);
            DataOut.PutString(m_strName);
            return true;
        }
    };

    public class GameMsg_S2C_ChangeHomeBuildingNameRes : Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public byte m_nRoomID;
        public string m_strName;
        public GameMsg_S2C_ChangeHomeBuildingNameRes()
            : base(Network.GameMsgType.MSG_S2C_ChangeHomeBuildingNameRes)
        {
        }
        /// <summary>
        /// A null buffer returns false without touching any field. Otherwise the code reads the
        /// code, the room byte and a UTF-8 name, and returns true.
        /// </summary>
        public override bool doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            if (null != DataIn)
            {
                m_nMsgCode = DataIn.GetUInt();
                m_nRoomID = DataIn.GetByte();
                m_strName = DataIn.GetUTF8String();
                return true;
            }
            return false;
        }
        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ChangeHomeBuildingNameRes();
        }
    }

    //展示家具
    public class GameMsg_C2S_ChangeHomeSpriteShow : Network.GameMsgBase
    {
        public byte m_nSpritePos;
        public uint m_nSpriteType;
        /// <summary>
        /// The constructor never sets this field and doEncode never writes it, so it does not reach
        /// the buffer.
        /// </summary>
        public byte m_nSpriteShow;

        public GameMsg_C2S_ChangeHomeSpriteShow(byte pos, uint id)
            : base(Network.GameMsgType.MSG_C2S_ChangeHomeSpriteShow)
        {
            m_nSpritePos = pos;
            m_nSpriteType = id;
        }
        /// <summary>
        /// Writes position then type: one byte followed by one uint.
        /// </summary>
        public override bool doEncode(JallaRa.Network.Utility.NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nSpritePos);
            DataOut.PutUInt(m_nSpriteType);
            return true;
        }
    };

    public class GameMsg_S2C_ChangeHomeSpriteShowRes : Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public byte m_nSpritePos;
        public uint m_nSpriteType;
        public GameMsg_S2C_ChangeHomeSpriteShowRes()
            : base(Network.GameMsgType.MSG_S2C_ChangeHomeSpriteShowRes)
        {
        }
        /// <summary>
        /// Reads the code, position and type in that order when DataIn is non-null; with a null
        /// buffer it returns false and leaves the fields unchanged.
        /// </summary>
        public override bool doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            if (null != DataIn)
            {
                m_nMsgCode = DataIn.GetUInt();
                m_nSpritePos = DataIn.GetByte();
                m_nSpriteType = DataIn.GetUInt();
                return true;
            }
            return false;
        }
        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ChangeHomeSpriteShowRes();
        }
    }

    //改变建筑
    public class GameMsg_C2S_ChangeBuildType : Network.GameMsgBase
    {
        public byte m_nRoomID;

        /// <summary>
        /// This list is not initialised here, so it must be assigned before doEncode, or reading
        /// Count throws NullReferenceException.
        /// </summary>
        public System.Collections.Generic.List<DBBuildType> m_ListBuildType;

        public GameMsg_C2S_ChangeBuildType()
            : base(Network.GameMsgType.MSG_C2S_ChangeBuildType)
        {
        }

        public override bool doEncode(JallaRa.Network.Utility.NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nRoomID);
            // The cast keeps only the low 16 bits. With 65537 entries, size becomes 1 and the loop
            // below writes only the first entry, so the count written still matches the entries
            // sent.
            ushort size = (ushort)m_ListBuildType.Count;
            DataOut.PutUShort(size);
            for (int i = 0; i<size;i++)
            {
                m_ListBuildType[i].doEncode(DataOut);
            }

            return true;
        }
    }

    /// <summary>
    /// The response holds the result code and a uint value read right after it.
    /// </summary>
    public class GameMsg_S2C_ChangeBuildTypeRes : Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nMagnificence;
        public GameMsg_S2C_ChangeBuildTypeRes()
            : base(Network.GameMsgType.MSG_S2C_ChangeBuildTypeRes)
        {
        }
        public override bool doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nMagnificence = DataIn.GetUInt();
            return true;
        }
        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ChangeBuildTypeRes();
        }
    }

    //改变家具
    public class GameMsg_C2S_ChangeFurniture : Network.GameMsgBase
    {
        public byte m_nRoomID;
        public System.Collections.Generic.List<DBHomeFurniture> m_listInfo = new System.Collections.Generic.List<DBHomeFurniture>();
        public GameMsg_C2S_ChangeFurniture()
            : base(Network.GameMsgType.MSG_C2S_ChangeFurniture)
        {
        }
        public override bool doEncode(Network.Utility.NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nRoomID);
            // The count is written before the entries, which doEncode appends one after another in
            // list order.
            DataOut.PutUShort((ushort)m_listInfo.Count);
            for (int i = 0; i < m_listInfo.Count; ++i)
            {
                m_listInfo[i].doEncode(DataOut);
            }
            return true;
        }
    }

    public class GameMsg_S2C_ChangeFurnitureRes : Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nMagnificence;
        public GameMsg_S2C_ChangeFurnitureRes()
            : base(Network.GameMsgType.MSG_S2C_ChangeFurnitureRes)
        {
        }
        public override bool doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nMagnificence = DataIn.GetUInt();
            return true;
        }
        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ChangeFurnitureRes();
        }
    }

    //种田

    public class GameMsg_C2S_Plant : Network.GameMsgBase
    {
        public byte m_nFarmlandID;
        public uint m_nSeedType;
        public GameMsg_C2S_Plant()
            : base(Network.GameMsgType.MSG_C2S_Plant)

        {
        }
        public override bool doEncode(Network.Utility.NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nFarmlandID);
            DataOut.PutUInt(m_nSeedType);
            return true;
        }
    }


    /// <summary>
    /// The response decodes a single farmland record after the code and the seeding count.
    /// </summary>
    public class GameMsg_S2C_PlantRes : Network.GameMsgBase
    {
        //code :0播种成功 1无此种子 2种子类型不匹配 3当前状态无法播种 4VIP等级不足 5播种次数已满
        public uint m_nMsgCode;
        //播种次数
        public uint m_nDailySeedingTimes;
        //种下的农田信息
        public DBHomeFarmland m_rInfo = new DBHomeFarmland();
        public GameMsg_S2C_PlantRes()
            : base(Network.GameMsgType.MSG_S2C_PlantRes)
        {
        }
        public override bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nDailySeedingTimes = DataIn.GetUInt();
            // m_rInfo is allocated once and decoded into in place, so a second decode overwrites
            // its fields rather than creating a new record.
            m_rInfo.doDecode(DataIn);
            return true;
        }
        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_PlantRes();
        }
    }

    /// <summary>
    /// The seed count is a byte, so one request can carry at most 255.
    /// </summary>
    public class GameMsg_C2S_OneClick_Plant : Network.GameMsgBase
    {
        public uint m_nSeedType;
        public byte m_nSeedNumber;

        public GameMsg_C2S_OneClick_Plant()
            : base(Network.GameMsgType.MSG_C2S_OneClick_Plant)
        {
        }
        public override bool doEncode(Network.Utility.NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nSeedType);
            DataOut.PutByte(m_nSeedNumber);
            return true;
        }
    }

    public class GameMsg_S2C_OneClick_PlantRes : Network.GameMsgBase
    {
        //code :0播种成功 1无此种子 2种子类型不匹配 3当前状态无法播种 4VIP等级不足 5播种次数已满
        public uint m_nMsgCode;
        //播种次数
        public uint m_nDailySeedingTimes;
        //种下的农田信息
        public System.Collections.Generic.List<DBHomeFarmland> m_listInfo = new System.Collections.Generic.List<DBHomeFarmland>();
        public GameMsg_S2C_OneClick_PlantRes()
            : base(Network.GameMsgType.MSG_S2C_OneClick_PlantRes)
        {
        }
        /// <summary>
        /// After the code and seeding count comes a count-prefixed list of farmland records,
        /// appended to m_listInfo without clearing it first.
        /// </summary>
        public override bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nDailySeedingTimes = DataIn.GetUInt();
            ushort uSize = DataIn.GetUShort();
            for (int i = 0; i < uSize; ++i)
            {
                DBHomeFarmland elem = new DBHomeFarmland();
                elem.doDecode(DataIn);
                m_listInfo.Add(elem);
            }
            return true;
        }
        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_OneClick_PlantRes();
        }
    }

    //施肥

    public class GameMsg_C2S_Fertilize : Network.GameMsgBase
    {
        public byte m_nFarmlandID;
        public uint m_nFertilizerType;
        public GameMsg_C2S_Fertilize()
            : base(Network.GameMsgType.MSG_C2S_Fertilize)
        {
        }
        public override bool doEncode(Network.Utility.NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nFarmlandID);
            DataOut.PutUInt(m_nFertilizerType);
            return true;
        }
    }


    public class GameMsg_S2C_FertilizeRes : Network.GameMsgBase
    {
        //code:0施肥成功 1施肥次数已满 2化肥类型不匹配 3等级不足 4状态不匹配
        public uint m_nMsgCode;
        public byte m_nFarmlandID;
        public uint m_nFertillizerType;
        public uint m_nReduceTime;
        public byte m_nShiFeiTimes;
        public GameMsg_S2C_FertilizeRes()
            : base(Network.GameMsgType.MSG_S2C_FertilizeRes)
        {
        }
        /// <summary>
        /// Reads five fields: code, farmland byte, type, a uint value and a trailing byte counter.
        /// </summary>
        public override bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nFarmlandID = DataIn.GetByte();
            m_nFertillizerType = DataIn.GetUInt();
            m_nReduceTime = DataIn.GetUInt();
            m_nShiFeiTimes = DataIn.GetByte();
            return true;
        }
        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_FertilizeRes();
        }
    }

    /// <summary>
    /// Like the one-click plant request, the quantity is a single byte.
    /// </summary>
    public class GameMsg_C2S_OneClick_Fertilize : Network.GameMsgBase
    {
        public uint m_nFertilizeType;
        public byte m_nFertilizeNumber;
        public GameMsg_C2S_OneClick_Fertilize()
            : base(Network.GameMsgType.MSG_C2S_OneClick_Fertilize)
        {
        }
        public override bool doEncode(Network.Utility.NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nFertilizeType);
            DataOut.PutByte(m_nFertilizeNumber);
            return true;
        }
    }

    public class GameMsg_S2C_OneClick_FertilizeRes : Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_nFertilizeType;
        /// <summary>
        /// Read with GetUInt, a wider type than the byte the matching request writes.
        /// </summary>
        public uint m_nFertilizeNumber;
        public System.Collections.Generic.List<DBHomeFarmland> m_listInfo = new System.Collections.Generic.List<DBHomeFarmland>();
        public GameMsg_S2C_OneClick_FertilizeRes()
            : base(Network.GameMsgType.MSG_S2C_OneClick_FertilizeRes)
        {
        }
        /// <summary>
        /// Reads the code, type and number, then a count-prefixed list of farmland records.
        /// </summary>
        public override bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nFertilizeType = DataIn.GetUInt();
            m_nFertilizeNumber = DataIn.GetUInt();
            ushort uSize = DataIn.GetUShort();
            for (int i = 0; i < uSize; ++i)
            {
                DBHomeFarmland elem = new DBHomeFarmland();
                elem.doDecode(DataIn);
                m_listInfo.Add(elem);
            }
            return true;
        }
        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_OneClick_FertilizeRes();
        }
    }

    //收成
    public class GameMsg_C2S_CollectPlants : Network.GameMsgBase
    {
        public byte m_nFarmlandID;
        public GameMsg_C2S_CollectPlants()
            : base(Network.GameMsgType.MSG_C2S_CollectPlants)
        {
        }
        public override bool doEncode(Network.Utility.NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nFarmlandID);
            return true;
        }
    }

    public class GameMsg_S2C_CollectPlantsRes : Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public byte m_nFarmlandID;
        public System.Collections.Generic.List<RewardItemElem> m_rInfo = new System.Collections.Generic.List<RewardItemElem>();
        public GameMsg_S2C_CollectPlantsRes()
            : base(Network.GameMsgType.MSG_S2C_CollectPlantsRes)
        {
        }
        /// <summary>
        /// Reads the code and farmland byte, then a count-prefixed list of RewardItemElem entries,
        /// each decoded by its own doDecode.
        /// </summary>
        public override bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nFarmlandID = DataIn.GetByte();
            ushort uSize = DataIn.GetUShort();
            for (int i = 0; i < uSize; ++i)
            {
                RewardItemElem elem = new RewardItemElem();
                elem.doDecode(DataIn);
                m_rInfo.Add(elem);
            }
            return true;
        }
        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_CollectPlantsRes();
        }
    }

    /// <summary>
    /// This class is named CollectPlants, but the message type passed to the base constructor is
    /// MSG_C2S_OneClick_Collect.
    /// </summary>
    public class GameMsg_C2S_OneClick_CollectPlants : Network.GameMsgBase
    {
        public GameMsg_C2S_OneClick_CollectPlants()
            : base(Network.GameMsgType.MSG_C2S_OneClick_Collect)
        {
        }
        /// <summary>
        /// Writes nothing, so the request body is empty.
        /// </summary>
        public override bool doEncode(Network.Utility.NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    public class GameMsg_S2C_OneClick_CollectPlantsRes : Network.GameMsgBase
    {
        public uint m_nMsgCode;
        public System.Collections.Generic.List<byte> m_listFieldID = new System.Collections.Generic.List<byte>();
        public System.Collections.Generic.List<RewardItemElem> m_listItems = new System.Collections.Generic.List<RewardItemElem>();
        public GameMsg_S2C_OneClick_CollectPlantsRes()
            : base(Network.GameMsgType.MSG_S2C_OneClick_CollectRes)
        {
        }
        /// <summary>
        /// Two independent count-prefixed lists follow the code: field id bytes, then reward items.
        /// The code does not link any field id to a particular reward entry.
        /// </summary>
        public override bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            ushort uSize = DataIn.GetUShort();
            for (int i = 0; i < uSize; ++i)
            {
                m_listFieldID.Add(DataIn.GetByte());
            }
            // uSize is reused for the second list. Each count is read right before its own
            // entries, so the two lists may differ in length.
            uSize = DataIn.GetUShort();
            for (int i = 0; i < uSize; ++i)
            {
                RewardItemElem elem = new RewardItemElem();
                elem.doDecode(DataIn);
                m_listItems.Add(elem);
            }
            return true;
        }
        public static Network.GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_OneClick_CollectPlantsRes();
        }
    }




}
