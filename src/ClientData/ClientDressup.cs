/*
 * Builds the list of dressup goods, which are themes and backgrounds, from the dressup config.
 * RegisterMessage caches every config row and records which item is the default background (type
 * 2) and which is the default theme (type 1). GetDressUpGoods wraps each cached row in a
 * ClientDressupData with a category and sorts the result. RegisterMessage must run first: before
 * it runs, the list is empty and both default ids are 0.
 */
using System.Collections.Generic;

namespace ClientData
{
	public class ClientDressup : JallaRa.Network.Utility.CSingleton<ClientDressup>, IClentDataProcesser
	{
		private List<Item_t_Dressup> m_AllDressup = new List<Item_t_Dressup>();

		public uint DefaultBgId;

		public uint DefaultThemeId;

		public void RegisterMessage()
		{
			// Find returns the first match, so if several type-2 rows are flagged default, the
			// earliest one wins. If none matches, DefaultBgId keeps its previous value, which is 0
			// at the start.
			m_AllDressup = Config_t_Dressup.Singleton.GetAllDressUp;
			var tempData = m_AllDressup.Find((Item_t_Dressup s) =>
			{
				return s.f_Type == 2 && s.f_Default == 1;
			});
			if (tempData != null)
			{
				DefaultBgId = tempData.f_ItemID;
			}

			tempData = m_AllDressup.Find((Item_t_Dressup s) => 
			{
				return s.f_Type == 1 && s.f_Default == 1;
			});

			if (tempData != null)
			{
				DefaultThemeId = tempData.f_ItemID;
			}
		}

		public void RemoveMessage()
		{
		}

		public void ClearData()
		{
		}

		public void Update()
		{
		}

		public List<ClientDressupData> GetDressUpGoods()
		{
            List<ClientDressupData> clientDressupDatas = new List<ClientDressupData>();

            foreach (Item_t_Dressup dressup in m_AllDressup)
            {
                // Rows whose f_Type is neither 1 nor 2 keep DataType.Max.
                DataType dataType = DataType.Max;
                switch (dressup.f_Type)
                {
                    case 1:
                        dataType = DataType.Theme;
                        break;
                    case 2:
                        dataType = DataType.Bg;
                        break;
                }
                // The default checks run after the switch and override its result. The theme check
                // runs last, so an id equal to both defaults ends up as DefaultTheme.
                if (dressup.f_ItemID == DefaultBgId)
                {
                    dataType = DataType.DefaultBg;
                }
                if (dressup.f_ItemID == DefaultThemeId)
                {
                    dataType = DataType.DefaultTheme;
                }
                ClientDressupData clientDressup = ClientDressupData.CreateDressup(dressup.f_ItemID, dataType);
                clientDressupDatas.Add(clientDressup);
            }
            // List.Sort is not stable, so entries that tie on both ownership and f_FirstOrder may
            // come out in any order.
            clientDressupDatas.Sort((ClientDressupData dressup1, ClientDressupData dressup2) =>
            {
                // Owned entries sort first, then by f_FirstOrder. The order term only breaks ties
                // in ownership. Every entry here has a non-zero config id, but a missing dressup
                // config would throw at this point.
                int haveCompare = dressup2.Have.CompareTo(dressup1.Have);
                if (haveCompare != 0)
                {
                    return haveCompare;
                }
                return dressup1.DressupConfig.f_FirstOrder.CompareTo(dressup2.DressupConfig.f_FirstOrder);
            });

            return clientDressupDatas;
        }
	}
}
