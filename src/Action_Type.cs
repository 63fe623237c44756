/// <summary>
/// Values of Action_Type as ActionCardItemCtrl uses them.
/// </summary>
public enum Action_Type
{
    ACTION_TYPE_DISPLACEMENT = 0,
}
