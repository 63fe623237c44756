/*
 * Sends the couple hide flag through the shared Net property, first storing the reply handler in
 * Processer's OnCoupleHideRes.
 */
using System;

namespace JallaRa
{
    public partial class CClientCore
    {
        public void SendCoupleHide(bool isHide, Action<GameMsg_S2C_CoupleHideRes> onReturn)
        {
            GameMsg_C2S_CoupleHide msg = new GameMsg_C2S_CoupleHide();
            msg.m_Hide = isHide;
            Processer.OnCoupleHideRes = onReturn;
            Net.SendMessage(msg);
        }
    }
}
