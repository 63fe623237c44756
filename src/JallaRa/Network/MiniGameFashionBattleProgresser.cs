/*
 * Implements the message-processor interface without handling anything: it registers no
 * constructors, ignores every dispatched message, and reports false for every message id.
 */
using UnityEngine;
using UnityEngine.Events;
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa.Network
{
    public class MiniGameFashionBattleProgresser : IMsgProcesser
    {

        public void RegMsgConstruct()
        {
        }

        public void DispatchMsg(GameMsgBase msg)
        {
        }

        public void RemoveAllHandle()
        {
        }


        public bool ContainsMsgProcesser(ushort msgId)
        {
            return false ;
        }
    }
}
