/// <summary>
/// Values of ResourceType as UI_QuickResolve uses them.
/// </summary>
public enum ResourceType
{
    ResourceType_Coin = 0,
    ResourceType_RedGem = 1,
}
