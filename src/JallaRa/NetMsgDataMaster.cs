/*
 * Defines the client-side network messages for the master-and-apprentice feature, one class per
 * message type, each bound to its GameMsgType through the base constructor. Client-to-server
 * classes override doEncode and write their public fields into a NetWriteBuffer in a fixed order.
 * Server-to-client classes override doDecode to read such a layout back from a NetReadBuffer, and
 * offer a static CreateMsg that returns an empty instance. Lists and maps travel as a ushort count
 * followed by that many elements, and nested structures decode themselves from the same buffer, so
 * every read advances one shared position and the order of calls is the wire contract. Callers set
 * the fields before encoding, and read them only after doDecode has returned true.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    //师徒解散返回协议 (服务器->客户端)
    public class GameMsg_S2C_Master_ExitRes : GameMsgBase
    {
        /// <summary>
        /// Set only by doDecode; until then it keeps the uint default of 0.
        /// </summary>
        public uint m_nMsgCode;       //见消息代码

        /// <summary>
        /// Passing the type to the base constructor ties this class to its message id; the body
        /// stays empty because the payload arrives only through doDecode.
        /// </summary>
        public GameMsg_S2C_Master_ExitRes()
            : base(GameMsgType.MSG_S2C_Master_ExitRes)
        {
        }

        /// <summary>
        /// The whole payload is one uint. False comes back only for a null buffer; whatever GetUInt
        /// does on a short buffer is left to it.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            //NULL检查
            if (DataIn == null) return false;

            m_nMsgCode = DataIn.GetUInt();	//见消息代码

            return true;
        }

        /// <summary>
        /// Static factory returning a fresh, unfilled instance typed as GameMsgBase; its fields
        /// hold defaults until doDecode runs on it.
        /// </summary>
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Master_ExitRes();
        }
    }
    //客户端开除一个成员 (客户端->服务器)
    public class GameMsg_C2S_Master_Fire : GameMsgBase
    {
        public uint m_nRoleID;		//角色id

        public GameMsg_C2S_Master_Fire()
            : base(GameMsgType.MSG_C2S_Master_Fire)
        {
        }

        /// <summary>
        /// DataOut is not null-checked here, unlike the decode side, so the caller must supply a
        /// buffer before the single PutUInt.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRoleID);	//角色id

            return true;
        }
    }
    //发送开除师徒功能返回 (服务器->客户端)
    public class GameMsg_S2C_Master_FireRes : GameMsgBase
    {
        public uint m_nMsgCode;       //开除的人msgcode 见消息代码

        public GameMsg_S2C_Master_FireRes()
            : base(GameMsgType.MSG_S2C_Master_FireRes)
        {
        }

        /// <summary>
        /// Same shape as the exit reply: one uint code and no other fields, read after the null
        /// check.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            //NULL检查
            if (DataIn == null) return false;

            m_nMsgCode = DataIn.GetUInt();	//开除的人msgcode 见消息代码

            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Master_FireRes();
        }
    }
    //搜索师父或者徒弟 (客户端->服务器)
    public class GameMsg_C2S_Master_Search : GameMsgBase
    {
        /// <summary>
        /// Written as a full uint, though only the values 1 and 2 are described.
        /// </summary>
        public uint m_nType;		//1：搜索师父，2：搜索徒弟
        public uint m_nID;			//id，如果有id搜索id的优先级高于名称的搜索
        public string m_strName;	//要搜索的名字

        public GameMsg_C2S_Master_Search()
            : base(GameMsgType.MSG_C2S_Master_Search)
        {
        }

        /// <summary>
        /// The server parses type, id, name in this order, so these three calls must not be
        /// reordered. The name is written every time, so set m_strName even when searching by id.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nType);		//1：搜索师父，2：搜索徒弟
            DataOut.PutUInt(m_nID);			//id，如果有id搜索id的优先级高于名称的搜索
            DataOut.PutString(m_strName);	//要搜索的名字

            return true;
        }
    }
    //搜索师父或者徒弟返回 (服务器->客户端)
    public class GameMsg_S2C_Master_SearchRes : GameMsgBase
    {
        public uint m_nMsgCode;       //见消息代码
        public MasterListInfo m_Master;  //搜索到的信息

        public GameMsg_S2C_Master_SearchRes()
            : base(GameMsgType.MSG_S2C_Master_SearchRes)
        {
        }

        /// <summary>
        /// Reads the code and then always decodes a MasterListInfo from the bytes after it,
        /// whatever the code says. The nested doDecode result is discarded, so this returns true
        /// for any non-null buffer.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            //NULL检查
            if (DataIn == null) return false;

            m_nMsgCode = DataIn.GetUInt();	//见消息代码
            // A new object on each decode, so a reused message never keeps the previous search
            // result.
            m_Master = new MasterListInfo();
            m_Master.doDecode(DataIn);	//搜索到的信息

            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Master_SearchRes();
        }
    }
    //发送拜师消息(徒弟) (客户端->服务器)
    public class GameMsg_C2S_Master_Apply : GameMsgBase
    {
        /// <summary>
        /// Must be non-null before doEncode, because its Count is read without a check.
        /// </summary>
        public List<uint> m_setApplyTag;	//标签，包括默认标签
        public uint m_nPresentID;		    //如果要送的有礼物，这个ID就不是0，如果没有，ID为0
        public uint m_nCount;			    //礼物数量
        public uint m_nMasterID;		    //要拜师的ID
        /// <summary>
        /// One byte on the wire; any bit layout has to be packed by whoever sets the field, since
        /// doEncode writes the byte as given.
        /// </summary>
        public byte m_nTimeTag;			    //在线时间标签 0：无 0XF0：中文（可以7TTTTZZZZ T表示确切的数字， Z：表示占位符，值必须为0）( bit7 表示是否有中文) 中英文两种定义标签类型必须互斥
        public string m_strContent;		    //申请消息

        public GameMsg_C2S_Master_Apply()
            : base(GameMsgType.MSG_C2S_Master_Apply)
        {
        }

        /// <summary>
        /// Layout: ushort tag count, that many uints, then present id, count, master id, the time
        /// tag byte and finally the text.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The count is narrowed to ushort and the loop runs on the narrowed value, so the
            // prefix and the number of tags written always agree. For example, 70000 tags cast to
            // 4464 and only the first 4464 are sent, so keep the list at or below 65535.
            ushort nTagCount = (ushort)m_setApplyTag.Count;
            DataOut.PutUShort(nTagCount);		//标签，包括默认标签
            for (int i = 0; i < nTagCount; i++)
            {
                DataOut.PutUInt(m_setApplyTag[i]);
            }
            DataOut.PutUInt(m_nPresentID);		//如果要送的有礼物，这个ID就不是0，如果没有，ID为0
            DataOut.PutUInt(m_nCount);			//礼物数量
            DataOut.PutUInt(m_nMasterID);		//要拜师的ID
            DataOut.PutByte(m_nTimeTag);		//在线时间标签 0：无 0XF0：中文（可以7TTTTZZZZ T表示确切的数字， Z：表示占位符，值必须为0）( bit7 表示是否有中文) 中英文两种定义标签类型必须互斥
            DataOut.PutString(m_strContent);	//申请消息

            return true;
        }
    }
    //发送拜师消息(徒弟) (服务器->客户端)
    public class GameMsg_S2C_Master_ApplyRes : GameMsgBase
    {
        public uint m_nMsgCode;       //见消息代码
        public uint m_nType;		  //0：无， 1：第一次拜师， 2：重复申请
        public uint m_nCount;		  //当前申请列表中的人数
        public uint m_nMasterID;	  //要拜师的师父ID
        public uint m_nMasterRoleID;  //要拜师师父的角色ID
        public GameMsg_S2C_Master_ApplyRes()
            : base(GameMsgType.MSG_S2C_Master_ApplyRes)
        {
        }

        /// <summary>
        /// Five uints in fixed order. Every field is read whatever m_nMsgCode holds, so the type,
        /// count and ids carry data only when the code reports success.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            //NULL检查
            if (DataIn == null) return false;

            m_nMsgCode = DataIn.GetUInt();	//见消息代码
            m_nType = DataIn.GetUInt();		//0：无， 1：第一次拜师， 2：重复申请
            m_nCount = DataIn.GetUInt();		//当前申请列表中的人数
            m_nMasterID = DataIn.GetUInt();	//要拜师的师父ID
            m_nMasterRoleID = DataIn.GetUInt();	//要拜师师父的角色ID
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Master_ApplyRes();
        }
    }
    //请求回复申请消息 (客户端->服务器)
    public class GameMsg_C2S_Master_ReplyApply : GameMsgBase
    {
        /// <summary>
        /// Encoded through PutBool, and it leads the payload.
        /// </summary>
        public bool m_bAgree;		//是否同意
        public uint m_nRoleID;		//徒弟角色ID

        public GameMsg_C2S_Master_ReplyApply()
            : base(GameMsgType.MSG_C2S_Master_ReplyApply)
        {
        }
        /// <summary>
        /// The flag goes out before the role id, and the receiver must read them in that order.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutBool(m_bAgree);		//是否同意
            DataOut.PutUInt(m_nRoleID);		//徒弟角色ID

            return true;
        }
    }
    //回复申请消息返回 (服务器->客户端)
    public class GameMsg_S2C_Master_ReplyApplyRes : GameMsgBase
    {
        public uint m_nMsgCode;       //见消息代码
        public uint m_nRemoveRole;    //移除的人的role

        public GameMsg_S2C_Master_ReplyApplyRes()
            : base(GameMsgType.MSG_S2C_Master_ReplyApplyRes)
        {
        }

        /// <summary>
        /// Code first, then the removed role; both are always present, even for a failure code.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            //NULL检查
            if (DataIn == null) return false;

            m_nMsgCode = DataIn.GetUInt();	    //见消息代码
            m_nRemoveRole = DataIn.GetUInt();	//移除的人的role
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Master_ReplyApplyRes();
        }
    }
    //通知师父有新的申请消息 (服务器->客户端)
    public class GameMsg_S2C_Master_NotifyApply : GameMsgBase
    {
        /// <summary>
        /// Replaced by a new MasterApply on every decode.
        /// </summary>
        public MasterApply m_applyInfo;		//申请信息

        public GameMsg_S2C_Master_NotifyApply()
            : base(GameMsgType.MSG_S2C_Master_NotifyApply)
        {
        }

        /// <summary>
        /// The entire body is one MasterApply, and its own doDecode decides how much of the buffer
        /// it consumes.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            //NULL检查
            if (DataIn == null) return false;

            m_applyInfo = new MasterApply();
            m_applyInfo.doDecode(DataIn);	//申请信息

            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Master_NotifyApply();
        }
    }
    //通知一个申请无效了,收到该协议后,应该把该师父的申请面板关掉 (服务器->客户端)
    public class GameMsg_S2C_Master_NotifyApplyInvalid : GameMsgBase
    {
        /// <summary>
        /// The only field of this notification, read as a single uint.
        /// </summary>
        public uint m_nMasterID;	//师父的ID

        public GameMsg_S2C_Master_NotifyApplyInvalid()
            : base(GameMsgType.MSG_S2C_Master_NotifyApplyInvalid)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            //NULL检查
            if (DataIn == null) return false;

            m_nMasterID = DataIn.GetUInt();	//师父的ID

            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Master_NotifyApplyInvalid();
        }
    }
    //通知有成员加入了(只传递一个，其他的请客户端主动拉去) (服务器->客户端)
    public class GameMsg_S2C_Master_NotifyMemberIn : GameMsgBase
    {
        public uint m_nBuild;        //标示那个建筑
        public MasterPlayer m_member;  //有成员加入了

        public GameMsg_S2C_Master_NotifyMemberIn()
            : base(GameMsgType.MSG_S2C_Master_NotifyMemberIn)
        {
        }

        /// <summary>
        /// The building id comes first and the MasterPlayer follows it; swapping the two reads
        /// would misinterpret both.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            //NULL检查
            if (DataIn == null) return false;

            m_nBuild = DataIn.GetUInt();	//标示那个建筑

            m_member = new MasterPlayer();
            m_member.doDecode(DataIn);	//有成员加入了

            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Master_NotifyMemberIn();
        }
    }
    //通知改名 (服务器->客户端)
    public class GameMsg_S2C_Master_NotifyChangeName : GameMsgBase
    {
        public byte m_nType;		//1：改师父的，2:改徒弟的
        public string m_strNewName;	//新名称

        public GameMsg_S2C_Master_NotifyChangeName()
            : base(GameMsgType.MSG_S2C_Master_NotifyChangeName)
        {
        }

        /// <summary>
        /// The type is read as one byte, not as a uint like most fields in this file. The name
        /// follows through GetPerfixString, which is also how the other incoming strings here are
        /// read.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            //NULL检查
            if (DataIn == null) return false;

            m_nType = DataIn.GetByte();			//1：改师父的，2:改徒弟的
            m_strNewName = DataIn.GetPerfixString();	//新名称

            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Master_NotifyChangeName();
        }
    }
    //获取徒弟的详细信息 (客户端->服务器)
    public class GameMsg_C2S_Master_GetPromotePlayerInfo : GameMsgBase
    {
        /// <summary>
        /// Written as the sole uint of the request.
        /// </summary>
        public uint m_nMasterID;	//师父的ID号

        public GameMsg_C2S_Master_GetPromotePlayerInfo()
            : base(GameMsgType.MSG_C2S_Master_GetPromotePlayerInfo)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nMasterID);	//师父的ID号

            return true;
        }
    }
    //获取徒弟的详细信息返回 (服务器->客户端)
    public class GameMsg_S2C_Master_GetPromotePlayerInfoRes : GameMsgBase
    {
        public uint m_nMsgCode;       //见消息代码
        public MasterPromote m_promote;			//指定的师父信息
        public uint m_nMasterRoleID;				//师父角色ID
        public Dictionary<uint, MasterBase> m_mapMasterBaseInfo;	//我所有徒弟的基本信息（未出师） 

        public GameMsg_S2C_Master_GetPromotePlayerInfoRes()
            : base(GameMsgType.MSG_S2C_Master_GetPromotePlayerInfoRes)
        {
        }

        /// <summary>
        /// Payload: code, one MasterPromote, the master role id, then a ushort count of
        /// key/MasterBase pairs. Each key is read before its value, and each value decodes itself
        /// from the current buffer position.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            //NULL检查
            if (DataIn == null) return false;

            m_nMsgCode = DataIn.GetUInt();	//见消息代码

            m_promote = new MasterPromote();
            m_promote.doDecode(DataIn);	//指定的师父信息

            m_nMasterRoleID = DataIn.GetUInt();		//师父角色ID

            // Rebuilt on every decode; a count of 0 leaves an empty map, not null.
            m_mapMasterBaseInfo = new Dictionary<uint, MasterBase>();	//我所有徒弟的基本信息（未出师）
            // A ushort prefix, so at most 65535 entries can arrive.
            ushort nCount_m_mapMasterBaseInfo = DataIn.GetUShort();
            for (int i = 0; i < nCount_m_mapMasterBaseInfo; i++)
            {
                uint nKey_m_mapMasterBaseInfo;		//师父角色ID
                nKey_m_mapMasterBaseInfo = DataIn.GetUInt();

                MasterBase Value_m_mapMasterBaseInfo = new MasterBase();
                Value_m_mapMasterBaseInfo.doDecode(DataIn);	//见结构定义
                // Dictionary.Add throws ArgumentException if the same key arrives twice, which
                // stops the decode partway through the loop.
                m_mapMasterBaseInfo.Add(nKey_m_mapMasterBaseInfo, Value_m_mapMasterBaseInfo);
            }

            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Master_GetPromotePlayerInfoRes();
        }
    }
    //获取师父的邮箱信息 (客户端->服务器)
    public class GameMsg_C2S_Master_GetMasterMailInfo : GameMsgBase
    {
        /// <summary>
        /// Carries no fields; the message type alone makes the request.
        /// </summary>
        public GameMsg_C2S_Master_GetMasterMailInfo()
            : base(GameMsgType.MSG_C2S_Master_GetMasterMailInfo)
        {
        }

        /// <summary>
        /// Writes nothing and returns true, so the message has an empty body.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }
    //获取师父的邮箱信息返回 (服务器->客户端)
    public class GameMsg_S2C_Master_GetMasterMailInfoRes : GameMsgBase
    {
        public uint m_nMsgCode;		//见消息代码
        public Dictionary<uint, MasterMailGift> m_mapGift;	//该师父所有的没领取的礼物

        public GameMsg_S2C_Master_GetMasterMailInfoRes()
            : base(GameMsgType.MSG_S2C_Master_GetMasterMailInfoRes)
        {
        }

        /// <summary>
        /// Code, then a ushort count, then for each entry a uint mail id followed by a
        /// MasterMailGift that decodes its own fields.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            //NULL检查
            if (DataIn == null) return false;

            m_nMsgCode = DataIn.GetUInt();	    //见消息代码

            // Replaced by a new map on each decode, so results from an earlier message are not
            // merged in.
            m_mapGift = new Dictionary<uint, MasterMailGift>();	//该师父所有的没领取的礼物
            ushort nCount_m_mapGift = DataIn.GetUShort();
            for (int i = 0; i < nCount_m_mapGift; i++)
            {
                uint nKey_m_mapGift;		    //邮件id
                nKey_m_mapGift = DataIn.GetUInt();	//邮件id

                MasterMailGift Value_m_mapGift = new MasterMailGift();
                Value_m_mapGift.doDecode(DataIn);
                // A repeated mail id makes Add throw ArgumentException and ends the decode
                // partway.
                m_mapGift.Add(nKey_m_mapGift, Value_m_mapGift);
            }

            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Master_GetMasterMailInfoRes();
        }
    }
    //领取师父邮箱的礼物 (客户端->服务器)
    public class GameMsg_C2S_Master_GetMasterMailReward : GameMsgBase
    {
        /// <summary>
        /// Must be non-null when encoding. An empty list sends only the count.
        /// </summary>
        public List<uint> m_listID;   //如果这个数组数量为0，代表领取改师父下的文档所有礼物

        public GameMsg_C2S_Master_GetMasterMailReward()
            : base(GameMsgType.MSG_C2S_Master_GetMasterMailReward)
        {
        }

        /// <summary>
        /// Worked example: ids {5, 9} go out as the ushort 2 followed by the uints 5 and 9; an
        /// empty list sends only a ushort 0.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The count is narrowed to ushort and reused as the loop bound, so prefix and payload
            // stay consistent but lists above 65535 are cut short.
            ushort nCount_m_listID = (ushort)m_listID.Count;
            DataOut.PutUShort(nCount_m_listID);		//如果这个数组数量为0，代表领取改师父下的文档所有礼物
            for (int i = 0; i < nCount_m_listID; i++)
            {
                DataOut.PutUInt(m_listID[i]);
            }

            return true;
        }
    }
    //领取师父邮箱的礼物返回 (服务器->客户端)
    public class GameMsg_S2C_Master_GetMasterMailRewardRes : GameMsgBase
    {
        public uint m_nMsgCode;       //见消息代码
        public List<uint> m_listID;		 //返回领取成功的ID
        public Dictionary<uint, uint> m_mapPresent;	//物品ID，进界面中的索引

        public GameMsg_S2C_Master_GetMasterMailRewardRes()
            : base(GameMsgType.MSG_S2C_Master_GetMasterMailRewardRes)
        {
        }

        /// <summary>
        /// Two collections follow the code back to back. The map's count is read right after the
        /// last list element, so the list loop must consume exactly its counted uints.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            //NULL检查
            if (DataIn == null) return false;

            m_nMsgCode = DataIn.GetUInt();	    //见消息代码

            // A list, so it keeps the server's order and any repeated ids, unlike the map below.
            m_listID = new List<uint>();		//返回领取成功的ID
            ushort nCount_m_listID = DataIn.GetUShort();
            for (int i = 0; i < nCount_m_listID; i++)
            {
                uint elem_m_listID;		    //邮件ID
                elem_m_listID = DataIn.GetUInt();	//邮件ID
                m_listID.Add(elem_m_listID);
            }

            // Each entry is two plain uints, key then value, with no nested structure.
            m_mapPresent = new Dictionary<uint, uint>();	//物品ID，进界面中的索引
            ushort nCount_m_mapPresent = DataIn.GetUShort();
            for (int i = 0; i < nCount_m_mapPresent; i++)
            {
                uint nKey_m_mapPresent;		        //物品ID，进界面中的索引
                nKey_m_mapPresent = DataIn.GetUInt();	//物品ID，进界面中的索引

                uint Value_m_mapPresent;		    //礼物数量
                Value_m_mapPresent = DataIn.GetUInt();	//礼物数量

                // A repeated key makes Add throw and stops the decode before later entries are
                // read.
                m_mapPresent.Add(nKey_m_mapPresent, Value_m_mapPresent);
            }

            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Master_GetMasterMailRewardRes();
        }
    }

    //师父邀请一个徒弟 (客户端->服务器)
    public class GameMsg_C2S_Master_Apprentice : GameMsgBase
    {
        public uint m_nInviteRoleID;    //被邀请徒弟的角色ID

        public GameMsg_C2S_Master_Apprentice()
            : base(GameMsgType.MSG_C2S_Master_Apprentice)
        {
        }

        /// <summary>
        /// One uint only: the invited role id.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nInviteRoleID);	//被邀请徒弟的角色ID

            return true;
        }
    }
    //师父邀请一个徒弟返回 (服务器->客户端)
    public class GameMsg_S2C_Master_ApprenticeRes : GameMsgBase
    {
        public uint m_nMsgCode;       //见消息代码
        public uint m_nInviteRoleID;  //被邀请徒弟的角色ID

        public GameMsg_S2C_Master_ApprenticeRes()
            : base(GameMsgType.MSG_S2C_Master_ApprenticeRes)
        {
        }

        /// <summary>
        /// Reads two uints; the invited role id is echoed back so a reply can be matched to its
        /// invite.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            //NULL检查
            if (DataIn == null) return false;

            m_nMsgCode = DataIn.GetUInt();	        //见消息代码
            m_nInviteRoleID = DataIn.GetUInt();		//被邀请徒弟的角色ID

            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Master_ApprenticeRes();
        }
    }
    //通知徒弟有邀请 (服务器->客户端)
    public class GameMsg_S2C_Master_NotifyBeInvited : GameMsgBase
    {
        /// <summary>
        /// Replaced by a new MasterInfo on each decode; its contents come entirely from
        /// MasterInfo.doDecode.
        /// </summary>
        public MasterInfo m_info;	//邀请人的信息

        public GameMsg_S2C_Master_NotifyBeInvited()
            : base(GameMsgType.MSG_S2C_Master_NotifyBeInvited)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            //NULL检查
            if (DataIn == null) return false;

            m_info = new MasterInfo();
            m_info.doDecode(DataIn);	//邀请人的信息

            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Master_NotifyBeInvited();
        }
    }
    //回复师父的邀请 (客户端->服务器)
    public class GameMsg_C2S_Master_ReplyApprentice : GameMsgBase
    {
        /// <summary>
        /// Encoded first through PutBool; the master id follows it.
        /// </summary>
        public bool m_bJoin;	    //true 加入，false 拒绝
        public uint m_nMasterID;	//师父ID

        public GameMsg_C2S_Master_ReplyApprentice()
            : base(GameMsgType.MSG_C2S_Master_ReplyApprentice)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutBool(m_bJoin);		//true 加入，false 拒绝
            DataOut.PutUInt(m_nMasterID);	//师父ID

            return true;
        }
    }
    //回复师父的邀请返回 (服务器->客户端)
    public class GameMsg_S2C_Master_ReplyApprenticeRes : GameMsgBase
    {
        public uint m_nMsgCode;       //见消息代码
        public bool m_bJoin;	    //true 加入，false 拒绝
        public uint m_nMasterID;	//师父ID
        /// <summary>
        /// Unlike the other fields it has no m_ prefix, but it is filled the same way, only by
        /// doDecode.
        /// </summary>
        public MasterInfo masterInfo;

        public GameMsg_S2C_Master_ReplyApprenticeRes()
            : base(GameMsgType.MSG_S2C_Master_ReplyApprenticeRes)
        {
        }

        /// <summary>
        /// Unlike the other replies here, it decodes a full MasterInfo after the flag and id. That
        /// read happens whatever m_bJoin or the code holds, so the server has to send the structure
        /// in every case.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            //NULL检查
            if (DataIn == null) return false;

            m_nMsgCode = DataIn.GetUInt();	    //见消息代码
            m_bJoin = DataIn.GetBool();		//true 加入，false 拒绝
            m_nMasterID = DataIn.GetUInt();	    //师父ID
            masterInfo = new MasterInfo();
            masterInfo.doDecode(DataIn);

            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Master_ReplyApprenticeRes();
        }
    }
    //通知师父邀请无效 (服务器->客户端)
    public class GameMsg_S2C_Master_NotifyApprentInvalid : GameMsgBase
    {
        public uint m_nRoleID;	//徒弟的 角色ID

        public GameMsg_S2C_Master_NotifyApprentInvalid()
            : base(GameMsgType.MSG_S2C_Master_NotifyApprentInvalid)
        {
        }

        /// <summary>
        /// A single uint payload, read after the null check.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            //NULL检查
            if (DataIn == null) return false;

            m_nRoleID = DataIn.GetUInt();	//徒弟的 角色ID

            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Master_NotifyApprentInvalid();
        }
    }
    //上缴徒弟的经验 (客户端->服务器)
    public class GameMsg_C2S_Master_SendMemberExp : GameMsgBase
    {
        /// <summary>
        /// One uint, written by doEncode as the whole request body.
        /// </summary>
        public uint m_nRoleID;	//师父的角色ID

        public GameMsg_C2S_Master_SendMemberExp()
            : base(GameMsgType.MSG_C2S_Master_SendMemberExp)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRoleID);	//师父的角色ID

            return true;
        }
    }
    //上缴徒弟的经验返回 (服务器->客户端)
    public class GameMsg_S2C_Master_SendMemberExpRes : GameMsgBase
    {
        public uint m_nMsgCode;       //见消息代码
        public uint m_nRoleID;		  //徒弟角色ID

        public GameMsg_S2C_Master_SendMemberExpRes()
            : base(GameMsgType.MSG_S2C_Master_SendMemberExpRes)
        {
        }

        /// <summary>
        /// Code, then a role id; both are always read.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            //NULL检查
            if (DataIn == null) return false;

            m_nMsgCode = DataIn.GetUInt();	    //见消息代码
            m_nRoleID = DataIn.GetUInt();		//徒弟角色ID

            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Master_SendMemberExpRes();
        }
    }
    //被“赞”，每日“赞”10人算作完成师父的一个成就 (客户端->服务器)
    public class GameMsg_C2S_Master_BeLike : GameMsgBase
    {
        public uint m_nRoleID;		//要赞的师父角色ID

        public GameMsg_C2S_Master_BeLike()
            : base(GameMsgType.MSG_C2S_Master_BeLike)
        {
        }

        /// <summary>
        /// The request body is this single uint.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRoleID);		//要赞的师父角色ID

            return true;
        }
    }
    //被“赞”，每日“赞”10人算作完成师父的一个成就返回 (服务器->客户端)
    public class GameMsg_S2C_Master_BeLikeRes : GameMsgBase
    {
        public uint m_nMsgCode;       //见消息代码
        public uint m_nRoleID;		  //要赞的师父角色ID

        public GameMsg_S2C_Master_BeLikeRes()
            : base(GameMsgType.MSG_S2C_Master_BeLikeRes)
        {
        }

        /// <summary>
        /// Two uints, code then role id, always both read.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            //NULL检查
            if (DataIn == null) return false;

            m_nMsgCode = DataIn.GetUInt();	    //见消息代码
            m_nRoleID = DataIn.GetUInt();		//要赞的师父角色ID

            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Master_BeLikeRes();
        }
    }
    //给徒弟送礼物 (客户端->服务器)
    public class GameMsg_C2S_Master_SendGift : GameMsgBase
    {
        public uint m_nReceiverID;		// 礼物接受者角色ID
        public uint m_nPresentID;		// 礼物ID
        public uint m_nCount;			// 礼物数量
        public string m_strContent;		// 祝福内容

        public GameMsg_C2S_Master_SendGift()
            : base(GameMsgType.MSG_C2S_Master_SendGift)
        {
        }

        /// <summary>
        /// Order on the wire: receiver, present, count, then the text; the reply decodes the same
        /// four fields in the same order, after its code.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nReceiverID);	// 礼物接受者角色ID
            DataOut.PutUInt(m_nPresentID);	// 礼物ID
            DataOut.PutUInt(m_nCount);		// 礼物数量
            DataOut.PutString(m_strContent);	// 祝福内容

            return true;
        }
    }
    //给徒弟送礼物返回 (服务器->客户端)
    public class GameMsg_S2C_Master_SendGiftRes : GameMsgBase
    {
        public uint m_nMsgCode;       //见消息代码
        public uint m_nReceiverID;			// 礼物接受者角色ID
        public uint m_nPresentID;			// 礼物ID
        public uint m_nCount;				// 礼物数量
        public string m_strContent;		// 祝福内容
        public bool m_bFirst;				// true:当天第一次给该人送礼物， false：否

        public GameMsg_S2C_Master_SendGiftRes()
            : base(GameMsgType.MSG_S2C_Master_SendGiftRes)
        {
        }

        /// <summary>
        /// The string sits between the count and the flag, so m_bFirst is reached only after
        /// GetPerfixString has consumed the whole string.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            //NULL检查
            if (DataIn == null) return false;

            m_nMsgCode = DataIn.GetUInt();	        //见消息代码
            m_nReceiverID = DataIn.GetUInt();	        // 礼物接受者角色ID
            m_nPresentID = DataIn.GetUInt();		    // 礼物ID
            m_nCount = DataIn.GetUInt();		        // 礼物数量
            m_strContent = DataIn.GetPerfixString();	// 祝福内容
            m_bFirst = DataIn.GetBool();			    // true:当天第一次给该人送礼物， false：否

            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Master_SendGiftRes();
        }
    }
    //通知徒弟的一个礼物无效了 (服务器->客户端)
    public class GameMsg_S2C_Master_NotifyGiftInvalid : GameMsgBase
    {
        public uint m_nID;	//邮件的ID

        public GameMsg_S2C_Master_NotifyGiftInvalid()
            : base(GameMsgType.MSG_S2C_Master_NotifyGiftInvalid)
        {
        }

        /// <summary>
        /// One uint, the mail id, is the whole payload.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            //NULL检查
            if (DataIn == null) return false;

            m_nID = DataIn.GetUInt();	//邮件的ID

            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Master_NotifyGiftInvalid();
        }
    }
    //师父今日签到 (客户端->服务器)
    public class GameMsg_C2S_Master_CheckIn : GameMsgBase
    {
        public GameMsg_C2S_Master_CheckIn()
            : base(GameMsgType.MSG_C2S_Master_CheckIn)
        {
        }

        /// <summary>
        /// Empty body like the other field-less requests; the type alone asks for the check-in.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }
    //师父今日签到返回 (服务器->客户端)
    public class GameMsg_S2C_Master_CheckInRes : GameMsgBase
    {
        public uint m_nMsgCode;       //见消息代码
        public List<RewardItemElem> m_listInfo;	//获得的奖励

        public GameMsg_S2C_Master_CheckInRes()
            : base(GameMsgType.MSG_S2C_Master_CheckInRes)
        {
        }

        /// <summary>
        /// Code, then a ushort count of RewardItemElem entries, each decoding itself in turn; a
        /// count of 0 leaves an empty list.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            //NULL检查
            if (DataIn == null) return false;

            m_nMsgCode = DataIn.GetUInt();	//见消息代码

            m_listInfo = new List<RewardItemElem>();	//获得的奖励
            ushort nCount_m_listInfo = DataIn.GetUShort();
            for (int i = 0; i < nCount_m_listInfo; i++)
            {
                RewardItemElem elem_m_listInfo;
                // A new element per iteration, so each list entry is a separate object.
                elem_m_listInfo = new RewardItemElem();
                elem_m_listInfo.doDecode(DataIn);
                m_listInfo.Add(elem_m_listInfo);
            }

            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Master_CheckInRes();
        }
    }
    //师父给选择标签 (客户端->服务器)
    public class GameMsg_C2S_Master_SetTag : GameMsgBase
    {
        public byte m_nTimeTag;		//时间标签 0：无 0XF0：中文（可以7TTTTZZZZ T表示确切的数字， Z：表示占位符，值必须为0）( bit7 表示是否有中文) 中英文两种定义标签类型必须互斥
        /// <summary>
        /// Must be non-null before doEncode; its Count is read unguarded.
        /// </summary>
        public List<uint> m_setTag;	//标签 0：无

        public GameMsg_C2S_Master_SetTag()
            : base(GameMsgType.MSG_C2S_Master_SetTag)
        {
        }

        /// <summary>
        /// The time tag byte goes first here and the tag list follows, which is the reverse of the
        /// apply request, where the tags come before everything else.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nTimeTag);	//时间标签 0：无 0XF0：中文（可以7TTTTZZZZ T表示确切的数字， Z：表示占位符，值必须为0）( bit7 表示是否有中文) 中英文两种定义标签类型必须互斥

            // Narrowed to ushort and reused as the loop bound, so at most 65535 tags are written
            // and the prefix always matches them.
            ushort nCount_m_setTag = (ushort)m_setTag.Count;
            DataOut.PutUShort(nCount_m_setTag);		//标签 0：无
            for (int i = 0; i < nCount_m_setTag; i++)
            {
                DataOut.PutUInt(m_setTag[i]);
            }

            return true;
        }
    }
    //师父给选择标签返回 (服务器->客户端)
    public class GameMsg_S2C_Master_SetTagRes : GameMsgBase
    {
        public uint m_nMsgCode;       //见消息代码
        public byte m_nTimeTag;		//时间标签 0：无 0XF0：中文（可以7TTTTZZZZ T表示确切的数字， Z：表示占位符，值必须为0）( bit7 表示是否有中文) 中英文两种定义标签类型必须互斥
        public List<uint> m_setTag;	//标签 0：无

        public GameMsg_S2C_Master_SetTagRes()
            : base(GameMsgType.MSG_S2C_Master_SetTagRes)
        {
        }

        /// <summary>
        /// Reads back the request's layout after the code: the time byte, then a ushort count and
        /// that many uint tags.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            //NULL检查
            if (DataIn == null) return false;

            m_nMsgCode = DataIn.GetUInt();	    //见消息代码
            m_nTimeTag = DataIn.GetByte();		//时间标签 0：无 0XF0：中文（可以7TTTTZZZZ T表示确切的数字， Z：表示占位符，值必须为0）( bit7 表示是否有中文) 中英文两种定义标签类型必须互斥

            // Always a new list, empty when the count is 0.
            m_setTag = new List<uint>();		//标签 0：无
            ushort nCount_m_setTag = DataIn.GetUShort();
            for (int i = 0; i < nCount_m_setTag; i++)
            {
                uint elem_m_setTag;		//标签
                elem_m_setTag = DataIn.GetUInt();	//标签
                m_setTag.Add(elem_m_setTag);
            }

            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Master_SetTagRes();
        }
    }
    //师父出师 (客户端->服务器)
    public class GameMsg_C2S_Master_Promote : GameMsgBase
    {
        public GameMsg_C2S_Master_Promote()
            : base(GameMsgType.MSG_C2S_Master_Promote)
        {
        }

        /// <summary>
        /// Writes nothing; the promotion request has no body.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }
    //师父出师返回 (服务器->客户端)
    public class GameMsg_S2C_Master_PromoteRes : GameMsgBase
    {
        public uint m_nMsgCode;       //见消息代码

        public GameMsg_S2C_Master_PromoteRes()
            : base(GameMsgType.MSG_S2C_Master_PromoteRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            //NULL检查
            if (DataIn == null) return false;

            m_nMsgCode = DataIn.GetUInt();	//见消息代码

            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Master_PromoteRes();
        }
    }
    //领取师父个人出师奖励 (客户端->服务器)
    public class GameMsg_C2S_Master_GetPromoteReward : GameMsgBase
    {
        /// <summary>
        /// Sent as a byte, not a uint.
        /// </summary>
        public byte m_nID;	//领取2级跟3级奖励时候设置，发1，2

        public GameMsg_C2S_Master_GetPromoteReward()
            : base(GameMsgType.MSG_C2S_Master_GetPromoteReward)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nID);	//领取2级跟3级奖励时候设置，发1，2

            return true;
        }
    }
    //领取师父个人出师奖励返回 (服务器->客户端)
    public class GameMsg_S2C_Master_GetPromoteRewardRes : GameMsgBase
    {
        public uint m_nMsgCode;       //见消息代码
        public byte m_nID;		//领取2级跟3级奖励时候设置，发1，2

        public GameMsg_S2C_Master_GetPromoteRewardRes()
            : base(GameMsgType.MSG_S2C_Master_GetPromoteRewardRes)
        {
        }

        /// <summary>
        /// A uint code followed by one byte echoing the requested tier.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            //NULL检查
            if (DataIn == null) return false;

            m_nMsgCode = DataIn.GetUInt();	    //见消息代码
            m_nID = DataIn.GetByte();		    //领取2级跟3级奖励时候设置，发1，2

            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Master_GetPromoteRewardRes();
        }
    }
    //领取师父出师一个人徒弟的奖励 (客户端->服务器)
    public class GameMsg_C2S_Master_GetMasterPromoteReward : GameMsgBase
    {
        /// <summary>
        /// Sent as a uint, whatever its comment calls it.
        /// </summary>
        public uint m_nPromoteRole;     //指定的角色的rolename

        public GameMsg_C2S_Master_GetMasterPromoteReward()
            : base(GameMsgType.MSG_C2S_Master_GetMasterPromoteReward)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nPromoteRole);	//指定的角色的rolename

            return true;
        }
    }
    //领取师父出师一个人徒弟的奖励返回 (服务器->客户端)
    public class GameMsg_S2C_Master_GetMasterPromoteRewardRes : GameMsgBase
    {
        public uint m_nMsgCode;       //见消息代码
        public uint m_nPromoteRole;		//指定的角色的rolename
        public List<RewardItemElem> m_listItem;	//获得的奖励

        public GameMsg_S2C_Master_GetMasterPromoteRewardRes()
            : base(GameMsgType.MSG_S2C_Master_GetMasterPromoteRewardRes)
        {
        }

        /// <summary>
        /// Code, the echoed role, then a ushort count of RewardItemElem entries, each decoding
        /// itself from the following bytes.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            //NULL检查
            if (DataIn == null) return false;

            m_nMsgCode = DataIn.GetUInt();		    //见消息代码
            m_nPromoteRole = DataIn.GetUInt();		//指定的角色的rolename

            // Replaced on each decode; an empty list results when the count is 0.
            m_listItem = new List<RewardItemElem>();	//获得的奖励
            ushort nCount_m_listItem = DataIn.GetUShort();
            for (int i = 0; i < nCount_m_listItem; i++)
            {
                RewardItemElem elem_m_listItem;
                elem_m_listItem = new RewardItemElem();
                elem_m_listItem.doDecode(DataIn);
                m_listItem.Add(elem_m_listItem);
            }

            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_Master_GetMasterPromoteRewardRes();
        }
    }

    //领取师门累计达标奖励 (客户端->服务器)
    public class GameMsg_C2S_Master_GetAccumuActiveReward : GameMsgBase
    {
        /// <summary>
        /// Typed ushort, so PutUShort writes it without narrowing and its range is 0 to 65535.
        /// </summary>
        public ushort m_nActive;// 75,150，已3获得的是哪个档次奖励

        public GameMsg_C2S_Master_GetAccumuActiveReward()
            : base(GameMsgType.MSG_C2S_Master_GetAccumuActiveReward)
        {
        }

        /// <summary>
        /// The only field written; no count prefix or other data goes with it.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nActive);	// 75,150，已3获得的是哪个档次奖励

            return true;
        }
    }
}
