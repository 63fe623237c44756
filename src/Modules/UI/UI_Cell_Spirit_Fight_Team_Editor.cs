/*
 * Spirit fight team edit cell; its click override only calls the base behaviour.
 */
namespace Modules.UI
{
    public class UI_Cell_Spirit_Fight_Team_Editor : UI_Spirit_Trainer_Team_TeamEditCell
    {
        public override void DoCellClick()
        {
            base.DoCellClick();
        }
    }
}
