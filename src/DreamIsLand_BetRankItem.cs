/*
 * Builds one row of a betting leaderboard: the first listed player's head and name, the amount
 * won, the rank number, a medal sprite for the top three, and a scrollable strip of reward items
 * looked up by rank. Reward item controls are kept in a list, so re-initialising the row with a
 * different entry destroys the old ones before creating new ones. Clicking the head opens that
 * player's profile board.
 */
using System.Collections.Generic;
using Modules.UI;
using Common;
using JallaRa;
using UnityEngine;
using ClientData;

public class DreamIsLand_BetRankItem : MonoBehaviour
{
    [SerializeField] private HeadItem headItem;
    [SerializeField] private UILabel lb_getCount;
    [SerializeField] private UILabel lb_rank;
    [SerializeField] private UILabel lb_name;
    [SerializeField] private UIGrid grid;
    [SerializeField] private UISprite spr_title;
    [SerializeField] private UIScrollView scrollView;

    List<GoodsItemCtrl> ctrl = new List<GoodsItemCtrl>();
    List<ClientItemData> list;
    CRankRowInfo m_info;

    /// <summary>
    /// Does nothing when given the same entry object as last time (a reference comparison), so
    /// repeated refreshes don't rebuild the reward strip. The entry needs at least one player in
    /// m_listPlayersInfo, because index 0 is read for the head, the name and the click target.
    /// </summary>
    public void InitInfo(CRankRowInfo info)
    {
        if (m_info != null && m_info == info)
        {
            return;
        }
        for(int a=0;a< ctrl.Count;a++)
        {
            Destroy(ctrl[a].gameObject);
        }
        ctrl = new List<GoodsItemCtrl>();
        m_info = info;
        UIEventListener.Get(headItem.gameObject).onClick = OnClickHead;
        headItem.InitInfo(info.m_listPlayersInfo[0]);
        lb_getCount.text = string.Format(Localization.Get("已获得：{0}"),info.m_nValue.ToString());
        lb_rank.text = info.m_nRank.ToString();
        list = Config_t_partyisland_bet_rank.Singleton.GetItemListString(info.m_nRank);
        CreateItem(list);
        SetTitle(info.m_nRank);
        lb_name.text = info.m_listPlayersInfo[0].m_Info.m_strName;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Null rewards leave the grid empty. Each created item is scaled to 0.6 and attached to the
    /// scroll view so that dragging over it scrolls the strip. repositionNow asks the grid to lay
    /// the new items out.
    /// </summary>
    private void CreateItem(List<ClientItemData> rewards)
    {
        if (rewards == null)
        {
            return;
        }

        for (int i = 0; i < rewards.Count; i++)
        {
            GoodsItemCtrl item = GoodsItemCtrl.Create(grid.gameObject);
            item.Show(rewards[i], false, false, true, false, 0, false, true, GoodsItemCtrl.goodItemStyle.Default);
            item.SetScale(0.6f);
            item.AddScrollView(scrollView);
            ctrl.Add(item);
        }
        grid.repositionNow = true;
    }

    /// <summary>
    /// Ranks 1 to 3 show the gold, silver and copper sprites. Any other rank, including 0 or a
    /// negative one, hides the title.
    /// </summary>
    private void SetTitle(int rank)
    {
        spr_title.gameObject.SetActive(rank <=3 && rank >0);
        switch (rank)
        {
            case 1:
                spr_title.spriteName = "spr_rankgold";
                break;
            case 2:
                spr_title.spriteName = "spr_ranksilver";
                break;
            case 3:
                spr_title.spriteName = "spr_rankcopper";
                break;
            default:break;
        }
    }


    /// <summary>
    /// Reads the entry stored by InitInfo, so InitInfo must have run before the head can be
    /// clicked.
    /// </summary>
    private void OnClickHead(GameObject btn)
    {
        UI_Chat_PlayerBoardWnd.CreateUI(m_info.m_listPlayersInfo[0].m_Info.m_nRoleID, UIFlag.ui_personal_info_new, null);
    }


}
