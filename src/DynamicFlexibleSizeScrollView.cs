using System;
using System.Collections.Generic;
using ClientData;
using Common.Messenger;
using UnityEngine;

/// <summary>
/// Chat list whose cells have their own heights. The owner supplies the cells (getItemCtrl), fills
/// them (onInitItem) and takes them back (recycleChatInfoCell / recycleAllChatInfoCell). Messages
/// are stacked under this object, newest at the bottom; with MaxHeight above 0 only the newest
/// messages that fit in it stay shown. While isLock is set (the reader scrolled back) a new message
/// is only counted, and Str_RefreshTipCount tells the window how many are waiting.
/// </summary>
public class DynamicFlexibleSizeScrollView : MonoBehaviour
{
    public const string Str_RefreshTipCount = "DynamicFlexibleSizeScrollView_RefreshTipCount";

    public Action<DFSItemCtrl> recycleChatInfoCell;
    public Action<List<DFSItemCtrl>> recycleAllChatInfoCell;
    public Func<DFSItemCtrl> getItemCtrl;
    public Action<DFSItemCtrl, ChatInfo, int> onInitItem;
    public Action<List<DFSItemCtrl>> onHideAllItem;

    public bool isBigHorn;
    public eChatTagType currChatTag;
    public bool isLock;
    public float MaxHeight;

    private readonly List<ChatInfo> datas = new List<ChatInfo>();
    private readonly List<DFSItemCtrl> items = new List<DFSItemCtrl>();
    private int unreadCount;

    /// <summary>
    /// Shows exactly these messages.
    /// </summary>
    public void ShowAllItems(List<ChatInfo> list)
    {
        RecycleAllChatInfoCell();
        datas.Clear();
        if (list != null)
        {
            datas.AddRange(list);
        }
        unreadCount = 0;
        BroadcastTip();
        for (int i = 0; i < datas.Count; i++)
        {
            AddItem(datas[i], i);
        }
        Layout();
    }

    /// <summary>
    /// Adds one message at the bottom. While locked it is only counted (unless it is the
    /// player's own); showNow false leaves the shown cells for a later ShowAllItems.
    /// </summary>
    public void ShowSingleItem(ChatInfo info, bool showNow = true)
    {
        if (info == null)
        {
            return;
        }
        datas.Add(info);
        if (isLock && !info.IsSenderSelf)
        {
            unreadCount++;
            BroadcastTip();
            return;
        }
        if (showNow)
        {
            AddItem(info, datas.Count - 1);
            Layout();
        }
    }

    public void HideAllItem()
    {
        if (onHideAllItem != null)
        {
            onHideAllItem(items);
        }
    }

    public void RecycleAllChatInfoCell()
    {
        if (recycleAllChatInfoCell != null)
        {
            recycleAllChatInfoCell(items);
        }
        else if (recycleChatInfoCell != null)
        {
            for (int i = 0; i < items.Count; i++)
            {
                recycleChatInfoCell(items[i]);
            }
        }
        items.Clear();
    }

    private void AddItem(ChatInfo info, int index)
    {
        if (getItemCtrl == null)
        {
            return;
        }
        DFSItemCtrl item = getItemCtrl();
        if (item == null)
        {
            return;
        }
        item.cachedTransform.parent = transform;
        item.cachedTransform.localScale = Vector3.one;
        item.gameObject.SetActive(true);
        if (onInitItem != null)
        {
            onInitItem(item, info, index);
        }
        items.Add(item);
    }

    /// <summary>
    /// Stacks the cells downward from the top of the view; when MaxHeight is set, the oldest
    /// cells that do not fit are given back.
    /// </summary>
    private void Layout()
    {
        if (MaxHeight > 0f)
        {
            float total = 0f;
            for (int i = items.Count - 1; i >= 0; i--)
            {
                total += items[i].GetContentHeight();
                if (total > MaxHeight && i < items.Count - 1)
                {
                    for (int j = 0; j <= i; j++)
                    {
                        if (recycleChatInfoCell != null)
                        {
                            recycleChatInfoCell(items[j]);
                        }
                    }
                    items.RemoveRange(0, i + 1);
                    break;
                }
            }
        }

        float y = 0f;
        for (int i = 0; i < items.Count; i++)
        {
            items[i].cachedTransform.localPosition = new Vector3(0f, -y, 0f);
            y += items[i].GetContentHeight();
        }
    }

    private void BroadcastTip()
    {
        Messenger<bool, int>.Broadcast(Str_RefreshTipCount, unreadCount > 0, unreadCount);
    }
}
