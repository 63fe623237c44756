/*
 * Fills one catwalk ranking row from CatWalkRankItemData and handles its clicks. InitInfo reuses
 * or creates a VIP icon, shows a rank_N crown sprite for ranks up to 3 and the plain rank icon
 * otherwise, writes the rank, value, name and head, then activates the row. Clicking the
 * background requests that player's info asynchronously, and clicking the name opens the player
 * board unless the role ID is 0.
 */
using UnityEngine;
using Modules.UI;
using JallaRa.Network.Utility;
using JallaRa;
using Common.Messenger;

/// <summary>
/// 猫走排行任务Cell
/// </summary>
public class UI_Cell_CatWalkRank : MonoBehaviour
{
	[SerializeField]
	private UILabel m_rankLbl;	//排名
	[SerializeField]
	private UILabel m_rankValue;	//距离
	[SerializeField]
	private HeadItem m_headItem;	//头像
	[SerializeField]
	private UISprite m_bg;		//背景
	[SerializeField]
	private GameObject m_crown;	//皇冠（前三名显示）
	[SerializeField]
	private UILabel m_PlayerName;
	[SerializeField]
	private UISprite m_rankIcon;

	[SerializeField]
	private GameObject m_VIPRoot;
	[SerializeField]
	private GameObject m_BtnClickName;
	private ClientData.CatWalkRankItemData itemData;
	private UI_VIPIcon m_VIPIcon;

	void Awake()
	{
		UIEventListener.Get(m_bg.gameObject).onClick = OnClickItem;
		UIEventListener.Get(m_BtnClickName).onClick = OnClickName;
	}

	public void InitInfo(ClientData.CatWalkRankItemData rankdata,bool isRefreshModel)
	{
		itemData = rankdata;
		CCatWalkRankRow info = new CCatWalkRankRow();
		info = rankdata.row;

		if(m_VIPIcon != null)
		{
			m_VIPIcon.SetVipLevel(info.m_nVipLev);
		}
		else
		{
			// The VIP icon is created only on the first init of this cell and is updated through
			// SetVipLevel afterwards, so reused rows don't stack icons.
			m_VIPIcon = UI_VIPIcon.AddNewVipIcon(info.m_nVipLev,m_VIPRoot.transform,new Vector3(-30,0,0),0.8f);
		}

		if (itemData.rank <= 3)
		{
			// For example, rank 2 gives the sprite name rank_2; a rank of 0 or below would also
			// take this branch.
			m_crown.GetComponent<UISprite>().spriteName = string.Format("rank_{0}", itemData.rank);
			m_crown.SetActive(true);
			m_rankIcon.gameObject.SetActive(false);
		}
		else
		{
			m_crown.SetActive(false);
			m_rankIcon.gameObject.SetActive(true);
		}

		m_rankLbl.text = itemData.rank.ToString();
		m_rankValue.text = info.m_nValue.ToString();
		m_PlayerName.text = info.m_strName;
		m_headItem.InitInfo(info.m_nRoleID, (ClientData.Sex_Type)info.m_nSex, info.m_nHeadFrame);
		// Only the first-ranked row triggers the click by itself when isRefreshModel is set; other
		// rows just update their background.
		if(isRefreshModel && itemData.rank == 1)
		{
			OnClickItem(gameObject);
		}
		else
		{
			RefreshIcon();
		}
		gameObject.SetActive(true);
	}

	/// <summary>
	/// 点击自身
	/// </summary>
	/// <param name="go"></param>
	private void OnClickItem(GameObject go)
	{
		CSingleton<ClientData.ClientPlayer>.Singleton.GetOtherPlayerInfoAsync(itemData.row.m_nRoleID);
	}


	private void OnClickName(GameObject go)
	{
		if (itemData.row.m_nRoleID != 0)
		{

			UI_Chat_PlayerBoardWnd.CreateUI(itemData.row.m_nRoleID, UIFlag.ui_catwalkrank);
		}
	}

	/// <summary>
	/// 刷新Icon状态
	/// </summary>
	public void RefreshIcon()
	{
		if(itemData != null)
		{
			if(itemData.isSelect == true)
			{
				m_bg.spriteName = "bg_rank_cell_select";
			}
			else
			{
				m_bg.spriteName = "bg_rank_cell";
			}
		}

	}
}
