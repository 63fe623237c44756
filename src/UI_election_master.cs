/*
 * A window for a leader vote. Showing it sends a vote request, and the "Str_DanceGroupRequestVote"
 * message later delivers the member list, the role id and the open time. The list is sorted and
 * drawn through a wrap-content helper that recycles a fixed set of cells. When an open time is
 * given, a tip shows the date that comes after a configured number of days.
 */
using System;
using System.Collections.Generic;
using Common;
using Common.Messenger;
using Modules.UI;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

public class UI_election_master : UIWndBase
{
    [SerializeField]
    GameObject BtnClose;
    [SerializeField]
    GameObject ItemPrefab;
    [SerializeField]
    UIWrapContentHelper wrapContentHelper;
    [SerializeField]
    UILabel Tip;

    /// <summary>
    /// Replaced by each reply; OnInitItems reads from this list when cells scroll into view.
    /// </summary>
    List<DanceGroupMember> voteMemberInfos = new List<JallaRa.DanceGroupMember>();

    List<UI_DGVoteMemberItem> memberItems = new List<UI_DGVoteMemberItem>();

    private uint opentime = 0;
    private uint voteid = 0;

    protected override void SetWndFlag()
    {
        m_UIID = UIFlag.ui_election_master;
    }

    protected override void Awake()
    {
        base.Awake();
        UIEventListener.Get(BtnClose).onClick = OnCloseClick;

        // The helper calls OnInitItems each time a recycled cell needs to display a data row.
        wrapContentHelper.onInitItem = OnInitItems;
    }

    public override void OnShowWnd(UIWndData wndData)
    {
        base.OnShowWnd(wndData);

        CSingleton<ClientData.ClientDanceRegiment>.Singleton.DanceGroupRequestVote(false);
    }

    /// <summary>
    /// minIndex is used as the data index; cells past the end of the list are left unchanged.
    /// </summary>
    void OnInitItems(GameObject go, int wrapIndex, int minIndex, int maxIndex)
    {
        if (minIndex < voteMemberInfos.Count)
        {
            memberItems[wrapIndex].InitItem(voteMemberInfos[minIndex], opentime, voteid);
        }
    }

    void ShowVoteMember(bool isReset)
    {
        UIMessageMgr.ShowMsgWait(true);

        // The cells are created and their item components collected only once; later refreshes
        // reuse them.
        if (!wrapContentHelper.WasInitPrefab)
        {
            List<GameObject> cells = wrapContentHelper.PrepareCell(ItemPrefab);

            for (int i = 0, count = cells.Count; i < count; i++)
            {
                UI_DGVoteMemberItem item = cells[i].GetComponent<UI_DGVoteMemberItem>();
                memberItems.Add(item);
            }
        }

        wrapContentHelper.SetItemRange(voteMemberInfos.Count);

        // A reset moves the panel and every cell back to the start, while a plain refresh only
        // repositions the cells.
        if (isReset)
        {
            wrapContentHelper.ResetPanelAndClildPos();
        }
        else
        {
            wrapContentHelper.ResetChildPositions();
        }

        UIMessageMgr.ShowMsgWait(false);

        // An open time of 0 means there is no vote deadline, so the tip is hidden.
        if (opentime != 0)
        {
            Tip.gameObject.SetActive(true);

            //获取数据文件
            Item_t_system_config item = Config_t_system_config.Singleton.GetConfig(194);
            int day = 0;
            int.TryParse(item.f_value, out day); 
            // The configured number of days is added as seconds (86400 per day) to the open time
            // before it is converted to a date.
            DateTime timeshowvotedate =  Common.CommonFunc.ConvertIntDateTime(opentime + 3600 * 24 * day);
            string str = timeshowvotedate.ToString("yyyy-MM-dd");
            var tempTip = Localization.Get("{0} 5点，得票数最多的玩家，自动成为团长");

            Tip.text = string.Format(tempTip, str);
        }
        else
        {
            Tip.gameObject.SetActive(false);
        }
        
    }

    void OnCloseClick(GameObject go)
    {
        UIManager.HideUIWnd(UIID);
    }

    public override void RegisterMessage()
    {
        base.RegisterMessage();

		// The listener is removed again in RemoveMessage with the same handler.
		Messenger<List<DanceGroupMember>,uint,uint>.AddListener("Str_DanceGroupRequestVote", refreshHandler);
    }

    public override void RemoveMessage()
    {
        base.RemoveMessage();

		Messenger<List<DanceGroupMember>,uint,uint>.RemoveListener("Str_DanceGroupRequestVote", refreshHandler);
    }

	/// <summary>
	/// Stores the open time and the role id for OnInitItems, then sorts the list and redraws it
	/// from the top.
	/// </summary>
	void refreshHandler(List<DanceGroupMember> result, uint roleId, uint openTime)
    {
        opentime = openTime;
        voteid = roleId;

        result.Sort(SortRule);
        voteMemberInfos = result;

        ShowVoteMember(true);
    }

    /// <summary>
    /// Orders members by votes, highest first; on equal votes the earlier nVotedTime comes first.
    /// If either member is null, the pair counts as equal.
    /// </summary>
    int SortRule(DanceGroupMember v1, DanceGroupMember v2)
    {
        if (v1 == null || v2 == null)
        {
            return 0;
        }

        if (v1.nVotes == v2.nVotes)
        {
            if (v1.nVotedTime == v2.nVotedTime)
            {
                return 1;
            }

            return v1.nVotedTime.CompareTo(v2.nVotedTime);
        }

        return -v1.nVotes.CompareTo(v2.nVotes);
    }

}
