/*
 * Applies a dance-company player's skill effects to judgement and scoring during a company fight.
 * Init fills one dictionary from the player's skill list, mapping each skill kind to its
 * configured effect value. The judge-changing methods treat that value as a count of charges and
 * spend one per upgrade; the score methods treat it as a percentage, and the point method as a
 * flat bonus. Every overload for the same skill draws on the same counter, so charges are shared
 * across note kinds. Without Init, every method leaves its input unchanged.
 */
using Modules.UI;
using System.Collections.Generic;
using JallaRa.Network.Utility;
using ClientData;

namespace Dance.MusicTool
{
    public class DanceSkill
    {
        /// <summary>
        /// Maps each skill kind to its effect value; the Miss and perfect entries are decremented
        /// as charges are spent.
        /// </summary>
        private Dictionary<eDanceSkill, int> m_DanceSkill = new Dictionary<eDanceSkill, int>();

        //初始化
        public void Init()
        {
            // Outside a company fight the dictionary stays empty. Dictionary.Add throws on a key
            // already present, so a second Init without Destroy fails for any skill already
            // loaded.
            if (!Common.AppInterface.DanceModule.DanceLogic.IsDanceCompanyFight)
                return;
            foreach (var skill in CSingleton<ClientPlayer>.Singleton.RoleInfo.DanceCompanySkill)
            {
                Item_t_dance_skill config = Config_t_dance_skill.Singleton.GetConfig(skill.Value);
                m_DanceSkill.Add((eDanceSkill)skill.Key, config.f_SkillEffect);
            }
        }

        //miss变bad
        public void MissChange(ref eNoteJudgeLevel judgeLevel)
        {
            // This ref overload rewrites the caller's variable; the note overload below goes
            // through note.ChangeJudgeLevel instead.
            if (judgeLevel == eNoteJudgeLevel.Miss)
            {
                if (m_DanceSkill.ContainsKey(eDanceSkill.Miss) && m_DanceSkill[eDanceSkill.Miss] > 0)
                {
                    m_DanceSkill[eDanceSkill.Miss] -= 1;
                    judgeLevel = eNoteJudgeLevel.Bad;
                }
            }
        }

        public void MissChange(UI_BubbleNoteBase note, eNoteJudgeLevel judgeLevel)
        {
            if (judgeLevel == eNoteJudgeLevel.Miss)
            {
                if (m_DanceSkill.ContainsKey(eDanceSkill.Miss) && m_DanceSkill[eDanceSkill.Miss] > 0)
                {
                    m_DanceSkill[eDanceSkill.Miss] -= 1;
                    note.ChangeJudgeLevel(eNoteJudgeLevel.Bad);
                }
            }
        }

        public void MissChange(DynamicGroup group, ref uint judgeRatio)
        {
            // Dynamic notes are judged by a ratio. A ratio at or below DynJudgeLevelRange[3] is
            // lifted to exactly that bound, and every beat key's curArrowsIndex is set to its
            // arrow count, so the index points past its last arrow.
            if (judgeRatio <= Config_t_system_config.Singleton.DynJudgeLevelRange[3])
            {
                if (m_DanceSkill.ContainsKey(eDanceSkill.Miss) && m_DanceSkill[eDanceSkill.Miss] > 0)
                {
                    m_DanceSkill[eDanceSkill.Miss] -= 1;
                    judgeRatio = Config_t_system_config.Singleton.DynJudgeLevelRange[3];
                    for (int i = 0; i < group.beatKeys.Length; i++)
                    {
                        group.beatKeys[i].curArrowsIndex = group.beatKeys[i].arrows.Length;
                    }
                }
            }
        }

        public void MissChange(BurstAuGroup group)
        {
            if (group.judgeLevel == eNoteJudgeLevel.Miss)
            {
                if (m_DanceSkill.ContainsKey(eDanceSkill.Miss) && m_DanceSkill[eDanceSkill.Miss] > 0)
                {
                    m_DanceSkill[eDanceSkill.Miss] -= 1;
                    group.judgeLevel = eNoteJudgeLevel.Bad;
                    // Besides changing the level, this marks the group and each of its arrows as
                    // hit.
                    RefreshGroupInfo(group);
                }
            }
        }

        //Bad变Perfect
        public void PerfectChange(ref eNoteJudgeLevel judgeLevel)
        {
            // The level must lie strictly between Miss and Perfect in enum order, so a Miss is
            // never lifted to Perfect here, and a result that is already Perfect keeps its charge.
            if (judgeLevel < eNoteJudgeLevel.Perfect && judgeLevel > eNoteJudgeLevel.Miss)
            {
                if (m_DanceSkill.ContainsKey(eDanceSkill.perfect) && m_DanceSkill[eDanceSkill.perfect] > 0)
                {
                    m_DanceSkill[eDanceSkill.perfect] -= 1;
                    judgeLevel = eNoteJudgeLevel.Perfect;
                }
            }
        }

