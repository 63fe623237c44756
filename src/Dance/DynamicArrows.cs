/*
 * Models the arrows a player must press in the Dynamic dance mode, grouped as arrows per beat and
 * beats per group. A DynamicOneBeatKeys judges key presses against its arrows in order. The first
 * arrow's press time picks a judge level from its ranges, each later arrow reuses that level, and
 * the first wrong or failed press ends the beat. When a beat ends, its rhythm value is set from
 * how many leading arrows were hit. DynamicGroup sums its beats for hit and total counts, and each
 * Clone copies the arrow layout with judging state reset.
 */
using Common;
using UnityEngine;
using UnityEngine.UI;
using Common.Messenger;
using System.Collections.Generic;
using ClientData;
using Dance.MusicTool;

namespace Dance
{
    public class DynamicArrows
    {
        public eDynamicArrowDir ArrowDir;
        public bool IsHit;

        public DynamicArrows Clone()
        {
            DynamicArrows arrow = new DynamicArrows();
            arrow.ArrowDir = this.ArrowDir;
            arrow.IsHit = this.IsHit;

            return arrow;
        }
    }

    public class DynamicDiffRound
    {
        public int BeatCount;
        public eDynamicKeyGroupType KeyType;
        public bool isCrazy;

        public DynamicDiffRound(eDynamicKeyGroupType keyType, int beatCount, bool isCrazy = false)
        {
            KeyType = keyType;
            BeatCount = beatCount;
            this.isCrazy = isCrazy;
        }
    }

    public class DynamicOneBeatKeys
    {
        /// <summary>
        /// Indexed by the integer value of the judge level, so that value must stay within 0 to 4.
        /// </summary>
        public static uint[] JudgeRatioArray = new uint[5] { 0, 70, 80, 90, 100 };

        public DynamicArrows[] arrows;
        public List<NoteJudgeRange> rangeList;
        public eNoteJudgeLevel judgeLevel;
        public int curArrowsIndex;
        //启动通道的开始时间
        public float startHitTime;
        //判定窗口结束时间
        public float endHitTime;
        public bool isJudge;
        // 节奏值(一拍中命中百分比)
        public uint JudgeRatio;

        /// <summary>
        /// Copies only the arrows, with their hit flags, and the judge ranges; judge level, current
        /// index, hit window, isJudge and JudgeRatio start at their defaults.
        /// </summary>
        public DynamicOneBeatKeys Clone()
        {
            DynamicOneBeatKeys beatKeys = new DynamicOneBeatKeys();

            beatKeys.arrows = new DynamicArrows[arrows.Length];
            for (int i = 0; i < beatKeys.arrows.Length; i++)
            {
                beatKeys.arrows[i] = arrows[i].Clone();
            }

            beatKeys.rangeList = new List<NoteJudgeRange>();
            for (int i = 0; i < rangeList.Count; i++)
            {
                beatKeys.rangeList.Add(rangeList[i].Clone());
            }

            return beatKeys;
        }

        /// <summary>
        /// Both ends of the window count as inside.
        /// </summary>
        public bool IsInHitTime(float time)
        {
            if (time >= startHitTime && time <= endHitTime)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Arrows must be pressed in order. index reports the arrow that was tried, taken before
        /// any advance. Once isJudge is set, every later call returns false.
        /// </summary>
        public bool JudgeKey(eDynamicArrowDir dir, float time, out int index)
        {
            bool result = false;

            index = curArrowsIndex;

            if (curArrowsIndex < arrows.Length && !isJudge)
            {
                if (arrows[curArrowsIndex].ArrowDir == dir)
                {
                    //记录第一个箭头的判定结果
                    if (curArrowsIndex == 0)
                    {
                        // Only the first arrow reads the ranges, and the first range containing
                        // time wins. If none contains it, judgeLevel keeps its previous value.
                        // Later arrows are judged with the level the first one set.
                        for (int i = 0, count = rangeList.Count; i < count; i++)
                        {
                            if (rangeList[i].IsInRange(time))
                            {
                                judgeLevel = rangeList[i].RangeRank;
                                break;
                            }
                        }
                    }

                    // A press in the right direction still fails when the beat's level is Miss.
                    if (judgeLevel != eNoteJudgeLevel.Miss)
                    {
                        arrows[curArrowsIndex].IsHit = true;
                        result = true;
                    }
                }
            }

            if (result)
            {
                curArrowsIndex++;
                if (curArrowsIndex >= arrows.Length)
                {
                    //此拍判定已经结束
                    isJudge = true;
                    CalculateJudgeRatio();
                }
            }
            else
            {
                //判定失败停止判定
                isJudge = true;
                // A wrong direction, a Miss, or a call after judging has ended all come here and
                // recompute the ratio from the hit flags.
                CalculateJudgeRatio();
            }

            return result;
        }

        //计算节奏值
        void CalculateJudgeRatio()
        {
            int arrowsCount = arrows.Length;
            int todoKeyIndex = -1;
            for (int i = 0; i < arrowsCount; i++)
            {
                if (!arrows[i].IsHit)
                {
                    todoKeyIndex = i;
                    break;
                }
            }
            //全部命中
            if (todoKeyIndex < 1)
            {
                JudgeRatio = JudgeRatioArray[(int)judgeLevel];
            }
            else
            {
                if (todoKeyIndex == 1 && arrowsCount == 2)
                {
                    JudgeRatio = 50;
                }
                else if (todoKeyIndex == 1 && arrowsCount == 3)
                {
                    JudgeRatio = 40;
                }
                else if (todoKeyIndex == 2 && arrowsCount == 3)
                {
                    JudgeRatio = 60;
                }
                else
                {
                    JudgeRatio = 0;
                }
            }
        }
    }

    public class DynamicGroup
    {
        public eDynamicKeyGroupType groupType;
        public DynamicOneBeatKeys[] beatKeys;
        public bool isInitJudgeRange;
        public bool isJudgeAllKey;
        public bool isCrazy;
        public bool isShow;
        public int beat;
        public int groupIndex;
        public int curKeysIndex;
        public float displayTime;
        public float hideTime;
        public eNoteJudgeLevel judgeLevel;
        //此组开启了星星 - 序号ID
        public uint StarItemID;

        /// <summary>
        /// Counts arrows judged as hits, since curArrowsIndex only advances on a successful press.
        /// </summary>
        public int GetAllHitKey()
        {
            int result = 0;
            for (int i = 0, count = beatKeys.Length; i < count; i++)
            {
                result += beatKeys[i].curArrowsIndex;
            }
            return result;
        }

        public int GetKeyCount()
        {
            int result = 0;
            for (int i = 0, count = beatKeys.Length; i < count; i++)
            {
                result += beatKeys[i].arrows.Length;
            }
            return result;
        }

        /// <summary>
        /// Copies type, beat, isCrazy and deep copies of the beats; the other fields, such as
        /// times, indexes and StarItemID, start at their defaults.
        /// </summary>
        public DynamicGroup Clone()
        {
            DynamicGroup group = new DynamicGroup();
            group.groupType = this.groupType;
            group.beat = this.beat;
            group.isCrazy = this.isCrazy;

            group.beatKeys = new DynamicOneBeatKeys[this.beatKeys.Length];
            for (int i = 0; i < group.beatKeys.Length; i++)
            {
                group.beatKeys[i] = this.beatKeys[i].Clone();
            }

            return group;
        }
    }
}
