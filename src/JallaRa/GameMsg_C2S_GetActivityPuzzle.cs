/*
 * Supports a puzzle activity through three request and reply pairs: fetching state, opening a
 * position and claiming a reward. Every reply begins with a uint result code. The state reply adds
 * a uint record and a counted list of reward bytes, the open reply returns a uint record, and the
 * claim reply echoes the reward id. The open and claim requests each send a single byte, so
 * positions and reward ids are limited to 0 to 255.
 */
using UnityEngine;
using JallaRa.Network;

namespace JallaRa
{
    //请求信息
    public class GameMsg_C2S_GetActivityPuzzle : GameMsgBase
    {
        public GameMsg_C2S_GetActivityPuzzle()
            : base(GameMsgType.MSG_C2S_GetActivityPuzzle)
        {
        }
    }

    //返回信息
    public class GameMsg_S2C_GetActivityPuzzleRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public uint m_bitRecord;
        public int[] m_setReward;

        public static GameMsg_S2C_GetActivityPuzzleRes CreateMsg()
        {
            return new GameMsg_S2C_GetActivityPuzzleRes();
        }

        public GameMsg_S2C_GetActivityPuzzleRes() : base(GameMsgType.MSG_S2C_GetActivityPuzzleRes)
        {
        }


        public override bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_bitRecord = DataIn.GetUInt();
            ushort nCount = DataIn.GetUShort();
            // Sized from the ushort count before reading, so a zero count yields an empty array
            // rather than null.
            m_setReward = new int[nCount];
            for(int i = 0; i<nCount; ++i)
            {
                // Each entry is one byte widened to int, so stored values range from 0 to 255 even
                // though the array is typed int.
                m_setReward[i] = DataIn.GetByte();
            }
            return true;
        }
    }

    //请求信息
    public class GameMsg_C2S_GetActivityPuzzleOpen : GameMsgBase
    {
        public byte m_nPos;
        public GameMsg_C2S_GetActivityPuzzleOpen(byte pos)
            : base(GameMsgType.MSG_C2S_GetActivityPuzzleOpen)
        {
            m_nPos = pos;
        }
        public override bool doEncode(Network.Utility.NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nPos);
            return true;
        }
    }

    //返回信息
    public class GameMsg_S2C_GetActivityPuzzleOpenRes : GameMsgBase
    {
        public uint m_nMsgCode;
        /// <summary>
        /// Same width as the state reply's record field, a four-byte uint read after the code.
        /// </summary>
        public uint m_nRecord;

        public static GameMsg_S2C_GetActivityPuzzleOpenRes CreateMsg()
        {
            return new GameMsg_S2C_GetActivityPuzzleOpenRes();
        }

        public GameMsg_S2C_GetActivityPuzzleOpenRes() : base(GameMsgType.MSG_S2C_GetActivityPuzzleOpenRes)
        {
        }
        public override bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            m_nRecord = DataIn.GetUInt();
            return true;
        }
    }

    //拼图奖励领取
    public class GameMsg_C2S_GetActivityPuzzleReward : GameMsgBase
    {
        public byte m_nRewardID;
        public GameMsg_C2S_GetActivityPuzzleReward(byte rewardID)
            : base(GameMsgType.MSG_C2S_GetActivityPuzzleReward)
        {
            m_nRewardID = rewardID;
        }
        public override bool doEncode(Network.Utility.NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nRewardID);
            return true;
        }
    }

    //领取拼图奖励
    public class GameMsg_S2C_GetActivityPuzzleRewardRes : GameMsgBase
    {
        public uint m_nMsgCode;
        public int m_nRewardID;

        public static GameMsg_S2C_GetActivityPuzzleRewardRes CreateMsg()
        {
            return new GameMsg_S2C_GetActivityPuzzleRewardRes();
        }

        public GameMsg_S2C_GetActivityPuzzleRewardRes() : base(GameMsgType.MSG_S2C_GetActivityPuzzleRewardRes)
        {
        }
        public override bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            m_nMsgCode = DataIn.GetUInt();
            // The reward id arrives as one byte and is widened to int, matching the single byte
            // the claim request sends.
            m_nRewardID = DataIn.GetByte();
            return true;
        }
    }

}//end namespace
