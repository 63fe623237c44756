/// <summary>
/// Game-wide definitions of config values.
/// </summary>
public static class Config
{
    /// <summary>
    /// What using an item gives (Item_t_item.f_AssignmentType, its amount in f_Assignment): the
    /// baby foods raise the baby's growth (Regression) or its vitality (Stamina).
    /// </summary>
    public enum EnumAssigmentType : ushort
    {
        None = 0,
        Regression = 5,
        Stamina = 6,
    }
}
