/*
 * Panel for searching single players. Start wires the confession button and loads the illustration
 * texture, and Reset returns to the button-only state. A click requests the singles list with a
 * wait indicator, drops blacklisted players and either lists the rest or shows the illustration
 * when the server returns none. Widgets are pooled in m_widgets and reused across searches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static Common.AppInterface;
using Common;
using ClientData;
using JallaRa;
using JallaRa.Network.Utility;
using Modules.UI;

public class UI_SearchCouple : MonoBehaviour
{
    [SerializeField]
    private UIGrid m_grid;
    [SerializeField]
    private UI_SearchLoverTargetWidget m_targetTemp;
    [SerializeField]
    private UIScrollView m_scroll;
    [SerializeField]
    private GameObject m_btnSayLove;
    [SerializeField]
    private UITexture m_textureDabai;

    List<UI_SearchLoverTargetWidget> m_widgets = new List<UI_SearchLoverTargetWidget>();
    MainImageAssetItem m_imageAsset;

    void Start()
    {
        UIEventListener.Get(m_btnSayLove).onClick = OnClickSayLove;
        m_imageAsset = new MainImageAssetItem("UI_BG/", "dabai_xiaohuli_1", true, false);
        m_imageAsset.Load(delegate() {
            m_textureDabai.mainTexture = m_imageAsset.TexObject;
        });
    }
    void OnDestroy()
    {
        if (m_imageAsset != null)
        {
            m_imageAsset.Destroy();
            m_imageAsset = null;
        }
    }

    public void Reset()
    {
        // Shows only the confession button, with the list and the illustration hidden.
        m_btnSayLove.SetActive(true);
        m_scroll.gameObject.SetActive(false);
        m_textureDabai.transform.parent.gameObject.SetActive(false);
    }

    void OnClickSayLove(GameObject go)
    {
        // The wait indicator is turned off first in the reply callback, before the error check.
        UIMessageMgr.ShowMsgWait(true, "");
        ClientHandle.SendMsg_Couple_RequestSingleList((JallaRa.GameMSG_S2C_RequestSingleListResult r) =>
        {
            UIMessageMgr.ShowMsgWait(false, "");
            if (!string.IsNullOrEmpty(r.m_strError))
            {
                UIMessageMgr.ShowMessageTips(Localization.Get(r.m_strError));
                return;
            }
            List<CSinglesInfo> listData = new List<CSinglesInfo>();
            for (int i = 0; i < r.m_listSingles.Count; i++)
            {
                if (!CSingleton<ClientFriend>.Singleton.IsInBlackList(r.m_listSingles[i].m_nRoleID))
                {
                    listData.Add(r.m_listSingles[i]);
                }
            }

            // The check uses the unfiltered count. When every entry is blacklisted, ShowList gets
            // an empty list and shows an empty scroll view.
            if (r.m_listSingles.Count > 0)
            {
                ShowList(listData);
            }
            else
            {
                m_btnSayLove.SetActive(false);
                m_scroll.gameObject.SetActive(false);
                m_textureDabai.transform.parent.gameObject.SetActive(true);
            }
        });
    }

    /// <summary>
    /// Reuses pooled widgets in order and clones the template under the grid when more are needed.
    /// With 5 pooled and 3 entries, widgets 0 to 2 are filled and 3 to 4 hidden. With 7 entries, 2
    /// new ones are added.
    /// </summary>
    void ShowList(List<CSinglesInfo> list)
    {
        m_btnSayLove.SetActive(false);
        m_scroll.gameObject.SetActive(true);
        // An empty or null list hides every widget and returns before the grid is repositioned.
        if (list == null || list.Count < 1)
        {
            for (int i = 0; i < m_widgets.Count; i++)
            {
                m_widgets[i].Hide();
            }
            return;
        }
        
        for (int i = 0; i < list.Count; i++)
        {
            var data = list[i];
            UI_SearchLoverTargetWidget widget;
            if (i < m_widgets.Count)
            {
                widget = m_widgets[i];
            }
            else
            {
                widget = m_targetTemp.Instantiate(m_grid.transform);
                m_widgets.Add(widget);
            }
            widget.Show();
            widget.Reset(data);
        }

        for (int i = list.Count; i < m_widgets.Count; i++)
        {
            m_widgets[i].Hide();
        }

        // The grid is laid out again after the show and hide changes, and then the scroll view
        // goes back to its start.
        m_grid.Reposition();
        m_scroll.ResetPosition();
    }
}
