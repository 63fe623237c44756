/// <summary>
/// Values of EUITrainerInfoTagToggle as UI_Spirit_Trainer uses them.
/// </summary>
public enum EUITrainerInfoTagToggle
{
    SimpleInfo = 0,
    TeamInfo = 1,
}
