
/*
 * Pairs a task reward's item ID with its count; both are set once by the constructor and exposed
 * through read-only properties.
 */
namespace ClientData
{
    public class TaskRewardItem
    {

        private uint m_RewardId;
        private uint m_RewardCount;

        public uint RewardId
        {
            get{ return m_RewardId; }
        }
        public uint RewardCount
        {
            get{ return m_RewardCount; }
        }

        public TaskRewardItem(uint id, uint count)
        {
            m_RewardId = id;
            m_RewardCount = count;
        }
    }
}
