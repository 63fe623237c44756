/*
 * Holds the data for audition arrow groups and the per-press hit checks made against them. Each
 * group keeps a cursor, curArrowIndex, which CheckNextHit compares with the pressed direction and
 * may advance, and which ResetArrowsHit rewinds. AuditionGroup moves its cursor only on a correct
 * press. AuditionWitchGroup keeps three arrow lists, each with its own cursor. BurstAuGroup moves
 * on every press and records how many presses each arrow received. Reverse arrows swap the pressed
 * direction before comparison in AuditionGroup and BurstAuGroup, and the round classes record a
 * level, count and beat.
 */
using System.Collections.Generic;
using Dance.MusicTool;
using UnityEngine;

namespace Dance
{
    /// <summary>
    /// Plain record of a level, a count and a beat for one round, with isShowTime off unless
    /// passed.
    /// </summary>
    public class AuditionDifficultyRound
    {
        public AuditionLevelState level;
        public int count;
        public int beat;
        public bool isShowTime;

        public AuditionDifficultyRound(AuditionLevelState level, int count, int beat, bool isShowTime = false)
        {
            this.level = level;
            this.count = count;
            this.beat = beat;
            this.isShowTime = isShowTime;
        }
    }

    public class AuditionArrows
    {
        public AuditionArrowsDirection arrowsDir = AuditionArrowsDirection.Up; //方向
        public AuditionArrowType arrowType; //箭头类型
        public bool isHit; //是否点击
    }

    public class AuditionGroup
    {
        public List<AuditionArrows> arrowsList = new List<AuditionArrows>(); //箭头块

        public AuditionLevelState levelState; //一组箭头块需要完成的等级
        public int beat; //后一箭头块到达判定线时候已经播放的节奏点
        public int curArrowIndex; //当前箭头
        public int groupIndex; //箭头组

        public float displayTime; //出现时间
        public float hideTime; //消失时间
        public bool isShowTime; //是否时间秀使用
        public bool isShow; //对否已经处理不显示箭头组逻辑
        public bool isHitBeat; //是否已经处理节奏逻辑

        public List<NoteJudgeRange> rangeList;
        public eNoteJudgeLevel judgeLevel;
        public AuditionArrowType groupType;

