/*
 * Shows one honour-value reward row for the master system. Show works out whether the tier is
 * already claimed, claimable or not yet reached, and toggles the matching button or marker. It
 * also lists the reward items for the player's sex in a reused pool of item controls. Clicking the
 * claim button sends a request with the tier ID only while the row is claimable.
 */
using ClientData; using GameHelper = JallaRa.GameHelper;
using Modules.UI;
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network.Utility;

public class UI_Cell_Master_HonourReward : MonoBehaviour
{
    //内容
    [SerializeField]
    private UILabel labelContent;
    //领取
    [SerializeField]
    private GameObject btnReward;
    //未获得
    [SerializeField]
    private GameObject noReward;
    //已领取
    [SerializeField]
    private GameObject recevied;

    [SerializeField]
    private UIScrollView scrollView;

    [SerializeField]
    private UIGrid grid;

    Item_t_master_reputation reputation;

    bool canReceive;

    void Awake()
    {
        UIEventListener.Get(btnReward).onClick = OnClickReward;
    }

    public void Show(Item_t_master_reputation item, List<byte> listReputation, uint reputationValue)
    {
        reputation = item;

        string reputationStr = string.Format(Localization.Get("荣誉值{0}"), item.f_ReputationVal);
        labelContent.text = item.f_ReputationName + "(" + reputationStr + ")";

        // The row is claimed when its tier ID appears in listReputation. It is claimable only when
        // unclaimed and the value reaches the threshold; for example, with a threshold of 500 and
        // a value of 300, only the "not obtained" marker shows.
        bool hasReceive = listReputation.Contains((byte)item.f_ReputationId);

        bool enough = reputationValue >= item.f_ReputationVal;

        canReceive = !hasReceive & enough;

        recevied.SetActive(hasReceive);

        btnReward.SetActive(canReceive);

        noReward.SetActive(!hasReceive && !enough);

        // Male players see the male reward list, and every other sex sees the female one.
        List<ClientItemData> listItem = GameHelper.ParseItemList(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Male ? item.f_MaleReward : item.f_FemaleReward, true);

        // Every pooled control is hidden first. The first controls are then reused for the current
        // items, and new ones are created at half scale inside the scroll view only when the pool
        // is too short.
        for (int i = 0, count = goodsItemCtrls.Count; i < count; i++)
        {
            goodsItemCtrls[i].Hide();
        }

        for (int i = 0, count = listItem.Count; i < count; i++)
        {
            if (goodsItemCtrls.Count > i)
            {
                goodsItemCtrls[i].Show(listItem[i], false, false, true, false, 0, false, true, GoodsItemCtrl.goodItemStyle.VIP_Privilege);
            }
            else
            {
                GoodsItemCtrl goodsItemCtrl = GoodsItemCtrl.Create(grid.gameObject);
                goodsItemCtrl.Show(listItem[i], false, false, true, false, 0, false, true, GoodsItemCtrl.goodItemStyle.VIP_Privilege);
                goodsItemCtrl.SetScale(0.5f);
                goodsItemCtrl.AddScrollView(scrollView);
                goodsItemCtrls.Add(goodsItemCtrl);
            }
        }

        grid.Reposition();

        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void OnClickReward(GameObject go)
    {
        if (canReceive)
        {
            CSingleton<ClientMaster>.Singleton.SendMasterGetReputationReward((byte)reputation.f_ReputationId);
        }
    }

    /// <summary>
    /// The pool only grows, so controls beyond the current reward count stay hidden for later rows.
    /// </summary>
    private List<GoodsItemCtrl> goodsItemCtrls = new List<GoodsItemCtrl>();
}
