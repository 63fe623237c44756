/*
 * Runs the dance company war reward window with two tabs: tab 0 lists personal score rewards with
 * a claim button, and tab 1 lists rank rewards for dance groups. OnShowWnd expands the rank config
 * of the current war into one entry per rank. Init then sorts the personal rewards and selects a
 * tab. Each tab's scroll list is a wrap content whose cells are created once and refilled through
 * the onInitItem callbacks. A claim sends a request, and the personal score reward response
 * re-sorts and redraws the personal list.
 */
using ClientData;
using Common.Messenger;
using Modules.UI;
using System;
using System.Collections.Generic;
using UIAnimation;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

public class UI_DanceCompanyWar_Reward : UIWndBase
{
    [SerializeField]
    private UI_TagManager tagManager;

    [SerializeField]
    private GameObject cellPrefabSingle;
    [SerializeField]
    private GameObject cellPrefabDance;

    [SerializeField]
    private UIWrapContentHelper wrapContentSingle;
    [SerializeField]
    private UIWrapContentHelper wrapContentDance;

    [SerializeField]
    private GameObject btn_Complete;
    [SerializeField]
    private UILabel lbl_MyRank;

    [SerializeField]
    private GameObject lbDesText;

    private List<UI_Cell_DanceCompany_RewardRow> listRowPrefabSingle = new List<UI_Cell_DanceCompany_RewardRow>();
    private List<UI_Cell_DanceCompany_DanceReward> listPrefabDance = new List<UI_Cell_DanceCompany_DanceReward>();
    private int rankCount;
    /// <summary>
    /// -1 means no tab has been shown yet; TagChooseHandle redraws only when the index changes.
    /// </summary>
    int selectIndex = -1;
    private List<Item_t_dancecompany_war_reward> listSingleReward = new List<Item_t_dancecompany_war_reward>();
    private List<Item_t_dancecompany_war_rank> listDanceReward = new List<Item_t_dancecompany_war_rank>();

    protected override void SetWndFlag()
    {
        m_UIID = UIFlag.ui_dance_company_war_reward;
    }

    public override void InitWndOnAwake()
    {
        base.InitWndOnAwake();

        tagManager.onChooseHandle += TagChooseHandle;

        wrapContentSingle.onInitItem = OnInitializeItemSingle;
        wrapContentDance.onInitItem = OnInitializeItemDance;

        UIEventListener.Get(btn_Complete).onClick = OnClickComplete;
    }

    public override void OnShowWnd(UIWndData wndData)
    {
        base.OnShowWnd(wndData);
        lbl_MyRank.text = string.Format(Localization.Get("我的积分：{0}"), CSingleton<ClientDanceCompany>.Singleton.CurPersonalScore);
        foreach (var it in Config_t_dancecompany_war_rank.Singleton.configDic)
        {
            if (it.Value.f_WarId != CSingleton<ClientDanceCompany>.Singleton.DCWID) continue;
            var data = it.Value.f_Ranking;
            // f_Ranking is read as a rank range: entry 0 is the first rank and entry 1 the last.
            // One row is added per rank, with the rank stored in f_RewardID, so [4, 6] adds rows
            // 4, 5 and 6 with the same rewards and [1, 1] adds one row. The array needs at least
            // two integers.
            var intArr = GameHelper.ParseIntArray(data);


            Item_t_dancecompany_war_rank item = new Item_t_dancecompany_war_rank();
            item.f_Ranking = it.Value.f_Ranking;
            item.f_RewardMale = it.Value.f_RewardMale;
            item.f_RewardFemale = it.Value.f_RewardFemale;
            item.f_RewardID = (ushort)intArr[0];
            listDanceReward.Add(item);
            var count = intArr[0];
            while (count < intArr[1])
            {
                count ++;
                Item_t_dancecompany_war_rank item1 = new Item_t_dancecompany_war_rank();
                item1.f_Ranking = it.Value.f_Ranking;
                item1.f_RewardMale = it.Value.f_RewardMale;
                item1.f_RewardFemale = it.Value.f_RewardFemale;
                item1.f_RewardID = (ushort)count;
                listDanceReward.Add(item1);
            }
        }

        Init();
    }

