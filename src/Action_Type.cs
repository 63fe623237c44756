/// <summary>
/// Values of Action_Type as ActionCardItemCtrl uses them (a displacement card's f_anim_type, 3 as UI_CellPartCard reads it).
/// </summary>
public enum Action_Type
{
    ACTION_TYPE_DISPLACEMENT = 3,
}
