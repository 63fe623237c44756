using System;

/// <summary>
/// Constants for deity sacrifice and prayer; the preview, start and end times are strings measured
/// in minutes.
/// </summary>
[Serializable]
public class Item_t_god_constant
{
    //编号
    public uint f_Index;
    //祭神一次基础数量
    public uint f_SacrificeBasicNum;
    //祭神额外一次价格
    public uint f_SacrificeExtraNumPrice;
    //领取奖励的预告时间 分钟
    public string f_BlessPreviewTime;
    //领取奖励的开始时间 分钟
    public string f_BlessStartTime;
    //领取奖励的结束时间 分钟
    public string f_BlessEndTime;
    //祈祷速度
    public uint f_BlessingSpeed;
    //祈祷基础的进度值（相加）
    public uint f_BlessingBasicValue;
    //祈祷人投币位置
    public string f_BlessPosition1;
    //祈祷人投币位置2
    public string f_BlessPosition2;
    //祭神界面时间限制
    public uint f_LimitedTime;
}
