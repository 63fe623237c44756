/*
 * Lays out one row of prize cells from a slice of a reward list. Each InitData call fills its
 * fixed cells with consecutive entries starting at min and hides cells that fall past the list's
 * end. The two overloads differ only in which Show overload they call, for the gift window or for
 * the preview window with its guarantee data. HideAllItem clears the whole row.
 */
using System.Collections.Generic; using GameHelper = JallaRa.GameHelper;
using UnityEngine;

namespace Modules.UI
{
	///  一行奖品
	public class UI_Cell_MallGiftRewardRow : MonoBehaviour
	{
		[SerializeField]
		private UI_Cell_MallGiftItem[] m_ArryItems;

		public void InitData(int min, int max, List<GameHelper.RewardItem> list, UI_Mall_Gift giftCtrl)
		{
			int lstCnt = list.Count;
			int i = 0, cnt = m_ArryItems.Length;
			for (; i < cnt; ++i)
			{
				// With 4 cells, min 8 and 10 entries, cells 0–1 show entries 8–9 and cells 2–3 are
				// hidden.
				if ((min + i) >= lstCnt)
				{
					m_ArryItems[i].Hide();
					continue;
				}
				m_ArryItems[i].Show(list[min + i], giftCtrl);
			}
		}
		public void InitData(int min, int max, List<GameHelper.RewardItem> list, PreviewData previewData,UI_Mall_Gift_PreviewWnd giftCtrl)
		{
			int lstCnt = list.Count;
			int i = 0, cnt = m_ArryItems.Length;
			for (; i < cnt; ++i)
			{
				if ((min + i) >= lstCnt)
				{
					m_ArryItems[i].Hide();
					continue;
				}
				m_ArryItems[i].Show(list[min + i], giftCtrl, previewData);
			}
		}
		public void HideAllItem()
		{
			int i = 0, cnt = m_ArryItems.Length;
			for (; i < cnt; ++i)
			{
				m_ArryItems[i].Hide();
			}
		}
	}
}
