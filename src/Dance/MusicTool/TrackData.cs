using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dance.MusicTool
{
/// <summary>
/// 节奏数据
/// </summary>
[Serializable]
public class TrackNote
{
    /// <summary>
    /// 两点之间的计算插值
    /// </summary>
    public static int LongCalculateInterval = 2;

    /// <summary>
    /// 音符节拍
    /// </summary>
    public int Beat;
    /// <summary>
    /// 当前节拍上的音符索引
    /// </summary>
    public int NoteIndex;
    /// <summary>
    /// 长键节拍数
    /// </summary>
    public int Duration;

    /// <summary>
    /// 方向
    /// </summary>
    public eTrackDirection Direction;

    /// <summary>
    /// 显示通道
    /// </summary>
    public eTrackChannelType Channel;

    /// <summary>
    /// 音符类型
    /// </summary>
    [NonSerialized]
    public eNoteType NoteType;

    /// <summary>
    /// 判定等级
    /// </summary>
    [NonSerialized]
    public eNoteJudgeLevel judgeLevel;

    /// <summary>
    /// 音符类中的唯一ID
    /// </summary>
    [NonSerialized]
    public int NoteNumb;

    /// <summary>
    /// 预备出的时间
    /// </summary>
    [NonSerialized]
    public float DisplayTime;
    /// <summary>
    /// 调用判定的抛出时间
    /// </summary>
    [NonSerialized]
    public float JudgeTime;

    /// <summary>
    /// 长键第二个判定时间
    /// </summary>
    [NonSerialized]
    public float secondJudgeTime;

    /// <summary>
    /// 如果偏移，超出判定范围后消除节点对象的时间
    /// </summary>
    [NonSerialized]
    public float HideTime;

    /// <summary>
    /// 当前节点是否处于激活状态
    /// </summary>
    [NonSerialized]
    public bool isShow;
   
    [HideInInspector]
    public bool isJudgeEnd;
    /// <summary>
    /// 当前节点进入判定范围
    /// </summary>
    [HideInInspector]
    public bool isJudgeSecond;

    /// <summary>
    /// 当前节点已击中
    /// </summary>
    [HideInInspector]
    public bool isHitSecond;

    /// <summary>
    /// 歌词段落中连击数,找结尾放入段落数据
    /// </summary>
    [HideInInspector]
    public int LongNoteCenterCombo;

    /// <summary>
    /// 当前段落最后一个阶段的判定标识
    /// </summary>
    [HideInInspector]
    public bool isLastNoteInRound;

    /// <summary>
    /// 当前节奏的判定范围,不需要保存为数据,运行时抛出
    /// </summary>
    [NonSerialized]
    public List<NoteJudgeRange> RangeList = new List<NoteJudgeRange>();

    /// <summary>
    /// 在长黄键 的拼键判定范围
    /// </summary>
    [NonSerialized]
    public List<NoteJudgeRange> SecondRangeList = new List<NoteJudgeRange>();

    /// <summary>
    /// Copies only the chart fields and NoteType; runtime timing, judgement state and range lists
    /// start fresh.
    /// </summary>
    public TrackNote Clone()
    {
        return new TrackNote()
        {
            Beat = this.Beat,
            NoteIndex = this.NoteIndex,
            Duration = this.Duration,
            Direction = this.Direction,
            Channel = this.Channel,
            NoteType = this.NoteType,
        };
    }

    /// <summary>
    /// 判定是否为长键
    /// </summary>
    public bool IsLong()
    {
        return Channel == eTrackChannelType.LongBoth || Channel == eTrackChannelType.LongSingle;
    }

    public bool IsBoth()
    {
        return Channel == eTrackChannelType.Both || Channel == eTrackChannelType.LongBoth;
    }
}

/// <summary>
/// Orders notes by beat and then by index on the beat, so notes sharing a beat keep a fixed order.
/// </summary>
public class TrackNoteComparer : IComparer<TrackNote>
{
    public int Compare(TrackNote a, TrackNote b)
    {
        int cmp = a.Beat.CompareTo(b.Beat);
        if (cmp != 0)
            return cmp;
        return a.NoteIndex.CompareTo(b.NoteIndex);
    }
}


}