        public void PerfectChange(UI_BubbleNoteBase note, eNoteJudgeLevel judgeLevel)
        {
            if (judgeLevel < eNoteJudgeLevel.Perfect && judgeLevel > eNoteJudgeLevel.Miss)
            {
                if (m_DanceSkill.ContainsKey(eDanceSkill.perfect) && m_DanceSkill[eDanceSkill.perfect] > 0)
                {
                    m_DanceSkill[eDanceSkill.perfect] -= 1;
                    note.ChangeJudgeLevel(eNoteJudgeLevel.Perfect);
                }
            }
        }

        public void PerfectChange(DynamicGroup group, ref uint judgeRatio)
        {
            // A ratio within DynJudgeLevelRange[3] to DynJudgeLevelRange[0], bounds included, is
            // raised to DynJudgeLevelRange[0]; a ratio already equal to that upper bound also
            // passes the test and spends a charge.
            if (judgeRatio <= Config_t_system_config.Singleton.DynJudgeLevelRange[0] 
                && judgeRatio >= Config_t_system_config.Singleton.DynJudgeLevelRange[3])
            {
                if (m_DanceSkill.ContainsKey(eDanceSkill.perfect) && m_DanceSkill[eDanceSkill.perfect] > 0)
                {
                    m_DanceSkill[eDanceSkill.perfect] -= 1;
                    judgeRatio = Config_t_system_config.Singleton.DynJudgeLevelRange[0];
                    for (int i = 0; i < group.beatKeys.Length; i++)
                    {
                        group.beatKeys[i].curArrowsIndex = group.beatKeys[i].arrows.Length;
                    }
                }
            }
        }

        public void PerfectChange(BurstAuGroup group)
        {
            if (group.judgeLevel < eNoteJudgeLevel.Perfect && group.judgeLevel > eNoteJudgeLevel.Miss)
            {
                if (m_DanceSkill.ContainsKey(eDanceSkill.perfect) && m_DanceSkill[eDanceSkill.perfect] > 0)
                {
                    m_DanceSkill[eDanceSkill.perfect] -= 1;
                    group.judgeLevel = eNoteJudgeLevel.Perfect;
                    RefreshGroupInfo(group);
                }
            }
        }

        //得分提高
        public void ScoreImprove(ref int score)
        {
            if (m_DanceSkill.ContainsKey(eDanceSkill.ScoreUp))
            {
                // The bonus is rounded up: a score of 1000 at 15 gives 150, so 1150; a score of 33
                // at 10 gives 3.3, rounded up to 4, so 37. Without a ScoreUp entry the score is
                // unchanged.
                score += (int)System.Math.Ceiling(score * m_DanceSkill[eDanceSkill.ScoreUp] / 100.0f);
            }
        }
        public void ScoreImprove(ref long score)
        {
            if (m_DanceSkill.ContainsKey(eDanceSkill.ScoreUp))
            {
                score += (long)System.Math.Ceiling(score * m_DanceSkill[eDanceSkill.ScoreUp] / 100.0f);
            }
        }

        /// <summary>
        /// Same rounding as above, but applied only to Perfect judgements.
        /// </summary>
        public void ScoreImprove(eNoteJudgeLevel judgeLevel, ref int score)
        {
            if (judgeLevel == eNoteJudgeLevel.Perfect)
            {
                if (m_DanceSkill.ContainsKey(eDanceSkill.ScoreUp))
                {
                    score += (int)System.Math.Ceiling(score * m_DanceSkill[eDanceSkill.ScoreUp] / 100.0f);
                }
            }
        }

        public void ScoreImprove(eNoteJudgeLevel judgeLevel, ref long score)
        {
            if (judgeLevel == eNoteJudgeLevel.Perfect)
            {
                if (m_DanceSkill.ContainsKey(eDanceSkill.ScoreUp))
                {
                    score += (long)System.Math.Ceiling(score * m_DanceSkill[eDanceSkill.ScoreUp] / 100.0f);
                }
            }
        }

        public void ScoreImprove(eNoteJudgeLevel judgeLevel, ref uint score)
        {
            if (judgeLevel == eNoteJudgeLevel.Perfect)
            {
                if (m_DanceSkill.ContainsKey(eDanceSkill.ScoreUp))
                {
                    // The score times the int percentage is computed as a long before the float
                    // division, then cast back to uint.
                    score += (uint)System.Math.Ceiling(score * m_DanceSkill[eDanceSkill.ScoreUp] / 100.0f);
                }
            }
        }

        public void PointImprove(ref int point)
        {
            if (m_DanceSkill.ContainsKey(eDanceSkill.ActivityScoreUp))
            {
                // Flat bonus: a point value of 20 with ActivityScoreUp 5 becomes 25.
                point += m_DanceSkill[eDanceSkill.ActivityScoreUp];
            }
        }

        private void RefreshGroupInfo(BurstAuGroup group)
        {
            group.isHitBeat = true;
            for (int i = 0; i < group.arrowsList.Count; i++)
            {
                group.arrowsList[i].IsHit = true;
            }
        }

        public void Destroy()
        {
            // Clearing the dictionary lets Init run again without duplicate-key failures.
            m_DanceSkill.Clear();
        }

    }
}
