/*
 * Decodes a server push that lists sprites: a ushort count followed by that many SpriteBase
 * records, each decoding itself in order from the shared buffer.
 */
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class GameMsg_S2C_Sprite_SyncSelfSprites : GameMsgBase
    {
        public List<SpriteBase> m_vectSprites = new List<SpriteBase>();

        public GameMsg_S2C_Sprite_SyncSelfSprites() : base(GameMsgType.MSG_S2C_Sprite_SyncSelfSprites)
        {
          
        }

        /// <summary>
        /// Returns false on a null buffer, and a count of 0 yields an empty m_vectSprites; entries
        /// are appended, so each message needs a fresh instance such as CreateMsg returns.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            if (DataIn == null)
                return false;
            ushort count = DataIn.GetUShort();
            for (int i = 0; i < count; i++)
            {
                SpriteBase element = new SpriteBase();
                element.doDecode(DataIn);
                m_vectSprites.Add(element);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            GameMsg_S2C_Sprite_SyncSelfSprites msg = new GameMsg_S2C_Sprite_SyncSelfSprites();
            return msg;
        }
    }
}
