/*
 * Request carrying two decompose code strings, with the new code written before the old one.
 */
using JallaRa.Network.Utility;
using JallaRa.Network;


namespace JallaRa
{
    public class MSG_C2S_Item_DecomposeCode : GameMsgBase
    {

        public string m_strNewCode;
        public string m_strOldCode;
        #region  定义
        public MSG_C2S_Item_DecomposeCode() : base(GameMsgType.MSG_C2S_Item_DecomposeCode) { }
 

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // Order matters on the wire: new code first, old code second.
            DataOut.PutString(m_strNewCode);
            DataOut.PutString(m_strOldCode);
            return true;
        }

        #endregion 定义
    }//class MSG_C2S_Item_DecomposeCode
}
