/*
 * Controls a two-button quick-action panel for the Japan deer, driven by Messenger events.
 * Entering and leaving feed distance sets a flag, and a deer click toggles the panel, opening it
 * only while in range. A button first checks the local daily count, then calls
 * ClientWorld.InteractDeer. On success the panel hides, the deer plays its action, and the
 * returned rewards are held until the interaction-finished event displays them.
 */
using System.Collections.Generic;
using ClientData;
using Common;
using Common.Messenger;
using Room;
using UnityEngine;
using JallaRa;
using Utility = JallaRa.Network.Utility;

namespace Modules.UI
{

/// <summary>
/// 在小鹿右侧快捷喂食面板.
/// </summary>
public class UI_DeerQuickActionCtrl : UI_BaseWidget
{
    [SerializeField]
    private GameObject
        m_btnDaut;

    [SerializeField]
    private GameObject
        m_btnFeed;

    List<RewardItemElem> m_rewards;
    bool m_inFeedDistance;
    Deer m_deer;

    /// <summary>
    /// Going from hidden to shown first calls ClientWorld.GetDeerAndFragSendInfo with no callback;
    /// hiding, or showing while already shown, calls nothing.
    /// </summary>
    public override bool Show
    {
        get { return base.Show; }
        set
        {
            if (value && !base.Show)
            {
                Utility.CSingleton<ClientWorld>.Singleton.GetDeerAndFragSendInfo(null);
            }
            base.Show = value;
        }
    }

    void Awake()
    {
        // Every listener added below is removed in OnDestroy with the same name and handler.
        Show = false;
        m_btnDaut.SetActive(true);
        m_btnFeed.SetActive(true);
        UIEventListener.Get(m_btnDaut).onClick = OnClickDaut;
        UIEventListener.Get(m_btnFeed).onClick = OnClickFeed;
        Messenger<GameObject>.AddListener("JapanDeerClicked", TryShow);
        Messenger.AddListener("JapanDeerInFeedDistance", InFeedDistance);
        Messenger.AddListener("JapanDeerOutFeedDistance", OutFeedDistance);
        Messenger.AddListener("JapanDeer_FinishedInteraction", OnInteractionFinished);
    }

    void OnDestroy()
    {
        Messenger<GameObject>.RemoveListener("JapanDeerClicked", TryShow);
        Messenger.RemoveListener("JapanDeerInFeedDistance", InFeedDistance);
        Messenger.RemoveListener("JapanDeerOutFeedDistance", OutFeedDistance);
        Messenger.RemoveListener("JapanDeer_FinishedInteraction", OnInteractionFinished);
    }

    void OnClickFeed(GameObject go)
    {
        InteractDeer(true);
    }

    void OnClickDaut(GameObject go)
    {
        InteractDeer(false);
    }

    void InFeedDistance()
    {
        m_inFeedDistance = true;
    }

    void OutFeedDistance()
    {
        Show = false;
        m_inFeedDistance = false;
    }

    /// <summary>
    /// A click while the panel is open only closes it. The Deer component is searched for on the
    /// clicked object's parent and that parent's children.
    /// </summary>
    void TryShow(GameObject objDeer)
    {
        if (Show)
        {
            Show = false;
            return;
        }

        if (m_inFeedDistance)
        {
            Show = true;
            m_deer = objDeer.transform.parent.GetComponentInChildren<Deer>();
            if (!m_deer)
            {
                Debug.LogError("Cann't find deer.");
            }
        }
    }

    void InteractDeer(bool feed)
    {
        if (!m_deer)
        {
            return;
        }

        if (!m_deer.CanInteract())
        {
            UIMessageMgr.ShowMessageTips(Localization.Get("回复到正常状态才能够交互哦"));
            return;
        }

        // Example: with a limit of 3 and a local count of 3, no request is sent and the limit tip
        // is shown.
        uint maxTimes = Config_t_world_constant.Singleton.Array[0].f_InteractionTimes;
        if (Utility.CSingleton<ClientWorld>.Singleton.m_deerInteractCount >= maxTimes)
        {
            UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("每天只能跟小鹿交互{0}次"), maxTimes));
            return;
        }

        Utility.CSingleton<ClientWorld>.Singleton.InteractDeer((uint errorcode, List<RewardItemElem> rewards) =>
        {
            // The deer acts only on error code 0; any other code opens the error window and leaves
            // the panel as it is.
            if (errorcode == 0)
            {
                m_rewards = rewards;
                Show = false;
                if (feed)
                {
                    m_deer.WeiShi();
                }
                else
                {
                    m_deer.FuMo();
                }
                return;
            }
            GameHelper.ShowErrorCodeWnd(errorcode);
        });
    }

    void OnInteractionFinished()
    {
        // Rewards are cleared after display, so a later finished event without a new interaction
        // shows nothing.
        if (m_rewards != null)
        {
            UI_ItemRewardWnd.Create(m_rewards, UIFlag.none);
            m_rewards = null;
        }
    }
}
}
