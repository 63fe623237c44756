/*
 * Shows the paged catwalk ranking list with the viewer's own rank and score, plus a 3D model of a
 * chosen entrant. Showing the window sends a page request through the ClientMiniGameFashionBattle
 * singleton, and its "CatWalkRankRes" message runs RefreshWnd, which fills the pooled wrap cells
 * from the singleton's rank list. Dragging past the top or bottom of the list moves the
 * singleton's curPage and requests again. The page number therefore lives in the singleton, while
 * m_curPage remembers the page last drawn. A "GetOtherRoleInfo" message swaps in that player's
 * model and marks the matching row as selected.
 */
using Common;
using Common.Messenger;
using Modules.UI;
using NewPlayer;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network.Utility;

public class UI_CatWalkRankWnd : UIWndBase
{
    [SerializeField] private UITextureEx m_TextureBg;
    [SerializeField] private UITextureEx m_TextureRankBg;
    [SerializeField] private GameObject m_RankItemPrb;
    [SerializeField] private GameObject Btn_Close;
    [SerializeField] private GameObject Btn_Reward;
    [SerializeField] private UILabel m_SelfRankLbl;
    [SerializeField] private UILabel m_SelfRankValue;
    [SerializeField] private UIWrapContentHelper m_WrapContentHelper;
    [SerializeField] private UIScrollView m_ScrollView;
    [SerializeField] private UIScrollBar m_ScrollBar;
    [SerializeField] private UICharacterTextureCtrl m_characterTextureCtrl;

    private UIPlayer m_player;
    private MainImageAssetItem m_ImageAssetItem;
    /// <summary>
    /// Rows being drawn. RefreshWnd points this at the singleton's list whenever a response carries
    /// rows, so an empty response leaves the last page on screen.
    /// </summary>
    private List<ClientData.CatWalkRankItemData> catWalkRankItemDatas = new List<ClientData.CatWalkRankItemData>();

    private Vector3 curScrollViewPos;
    /// <summary>
    /// Passed to each cell as it is filled. It is true until the first "GetOtherRoleInfo" arrives
    /// and false for the rest of the object's life.
    /// </summary>
    private bool isRefreshModel = true;
    /// <summary>
    /// Page drawn by the last RefreshWnd, compared with the singleton's page to tell whether the
    /// user moved forward or back.
    /// </summary>
    private ushort m_curPage;
    /// <summary>
    /// Row count of the drawn page; OnInitializeItem checks row indices against it before reading a
    /// row.
    /// </summary>
    private int RankItemCount;


    List<UI_Cell_CatWalkRank> catWalkRankItems = new List<UI_Cell_CatWalkRank>();
    private byte m_perPageMaxCount = 20;
    protected override void SetWndFlag()
    {
        m_UIID = UIFlag.ui_catwalkrank;
    }

    public static void Create()
    {
        UIManager.ShowUISync(UIFlag.ui_catwalk, UIFlag.ui_catwalkrank);
    }
    public override void InitWndOnAwake()
    {
        base.InitWndOnAwake();
        // Page state is reset only when the window object wakes, not on each show.
        CSingleton<ClientData.ClientMiniGameFashionBattle>.Singleton.ResetPageData();
        UIEventListener.Get(Btn_Close).onClick = OnClickClose;
        UIEventListener.Get(Btn_Reward).onClick = OnClickReward;
        m_TextureRankBg.SetMainTexture("DanceBall/", "bg_dance_ball_rank_right");
        m_TextureBg.SetMainTexture("DanceBall/", "bg_dance_ball_rank");

        SafeArea.AddComponent(transform.Find("Panel_10/Anchor_TL"), ESafeArea.Left);
        SafeArea.AddComponent(transform.Find("Panel_10/Right"), ESafeArea.Right);
    }

    public override void OnShowWnd(UIWndData wndData)
    {
        base.OnShowWnd(wndData);
        GetCatWalkRankData();

        m_WrapContentHelper.onInitItem = OnInitializeItem;
        m_ScrollView.onDragStarted = DragStart;
        m_ScrollView.onDragFinished = () => { DragFinished(); };
    }

    public override void OnHideWnd()
    {
        base.OnHideWnd();
        HideModel();
        catWalkRankItemDatas.Clear();

        catWalkRankItems.Clear();
    }
    public override void RegisterMessage()
    {
        base.RegisterMessage();
        // Listeners added here are removed in RemoveMessage with the same names and handlers, and
        // the two lists must stay in step.
        Messenger<ClientData.OtherPlayerInfo>.AddListener("GetOtherRoleInfo", RefreshRankModel);
        Messenger.AddListener("CatWalkRankRes", GetCatWalkRankDataRes);

    }

