/*
 * Registers the dance group fight info handler on danceCompanyProgresser; the caller-built info
 * request is sent separately and stores nothing.
 */
using System;

namespace JallaRa
{
    public partial class CClientCore
    {

        public void RegMsgDanceGroupFightGetInfo(Action<GameMsg_S2C_DanceGroupFight_SyncInfo> onReturn)
        {
            CGameClient.Singleton.danceCompanyProgresser.OnDanceGroupFightSyncInfo = onReturn;
        }

        public void SendMsgDanceGroupFightGetInfo(GameMsg_C2S_DanceGroupFight_GetInfo msg)
        {
            CGameClient.Singleton.net.SendMessage(msg);
        }
    }
}
