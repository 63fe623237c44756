/*
 * Serializable row for one ring level, with a ushort index (0 to 65535): ID, star, enhancement
 * material and gold, activation requirement, icon, effect and maintenance cost.
 */
using System;

[Serializable]
public class Item_t_marry_ring
{
    //戒指等级
    public ushort f_IndexID;
    //戒指ID
    public uint f_RingID;
    //戒指名称
    public string f_RingName_old;
    /// <summary>
    /// Localized on each read from f_RingName_old.
    /// </summary>
    public string f_RingName { get { return Localization.Get(f_RingName_old); } }
    //戒指星级
    public uint f_RingStar;
    //戒指强化材料及数量
    public string f_MaterialOfEnhance;
    //戒指强化金币
    public uint f_GoldOfEnhance;
    //戒指激活效果所需条件
    public uint f_RequirementsForActivation;
    //戒指图标
    public string f_RingIcon;
    //戒指特效
    public string f_RingEffect;
    //戒指维护花费钻石
    public uint f_GemOfMaintain;
    //戒指遮罩逻辑
    public uint f_SpecialEffect;	            //戒指遮罩逻辑
}