    public override void RemoveMessage()
    {
        base.RemoveMessage();
        Messenger<ClientData.OtherPlayerInfo>.RemoveListener("GetOtherRoleInfo", RefreshRankModel);
        Messenger.RemoveListener("CatWalkRankRes", GetCatWalkRankDataRes);

    }

    private void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
    {
        // wrapIndex picks the pooled cell and minIndex is the row it should show. A row index at
        // or past RankItemCount leaves the cell as it was.
        if (RankItemCount > minIndex)
        {
            catWalkRankItems[wrapIndex].InitInfo(catWalkRankItemDatas[minIndex], isRefreshModel);
        }
    }

    private void OnClickClose(GameObject go)
    {
        // While a match is running, closing only hides this window; otherwise the player is told
        // the match is over and sent back to the world.
        if (CSingleton<ClientData.ClientMiniGameFashionBattle>.Singleton.OpenState != ClientData.FashionBattleOpenState.Started)
        {
            GoWorldWnd(false);
        }
        else
        {
            UIManager.HideUIWnd(m_UIID);
        }
    }

    /// <summary>
    /// With isOpen false, shows a one-button notice whose OK hides the fashion battle windows,
    /// disposes the battle controller and returns to the world map. An existing world window is
    /// reused after unloading assets; otherwise the world UI is loaded. With isOpen true nothing
    /// happens.
    /// </summary>
    void GoWorldWnd(bool isOpen)
    {
        if (!isOpen)
        {
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("不在比赛时间内"), delegate
            {
                UIManager.HideUIWnd(m_UIID);
                UIManager.HideUIWnd(UIFlag.ui_fashion_battle);
                UIManager.HideUIWnd(UIFlag.ui_fashion_battle_main);
                AppInterface.GUIModule.FashionBattleCtrl.Dispose();
                AppInterface.GUIModule.FashionBattleCtrl.DestoryLight();
                AppInterface.GUIModule.WorldMapCtrl.SetActive(true);
                var uiWnd = UIManager.GetUIWnd(UIFlag.ui_world);
                if (uiWnd != null)
                {
                    CSingleton<UYooAsset.YooAssetMgr>.Singleton.UnloadAllAssets(UYooAsset.PackageType.Gmae);
                    Resources.UnloadUnusedAssets();
                    uiWnd.SetActiveByRoot(true);
                }
                else
                {
                    CSingleton<GameLogic>.Singleton.LoadWorldUI(true);
                }
                AppInterface.BGMModule.GetBGM().SetDataState(true);
            });
        }
    }

    private void OnClickReward(GameObject go)
    {
        UI_CatWalkRank_Reward.Create();
    }
    private void RefreshWnd()
    {
        m_SelfRankLbl.text = CSingleton<ClientData.ClientMiniGameFashionBattle>.Singleton.myRank.ToString();
        m_SelfRankValue.text = CSingleton<ClientData.ClientMiniGameFashionBattle>.Singleton.myScore.ToString();

        // A page with rows replaces the drawn list, while an empty page past the first steps the
        // singleton back one. For example, a request for page 4 that comes back empty leaves
        // curPage at 3 with page 3's rows still shown.
        if (CSingleton<ClientData.ClientMiniGameFashionBattle>.Singleton.catWalkRankItemDatas.Count > 0)
        {
            catWalkRankItemDatas = CSingleton<ClientData.ClientMiniGameFashionBattle>.Singleton.catWalkRankItemDatas;
        }
        else if (CSingleton<ClientData.ClientMiniGameFashionBattle>.Singleton.curPage > 0)
        {
            --CSingleton<ClientData.ClientMiniGameFashionBattle>.Singleton.curPage;
        }

        RankItemCount = catWalkRankItemDatas.Count;
        if (RankItemCount <= 0)
        {
            HideModel();
        }

        // Cells are built from the prefab once and kept in catWalkRankItems for later pages.
        if (!m_WrapContentHelper.WasInitPrefab)
        {
            List<GameObject> itemList = m_WrapContentHelper.PrepareCell(m_RankItemPrb);
            for (int i = 0; i < itemList.Count; ++i)
            {
                catWalkRankItems.Add(itemList[i].GetComponent<UI_Cell_CatWalkRank>());
            }
        }

        m_WrapContentHelper.SetScrollBarValue(0);
        m_WrapContentHelper.SetItemRange(RankItemCount);
        // On the same or a later page the list starts at the top. On an earlier page it is
        // scrolled to its bottom, so paging back upward continues where the user left off.
        if (m_curPage <= CSingleton<ClientData.ClientMiniGameFashionBattle>.Singleton.curPage)
        {
            m_WrapContentHelper.ResetPanelAndClildPos();
        }
        else
        {
            m_WrapContentHelper.ResetPanelAndClildPos();
            m_WrapContentHelper.SetScrollBarValue(0.94f);
            Vector3 pos = m_ScrollView.transform.localPosition;

            // Height of the whole list minus the visible clip height. For example, 20 rows of 100
            // units in a 600-unit clip give 1400, and the clip offset is set to -1400 to match the
            // moved view.
            float cliffheight = RankItemCount * m_WrapContentHelper.cellHeight - m_ScrollView.panel.baseClipRegion.w;

            pos.y = cliffheight;
            m_ScrollView.transform.localPosition = pos;
            m_ScrollView.GetComponent<UIPanel>().clipOffset = new Vector2(0, -pos.y);
        }
        m_curPage = CSingleton<ClientData.ClientMiniGameFashionBattle>.Singleton.curPage;
    }

    private void DragStart()
    {
        // The start position is kept so DragFinished can tell which way the list moved.
        curScrollViewPos = m_ScrollView.transform.localPosition;
    }
    private void DragFinished()
    {
        Vector3 pos = m_ScrollView.transform.localPosition;
        // Near the top (bar value 0.08 or less), a drag that lowered the view by more than 0.2
        // units asks for the previous page. At page 0 it only clamps the page and stops.
        if (m_ScrollBar.value <= 0.08f)
        {
            float value = curScrollViewPos.y - pos.y;
            if (value > 0.2f)
            {
                if (CSingleton<ClientData.ClientMiniGameFashionBattle>.Singleton.curPage <= 0)
                {
                    CSingleton<ClientData.ClientMiniGameFashionBattle>.Singleton.curPage = 0;
                    return;
                }

                --CSingleton<ClientData.ClientMiniGameFashionBattle>.Singleton.curPage;
                GetCatWalkRankData();
            }
        }
        else if (m_ScrollBar.value >= 0.95f)
        {
            float value = curScrollViewPos.y - pos.y;
            // Near the bottom (bar value 0.95 or more), any drag that did not lower the view by
            // 0.2 units or more asks for the next page, including one that raised it.
            if (value < 0.2f)
            {
                ++CSingleton<ClientData.ClientMiniGameFashionBattle>.Singleton.curPage;
                GetCatWalkRankData();
            }
        }
    }

    private void GetCatWalkRankData()
    {
        // Sends the page size of 20 and the singleton's current page; the reply comes back as
        // "CatWalkRankRes".
        CSingleton<ClientData.ClientMiniGameFashionBattle>.Singleton.SendMsgGetCatWalkRankDate(m_perPageMaxCount, CSingleton<ClientData.ClientMiniGameFashionBattle>.Singleton.curPage);
    }

    private void GetCatWalkRankDataRes()
    {
        RefreshWnd();
        UIMessageMgr.ShowMsgWait(false);

    }

    private void RefreshRankModel(ClientData.OtherPlayerInfo data)
    {
        // After the first model request, cells filled later get false for this flag.
        if (isRefreshModel)
        {
            isRefreshModel = false;
        }
        // The old model is released before the new one loads.
        HideModel();
        StartCoroutine(ShowModel(data));

        // Only rows whose role ID matches are marked selected, and every pooled cell then redraws
        // its icon from these flags.
        for (int i = 0; i < catWalkRankItemDatas.Count; ++i)
        {
            if (catWalkRankItemDatas[i].row.m_nRoleID == data.RoleID)
            {
                catWalkRankItemDatas[i].isSelect = true;
            }
            else
            {
                catWalkRankItemDatas[i].isSelect = false;
            }
        }
        for (int i = 0; i < catWalkRankItems.Count; ++i)
        {
            catWalkRankItems[i].RefreshIcon();
        }
    }

    private IEnumerator ShowModel(ClientData.OtherPlayerInfo info)
    {
        bool isLoad = false;
        // The callback sets isLoad and binds the loaded player to the character texture; the loop
        // below waits for it.
        AppInterface.GUIModule.ShowUIPlayer(info.ModelID, info.Equip, delegate (UIPlayer res)
        {
            isLoad = true;
            m_player = res;
            m_player.CreateRoleCamera();
            m_characterTextureCtrl.TargetPlayer = m_player;
        }, null, false, true, false);
        while (!isLoad)
            yield return null;

        // One extra frame passes before the texture object is shown.
        yield return null;
        m_characterTextureCtrl.gameObject.SetActive(true);
    }

    private void HideModel()
    {
        m_characterTextureCtrl.TargetPlayer = null;
        if (m_player != null)
        {
            // Releases the UI character by its number and drops the reference, so a second call
            // skips the destroy.
            AppInterface.GUIModule.PlayerManager.DestroyUICharacter(m_player.number);
            m_player = null;
        }
    }
}
