/*
 * Holds one world exchange row: the item, material and coin-type fields, plus reward item slots.
 * The display name is localized from f_ItemName_old on each read.
 */
using UnityEngine; using GameHelper = JallaRa.GameHelper;

[System.Serializable]
public class Item_t_world_exchange
{
    public GameHelper.RewardItem ExchangeItem;
    public GameHelper.RewardItem MaterialItem;
    public uint f_ExchangeID;
    public string f_ItemID;
    public string f_ItemName_old;
    public string f_MaterialItem;
    public ushort f_Gender;
    public uint f_RepeatBrushing;
    public uint f_CoinType;
    public string f_ItemName
    {
        get
        {
            return Localization.Get(f_ItemName_old);
        }
    }
}
