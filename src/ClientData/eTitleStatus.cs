/*
 * Byte-sized title states with explicit values, None 0 through Max 5.
 */
namespace ClientData
{
    public enum eTitleStatus : byte
    {
        None = 0,
        Equiped = 1,    //己装备
        UnEquiped = 2,  //未装备
        CanActivate = 3, //可激活
        NotGod = 4,     //神格
        Max = 5,
    }
}
