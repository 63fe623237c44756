/*
 * Holds an exchange flag, a merge ID that defaults to zero, and a list of beautify-card config
 * entries.
 */
using System.Collections.Generic;
namespace ClientData
{
	public class ExchangeData
	{
		public bool m_isExchange;
		
		public uint m_MergeId = 0u;
		
		public List<Item_t_beautify_card> m_ExchangeConfig = new List<Item_t_beautify_card>();
	}
}
