/*
 * One row of a firework lucky-value ranking. One InitInfo overload takes a current ranking row,
 * with its rank, expected diamonds and curConfig. The other takes a last-round entry, with a
 * zero-based index, diamonds already gained and the config from CheckFireworkOpen. Both hide the
 * pooled reward cells, fill in the player header, activate the row and call ShowRewards.
 * ShowRewards fills the rank and special reward grids through CreateItem, which reuses the pooled
 * GoodsItemCtrl cells and creates more on demand. Clicking the row opens the stored player's
 * board.
 */
using ClientData;
using Common;
using UnityEngine;
using System.Collections.Generic;
using Modules.UI;
using JallaRa.Network.Utility;


public class UI_LuckyRankItem : MonoBehaviour
{
    [SerializeField]
    UILabel m_rankLbl;
    [SerializeField]
    UILabel m_rankValue;
    [SerializeField]
    private HeadItem m_headItem;
    [SerializeField]
    UILabel m_PlayerName;
    [SerializeField]
    UILabel m_lblGemCount;
    [SerializeField]
    UILabel m_lblLuckyCount;
    [SerializeField]
    UIGrid rankRewardRoot;
    [SerializeField]
    UIGrid specialRewardRoot;
    [SerializeField]
    UIScrollView scrollView;
    [SerializeField]
    UIScrollView scrollView2;
    [SerializeField]
    GameObject specialMark;
    /// <summary>
    /// Kept for OnClickItem, which reads it; a click before any InitInfo has no player.
    /// </summary>
    JallaRa.BasePlayerInfo playerInfo;
    private void Awake()
    {
        UIEventListener.Get(gameObject).onClick = OnClickItem;
    }
    List<GoodsItemCtrl> rewardItemCtrls = new List<GoodsItemCtrl>();
    List<GoodsItemCtrl> specialItemCtrls = new List<GoodsItemCtrl>();
    public void InitInfo(JallaRa.CRankRowInfo rankdata)
    {
        // Only the first player of the row is shown; pooled rewards are hidden on each refresh,
        // so those that this rank and round lack do not stay.
        ClearAllGoods();
        playerInfo = rankdata.m_listPlayersInfo[0].m_Info;
        // Ranks 1 to 3 each get their own colour prefix, and every other rank shares one.
        switch (rankdata.m_nRank)
        {
            case 1:
                {
                    m_rankLbl.text = string.Format("[FBEE28]NO.{0}", rankdata.m_nRank);
                    break;
                }
            case 2:
                {
                    m_rankLbl.text = string.Format("[F2CFFF]NO.{0}", rankdata.m_nRank);
                    break;
                }
            case 3:
                {
                    m_rankLbl.text = string.Format("[70D1FF]NO.{0}", rankdata.m_nRank);
                    break;
                }
            default:
                {
                    m_rankLbl.text = string.Format("[BDD9FF]NO.{0}", rankdata.m_nRank);
                    break;
                }
        }
        m_rankValue.text = string.Format(Localization.Get("幸运值：{0}"), rankdata.m_nValue.ToString());
        m_lblGemCount.text = string.Format(Localization.Get("预期可获得钻石：{0}"), CSingleton<ClientDreamIsLand>.Singleton.GetExpectedDiamond(rankdata.m_nRank));
        m_PlayerName.text = playerInfo.m_strName;

        Item_t_partyisland_firework_opentime config = CSingleton<ClientDreamIsLand>.Singleton.curConfig;
        m_headItem.InitInfo(playerInfo.m_nRoleID, (Sex_Type)playerInfo.m_nSex, playerInfo.m_nHeadFrame);
        gameObject.SetActive(true);
        ShowRewards(config.f_Index, (Sex_Type)playerInfo.m_nSex,
            rankdata.m_nRank, rankdata.m_nValue);

        // Tells both grids to lay out their cells again after cells were shown or hidden.
        rankRewardRoot.repositionNow = true;
        specialRewardRoot.repositionNow = true;
    }
    public void InitInfo(int rank, JallaRa.FireWorkLastLuckyInfo info)
    {
        ClearAllGoods();
        playerInfo = info.m_playerInfo.m_Info;
        // The caller's index is zero-based; index 0 is shown as NO.1, and that 1-based rank is
        // used for rewards.
        rank++;
        switch (rank)
        {
            case 1:
                {
                    m_rankLbl.text = string.Format("[FBEE28]NO.{0}", rank);
                    break;
                }
            case 2:
                {
                    m_rankLbl.text = string.Format("[F2CFFF]NO.{0}", rank);
                    break;
                }
            case 3:
                {
                    m_rankLbl.text = string.Format("[70D1FF]NO.{0}", rank);
                    break;
                }
            default:
                {
                    m_rankLbl.text = string.Format("[BDD9FF]NO.{0}", rank);
                    break;
                }
        }
        m_rankValue.text = string.Format(Localization.Get("幸运值：{0}"), info.m_nLuckyValue.ToString());
        m_lblGemCount.text = string.Format(Localization.Get("已获得钻石：{0}"), info.m_nCount);
        m_PlayerName.text = playerInfo.m_strName;
        m_headItem.InitInfo(playerInfo.m_nRoleID, (Sex_Type)playerInfo.m_nSex, playerInfo.m_nHeadFrame);
        gameObject.SetActive(true);

        Item_t_partyisland_firework_opentime config;
        bool isLast;
        // Here the reward config comes from CheckFireworkOpen rather than curConfig.
        CSingleton<ClientDreamIsLand>.Singleton.CheckFireworkOpen(out config, out isLast);
        ShowRewards(config.f_Index, (Sex_Type)playerInfo.m_nSex, rank, info.m_nLuckyValue);
    }
    private void OnClickItem(GameObject go)
    {
        UI_Chat_PlayerBoardWnd.CreateUI(playerInfo.m_nRoleID, Modules.UI.UIFlag.ui_dreamisland_fireworks);
    }