    public override void OnHideWnd()
    {
        base.OnHideWnd();

        tagManager.onChooseHandle -= TagChooseHandle;
    }

    public override void RegisterMessage()
    {
        base.RegisterMessage();
        // RefreshSingle runs when the personal score reward response is broadcast while this
        // window's messages are registered.
        Messenger.AddListener(MessengerEventDef.GetPersonalScoreRewardRes, RefreshSingle);
    }

    public override void RemoveMessage()
    {
        base.RemoveMessage();
        Messenger.RemoveListener(MessengerEventDef.GetPersonalScoreRewardRes, RefreshSingle);
    }

    private void InitListSingleReward()
    {
        listSingleReward.Clear();
        foreach (var item in Config_t_dancecompany_war_reward.Singleton.configDic)
        {
            listSingleReward.Add(item.Value);
        }
        // Unclaimed rewards (ids above CurPersonalReward) come first and claimed ones last, each
        // group by ascending id: with CurPersonalReward 2 and ids 1 to 5 the order is 3, 4, 5, 1,
        // 2.
        listSingleReward.Sort((x, y) =>
        {
            if ((CSingleton<ClientDanceCompany>.Singleton.CurPersonalReward < x.f_RewardID && CSingleton<ClientDanceCompany>.Singleton.CurPersonalReward < y.f_RewardID)||
            (CSingleton<ClientDanceCompany>.Singleton.CurPersonalReward >= x.f_RewardID && CSingleton<ClientDanceCompany>.Singleton.CurPersonalReward >= y.f_RewardID))
            {
                return x.f_RewardID.CompareTo(y.f_RewardID);
            }
            else if (CSingleton<ClientDanceCompany>.Singleton.CurPersonalReward >= x.f_RewardID)
            {
                return 1;
            }
            else if (CSingleton<ClientDanceCompany>.Singleton.CurPersonalReward >= y.f_RewardID)
            {
                return -1;
            }
            else
            {
                return 1;
            }
        });
    }

    public void Init()
    {
        InitListSingleReward();
        // On the first call selectIndex is -1, so tab 0 is drawn. Later calls pass the current
        // index, which TagChooseHandle ignores because it has not changed.
        if (selectIndex == -1)
        {
            TagChooseHandle(0);
        }
        else
        {
            TagChooseHandle(selectIndex);
        }
    }

    private void OnResetSingle(bool isResetPanel)
    {
        lbDesText.SetActive(false);
        wrapContentDance.gameObject.SetActive(false);
        wrapContentSingle.gameObject.SetActive(true);
        lbl_MyRank.gameObject.SetActive(true);
        var flag = CanGetPersonalReward();
        // The claim button is tinted black and its collider disabled while the next reward cannot
        // be claimed.
        btn_Complete.GetComponent<UISprite>().color = flag ? Color.white : Color.black;
        btn_Complete.GetComponent<BoxCollider>().enabled = flag;
        btn_Complete.gameObject.SetActive(true);
        // Cells are created once per list, and their row components are cached in cell order so a
        // callback's wrap index picks the matching row.
        if (!wrapContentSingle.WasInitPrefab)
        {
            List<GameObject> list = wrapContentSingle.PrepareCell(cellPrefabSingle);
            for (int i = 0, j = list.Count; i < j; i++)
            {
                UI_Cell_DanceCompany_RewardRow row = list[i].GetComponent<UI_Cell_DanceCompany_RewardRow>();
                listRowPrefabSingle.Add(row);
            }
        }
        rankCount = listSingleReward.Count;
        wrapContentSingle.SetItemRange(rankCount);
        // true also resets the scroll panel; false only repositions the cells.
        if (isResetPanel)
            wrapContentSingle.ResetPanelAndClildPos();
        else
            wrapContentSingle.ResetChildPositions();
    }

