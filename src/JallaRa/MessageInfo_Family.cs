/*
 * Defines the family messages in two kinds. Requests take their values as constructor arguments
 * and write them in doEncode. Replies and pushes are created by CreateMsg and filled by doDecode.
 * FamilyMember is the shared record: a base player record followed by position, kinship, relation,
 * a date value and a remark, and GetFamilyInfoRes decodes a keyed collection of these. Every
 * encoder and decoder depends on a fixed field order agreed with the server.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;
using JallaRa;
/*
 * 消息定义
 */

namespace JallaRa
{
/// <summary>
/// Although it inherits BasePlayerInfo, the player part is decoded into a separate baseInfo
/// instance, and only the family-specific fields are read into this object.
/// </summary>
public class FamilyMember : BasePlayerInfo
{
    public BasePlayerInfo baseInfo;
    public byte m_nPositon;
    public uint m_nKinship;
    public EFamily_Relation m_nRelation;
    public uint m_nFamilyDate;
    public string m_strRemarks;

    public void doDecode(NetReadBuffer DataIn)
    {
        baseInfo = new BasePlayerInfo();
        baseInfo.doDecode(DataIn);
        m_nPositon = DataIn.GetByte();
        m_nKinship = DataIn.GetUInt();
        // The relation arrives as a byte and is cast directly to EFamily_Relation. A C# enum cast
        // succeeds even for values the enum does not name.
        m_nRelation = (EFamily_Relation)DataIn.GetByte();
        m_nFamilyDate = DataIn.GetUInt();
        // The remark is read with GetPerfixString rather than GetUTF8String, and that reader must
        // match how the server writes this field.
        m_strRemarks = DataIn.GetPerfixString();
    }
}

//获取家族人物信息
public class GameMsg_C2S_GetFamilyInfo : GameMsgBase
{
    public uint m_nRoleID;
    /// <summary>
    /// The role to look up is fixed at construction and written as a single uint.
    /// </summary>
    public GameMsg_C2S_GetFamilyInfo(uint roleID)
        : base(GameMsgType.MSG_C2S_GetFamilyInfo)
    {
        m_nRoleID = roleID;
    }

    public override bool doEncode(NetWriteBuffer DataOut)
    {
        DataOut.PutUInt(m_nRoleID);
        return true;
    }
}

public class GameMsg_S2C_GetFamilyInfoRes : GameMsgBase
{
    public uint m_nMsgCode;

    public uint m_nRoleID;
    public uint m_nMaxKinship;
    /// <summary>
    /// Created at declaration, so the dictionary is non-null before decoding. A second decode adds
    /// to the same instance rather than replacing it.
    /// </summary>
    public Dictionary<uint, FamilyMember> m_mapFamilyMember = new Dictionary<uint, FamilyMember>();

    public GameMsg_S2C_GetFamilyInfoRes()
        : base(GameMsgType.MSG_S2C_GetFamilyInfoRes)
    {
    }

    public override bool doDecode(NetReadBuffer DataIn)
    {
        m_nMsgCode = DataIn.GetUInt();
        m_nRoleID = DataIn.GetUInt();
        
        m_nMaxKinship = DataIn.GetUInt();

        // Reads a ushort count, then for each member a uint key and a FamilyMember. Indexer
        // assignment means a repeated key overwrites the earlier member instead of throwing. With
        // keys 7, 9, 7, the map ends with two entries, and the second 7 wins.
        int nSize = DataIn.GetUShort();
        for (int i = 0; i < nSize; i++)
        {
            uint nKey = DataIn.GetUInt();
            FamilyMember member = new FamilyMember();
            member.doDecode(DataIn);
            m_mapFamilyMember[nKey] = member;
        }

        return true;
    }

    static public GameMsgBase CreateMsg()
    {
        return new GameMsg_S2C_GetFamilyInfoRes();
    }
}

//更新家族人物备注
public class GameMsg_C2S_UpdateFamilyMemberRemark : GameMsgBase
{
    public uint m_nRoleID;
    public string m_strRemark;

    /// <summary>
    /// Stores the role ID and remark. doEncode writes the uint first, then the remark through
    /// PutString.
    /// </summary>
    public GameMsg_C2S_UpdateFamilyMemberRemark(uint roleID, string remark)
        : base(GameMsgType.MSG_C2S_UpdateFamilyMemberRemark)
    {
        m_nRoleID = roleID;
        m_strRemark = remark;
    }

