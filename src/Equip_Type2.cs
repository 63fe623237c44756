/// <summary>
/// The second-level type (f_Type2) of an equipped item, with the values of ItemCloth_3rdType.
/// A couple's default outfit leaves out its ride (Spirit_Craft).
/// </summary>
public enum Equip_Type2 : byte
{
    Hair = ClientData.ItemCloth_3rdType.Hair,
    Coat = ClientData.ItemCloth_3rdType.Coat,
    Pants = ClientData.ItemCloth_3rdType.Pants,
    Shoes = ClientData.ItemCloth_3rdType.Shoes,
    Suit = ClientData.ItemCloth_3rdType.All,
    Dress = ClientData.ItemCloth_3rdType.AllBody,
    Wing = ClientData.ItemCloth_3rdType.Wing,
    Vehicle = ClientData.ItemCloth_3rdType.Vehicle,
    Spirit_Craft = ClientData.ItemCloth_3rdType.Vehicle,
}