    private void OnResetDance(bool isResetPanel)
    {
        lbDesText.SetActive(true);
        wrapContentDance.gameObject.SetActive(true);
        wrapContentSingle.gameObject.SetActive(false);
        lbl_MyRank.gameObject.SetActive(false);
        btn_Complete.gameObject.SetActive(false);
        if (!wrapContentDance.WasInitPrefab)
        {
            List<GameObject> list = wrapContentDance.PrepareCell(cellPrefabDance);
            for (int i = 0; i < list.Count; i++)
            {
                UI_Cell_DanceCompany_DanceReward row = list[i].GetComponent<UI_Cell_DanceCompany_DanceReward>();
                listPrefabDance.Add(row);
            }
        }

        rankCount = listDanceReward.Count;
        wrapContentDance.SetItemRange(rankCount);
        if (isResetPanel) wrapContentDance.ResetPanelAndClildPos();
        else wrapContentDance.ResetChildPositions();
    }

    private void TagChooseHandle(int index)
    {
        if (selectIndex != index)
        {
            selectIndex = index;
            Debug.Log(string.Format("reward {0}", index));
            switch (index)
            {
                case 0:
                    OnResetSingle(true);
                    break;
                case 1:
                    OnResetDance(true);
                    break;
            }
        }
    }

    private void OnInitializeItemSingle(GameObject go, int wrapIndex, int minIndex, int maxIndex)
    {
        // Each personal row receives the min and max data indices of its span together with the
        // whole sorted list.
        listRowPrefabSingle[wrapIndex].InitData(minIndex, maxIndex, listSingleReward);
    }

    private void OnInitializeItemDance(GameObject go, int wrapIndex, int minIndex, int maxIndex)
    {
        // Each rank cell shows the single entry at minIndex.
        listPrefabDance[wrapIndex].ShowUI(listDanceReward[minIndex]);
    }

    private void OnClickComplete(GameObject go)
    {
        // Rewards are claimed strictly in id order, since only the id one above CurPersonalReward
        // is checked. With CurPersonalReward 2 it looks up id 3: a score of 620 against an f_Score
        // of 500 sends the claim, and a lower score shows the not-enough-points box. If there is
        // no id 3, everything has been claimed.
        for (int i = 0; i < Config_t_dancecompany_war_reward.Singleton.Array.Length; i++)
        {
            if (Config_t_dancecompany_war_reward.Singleton.Array[i].f_RewardID == CSingleton<ClientDanceCompany>.Singleton.CurPersonalReward + 1)
            {
                if (Config_t_dancecompany_war_reward.Singleton.Array[i].f_Score <= CSingleton<ClientDanceCompany>.Singleton.CurPersonalScore)
                {
                    CSingleton<ClientDanceCompany>.Singleton.SendMsgGetPersonalScoreReward();
                    return;
                }
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("积分不足"));
                return;
            }
        }
        UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("个人奖励已全部领取"));
    }

    private void RefreshSingle()
    {
        InitListSingleReward();
        // Redraws only while the personal tab is selected or before any tab was chosen, and resets
        // the scroll position.
        if (selectIndex == 0 || selectIndex == -1)
        {
            OnResetSingle(true);
        }
    }

    private bool CanGetPersonalReward()
    {
        // Same lookup as OnClickComplete without the messages, so the button state matches what a
        // click would do.
        for (int i = 0; i < Config_t_dancecompany_war_reward.Singleton.Array.Length; i++)
        {
            if (Config_t_dancecompany_war_reward.Singleton.Array[i].f_RewardID == CSingleton<ClientDanceCompany>.Singleton.CurPersonalReward + 1
                && Config_t_dancecompany_war_reward.Singleton.Array[i].f_Score <= CSingleton<ClientDanceCompany>.Singleton.CurPersonalScore)
            {
                return true;
            }
        }
        return false;
    }
}