    public override bool doEncode(NetWriteBuffer DataOut)
    {
        DataOut.PutUInt(m_nRoleID);
        DataOut.PutString(m_strRemark);
        return true;
    }
}

public class GameMsg_S2C_UpdateFamilyMemberRemarkRes : GameMsgBase
{
    public uint m_nMsgCode;


    public GameMsg_S2C_UpdateFamilyMemberRemarkRes()
        : base(GameMsgType.MSG_S2C_UpdateFamilyMemberRemarkRes)
    {

    }

    /// <summary>
    /// The reply body is only a uint result code.
    /// </summary>
    public override bool doDecode(NetReadBuffer DataIn)
    {
        m_nMsgCode = DataIn.GetUInt();
        return true;
    }

    static public GameMsgBase CreateMsg()
    {
        return new GameMsg_S2C_UpdateFamilyMemberRemarkRes();
    }
}


//更新家族家族人物职位
public class GameMsg_C2S_UpdateFamilyMemberPosition : GameMsgBase
{
    public uint m_nRoleID;
    public byte m_nPosition;

    /// <summary>
    /// Written as a uint role ID followed by a single byte position.
    /// </summary>
    public GameMsg_C2S_UpdateFamilyMemberPosition(uint roleID, byte pos)
        : base(GameMsgType.MSG_C2S_UpdateFamilyMemberPosition)
    {
        m_nRoleID = roleID;
        m_nPosition = pos;
    }

    public override bool doEncode(NetWriteBuffer DataOut)
    {
        DataOut.PutUInt(m_nRoleID);
        DataOut.PutByte(m_nPosition);
        return true;
    }
}

public class GameMsg_S2C_UpdateFamilyMemberPositionRes : GameMsgBase
{
    public uint m_nMsgCode;


    public GameMsg_S2C_UpdateFamilyMemberPositionRes()
        : base(GameMsgType.MSG_S2C_UpdateFamilyMemberPositionRes)
    {

    }

    public override bool doDecode(NetReadBuffer DataIn)
    {
        m_nMsgCode = DataIn.GetUInt();
        return true;
    }

    static public GameMsgBase CreateMsg()
    {
        return new GameMsg_S2C_UpdateFamilyMemberPositionRes();
    }
}

//家族间亲密度礼包


public class GameMsg_C2S_SendFamilyMemberKinshipGift : GameMsgBase
{
    public uint m_nRoleID;//送礼者ID
    public uint m_nItemType;
    public byte m_nItemCount;

    /// <summary>
    /// Written as the role ID and item type as uints, then the count as one byte.
    /// </summary>
    public GameMsg_C2S_SendFamilyMemberKinshipGift(uint roleID, uint itemID, byte itemCount)
        : base(GameMsgType.MSG_C2S_SendFamilyMemberKinshipGift)
    {
        m_nRoleID = roleID;
        m_nItemType = itemID;
        m_nItemCount = itemCount;
    }

    public override bool doEncode(NetWriteBuffer DataOut)
    {
        DataOut.PutUInt(m_nRoleID);
        DataOut.PutUInt(m_nItemType);
        DataOut.PutByte(m_nItemCount);
        return true;
    }
}

public class GameMsg_S2C_SendFamilyMemberKinshipGiftRes : GameMsgBase
{
    public uint m_nMsgCode;
    public uint m_nRoleId;
    public uint m_nKinship;

    public GameMsg_S2C_SendFamilyMemberKinshipGiftRes()
        : base(GameMsgType.MSG_S2C_SendFamilyMemberKinshipGiftRes)
    {

    }

    /// <summary>
    /// Reads three uints: the result code, the role ID and the kinship value.
    /// </summary>
    public override bool doDecode(NetReadBuffer DataIn)
    {
        m_nMsgCode = DataIn.GetUInt();
        m_nRoleId = DataIn.GetUInt();
        m_nKinship = DataIn.GetUInt();
        return true;
    }

