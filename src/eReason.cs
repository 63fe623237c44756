/// <summary>
/// Values of eReason as UI_Spirit_Task uses them.
/// </summary>
public enum eReason
{
    PetInvation = 0,
    MonsterInvation = 1,
}
