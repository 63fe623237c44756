/*
 * Pops up a window of quick-entry buttons, one per HandleType from WishingWell to GodBless. The
 * buttons are created once, on the first show, and only the types ClientRoom lists for the room
 * are made visible. Each show can move the panel by an offset passed in ExData. While the window
 * is open it subscribes to item, task, wishing-well, friend, mail and dance-regiment events, and
 * OnHideWnd removes those same handlers. Red points come in two kinds. Some are driven by
 * conditions, with ClientRoom's helper functions. Others are driven by events, keyed by each
 * button's hash code and switched by the event handlers.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using ClientData;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
public class UI_QuickEnterWnd : UIWndBase, ILittleRedPointable
{
    [SerializeField]
    private UIGrid itemGrid;
    [SerializeField]
    private UISprite arrowConer;
    [SerializeField]
    private Transform root;
    [SerializeField]
    private UIWidget bigBg;
    [SerializeField]
    private UIAnimation.Actions.ActionRunner openRunner;
    [SerializeField]
    private GameObject prefabItem;
    private Vector3 panelPos  = Vector3.zero;
    /// <summary>
    /// Filled once in creation order, so index i holds type WishingWell + i; ShowInfo depends on
    /// this order.
    /// </summary>
    private List<UI_RoomItemHandle> listQuickEnter = new List<UI_RoomItemHandle>();
    private Vector3 originPos;

    protected override void SetWndFlag()
    {
        m_UIID = UIFlag.ui_quick_enter;
    }

    public override void RegisterMessage()
    {
        base.RegisterMessage();
    }

    public override void RemoveMessage()
    {
        base.RemoveMessage();
    }

    public override void InitWndOnAwake()
    {
        base.InitWndOnAwake();

        UIEventListener.Get(bigBg.cachedGameObject).onClick = OnClickBg;
        // Captured once at awake, so each show offsets from the same base position and offsets do
        // not add up across shows.
        originPos = root.localPosition;
    }

    public override void OnShowWnd(UIWndData wndData)
    {
        base.OnShowWnd(wndData);

        if (null != wndData.ExData)
            root.localPosition = originPos + (Vector3)wndData.ExData;
        // Buttons are created only on the first show; later shows reuse them and only change which
        // ones are visible.
        if (listQuickEnter.Count == 0)
        {
            // The range is inclusive, so GodBless gets a button too.
            for (HandleType type = HandleType.WishingWell; type <= HandleType.GodBless; ++type)
            {
                GameObject go = GameObject.Instantiate(prefabItem);
                itemGrid.AddChild(go.transform);
                go.name = type.ToString();
                go.transform.localScale = Vector3.one;
                UI_RoomItemHandle handle = go.GetComponent<UI_RoomItemHandle>();
                handle.InitInfo(type);
                listQuickEnter.Add(handle);
            }
        }
        // Every button is hidden first, so buttons that were visible before but are no longer in
        // the room's list stay hidden.
        for (int i = 0; i < listQuickEnter.Count; i++)
        {
            listQuickEnter[i].cachedGameObject.SetActive(false);
        }
        ShowInfo();       
        // Each += here has a matching -= in OnHideWnd; a handler added without its removal would
        // run once more for every later show.
        CSingleton<ClientItem>.Singleton.NewGetEvent += OnBagGet;
        CSingleton<ClientTask>.Singleton.TaskChangeEvent += OnTaskChange;
        CSingleton<ClientWishingWell>.Singleton.WishingWellEvent += OnWishingWellChange;
        CSingleton<ClientFriend>.Singleton.FriendEvent += OnSocietyChange;
        CSingleton<ClientMail>.Singleton.MailEvent += OnSocietyChange;
        CSingleton<ClientDanceRegiment>.Singleton.DanceRegimentEvent += OnDanceGuild;
    }

    public override void OnReadShow()
    {
        // Stopping first restarts the open animation from its beginning, even if a previous run
        // had not finished.
        openRunner.Stop();
        openRunner.Run();
    }

    public override void OnHideWnd()
    {
        base.OnHideWnd();
        CSingleton<ClientItem>.Singleton.NewGetEvent -= OnBagGet;
        CSingleton<ClientTask>.Singleton.TaskChangeEvent -= OnTaskChange;
        CSingleton<ClientWishingWell>.Singleton.WishingWellEvent -= OnWishingWellChange;
        CSingleton<ClientFriend>.Singleton.FriendEvent -= OnSocietyChange;
        CSingleton<ClientMail>.Singleton.MailEvent -= OnSocietyChange;
        CSingleton<ClientDanceRegiment>.Singleton.DanceRegimentEvent -= OnDanceGuild;
        RemoveRedPointHash();
    }

    void RemoveRedPointHash()
    {
        // The key is the button's hash code as a string, the same key used by GetLittleRedPoint
        // and the Show calls in the event handlers.
        for (int i = 0; i < listQuickEnter.Count; ++i)
        {
            LittleRedPointManager.Singleton.RemoveEventDrive(listQuickEnter[i].GetHashCode().ToString());//这种event-drive红点在关掉UI的时候自动remove
        }
    }
    void ShowInfo()
    {
        List<ClientData.HandleType> tmpList = CSingleton<ClientRoom>.Singleton.GetRoomQuickEnterList();
        for (int i = 0, max = tmpList.Count; i < max; ++i)
        {
            // The index (byte)type - 1 matches a list position only if WishingWell has the value 1
            // and the values are contiguous. For example, a type with value 3 selects index 2, the
            // third button created; a type outside the created range throws
            // ArgumentOutOfRangeException.
            listQuickEnter[(byte)tmpList[i] - 1].cachedGameObject.SetActive(true);
        }
    }

    void OnClickBg(GameObject go)
    {
        // Background clicks are ignored while the open animation is still running.
        if (openRunner.Status == UIAnimation.Actions.ActionRunner.RunnerStatus.Idle)
        {
            UIManager.HideUIWnd(UIID);
        }
    }

    void OnEnable()
    {
        // The grid is repositioned on enable so its layout follows the buttons that were just
        // activated or hidden.
        itemGrid.Reposition();
    }

    void OnBagGet(bool add)
    {
        // The incoming flag is discarded, and isJustGetItemEmpty's result becomes the bag red
        // point's visibility.
        add = CSingleton<ClientItem>.Singleton.isJustGetItemEmpty();
        foreach (var v in listQuickEnter)
        {
            if (v.CurrentHandleType == HandleType.Bag)
            {
                LittleRedPointManager.Singleton.Show(v.GetHashCode().ToString(), add);
            }
        }
    }
    void OnTaskChange(bool add = false)
    {
        // The argument is always replaced by the helper's result, so callers cannot force this red
        // point on.
        add = LittleRedPointHelper.ShowRedPoint_Mission();
        foreach (var v in listQuickEnter)
        {
            if (v.CurrentHandleType == HandleType.Mission)
            {
                LittleRedPointManager.Singleton.Show(v.GetHashCode().ToString(), add);
            }
        }
    }

    void OnWishingWellChange(bool add = false)
    {
        // A caller passing true forces the red point on without asking the helper; false means the
        // state is computed again.
        if (!add)
        {
            add = LittleRedPointHelper.ShowRedPoint_WishingWell();
        }

        foreach (var v in listQuickEnter)
        {
            if (v.CurrentHandleType == HandleType.WishingWell)
            {
                LittleRedPointManager.Singleton.Show(v.GetHashCode().ToString(), add);
            }
        }
    }
    void OnSocietyChange(bool add = false)
    {
        // Both FriendEvent and MailEvent arrive here and drive the single Friend button.
        if(!add)
        {
            add = LittleRedPointHelper.ShowRedPoint_Social();
        }
        foreach (var v in listQuickEnter)
        {
            if (v.CurrentHandleType == HandleType.Friend)
            {
                LittleRedPointManager.Singleton.Show(v.GetHashCode().ToString(), add);
            }
        }
    }
    void OnDanceGuild(bool add = false)
    {
        if (!add)
        {
            add = LittleRedPointHelper.ShowRedPoint_DanceGroup();
        }
        foreach (var v in listQuickEnter)
        {
            if (v.CurrentHandleType == HandleType.Group)
            {
                LittleRedPointManager.Singleton.Show(v.GetHashCode().ToString(), add);
            }
        }
    }

    /// <summary>
    /// Runs lazily as an iterator, so each handler call after a yield happens only when the caller
    /// asks for the next element, after it has received that event-driven point.
    /// </summary>
    IEnumerable<LittleRedPoint> ILittleRedPointable.GetLittleRedPoint()
	{
        // Offset of every red point relative to its button's widget.
        var pos = new Vector3(15, 15);
        var listQuickEnterType = CSingleton<ClientRoom>.Singleton.GetRoomQuickEnterList();
        for(int i = 0; i< listQuickEnter.Count;++i)
        {
            var item = listQuickEnter[i];
            // Hidden buttons, whose types are not in the room's list, get no red point.
            if (listQuickEnterType.Contains(item.CurrentHandleType))
            {
                var widget = item.GetComponent<UIWidget>();
                System.Func<bool> condition =null;
                eFuncOpenKey key = eFuncOpenKey.None;
                switch (item.CurrentHandleType)
                {
                    case ClientData.HandleType.Challenge:
                        key = eFuncOpenKey.Arena;
                        condition = LittleRedPointHelper.ShowRedPoint_Challenge;
                        break;
                    case ClientData.HandleType.Friend:
                        // Event-driven point with key None. The handler call that follows sets its
                        // first visible state instead of waiting for the next event.
                        yield return new LittleRedPoint(key, widget, pos ,listQuickEnter[i].GetHashCode().ToString());
                        OnSocietyChange();
                        break;
                    case ClientData.HandleType.Sprite:
                        key = eFuncOpenKey.Spirit;
                        condition = LittleRedPointHelper.ShowRedPoint_Spirit;
                        break;
                    case ClientData.HandleType.Group:
                        yield return new LittleRedPoint(key, widget, pos ,listQuickEnter[i].GetHashCode().ToString());
                        OnDanceGuild();
                        break;
                    case ClientData.HandleType.Mission:
                        yield return new LittleRedPoint(key, widget, pos ,listQuickEnter[i].GetHashCode().ToString());
                        OnTaskChange();
                        break;
                    case ClientData.HandleType.Bag:
                        yield return new LittleRedPoint(key, widget, pos ,listQuickEnter[i].GetHashCode().ToString());
                        // OnBagGet ignores the true and asks ClientItem instead.
                        OnBagGet(true);
                        break;
                    case ClientData.HandleType.Honor:
                        key = eFuncOpenKey.Honor;
                        condition = LittleRedPointHelper.ShowRedPoint_Honor;
                        break;
                    case ClientData.HandleType.StarLight:
                        key = eFuncOpenKey.StarlightThreatre;
                        condition = LittleRedPointHelper.ShowRedPoint_StarlightTheatre;
                        break;
                    case ClientData.HandleType.WishingWell:
                        yield return new LittleRedPoint(key, widget, pos ,listQuickEnter[i].GetHashCode().ToString());
                        OnWishingWellChange();
                        break;
                }
                // Only Challenge, Sprite, Honor and StarLight set a condition; other types without
                // a case, such as GodBless, yield nothing.
                if (null != condition)
                {
                    yield return new LittleRedPoint(key, widget,pos,condition);
                }
                condition = null;
            }
        }
	}
}
}
