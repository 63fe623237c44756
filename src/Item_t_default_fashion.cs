/*
 * A serialized default-fashion row whose ClothesID parses the f_SetCloth string through
 * GameHelper.ParseUIntsArray once and caches the result in a non-serialized field.
 */
using System; using GameHelper = JallaRa.GameHelper;
using Common;
using UnityEngine;


[Serializable]
public class Item_t_default_fashion
{
    public uint f_IndexesId;
    public string f_SetIcon;
    public string f_Model;
    public uint f_Gender;
    public string f_SetCloth;
    public string f_Action1;
    public string f_Action2;
    public string f_rewad;
    [NonSerialized]
    private uint[] clothesID;
    public uint[] ClothesID
    {
        get
        {
            // The cache is reused only when it is non-null; if parsing returns null, each later
            // read parses again.
            if (clothesID != null)
            {
                return clothesID;
            }
            clothesID = GameHelper.ParseUIntsArray(f_SetCloth);
            return clothesID;
        }
    }
}
