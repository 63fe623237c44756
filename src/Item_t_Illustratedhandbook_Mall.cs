/*
 * Holds one exchange row whose item and material columns are comma-separated text, split lazily
 * into cached string arrays.
 */
using ClientData;
using Common;
using System;
using TFloat = System.Single;
using TString = System.String;
using TUShort = System.UInt16;
using TUInt = System.UInt32;

[Serializable]
public class Item_t_Illustratedhandbook_Mall
{
    public TUInt f_ExchangeID;
    public TString f_ItemID;
    [NonSerialized]
    private string[] itemIdArray;
    public TString f_ItemName_old;
    public TUShort f_Type;
    public TUShort f_Gender;
    public TString f_MaterialItem;
    [NonSerialized]
    private string[] materialItemArray;
    public TUShort f_Recommend;
    public string[] ItemIdArray { 
        get{
            if (itemIdArray == null)
            {
                // Split runs only once. "101,102" gives {"101", "102"}, an empty column yields one
                // empty string, and a null column throws NullReferenceException.
                itemIdArray = f_ItemID.Split(',');
            }
            return itemIdArray;
        }
    }

    public string[] MaterialItemArray{
        get{
            if (materialItemArray == null)
            {
                materialItemArray = f_MaterialItem.Split(',');
            }
            return materialItemArray;
        }
    }

    /// <summary>
    /// Localized on every read instead of being stored.
    /// </summary>
    public string f_ItemName { get { return Localization.Get(f_ItemName_old); } }
}
