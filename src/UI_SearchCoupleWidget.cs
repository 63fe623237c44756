/*
 * Fetches a list of single players and shows them as rows. Start wires the button and loads a
 * background image into m_textureDabai. A click sends the request under a wait indicator. The
 * reply then does one of three things: it shows an error tip, it shows the non-blacklisted players
 * through ShowList, or, when the server returned nobody, it shows the image's parent as an empty
 * state. Reset returns the panel to the button-only state. ShowList keeps a pool of row widgets
 * across calls.
 */
using Common;
using Modules.UI;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

public class UI_SearchCoupleWidget : MonoBehaviour
{
    [SerializeField] UIGrid m_grid;

    [SerializeField] UI_SearchLoverTargetWidget m_targetTemp;

    [SerializeField] UIScrollView m_scroll;
    [SerializeField] GameObject m_btnSayLove;

    [SerializeField] UITexture m_textureDabai;

    List<UI_SearchLoverTargetWidget> m_widgets = new List<UI_SearchLoverTargetWidget>();

    void Start()
    {
        UIEventListener.Get(m_btnSayLove).onClick = OnClickSayLove;

        // The asset is loaded once per widget and destroyed in OnDestroy.
        m_imageAsset = new MainImageAssetItem("UI_BG/", "dabai_xiaohuli_1", true);
        m_imageAsset.Load(()=>
        {
            m_textureDabai.mainTexture = m_imageAsset.TexObject;
        });
    }

    private MainImageAssetItem m_imageAsset;

    private void OnDestroy()
    {
        if(m_imageAsset != null)
        {
            m_imageAsset.Destroy();
            m_imageAsset = null;
        }
    }

    public void Reset()
    {
        m_btnSayLove.SetActive(true);
        m_scroll.gameObject.SetActive(false);
        m_textureDabai.transform.parent.gameObject.SetActive(false);
    }

    private void OnClickSayLove(GameObject go)
    {
        UIMessageMgr.ShowMsgWait(true);
             
        AppInterface.ClientHandle.SendMsg_Couple_RequestSingleList((r)=>
        {
            UIMessageMgr.ShowMsgWait(false);

            if(!string.IsNullOrEmpty( r.m_strError))
            {
                UIMessageMgr.ShowMessageTips(Localization.Get(r.m_strError));
                return;
            }

            List<CSinglesInfo> targetList = new List<CSinglesInfo>();
            for (int i = 0; i < r.m_listSingles.Count; i++)
            {
                if (!CSingleton<ClientData.ClientFriend>.Singleton.IsInBlackList(r.m_listSingles[i].m_nRoleID))
                {
                    targetList.Add(r.m_listSingles[i]);
                }
            }

            // Tests the unfiltered count, so when every returned player is blacklisted, ShowList
            // receives an empty list and shows an empty scroll view instead of the image.
            if (r.m_listSingles.Count > 0)
            {
                ShowList(targetList);
            }
            else
            {
                m_btnSayLove.SetActive(false);
                m_scroll.gameObject.SetActive(false);
                m_textureDabai.transform.parent.gameObject.SetActive(true);
            }
        });
    }

    private void ShowList(List<CSinglesInfo> list)
    {
        m_btnSayLove.SetActive(false);
        m_scroll.gameObject.SetActive(true);

        // The scroll view is already active here, so an empty list leaves it visible with all rows
        // hidden.
        if (null == list || list.Count < 1)
        {
            for (int i = 0; i < m_widgets.Count; i++)
            {
                m_widgets[i].Hide();
            }

            return;
        }

        for (int i = 0; i < list.Count; i++)
        {
            CSinglesInfo info = list[i];
            UI_SearchLoverTargetWidget widget;
            // The pool only grows. A first call with 5 players creates 5 rows. A later call with 3
            // reuses rows 0 to 2 and hides rows 3 and 4 below.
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
            widget.Reset(info);
        }

        for (int i = list.Count; i < m_widgets.Count; i++)
        {
            m_widgets[i].Hide();
        }

        // Lays the grid out after the visibility changes, then scrolls back to its starting
        // position.
        m_grid.Reposition();
        m_scroll.ResetPosition();
    }
}
