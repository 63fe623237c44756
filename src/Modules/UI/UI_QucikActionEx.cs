/*
 * Two variants of the quick-action window, one plain and one extended, both built on
 * UI_QucikActionBase and differing in what they read from the window's ExData. The plain window
 * expects a RoomPlayerData. The extended one expects a QucikActionEx, which also carries a screen
 * position and the action types whose buttons must be disabled.
 */
using System.Collections.Generic;
using ClientData;
using UnityEngine;

namespace Modules.UI
{
    class UI_QucikActionExWnd : UI_QucikActionBase
    {
        public List<QuickActionType> hideActionType;

        /// <summary>
        /// Opens the extended window and passes the QucikActionEx along as the window's ExData,
        /// where OnShowWndEx reads it back.
        /// </summary>
        public static void Create(QucikActionEx ex)
        {
            UIManager.ShowUISync(UIFlag.ui_quick_action, UIFlag.ui_quick_action_ex, UIFlag.none, false, ex);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_quick_action_ex;
        }


        protected override void OnShowWndEx(UIWndData wndData)
        {
            if (wndData.ExData != null)
            {
                // The `as` cast gives null for any other ExData type, so the next line only works
                // when Create supplied a QucikActionEx.
                var data = wndData.ExData as QucikActionEx;
                m_PlayerData = data.roomPlayerData;
                hideActionType = data.hideActionType;
                // The window is placed at the local position the caller chose, for example next to
                // the player it acts on.
                gameObject.transform.localPosition = data.uiPos;
            }
        }

        /// <summary>
        /// Uses the list stored by OnShowWndEx. Each hidden type disables the first matching
        /// button; types with no matching button are skipped, and a null list leaves every button
        /// enabled.
        /// </summary>
        protected override void SetQuickActionItem()
        {
            if (hideActionType != null)
            {
                for (int i = 0, length = hideActionType.Count; i < length; i++)
                {
                    var temp = quickActionItemList.Find(s => s.ActionType == hideActionType[i]);
                    if (temp != null)
                    {
                        temp.SetBtnState(false);
                    }
                }
            }
        }

        /// <summary>
        /// Closes the window only when it is currently shown, so a call while it is hidden does
        /// nothing.
        /// </summary>
        public void QuitPlayerIsHide()
        {
            if (gameObject.activeSelf)
            {
                HidePanel();
            }
        }
    }

    /// <summary>
    /// Payload for UI_QucikActionExWnd.Create: the target player, the window's local position and
    /// the action types whose buttons are disabled.
    /// </summary>
    public class QucikActionEx
    {
        public RoomPlayerData roomPlayerData;
        public Vector3 uiPos;
        public List<QuickActionType> hideActionType;
    }

    class UI_QucikActionWnd : UI_QucikActionBase
    {
        protected override void OnShowWndEx(UIWndData wndData)
        {
            if (wndData.ExData != null)
            {
                // Unlike the extended variant, this window takes the RoomPlayerData itself as
                // ExData.
                m_PlayerData = wndData.ExData as RoomPlayerData;
            }
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_quick_action;
        }
    }
}
