using System;

/// <summary>
/// A furniture row; several of its flags are stored as bytes rather than bools.
/// </summary>
[Serializable]
public class Item_t_home_furniture
{
    //家具ID 
    public uint f_ItemID;
    //家具名称
    public string f_Name_old;
    /// <summary>
    /// The translated furniture name, looked up on every read.
    /// </summary>
    public string f_Name { get { return Localization.Get(f_Name_old); } }
    //图片资源 
    public string f_Resource;
    //模型资源 
    public string f_ModelResource;
    //价格 
    public string f_Price;
    //解锁等级
    public byte f_HomeLevelOfUnlock;
    //庄园魅力值，SPA馆设计值
    public uint f_Magnificence;
    //能否旋转 
    public byte f_CanRotate;
    //类型 
    public byte f_FurnitureType;
    //家具大小 
    public string f_FurnitureSize;
    //能否放置在其他家具上面 
    public byte f_FurnitureSuperimposed;
    //是否放置在地板上面 
    public byte f_FurnitureOnGround;
    //家具示意点 
    public string f_FurniturePosition;
    //能否购买多次 
    public byte f_Buytimes;
    //头顶图片 
    public byte f_Top;
    //装饰性家具用的碰撞盒大小 
    public string f_FurnitureBoxSize;
}
