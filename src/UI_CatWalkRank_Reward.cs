/*
 * Shows the catwalk ranking reward window. The rule and reward texts come from the first catwalk
 * config row. Below them is one icon per distinct reward item across all rank award rows, chosen
 * by the player's sex. The grid is emptied and rebuilt on each show.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
public class UI_CatWalkRank_Reward : Modules.UI.UI_AutoSortDepthWnd
{
	[SerializeField] private UITextureEx texBg;
	[SerializeField] private GameObject btnClose;
	[SerializeField] private UILabel lblRule;
	[SerializeField] private UILabel lblReward;
	[SerializeField] private UIScrollView scrollView;
	[SerializeField] private UIGrid grid;

	public static void Create()
	{
		Modules.UI.UIManager.ShowUISync(Modules.UI.UIFlag.ui_catwalk, Modules.UI.UIFlag.ui_catwalkrank_reward);
	}

	protected override Modules.UI.UIFlag UIFlag => Modules.UI.UIFlag.ui_catwalkrank_reward;

	public override void InitWndOnAwake()
	{
		base.InitWndOnAwake();

		UIEventListener.Get(btnClose).onClick = OnClickClose;
	}

	public override void OnShowWnd(Modules.UI.UIWndData wndData)
	{
		base.OnShowWnd(wndData);

		texBg.SetMainTexture("CommonTex/", "panel_bg_new_big");
		lblRule.text = Config_t_catwalk.Singleton.Array[0].f_RankPoint;
		lblReward.text = Config_t_catwalk.Singleton.Array[0].f_RankAward;

		var rewardList = new List<ClientData.ClientItemData>();
		for (int i = 0, l = Config_t_catwalk_rank_award.Singleton.Array.Length; i < l; i++)
		{
			// Girl reads the female reward column; every other sex value reads the male one.
			if (CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleSex == ClientData.Sex_Type.Girl)
			{
				rewardList.AddRange(GameHelper.ParseItemList(Config_t_catwalk_rank_award.Singleton.Array[i].f_RewardFemale));
			}
			else
			{
				rewardList.AddRange(GameHelper.ParseItemList(Config_t_catwalk_rank_award.Singleton.Array[i].f_RewardMale));
			}
		}
		// Keeps the first entry of each ItemID. For A, B, A, C, the second A finds its first index
		// at 0 rather than 2 and is dropped, giving A, B, C.
		rewardList = rewardList.Where((x, i) => rewardList.FindIndex(s => s.ItemID == x.ItemID) == i).ToList();

		// Walks backward because detaching changes child indices. Detaching before Destroy, which
		// Unity runs at the end of the frame, keeps old items out of the Reposition below.
		for (int i = grid.transform.childCount - 1; i >= 0; i--)
		{
			Transform child = grid.transform.GetChild(i);
			child.SetParent(null);
			UnityEngine.Object.Destroy(child.gameObject);
		}

		for (int i = 0, l = rewardList.Count; i < l; i++)
		{
			GoodsItemCtrl c = NGUITools.AddChild(grid.gameObject, GoodsItemCtrl.prefab).GetComponent<GoodsItemCtrl>();
			c.Show(rewardList[i], false, false, true, false, 0, false, true, GoodsItemCtrl.goodItemStyle.Default);
			c.AddScrollView(scrollView);
			c.SetScale(0.84f);
		}

		grid.Reposition();
	}

	public override void OnHideWnd()
	{
		base.OnHideWnd();
	}

	private void OnClickClose(GameObject go)
	{
		Close();
	}
}
