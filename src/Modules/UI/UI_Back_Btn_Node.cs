/*
 * Shows a collapsible list of jump buttons above another window and routes a button click to a
 * jump target. InitJumpUI or InitLumJump must run first: it raises this panel's depth above the
 * covered window's panels, creates one UI_Back_Btn_NodeComp per jump id from the config, and
 * starts with the list hidden. The toggle button opens the list with a short scale-and-slide tween
 * and closes it the same way in reverse. A click on a list entry hides or destroys the covered
 * window, applies a few window-specific adjustments, and passes the jump to CommonFunJump.
 */
using UnityEngine;
using Common.Messenger;
using System.Collections.Generic;

namespace Modules.UI
{
public class UI_Back_Btn_Node : MonoBehaviour
{
    [SerializeField] private GameObject m_nodeBtnComp;
    [SerializeField] private GameObject m_nodeBtnParent;
    [SerializeField] private UIGrid     m_nodeBtnGrid;
    [SerializeField] private GameObject m_showJumpBtn;
    [SerializeField] private GameObject m_closeJumpBtn;
    [SerializeField] private UIPanel    m_uiPanel;
    [SerializeField] private GameObject m_arrowObj;
    [SerializeField] private UISprite   m_bgSprite;

    private List<UI_Back_Btn_NodeComp>  m_jumpBtnList;
    /// <summary>
    /// Window or bare transform recorded at init; OnClickBack hides the window by its UIID, or
    /// destroys the transform's GameObject when no window was given.
    /// </summary>
    private UIWndBase                   m_topWnd;
    private Transform                   m_topBoj;
    
    /// <summary>
    /// The display-state listener is added here and removed in OnDestroy, so broadcasts reach this
    /// node only while it exists.
    /// </summary>
    void Start()
    {
        UIEventListener.Get(m_showJumpBtn.gameObject).onClick = OnClickShowJumpBtn;
        UIEventListener.Get(m_closeJumpBtn.gameObject).onClick = OnClickCloseJumpBtn;

        Messenger<bool>.AddListener("OnChangeUIDisplayState", Show);
    }

    void OnDestroy()
    {
        Messenger<bool>.RemoveListener("OnChangeUIDisplayState", Show);
    }
    
    private void OnClickShowJumpBtn(GameObject go)
    {
        // Works as a toggle: clicking the show button while the list is open runs the close
        // animation instead.
        if (m_nodeBtnParent.gameObject.activeSelf)
        {
            OnClickCloseJumpBtn(null);
            return ;
        }
        
        m_closeJumpBtn.gameObject.SetActive(true);
        // Resets the list to the collapsed pose (y scale 0.1 at y -75) before activating it, so
        // the 0.1 s tween always grows from the same start to full scale at y -96.6.
        m_nodeBtnParent.gameObject.transform.localScale = new Vector3(1, 0.1f, 1f);
        m_nodeBtnParent.gameObject.transform.localPosition = new Vector3(150, -75, 0);
        m_nodeBtnParent.gameObject.SetActive(true);
        TweenScale.Begin(m_nodeBtnParent.gameObject, 0.1f, new Vector3(1, 1f, 1)).SetOnFinished(delegate
        {
            
        });
        TweenPosition.Begin(m_nodeBtnParent.gameObject, 0.1f, new Vector3(150, -96.6f, 0));

    }

    private void OnClickCloseJumpBtn(GameObject go)
    {
        // The list stays active during the 0.1 s shrink and is hidden only in the finish callback,
        // so the closing animation stays visible.
        TweenScale.Begin(m_nodeBtnParent.gameObject, 0.1f, new Vector3(1, 0.1f, 1)).SetOnFinished(delegate
        {
            OnCloseAnimFinished();
        });
        
        TweenPosition.Begin(m_nodeBtnParent.gameObject, 0.1f, new Vector3(150, -75, 0));
    }

    private void OnCloseAnimFinished()
    {
        m_nodeBtnParent.gameObject.SetActive(false);
        m_closeJumpBtn.gameObject.SetActive(false);
    }
    
    public void InitJumpUI(Item_t_jump jumpConfig, UIWndBase topWnd)
    {
        // A null window is allowed; it yields a null transform, and InitJump then falls back to
        // its default depth.
        Transform topObj = topWnd != null ? topWnd.transform : null;
        InitJump(jumpConfig, topWnd, topObj);
    }
    
