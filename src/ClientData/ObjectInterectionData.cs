/*
 * Plain data holder with public fields and no behaviour of its own.
 */
namespace ClientData
{
    public class ObjectInterectionData
    {
        public uint m_RoleID;
        public uint m_Index;
        public byte m_PlayerIndex;
        public bool m_IsSetting;
    }
}