        /// <summary>
        /// Returns true only when every arrow is hit; an empty list also returns true.
        /// </summary>
        public bool IsAllHit()
        {
            bool result = true;
            for (int i = 0, len = arrowsList.Count; i < len; i++)
            {
                if (!arrowsList[i].isHit)
                {
                    result = false;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Clears every hit flag and rewinds both the cursor and the beat flag, so the group can be
        /// played again from its first arrow.
        /// </summary>
        public void ResetArrowsHit()
        {
            for (int i = 0, len = arrowsList.Count; i < len; i++)
            {
                arrowsList[i].isHit = false;
            }

            isHitBeat = false;
            curArrowIndex = 0;
        }

        /// <summary>
        /// Checks one press against the arrow under the cursor. A match marks it hit and advances;
        /// a mismatch leaves the cursor in place. Once every arrow has been passed, the method
        /// always returns false.
        /// </summary>
        public bool CheckNextHit(AuditionArrowsDirection arrowType)
        {
            bool result = false;
            if (curArrowIndex < arrowsList.Count)
            {
                AuditionArrowsDirection hitDir = arrowType;
                // A reverse arrow expects the opposite press, so for example a Left press is
                // tested as Right before the comparison.
                if (arrowsList[curArrowIndex].arrowType == AuditionArrowType.reverse)
                {
                    if (arrowType == AuditionArrowsDirection.Up)
                        hitDir = AuditionArrowsDirection.Down;
                    else if (arrowType == AuditionArrowsDirection.Down)
                        hitDir = AuditionArrowsDirection.Up;
                    else if (arrowType == AuditionArrowsDirection.Left)
                        hitDir = AuditionArrowsDirection.Right;
                    else if (arrowType == AuditionArrowsDirection.Right)
                        hitDir = AuditionArrowsDirection.Left;
                }

                if (arrowsList[curArrowIndex].arrowsDir == hitDir)
                {
                    arrowsList[curArrowIndex].isHit = true;
                    result = true;
                    curArrowIndex++;
                }
            }

            return result;
        }
    }

    public class AuditionWitchGroup
    {
        /// <summary>
        /// Three arrow lists, each paired by position with one of the three cursors in
        /// curArrowIndex.
        /// </summary>
        public List<AuditionArrows>[] arrowsList = new List<AuditionArrows>[3]; //箭头块

        public AuditionLevelState levelState; //一组箭头块需要完成的等级
        public int beat; //后一箭头块到达判定线时候已经播放的节奏点
        public int groupIndex; //箭头组
        public int[] curArrowIndex = new int[3];

        public float displayTime; //出现时间
        public float hideTime; //消失时间
        public bool isShowTime; //是否时间秀使用
        public bool isShow; //对否已经处理不显示箭头组逻辑
        public bool isHitBeat; //是否已经处理节奏逻辑
        public eChallengeWitchAttType attackType = eChallengeWitchAttType.None;

        public List<NoteJudgeRange> rangeList;
        public eNoteJudgeLevel judgeLevel;
        public AuditionArrowType groupType;

        /// <summary>
        /// Returns true as soon as any one of the three lists is fully hit, and false only when
        /// every list still has an unhit arrow. A list with no arrows counts as fully hit.
        /// </summary>
        public bool IsAllHit()
        {
            bool result = false;
            for (int i = 0, len = arrowsList.Length; i < len; i++)
            {
                int count = arrowsList[i].Count;
                bool b = true;
                for (int j = 0; j < count; j++)
                {
                    if (!arrowsList[i][j].isHit)
                    {
                        b = false;
                        break;
                    }
                }

                result |= b;
            }

            return result;
        }

        /// <summary>
        /// Checks a single list; an index of 3 or more skips the loop and returns true.
        /// </summary>
        public bool IsAllHit(int index)
        {
            bool result = true;
            if (index < arrowsList.Length)
            {
                for (int i = 0, len = arrowsList[index].Count; i < len; i++)
                {
                    if (!arrowsList[index][i].isHit)
                    {
                        result = false;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Rewinds one list and its cursor, and ignores indexes past the array. Unlike
        /// AuditionGroup's reset, it leaves isHitBeat unchanged.
        /// </summary>
        public void ResetArrowsHit(int index)
        {
            if (index < arrowsList.Length)
            {
                for (int i = 0, len = arrowsList[index].Count; i < len; i++)
                {
                    arrowsList[index][i].isHit = false;
                }

                curArrowIndex[index] = 0;
            }
        }

        /// <summary>
        /// Same cursor logic as AuditionGroup but for one list and without reverse handling: the
        /// press must equal the arrow's own direction.
        /// </summary>
        public bool CheckNextHit(AuditionArrowsDirection arrowType, int index)
        {
            bool result = false;
            if (index < curArrowIndex.Length && curArrowIndex[index] < arrowsList[index].Count && arrowsList[index][curArrowIndex[index]].arrowsDir == arrowType)
            {
                arrowsList[index][curArrowIndex[index]].isHit = true;
                result = true;
                curArrowIndex[index]++;
            }

            return result;
        }
    }

    public class BurstAuArrows
    {
        public AuditionArrowsDirection arrowsDir = AuditionArrowsDirection.Up; //方向
        public AuditionArrowType arrowType; //箭头类型
        /// <summary>
        /// Counts every press made while this arrow is under the cursor, whether right or wrong.
        /// </summary>
        public int hitCount; //点击次数
        /// <summary>
        /// Set only when correct presses clear the arrow.
        /// </summary>
        public bool IsHit; //最终是否点击
    }

    public class BurstAuGroup
    {
        public List<BurstAuArrows> arrowsList = new List<BurstAuArrows>(); //箭头块

        public AuditionLevelState levelState; //一组箭头块需要完成的等级
        public int beat; //后一箭头块到达判定线时候已经播放的节奏点
        public int curArrowIndex; //当前箭头
        public int groupIndex; //箭头组

        public float displayTime; //出现时间
        public float hideTime; //消失时间
        public bool isShowTime; //是否时间秀使用
        public bool isShow; //对否已经处理不显示箭头组逻辑
        public bool isHitBeat; //是否已经处理节奏逻辑

        public List<NoteJudgeRange> rangeList;
        public eNoteJudgeLevel judgeLevel;
        public AuditionArrowType groupType;
        public int reverseKeyCount;

        /// <summary>
        /// True if any arrow has received at least one press.
        /// </summary>
        public bool HasOneHit()
        {
            for (int i = 0, len = arrowsList.Count; i < len; i++)
            {
                if (arrowsList[i].hitCount != 0)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Complete once the cursor has passed the last arrow, whether those arrows were cleared or
        /// skipped.
        /// </summary>
        public bool IsAllHit()
        {
            return curArrowIndex >= arrowsList.Count;
        }

        /// <summary>
        /// Counts cleared arrows per arrow type, using the type's numeric value as the slot in a
        /// three-element array; for example, two cleared reverse arrows add 2 to the reverse slot.
        /// </summary>
        public ulong[] GetKeyHitCount()
        {
            ulong[] result = new ulong[3];
            for (int i = 0, len = arrowsList.Count; i < len; i++)
            {
                if (arrowsList[i].IsHit)
                    result[(byte) arrowsList[i].arrowType]++;
            }

            return result;
        }

        /// <summary>
        /// Every press lands on the current arrow and raises its hitCount. A wrong direction moves
        /// past that arrow without setting IsHit. A right one clears it, except a doubleKey arrow,
        /// which needs a second press.
        /// </summary>
        public bool CheckNextHit(AuditionArrowsDirection arrowType)
        {
            bool result = false;
            if (!IsAllHit())
            {
                AuditionArrowsDirection hitDir = arrowType;
                if (arrowsList[curArrowIndex].arrowType == AuditionArrowType.reverse)
                {
                    if (arrowType == AuditionArrowsDirection.Up)
                        hitDir = AuditionArrowsDirection.Down;
                    else if (arrowType == AuditionArrowsDirection.Down)
                        hitDir = AuditionArrowsDirection.Up;
                    else if (arrowType == AuditionArrowsDirection.Left)
                        hitDir = AuditionArrowsDirection.Right;
                    else if (arrowType == AuditionArrowsDirection.Right)
                        hitDir = AuditionArrowsDirection.Left;
                }

                arrowsList[curArrowIndex].hitCount++;
                if (arrowsList[curArrowIndex].arrowsDir == hitDir)
                {
                    result = true;
                    // Trace for a doubleKey arrow: the first correct press makes hitCount 1 and
                    // returns true but keeps the cursor. A second correct press makes it 2, sets
                    // IsHit and advances. A wrong second press advances without IsHit.
                    if (arrowsList[curArrowIndex].arrowType == AuditionArrowType.doubleKey)
                    {
                        if (arrowsList[curArrowIndex].hitCount > 1)
                        {
                            arrowsList[curArrowIndex].IsHit = true;
                            curArrowIndex++;
                        }
                    }
                    else
                    {
                        arrowsList[curArrowIndex].IsHit = true;
                        curArrowIndex++;
                    }
                }
                else
                {
                    curArrowIndex++;
                }
            }

            return result;
        }
    }

    /// <summary>
    /// Burst version of AuditionDifficultyRound, with a ushort beat and a flag for reverse keys.
    /// </summary>
    public class BurstAuDifficultyRound
    {
        public AuditionLevelState level;
        public int count;
        public ushort beat;
        public bool reverseKey;
        public bool isShowTime;

        public BurstAuDifficultyRound(AuditionLevelState level, int count, ushort beat, bool bReverseKey, bool isShowTime = false)
        {
            this.level = level;
            this.count = count;
            this.beat = beat;
            reverseKey = bReverseKey;
            this.isShowTime = isShowTime;
        }
    }
}
