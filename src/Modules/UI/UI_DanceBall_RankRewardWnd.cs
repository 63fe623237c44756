/*
 * Shows the dance ball ranking reward window: the rule and reward text come from the first row of
 * the constant table. An icon grid lists every reward item from all rank tiers, with each item ID
 * shown only once. Create opens it through the UI manager, and the close button is hooked up on
 * awake.
 */
using System.Collections.Generic; using GameHelper = JallaRa.GameHelper;
using System.Linq;
using UnityEngine;
using ClientData;

namespace Modules.UI
{
    public class UI_DanceBall_RankRewardWnd : UI_AutoSortDepthWnd
    {
        [SerializeField] UITextureEx texBg;
        [SerializeField] GameObject btnClose;
        [SerializeField] UILabel lblRule;
        [SerializeField] UILabel lblReward;
        [SerializeField] UIScrollView scrollView;
        [SerializeField] UIGrid grid;

        public static void Create()
            {
            UIManager.ShowUISync(UIFlag.ui_dance_ball, UIFlag.ui_dance_ball_rank_reward, UIFlag.none, false, null);
        }

        /// <summary>
        /// The base class reads this property to identify the window.
        /// </summary>
        protected override UIFlag UIFlag
        {
            get { return UIFlag.ui_dance_ball_rank_reward; }
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(btnClose).onClick = OnClickClose;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            texBg.SetMainTexture("CommonTex/", "panel_bg_new_big", true, false);
            lblRule.text = Config_t_ball_constant.Singleton.Array[0].f_RankPoint;
            lblReward.text = Config_t_ball_constant.Singleton.Array[0].f_RankAward;
            List<ClientItemData> rewardList = new List<ClientItemData>();
            for (int i = 0, imax = Config_t_ball_rank_award.Singleton.Array.Length; i < imax; i++)
            {
                // Rewards from every tier go into one list before duplicates are removed.
                rewardList.AddRange(GameHelper.ParseItemList(Config_t_ball_rank_award.Singleton.Array[i].f_Reward));
            }
            // An item is kept only if its index equals the first index with the same ItemID, so
            // the first occurrence wins and order is kept. For example, tiers with IDs {1,2} and
            // {2,3} give 1, 2, 3.
            rewardList = rewardList.Where((x, i) => { return rewardList.FindIndex((s) => { return s.ItemID == x.ItemID; }) == i; }).ToList();
            for (int i = 0, imax = rewardList.Count; i < imax; i++)
            {
                GoodsItemCtrl goods = NGUITools.AddChild(grid.gameObject, GoodsItemCtrl.prefab).GetComponent<GoodsItemCtrl>();
                goods.Show(rewardList[i], false, false, true, false, 0, false, true, GoodsItemCtrl.goodItemStyle.Default);
                // Registering each icon with the scroll view lets drags on an icon scroll the
                // list.
                goods.AddScrollView(scrollView);
                goods.SetScale(0.84f);
            }
            // The grid is repositioned after all icons are added so they are laid out together.
            grid.Reposition();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        void OnClickClose(GameObject go)
        {
            Close();
        }


    }
}