    private void InitJump(Item_t_jump jumpConfig, UIWndBase topWnd, Transform topObj)
    {
        m_topWnd = topWnd;
        m_topBoj = topObj;
        // 获取界面的最大depth
        UIPanel[] uiPanels = topObj != null ? topObj.GetComponentsInChildren<UIPanel>() : null;
        // Depth defaults to 30 when there is no transform to scan; otherwise it becomes the
        // largest panel depth below 100, and panels at 100 or above are ignored. For example,
        // panels at 5, 12 and 150 give 12, and if every panel is at 100 or above the result is 0.
        int       maxDepth = 30;
        if (uiPanels != null)
        {
            maxDepth = 0;
            for (int i = 0; i < uiPanels.Length; i++)
            {
                if (uiPanels[i].depth < 100)
                {
                    maxDepth = uiPanels[i].depth > maxDepth ? uiPanels[i].depth : maxDepth;
                }
            }
        }
        
        // 礼包
        if (m_topWnd != null)
        {
            // These three windows, and the case with no window at all, get one extra level, so in
            // the 5/12/150 example the list sits at depth 13; any other window leaves this node at
            // the same depth as its top panel.
            if (m_topWnd.UIID == UIFlag.ui_mall_gift_bag
                || m_topWnd.UIID == UIFlag.ui_magic_shop
                || m_topWnd.UIID == UIFlag.ui_wishingwell)
            {
                maxDepth += 1;
            }
        }
        else
        {
            // With neither a window nor a transform, this turns the default 30 into 31.
            maxDepth += 1;
        }

        m_uiPanel.depth = maxDepth;
        if (jumpConfig != null)
        {
            uint[] jumpIds = jumpConfig.GetJumpIds();
            m_jumpBtnList  = new List<UI_Back_Btn_NodeComp>();
            // The background height is 20 plus 50 per entry, so three ids give a height of 170.
            m_bgSprite.height = 20 + 50 * jumpIds.Length;
            // The last button receives isLastBtn as true, so it hides its separator line.
            int lastIndex = jumpIds.Length - 1;
            for (int i = 0; i < jumpIds.Length; i++)
            {
                GameObject           go   = Instantiate(m_nodeBtnComp, m_nodeBtnGrid.transform);
                UI_Back_Btn_NodeComp comp = go.GetComponent<UI_Back_Btn_NodeComp>();
                comp.InitJumpInfo(jumpIds[i], OnClickBack, i == lastIndex);
                go.name = i.ToString();
                go.SetActive(true);
            }

            // Tells the grid to lay out the newly added children on its next update.
            m_nodeBtnGrid.repositionNow = true;
        }

        // The list starts collapsed whatever its state in the prefab; only the show button opens
        // it.
        m_nodeBtnParent.gameObject.SetActive(false);
        m_closeJumpBtn.gameObject.SetActive(false);
        
        
        // 刘海兼容
        SafeArea.AddComponent(this.transform.Find("Panel/Anchor_TL"),
                              ESafeArea.Left, null, false,
                              ESafeAreaOffset.All);
        
    }
    
    /// <summary>
    /// 跳转界面调用
    /// </summary>
    /// <param name="jumpConfig"></param>
    /// <param name="topObj"></param>
    public void InitLumJump(Item_t_jump jumpConfig, Transform topObj)
    {
        // Same setup with no window, so OnClickBack destroys topObj instead of hiding a window,
        // and the depth always gets the extra level.
        InitJump(jumpConfig, null, topObj);
    }

    private void OnClickBack(Item_t_jump jumpConfig)
    {
        // The config's jump type is cast directly to the quest completion type that is passed to
        // QuestJump.
        JallaRa.EQuest_Complete_Type completeType = (JallaRa.EQuest_Complete_Type) jumpConfig.f_jumpType;
        // 先关闭界面
        UIFlag topUIFlag = UIFlag.none;

        if (m_topWnd != null)
        {
            topUIFlag = m_topWnd.UIID;
            //梦幻之地、神灵之域要切换到房间
            if (m_topWnd.UIID == UIFlag.ui_dream_is_land || m_topWnd.UIID == UIFlag.ui_spirit)
            {
                // For these two windows nothing is hidden here, and QuestJump receives none
                // instead of their flag.
                topUIFlag = UIFlag.none;
            }
        }
        else if (m_topBoj != null)
        {
            // Happens only when no window was given: the bare object passed to InitLumJump is
            // destroyed outright.
            Destroy(m_topBoj.gameObject);
        }

        if (topUIFlag != UIFlag.none)
        {
            Debug.Log($"needHideFlag = {topUIFlag}");
            UIManager.HideUIWnd(topUIFlag);
        }
        
        // 一些特殊调整
        if (topUIFlag == UIFlag.ui_magic_shop)
        {
            // 带主人的基础小屋没有宫院的商店里面的魔法粉尘也在使用这个界面
            if (m_topWnd.PreUIID == UIFlag.ui_courtyard_shop_manager)
            {
                // Also hides the window that opened the shop when it was the courtyard shop
                // manager; m_topWnd is non-null here, because topUIFlag only differs from none
                // when it was set from m_topWnd.
                UIManager.HideUIWnd(m_topWnd.PreUIID);
            }
        }
        else if (topUIFlag == UIFlag.ui_mall_gift_bag)
        {
            // 点击弹出的礼包界面要多关一个商店界面出来
            if (m_topWnd.PreUIID == UIFlag.ui_mall)
            {
                // Likewise also hides the mall window when the gift bag was opened from it.
                UIManager.HideUIWnd(m_topWnd.PreUIID);
            }
        }
        else if (topUIFlag == UIFlag.ui_wishingwell)
        {
            // 许愿界面比较奇葩是另外一个相机下面的
            var curRoom = Common.AppInterface.RoomModule.GetRoom();
            if (curRoom != null && curRoom.CurrentCamera != null)
            {
                // Turns the current room's camera back on, but only when both a room and its
                // camera exist.
                curRoom.CurrentCamera.enabled = true;
            }
        }
        
        // 跳转界面
        CommonFunJump.Singleton.QuestJump(completeType, topUIFlag, topUIFlag);
        // The list is hidden at once without the close tween, while the node itself stays visible.
        m_nodeBtnParent.gameObject.SetActive(false);
        m_closeJumpBtn.gameObject.SetActive(false);
    }

    private void Show( bool isShow)
    {
        // Hides or shows the whole node, including the toggle button, on each
        // OnChangeUIDisplayState broadcast.
        gameObject.SetActive(isShow);
    }
}
}
