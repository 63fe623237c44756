/// <summary>
/// Steps of choosing a casual-battle mode and song.
/// </summary>
public enum PVPChooseModeState
{
    modeBegin = 0,
    modechoosing = 1,
    modeEnd = 2,
    musicselecting = 3,
    waittostart = 4,
    entering = 5,
}
