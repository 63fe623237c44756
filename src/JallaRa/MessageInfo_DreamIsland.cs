/*
 * Defines the Dream Island wire messages and the nested records they carry, each read from or
 * written to a network buffer in a fixed field order. Client-to-server classes expose public
 * fields that the caller sets before doEncode writes them out. Server-to-client classes are
 * created by their static CreateMsg and then filled by doDecode. Nested records such as
 * DreamIslandGuessBet, DreamIslandGuessBetType, DreamIslandGuessGambleInfo and
 * DreamIslandGuessBetRole decode recursively: each reads a ushort count, then that many entries,
 * into a freshly created list or dictionary. No field is tagged, so every read must follow the
 * exact order and width the server writes.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;
using JallaRa;
using UnityEngine;

namespace JallaRa
{
/// <summary>
/// Server push holding a bet type, a result and a count.
/// </summary>
public class GameMsg_S2C_DreamIsland_SyncGuessResult : GameMsgBase
{
    public byte m_nBetType;
    public byte m_nResult;
    public uint m_nCount;
    public GameMsg_S2C_DreamIsland_SyncGuessResult()
        : base(GameMsgType.MSG_S2C_DreamIsland_SyncGuessResult)
    {

    }

    /// <summary>
    /// A null buffer returns false and leaves the fields unchanged. Otherwise the method reads two
    /// bytes and then a uint.
    /// </summary>
    public override bool doDecode(NetReadBuffer dataIn)
    {
        if (null == dataIn)
        {
            return false;
        }

        m_nBetType = dataIn.GetByte();
        m_nResult = dataIn.GetByte();
        m_nCount = dataIn.GetUInt();

        return true;
    }

    /// <summary>
    /// Returns a new, undecoded instance whose fields keep their defaults until doDecode runs.
    /// </summary>
    static public GameMsgBase CreateMsg()
    {
        return new GameMsg_S2C_DreamIsland_SyncGuessResult();
    }
}

/// <summary>
/// Request for a page of the guess-bet ranking. The caller sets all four public fields before
/// encoding.
/// </summary>
public class GameMsg_C2S_DreamIsland_GuessBetRank : GameMsgBase
{
    public byte m_nDetailType;
    public byte m_nType;
    public byte m_nCount;
    public ushort m_nPage;

    public GameMsg_C2S_DreamIsland_GuessBetRank()
        : base(GameMsgType.MSG_C2S_DreamIsland_GuessBetRank)
    {

    }

    /// <summary>
    /// Writes three single bytes and then a ushort page, in the order the server reads them.
    /// Reordering or widening any field shifts every field after it.
    /// </summary>
    public override bool doEncode(NetWriteBuffer DataOut)
    {
        DataOut.PutByte(m_nDetailType);
        DataOut.PutByte(m_nType);
        DataOut.PutByte(m_nCount);
        DataOut.PutUShort(m_nPage);
        return true;
    }
}

/// <summary>
/// Ranking reply: the caller's own rank and value, paging data, and the rows of this page.
/// </summary>
public class GameMsg_S2C_DreamIsland_GuessBetRankRes : GameMsgBase
{
    public byte m_nDetailType;
    public ushort m_nMyRank;
    public uint m_nMyValue;
    public ushort m_nPage;
    public ushort m_nTotalCount;
    public List<CRankRowInfo> m_listRowInfo;

    public GameMsg_S2C_DreamIsland_GuessBetRankRes()
        : base(GameMsgType.MSG_S2C_DreamIsland_GuessBetRankRes)
    {

    }

    /// <summary>
    /// After the null check, reads five header fields and then a separate ushort row count. That
    /// count says how many CRankRowInfo rows follow in this message, while m_nTotalCount is stored
    /// exactly as sent. A count of 3 gives a three-element list read back to back. A count of 0
    /// gives an empty, non-null list. Each decode replaces the list, and the result of each row's
    /// decode is not checked.
    /// </summary>
    public override bool doDecode(NetReadBuffer DataIn)
    {
        if (null == DataIn)
        {
            return false;
        }

        m_nDetailType = DataIn.GetByte();
        m_nMyRank = DataIn.GetUShort();
        m_nMyValue = DataIn.GetUInt();
        m_nPage = DataIn.GetUShort();
        m_nTotalCount = DataIn.GetUShort(); 
        ushort nCount = DataIn.GetUShort();
        m_listRowInfo = new List<CRankRowInfo>();
        for (int i = 0; i < nCount; i++)
        {
            CRankRowInfo info = new CRankRowInfo();
            info.doDecode(DataIn);
            m_listRowInfo.Add(info);
        }

        return true;
    }

    static public GameMsgBase CreateMsg()
    {
        return new GameMsg_S2C_DreamIsland_GuessBetRankRes();
    }
}

/// <summary>
/// Sends only the target role ID, as a uint.
/// </summary>
public class GameMsg_C2S_DreamIsland_ClapToFriend : GameMsgBase
{
    public uint m_nRoleID;
    public GameMsg_C2S_DreamIsland_ClapToFriend()
        : base(GameMsgType.MSG_C2S_DreamIsland_ClapToFriend)
    {

    }

    public override bool doEncode(NetWriteBuffer DataOut)
    {
        DataOut.PutUInt(m_nRoleID);
        return true;
    }
}

/// <summary>
/// Reply carrying a result code and a role ID.
/// </summary>
public class GameMsg_S2C_DreamIsland_ClapToFriendRes : GameMsgBase
{
    public uint m_nMsgCode;
    public uint m_nRoleID;
    public GameMsg_S2C_DreamIsland_ClapToFriendRes()
        : base(GameMsgType.MSG_S2C_DreamIsland_ClapToFriendRes)
    {
    }

    /// <summary>
    /// Reads the result code first, then the role ID.
    /// </summary>
    public override bool doDecode(NetReadBuffer DataIn)
    {
        m_nMsgCode = DataIn.GetUInt();
        m_nRoleID = DataIn.GetUInt();
        return true;
    }

    static public GameMsgBase CreateMsg()
    {
        return new GameMsg_S2C_DreamIsland_ClapToFriendRes();
    }
}

/// <summary>
/// Sends the single auto-add flag as a bool.
/// </summary>
public class GameMsg_C2S_DreamIsland_ChangeClapChoice : GameMsgBase
{
    public bool m_bAutoAdd;
    public GameMsg_C2S_DreamIsland_ChangeClapChoice()
        : base(GameMsgType.MSG_C2S_DreamIsland_ChangeClapChoice)
    {

    }

    public override bool doEncode(NetWriteBuffer DataOut)
    {
        DataOut.PutBool(m_bAutoAdd);
        return true;
    }
}

/// <summary>
/// Server reply whose decode reads only the auto-add bool.
/// </summary>
public class GameMsg_S2C_DreamIsland_ChangeClapChoiceRes : GameMsgBase
{
    public bool m_bAutoAdd;
    public override bool doDecode(NetReadBuffer DataIn)
    {
        m_bAutoAdd = DataIn.GetBool();
        return true;
    }
    public GameMsg_S2C_DreamIsland_ChangeClapChoiceRes()
        : base(GameMsgType.MSG_S2C_DreamIsland_ChangeClapChoiceRes)
    {
    }

    static public GameMsgBase CreateMsg()
    {
        return new GameMsg_S2C_DreamIsland_ChangeClapChoiceRes();
    }
}

/// <summary>
/// Push naming two roles. The inviter is read first, then the receiver.
/// </summary>
public class GameMsg_S2C_DreamIsland_NotifyClap : GameMsgBase
{
    public uint m_nInviterID;
    public uint m_nReceiverID;
    public GameMsg_S2C_DreamIsland_NotifyClap()
        : base(GameMsgType.MSG_S2C_DreamIsland_NotifyClap)
    {

    }

    public override bool doDecode(NetReadBuffer DataIn)
    {
        m_nInviterID = DataIn.GetUInt();
        m_nReceiverID = DataIn.GetUInt();
        return true;
    }

    static public GameMsgBase CreateMsg()
    {
        return new GameMsg_S2C_DreamIsland_NotifyClap();
    }
}

/// <summary>
/// Push with two uints: m_nAddExp, then m_nTodayAddExp.
/// </summary>
public class GameMsg_S2C_DreamIsland_NotifyAddExp : GameMsgBase
{
    public uint m_nAddExp;
    public uint m_nTodayAddExp;

    public GameMsg_S2C_DreamIsland_NotifyAddExp()
        :base(GameMsgType.MSG_S2C_DreamIsland_NotifyAddExp)
    {
    }

    /// <summary>
    /// Reads both uints only when the buffer is present. A null buffer returns false and leaves the
    /// previous values in place.
    /// </summary>
    public override bool doDecode(NetReadBuffer DataIn)
    {
        if (null != DataIn)
        {
            m_nAddExp = DataIn.GetUInt();
            m_nTodayAddExp = DataIn.GetUInt();
            return true;
        }

        return false;
    }

    static public GameMsgBase CreateMsg()
    {
        return new GameMsg_S2C_DreamIsland_NotifyAddExp();
    }
}


/// <summary>
/// Request that carries no payload fields.
/// </summary>
public class GameMsg_C2S_DreamIsland_GetGiftInfo : GameMsgBase
{
    public GameMsg_C2S_DreamIsland_GetGiftInfo()
        : base(GameMsgType.MSG_C2S_DreamIsland_GetGiftInfo)
    {

    }

    /// <summary>
    /// Writes nothing and reports success, so this message adds no body data.
    /// </summary>
    public override bool doEncode(NetWriteBuffer DataOut)
    {
        return true;
    }
}

public class GameMsg_S2C_DreamIsland_GetGiftInfoRes : GameMsgBase
{
    public Dictionary<byte, uint> m_mapGiftInfo;

    public GameMsg_S2C_DreamIsland_GetGiftInfoRes()
        : base(GameMsgType.MSG_S2C_DreamIsland_GetGiftInfoRes)
    {
    }

    /// <summary>
    /// Reads a ushort count, then that many pairs of a byte index and a uint gift ID into a new
    /// dictionary. With a count of 2, the reader consumes index, ID, index, ID. Dictionary.Add
    /// throws on a repeated index, so each index may appear at most once per message.
    /// </summary>
    public override bool doDecode(NetReadBuffer DataIn)
    {
        if (null != DataIn)
        {
            ushort nCount = DataIn.GetUShort();
            m_mapGiftInfo = new Dictionary<byte, uint>();
            for (ushort i = 0; i < nCount; i++)
            {
                byte nIndex = DataIn.GetByte();
                uint nGiftID = DataIn.GetUInt();
                m_mapGiftInfo.Add(nIndex, nGiftID);
            }

            return true;
        }
        return false;
    }

    static public GameMsgBase CreateMsg()
    {
        return new GameMsg_S2C_DreamIsland_GetGiftInfoRes();
    }
}

/// <summary>
/// Sends the chosen slot index as a byte, followed by the gift ID as a uint.
/// </summary>
public class GameMsg_C2S_DreamIsland_PickGift : GameMsgBase
{
    public byte m_index;
    public uint m_giftId;

    public GameMsg_C2S_DreamIsland_PickGift()
        : base(GameMsgType.MSG_C2S_DreamIsland_PickGift)
    {

    }

    public override bool doEncode(NetWriteBuffer DataOut)
    {
        DataOut.PutByte(m_index);
        DataOut.PutUInt(m_giftId);
        return true;
    }
}

/// <summary>
/// Reply with a result code, then the slot index and the gift ID.
/// </summary>
public class GameMsg_S2C_DreamIsland_PickGiftRes : GameMsgBase
{
    public uint m_nMsgCode;
    public byte m_index;
    public uint m_giftID;

    public GameMsg_S2C_DreamIsland_PickGiftRes()
        : base(GameMsgType.MSG_S2C_DreamIsland_PickGiftRes)
    {
    }

    public override bool doDecode(NetReadBuffer DataIn)
    {
        if (null != DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_index = DataIn.GetByte();
            m_giftID = DataIn.GetUInt();
            return true;
        }

        return false;
    }

    static public GameMsgBase CreateMsg()
    {
        return new GameMsg_S2C_DreamIsland_PickGiftRes();
    }
}

/// <summary>
/// Push with a slot index and a gift ID, in the same byte-then-uint layout as PickGift.
/// </summary>
public class GameMsg_S2C_DreamIsland_NotifyGiftInfo : GameMsgBase
{
    public byte m_index;
    public uint m_giftID;

    public GameMsg_S2C_DreamIsland_NotifyGiftInfo()
        : base(GameMsgType.MSG_S2C_DreamIsland_NotifyGiftInfo)
    {

    }

    public override bool doDecode(NetReadBuffer DataIn)
    {
        if (null != DataIn)
        {
            m_index = DataIn.GetByte();
            m_giftID = DataIn.GetUInt();
            return true;
        }
        return false;
    }

    static public GameMsgBase CreateMsg()
    {
        return new GameMsg_S2C_DreamIsland_NotifyGiftInfo();
    }
}

/// <summary>
/// One participant's firework entry.
/// </summary>
public class DreamIslandFireWorkResult
{

    public byte m_nSex;
    public string m_strName;

    public uint m_nHeadFrame;

    public byte m_nScore;

    public uint m_nLuckyValue;

    /// <summary>
    /// Reads the name before the sex even though m_nSex is declared first. The wire order is name,
    /// sex, head frame, score, lucky value. The method always returns true.
    /// </summary>
    public bool DoDecode(NetReadBuffer DataIn)
    {
        m_strName = DataIn.GetUTF8String();
        m_nSex = DataIn.GetByte();
        m_nHeadFrame = DataIn.GetUInt();
        m_nScore = DataIn.GetByte();
        m_nLuckyValue = DataIn.GetUInt();
        return true;
    }
}



/// <summary>
/// Firework state read in this order: start flag, type, owner and winner IDs, a per-role result
/// map, then the build time. m_nBuildTime sits after the variable-length map, so it can be read
/// only after every map entry has been consumed.
/// </summary>
public class DreamIslandLuckyFireWork
{
    public bool m_bStart;

    public byte m_nType;
    public uint m_nOwnerID;
    public uint m_nWinner;
    public uint m_nBuildTime;
    public Dictionary<uint, DreamIslandFireWorkResult> m_mapRoleScore;

    public bool DoDecode(NetReadBuffer DataIn)
    {
        m_bStart = DataIn.GetBool();
        m_nType = DataIn.GetByte();
        m_nOwnerID = DataIn.GetUInt();
        m_nWinner = DataIn.GetUInt();
        ushort nCount = DataIn.GetUShort();
        m_mapRoleScore = new Dictionary<uint, DreamIslandFireWorkResult>();
        for (int i = 0; i < nCount; i++)
        {
            uint nRoleID = DataIn.GetUInt();
            DreamIslandFireWorkResult result = new DreamIslandFireWorkResult();
            // Each entry is a uint role ID followed by a DreamIslandFireWorkResult. An entry that
            // reports failure stops decoding there, returning false with m_nBuildTime unread. A
            // repeated role ID makes Dictionary.Add throw.
            if (result.DoDecode(DataIn))
            {
                m_mapRoleScore.Add(nRoleID, result);
            }
            else {
                return false;
            }
        }

        m_nBuildTime = DataIn.GetUInt();

        return true;
    }
}

/// <summary>
/// Four uints read in the order role, rank, value, count. DoDecode returns no status.
/// </summary>
public class FireWorkLuckyReward
{
    public uint m_nRoleID;
    public uint m_nRank;
    public uint m_nValue;
    public uint m_nCount;

    public void DoDecode(NetReadBuffer DataIn)
    {
        m_nRoleID = DataIn.GetUInt();
        m_nRank = DataIn.GetUInt();
        m_nValue = DataIn.GetUInt();
        m_nCount = DataIn.GetUInt();
    }
}


/// <summary>
/// Adds a lucky value and a player record to the reward fields. The lowercase doDecode is a
/// separate method from the inherited DoDecode.
/// </summary>
public class FireWorkLastLuckyInfo : FireWorkLuckyReward
{
    public uint m_nLuckyValue;

    public CRankPlayerInfo m_playerInfo;

    /// <summary>
    /// Reads only m_nLuckyValue and then a new CRankPlayerInfo. The four inherited fields are not
    /// read here.
    /// </summary>
    public void doDecode(NetReadBuffer DataIn)
    {
        m_nLuckyValue = DataIn.GetUInt();
        CRankPlayerInfo rankinfo = new CRankPlayerInfo();
        rankinfo.doDecode(DataIn);
        m_playerInfo = rankinfo;
    }
}

/// <summary>
/// One recorded bet, read in declaration order: role, open time, chosen result, actual result and
/// cost.
/// </summary>
public class DreamIslandGuessBetResult
{
    public uint m_nRoleID;
    public uint m_nOpenTime;
    public byte m_nBetResult;

    public byte m_nRealResult;
    public uint m_nCost;

    public bool DoDecode(NetReadBuffer DataIn)
    {
        m_nRoleID = DataIn.GetUInt();
        m_nOpenTime = DataIn.GetUInt();
        m_nBetResult = DataIn.GetByte();
        m_nRealResult = DataIn.GetByte();
        m_nCost = DataIn.GetUInt();
        return true;
    }
}
/// <summary>
/// One bettor's stake: the amount, the name, then a map from ushort index to uint cost.
/// </summary>
public class DreamIslandGuessBetRole
{
    public uint m_nAmount;
    public string m_strName;
    public Dictionary<ushort, uint> m_mapJetton;

    public bool DoDecode(NetReadBuffer DataIn)
    {
        m_nAmount = DataIn.GetUInt();
        m_strName = DataIn.GetUTF8String();
        ushort nCount = DataIn.GetUShort();
        m_mapJetton = new Dictionary<ushort, uint>();
        // With a count of 2, the reader takes index, cost, index, cost. A repeated index makes
        // Dictionary.Add throw.
        for (int i = 0; i < nCount; i++)
        {
            ushort nIndex = DataIn.GetUShort();
            uint nCost = DataIn.GetUInt();
            m_mapJetton.Add(nIndex, nCost);
        }

        return true;
    }
}

/// <summary>
/// Maps a uint role ID to that role's DreamIslandGuessBetRole.
/// </summary>
public class DreamIslandGuessGambleInfo
{
    public Dictionary<uint, DreamIslandGuessBetRole> m_mapJettonInfo;

    public bool DoDecode(NetReadBuffer DataIn)
    {
        ushort nCount = DataIn.GetUShort();
        m_mapJettonInfo = new Dictionary<uint, DreamIslandGuessBetRole>();
        for (int i = 0; i < nCount; i++)
        {
            uint nRoleID = DataIn.GetUInt();
            DreamIslandGuessBetRole data = new DreamIslandGuessBetRole();
            // An entry is added only when its DoDecode returns true, which the shown
            // DreamIslandGuessBetRole.DoDecode always does.
            if (data.DoDecode(DataIn))
            {
                m_mapJettonInfo.Add(nRoleID, data);
            }
        }

        return true;
    }
}

/// <summary>
/// State of one bet type: fixed header fields, four amounts, then two string-keyed maps. m_nRound
/// and m_nResult are strings despite the n prefix, and m_nLoss is read as a signed int.
/// </summary>
public class DreamIslandGuessBetType
{
    public ushort m_nIndex;
    public byte m_nBetType;

    public uint m_nOpentime;
    public uint m_nEndTime;

    public string m_nRound;

    public uint m_nTotalAmount;
    public uint m_nBotAmount;
    public string m_nResult;
    public int m_nLoss;

    public uint m_nNextBotBetTime;
    public uint m_nTuznZiAmount;
    public uint m_nDrawAmount; 
    public uint m_nSongZiAmount;

    public Dictionary<string, DreamIslandGuessGambleInfo> m_mapBetNum;

    public Dictionary<string, DreamIslandGuessBetRole> m_mapBotBetNum; 

    public bool DoDecode(NetReadBuffer DataIn)
    {
        m_nIndex = DataIn.GetUShort();
        m_nBetType = DataIn.GetByte();

        m_nOpentime = DataIn.GetUInt();
        m_nEndTime = DataIn.GetUInt();

        m_nRound = DataIn.GetUTF8String();

        m_nTotalAmount = DataIn.GetUInt();
        m_nBotAmount = DataIn.GetUInt();
        m_nResult = DataIn.GetUTF8String();
        m_nLoss = DataIn.GetInt();

        m_nNextBotBetTime = DataIn.GetUInt();
        m_nTuznZiAmount = DataIn.GetUInt();
        m_nDrawAmount = DataIn.GetUInt();
        m_nSongZiAmount = DataIn.GetUInt();

        // Player bets: a ushort count, then for each entry a string key and a nested
        // DreamIslandGuessGambleInfo. That nested record holds its own per-role map, so this level
        // is a map of maps.
        m_mapBetNum = new Dictionary<string, DreamIslandGuessGambleInfo>();
        ushort nCount = DataIn.GetUShort();
        for (int i = 0; i < nCount; i++)
        {
            string szNum = DataIn.GetUTF8String();
            DreamIslandGuessGambleInfo data = new DreamIslandGuessGambleInfo();
            if (data.DoDecode(DataIn))
            {
                m_mapBetNum.Add(szNum, data);
            }
        }

        // Bot bets use a flatter layout, where each string key maps directly to one
        // DreamIslandGuessBetRole. The count variable is reused and read again here.
        m_mapBotBetNum = new Dictionary<string, DreamIslandGuessBetRole>();
        nCount = DataIn.GetUShort();
        for (int i = 0; i < nCount; i++)
        {
            string szNum = DataIn.GetUTF8String();
            DreamIslandGuessBetRole data = new DreamIslandGuessBetRole();
            if (data.DoDecode(DataIn))
            {
                m_mapBotBetNum.Add(szNum, data);
            }
        }


        return true;
    }
}

/// <summary>
/// The previous round's bet type and result, read as two bytes.
/// </summary>
public class DreamIslandGuessBetLastRound
{
    public byte m_nBetType;
    public byte m_nResult;

    public bool DoDecode(NetReadBuffer DataIn)
    {
        m_nBetType = DataIn.GetByte();
        m_nResult = DataIn.GetByte();
        return true;
    }
}

/// <summary>
/// Data holder with no decode method of its own.
/// </summary>
public class GuessBetLoadDB
{
    public uint m_nOpenTime;            // 下注开始时间
    public uint m_nEndTime;             // 下注结束时间

    public uint m_nMaxCount;

    public List<DreamIslandGuessBetResult> m_listLastBetResult;
}

/// <summary>
/// Root of the guess-bet snapshot. Its three maps are private and filled only by DoDecode.
/// </summary>
public class DreamIslandGuessBet
{
    public ushort m_nTermID;
    public ushort m_nCurentID;

    public DreamIslandGuessBetLastRound m_lastRoundInfo;

    private Dictionary<byte, int> m_mapLastLoss;

    private Dictionary<ushort, DreamIslandGuessBetType> m_mapGuessBet;

    private Dictionary<uint, List<DreamIslandGuessBetResult>> m_mapLastBetResult;

    /// <summary>
    /// Reads, in order: term and current IDs, the last round, the loss map, the bet-type map and
    /// the past-result map.
    /// </summary>
    public bool DoDecode(NetReadBuffer DataIn)
    {
        m_nTermID = DataIn.GetUShort();
        m_nCurentID = DataIn.GetUShort();

        DreamIslandGuessBetLastRound lastround = new DreamIslandGuessBetLastRound();
        lastround.DoDecode(DataIn);
        m_lastRoundInfo = lastround;

        m_mapLastLoss = new Dictionary<byte, int>();
        // The loss count is read as a signed short, unlike the ushort counts elsewhere, so a value
        // of 0 or below skips the loop. Each entry is a byte type followed by a signed int loss.
        int nLossCount = DataIn.GetShort(); 
        for (int i = 0; i < nLossCount; i++)
        {
            byte nType =  DataIn.GetByte();
            int nLoss = DataIn.GetInt();
            m_mapLastLoss.Add(nType, nLoss);
        }

        m_mapGuessBet = new Dictionary<ushort, DreamIslandGuessBetType>();

        // Each bet-type entry carries its ushort key before the DreamIslandGuessBetType body. That
        // body starts with its own m_nIndex, so the index appears twice on the wire.
        int nCount = DataIn.GetUShort();
        for (int i = 0; i < nCount; i++)
        {
            ushort nIndex = DataIn.GetUShort();
            DreamIslandGuessBetType betType = new DreamIslandGuessBetType();
            if (betType.DoDecode(DataIn))
            {
                m_mapGuessBet.Add(nIndex, betType);
            }
        }

        // Past results are grouped by open time: a uint key, a ushort size, then that many
        // DreamIslandGuessBetResult records. Two groups of sizes 3 and 0 give one three-element
        // list and one empty list.
        m_mapLastBetResult = new Dictionary<uint, List<DreamIslandGuessBetResult>>();
        nCount = DataIn.GetUShort();
        for (int i =0; i < nCount; i++)
        {
            uint nOpentime = DataIn.GetUInt();  // 下注开始时间

            List<DreamIslandGuessBetResult> listResult = new List<DreamIslandGuessBetResult>();

            ushort nSize = DataIn.GetUShort();
            for (int j = 0; j < nSize; j++)
            {
                DreamIslandGuessBetResult resultInfo = new DreamIslandGuessBetResult();
                if (resultInfo.DoDecode(DataIn))
                {
                    listResult.Add(resultInfo);
                }
            }

            // A repeated open time makes Dictionary.Add throw, which ends the decode.
            m_mapLastBetResult.Add(nOpentime, listResult);
        }



        return true;
    }
}
}
