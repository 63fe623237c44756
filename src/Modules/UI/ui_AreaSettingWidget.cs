/*
 * Shows a drop-down for picking a city. AreaSettingCtrl clones one AreaItemWidget for each
 * configured area, and each widget reports its area id back when clicked. The controller then
 * toggles the list and sends a set-city request. The label changes only when ClientMaster raises
 * SetCityInfoRes, which is also called once at Start to show the current city. An empty area table
 * hides the whole control.
 */
using Common;
using ClientData;
using Modules.UI;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
	public class AreaItemWidget : UI_BaseWidget
	{
		[SerializeField]
		UILabel labelName;
		[SerializeField]
		GameObject objBG;
		/// <summary>
		/// Set by InitUI and read on click to report which area was picked.
		/// </summary>
		Item_t_area configArea;
		AreaSettingCtrl baseArea;
		void Awake()
		{
			UIEventListener.Get(this.gameObject).onClick = OnClickObj;
		}

		void OnClickObj(GameObject go)
		{
			// Hands the area id to the controller that created this widget.
			baseArea.OnClickCity(configArea.f_AreaId);
		}

		public void InitUI(Item_t_area area, AreaSettingCtrl baseArea)
		{
			configArea = area;
			this.baseArea = baseArea;
			labelName.text = area.f_AreaName;
			gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// 选择城市地点
	/// </summary>
	public class AreaSettingCtrl : MonoBehaviour
	{
		[SerializeField]
		private UILabel labelContent;
		[SerializeField]
		private GameObject m_btnDropDown;
		[SerializeField]
		private GameObject m_dropList;
		[SerializeField]
		AreaItemWidget m_template;
		[SerializeField]
		UIGrid m_grid;
		bool m_dropShowing = false;

		void Awake()
		{
			UIEventListener.Get(m_btnDropDown).onClick = OnClickDropDown;
			// The handler is removed from the same event in OnDestroy.
			CSingleton<ClientMaster>.Singleton.SetCityInfoRes += SetCityInfoRes;
		}

		public void Start()
		{
			Item_t_area[] areaArr = Config_t_area.Singleton.Array;
			// An empty area table hides the control instead of showing an empty list.
			if (areaArr.Length != 0)
			{
				SetCityInfoRes();
				for (int i = 0, icnt = areaArr.Length; i < icnt; i++)
				{
					m_template.Instantiate<AreaItemWidget>(m_grid.transform).InitUI(areaArr[i], this);
				}
				m_grid.Reposition();
			}
			else
			{
				this.gameObject.SetActive(false);
			}
		}

		void OnDestroy()
		{
			CSingleton<ClientMaster>.Singleton.SetCityInfoRes -= SetCityInfoRes;
		}

		public void OnClickCity(uint areaId)
		{
			// Toggles the list; because city clicks come from the open list, this closes it.
			OnClickDropDown(null);
			CSingleton<ClientMaster>.Singleton.SendMasterSetCityInfo(areaId);
		}

		/// <summary>
		///师父设置城市位置.
		/// </summary>
		private void SetCityInfoRes()
		{
			MasterInfo info = CSingleton<ClientMaster>.Singleton.MasterInfo;
			// Uses the master's city when HasMaster is true, otherwise ClientMaster's own City
			// value; the id must have an area config.
			uint cityNew = CSingleton<ClientMaster>.Singleton.HasMaster ? info.Player.m_nBase.m_nCity : CSingleton<ClientMaster>.Singleton.City;
			labelContent.text = Config_t_area.Singleton.GetConfig(cityNew).f_AreaName;
		}

		private void OnClickDropDown(GameObject go)
		{
			this.m_dropShowing = !m_dropShowing;
			this.m_dropList.SetActive(this.m_dropShowing);
		}
	}
}
