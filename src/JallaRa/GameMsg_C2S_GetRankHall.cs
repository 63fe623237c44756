/*
 * Requests the ranking hall and ranking detail pages and decodes their replies. Each result reads
 * a small header and then a ushort-counted list of CRankRowInfo. Each row reads its own header and
 * a ushort-counted list of CRankPlayerInfo, and each player reads a BasePlayerInfo, a model byte
 * and a counted map from slot to ItemDiscolor. Every read is sequential with no field tags, so a
 * row or player that reads one field too many or too few shifts everything after it. The two
 * requests write only fixed-width fields.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// One player inside a ranking row; a row can hold several.
    /// </summary>
    public class CRankPlayerInfo
    {
        public BasePlayerInfo			m_Info = new BasePlayerInfo();							//中榜玩家信息
        public byte						m_ModelID;							//人物模型ID
        public Dictionary<uint, ItemDiscolor> m_ListEquip = new Dictionary<uint, ItemDiscolor>();		//中榜玩家装备列表(部位，装备）

        //括容接口
        public void		doDecode(NetReadBuffer DataIn)
        {
            // A null buffer leaves the object untouched, and nothing tells the caller the read was
            // skipped.
            if (DataIn == null)
                return;
            m_Info.doDecode(DataIn);

            m_ModelID = DataIn.GetByte();
            // The equipment count is a ushort, so there are at most 65535 entries. Each entry is a
            // uint slot key followed by its ItemDiscolor block.
            ushort len = DataIn.GetUShort();
            for(int i = 0; i < len; i ++)
            {
                uint pos = DataIn.GetUInt();
                ItemDiscolor item = new ItemDiscolor();
                item.doDecode(DataIn);
                // Dictionary.Add throws ArgumentException if the same slot arrives twice, which
                // stops the rest of the message's decode.
                m_ListEquip.Add(pos, item);
            }
        }
    };

    public class CRankRowInfo
    {
        public List<CRankPlayerInfo>	m_listPlayersInfo = new List<CRankPlayerInfo>();						//中榜玩家信息数组
        public byte						m_nType;								//排榜类型
        public ushort					m_nRank;								//排名
        public uint						m_nValue;								//玩家属性值

        //括容接口
        public void		doDecode(NetReadBuffer DataIn)
        {
            // Unlike CRankPlayerInfo.doDecode, this method does not check DataIn for null, so it
            // relies on the caller's null check.
            m_nType = DataIn.GetByte();
            m_nRank = DataIn.GetUShort();
            m_nValue = DataIn.GetUInt();
            ushort len = DataIn.GetUShort();
            for(int i = 0; i < len; i ++)
            {
                CRankPlayerInfo info = new CRankPlayerInfo();
                info.doDecode(DataIn);
                m_listPlayersInfo.Add(info);
            }
        }
    };


    /// <summary>
    /// 获取排行榜首页数据
    /// </summary>
    public class GameMsg_C2S_GetRankHall : GameMsgBase
    {
        public byte						m_nDetailType;//2男 3女		//排行榜明细类型--男女大神榜

        public GameMsg_C2S_GetRankHall() : base(GameMsgType.MSG_C2S_Rank_GetHall)
	    {
	    }
	
	    public override bool doEncode(NetWriteBuffer DataOut)
	    {
            DataOut.PutByte(m_nDetailType);
		    return true;
	    }
    };


    /// <summary>
    /// 获取排行榜首页数据回复
    /// </summary>
    public class GameMsg_S2C_GetRankHallResult : GameMsgBase
    {
	    public byte						m_nDetailType	;//2男 3女		//排行榜明细类型--男女大神榜
        public List<CRankRowInfo> m_listRowInfo = new List<CRankRowInfo>();		//排行榜数据

	    public GameMsg_S2C_GetRankHallResult() : base(GameMsgType.MSG_S2C_Rank_GetHallResult)
	    {
	    }

	
	    public override bool doDecode(NetReadBuffer DataIn)
	    {
            // Returns false before reading anything if the buffer is null or the row list has been
            // set to null.
            if (DataIn == null || m_listRowInfo == null)
                return false;
            m_nDetailType = DataIn.GetByte();
            // Rows are appended to m_listRowInfo, so a fresh instance, as CreateMsg supplies,
            // keeps rows from an earlier message out.
            ushort len = DataIn.GetUShort();
            for (int i = 0; i < len; i++)
            {
                CRankRowInfo info = new CRankRowInfo();
                info.doDecode(DataIn);
                m_listRowInfo.Add(info);
            }
		    return true;
	    }
	
	    public static GameMsgBase CreateMsg()
	    {
		    return new GameMsg_S2C_GetRankHallResult();
	    }
    };

    /// <summary>
    /// 请求排行榜明细数据
    /// </summary>
    public class GameMsg_C2S_GetRankDatas : GameMsgBase
    {
	    public byte						m_nDetailType;//2男 3女		//排行榜明细类型--男女大神榜
	    public byte						m_nType = 0;									//3情侣度 7力量 10大神
	    public byte						m_nCount;										//请求数量
	    public ushort					m_nPage;										//页数

	    public GameMsg_C2S_GetRankDatas() : base(GameMsgType.MSG_C2S_Rank_GetDatas)
	    {

	    }

	    public override bool doEncode(NetWriteBuffer DataOut)
	    {
		    // With a null buffer nothing is written, and the method still returns true.
		    if(null != DataOut)
		    {
                DataOut.PutByte(m_nDetailType);
                DataOut.PutByte(m_nType);
                DataOut.PutByte(m_nCount);
                // The page goes out as a ushort after three single bytes. Because m_nCount is a
                // byte, one request asks for at most 255 entries.
                DataOut.PutUShort(m_nPage);
            }
		
		    return true;
	    }
    };


    /// <summary>
    /// 请求排行榜明细数据回复
    /// </summary>
    public class GameMsg_S2C_GetRankDatasResult : GameMsgBase
    {
        public byte						m_nDetailType;//2男 3女		//排行榜明细类型--男女大神榜
        public ushort					myRank;												//当前类型是谁的榜单
        public uint						m_nMyValue;											//我自己的权值
        public ushort					m_nPage;											//页码（0-base）
	    public ushort					m_nTotalCount;										//总数量  七夕活动防止出现下拉自动请求会请求到超出的id
        public List<CRankRowInfo> m_listRowInfo = new List<CRankRowInfo>();					//排行信息列表

        public GameMsg_S2C_GetRankDatasResult() : base(GameMsgType.MSG_S2C_Rank_GetDatasResult)
	    {
	    }

	
	    public override bool doDecode(NetReadBuffer DataIn)
	    {
            // Reads five header fields before the row count: detail type, own rank, own value,
            // page and total count. With a null buffer nothing is read and false is returned.
            if (null != DataIn)
            {
                m_nDetailType = DataIn.GetByte();
                myRank = DataIn.GetUShort();
                m_nMyValue = DataIn.GetUInt();
                m_nPage = DataIn.GetUShort();
                m_nTotalCount = DataIn.GetUShort();
                ushort len = DataIn.GetUShort();
                for (int i = 0; i < len; i++)
                {
                    CRankRowInfo info = new CRankRowInfo();
                    info.doDecode(DataIn);
                    m_listRowInfo.Add(info);
                }

                return true;
            }
            return false;
        }
	
	    /// <summary>
	    /// Returns a new instance on each call so its row list starts empty.
	    /// </summary>
	    public static GameMsgBase CreateMsg()
	    {
		    return new GameMsg_S2C_GetRankDatasResult();
	    }
    };

}
