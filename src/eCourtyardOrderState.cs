/// <summary>
/// Values of eCourtyardOrderState as UI_CourtyardOrderCtrl uses them.
/// </summary>
public enum eCourtyardOrderState
{
    eCourtyardOrderState_Normal = 0,
    eCourtyardOrderState_Finished = 1,
}
