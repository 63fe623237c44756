/*
 * Exposes one Start entry point that takes a byte mode index and a list of item data.
 */
using ClientData;
using System.Collections.Generic;
using JallaRa.Network.Utility;

namespace Room
{
    public class ShowBronzeManager
    {
        public void Start(byte modeIndex, List<ClientItemData> itemList)
        {
        }
    }
}
