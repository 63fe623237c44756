/*
 * Runs a dropdown popup for choosing the mall goods sort order. Start fills the cell labels from a
 * static text array, wires the button clicks, places a highlight marker on the selected entry and
 * hides the list. If AddContents has not run first, the array defaults to seven localized sort
 * names, and the index comes from the shared ClientMall sort type. Opening replays the tweens.
 * Picking an entry either updates the label here or hands the index to OnSelected, then writes the
 * index into ClientMall's sort type and re-sorts the open mall windows when it changed. OnDestroy
 * clears the array and resets the sort type to its default.
 */
using System;
using ClientData;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI;

public class UI_Popup_MallFiltrate : MonoBehaviour
{
	[SerializeField]
	private GameObject btn_Filtrate;

	[SerializeField]
	private GameObject btn_Close;

	[SerializeField]
	private UILabel lblCurrnetChoose;

	[SerializeField]
	private GameObject root;

	[SerializeField]
	private Transform cellRoot;

	[SerializeField]
	private Transform chooseSp;

	[SerializeField]
	private Transform tweenRoot;

	private UILabel[] lblCell;

	private UITweener[] tweens;

	/// <summary>
	/// Static, so every instance shares it until OnDestroy clears it. Cell i shows ContentText[i],
	/// so the array needs at least as many entries as there are cell labels.
	/// </summary>
	private static string[] ContentText;

	public Action<int> OnSelected;

	/// <summary>
	/// Vertical offset for the marker in OnClickOpen when OnSelected is set; Start and
	/// OnClickChooseOne use a fixed 17 instead.
	/// </summary>
	public int m_ChoosePos = 17;

	/// <summary>
	/// True shows the ContentText entries as they are, since Start's defaults are already
	/// localized. False passes each one through Localization.Get.
	/// </summary>
	private bool m_Init = true;

	private int m_SelectIndex;

	private void OnDestroy()
	{
		ContentText = null;
		CSingleton<ClientMall>.Singleton.CurrentSortType = eMallGoodsSortType.DefaultSort;
	}

	public void AddContents(string[] contents)
	{
		ContentText = contents;
		m_SelectIndex = 0;
	}

	public void SetInit(bool value)
	{
		m_Init = value;
	}

	public void SetSelectIndex(int index)
	{
		m_SelectIndex = index;
	}

	private void Start()
	{
		if (ContentText == null)
		{
			ContentText = new string[7]
			{
				Localization.Get("默认排序"),
				Localization.Get("打折优先"),
				Localization.Get("钻石优先"),
				Localization.Get("点券优先"),
				Localization.Get("金币优先"),
				Localization.Get("价格由高到低"),
				Localization.Get("价格由低到高")
			};
			// Index and eMallGoodsSortType are converted by plain casts here and in
			// OnClickChooseOne, so entry i stands for the enum value i.
			m_SelectIndex = (int)CSingleton<ClientMall>.Singleton.CurrentSortType;
		}
		UIEventListener.Get(btn_Filtrate).onClick = OnClickOpen;
		UIEventListener.Get(btn_Close).onClick = OnClickClose;
		if (lblCell == null)
		{
			lblCell = cellRoot.GetComponentsInChildren<UILabel>();
			for (int i = 0; i < lblCell.Length; i++)
			{
				// Naming each label by its index lets OnClickChooseOne get the index back with
				// int.Parse(go.name).
				lblCell[i].name = i.ToString();
				UIEventListener.Get(lblCell[i].cachedGameObject).onClick = OnClickChooseOne;
				lblCell[i].text = (m_Init ? ContentText[i] : Localization.Get(ContentText[i]));
			}
		}
		if (m_Init)
		{
			lblCurrnetChoose.text = ContentText[m_SelectIndex];
		}
		// The marker is first placed on the selected label in world space, then raised 17 units in
		// local space.
		chooseSp.position = lblCell[m_SelectIndex].cachedTransform.position;
		chooseSp.localPosition += new Vector3(0f, 17f);
		tweens = tweenRoot.GetComponents<UITweener>();
		for (int j = 0; j < tweens.Length; j++)
		{
			tweens[j].enabled = false;
		}
		// The list starts hidden; OnClickOpen shows it.
		root.SetActive(value: false);
	}

	public void RefreshCell()
	{
		if (lblCell != null)
		{
			for (int i = 0; i < lblCell.Length; i++)
			{
				lblCell[i].text = (m_Init ? ContentText[i] : Localization.Get(ContentText[i]));
			}
		}
	}

	public void SetMallFiltrateActive(bool isActive)
	{
		// Any open list is closed first. The filter button is then toggled only when its current
		// state differs from isActive.
		if (root.activeSelf)
		{
			root.SetActive(value: false);
		}
		if (isActive && !btn_Filtrate.activeSelf)
		{
			btn_Filtrate.SetActive(isActive);
		}
		else if (!isActive && btn_Filtrate.activeSelf)
		{
			btn_Filtrate.SetActive(isActive);
		}
	}

	public void OnClickOpen(GameObject go)
	{
		root.SetActive(value: true);
		for (int i = 0; i < tweens.Length; i++)
		{
			tweens[i].ResetToBeginning();
			tweens[i].PlayForward();
		}
		if (OnSelected != null)
		{
			chooseSp.position = lblCell[m_SelectIndex].cachedTransform.position;
			chooseSp.localPosition += new Vector3(0f, m_ChoosePos);
		}
	}

	public void OnClickClose(GameObject go)
	{
		root.SetActive(value: false);
	}

	public void UpdateText(string value)
	{
		lblCurrnetChoose.text = value;
	}

	private void OnClickChooseOne(GameObject go)
	{
		m_SelectIndex = int.Parse(go.name);
		if (OnSelected == null)
		{
			lblCurrnetChoose.text = Localization.Get(ContentText[m_SelectIndex]);
			chooseSp.position = lblCell[m_SelectIndex].cachedTransform.position;
			chooseSp.localPosition += new Vector3(0f, 17f);
		}
		else
		{
			OnSelected(m_SelectIndex);
		}
		// Only a changed sort type triggers a re-sort, so picking the current entry just closes
		// the list.
		if (CSingleton<ClientMall>.Singleton.CurrentSortType != (eMallGoodsSortType)m_SelectIndex)
		{
			CSingleton<ClientMall>.Singleton.CurrentSortType = (eMallGoodsSortType)m_SelectIndex;
			SortMallWnd();
		}
		OnClickClose(null);
	}

	private void SortMallWnd()
	{
		UI_MallWnd mallWnd = UIManager.GetUIWnd(UIFlag.ui_mall) as UI_MallWnd;
		// The bool cast is Unity's object check, so a window that is missing or destroyed is
		// skipped.
		if ((bool)mallWnd)
		{
			mallWnd.ShowGoodsBySort();
		}
		UI_BabyMallWnd babyMallWnd = UIManager.GetUIWnd(UIFlag.ui_baby_mall) as UI_BabyMallWnd;
		if ((bool)babyMallWnd)
		{
			babyMallWnd.ShowGoodsBySort();
		}
	}
}
