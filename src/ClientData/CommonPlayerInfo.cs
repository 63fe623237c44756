/*
 * Shared base for player records, holding role id, sex, wedding ring id, badges and photo slots,
 * with the VIP level left to subclasses. Photo slots are addressed from 1, and "0" marks an empty
 * slot. The photo-slot limit comes from the VIP config for the subclass's VipLevel.
 */
using System.Collections.Generic;
using Common.Messenger;
using JallaRa.Network.Utility;

namespace ClientData
{
	/// <summary>
	/// 玩家数据
	/// </summary>
	public abstract class CommonPlayerInfo
	{
		protected uint m_RoleID;

		protected Sex_Type m_Sex;
		protected ushort m_RingID; //婚戒ID

		protected List<byte> m_ListBadge; //徽章（勋章）

		protected CommonPlayerInfo()
		{
		}

		public uint RoleID
		{
			get { return m_RoleID; }
		}

		public ushort RingID
		{
			get
			{
				return m_RingID;
			}
		}

		public List<byte> BadgeList
		{
			get { return m_ListBadge; }
		}

		public uint SereverID
		{
			// Not stored per player: it reads whichever server the local client currently has
			// selected.
			get { return CSingleton<ClientServer>.Singleton.GetSelectServer().id; }
		}
        /// <summary>
        /// 玩家角色性别
        /// </summary>
        public Sex_Type RoleSex
		{
			get { return m_Sex; }
		}

		public string SpriteSex
		{
			get { return m_Sex == Sex_Type.Boy ? "Sex_0" : "Sex_1"; }
		}

        protected List<string> m_photoData = new List<string>();
        public List<string> photoData
        {
            get { return m_photoData; }
            set { m_photoData = value; }
        }
        public bool HasPhoto(uint _data)
        {
            // Slot n maps to list index n-1, so with three entries, HasPhoto(3) checks
            // m_photoData[2]; indices above Count return false.
            if (_data <= m_photoData.Count && m_photoData[(int)_data - 1] != "0")
                return true;
            return false;
        }
        public void SetPhotoValue(uint _index, string _md5)
        {
            if (_index <= m_photoData.Count)
                m_photoData[(int)_index-1] = _md5;
        }

        public void DeletePhoto(uint _index)
        {
            if (_index <= m_photoData.Count)
                m_photoData[(int)_index - 1] = "0";
            // The broadcast fires even when the index was out of range and nothing changed.
            Messenger<uint>.Broadcast("OnPhotoDelete", _index);
        }

        public uint PhotoItemCount
        {
            get
            {
                Item_t_vip itemVip = Config_t_vip.Singleton.GetConfig(VipLevel);
                // With no config row for this VIP level, the slot limit falls back to 4.
                if (itemVip == null)
                    return 4u;
                return itemVip.f_PhotoNum;
            }
        }

		public abstract ushort VipLevel { get; set; }
	}
}
