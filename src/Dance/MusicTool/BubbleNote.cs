using System.Collections.Generic;
using UnityEngine;
using System;
namespace Dance.MusicTool
{
    /// <summary>
    /// 音符数据
    /// </summary>
    [Serializable]
    public class BubbleNote
    {
        /// <summary>
        /// 音符落在谱面那拍
        /// </summary>
        public int Beat;
        /// <summary>
        /// 音符在beat拍的Index
        /// </summary>
        public int NoteIndex;
        /// <summary>
        /// 音符在节奏线上的时长，以节拍为单位
        /// </summary>
        public int Duration;
        /// <summary>
        /// 组件类型
        /// </summary>
        public eNoteChannel Channel;
        /// <summary>
        /// 音符类型
        /// </summary>
        public eNoteType Type;
        /// <summary>
        /// 音符坐标
        /// </summary>
        public Vector2 Position;
        /// <summary>
        /// BossSong使用的参数
        /// 坐标B
        /// </summary>
        public Vector2 Position_B;
        /// <summary>
        /// BossSong使用的参数
        /// 箭头旋转角度
        /// </summary>
        public int RotateAngle;
        /// <summary>
        /// 音符显示的开始时间，根据逻辑模式特殊运算得到
        /// 单位：s
        /// </summary>
        [NonSerialized]
        public float DisplayTime;
        /// <summary>
        /// 长条上存在的节点音符数量
        /// </summary>
        [NonSerialized]
        public int NodeNumb;
        /// <summary>
        /// 判定范围
        /// </summary>
        [NonSerialized]
        public List<NoteJudgeRange> RangeList = new List<NoteJudgeRange>();

        /// <summary>
        /// 拷贝
        /// </summary>
        public BubbleNote Clone()
        {
            // Only the serialized fields are copied. DisplayTime, NodeNumb and RangeList are left
            // at their defaults and have to be computed again.
            return new BubbleNote
            {
                Beat = Beat,
                NoteIndex = NoteIndex,
                Duration = Duration,
                Channel = Channel,
                Type = Type,
                Position = Position,
                Position_B = Position_B,
                RotateAngle = RotateAngle
            };
        }
    }
}
