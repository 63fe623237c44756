/*
 * Drives the star-light activity window, whose road, task and ranking controllers are shown
 * according to the selected tag, with buttons for recharge, buying levels and closing. On awake it
 * wires input, builds a level-sorted reward list and asks the activity client for star-avenue info
 * and the first ranking page. Replies arrive through messenger listeners added in RegisterMessage
 * and removed in RemoveMessage as a matching pair. Quest submits, star-avenue syncs and batch task
 * changes re-request the current ranking page, and drags at either end of the ranking list change
 * that page before requesting it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ClientData;
using Common;
using Common.Messenger;
using JallaRa;
using JallaRa.Network.Utility;
using Modules.UI;
using UYooAsset;
using UnityEngine;

public class UI_StarLightWnd : UIWndBase, ILittleRedPointable
{
    [SerializeField]
    private UIWidget m_effectParent;
    [SerializeField]
    private UI_TagManager m_StarLightTagManager;
    [SerializeField]
    private UITexture m_TxBG;
    [SerializeField]
    private GameObject m_BtnClose;
    [SerializeField]
    private GameObject m_BtnRecharge;
    [SerializeField]
    private UILabel m_LabelDec;
    [SerializeField]
    private UI_StarLightRoadCtrl m_RoadCtrl;
    [SerializeField]
    private UI_StarLightTaskCtrl m_TaskCtrl;
    [SerializeField]
    private UI_StarLightRaningCtrl m_RaningCtrl;
    [SerializeField]
    private UIScrollView contentSV;
    [SerializeField]
    private UIScrollBar scrollBar;
    [SerializeField]
    private UITexture m_TxBGRank;
    [SerializeField]
    private GameObject m_BtnBuyLevel;
    [SerializeField]
    private GameObject m_taskBuyLevel;
    [SerializeField]
    private GameObject m_playerIcon;
    [SerializeField]
    private UILabel m_NameCommonLabel;
    [SerializeField]
    private UILabel m_NameVipLabel;

    public enum StarLightFilter_Main
    {
        Mix,
        Road,
        Task,
        Raning,
        Max
    }
    
    /// <summary>
    /// Also serves as the tag index: OnChooseTagStarLightHandle casts the chosen tag index straight
    /// to this enum, and SetCurrentTagIndex selects the tag whose index equals the enum value, so
    /// Road (1) is selected on start.
    /// </summary>
    private StarLightFilter_Main m_CurrType = StarLightFilter_Main.Road;
    /// <summary>
    /// Replaced in InitWndOnAwake by the level config sorted by level; reward lookups index it by
    /// level minus one.
    /// </summary>
    private List<Item_t_activity_starlight_level> m_ListCurGoods = new List<Item_t_activity_starlight_level>();
    private List<Item_t_quest> m_ListCurTask = new List<Item_t_quest>();
    public static void Create()
    {
        UIManager.ShowUISync(UIFlag.ui_star_light);
    }

    private ClientData.Sex_Type m_SelfSex;
    /// <summary>
    /// Row count of the latest ranking reply, set in ActivityOnGetStarAvenueRankRes.
    /// </summary>
    private int nowDataCount = 0;
    /// <summary>
    /// Role whose character image the ranking panel shows; rows with this ID are marked selected.
    /// Reset to 0 on hide.
    /// </summary>
    private uint currShowRoleId = 0;
    /// <summary>
    /// Keyed by tag index, then by subset; cleared on each show and on each star-avenue info reply.
    /// </summary>
    private Dictionary<int, Dictionary<int, float>> cachedTagScroll = new Dictionary<int, Dictionary<int, float>>();
    private List<StarLightRankItemData> rankItemDataList = new List<StarLightRankItemData>();
    /// <summary>
    /// Set when a drag on the ranking list starts, so the finish handler only acts on drags it saw
    /// begin; originVec3 holds the list position at that start.
    /// </summary>
    private bool isDrag = false;
    private Vector3 originVec3 = Vector3.zero;
    private Vector3 newVec3 = Vector3.zero;
    
    protected override void SetWndFlag()
    {
        m_UIID = UIFlag.ui_star_light;
    }

    public List<Item_t_activity_starlight_level> ListCurGoods
    {
        get { return m_ListCurGoods; }
    }
    
    public List<StarLightRankItemData> RankItemDataList
    {
        get { return rankItemDataList; }
    }

    public int NowDataCount
    {
        get { return nowDataCount; }
    }

    public uint CurrShowRoleId
    {
        set { currShowRoleId = value; }
    }

    public override void InitWndOnAwake()
    {
        base.InitWndOnAwake();

        // Sex is read once here and picks male or female rewards in the quest and reward handlers.
        m_SelfSex = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex;
        UIEventListener.Get(m_BtnClose).onClick = ClickClose;
        UIEventListener.Get(m_BtnRecharge).onClick = ClickRecharge;
        UIEventListener.Get(m_BtnBuyLevel).onClick = ClickBuyLevel;
        UIEventListener.Get(m_taskBuyLevel).onClick = ClickBuyLevel;
        contentSV.onDragFinished = SVDragFinished;
        contentSV.onDragStarted = SVDragStart;
        m_StarLightTagManager.onChooseHandle += OnChooseTagStarLightHandle;
        // Builds a new list from the config array, so the sort below reorders this list rather
        // than the config array.
        m_ListCurGoods = new List<Item_t_activity_starlight_level>(Config_t_activity_starlight_level.Singleton.Array);
        //排序
        m_ListCurGoods.Sort((a, b) => a.f_Level.CompareTo(b.f_Level));
    
        // Requests the star-avenue info and ranking page 0 with 10 rows; the replies come back
        // through the listeners added in RegisterMessage.
        CSingleton<ClientActivity>.Singleton.GetStarAvenueInfo();
        CSingleton<ClientActivity>.Singleton.GetStarAvenueRankInfo(10, 0);
        //刘海屏适配
        SafeArea.AddComponent(transform.Find("Panel15_19/Anchor_CU"), ESafeArea.Left);
        SafeArea.AddComponent(transform.Find("Panel15_19/Panel_16/Anchor_CR"), ESafeArea.Right);
        SafeArea.AddComponent(transform.Find("Panel15_19/Panel_18/Anchor_R"), ESafeArea.Right);
        SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_20/Anchor_TL"), ESafeArea.Left);
        SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_20/Anchor_TR"), ESafeArea.Right, new List<string>() {"CurrencyRoot/Sprite_TopCurrencyBG"} );

        
        // Tier titles come from the recharge config rows with ID 1 and 2, shown on the common and
        // VIP name labels.
        var commonVip = Array.Find(Config_t_activity_starlight_recharge.Singleton.Array,
            (i) => i.f_ID == 1);
        var vip = Array.Find(Config_t_activity_starlight_recharge.Singleton.Array,
            (i) => i.f_ID == 2);
        
        m_NameCommonLabel.text = commonVip.f_Title;
        m_NameVipLabel.text = vip.f_Title;
        
    }

    public override void InitWndOnStart()
    {
        base.InitWndOnStart();
        SetCurrentTagIndex();
    }

    public override void OnShowWnd(UIWndData wndData)
    {
        base.OnShowWnd(wndData);
        // Resets the backgrounds and description text, then loads the rotating effect; the scroll
        // cache is emptied for this opening.
        OnShowWndAsync();
        LoadEffect();
        cachedTagScroll.Clear();
    }
    
    public override void RegisterMessage()
    {
        base.RegisterMessage();
        // Each listener added here has a matching removal in RemoveMessage; the two lists must be
        // kept in step so the window stops receiving these messages once removed.
        Messenger<ActivityStarAvenue>.AddListener(ClientActivity.Activity_GetStarAvenueInfo,
            Activity_GetStarAvenueInfoRes);
        Messenger<GameMsg_S2C_SubmitQuestRes>.AddListener("SubmitQuestRes", SubmitQuestRes);
        Messenger<GameMsg_S2C_ActivitySynStarAvenue>.AddListener(
            ClientActivity.Activity_OnSynStarAvenueInfo, Activity_OnSynStarAvenueInfoRes);
        Messenger<GameMsg_C2S_ActivityStarAvenueReward>.AddListener(
            ClientActivity.Activity_StarAvenueRewardRes, ActivityStarAvenueRewardRes);
        Messenger.AddListener(ClientActivity.Activity_OnGetStarAvenueRankRes,
            ActivityOnGetStarAvenueRankRes);
        Messenger<OtherPlayerInfo>.AddListener("GetOtherRoleInfo", OnGetPlayerInfoRes);
        CSingleton<ClientTask>.Singleton.BatchSubmitQuestRes += OnTaskChange;
    }

    public override void RemoveMessage()
    {
        base.RemoveMessage();
        Messenger<ActivityStarAvenue>.RemoveListener(ClientActivity.Activity_GetStarAvenueInfo,
            Activity_GetStarAvenueInfoRes);
        Messenger<GameMsg_S2C_SubmitQuestRes>.RemoveListener("SubmitQuestRes", SubmitQuestRes);
        Messenger<GameMsg_S2C_ActivitySynStarAvenue>.RemoveListener(
            ClientActivity.Activity_OnSynStarAvenueInfo, Activity_OnSynStarAvenueInfoRes);
        Messenger<GameMsg_C2S_ActivityStarAvenueReward>.RemoveListener(
            ClientActivity.Activity_StarAvenueRewardRes, ActivityStarAvenueRewardRes);
        Messenger.RemoveListener(ClientActivity.Activity_OnGetStarAvenueRankRes,
            ActivityOnGetStarAvenueRankRes);
        Messenger<OtherPlayerInfo>.RemoveListener("GetOtherRoleInfo", OnGetPlayerInfoRes);
        CSingleton<ClientTask>.Singleton.BatchSubmitQuestRes -= OnTaskChange;
    }
    
    private void SubmitQuestRes(GameMsg_S2C_SubmitQuestRes msg)
    {
        // Code 0 is success; any other code is shown as a localized tip keyed by the code's
        // number.
        if (msg.m_nMsgCode == 0)
        {
            Item_t_quest questConfig = Config_t_quest.Singleton.GetConfig(msg.m_nQuestID);
            if (questConfig != null)
            {
                // Only the first parsed reward is announced, as name+count, e.g. an item named Gem
                // with count 20 shows Gem+20; the parsed list must hold at least one entry.
                var rewardItems = (Sex_Type) m_SelfSex == Sex_Type.Boy
                    ? GameHelper.ParseRewards(questConfig.f_MaleReward)
                    : GameHelper.ParseRewards(questConfig.f_FemaleReward);
                var rewardItem = Config_t_item.Singleton.GetConfig(rewardItems[0].ItemID);
                UIMessageMgr.ShowMessageTips(string.Format("{0}+{1}", rewardItem.f_Name, rewardItems[0].ItemCount));
                ShowCurrentTypeItem();
            }

            // The ranking is re-requested after every successful submit, even when the quest
            // config is not found.
            GetCurrRankData();
        
            
        }
        else
        {
            UIMessageMgr.ShowMessageTips(Localization.Get(msg.m_nMsgCode.ToString()));
        }
    }
    
    private void ActivityStarAvenueRewardRes(GameMsg_C2S_ActivityStarAvenueReward res)
    {
        // m_bLight false means a normal-track reward was claimed, true a starlight-track one; the
        // claimed level is appended to that track's record list, which is then sorted to stay
        // ascending.
        if (!res.m_bLight)
        {
            //领取普通路 
            CSingleton<ClientActivity>.Singleton.NormalRecord.Add(res.m_nLevel);
            CSingleton<ClientActivity>.Singleton.NormalRecord.Sort();
            // Rewards are looked up by position level - 1 in the level-sorted list, so level 3
            // reads index 2; this relies on levels running from 1 without gaps.
            var rewardItmes = (Sex_Type) m_SelfSex == Sex_Type.Boy
                ? GameHelper.ParseRewards(m_ListCurGoods[(int) res.m_nLevel - 1].f_OrdinaryRewardM)
                : GameHelper.ParseRewards(m_ListCurGoods[(int) res.m_nLevel - 1].f_OrdinaryRewardF);
            var rewardElemList = new List<RewardItemElem>();

            // Each parsed reward becomes one reward element with its count and item ID, and all
            // are shown together in the item reward window.
            for (int i = 0; i < rewardItmes.Count; i++)
            {
                RewardItemElem itemElem = new RewardItemElem();
                itemElem.m_nCount = (uint) rewardItmes[i].ItemCount;
                itemElem.m_nItemID = rewardItmes[i].ItemID;
                itemElem.m_nMatune = 0;
                rewardElemList.Add(itemElem);
            }
            UIManager.ShowUISync(UIFlag.ui_item_reward, rewardElemList);
        }
        else
        {
            CSingleton<ClientActivity>.Singleton.RedRecord.Add(res.m_nLevel);
            CSingleton<ClientActivity>.Singleton.RedRecord.Sort();
            //领取星光路
            var rewadeItmes = (Sex_Type) m_SelfSex == Sex_Type.Boy
                ? GameHelper.ParseRewards(m_ListCurGoods[(int) res.m_nLevel - 1].f_StarlightRewardM)
                : GameHelper.ParseRewards(m_ListCurGoods[(int) res.m_nLevel - 1].f_StarlightRewardF);
            var rewardElemList = new List<RewardItemElem>();

            for (int i = 0; i < rewadeItmes.Count; i++)
            {
                RewardItemElem itemElem = new RewardItemElem();
                itemElem.m_nCount = (uint) rewadeItmes[i].ItemCount;
                itemElem.m_nItemID = rewadeItmes[i].ItemID;
                itemElem.m_nMatune = 0;
                rewardElemList.Add(itemElem);
            }
            UIManager.ShowUISync(UIFlag.ui_item_reward, rewardElemList);
        }
        
        // After either branch the star-light event is raised with false and the road panel is
        // redrawn to show the new claim.
        CSingleton<ClientActivity>.Singleton.StarLightEvent?.Invoke(false);
        m_RoadCtrl.RefreshPanel();
        
    }
    
    
    private void Activity_OnSynStarAvenueInfoRes(GameMsg_S2C_ActivitySynStarAvenue res)
    {
        //刷新个人信息
        GetCurrRankData();
        
        // Road data is rebuilt from the synced level before the current tag's content is redrawn.
        m_RoadCtrl.GetShowData(res.m_nLevel);
        ShowCurrentTypeItem();
        
    }

    public void ActivityOnGetStarAvenueRankRes()
    {
        // Reads the row count, rebuilds the ranking panel from the activity client's current rows,
        // then hides the wait indicator that GetCurrRankData showed.
        nowDataCount = CSingleton<ClientActivity>.Singleton.CurrRowItemDataList.Count;
        RestRankPanel();
        UIMessageMgr.ShowMsgWait(false);
    }
    
    private void Activity_GetStarAvenueInfoRes(ActivityStarAvenue res)
    {
        m_RoadCtrl.GetShowData(res.m_nLevel);
        OnShowWndAsync();
        ShowCurrentTypeItem();
        cachedTagScroll.Clear();
    }
    
    public void OnGetPlayerInfoRes(OtherPlayerInfo res)
    {
        // Reply to the player-info request made when the ranking tag is shown; the returned role
        // becomes the highlighted row and its character image is displayed.
        currShowRoleId = res.RoleID;
        rankItemDataList = CSingleton<ClientActivity>.Singleton.CurrRowItemDataList;
        for (var i = 0; i < rankItemDataList.Count; i++)
        {
            if (CheckIsShowImageByRoleId(rankItemDataList[i].rowInfo.m_nRoleID))
            {
                rankItemDataList[i].isSelected = true;
            }
            else
            {
                rankItemDataList[i].isSelected = false;
            }
        }

        m_RaningCtrl.ShowCharacterImage(res);
    }

    void OnChooseTagStarLightHandle(int index)
    {
        // The outgoing tag's cache entry is ensured before m_CurrType switches, then the new tag's
        // content is shown.
        SaveCurrentPanelScroll((int) m_CurrType, GetCurrentTagSubsetIndex());
        m_CurrType = (StarLightFilter_Main) index;
        ShowCurrentTypeItem();
    }

    private void GetCurrRankData()
    {
        // Asks for 10 rows of the activity client's current page and shows a wait indicator until
        // ActivityOnGetStarAvenueRankRes hides it.
        var msg = new GameMsg_C2S_ActivityStarAvenueRank();
        msg.m_nCount = 10;
        msg.m_nPage = (ushort)CSingleton<ClientActivity>.Singleton.CurrPage;
        CSingleton<ClientActivity>.Singleton.SendMsg_GetActivityStarAvenueRank(msg);
        UIMessageMgr.ShowMsgWait(true);
    }

    public void RestRankPanel()
    {
        // Takes the client's row list and marks only the row of currShowRoleId as selected, then
        // resets the ranking controller on the shared UI coroutine runner.
        rankItemDataList = CSingleton<ClientActivity>.Singleton.CurrRowItemDataList;
        for (var i = 0; i < rankItemDataList.Count; i++)
        {
            if (CheckIsShowImageByRoleId(rankItemDataList[i].rowInfo.m_nRoleID))
            {
                rankItemDataList[i].isSelected = true;
            }
            else
            {
                rankItemDataList[i].isSelected = false;
            }
        }
        
        UICoroutine.uiCoroutine.StartCoroutine(m_RaningCtrl.ResetPanel(true));
    }

    private bool CheckIsShowImageByRoleId(uint roleId)
    {
        return currShowRoleId == roleId;
    }

    private void SaveCurrentPanelScroll(int tag, int subset)
    {
        // Adds an empty inner dictionary the first time a tag is seen; a tag already present is
        // left unchanged.
        if(!cachedTagScroll.ContainsKey(tag))
            cachedTagScroll.Add(tag, new Dictionary<int, float>());
    }

    private int GetCurrentTagSubsetIndex()
    {
        // Returns the current tag's enum value as the subset index.
        return (int)m_CurrType;
    }

    void OnShowWndAsync()
    {
        // Shows the main background and hides the ranking one; ShowCurrentTypeItem sets the
        // ranking background by tag.
        m_TxBG.gameObject.SetActive(true);
        m_TxBGRank.gameObject.SetActive(false);
        Item_t_activity config = null;
        // 45 is the activity ID for this event. The text shown is the localized detail joined to
        // the start time.
        Config_t_activity.Singleton.configDic.TryGetValue(45, out config);
        if (config != null)
        {
            m_LabelDec.text = string.Format("{0}{1}", Localization.Get(config.f_Detail), config.f_StartTime);
        }
        else
        {
            Debug.LogError("Can don find activity id:45");
        }
    }

    public override void OnHideWnd()
    {
        base.OnHideWnd();
        // Hides the road and ranking controllers and detaches task events, unloads the rotating
        // effect loaded on show, and clears the shown role so no row starts highlighted on the
        // next opening.
        ClearData();
        GameHelper.UnLoadEffect(m_CdRotationEffect , m__CdRotationObj);
        currShowRoleId = 0;
    }

    private void SetCurrentTagIndex()
    {
        m_StarLightTagManager.SetSelectedIndex((int) m_CurrType);
    }

    public void ClickClose(GameObject go)
    {
        Close();
        // After closing, unloads all assets of the AOT package and then any unused Resources
        // assets.
        YooAssetLoadAot.Single.UnloadAllAssets(PackageType.AOT);
        Resources.UnloadUnusedAssets();
    }

    public void ClearData()
    {
        m_RoadCtrl.Hide();
        m_RaningCtrl.Hide();
        m_TaskCtrl.RemoveEvent();
    }

    public void ClickRecharge(GameObject go)
    {
        UI_StarLightVipWnd.Create();
    }

    public void ClickBuyLevel(GameObject go)
    {
        // Two checks guard the purchase window: the current level must be below the first
        // buy-level row's limit, and the purchases left, the common limit minus levels already
        // bought, must be above zero; e.g. limit 5 with 5 bought leaves 0 and shows the tip.
        var configLevelLimit = Config_t_activity_starlight_buylevel.Singleton.Array[0].f_LevelLimit;
        if (CSingleton<ClientActivity>.Singleton.Level >= configLevelLimit)
        {
            UIMessageMgr.ShowMessageTips(Localization.Get("您的星光等级已达上限！"));
            return;
        }

        if (Config_t_common.Singleton.Array[0].f_StarlightLevelPurchaseLimit -
            CSingleton<ClientActivity>.Singleton.CurrBuyLevel <= 0)
        {
            UIMessageMgr.ShowMessageTips(Localization.Get("您的星光等级购买已达上限！"));
            return;
        }

        UI_BuyLevelWnd.Create();
    }
    
    public void ShowCurrentTypeItem()
    {
        m_TxBGRank.gameObject.SetActive(m_CurrType != StarLightFilter_Main.Raning);
        m_TxBGRank.gameObject.SetActive(m_CurrType == StarLightFilter_Main.Raning);
        // Recharge button visibility is decided by the activity client on each redraw; the Mix tag
        // matches none of the branches below.
        m_BtnRecharge.SetActive(CSingleton<ClientActivity>.Singleton.StarRechargeBtnShow());
        if (m_CurrType == StarLightFilter_Main.Road)
        {
            m_RoadCtrl.Show(m_SelfSex);
            m_TaskCtrl.Hide();
            m_playerIcon.SetActive(true);
        }

        if (m_CurrType == StarLightFilter_Main.Task)
        {
            m_TaskCtrl.Show();
            m_playerIcon.SetActive(true);
        }

        if (m_CurrType == StarLightFilter_Main.Raning)
        {
            // Requests the first ranked player's info; OnGetPlayerInfoRes then highlights that row
            // and shows its character image.
            CSingleton<ClientPlayer>.Singleton.GetOtherPlayerInfoAsync(CSingleton<ClientActivity>.Singleton.GetFirstRoleID());
            m_RaningCtrl.Show();
            m_TaskCtrl.Hide();
            m_playerIcon.SetActive(false);
        }
    }

    private void SVDragStart()
    {
        originVec3 = contentSV.transform.localPosition;
        isDrag = true;
    }
    
    private void SVDragFinished()
    {
        // Paging only runs near the ends of the bar: at a value of at most 0.08, a drag whose y
        // fell by more than 0.02 goes back a page, clamped at 0 (origin y 100 to 90 gives 10 >
        // 0.02); at a value of at least 0.95, a drag whose y fell by less than 0.02 moves to the
        // next page. Either way the new page is requested.
        if(!isDrag) return;
        isDrag = false;
        newVec3 = contentSV.transform.localPosition;
        if (scrollBar.value <= 0.08f)
        {
            //上拉
            if (originVec3.y - newVec3.y > 0.02f)
            {
                CSingleton<ClientActivity>.Singleton.CurrPage -= 1;
                if (CSingleton<ClientActivity>.Singleton.CurrPage <= 0)
                {
                    CSingleton<ClientActivity>.Singleton.CurrPage = 0;
                }
                GetCurrRankData();
            }
        }
        else if(scrollBar.value >= 0.95f)
        {
            if (originVec3.y - newVec3.y < 0.02f)
            {
                //下拉
                
                CSingleton<ClientActivity>.Singleton.CurrPage += 1;
                GetCurrRankData();
            }
        }
    }


    public IEnumerable<LittleRedPoint> GetLittleRedPoint()
    {
        // The first two tag cells get red points, driven by the activity client's road flag and
        // the task client's task flag, followed by whatever points the task controller yields.
        yield return new LittleRedPoint(eFuncOpenKey.None, m_StarLightTagManager.TagArray[0].m_Cell.transform, 100, new Vector3(25, 25), CSingleton<ClientActivity>.Singleton.HasRewardsToReceive_StarLightRoad);
        yield return new LittleRedPoint(eFuncOpenKey.None, m_StarLightTagManager.TagArray[1].m_Cell.transform, 100, new Vector3(25, 25), CSingleton<ClientTask>.Singleton.HasRewardsToReceive_StarLightTask);
        foreach (var point in m_TaskCtrl.GetRedPoint())
        {
            yield return point;
        }
    }

    #region effect

    /// <summary>
    /// Asset and instance of the rotating effect, kept so OnHideWnd can unload them.
    /// </summary>
    private EffectAssetItem m_CdRotationEffect;
    private GameObject m__CdRotationObj;

    private void LoadEffect()
    {
        // The load completes through a callback that stores the asset and instance, raises the
        // instance 12.61 units above the parent, and attaches a sorter whose Source and Offset 1
        // are set before Initialize so its order follows m_effectParent.
        GameHelper.LoadEffect(EffectAssetHelp.Subfolder_UI, "UIFX_CD_Rotation", m_effectParent.transform,
            (EffectAssetItem asset, GameObject obj) =>
            {
                m_CdRotationEffect = asset;
                m__CdRotationObj = obj;
                obj.transform.localPosition = new Vector3(0f, 12.61f, 0f);
                obj.AddComponent<EffectClip>();
                var sorter = obj.AddComponent<UIRenderQueueSorterCheckOrder>();
                sorter.Source = m_effectParent;
                sorter.Offset = 1;
                sorter.Initialize();
                m__CdRotationObj.SetActive(true);
            });
    }

    #endregion
    
    private void OnTaskChange(List<uint> questIds)
    {
        // Any batch of submitted quests re-requests the current ranking page.
        GetCurrRankData();                     
    }
}
