/*
 * Previews the contents of a gift bag as a scrollable grid of item cells. OnShowWnd takes a reward
 * string from ExData, and InitData parses it with GameHelper.ParseRewards into ClientItemData
 * entries. ShowUI then adds one GoodsItemCtrl per entry to the grid. The show animation starts in
 * OnReadShow. The close button runs the hide animation, and the window closes only when that
 * animation reports it has finished.
 */
using UnityEngine; using GameHelper = JallaRa.GameHelper;
using System.Collections;
using System.Collections.Generic;
using ClientData;
using JallaRa.Network.Utility;
using Common;
using UIAnimation.Actions;

namespace Modules.UI
{
public sealed class UI_GiftBagPreviewWnd : UIWndBase
{
	#region UI Members
    //CGL::UIMembersBegin

    [SerializeField] private GameObject closeBtn;
    [SerializeField] private UIGrid grid;
    [SerializeField] private UIScrollView scrollView;

    [SerializeField] private ActionRunner actionRunner;
    [SerializeField] private ActionRunner actionHideRunner;

    //CGL::UIMembersEnd
    #endregion

    private List<GoodsItemCtrl> listRewardItem = new List<GoodsItemCtrl>();
    private List<ClientItemData> CurrItemDataList = new List<ClientItemData>();
    /// <summary>
    /// Kept between shows. A show with no ExData reuses the last string, and a non-string ExData
    /// sets it to null, which gives an empty grid.
    /// </summary>
    private string giftBagStr;

    protected override void SetWndFlag()
    {
        m_UIID = UIFlag.ui_gift_bag_preview;
    }

    public override void OnHideWnd()
    {
        base.OnHideWnd();
        // Cells are only hidden here, not destroyed.
        for (int i = 0, len = listRewardItem.Count; i < len; i++)
        {
            listRewardItem[i].Hide();
        }
        actionRunner.Stop();
    }

    public override void InitWndOnAwake()
    {
        base.InitWndOnAwake();

        UIEventListener.Get(closeBtn).onClick = ClickCloseBtn;

        // Subscribed once at awake. Close happens only through this event, after the hide
        // animation has finished.
        actionHideRunner.OnFinishedAllActionsEvent += OnHideFinished;
    }

    void OnHideFinished()
    {
        Close();
    }

    public override void OnShowWnd(UIWndData wndData)
    {
        base.OnShowWnd(wndData);
        if (wndData != null && wndData.ExData != null)
        {
            this.giftBagStr = wndData.ExData as string;
        }
        InitData(this.giftBagStr);
        // Runs on the shared UI coroutine host instead of on this window.
        UICoroutine.uiCoroutine.StartCoroutine(ShowUI());
    }

    public override void OnReadShow()
    {
        base.OnReadShow();
        actionRunner.Run();
    }

    private void InitData(string goodsStr)
    {
        CurrItemDataList.Clear();

        // A null string leaves the item list empty, so no cells are built.
        if (goodsStr != null)
        {
            List<GameHelper.RewardItem> rewardItems = GameHelper.ParseRewards(goodsStr);
            for (int i = 0, len = rewardItems.Count; i < len; i++)
            {
                // Each parsed reward becomes one item, with its count cast to uint.
                ClientItemData itemData = ClientItemData.CreateItem(rewardItems[i].ItemID, (uint)rewardItems[i].ItemCount);
                CurrItemDataList.Add(itemData);
            }
        }
    }

    IEnumerator ShowUI()
    {
        listRewardItem.Clear();
        for (int i = 0, len = CurrItemDataList.Count; i < len; i++)
        {
            GoodsItemCtrl goodsCtrl = NGUITools.AddChild(grid.gameObject, GoodsItemCtrl.prefab).GetComponent<GoodsItemCtrl>();
            goodsCtrl.Show(CurrItemDataList[i]);
            goodsCtrl.AddScrollView(scrollView);
            listRewardItem.Add(goodsCtrl);
        }

        // Lays out all cells at once. The yield comes after all the work, so the whole body runs
        // in the coroutine's first step.
        grid.Reposition();
        yield return null;
    }

    private void ClickCloseBtn(GameObject go)
    {
        actionHideRunner.Run();
    }
}
}
