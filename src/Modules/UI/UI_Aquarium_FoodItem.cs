/*
 * Food object attached to each dropped food clone: the first EatFood call sends a one-unit eat
 * request for the given owner and fish and returns true.
 */
namespace Modules.UI
{
    using ClientData;
    using UnityEngine;
    using JallaRa;
    using JallaRa.Network;
    using JallaRa.Network.Utility;

    public class UI_Aquarium_FoodItem : MonoBehaviour
    {
        private bool haveEat;

        public bool EatFood(uint playerID, long fishID)
        {
            if (this.haveEat)
            {
                return false;
            }
            GameMsg_C2S_Eat msg = new GameMsg_C2S_Eat();
            msg.m_nOwnerID = playerID;
            msg.m_nFishID = fishID;
            msg.m_nCount = 1;
            CSingleton<ClientFish>.Singleton.SendFishEat(msg);
            // Set after sending, so any later call on this instance returns false without sending
            // a second request.
            this.haveEat = true;
            return true;
        }
    }
}
