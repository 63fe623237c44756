/*
 * Passes anti-addiction drop notifications from the network layer to one callback, with their
 * error code, once RegisterMessage has run; the other data-processor hooks do nothing.
 */
using static Common.AppInterface;
using System;
using JallaRa.Network.Utility;

namespace ClientData
{
    public class ClientAntiAddiction : CSingleton<ClientAntiAddiction>, IClentDataProcesser
    {
        public Action<ushort> dropCallBack;

        public void ClearData()
        {
        }

        public void RegisterMessage()
        {
            ClientHandle.AntiAddictionDropNotify((ushort errorCode) =>
            {
                // If no callback is assigned, the error code is dropped without error.
                this.dropCallBack?.Invoke(errorCode);
            });
        }

        public void RemoveMessage()
        {

        }

        public void Update()
        {

        }
    }
}
