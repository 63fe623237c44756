/*
 * Fills the achievement section of the profile view from ClientHonor. RefreshAchievement sizes a
 * wrap content to the stored list. ResetAchievement fills a pooled grid of cells from a given list
 * and shows the total score. HideUI hides every pooled cell.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common;
using ClientData;
using JallaRa.Network.Utility;

namespace Modules.UI
{
	public class UIInfoCtrl_Achievement : MonoBehaviour 
	{
		private List<PernalShowAchievementItem> achievementItemList = new List<PernalShowAchievementItem>();

		[SerializeField]private UIWrapContent m_UIWrapContent;
		[SerializeField]private UI_Cell_Achievement m_template;
		[SerializeField]private UIGrid m_grid;
		[SerializeField]private UILabel m_LabelAchievement;

		private List<UI_Cell_Achievement> m_CellAchievementList = new List<UI_Cell_Achievement>();

		/// <summary>
		/// The wrap content range follows the count the list holds.
		/// </summary>
		public void RefreshAchievement( bool isResetPanel )
		{
			achievementItemList = CSingleton<ClientHonor>.Singleton.PerAchievementItemList;
			int count = achievementItemList.Count;
			
			m_UIWrapContent.minIndex = 0;
			// An empty list gives the range 0 to -1.
			m_UIWrapContent.maxIndex = count - 1;

			m_UIWrapContent.UpdateAllItem( false);
		}

		public void ResetAchievement(List<PernalShowAchievementItem> m_AchData)
		{
			int imax = m_AchData.Count;

			for (int i = 0; i < imax; i++)
			{
				UI_Cell_Achievement current;
				if (i < m_CellAchievementList.Count)
				{
					current = m_CellAchievementList[i];
				}
				else
				{
					// Grid children are cloned from the template only when the pool is shorter
					// than the data; existing cells are reused by index.
					current = m_grid.gameObject.AddChild(m_template.gameObject).GetComponent<UI_Cell_Achievement>();
					m_CellAchievementList.Add(current);
				}
				
				current.ShowUI(m_AchData[i]);
			}

			m_grid.Reposition();

			m_LabelAchievement.text = CSingleton<ClientHonor>.Singleton.newTotalScore.ToString();
		}

		public void HideUI()
		{
			for (int i = 0, imax = m_CellAchievementList.Count; i < imax; i++)
			{
				m_CellAchievementList[i].HideUI();
			}
		}
	}
}
