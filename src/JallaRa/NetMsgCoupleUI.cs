/*
 * Carries couple data between client and server. It covers a pushed couple record guarded by a
 * presence flag, a list of rings in use, and a lookup request by target role whose reply holds the
 * record and its diary. It also covers single-field updates to intimacy and name, and a request
 * and notification for changing a declaration of love. Decoders build CCoupleInfo, CoupleDiary and
 * CoupleUsedRing from the same buffer in sequence, so each relies on those classes reading exactly
 * their own fields.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;


namespace JallaRa
{
    public class GameMSG_S2C_PushCoupleInfo : GameMsgBase
    {
        public bool m_haveCouple;
        public CCoupleInfo m_coupleInfo;
        public GameMSG_S2C_PushCoupleInfo() : base(GameMsgType.MSG_S2C_PushCoupleInfo)
        {
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_haveCouple = DataIn.GetBool();
            // When the flag is false no record follows and m_coupleInfo stays null, so readers
            // must check m_haveCouple first.
            if(m_haveCouple)
            {
                m_coupleInfo = new CCoupleInfo(DataIn);
            }
            return true;
        }

        public static GameMSG_S2C_PushCoupleInfo CreateMsg()
        {
            return new GameMSG_S2C_PushCoupleInfo();
        }
    }
    public class GameMsg_S2C_SyncUsedRing : GameMsgBase
    {
        /// <summary>
        /// The list is created with the message and only appended to, so a second decode on the
        /// same instance would add to the earlier entries.
        /// </summary>
        public List<CoupleUsedRing> m_listRing = new List<CoupleUsedRing>();
        public GameMsg_S2C_SyncUsedRing() : base(GameMsgType.MSG_S2C_SyncUsedRing) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // A ushort count prefix gives 0 to 65535 rings; each ring reads its own item ID,
            // partner ID and name before the next one begins.
            var count = DataIn.GetUShort();
            for (int i = 0; i < count; i++)
            {
                CoupleUsedRing ring = new CoupleUsedRing();
                ring.DoDecode(DataIn);
                m_listRing.Add(ring);
            }
            return true;
        }

        public static GameMsg_S2C_SyncUsedRing CreateMsg()
        {
            return new GameMsg_S2C_SyncUsedRing();
        }
    }
    public class GameMsg_C2S_GetCoupleInfo : GameMsgBase
    {
        uint m_targetId;
        public GameMsg_C2S_GetCoupleInfo(uint targetId) : base(GameMsgType.MSG_C2S_GetCoupleInfo) {
            m_targetId = targetId;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // With a null buffer nothing is written, but the method still reports success.
            if (DataOut != null)
            {
                DataOut.PutUInt(m_targetId);
            }

            return true;
        }
    }

    public class GameMSG_S2C_GetCoupleInfoResult : GameMsgBase
    {
        public CCoupleInfo m_coupleInfo;
        public CoupleDiary m_coupleDiary;
        public GameMSG_S2C_GetCoupleInfoResult() : base(GameMsgType.MSG_S2C_GetCoupleInfoResult)
        {
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // There is no presence flag here: the couple record is always decoded, followed at
            // once by the diary record.
            m_coupleInfo = new CCoupleInfo(DataIn);
            m_coupleDiary = new CoupleDiary();
            m_coupleDiary.DoDecode(DataIn);
            return true;
        }

        public static GameMSG_S2C_GetCoupleInfoResult CreateMsg()
        {
            return new GameMSG_S2C_GetCoupleInfoResult();
        }
    }
    public class GameMSG_S2C_UpdateCoupleIntimacy : GameMsgBase
    {
        public uint m_nIntimacy;
        public GameMSG_S2C_UpdateCoupleIntimacy() : base(GameMsgType.MSG_S2C_UpdateCoupleIntimacy)
        {
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Read as unsigned, while CCoupleInfo keeps intimacy as a signed int, so copying it
            // across needs an explicit conversion.
            m_nIntimacy = DataIn.GetUInt();
            return true;
        }

        public static GameMSG_S2C_UpdateCoupleIntimacy CreateMsg()
        {
            return new GameMSG_S2C_UpdateCoupleIntimacy();
        }
    }

    public class GameMSG_S2C_UpdateCoupleName : GameMsgBase
    {
        public string m_strNewName;

        public GameMSG_S2C_UpdateCoupleName() : base(GameMsgType.MSG_S2C_UpdateCoupleName) { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // The new name is read with the UTF-8 reader, the same one used for names in the
            // couple record.
            m_strNewName = DataIn.GetUTF8String();
            return true;
        }

        public static GameMSG_S2C_UpdateCoupleName CreateMsg()
        {
            return new GameMSG_S2C_UpdateCoupleName();
        }
    }
    public class GameMSG_C2S_ChangeLoveDeclaration:GameMsgBase
    {
        uint m_nDBIndexID;
        string m_strLoveDeclaration;
        public GameMSG_C2S_ChangeLoveDeclaration(uint dbIndexID, string strLoveDeclaration):base(GameMsgType.MSG_C2S_ChangeLoveDeclaration)
        {
            m_nDBIndexID = dbIndexID;
            m_strLoveDeclaration = strLoveDeclaration;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // Writes the couple DB index first, then the new declaration through PutString.
            DataOut.PutUInt(m_nDBIndexID);
            DataOut.PutString(m_strLoveDeclaration);
            return true;
        }
    }
    public class GameMSG_S2C_NotifyChangeLoveDeclaration:GameMsgBase
    {
        public uint m_nDBIndexID;                 // 此次更改情侣ID
        public uint m_nRoleID;                          // 此次更改角色ID
        public string m_strLoveDeclaration;            // 此次更改角色的爱的宣言

        public GameMSG_S2C_NotifyChangeLoveDeclaration():base(GameMsgType.MSG_S2C_NotifyChangeLoveDeclaration)
        {

        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // The role ID identifies which partner's declaration changed; CCoupleInfo.IsMale can
            // tell which side that is.
            m_nDBIndexID = DataIn.GetUInt();
            m_nRoleID = DataIn.GetUInt();
            m_strLoveDeclaration = DataIn.GetUTF8String();
            return true;
        }

        public static GameMSG_S2C_NotifyChangeLoveDeclaration CreateMsg()
        {
            return new GameMSG_S2C_NotifyChangeLoveDeclaration();
        }
    }
}
