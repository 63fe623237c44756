/*
 * Popup window whose own code only binds its ui_spirit_feed_help UI flag.
 */
using UnityEngine;
using JallaRa;

namespace Modules.UI
{
    public sealed class UI_SpiritFeedHelpWnd : UI_PopupWnd
    {
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_spirit_feed_help;
        }
    }
}
