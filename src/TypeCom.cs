/// <summary>
/// Values of TypeCom as UI_ClothsShowDetailWnd uses them.
/// </summary>
public enum TypeCom
{
    Weapon = 0,
    Mount = 1,
    Toy = 2,
    Wing = 3,
    Face = 4,
}
