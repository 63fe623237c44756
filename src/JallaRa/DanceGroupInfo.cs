/*
 * Keeps a client-side copy of a dance group: its base info, its titles and its members. doDecode
 * builds this state from a buffer in a fixed order: base info, then a counted title list, then a
 * counted member list. The other methods edit the copy in place. They find titles by m_nID and
 * members by m_nRoleID with linear scans that return the first match. Adds ignore ids already
 * present, and removing a title or changing the leader rewrites members' m_nTitleId, so no member
 * keeps a removed title's id.
 */
using UnityEngine;
using System.Collections.Generic;
using JallaRa;
using JallaRa.Network.Utility;
using JallaRa.Network;
namespace JallaRa
{
    public class DanceGroupInfo
    {
        public DanceGroupBaseInfo BaseInfo = new DanceGroupBaseInfo();

        public List<DanceGroupTitle> m_ListTitle = new List<DanceGroupTitle>();

        public List<DanceGroupMember> m_ListMember = new List<DanceGroupMember>();

        /// <summary>
        /// Lists are appended to and never cleared, so this expects a fresh instance; decoding
        /// twice into one object leaves the earlier titles and members in front of the new ones.
        /// </summary>
        public void doDecode(NetReadBuffer DataIn)
        {
            BaseInfo.doDecode(DataIn);

            // Each count is an unsigned short read right before its items, so one decode yields at
            // most 65535 entries per list, and a count of zero reads nothing more for that list.
            var titleCount = DataIn.GetUShort();
            for (int i = 0; i < titleCount; i++)
            {
                DanceGroupTitle title = new DanceGroupTitle();
                title.doDecode(DataIn);
                m_ListTitle.Add(title);
            }

            var memberCount = DataIn.GetUShort();
            for (int i = 0; i < memberCount; i++)
            {
                DanceGroupMember member = new DanceGroupMember();
                member.doDecode(DataIn);
                m_ListMember.Add(member);
            }
        }

        public bool HasMember(uint roleId)
        {
            foreach (var member in m_ListMember)
            {
                if (member.m_nRoleID == roleId)
                {
                    return true;
                }
            }

            return false;
        }

        public DanceGroupMember GetMember(uint roleId)
        {
            foreach (var member in m_ListMember)
            {
                if (member.m_nRoleID == roleId)
                {
                    return member;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the first member whose m_nTitleId equals eMemberTitle.GroupLeader, or null when
        /// no member holds it.
        /// </summary>
        public DanceGroupMember GetLeaderInfo()
        {
            foreach (var member in m_ListMember)
            {
                if (member.m_nTitleId == (uint)eMemberTitle.GroupLeader)
                {
                    return member;
                }
            }
            return null;
        }

        /// <summary>
        /// A null member or a role id already present is ignored; otherwise the object returned by
        /// member.Create() is stored, not the argument itself.
        /// </summary>
        public void AddMember(DanceGroupMember member)
        {
            if (member == null || HasMember(member.m_nRoleID))
            {
                return;
            }
            var newMember = member.Create();
            m_ListMember.Add(newMember);
        }

        public void RemoveMemberById(uint id)
        {
            var member = GetMember(id);
            if (member != null)
            {
                m_ListMember.Remove(member);
            }
        }

        public DanceGroupTitle GetTitleById(uint id)
        {
            foreach (var title in m_ListTitle)
            {
                if (title.m_nID == id)
                {
                    return title;
                }
            }

            return null;
        }

        public bool HasTitle(uint titleId)
        {
            foreach (var title in m_ListTitle)
            {
                if (title.m_nID == titleId)
                {
                    return true;
                }
            }

            return false;
        }

        public void AddTitle(DanceGroupTitle title)
        {
            if (title == null || HasTitle(title.m_nID))
            {
                return;
            }

            var newTitle = title.Create();
            m_ListTitle.Add(newTitle);
        }

        /// <summary>
        /// Null or unknown titles are ignored; a known one is updated by passing the incoming title
        /// to the stored entry's UpdateTitle.
        /// </summary>
        public void UpdateTitle(DanceGroupTitle title)
        {
            if (title == null || !HasTitle(title.m_nID))
            {
                return;
            }

            var t = GetTitleById(title.m_nID);
            t.UpdateTitle(title);
        }

        /// <summary>
        /// Members holding the removed title are reset to EDGP_MEMBER; an id not in m_ListTitle
        /// leaves both lists untouched.
        /// </summary>
        public void RemoveTitle(uint titleId)
        {
            if (HasTitle(titleId))
            {
                var title = GetTitleById(titleId);
                if (title != null)
                {
                    m_ListTitle.Remove(title);
                }

                for (int i = 0; i < m_ListMember.Count; i++)
                {
                    if (m_ListMember[i].m_nTitleId == titleId)
                    {
                        m_ListMember[i].m_nTitleId = (uint)EDanceGroupPosition.EDGP_MEMBER;
                    }
                }
            }
        }

        /// <summary>
        /// The two ids are looked up separately. With an unknown oldId the new leader is still set
        /// to EDGP_OWNER, and with an unknown newId the old leader is still demoted.
        /// </summary>
        public void ChangeLeader(uint oldId, uint newId)
        {
            var oldMember = GetMember(oldId);
            if (oldMember != null)
            {
                oldMember.m_nTitleId = (uint)EDanceGroupPosition.EDGP_MEMBER;
            }

            var newMenber = GetMember(newId);
            if (newMenber != null)
            {
                newMenber.m_nTitleId = (uint)EDanceGroupPosition.EDGP_OWNER;
            }
        }

    }
}
