/*
 * Invite list cell whose behaviour is inherited unchanged from UI_Cell_InviteItemBase.
 */
namespace Modules.UI
{
    public class UI_Cell_DanceBall_Invite : UI_Cell_InviteItemBase
    {
        
    }
}
