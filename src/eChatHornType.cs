/// <summary>
/// Values of eChatHornType as UI_WorldChat_Ctrl uses them.
/// </summary>
public enum eChatHornType
{
    Primary = 0,
}
