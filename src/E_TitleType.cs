/// <summary>
/// Values of E_TitleType as UI_Billboard_CharacterTop uses them.
/// </summary>
public enum E_TitleType
{
    Common = 0,
    Effect = 1,
}
