/*
 * Plain data records that decode fish state from a NetReadBuffer; the reply messages that own them
 * call their doDecode. FishInfo reads fixed fields and then two ushort-counted sections. RoleFish
 * and OtherRolerFish read a ushort count of entries, each an int64 key followed by a full
 * FishInfo, and store them in a dictionary by that key. Reads are sequential, so each class must
 * consume exactly the bytes written for it or every later field misaligns.
 */
using System.Collections.Generic;

namespace JallaRa
{
    public class FishInfo
    {
        public long m_nFishID;
        public uint m_nFishType;
        public byte m_nHungary;
        public List<int> m_listDrop = new List<int>();
        /// <summary>
        /// Counts are keyed by type, and a repeated type in the stream overwrites the earlier count
        /// rather than adding to it.
        /// </summary>
        public Dictionary<uint, uint> m_mapCollect = new Dictionary<uint, uint>();
        public void doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            m_nFishID = DataIn.GetInt64();
            m_nFishType = DataIn.GetUInt();
            m_nHungary = DataIn.GetByte();


            // Drop item IDs are kept in stream order, including duplicates.
            ushort dropCount = DataIn.GetUShort();
            for (int i = 0; i < dropCount; i++)
            {
                int itemID = DataIn.GetInt();
                m_listDrop.Add(itemID);
            }

            ushort countsize = DataIn.GetUShort();
            for (int i = 0; i < countsize; i++)
            {
                uint type = DataIn.GetUInt();
                uint count = DataIn.GetUInt();
                m_mapCollect[type] = count;
            }
        }





    }

    public class RoleFish
    {
        public byte m_nCurCapacity;
        public byte m_nCollectCount;
        public Dictionary<uint, bool> m_mapHandbook = new Dictionary<uint, bool>();
        public Dictionary<long, FishInfo> m_mapFish = new Dictionary<long, FishInfo>();
        public List<uint> m_setSend = new List<uint>();
        public void doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
             
            m_nCurCapacity = DataIn.GetByte();
            m_nCollectCount = DataIn.GetByte();
            ushort handbooksize = DataIn.GetUShort();
            for (int i = 0; i < handbooksize; i++)
            {
                uint type = DataIn.GetUInt();
                bool seen = DataIn.GetBool();
                m_mapHandbook[type] = seen;
            }
            ushort size = DataIn.GetUShort();
            for (int i = 0; i < size; i++)
            {
                // The int64 key is read before the FishInfo record, which then reads its own
                // m_nFishID from the stream, so the map key and the record's ID come from two
                // separate reads.
                long fishid = DataIn.GetInt64();
                FishInfo info = new FishInfo();
                info.doDecode(DataIn);
                m_mapFish[fishid] = info;
            }

            ushort sendsize = DataIn.GetUShort();
            for (int i = 0; i < sendsize; i++)
            {
                // IDs are appended in stream order, and since this is a List, duplicates are
                // retained.
                uint familyid = DataIn.GetUInt();
                m_setSend.Add(familyid);
            }
 
        }
    }




    public class OtherRolerFish
    {
        public uint m_nRoleID;
        public Dictionary<long, FishInfo> m_mapFish = new Dictionary<long, FishInfo>();

        public void doDecode(JallaRa.Network.Utility.NetReadBuffer DataIn)
        {
            m_nRoleID = DataIn.GetUInt();
            ushort fishCount = DataIn.GetUShort();
            for(int i = 0; i < fishCount; i++)
            {
                long key = DataIn.GetInt64();
                FishInfo info = new FishInfo();
                info.doDecode(DataIn);
                m_mapFish[key] = info;
            }
 

        }

    }

}
