/*
 * Public fields only, no methods: sort ID, item ID, count, time and index.
 */
namespace ClientData
{
    public class HomeHouseData
    {
        public uint m_sortID;

        public uint itemID;

        public uint count;

        public int time;

        public int indexID;
    }
}
