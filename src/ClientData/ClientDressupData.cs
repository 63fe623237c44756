/*
 * Holds one dressup entry for display: its item id, category, whether the player owns it, and its
 * item and dressup config rows. Instances are built through CreateDressup.
 */
namespace ClientData
{
	public class ClientDressupData
	{
		private Item_t_Dressup m_DressupConfig;

		private Item_t_item m_ItemConfig;

		private bool m_Have;

		private uint m_ItemID;

		public Item_t_Dressup DressupConfig
		{
			get
			{
                return m_DressupConfig;
            }
		}

		public Item_t_item ItemConfig
		{
			get
			{
                return m_ItemConfig;
            }
		}

		public bool Have
		{
			get
			{
                return m_Have;
            }
			// The public setter lets callers update ownership later without rebuilding the entry.
			set
			{
                m_Have = value;
            }
		}

		public DataType DataType
		{
			get
			{
                return m_DataType;
            }
		}

		public uint ItemID
		{
			get
			{
                return m_ItemID;
            }
		}

		/// <summary>
		/// For a non-zero id, ownership means ClientItem reports a non-zero total count, and both
		/// configs are looked up by the same id. Id 0 gives a placeholder that counts as owned and
		/// has null configs, so anything that reads DressupConfig, such as the sort in
		/// GetDressUpGoods, must allow for null.
		/// </summary>
		public static ClientDressupData CreateDressup(uint itemId, DataType dataType)
		{
            ClientDressupData ClientDressupData = new ClientDressupData();
            if (itemId != 0)
            {
                ClientDressupData.m_ItemID = itemId;
                ClientDressupData.m_DataType = dataType;
                ClientDressupData.m_Have = JallaRa.Network.Utility.CSingleton<ClientItem>.Singleton.GetItemAllCount(itemId) != 0;
                ClientDressupData.m_ItemConfig = Config_t_item.Singleton.GetConfig(itemId);
                ClientDressupData.m_DressupConfig = Config_t_Dressup.Singleton.GetConfig(itemId);
            }
            else
            {
                ClientDressupData.m_ItemID = itemId;
                ClientDressupData.m_Have = true;
                ClientDressupData.m_ItemConfig = null;
                ClientDressupData.m_DressupConfig = null;
                ClientDressupData.m_DataType = dataType;
            }
            return ClientDressupData;
        }

		/// <summary>
		/// Entries start as DataType.Max until CreateDressup sets a category.
		/// </summary>
		private DataType m_DataType = DataType.Max;
	}
}
