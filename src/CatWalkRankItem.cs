/*
 * Fills one ranking row from a RankItemData: it shows the crown only for rank 1, writes the rank
 * and value, and passes the first player entry to the head widget. Clicking the background, or
 * calling InitInfo with isRefreshModel set, broadcasts the row's data on
 * "RefreshRankItemSelectState" so that listeners can update the selection.
 */
using UnityEngine;
using Modules.UI;
using JallaRa.Network.Utility;
using JallaRa;
using Common.Messenger;

/// <summary>
/// 猫走排行任务Cell
/// </summary>
public class CatWalkRankItem : MonoBehaviour
{
	[SerializeField]
	private UILabel m_rankLbl;
	[SerializeField]
	private UILabel m_rankValue;
	[SerializeField]
	private HeadItem m_headItem;
	[SerializeField]
	private UISprite m_bg;
	[SerializeField]
	private UISprite m_rankValueBg;
	[SerializeField]
	private GameObject m_crown;
	private ClientData.RankItemData itemData;

	void Awake()
	{
		UIEventListener.Get(m_bg.gameObject).onClick = OnClickItem;
	}

	public void InitInfo(ClientData.RankItemData rankdata,bool isRefreshModel)
	{
		itemData = rankdata;
		CRankRowInfo info = new CRankRowInfo();
		info = rankdata.rowInfo;

		if (info.m_nRank == 1)
		{
			m_crown.SetActive(true);
		}
		else
		{
			m_crown.SetActive(false);
		}

		m_rankLbl.text = info.m_nRank.ToString();
		m_rankValue.text = info.m_nValue.ToString();
		// Assumes m_listPlayersInfo holds at least one entry, and only the first player's info is
		// shown.
		m_headItem.InitInfo(info.m_listPlayersInfo[0]);
		if (isRefreshModel)
		{
			OnClickItem(null);
		}
		else
		{
			RefreshIcon();
		}
	}

	private void OnClickItem(GameObject go)
	{
		Messenger<ClientData.RankItemData>.Broadcast("RefreshRankItemSelectState", itemData);
		RefreshIcon();
	}

	private void RefreshIcon()
	{
		if (itemData.isSelected) {
		} else {
		}
	}

}
