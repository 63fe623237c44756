/*
 * Serializable row giving a stage's ID, line count, reward string and float buff.
 */
using System;

[Serializable]
public class Item_t_home_helppoint
{
    //关卡ID 
    public uint f_HelpPointStageNumber;
    //关卡线数 
    public uint f_HelpPointStageLine;
    //关卡奖励 
    public string f_HelpPointStageAward;
    //奖励NPCBUFF 
    public float f_HelpPointAwardBuff;
}
