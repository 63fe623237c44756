/*
 * Holds one star point row, with its reward, coordinate and follow-up columns kept as raw text.
 */
using System;

[Serializable]
public class Item_t_light_star
{
    //星点ID 
    public uint f_StarID;
    //星点类型 
    public uint f_StarType;
    //前置星点ID
    public uint f_FrontStarID;
    //后置星点ID
    public string f_PostStarID;
    //星点坐标
    public string f_StarCoordinate;
    //星点名字
    public string f_StarName_old;
    /// <summary>
    /// Localized on each read rather than stored.
    /// </summary>
    public string f_StarName { get { return Localization.Get(f_StarName_old); } }
    //星点所需符石数量
    public uint f_StarSandNum;
    //星点点亮奖励男生
    public string f_LightRewardM;
    //星点点亮奖励女生
    public string f_LightRewardF;
}
