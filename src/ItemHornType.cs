/// <summary>
/// Values of ItemHornType as ClientChat uses them.
/// </summary>
public enum ItemHornType
{
    AzureHorn = 0,
    JadeHorn = 1,
    PinkHorn = 2,
}
