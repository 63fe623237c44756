/*
 * Serializable area row whose f_AreaName localizes f_AreaName_old.
 */
#pragma warning disable
using UnityEngine;
[System.Serializable]
public class Item_t_area
{
    /// <summary>
    /// A byte here, widened to uint when Config_t_area builds its dictionary.
    /// </summary>
    public byte f_AreaId;
    public string f_AreaName_old;
    public string f_AreaName {
        get
        {
            return Localization.Get( f_AreaName_old );
        }
    }
}
