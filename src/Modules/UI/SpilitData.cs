/*
 * Carries a source window and handbook entry into the detail window.
 */
namespace Modules.UI
{
    using Common;
    using System.Runtime.CompilerServices;

    public class SpilitData
    {
        public UIWndBase wnd;
        public Item_t_Illustratedhandbook config;
    }
}
