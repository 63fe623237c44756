/*
 * Defines the client's friend-system messages. C2S classes write request fields into a
 * NetWriteBuffer in doEncode, and S2C classes read the server's replies and notifications from a
 * NetReadBuffer in doDecode. CFriendBaseInfo is the shared friend record; it is decoded either
 * singly or as a list that starts with a ushort count. CFindPlayerCondition and
 * CFindRecommondCondition carry search criteria. Each message passes its GameMsgType to the
 * GameMsgBase constructor, and each S2C class has a static CreateMsg that returns a new empty
 * instance. Fields are read and written strictly in sequence, so a field added on one side must go
 * in at the same position on the other.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;
using System.Collections.Generic;
using System;
namespace JallaRa
{
    /// <summary>
    /// Friend record nested inside many S2C messages. Its decoder reads a BasePlayerInfo first and
    /// then the line, room, state, online flag, time and comment. How much the nested player record
    /// consumes therefore decides where m_nLine begins.
    /// </summary>
    public class CFriendBaseInfo
    {
        public void doDecode(NetReadBuffer DataIn)
        {
            basePlayerInfo.doDecode(DataIn);
            m_nLine = DataIn.GetInt();
            m_nRoomID = DataIn.GetUInt();
            m_nState = DataIn.GetByte();
            m_bIsOnline = DataIn.GetBool();
            m_nTime = DataIn.GetUInt();
            m_strComment = DataIn.GetUTF8String();
        }
        /// <summary>
        /// Created along with the record, so doDecode can fill it in place without creating or
        /// null-checking it.
        /// </summary>
        public BasePlayerInfo basePlayerInfo = new BasePlayerInfo();
        public int m_nLine;
        public uint m_nRoomID;
        public byte m_nState;
        public bool m_bIsOnline = false;
        public uint m_nTime;
        public string m_strComment;
    }
    

    /// <summary>
    /// Player search criteria. doEncode writes the type byte, role id, name and sex byte in the
    /// same order that doDecode reads them.
    /// </summary>
    public class CFindPlayerCondition
    {
        public void doDecode(NetReadBuffer DataIn)
        {
            m_nType = DataIn.GetByte();
            m_nRoleId = DataIn.GetUInt();
            m_strRoleName = DataIn.GetPerfixString();
            m_nSex = DataIn.GetByte();
        }
        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nType);
            DataOut.PutUInt(m_nRoleId);
            DataOut.PutString(m_strRoleName);
            DataOut.PutByte(m_nSex);
        }
        public byte m_nType;
        public uint m_nRoleId;
        /// <summary>
        /// Starts as an empty string rather than null, so an unset name is still written as a
        /// string.
        /// </summary>
        public string m_strRoleName = "";
        public byte m_nSex;
    }

    /// <summary>
    /// Recommendation filter that is only ever written, never decoded. Fields go out as a sex byte,
    /// minimum and maximum age as ushorts, a constellation byte and the city name.
    /// </summary>
    public class CFindRecommondCondition
    {
        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nSex);
            DataOut.PutUShort(m_nYearMin);
            DataOut.PutUShort(m_nYearMax);
            DataOut.PutByte(m_nConstellation);
            DataOut.PutString(m_strCityName);
        }
        /// <summary>
        /// Starts at 2, which is neither of the two values listed for this field. It is written
        /// as-is unless the caller sets it.
        /// </summary>
        public byte m_nSex = 2;  //0-男，1-女
        public ushort m_nYearMin;   //最小年龄
        public ushort m_nYearMax;   //最大年龄
        public byte m_nConstellation;   //星座
        public string m_strCityName = ""; //城市名，空字符串则不限
    }

    /// <summary>
    /// 好友列表
    /// </summary>
    public class GameMsg_S2C_FriendList : GameMsgBase
    {
        /// <summary>
        /// Filled by doDecode, which appends entries. A new instance from CreateMsg therefore
        /// starts with an empty list.
        /// </summary>
        public List<CFriendBaseInfo> m_ListFriend = new List<CFriendBaseInfo>();

        public GameMsg_S2C_FriendList()
            : base(GameMsgType.MSG_S2C_FriendList)
        {
        }
        /// <summary>
        /// The body is a ushort count followed by that many CFriendBaseInfo records. A count of 0
        /// leaves the list empty and still returns true. A null buffer returns false and reads
        /// nothing.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                ushort nLen = DataIn.GetUShort();
                // Reassigned to a new object on each pass, so every list entry is a separate
                // record rather than one shared instance.
                CFriendBaseInfo pAttr = null;
                for (int i = 0; i < nLen; ++i)
                {
                    pAttr = new CFriendBaseInfo();
                    pAttr.doDecode(DataIn);
                    m_ListFriend.Add(pAttr);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns a fresh instance typed as GameMsgBase, so each decoded message gets its own
        /// list.
        /// </summary>
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_FriendList();
        }
    }

    /// <summary>
    /// 好友申请列表
    /// </summary>
    public class GameMsg_S2C_FriendApplicationList : GameMsgBase
    {
        public List<CFriendBaseInfo> m_ListFriend = new List<CFriendBaseInfo>();

        public GameMsg_S2C_FriendApplicationList()
            : base(GameMsgType.MSG_S2C_FriendApplicationList)
        {
        }
        /// <summary>
        /// Same layout as GameMsg_S2C_FriendList: a ushort count, then that many friend records
        /// appended to m_ListFriend.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                ushort nLen = DataIn.GetUShort();
                CFriendBaseInfo pAttr = null;
                for (int i = 0; i < nLen; ++i)
                {
                    pAttr = new CFriendBaseInfo();
                    pAttr.doDecode(DataIn);
                    m_ListFriend.Add(pAttr);
                }
                return true;
            }
            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_FriendApplicationList();
        }
    }

    /// <summary>
    /// 服务器转发收到好友申请的信息
    /// </summary>
    public class GameMsg_S2C_FriendApplicationForward : GameMsgBase
    {
        /// <summary>
        /// Created with the message, so doDecode fills it in place. With a null buffer it keeps its
        /// default values.
        /// </summary>
        public CFriendBaseInfo m_friendInfo = new CFriendBaseInfo();

        public GameMsg_S2C_FriendApplicationForward()
            : base(GameMsgType.MSG_S2C_FriendApplicationForward)
        {
        }
        /// <summary>
        /// Reads exactly one friend record, with no count before it.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                m_friendInfo.doDecode(DataIn);
                return true;
            }
            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_FriendApplicationForward();
        }
    }

    /// <summary>
    /// 发送交友申请
    /// </summary>
    public class GameMsg_C2S_FriendApplication : GameMsgBase
    {
        public uint m_RoleID;

        public GameMsg_C2S_FriendApplication()
            : base(GameMsgType.MSG_C2S_FriendApplication)
        {
        }
        /// <summary>
        /// Writes only the target's role id and always returns true.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_RoleID);

            return true;
        }
    }

    public class GameMsg_S2C_FriendApplicationRes : GameMsgBase
    {
        public uint m_nRoleID;
        public ushort m_nResult;
        public string m_strResult;

        public GameMsg_S2C_FriendApplicationRes() 
            : base(GameMsgType.MSG_S2C_FriendApplication)
        {
        }
        /// <summary>
        /// Reads the role id, then a ushort result, then the result text through GetPerfixString,
        /// in that order.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                m_nRoleID = DataIn.GetUInt();
                m_nResult = DataIn.GetUShort();
                m_strResult = DataIn.GetPerfixString();
                return true;
            }
            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_FriendApplicationRes();
        }
    }
    
    /// <summary>
    /// 批量发送交友申请
    /// </summary>
    public class GameMsg_C2S_BatchFriendApplication : GameMsgBase
    {
        public List<uint> m_listRoleID = new List<uint>();

        public GameMsg_C2S_BatchFriendApplication()
            : base(GameMsgType.MSG_C2S_BatchFriendApplication)
        {
        }
        /// <summary>
        /// Writes a ushort count, then each id as a uint. For ids [5, 9] the body is count 2, then
        /// 5, then 9. An empty list writes only a count of 0.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort((ushort)m_listRoleID.Count);
            for (int i = 0,count = m_listRoleID.Count; i < count; ++i)
            {
                DataOut.PutUInt(m_listRoleID[i]);
            }
            return true;
        }
    }

    public class GameMsg_S2C_BatchFriendApplication : GameMsgBase
    {
        public GameMsg_S2C_BatchFriendApplication()
            : base(GameMsgType.MSG_S2C_BatchFriendApplication)
        {
        }
        /// <summary>
        /// The body has no fields. A non-null buffer returns true without reading anything.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                return true;
            }
            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_BatchFriendApplication();
        }
    }

    //接受好友申请
    public class GameMsg_C2S_AcceptApplication : GameMsgBase
    {
        public uint m_RoleID;

        public GameMsg_C2S_AcceptApplication()
            : base(GameMsgType.MSG_C2S_AcceptApplication)
        {
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_RoleID);

            return true;
        }
    }

    public class GameMsg_S2C_AcceptApplicationSuc : GameMsgBase
    {
        public CFriendBaseInfo m_FriendInfo = new CFriendBaseInfo();

        public GameMsg_S2C_AcceptApplicationSuc()
            : base(GameMsgType.MSG_S2C_AcceptApplicationSuc)
        {
        }
        /// <summary>
        /// Reads one friend record into the pre-created m_FriendInfo.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                m_FriendInfo.doDecode(DataIn);

                return true;
            }
            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_AcceptApplicationSuc();
        }
    }

    public class GameMsg_S2C_AcceptApplicationFail : GameMsgBase
    {
        public string m_StrRes;

        public GameMsg_S2C_AcceptApplicationFail()
            : base(GameMsgType.MSG_S2C_AcceptApplicationFail)
        {
        }
        /// <summary>
        /// The body is a single string read with GetPerfixString. m_StrRes stays null if the buffer
        /// is null.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                m_StrRes = DataIn.GetPerfixString();
                return true;
            }
            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_AcceptApplicationFail();
        }
    }

    public class GameMsg_S2C_NotifyHasBeenAccepted : GameMsgBase//通知被同意了
    {
        public CFriendBaseInfo m_FriendInfo = new CFriendBaseInfo();

        public GameMsg_S2C_NotifyHasBeenAccepted()
            : base(GameMsgType.MSG_S2C_NotityHasBeenAccepted)
        {
        }
        /// <summary>
        /// Reads a single friend record with no count before it, the same as the
        /// application-forward message.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                m_FriendInfo.doDecode(DataIn);

                return true;
            }
            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_NotifyHasBeenAccepted();
        }
    }

    //拒绝好友申请
    public class GameMsg_C2S_RefuseApplication : GameMsgBase
    {
        public uint m_RoleID;

        public GameMsg_C2S_RefuseApplication()
            : base(GameMsgType.MSG_C2S_RefuseApplication)
        {
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_RoleID);

            return true;
        }
    }

    public class GameMsg_S2C_RefuseApplicaion : GameMsgBase
    {
        public uint m_nRoleID;
        public ushort m_nResult;
        public string m_strResult;

        public GameMsg_S2C_RefuseApplicaion()
            : base(GameMsgType.MSG_S2C_RefuseApplication)
        {
        }
        /// <summary>
        /// Same field order as GameMsg_S2C_FriendApplicationRes: role id, ushort result, then
        /// result text.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                m_nRoleID = DataIn.GetUInt();
                m_nResult = DataIn.GetUShort();
                m_strResult = DataIn.GetPerfixString();
                return true;
            }
            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RefuseApplicaion();
        }
    }

    public class GameMSG_S2C_BeRefuseApplication : GameMsgBase
    {
        public uint m_nRefuseRoleID;
        public string m_strRefuseRoleName;
        public GameMSG_S2C_BeRefuseApplication() : base(GameMsgType.MSG_S2C_BeRefuseApplication) { }
        /// <summary>
        /// Reads the refusing role's id first and its name second.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                m_nRefuseRoleID = DataIn.GetUInt();
                m_strRefuseRoleName = DataIn.GetPerfixString();
                return true;
            }
            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMSG_S2C_BeRefuseApplication();
        }
    }

    /// <summary>
    /// 删除好友
    /// </summary>
    public class GameMsg_C2S_RemoveFriend : GameMsgBase
    {
        /// <summary>
        /// Holds the caller's list reference rather than a copy. Changes made to that list before
        /// encoding therefore appear in the sent message.
        /// </summary>
        private List<uint> m_listRoleID;

        /// <summary>
        /// listRoleID must not be null, because doEncode reads its Count.
        /// </summary>
        public GameMsg_C2S_RemoveFriend(List<uint> listRoleID) : base(GameMsgType.MSG_C2S_RemoveFriend)
        {
            m_listRoleID = listRoleID;
        }
        /// <summary>
        /// Writes a ushort count followed by each role id as a uint. For example, three ids give a
        /// count of 3 and then three uints.
        /// </summary>
        public override bool  doEncode(JallaRa.Network.Utility.NetWriteBuffer DataOut)
        {
 	         DataOut.PutUShort((ushort)m_listRoleID.Count);
            for (int i = 0; i < m_listRoleID.Count; i++)
            {
                DataOut.PutUInt(m_listRoleID[i]);
            }
            return true;
        }
    }

    public class GameMsg_S2C_RemoveFriend : GameMsgBase
    {
        public List<uint> m_listTargetID;

        public GameMsg_S2C_RemoveFriend()
            : base(GameMsgType.MSG_S2C_RemoveFriend)
        {
        }

        /// <summary>
        /// Replaces m_listTargetID with a new list on every call, then reads a ushort count and
        /// that many uint ids. The field stays null until this method runs, and the method always
        /// returns true.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_listTargetID = new List<uint>();
            ushort length = DataIn.GetUShort();
            for (int i = 0; i < length;i++ )
            {
                uint target = DataIn.GetUInt();
                m_listTargetID.Add(target);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RemoveFriend();
        }
    }

    /// <summary>
    /// 被移除好友通知
    /// </summary>
    public class GameMsg_S2C_HasBeenRemovedFriend : GameMsgBase
    {
        public uint m_nRoleID;

        public GameMsg_S2C_HasBeenRemovedFriend() 
            : base(GameMsgType.MSG_S2C_HasBeenRemovedFriend)
        {
        }
        /// <summary>
        /// Reads a single uint role id.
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

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_HasBeenRemovedFriend();
        }
    }

    /// <summary>
    /// 查找交友:根据玩家ID找交友
    /// </summary>
    public class GameMsg_C2S_FindPlayer : GameMsgBase
    {
        public CFindPlayerCondition m_FindPlayerCondition = new CFindPlayerCondition();

        public GameMsg_C2S_FindPlayer()
            : base(GameMsgType.MSG_C2S_FindPlayer)
        {
        }

        /// <summary>
        /// Hands the whole body to CFindPlayerCondition, so the layout is type byte, role id, name
        /// and sex byte.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            m_FindPlayerCondition.doEncode(DataOut);

            return true;
        }
    }
    /// <summary>
    /// 查找交友返回
    /// </summary>
    public class GameMsg_S2C_FindPlayerRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public List<BasePlayerInfo> m_listFindPlayer = new List<BasePlayerInfo>();
        public GameMsg_S2C_FindPlayerRes()
            : base(GameMsgType.MSG_S2C_FindPlayerRes)
        {
        }

        /// <summary>
        /// Reads a uint code, then a ushort count of BasePlayerInfo records. The count is read
        /// whatever the code is, so every reply body must include a count, even one of 0.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                m_nMsgCode = DataIn.GetUInt();
                ushort count = DataIn.GetUShort();
                for (int i = 0; i < count; i++ )
                {
                    BasePlayerInfo user = new BasePlayerInfo();
                    user.doDecode(DataIn);
                    m_listFindPlayer.Add(user);
                }


                return true;
            }
            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_FindPlayerRes();
        }
    }

    /// <summary>
    /// 查找最近交友者
    /// </summary>
    public class GameMsg_C2S_GetRecentlyDanceMate : GameMsgBase
    {
        public GameMsg_C2S_GetRecentlyDanceMate() : base(GameMsgType.MSG_C2S_GetRecentlyDanceMate)
        {
        }
        /// <summary>
        /// The request has no body: nothing is written and the call always returns true.
        /// </summary>
        public override bool doEncode(JallaRa.Network.Utility.NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    public class GameMsg_S2C_GetRecentlyDanceMateSuc : GameMsgBase
    {
        public List<CFriendBaseInfo> m_ListFriend = new List<CFriendBaseInfo>();

        public GameMsg_S2C_GetRecentlyDanceMateSuc()
            : base(GameMsgType.MSG_S2C_GetRecentlyDanceMateSuc)
        {
        }
        /// <summary>
        /// Same count-first friend-list layout as GameMsg_S2C_FriendList; records are appended to
        /// m_ListFriend.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                ushort nLen = DataIn.GetUShort();
                CFriendBaseInfo pAttr = null;
                for (int i = 0; i < nLen; ++i)
                {
                    pAttr = new CFriendBaseInfo();
                    pAttr.doDecode(DataIn);
                    m_ListFriend.Add(pAttr);
                }
                return true;
            }
            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetRecentlyDanceMateSuc();
        }
    }

    public class GameMsg_S2C_GetRecentlyDanceMateFail : GameMsgBase
    {
        /// <summary>
        /// Empty string until decoded, so reading it before doDecode gives an empty string rather
        /// than null.
        /// </summary>
        public string m_strError = "";

        public GameMsg_S2C_GetRecentlyDanceMateFail()
            : base(GameMsgType.MSG_S2C_GetRecentlyDanceMateFail)
        {
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                m_strError = DataIn.GetPerfixString();
                return true;
            }
            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetRecentlyDanceMateFail();
        }
    }

    /// <summary>
    /// 更新交友信息
    /// </summary>
    public class GameMsg_S2C_UpdateFriendInfo : GameMsgBase
    {
        /// <summary>
        /// Null until doDecode runs. Each decode with a non-null buffer replaces it with a new
        /// record.
        /// </summary>
        public CFriendBaseInfo friendInfo;

        public GameMsg_S2C_UpdateFriendInfo() : base(GameMsgType.MSG_S2C_UpdateFriendInfo) { }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                friendInfo = new CFriendBaseInfo();
                friendInfo.doDecode(DataIn);
                return true;
            }
            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_UpdateFriendInfo();
        }
    }

    /// <summary>
    /// 获取推荐好友
    /// </summary>
    public class GameMsg_C2S_GetRecommendFriends : GameMsgBase
    {
        public CFindRecommondCondition condition = new CFindRecommondCondition();
        public GameMsg_C2S_GetRecommendFriends()
            : base(GameMsgType.MSG_C2S_GetRecommendFriends)
        {
        }
        /// <summary>
        /// The body is the recommendation condition alone, in that class's field order.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            condition.doEncode(DataOut);
            return true;
        }
    }

    public class GameMsg_S2C_GetRecommendFriendsResult : GameMsgBase
    {
        public uint m_nResult;  //1-成功
        public List<BasePlayerInfo> m_listFindPlayerInfo = new List<BasePlayerInfo>();
        public GameMsg_S2C_GetRecommendFriendsResult()
            : base(GameMsgType.MSG_S2C_GetRecommendFriendsResult)
        {
        }
        /// <summary>
        /// Reads the uint result, then a ushort count and that many BasePlayerInfo records. The
        /// records are decoded whatever value m_nResult holds.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                m_nResult = DataIn.GetUInt();
                ushort nCount = DataIn.GetUShort();
                for (int i = 0; i < nCount; ++i)
                {
                    BasePlayerInfo pAttr = new BasePlayerInfo();
                    pAttr.doDecode(DataIn);
                    m_listFindPlayerInfo.Add(pAttr);
                }
                return true;
            }
            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetRecommendFriendsResult();
        }
    }

    //喜欢或者放弃
    public class GameMsg_C2S_MakeLikeOrDislike : GameMsgBase
    {
        public byte m_nTypeIndex;   //0:表示放弃，1:表示喜欢
        public uint m_nRoleId;  //对方的ID
        public GameMsg_C2S_MakeLikeOrDislike()
            : base(GameMsgType.MSG_C2S_MakeLikeOrDislike)
        {
        }
        /// <summary>
        /// Writes the choice byte before the target id. The receiver reads the same order, so
        /// swapping the two writes would shift both fields.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nTypeIndex);
            DataOut.PutUInt(m_nRoleId);
            return true;
        }
    }

    public class GameMsg_S2C_MakeLikeOrDislike : GameMsgBase
    {
        public byte m_nTypeIndex;   //0:表示放弃，1:表示喜欢
        public uint m_nCode;//返回的结果
        public GameMsg_S2C_MakeLikeOrDislike()
            : base(GameMsgType.MSG_S2C_MakeLikeOrDislike)
        {
        }
        /// <summary>
        /// Reads the choice byte back, then a uint result code.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                m_nTypeIndex = DataIn.GetByte();
                m_nCode = DataIn.GetUInt();
                return true;
            }
            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_MakeLikeOrDislike();
        }
    }

    public class GameMsg_S2C_NotityHasMakePair:GameMsgBase
    {
        public CFriendBaseInfo m_FriendInfo;
        public GameMsg_S2C_NotityHasMakePair()
            : base(GameMsgType.MSG_S2C_NotityHasMakePair)
        {
        }
        /// <summary>
        /// m_FriendInfo stays null until a decode with a non-null buffer creates and fills it.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                m_FriendInfo = new CFriendBaseInfo();
                m_FriendInfo.doDecode(DataIn);

                return true;
            }
            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_NotityHasMakePair();
        }
    }

    public class GameMSG_C2S_BatchReplyApplication : GameMsgBase
    {
        public bool isAccept;//true表示同意，false表示拒绝

        public GameMSG_C2S_BatchReplyApplication()
            : base(GameMsgType.MSG_C2S_BatchReplyApplication)
        {
        }

        /// <summary>
        /// The body is one bool and carries no role ids.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutBool(this.isAccept);
            return true;
        }
    }

    public class GameMSG_S2C_BatchReplyApplicationRes : GameMsgBase
    {
        public uint code;
        public bool isAccept;//true表示同意，false表示拒绝

        public List<CFriendBaseInfo> friendInfoList = new List<CFriendBaseInfo>();

        public GameMSG_S2C_BatchReplyApplicationRes()
            : base(GameMsgType.MSG_S2C_BatchReplyApplicationRes)
        {
        }

        /// <summary>
        /// Reads a uint code, the accept flag and a ushort count, then that many friend records,
        /// which are appended to friendInfoList.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                code = DataIn.GetUInt();
                isAccept = DataIn.GetBool();

                ushort nLen = DataIn.GetUShort();

                for (int i = 0; i < nLen; ++i)
                {
                    CFriendBaseInfo pAttr = new CFriendBaseInfo();
                    pAttr.doDecode(DataIn);
                    friendInfoList.Add(pAttr);
                }

                return true;
            }
            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMSG_S2C_BatchReplyApplicationRes();
        }
    }

    /// <summary>
    /// 同步黑名单列表
    /// </summary>
    public class GameMsg_S2C_SyncBlacklist : GameMsgBase
    {
        public List<BasePlayerInfo> m_listBlacklist = new List<BasePlayerInfo>();

        public GameMsg_S2C_SyncBlacklist()
            : base(GameMsgType.MSG_S2C_SyncBlacklist)
        {
        }
        /// <summary>
        /// Count-first list of BasePlayerInfo records. A count of 0 leaves m_listBlacklist empty
        /// and still returns true.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                ushort nLen = DataIn.GetUShort();
                for (int i = 0; i < nLen; ++i)
                {
                    var player = new BasePlayerInfo();
                    player.doDecode(DataIn);
                    m_listBlacklist.Add(player);
                }
                return true;
            }
            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SyncBlacklist();
        }
    }

    /// <summary>
    /// 添加黑名单
    /// </summary>
    public class GameMsg_C2S_AddBlacklist : GameMsgBase
    {
        public uint m_nRoleID;

        public GameMsg_C2S_AddBlacklist()
            : base(GameMsgType.MSG_C2S_AddBlacklist)
        {
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRoleID);
            return true;
        }
    }
    public class GameMsg_S2C_AddBlacklistRes : GameMsgBase
    {
        public uint m_nMsgCode;
        /// <summary>
        /// Pre-created so doDecode can fill it in place. When the code is not 0, it keeps its
        /// default contents.
        /// </summary>
        public BasePlayerInfo blackInfo=new BasePlayerInfo();
        public GameMsg_S2C_AddBlacklistRes()
            : base(GameMsgType.MSG_S2C_AddBlacklistRes)
        {
        }
        /// <summary>
        /// A player record follows only when m_nMsgCode is 0. Code 0 reads a BasePlayerInfo after
        /// the code, while any other code stops reading right after the code.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn != null)
            {
                m_nMsgCode = DataIn.GetUInt();
                if (m_nMsgCode == 0)
                {
                    this.blackInfo.doDecode(DataIn);
                }
                return true;
            }
            return false;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_AddBlacklistRes();
        }
    }


    /// <summary>
    /// 移除黑名单
    /// </summary>
    public class GameMsg_C2S_RemoveBlacklist : GameMsgBase
    {
        public uint m_nRoleID;

        public GameMsg_C2S_RemoveBlacklist()
            : base(GameMsgType.MSG_C2S_RemoveBlacklist)
        {
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
             DataOut.PutUInt(m_nRoleID);
            return true;
        }
    }
    public class GameMsg_S2C_RemoveBlacklistRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public GameMsg_S2C_RemoveBlacklistRes()
            : base(GameMsgType.MSG_S2C_RemoveBlacklistRes)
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

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RemoveBlacklistRes();
        }
    }

    //修改备注
    public class MSG_C2S_ChangeComment : GameMsgBase
    {
        public uint m_nFiendRoleID;
        public string m_strComment;

        public MSG_C2S_ChangeComment() : base(GameMsgType.MSG_C2S_ChangeComment) { }
        /// <summary>
        /// Writes the friend's role id, then the comment via PutString. m_strComment has no default
        /// value, so it holds null unless it is set before encoding.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nFiendRoleID);
            DataOut.PutString(m_strComment);

            return true;
        }
    }

    public class MSG_S2C_ChangeCommentRes : GameMsgBase
    {
        public uint m_nMsgCode;

        public MSG_S2C_ChangeCommentRes()
            : base(GameMsgType.MSG_S2C_ChangeCommentRes)
        {

        }

        /// <summary>
        /// Reads only a uint result code.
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

        public static GameMsgBase CreateMsg()
        {
            return new MSG_S2C_ChangeCommentRes();
        }
    }

    public class GameMsg_S2C_NotifyAddBlacklist : GameMsgBase
    {
        public uint m_nRoleID;
        public GameMsg_S2C_NotifyAddBlacklist() : base(GameMsgType.MSG_S2C_NotifyAddBlacklist){ }
        /// <summary>
        /// Reads a single uint role id.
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

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_NotifyAddBlacklist();
        }
    }
}
