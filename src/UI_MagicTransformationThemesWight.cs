/*
 * Holds theme widgets and a back-and-forth animation; Reset calls the animation's Show once per
 * array entry.
 */
using Common;
using Modules.UI;
using UnityEngine;

public class UI_MagicTransformationThemesWight : UI_BaseWidget
{
	[SerializeField]
	private UI_MagicTransformationThemeWight[] m_themeWidgets;

	[SerializeField]
	private BackAndForthWindow m_anim;

	public void Reset()
	{
		for (int i = 0; i < this.m_themeWidgets.Length; i++)
		{
			this.m_anim.Show();
		}
	}
}
