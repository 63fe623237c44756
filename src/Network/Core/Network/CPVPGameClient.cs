/*
 * Runs the PVP message loop. Init builds the message map, adds the connect processor and then the
 * progress processor, has each register its message constructors, and then creates and starts the
 * TCP connection. PvpTcpConnect's callbacks fill the shared msgQueue. Update drains that queue and
 * then lets the connection send pending messages. Each queued message goes to the first processor
 * that claims its id, and a message no processor claims is only logged as a warning.
 */
using System.Collections.Generic;
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace Network.Core.Network
{
    public class CPVPGameClient:CSingleton<CPVPGameClient>
    {
        public PvpMsgMap msgMap;
        public PvpTcpConnect net;
        public ConnectMsgProcesser connectProcesser;
        public PVPProgresser PvpProgresser;
        private bool isMsgProcess;
        /// <summary>
        /// Filled by PvpTcpConnect's connect, receive and disconnect callbacks and emptied only by
        /// ProcessMsg.
        /// </summary>
        public Queue<GameMsgBase> msgQueue = new Queue<GameMsgBase>();
        private List<IMsgProcesser> msgProcessers = new List<IMsgProcesser>();
        
        public void Init()
        {
            this.msgMap = new PvpMsgMap();
            this.msgQueue.Clear();
            this.msgProcessers.Clear();
            this.connectProcesser = new ConnectMsgProcesser();
            this.msgProcessers.Add(this.connectProcesser);
            this.PvpProgresser = new PVPProgresser();
            this.msgProcessers.Add(this.PvpProgresser);
            // Constructors are registered for both processors before the connection object exists.
            using (List<IMsgProcesser>.Enumerator enumerator = this.msgProcessers.GetEnumerator())
            {
                while (enumerator.MoveNext())
                    enumerator.Current.RegMsgConstruct();
            }
            this.net = new PvpTcpConnect();
            this.net.InitServerConnect();
        }
        
        public void Update()
        {
            this.ProcessMsg();
            this.net.TrySendMsg();
        }
        
        private void ProcessMsg()
        {
            while (this.msgQueue.Count > 0)
            {
                GameMsgBase msg = this.msgQueue.Dequeue();
                // Reset for every message so that an earlier match cannot hide the warning for an
                // unclaimed one.
                this.isMsgProcess = false;
                for (int index = 0; index < this.msgProcessers.Count; ++index)
                {
                    if (this.msgProcessers[index].ContainsMsgProcesser(msg.MsgId))
                    {
                        this.isMsgProcess = true;
                        this.msgProcessers[index].DispatchMsg(msg);
                        // The first claiming processor wins, so the add order in Init (connect
                        // before progress) settles any id that both processors claim.
                        break;
                    }
                }
                if (!this.isMsgProcess)
                    CSingleton<CTrace>.Singleton.warn("can't find PvpMsgMap processer. msg type = {0}, msg id = {1}", msg.Type, msg.MsgId);
            }
        }
    }
}
