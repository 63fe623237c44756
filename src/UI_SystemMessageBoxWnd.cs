using System;
using Common;
using Modules.UI;
using UnityEngine;

/// <summary>
/// The start-up message box: shown before the game's UI and bundles are ready (closed server,
/// failed resource check, client too old, repair client), so like the download window it comes
/// from the local bundle and sits under the NGUI root by itself. With a cancel callback it shows
/// OK and Cancel, otherwise OK alone. A press closes the box, then runs that button's callback.
/// </summary>
public class UI_SystemMessageBoxWnd : MonoBehaviour
{
    [SerializeField] private UILabel m_title;
    [SerializeField] private UILabel m_content;
    [SerializeField] private GameObject m_btnOk;
    [SerializeField] private GameObject m_btnCancel;

    private Action m_okCallback;
    private Action m_cancelCallback;

    public static void Show(string title, string content, Action ok = null, Action cancel = null)
    {
        var uiRoot = NGUIAssetItem.NGUIRoot;

        var prefab = JallaRa.Network.Utility.CSingleton<LoadLocalBundle>.Singleton.LoadBundle<GameObject>("ui_system_messagebox.u", "ui_system_messagebox");
        var obj = uiRoot != null ? GameObject.Instantiate(prefab, uiRoot.transform) : GameObject.Instantiate(prefab);
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        var wnd = obj.GetComponent<UI_SystemMessageBoxWnd>();
        wnd.Init(title, content, ok, cancel);

        // Only the loaded bundle is released; the instance made from it stays.
        JallaRa.Network.Utility.CSingleton<LoadLocalBundle>.Singleton.UnLoad("ui_system_messagebox.u");
    }

    private void Init(string title, string content, Action ok, Action cancel)
    {
        m_okCallback = ok;
        m_cancelCallback = cancel;

        m_title.text = title ?? "";
        m_content.text = content ?? "";
        m_btnCancel.SetActive(cancel != null);

        UIEventListener.Get(m_btnOk).onClick = OnClickOK;
        UIEventListener.Get(m_btnCancel).onClick = OnClickCancel;
        UI_AutoSortDepthWnd.DepthIncrease(transform, UIFlag.none);
    }

    private void OnClickOK(GameObject go)
    {
        Close(m_okCallback);
    }

    private void OnClickCancel(GameObject go)
    {
        Close(m_cancelCallback);
    }

    private void Close(Action callback)
    {
        m_okCallback = null;
        m_cancelCallback = null;
        Destroy(gameObject);
        if (callback != null)
        {
            callback();
        }
    }
}
