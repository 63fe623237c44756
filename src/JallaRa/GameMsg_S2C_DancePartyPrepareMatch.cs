#region <文件信息>
/****************************************************
    文件：GameMsg_S2C_DancePartyPrepareMatch.cs
    日期：2017/09/26
    功能：大神派对准备匹配
*****************************************************/
#endregion

using System;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 开始大神派对匹配（客户端进入选曲房间）回复
    /// </summary>
    public class GameMsg_S2C_DancePartyPrepareMatch : GameMsgBase
    {
        public RoomInfo m_RoomInfo = new RoomInfo();
        public byte m_chPlayScene;       // 跳舞场景
        public short m_nPlayMusic;      // 跳舞音乐，为了兼容现有的侠舞派对玩法，造一份备用数据
        public byte m_chPlayMode;    // 游戏过程玩法
        public byte m_chPlayLevel;      // 游戏难度
        public String m_strCheckKey;  //大神派对匹配帐号验证码
        //括容接口
        public GameMsg_S2C_DancePartyPrepareMatch()
            : base(GameMsgType.MSG_S2C_DancePartyPrepareMatch)
        {

        }
        /// <summary>
        /// Reads the room first, then the play settings, then the check key. RoomInfo.doDecode
        /// consumes a variable amount because of its counted lists, so the trailing fields can be
        /// found only after the whole room has been read.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_RoomInfo.doDecode(DataIn);
            m_chPlayScene = DataIn.GetByte();
            // The music ID arrives here as a signed 16-bit value, unlike the uint used in
            // DanceInfo.
            m_nPlayMusic = DataIn.GetShort();
            m_chPlayMode = DataIn.GetByte();     // 游戏过程玩法
            m_chPlayLevel = DataIn.GetByte();      // 游戏难度
            // This length-prefixed string is read last; anything after it in the packet stays
            // unread.
            m_strCheckKey = DataIn.GetPerfixString();

            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DancePartyPrepareMatch();
        }
    }
}
