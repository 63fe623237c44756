/// <summary>
/// Two values; PC is 0 and therefore the default, and Default is 1.
/// </summary>
public enum CurrentPlatform
{
    PC,
    Default
}
