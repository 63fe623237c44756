/*
 * Lays out a playoff bracket of group icons, one inspector-assigned slot array per round, and
 * answers which slots meet each other in a match. Callers fill each round through the
 * SetGroupIcon_* methods; these also record which icon holds the local player's group, but only
 * for the round that ClientIdol reports as current. The same pairing scheme, where slots 0 and 2
 * meet and slots 1 and 3 meet, runs through GetCompeteGroupId and GetMatchIndex.
 * UI_IdolCompeteMessageManager reads group ids from here when a match marker is clicked.
 */
using ClientData;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_IdolCompeteGroupIconManager : MonoBehaviour
    {
        /// <summary>
        /// Slot arrays per bracket round, assigned in the inspector; their lengths set the valid
        /// index range for the matching SetGroupIcon_* method and for the pair lookups.
        /// </summary>
        [SerializeField]
        private UI_IdolGroupIconItem[] m_iconArray_16;
        [SerializeField]
        private UI_IdolGroupIconItem[] m_iconArray_8;
        [SerializeField]
        private UI_IdolGroupIconItem[] m_iconArray_4;
        [SerializeField]
        private UI_IdolGroupIconItem[] m_iconArray_2;
        [SerializeField]
        private UI_IdolGroupIconItem m_icon_1;

        /// <summary>
        /// Icon holding the local player's group in the current round. The SetGroupIcon_* methods
        /// never clear it, so it keeps the last match until a later call overwrites it.
        /// </summary>
        private UI_IdolGroupIconItem m_mineItem;

        /// <summary>
        /// An index outside the array is ignored without error. Each slot is initialised with the
        /// type of the round it feeds into, so sixteen-team slots get Playoff_8.
        /// </summary>
        public void SetGroupIcon_16(int index, ClientIdolPlayoffGroupInfo info)
        {
            if (index < 0 || index >= m_iconArray_16.Length)
                return;

            m_iconArray_16[index].Init(index, info, IdolCompeteType.Playoff_8, this);

            // The player's icon is remembered only when the current compete type equals this
            // round's type, so filling earlier rounds leaves m_mineItem untouched.
            if (info.groupId == CSingleton<ClientIdol>.Singleton.mineGroupId && CSingleton<ClientIdol>.Singleton.competeType == IdolCompeteType.Playoff_8)
            {
                m_mineItem = m_iconArray_16[index];
            }
        }

        public void SetGroupIcon_8(int index, ClientIdolPlayoffGroupInfo info)
        {
            if (index < 0 || index >= m_iconArray_8.Length)
                return;

            m_iconArray_8[index].Init(index, info, IdolCompeteType.Playoff_4, this);

            if (info.groupId == CSingleton<ClientIdol>.Singleton.mineGroupId && CSingleton<ClientIdol>.Singleton.competeType == IdolCompeteType.Playoff_4)
            {
                m_mineItem = m_iconArray_8[index];
            }
        }

        public void SetGroupIcon_4(int index, ClientIdolPlayoffGroupInfo info)
        {
            if (index < 0 || index >= m_iconArray_4.Length)
                return;

            m_iconArray_4[index].Init(index, info, IdolCompeteType.Playoff_2, this);

            if (info.groupId == CSingleton<ClientIdol>.Singleton.mineGroupId && CSingleton<ClientIdol>.Singleton.competeType == IdolCompeteType.Playoff_2)
            {
                m_mineItem = m_iconArray_4[index];
            }
        }

        public void SetGroupIcon_2(int index, ClientIdolPlayoffGroupInfo info)
        {
            if (index < 0 || index >= m_iconArray_2.Length)
                return;

            m_iconArray_2[index].Init(index, info, IdolCompeteType.Playoff_1, this);

            if (info.groupId == CSingleton<ClientIdol>.Singleton.mineGroupId && CSingleton<ClientIdol>.Singleton.competeType == IdolCompeteType.Playoff_1)
            {
                m_mineItem = m_iconArray_2[index];
            }
        }

        public void SetGroupIcon_1(ClientIdolPlayoffGroupInfo info)
        {
            m_icon_1.Init(0, info, IdolCompeteType.PlayoffEnd, this);
        }

        /// <summary>
        /// Both ids stay 0 for a negative index or for a rank other than 8, 4, 2 or 1. The rank
        /// checks are exclusive, so at most one branch writes.
        /// </summary>
        public void GetCompeteGroupId(int index, int rank, out uint groupId_1, out uint groupId_2)
        {
            groupId_1 = 0;
            groupId_2 = 0;
            if (index < 0)
                return;
            // Maps a match index to its two slots, which sit two apart. Index 0 gives slots 0 and
            // 2, index 1 gives 1 and 3, index 2 gives 4 and 6, and index 3 gives 5 and 7.
            int first = index * 2;
            if (index % 2 != 0)
            {
                first = index * 2 - 1;
            }
            int second = first + 2;
            if (rank == 8)
            {
                groupId_1 = m_iconArray_16[first].item.groupId;
                groupId_2 = m_iconArray_16[second].item.groupId;
            }
            if (rank == 4)
            {
                groupId_1 = m_iconArray_8[first].item.groupId;
                groupId_2 = m_iconArray_8[second].item.groupId;
            }
            if (rank == 2)
            {
                groupId_1 = m_iconArray_4[first].item.groupId;
                groupId_2 = m_iconArray_4[second].item.groupId;
            }
            // The final ignores index and always pairs the two slots of m_iconArray_2.
            if (rank == 1)
            {
                groupId_1 = m_iconArray_2[0].item.groupId;
                groupId_2 = m_iconArray_2[1].item.groupId;
            }
        }

        /// <summary>
        /// Returns false until some SetGroupIcon_* call has matched the player's group in the
        /// current round.
        /// </summary>
        public bool IsHaveMatch()
        {
            return m_mineItem != null && m_mineItem.isHaveMatch;
        }

        //! 获取比赛对手的索引 -1非管理组
        public int GetMatchIndex(IdolCompeteType type, int mineIndex)
        {
            // Each case finds the opponent slot in that round's array and returns the index stored
            // on its item. It falls through to -1 when that item is null or the type is not
            // handled.
            int targetIndex = 0;
            switch (type)
            {
                case IdolCompeteType.Playoff_8:
                    // Slots pair two apart. In the 8 case, 0 meets 2, 4 meets 6, 1 meets 3 and 5
                    // meets 7, the same pairs GetCompeteGroupId yields.
                    if (mineIndex % 2 == 0)//0,2,4,6
                    {
                        //A组
                        if (mineIndex % 4 == 0)//0,4
                        {
                            targetIndex = mineIndex + 2;
                        }
                        else//2,6
                        {
                            targetIndex = mineIndex - 2;
                        }
                    }
                    else//1,3,5,7
                    {
                        //B组
                        if (mineIndex % 4 == 1)//1,5
                        {
                            targetIndex = mineIndex + 2;
                        }
                        else//3,7
                        {
                            targetIndex = mineIndex - 2;
                        }
                    }
                    if (m_iconArray_16[targetIndex].item != null)
                    {
                        return m_iconArray_16[targetIndex].item.index;
                    }
                    break;
                case IdolCompeteType.Playoff_4:
                    if (mineIndex % 2 == 0)
                    {
                        //A组
                        if (mineIndex % 4 == 0)
                        {
                            targetIndex = mineIndex + 2;
                        }
                        else
                        {
                            targetIndex = mineIndex - 2;
                        }
                    }
                    else
                    {
                        //B组
                        if (mineIndex % 4 == 1)
                        {
                            targetIndex = mineIndex + 2;
                        }
                        else
                        {
                            targetIndex = mineIndex - 2;
                        }
                    }
                    if (m_iconArray_8[targetIndex].item != null)
                    {
                        return m_iconArray_8[targetIndex].item.index;
                    }
                    break;
                case IdolCompeteType.Playoff_2:
                    // For Playoff_2, slots 0 and 1 look two ahead and every other slot looks two
                    // back, giving the pairs 0 and 2 and 1 and 3.
                    if (mineIndex == 0 || mineIndex == 1)
                    {
                        targetIndex = mineIndex + 2;
                    }
                    else
                    {
                        targetIndex = mineIndex - 2;
                    }
                    if (m_iconArray_4[targetIndex].item != null)
                    {
                        return m_iconArray_4[targetIndex].item.index;
                    }
                    break;
                case IdolCompeteType.Playoff_1:
                    // In the final, slot 0 faces slot 1 and any other index faces slot 0.
                    if (mineIndex == 0)
                    {
                        targetIndex = 1;
                    }
                    else
                    {
                        targetIndex = 0;
                    }
                    if (m_iconArray_2[targetIndex].item != null)
                    {
                        return m_iconArray_2[targetIndex].item.index;
                    }
                    break;
            }
            return -1;
        }
    }
}
