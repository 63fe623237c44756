/*
 * Serializable row for one idol level: experience to level up, four base attribute values, four
 * added attribute values, and the energy purchase count and price string. All numbers are uint, so
 * none can be negative.
 */
using System;

[Serializable]
public class Item_t_idollevel
{
    //等级 
    public uint f_IdolLevel;
    //升级经验 
    public uint f_IdolExp;
    //基础音乐性 
    public uint f_Attribute_Musicality;
    //基础流畅感 
    public uint f_Attribute_Rhythm;
    //基础技巧 
    public uint f_Attribute_Skill;
    //基础身体协调性 
    public uint f_Attribute_Body;
    //1级时，增幅1点 
    public uint f_AddedAttribute_Musicality;
    //4级时，增幅1点 
    public uint f_AddedAttribute_Rhythm;
    //7级时，增幅1点 
    public uint f_AddedAttribute_Skill;
    //9级时，增幅1点 
    public uint f_AddedAttribute_Body;
    //偶像体力购买数量 
    public uint f_IdolEnergy_BuyCount;
    //偶像体力消耗价格
    public string f_IdolEnergy_BuyPrice;
}
