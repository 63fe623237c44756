/// <summary>
/// Values of SpritePropertyType as UI_Spirit_Trainer uses them.
/// </summary>
public enum SpritePropertyType
{
    Defence = 0,
    Fire = 1,
    Silent = 2,
    Dark = 3,
    Red = 4,
    Max = 5,
}
