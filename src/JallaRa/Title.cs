/*
 * Holds the player's title records and the messages that change them. These are a request to equip
 * a title by ID, a push listing removed title IDs and updated records, and the equip reply with a
 * result code and title ID. TitleData decodes one record and can be copied from another through
 * its copy constructor or Update.
 */
using UnityEngine;
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class TitleData
    {
        public ushort m_nTitleID;//称号ID
        public uint m_nGetTime;//称号获取时间
        public uint m_nExpireTime;//称号到期时间
        public bool m_bEquiped;//是否佩戴

        /// <summary>
        /// Reads the ID, obtain time, expiry time and equipped flag in wire order.
        /// </summary>
        public void doDecode(NetReadBuffer DataIn)
        {
            m_nTitleID = DataIn.GetUShort();
            m_nGetTime = DataIn.GetUInt();
            m_nExpireTime = DataIn.GetUInt();
            m_bEquiped = DataIn.GetBool();
        }
        /// <summary>
        /// Constructor used before decoding; fields stay zero or false until doDecode or Update
        /// runs.
        /// </summary>
        public TitleData()
        {

        }
        /// <summary>
        /// Copy constructor. A null source leaves every field at its default.
        /// </summary>
        public TitleData(TitleData data)
        {
            if (data != null)
            {
                Update(data);
            }
        }
        public void Update(TitleData data)
        {
            if (data != null)
            {
                m_nTitleID = data.m_nTitleID;
                m_nGetTime = data.m_nGetTime;
                m_nExpireTime = data.m_nExpireTime;
                m_bEquiped = data.m_bEquiped;
            }
        }
    }

    public class GameMsg_C2S_EquipTitle : GameMsgBase
    {
        readonly ushort m_nTitleID;
        public GameMsg_C2S_EquipTitle(ushort titleId) : base(GameMsgType.MSG_C2S_EquipTitle)
        {
            m_nTitleID = titleId;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nTitleID);
            return true;
        }
    }

    public class GameMsg_S2C_UpdateTitleRes : GameMsgBase
    {
        public readonly List<ushort> ListDelete = new List<ushort>();
        public readonly List<TitleData> _listUpdate = new List<TitleData>();

        GameMsg_S2C_UpdateTitleRes() : base(GameMsgType.MSG_S2C_UpdateTitleRes)
        {
        }

        public static GameMsg_S2C_UpdateTitleRes CreateMsg()
        {
            return new GameMsg_S2C_UpdateTitleRes();
        }

        /// <summary>
        /// Reads the deleted IDs first, then the updated records; each section has a ushort count
        /// prefix. Entries are appended, so each message needs a fresh instance from CreateMsg.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            ushort nNum = DataIn.GetUShort();
            for (int i = 0; i < nNum; ++i)
            {
                ListDelete.Add(DataIn.GetUShort());
            }
            nNum = DataIn.GetUShort();
            for (int i = 0; i < nNum; ++i)
            {
                TitleData member = new TitleData();
                member.doDecode(DataIn);
                _listUpdate.Add(member);
            }
            return true;
        }
    }

    public class GameMsg_S2C_EquipTitleRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public ushort m_nTitleID;

        GameMsg_S2C_EquipTitleRes() : base(GameMsgType.MSG_S2C_EquipTitleRes)
        {
        }

        public static GameMsg_S2C_EquipTitleRes CreateMsg()
        {
            return new GameMsg_S2C_EquipTitleRes();
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // The result code comes before the title ID on the wire.
            m_nMsgCode = DataIn.GetUInt();
            m_nTitleID = DataIn.GetUShort();
            return true;
        }
    }
}
