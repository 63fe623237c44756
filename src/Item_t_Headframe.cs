using System;

/// <summary>
/// A head frame row; f_FirstOrder sets its priority.
/// </summary>
[Serializable]
public class Item_t_Headframe
{
    //头像框ID 
    public uint f_HeadframeID;
    //优先级 
    public uint f_FirstOrder;
    //效果
    public string f_Effect;	            //效果
}
