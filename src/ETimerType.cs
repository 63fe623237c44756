/// <summary>
/// Two values; CommonFormat is 0 and therefore the default.
/// </summary>
public enum ETimerType
{
    CommonFormat,
    TimeFormat
}
