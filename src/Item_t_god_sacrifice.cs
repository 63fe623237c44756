/*
 * Serializable row for one stage: pattern, difficulty, a uint score threshold and reward strings,
 * one for each grade from D to S plus a finish reward.
 */
using System;

[Serializable]
public class Item_t_god_sacrifice
{
    //阶段
    public uint f_StageID;
    //玩法模式
    public uint f_Pattern;
    //难度
    public uint f_Difficulty;
    //阶段总分，如果理论最高分数达到这个数值，则进入下一个阶段
    public uint f_StageScores;
    //每个阶段通关奖励，通关难度为SS时会获得当前阶段奖励
    public string f_StageFinishRewards;
    //如果D难度，则获取此处配置的奖励
    public string f_EveryReward_D;
    //如果C难度，则获取此处配置的奖励
    public string f_EveryReward_C;
    //如果B难度，则获取此处配置的奖励
    public string f_EveryReward_B;
    //如果A难度，则获取此处配置的奖励
    public string f_EveryReward_A;
    //如果S难度，则获取此处配置的奖励
    public string f_EveryReward_S;
}
