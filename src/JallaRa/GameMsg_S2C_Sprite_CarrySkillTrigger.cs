/*
 * Defines a server-to-client notice with no body: decoding reads nothing and always returns true,
 * so the message type is its only information.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
namespace JallaRa
{
    //技能触发
    public class GameMsg_S2C_Sprite_CarrySkillTrigger : GameMsgBase
    {
        public GameMsg_S2C_Sprite_CarrySkillTrigger() : base(GameMsgType.MSG_S2C_Sprite_CarrySkillTrigger)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
		
        /// <summary>
        /// Returns a new instance on each call.
        /// </summary>
        public static GameMsgBase CreateMsg()
        {
            GameMsg_S2C_Sprite_CarrySkillTrigger msg = new GameMsg_S2C_Sprite_CarrySkillTrigger();
            return msg;
        }
    }
}
