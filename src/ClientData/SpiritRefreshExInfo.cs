/*
 * Describes an evolution request: the spirit to evolve and the materials spent on it. Each
 * material is either a whole spirit or an amount from one item stack, and isSpirit tells which of
 * the two payload fields is meaningful.
 */
using System.Collections.Generic;

using UnityEngine;

using Modules.UI;

namespace ClientData
{
    public class SpiritEvolutionInfo
    {
        public ClientSpiritData targetSpirit;
        public List<ClientSpiritEvolutionConsumble> consumables;

        public SpiritEvolutionInfo(ClientSpiritData spiritData, List<ClientSpiritEvolutionConsumble> consumables = null)
        {
            this.targetSpirit = spiritData;
            // A null argument becomes an empty list, so consumables is not null after
            // construction.
            if (consumables == null)
            {
                consumables = new List<ClientSpiritEvolutionConsumble>();
            }

            this.consumables = consumables;
        }
    }

    public class ClientSpiritEvolutionConsumble
    {
        public bool isSpirit;
        /// <summary>
        /// Both payloads start as fresh empty objects, so the unused one is not null; each
        /// constructor replaces only the one it fills.
        /// </summary>
        public ClientSpiritData spiritData = new ClientSpiritData();
        public ClientItemData itemData = new ClientItemData();
        public uint quantityPerStack;
        /// <summary>
        /// Stays -1 for the default and spirit constructors; only the item constructor sets it.
        /// </summary>
        public int stackIndex = -1;


        public ClientSpiritEvolutionConsumble()
        {

        }
        public ClientSpiritEvolutionConsumble(ClientSpiritData data)
        {
            spiritData = data;
            isSpirit = true;
        }

        public ClientSpiritEvolutionConsumble(ClientItemData data, uint amount, int index)
        {
            itemData = data;
            isSpirit = false;
            quantityPerStack = amount;
            stackIndex = index;
        }
    }
}
