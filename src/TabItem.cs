using System;
using UnityEngine;

/// <summary>
/// One activity tab of the idol activity window, set up in the window's inspector: the tab's
/// root, the activity it opens, and the labels that show the activity's name and time. Config
/// is looked up at run time from ActivityId.
/// </summary>
[Serializable]
public class TabItem
{
    public Transform Trans;
    public uint ActivityId;
    public UILabel ActivityName1;
    public UILabel ActivityName2;
    public UILabel TimeLabel1;
    public UILabel TimeLabel2;

    [NonSerialized]
    public Item_t_activity Config;
}
