/*
 * Popup window whose only setup binds it to the magic array help flag.
 */
using UnityEngine;

namespace Modules.UI
{
    public sealed class UI_MagicArrayHelpWnd : UI_PopupWnd
    {
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_spirit_magic_array_help;
        }
    }
}
