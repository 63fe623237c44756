/*
 * Sorts the beautify-card config entries into five lists by their f_Type value and exposes each
 * list through a read-only getter. RegisterMessage is the only caller shown for Init, so the lists
 * are null until it runs. Each Init call builds new lists from the full config array.
 */
using System;
using System.Collections.Generic;
using JallaRa.Network.Utility;
namespace ClientData
{
	public class ClientBeautify : CSingleton<ClientBeautify>, IClentDataProcesser
	{
		#region IClentDataProcesser
		private List<Item_t_beautify_card> m_topList;
		private List<Item_t_beautify_card> m_bottomList;
		private List<Item_t_beautify_card> m_leftList;
		private List<Item_t_beautify_card> m_borderList;
		private List<Item_t_beautify_card> m_bgList;

		public List<Item_t_beautify_card> topList
		{
			get
			{
				return m_topList;
			}
		}

		public List<Item_t_beautify_card> bottomList
		{
			get
			{
				return m_bottomList;
			}
		}

		public List<Item_t_beautify_card> leftList
		{
			get
			{
				return m_leftList;
			}
		}

		public List<Item_t_beautify_card> borderList
		{
			get
			{
				return m_borderList;
			}
		}

		public List<Item_t_beautify_card> bgList
		{
			get
			{
				return m_bgList;
			}
		}
		public void RegisterMessage()
		{
			Init();
		}
		public void RemoveMessage()
		{
		}
		public void Update()
		{
		}
		public void ClearData()
		{
		}
		#endregion

		public void Init()
		{
			m_topList = new List<Item_t_beautify_card>();
			m_bottomList = new List<Item_t_beautify_card>();
			m_leftList = new List<Item_t_beautify_card>();
			m_borderList = new List<Item_t_beautify_card>();
			m_bgList = new List<Item_t_beautify_card>();
			// Entries with an f_Type outside 0 to 4 fall to the default case and land in no list,
			// so the five lists together can hold fewer items than the config array.
			foreach (var item in Config_t_beautify_card.Singleton.Array)
			{
				switch (item.f_Type)
				{
					case 0:
						m_topList.Add(item);
						break;
					case 1:
						m_bottomList.Add(item);
						break;
					case 2:
						m_leftList.Add(item);
						break;
					case 3:
						m_borderList.Add(item);
						break;
					case 4:
						m_bgList.Add(item);
						break;
					default:
						break;
				}
			}
		}
	}
}
