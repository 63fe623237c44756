/*
 * Serializable row of the achievement table. The three localized properties get their text by
 * passing the matching _old field to Localization.Get.
 */
#pragma warning disable
using UnityEngine;
[System.Serializable]
public class Item_t_achievement
{
    public uint f_AchieveID;
    public uint f_AchieveType;
    public string f_TypeExplain_old;
    public string f_AchieveName_old;
    public string f_AchieveDescribe_old;
    public uint f_AchieveEvent;
    public uint f_EventOrder;
    public string f_EventRes;
    public uint f_Value;
    public uint f_PointReward;
    public uint f_TitleID;
    public string f_itemreward;
    /// <summary>
    /// Nothing is cached, so each access repeats the lookup. Only the _old fields hold data in the
    /// row.
    /// </summary>
    public string f_TypeExplain {
        get
        {
            return Localization.Get( f_TypeExplain_old );
        }
    }
    public string f_AchieveName {
        get
        {
            return Localization.Get( f_AchieveName_old );
        }
    }
    public string f_AchieveDescribe {
        get
        {
            return Localization.Get( f_AchieveDescribe_old );
        }
    }
}
