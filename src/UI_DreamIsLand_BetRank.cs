/*
 * Shows a paged bet ranking list, asking the ClientDreamIsLand singleton for one page at a time
 * and filling a wrap-content list when the reply arrives. Showing the window requests currPage.
 * The reply handler OnGuessRankRes then copies the shared row list and page total, rebuilds the
 * list cells, and fills the player's own count and rank labels. When a drag ends near either end
 * of the scroll bar, the drag callbacks move currPage back or forward and request that page. The
 * reply handler is attached in RegisterMessage and detached in RemoveMessage.
 */
using Modules.UI;
using System.Collections.Generic;
using UnityEngine;
using ClientData;
using JallaRa;
using JallaRa.Network.Utility;

/// <summary>
/// 梦想岛排行榜
/// </summary>
public class UI_DreamIsLand_BetRank : UIWndBase
{
    [SerializeField] private GameObject m_rankPanel;
    [SerializeField] private GameObject m_OverTips;
    [SerializeField] private GameObject[] m_allTags;
    [SerializeField] private UI_TagManager m_TagManager;
    [SerializeField] private GameObject lb_nobody;
    [SerializeField] private UILabel lb_myRank;
    [SerializeField] private UILabel lb_myGet;
    [SerializeField] private DreamIsLand_BetRankItem item;
    [SerializeField] private UIWrapContentHelper m_wrapContentHelper;
    [SerializeField] private GameObject btn_close;
    [SerializeField] private UIScrollView m_scrollView;
    [SerializeField] private UIScrollBar scrollBar;
    [SerializeField] private UIGrid tagGrid;

    private Dictionary<uint, CRankPlayerInfo> m_DicRankPlayer; //存已经加入的数据，避免重新加载 
    private List<CRankRowInfo> m_ListRankPlayers;
    private List<DreamIsLand_BetRankItem> m_PlayerRankItemLst = new List<DreamIsLand_BetRankItem>();
    /// <summary>
    /// Not reset in OnShowWnd, so showing the window again requests the page that was last viewed.
    /// </summary>
    private ushort currPage;    //当前的page最小为0 不能为负
    /// <summary>
    /// Copied from the singleton on each ranking reply; it stays 0 until the first reply arrives.
    /// </summary>
    private int totlaPages;
    private bool isOpen;
    private Vector3 originVec3 = Vector3.zero;
    private Vector3 newVec3 = Vector3.zero;
    private bool isDrag;
    protected override void SetWndFlag()
    {
        m_UIID = UIFlag.ui_dreamisland_bet_rank;
    }
    public override void InitWndOnAwake()
    {
        base.InitWndOnAwake();

        UIEventListener.Get(btn_close).onClick = OnClose;
        m_wrapContentHelper.onInitItem = OnInitializeRankItem;

        //多出两个drop事件
        m_scrollView.onDragFinished = SVDragFinished;
        m_scrollView.onDragStarted = SVDragStart;
    }

    public override void RegisterMessage()
    {
        base.RegisterMessage();
        m_TagManager.onChooseHandle += OnChangeTag;
        CSingleton<ClientDreamIsLand>.Singleton.OnGuessRankRes += OnGuessRankRes;
    }

    public override void RemoveMessage()
    {
        base.RemoveMessage();
        m_TagManager.onChooseHandle -= OnChangeTag;
        CSingleton<ClientDreamIsLand>.Singleton.OnGuessRankRes -= OnGuessRankRes;
    }

    public override void OnHideWnd()
    {
        base.OnHideWnd();
    }

    private void OnClose(GameObject btn)
    {
        if (Config_t_partyisland_bet.Singleton.GetCurConfig() == null)
        {
            CSingleton<ClientDreamIsLand>.Singleton.OnCloseBetWnd?.Invoke();
        }
        Close();
    }

    public override void OnShowWnd(UIWndData wndData)
    {
        base.OnShowWnd(wndData);
        // ExData must hold a boxed bool; a null or non-bool value makes this cast throw.
        isOpen = (bool)wndData.ExData;

        //第一次打开界面
        CSingleton<ClientDreamIsLand>.Singleton.SendMsgDreamIslandGetGuessBetRank(currPage);
        InitRank(currPage, new int[] { 2 });

        // When isOpen is false, the tips stay visible for 2 seconds. Invoke finds CLoseTips by its
        // name string, so renaming that method silently breaks the timer.
        if (!isOpen) Invoke("CLoseTips", 2f);
        else CLoseTips();
    }

