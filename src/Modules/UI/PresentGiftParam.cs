/*
 * Carries the receiver id and present id that UI_MasterGiftWnd.CreateUI hands to the gift window
 * as its window data.
 */
using ClientData;
using UnityEngine;
using JallaRa;
using Common.Messenger;

namespace Modules.UI
{
    public class PresentGiftParam
    {
        public PresentGiftParam(uint receiverId, uint presentId)
        {
            this.receiverId = receiverId;
            this.presentId = presentId;
        }

        public uint receiverId;
        public uint presentId;
    } 
}
