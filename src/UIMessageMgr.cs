/*
 * Gives the client static one-line calls for tips, wait indicators, masks, message boxes and the
 * loading window. Each call only broadcasts a named event through Messenger with its arguments,
 * and the listener registered under that name does the drawing. The ShowMessageBox overloads fill
 * in defaults and end in the six-argument form, which broadcasts "ShowMsgBox", while
 * ShowMessageBoxNew broadcasts "ShowMsgBox_New" instead. The static methods keep no state, so they
 * can be called from anywhere in any order.
 */
using Common.Messenger;
using Modules.UI;
using UnityEngine;

public class UIMessageMgr
{
    private UI_SetRoomWnd m_SetWnd;

    /// <summary>
    /// The event name and the generic argument types together form the contract with the listener,
    /// so changing either here needs the same change where the event is handled.
    /// </summary>
    public static void ShowMessageTips(string content)
    {
        Messenger<string>.Broadcast("ShowMsgTips", content);
    }

    public static void ShowMessageTipsById(string id)
    {
        Messenger<string>.Broadcast("ShowMsgTipsById", id);
    }

    public static void HideMessageTips()
    {
        Messenger.Broadcast("HideMsgTips");
    }

    /// <summary>
    /// With the defaults, ShowMsgWait() asks for the wait indicator with empty content. Passing
    /// false asks to hide it, as the VIP settings widgets do when an effect asset finishes loading.
    /// </summary>
    public static void ShowMsgWait(bool isShow = true, string content = "")
    {
        Messenger<bool, string>.Broadcast("ShowMsgWait", isShow, content);
    }

    public static void ShowMsgEmptyMask(bool isShow, System.Action action = null)
    {
        Messenger<bool, System.Action>.Broadcast("ShowMsgEmptyMask", isShow, action);
    }

    public static void HideMsgWaitImmediate()
    {
        Messenger.Broadcast("HideMsgWaitImmediate");
    }

    /// <summary>
    /// The overloads below all end in this form. tip, content, both callbacks and customContent are
    /// passed along unchanged.
    /// </summary>
    public static void ShowMessageBox(MsgBoxType type, string tip, string content, Callback ok, Callback cancel, GameObject customContent = null)
    {
        Messenger<MsgBoxType, string, string, Callback, Callback, GameObject>.Broadcast("ShowMsgBox", type, tip, content, ok, cancel, customContent);
    }
    public static void ShowMessageBoxNew(MsgBoxType type, string tip, string content, Callback ok = null, Callback cancel = null, GameObject customContent = null)
    {
        Messenger<MsgBoxType, string, string, Callback, Callback, GameObject>.Broadcast("ShowMsgBox_New", type, tip, content, ok, cancel, customContent);
    }
    /// <summary>
    /// This is the tipless form. It forwards an empty tip, so the listener gets "" rather than
    /// null.
    /// </summary>
    public static void ShowMessageBox(MsgBoxType type, string content, Callback ok, Callback cancel, GameObject customContent = null)
    {
        UIMessageMgr.ShowMessageBox(type, "", content, ok, cancel, customContent);
    }

    /// <summary>
    /// This form has no tip and a single callback; cancel is sent as null.
    /// </summary>
    public static void ShowMessageBox(MsgBoxType type, string content, Callback ok, GameObject customContent = null)
    {
        UIMessageMgr.ShowMessageBox(type, content, ok, null, customContent);
    }

    /// <summary>
    /// This form keeps the tip but sends a null cancel callback.
    /// </summary>
    public static void ShowMessageBox(MsgBoxType type, string tip, string content, Callback ok, GameObject customContent = null)
    {
        UIMessageMgr.ShowMessageBox(type, tip, content, ok, null, customContent);
    }

    /// <summary>
    /// This is sent as MsgBoxType.OK with an empty tip and a null cancel. ok may be null as well.
    /// </summary>
    public static void ShowMessageBoxOnlyOK(string content, Callback ok = null, GameObject customContent = null)
    {
        UIMessageMgr.ShowMessageBox(MsgBoxType.OK, content, ok, null, customContent);
    }

    public static void ShowMessageBoxOKCancel(string content, Callback ok, Callback cancel = null, GameObject customContent = null)
    {
        UIMessageMgr.ShowMessageBox(MsgBoxType.OKAndCancel, content, ok, cancel, customContent);
    }

    /// <summary>
    /// Same as the OK/Cancel form but typed OKAndCancelLeftTime. Here cancel has no default and
    /// must be passed, even if it is null.
    /// </summary>
    public static void ShowMessageBoxOKCancelLeftTime(string content, Callback ok, Callback cancel, GameObject customContent = null)
    {
        UIMessageMgr.ShowMessageBox(MsgBoxType.OKAndCancelLeftTime, content, ok, cancel, customContent);
    }

    /// <summary>
    /// This resolves to the tip-keeping single-callback overload, so it broadcasts ShowMsgBox with
    /// a null cancel and no custom content.
    /// </summary>
    public static void ShowScrollMessageBox(string tip, string content, Callback ok)
    {
        ShowMessageBox(MsgBoxType.ScrollTip, tip, content, ok, null);
    }

    public static void HideMessageBoxImmediate()
    {
        Messenger.Broadcast("HideMsgBoxImmediate");
    }

    /// <summary>
    /// The key goes through Localization.Get before broadcasting, so the tip carries the localized
    /// text.
    /// </summary>
    public static void ShowSystemUnopenedMsgTip()
    {
        UIMessageMgr.ShowMessageTips(Localization.Get("功能未开放，敬请期待！"));
    }

    #region Loading

    /// <summary>
    /// rate defaults to 0 and bAutoClose to true; both reach the listener as given.
    /// </summary>
    public static void ShowLoadingWnd(float rate = 0, bool bAutoClose = true)
    {
        Messenger<float, bool>.Broadcast("ShowLoading", rate, bAutoClose);
    }

    public static void HideLoadingWnd()
    {
        Messenger.Broadcast("HideLoading");
    }

    #endregion
}
