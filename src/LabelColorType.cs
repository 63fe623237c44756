/// <summary>
/// Effect colours of the room window's button labels.
/// </summary>
public enum LabelColorType
{
    Blue = 0,
    Gray = 1,
    Red = 2,
    green = 3,
}
