/*
 * Requests magic-array data with an empty payload and decodes the reply: an int m_nCountDown
 * followed by a ushort-counted list of SpriteMagicArrayInfo slots. Each slot decodes a byte
 * position, a bool and a string from the shared buffer, so the slots must be read one after
 * another in wire order.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    //获取魔法之阵信息
    public class GameMsg_C2S_Sprite_GetMagicArrayList : GameMsgBase
    {
        public GameMsg_C2S_Sprite_GetMagicArrayList() : base(GameMsgType.MSG_C2S_Sprite_GetMagicArrayList)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
    }

    /// <summary>
    /// One record per slot; m_strSpriteID is read with GetPerfixString and stays null until
    /// doDecode runs.
    /// </summary>
    public class SpriteMagicArrayInfo
    {
        public byte m_nPos = 0;
        public bool m_bLocked = false;
        public string m_strSpriteID;

        public bool doDecode(NetReadBuffer DataIn)
        {
            m_nPos = DataIn.GetByte();
            m_bLocked = DataIn.GetBool();
            m_strSpriteID = DataIn.GetPerfixString();
            return true;
        }
    }

    public class GameMsg_S2C_Sprite_GetMagicArrayListRes : GameMsgBase
    {
        public int m_nCountDown;
        public List<SpriteMagicArrayInfo> m_listSprites = new List<SpriteMagicArrayInfo>();

        public GameMsg_S2C_Sprite_GetMagicArrayListRes() : base(GameMsgType.MSG_S2C_Sprite_GetMagicArrayListRes)
        {
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn == null)
                return false;

            // m_nCountDown is a signed int, so negative values are kept as they are.
            m_nCountDown = DataIn.GetInt();
            // Each loop pass adds one slot, and a count of 0 leaves the list empty.
            ushort count = DataIn.GetUShort();
            for (int i = 0; i < count; i++)
            {
                SpriteMagicArrayInfo info = new SpriteMagicArrayInfo();
                info.doDecode(DataIn);
                m_listSprites.Add(info);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            GameMsg_S2C_Sprite_GetMagicArrayListRes msg = new GameMsg_S2C_Sprite_GetMagicArrayListRes();
            return msg;
        }
    }
}
