/*
 * Holds a slot's position, lock flag and spirit ID string; CompareTo orders slots by ascending Pos
 * byte.
 */
using System;

namespace ClientData
{
    public class ClientSpiritMagicArrayData : IComparable<ClientSpiritMagicArrayData>
    {
        public byte Pos;
        public bool IsLocked;
        public string SpiritSingleID;

        public int CompareTo(ClientSpiritMagicArrayData other)
        {
            return this.Pos.CompareTo(other.Pos);
        }
    }
}
