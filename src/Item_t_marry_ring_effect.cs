/*
 * Serializable row for a ring effect: required activation level, icon, resource and a name
 * localized from f_EffectName_old on each read.
 */
using System;

[Serializable]
public class Item_t_marry_ring_effect
{
    //效果ID
    public uint f_EffectID;
    //效果名称
    public string f_EffectName_old;
    public string f_EffectName { get { return Localization.Get(f_EffectName_old); } }
    //戒指激活效果所需等级
    public uint f_RequirementsForActivation;
    //戒指图标
    public string f_EffectIcon;
    //效果特效
    public string f_EffectResource;	            //效果特效
}
