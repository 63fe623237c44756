using System;

/// <summary>
/// A mood row with its priority and color ID.
/// </summary>
[Serializable]
public class Item_t_mood
{
    //心情ID 
    public uint f_moodID;                  //心情ID
    //心情名称
    public string f_Name_old;
    public string f_Name { get { return Localization.Get(f_Name_old); } }
    //优先级 
    public uint f_FirstOrder;           //优先级
    //心情颜色ID 
    public string f_Moodcolor;           //心情颜色ID
    //图标名字
    public string f_IconName;
}