    void CreateItem(List<ClientItemData> rewards, UIGrid root, List<GoodsItemCtrl> ctrl, UIScrollView scrollView,bool isReachLine = true)
    {
        // Extra pooled cells beyond rewards.Count are not hidden here; ClearAllGoods, run on each
        // refresh, hides them.
        for (int i = 0; i < rewards.Count; i++)
        {
            // Grows the pool only when needed. For example, 2 pooled cells and 4 rewards reuse 2
            // cells and create 2. New cells are scaled to 0.5 and attached to the scroll view
            // once; reused cells are just refilled and shown.
            if (i >= ctrl.Count)
            {
                GoodsItemCtrl newItem = GoodsItemCtrl.Create(root.gameObject);
                newItem.Show(rewards[i], false, false, true, false, 0, false, true);
                newItem.SetScale(0.5f);
                newItem.AddScrollView(scrollView);
                ctrl.Add(newItem);
            }
            else
            {
                ctrl[i].Show(rewards[i], false, false, true, false, 0, false, true);
                ctrl[i].gameObject.SetActive(true);
            }
        }
        // The mark reflects the last call. The rank-reward call uses the default true and hides
        // it, then the special-reward call sets it.
        specialMark.SetActive(!isReachLine);
    }
    void ShowRewards(uint openIndex, Sex_Type sex, int rank, uint lucky)
    {
        List<ClientItemData> rewards = Config_t_partyisland_firework_rank.Singleton.GetRankRewards(openIndex, rank, sex);
        // A null list leaves that grid's cells hidden, as ClearAllGoods left them.
        if (rewards != null)
        {
            CreateItem(rewards, rankRewardRoot, rewardItemCtrls, scrollView);
        }
        uint specialLucky;
        bool isReachLine;
        rewards = Config_t_partyisland_firework_rank.Singleton.GetSpecialRewards(openIndex, rank, sex, lucky, out specialLucky, out isReachLine);
        if (rewards != null)
        {
            CreateItem(rewards, specialRewardRoot, specialItemCtrls, scrollView2, isReachLine);
        }
        // isReachLine and specialLucky come back even when no special rewards are returned. A
        // threshold that is not reached is shown in red.
        if (isReachLine)
            m_lblLuckyCount.text = string.Format(Localization.Get("上榜达标分：{0}"), specialLucky);
        else
            m_lblLuckyCount.text = string.Format(Localization.Get("上榜达标分：[FF0000]{0}[-]"), specialLucky);
    }
    /// <summary>
    /// Only hides the cells; they stay in the lists for reuse by CreateItem.
    /// </summary>
    void ClearAllGoods()
    {
        foreach (var item in rewardItemCtrls)
        {
            item.gameObject.SetActive(false);
        }
        foreach (var item in specialItemCtrls)
        {
            item.gameObject.SetActive(false);
        }
    }
}
