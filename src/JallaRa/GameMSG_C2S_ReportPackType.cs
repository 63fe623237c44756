/*
 * Client-to-server message whose only payload is the int pack type, written by doEncode; the
 * message type is fixed by the base constructor.
 */
namespace JallaRa
{
    //上报包类型
    public class GameMSG_C2S_ReportPackType : Network.GameMsgBase
    {
        public int m_nPackType;		//类型
        public GameMSG_C2S_ReportPackType() : base(Network.GameMsgType.MSG_C2S_ReportPackType)
        {
        }
        public override bool doEncode(Network.Utility.NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_nPackType);
            return true;
        }
    }
}