    public void InitRank(int page, int[] openType)
    {
        m_rankPanel.SetActive(true);
        currPage = (ushort)page;
    }

    private void CLoseTips()
    {
        m_OverTips.SetActive(false);
    }

    private void OnChangeTag(int index)
    {

    }

    #region 拖动监听
    private void SVDragStart()
    {
        originVec3 = m_scrollView.transform.localPosition;
        isDrag = true;
    }

    private void SVDragFinished()
    {
        // Ignores a drag-finished callback that had no matching drag start.
        if (!isDrag) return;
        isDrag = false;
        newVec3 = m_scrollView.transform.localPosition;

        // A scroll bar value near 0 is the top of the list; the content must also have moved down
        // by more than 0.2 units to go back a page. Example: currPage 2 becomes 1; at page 0 it
        // stays 0 but page 0 is still requested again.
        if (scrollBar.value <= .08f) //向上拖
        {
            if (originVec3.y - newVec3.y > .2f)
            {
                if (currPage > 0)
                {
                    currPage--;
                }

                if (currPage < 0) //页数不能为负
                {
                    currPage = 0;
                }
                GetCurrRankData();
            }
        }
        else if (scrollBar.value >= .95f)//向下拖
        {
            // Near the bottom, a drag that did not pull the content down by 0.2 units moves to the
            // next page, clamped to the last page. Example: totlaPages 3 and currPage 2 gives 3,
            // which is clamped back to 2.
            if (originVec3.y - newVec3.y < .2f)
            {
                currPage++;
                if (currPage >= totlaPages) //页数不能超过总页数
                {
                    currPage = (ushort)(totlaPages - 1);
                }
                GetCurrRankData();
            }
        }
    }

    //根据页面获取数据
    private void GetCurrRankData()
    {
        // Only sends the request; the list changes later, when OnGuessRankRes handles the reply.
        CSingleton<ClientDreamIsLand>.Singleton.SendMsgDreamIslandGetGuessBetRank(currPage);
    }

    #endregion

    #region 排行榜相关
    private void OnGuessRankRes(int count, int rank)
    {
        m_ListRankPlayers = ClientDreamIsLand.BetRankRowInfoList;
        totlaPages = CSingleton<ClientDreamIsLand>.Singleton.totlaPages;
        // Passing true resets both the panel and the child positions, so a newly received page
        // starts from its first row.
        ResetPanel(true, m_wrapContentHelper, item.gameObject);

        //my
        lb_myGet.text = count.ToString();
        // A rank of 0 or below shows the localized "not ranked" text instead of a number.
        lb_myRank.text = string.Format(Localization.Get("我的排名：{0}"), rank > 0 ? rank.ToString() : Localization.Get("未上榜"));

        //nobody
        lb_nobody.gameObject.SetActive(m_ListRankPlayers.Count == 0 && totlaPages == 0);
    }

    /// <summary>
    /// minIndex picks the row and wrapIndex picks the cached cell component; a cell whose minIndex
    /// is past the last row is hidden instead of filled.
    /// </summary>
    private void OnInitializeRankItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
    {
        int count = m_ListRankPlayers.Count;
        if (minIndex >= count)
        {
            m_PlayerRankItemLst[wrapIndex].Hide();
            return;
        }
        m_PlayerRankItemLst[wrapIndex].InitInfo(m_ListRankPlayers[minIndex]);
    }

    private void ResetPanel(bool isResetPanel, UIWrapContentHelper wrapHelper, GameObject cellprefab)
    {
        UIMessageMgr.ShowMsgWait(true);
        // Cells are prepared only while WasInitPrefab is false. Their components are appended in
        // the returned order, and OnInitializeRankItem indexes that list by wrapIndex.
        if (!wrapHelper.WasInitPrefab)
        {
            List<GameObject> list = wrapHelper.PrepareCell(cellprefab);
            for (int i = 0, length = list.Count; i < length; i++)
            {
                DreamIsLand_BetRankItem itemHelper = list[i].GetComponent<DreamIsLand_BetRankItem>();
                m_PlayerRankItemLst.Add(itemHelper);
            }
        }
        // Resets the scroll bar and sets the item range to the row count before repositioning, so
        // the list length matches the current page.
        wrapHelper.SetScrollBarValue(0);
        wrapHelper.SetItemRange(m_ListRankPlayers.Count);
        if (isResetPanel)
        {
            wrapHelper.ResetPanelAndClildPos();
        }
        else
        {
            wrapHelper.ResetChildPositions();
        }
        UIMessageMgr.ShowMsgWait(false);
    }

    #endregion
}