    static public GameMsgBase CreateMsg()
    {
        return new GameMsg_S2C_SendFamilyMemberKinshipGiftRes();
    }
}



//家族间兑换礼包


public class GameMsg_C2S_SendFamilyMemberExchangeGift : GameMsgBase
{
    public uint m_nRoleID;//送礼者ID
    public uint m_nExchangeID;//兑换的礼包ID
    public bool m_nBuyType;//0 ： 金币购买  1：钻石购买

    /// <summary>
    /// Stores the arguments for doEncode, which writes two uints and then the buy-type flag as a
    /// bool.
    /// </summary>
    public GameMsg_C2S_SendFamilyMemberExchangeGift(uint roleID, uint exchangeID, bool buyType)
        : base(GameMsgType.MSG_C2S_SendFamilyMemberExchangeGift)
    {
        m_nRoleID = roleID;
        m_nExchangeID = exchangeID;
        m_nBuyType = buyType;
    }

    public override bool doEncode(NetWriteBuffer DataOut)
    {
        DataOut.PutUInt(m_nRoleID);
        DataOut.PutUInt(m_nExchangeID);
        DataOut.PutBool(m_nBuyType);
        return true;
    }
}

public class GameMsg_S2C_SendFamilyMemberExchangeGiftRes : GameMsgBase
{
    public uint m_nMsgCode;
    public bool m_nBuyType;

    public GameMsg_S2C_SendFamilyMemberExchangeGiftRes()
        : base(GameMsgType.MSG_S2C_SendFamilyMemberExchangeGiftRes)
    {

    }

    /// <summary>
    /// Reads the result code, then the buy-type flag sent back by the server.
    /// </summary>
    public override bool doDecode(NetReadBuffer DataIn)
    {
        m_nMsgCode = DataIn.GetUInt();
        m_nBuyType = DataIn.GetBool();
        return true;
    }

    static public GameMsgBase CreateMsg()
    {
        return new GameMsg_S2C_SendFamilyMemberExchangeGiftRes();
    }
}


//申请加入家族
public class GameMsg_C2S_FamilyApplication : GameMsgBase
{
    public uint m_nRoleID;
    /// <summary>
    /// The join request carries only the target role ID.
    /// </summary>
    public GameMsg_C2S_FamilyApplication(uint roleID)
        : base(GameMsgType.MSG_C2S_FamilyApplication)
    {
        m_nRoleID = roleID;
    }

    public override bool doEncode(NetWriteBuffer DataOut)
    {
        DataOut.PutUInt(m_nRoleID);
        return true;
    }
}

public class GameMsg_S2C_FamilyApplicationRes : GameMsgBase
{
    public uint m_nMsgCode;

    public GameMsg_S2C_FamilyApplicationRes()
        : base(GameMsgType.MSG_S2C_FamilyApplicationRes)
    {
    }

    /// <summary>
    /// The reply body is only a uint result code.
    /// </summary>
    public override bool doDecode(NetReadBuffer DataIn)
    {
        m_nMsgCode = DataIn.GetUInt();
        return true;
    }

    static public GameMsgBase CreateMsg()
    {
        return new GameMsg_S2C_FamilyApplicationRes();
    }
}

public class GameMsg_S2C_RecvFamilyApplication : GameMsgBase
{
    public BasePlayerInfo m_playerInfo;

    public GameMsg_S2C_RecvFamilyApplication()
        : base(GameMsgType.MSG_S2C_RecvFamilyApplication)
    {
    }

    /// <summary>
    /// The whole body is one BasePlayerInfo, decoded into a new instance on each call.
    /// </summary>
    public override bool doDecode(NetReadBuffer DataIn)
    {
        m_playerInfo = new BasePlayerInfo();
        m_playerInfo.doDecode(DataIn);
        return true;
    }

    static public GameMsgBase CreateMsg()
    {
        return new GameMsg_S2C_RecvFamilyApplication();
    }
}

public class GameMsg_C2S_ProcessFamilyApplication : GameMsgBase
{
    public uint m_nRoleID;

    /// <summary>
    /// Only the role ID is written. This message carries no field for accepting or refusing.
    /// </summary>
    public GameMsg_C2S_ProcessFamilyApplication(uint roleID)
        : base(GameMsgType.MSG_C2S_ProcessFamilyApplication)
    {
        m_nRoleID = roleID;
    }

    public override bool doEncode(NetWriteBuffer DataOut)
    {
        DataOut.PutUInt(m_nRoleID);
        return true;
    }
}
}
