/*
 * Tracks a player's marriage rings, keyed by ring level, and ring effects, keyed by effect ID,
 * together with which of each is in use and the star totals that unlock effects. InitRingDic must
 * run first. It builds both dictionaries from the owned ring list and adds a locked entry for
 * every other configured level. It also records each level's top star count and opens effects
 * whose requirement is within own plus partner stars. StarLevelUp, UseRing, UseEffect and
 * SetCoupleRingStar then change that state in place. Reset rebuilds it with no stars and only the
 * first configured ring open.
 */
using UnityEngine;
using System.Collections.Generic;
using Common.Messenger;

namespace ClientData
{
    public class RingManager
    {
        /// <summary>
        /// 戒指列表
        /// </summary>
        private Dictionary<uint, Ring> m_ringDic;
        /// <summary>
        /// 戒指特效列表
        /// </summary>
        private Dictionary<uint, RingEffect> m_effectDic;

        /// <summary>
        /// 当前佩戴等级
        /// </summary>
        private uint m_currentUsedLevel = 0;
        /// <summary>
        /// 当前正在使用特效
        /// </summary>
        private uint m_currentUsedEffectId = 0;
        /// <summary>
        /// 伴侣戒指星总数
        /// </summary>
        private uint m_coupleRingStar = 0;
        /// <summary>
        /// 自己戒指星总数
        /// </summary>
        private uint m_mineRingStar = 0;
        /// <summary>
        /// 保养石消耗
        /// </summary>
        private uint m_keepGemNum = 0;

        /// <summary>
        /// Null until InitRingDic runs. Callers get the live dictionary, so changes made through it
        /// change this manager's state.
        /// </summary>
        public Dictionary<uint, Ring> ringDic
        {
            get { return m_ringDic; }
        }

        public Dictionary<uint, RingEffect> effectDic
        {
            get { return m_effectDic; }
        }

        public uint currentUsedLevel
        {
            get { return m_currentUsedLevel; }
        }

        /// <summary>
        /// Uses 0 to mean no ring is worn, so a ring whose level is 0 would read as not worn.
        /// </summary>
        public bool isUsedRing
        {
            get
            {
                return m_currentUsedLevel != 0;
            }
        }

        public uint currentUsedEffectId
        {
            get { return m_currentUsedEffectId; }
        }

        /// <summary>
        /// Same rule for effects: an effect ID of 0 reads as none in use.
        /// </summary>
        public bool isUsedRingEffect
        {
            get
            {
                return m_currentUsedEffectId != 0;
            }
        }
        public uint coupleRingStar
        {
            get { return m_coupleRingStar; }
        }
        public uint mineRingStar
        {
            get { return m_mineRingStar; }
        }
        /// <summary>
        /// Own plus partner stars; every effect's activation requirement is compared with this sum.
        /// </summary>
        public uint ringStarSum
        {
            get { return coupleRingStar + mineRingStar; }
        }

        /// <summary>
        /// Taken from the config row of the last ring in the list passed to InitRingDic.
        /// </summary>
        public uint keepGemNum
        {
            get { return m_keepGemNum; }
        }



        /// <summary>
        /// 使用中的戒指数据
        /// </summary>
        private Ring m_usedRing = null;
        public Ring usedRing
        {
            get { return m_usedRing; }
            // Assignments are ignored. The used ring changes only through InitRingDic, UseRing,
            // Clean and Reset.
            set { }
        }


        /// <summary>
        /// 初始化戒指
        /// </summary>
        public void InitRingDic(ushort rindId, uint effectId, uint coupleStar, List<ushort> list)
        {
            // Own stars are recounted from the list, while the partner total is taken as given.
            // For example, owned rows with 3 and 5 stars give mineRingStar 8. The list must hold
            // at least one index ID, because the gem cost is read from its last entry.
            m_mineRingStar = 0;
            m_coupleRingStar = coupleStar;

            // Both dictionaries are replaced, so Ring and RingEffect objects from an earlier call
            // are no longer tracked.
            m_ringDic = new Dictionary<uint, Ring>();
            m_effectDic = new Dictionary<uint, RingEffect>();
            Ring tempRing;
            foreach (var item in list)
            {
                // The worn ring is matched by config index ID, and its level becomes
                // currentUsedLevel.
                if (item == rindId)
                {
                    // 已使用的戒指
                    tempRing = new Ring(item, true, true);
                    m_currentUsedLevel = tempRing.data.f_RingID;
                    m_usedRing = tempRing;
                }
                else
                {
                    tempRing = new Ring(item, true, false);
                }
                // Entries are added by level, so two owned rows of the same level would throw on
                // the duplicate key.
                m_ringDic.Add(tempRing.data.f_RingID, tempRing);
                m_mineRingStar += tempRing.data.f_RingStar;
            }

            m_keepGemNum = Config_t_marry_ring.Singleton.GetConfig(list[list.Count - 1]).f_GemOfMaintain;

            uint tempStar = 0;
            uint tempRingId;
            // Without ring config the method stops here, leaving effectDic empty and no maxStar
            // filled in.
            if (Config_t_marry_ring.Singleton.Array == null || Config_t_marry_ring.Singleton.Array.Length == 0)
            {
                Debug.LogError("no ring list");
                return;
            }
            else
            {
                tempRingId = Config_t_marry_ring.Singleton.Array[0].f_RingID;
            }

            // Works on config rows grouped by ascending level. Each time the level rises, the
            // highest star seen for the previous level is stored as its maxStar and the running
            // count restarts. For example, with level 1 at stars 0, 1, 2 and level 2 at stars 0,
            // 1, level 1 gets maxStar 2 when the first level 2 row is reached.
            for (int i = 0, max = Config_t_marry_ring.Singleton.Array.Length; i < max; ++i)
            {
                if (tempRingId < Config_t_marry_ring.Singleton.Array[i].f_RingID)
                {
                    //填充maxStar
                    if (m_ringDic.ContainsKey(tempRingId))
                    {
                        m_ringDic[tempRingId].maxStar = tempStar;
                        tempStar = 0;
                        tempRingId = Config_t_marry_ring.Singleton.Array[i].f_RingID;
                    }
                }
                // Levels the player does not own are added locked, using the first config row
                // found for that level.
                if (!m_ringDic.ContainsKey(Config_t_marry_ring.Singleton.Array[i].f_RingID))
                {
                    var ring = new Ring(Config_t_marry_ring.Singleton.Array[i].f_IndexID, false, false);
                    m_ringDic.Add(ring.data.f_RingID, ring);
                }
                if (tempStar < Config_t_marry_ring.Singleton.Array[i].f_RingStar)
                {
                    tempStar = Config_t_marry_ring.Singleton.Array[i].f_RingStar;
                }

                //最后一条数据
                if (i == (max - 1))
                {
                    // The last level has no following row to trigger the store, so its maxStar is
                    // written here; in the example above, level 2 gets 1.
                    m_ringDic[tempRingId].maxStar = tempStar;
                }
            }

            for (int i = 0, max = Config_t_marry_ring_effect.Singleton.Array.Length; i < max; i++)
            {
                var id = Config_t_marry_ring_effect.Singleton.Array[i].f_EffectID;
                // An effect is open when its requirement is at most own plus partner stars; with 5
                // own and 3 partner stars, requirements up to 8 open. Only the open effect whose
                // ID matches effectId is marked in use.
                if (Config_t_marry_ring_effect.Singleton.Array[i].f_RequirementsForActivation <= ringStarSum)
                {
                    //已开启
                    if (id == effectId)
                    {
                        //已使用的
                        var ringffect = new RingEffect(id, true, true);
                        m_effectDic.Add(id, ringffect);
                        m_currentUsedEffectId = id;
                    }
                    else
                    {
                        var ringffect = new RingEffect(id, true, false);
                        m_effectDic.Add(id, ringffect);
                    }
                }
                else
                {
                    //未开启
                    var ringffect = new RingEffect(id, false, false);
                    m_effectDic.Add(id, ringffect);
                }
            }
        }

        /// <summary>
        /// 获取已使用的戒指配置表ID
        /// </summary>
        /// <returns></returns>
        public ushort GetUsedRingIndex()
        {
            // Returns the worn ring's config index ID, or 0 when no ring is worn.
            if (m_usedRing != null)
            {
                return m_usedRing.data.f_IndexID;
            }

            return 0;
        }

        /// <summary>
        /// 获取已使用的戒指特效，没有则返回null
        /// </summary>
        /// <returns></returns>
        public RingEffect GetUsedRingEffect()
        {
            // Returns null before InitRingDic runs, or when the in-use effect ID has no entry.
            if (effectDic != null && effectDic.ContainsKey(currentUsedEffectId))
            {
                return effectDic[currentUsedEffectId];
            }

            return null;
        }

        /// <summary>
        /// 星级升级
        /// </summary>
        public void StarLevelUp(uint level)
        {
            // Adds one own star first, so the effect check below sees the new total. The ring at
            // this level moves to the config row whose index ID is one higher. This relies on a
            // level's star rows having consecutive index IDs.
            this.m_mineRingStar += 1;
            //当前等级戒指+1星
            if (ringDic != null && ringDic.ContainsKey(level))
            {
                ringDic[level].data = Config_t_marry_ring.Singleton.GetConfig((ushort)(ringDic[level].data.f_IndexID + 1));
                // Reaching the level's maxStar opens the next level's ring, if that level exists.
                if (ringDic[level].data.f_RingStar == ringDic[level].maxStar)
                {
                    //满星,开启下一等级
                    if (ringDic.ContainsKey(level + 1))
                    {
                        ringDic[level + 1].isOpen = true;
                    }
                }
            }
            //戒指特效检查
            foreach (var item in effectDic)
            {
                // Only locked effects are opened, each with a tip and a broadcast of its effect
                // ID. This method never closes an effect.
                if (item.Value.isOpen == false && ringStarSum >= item.Value.data.f_RequirementsForActivation)
                {
                    item.Value.isOpen = true;
                    //解锁新特效
                    UIMessageMgr.ShowMessageTips(Localization.Get("解锁了新的戒指特效:") + item.Value.data.f_EffectName);
                    Messenger<uint>.Broadcast(ClientCouple.str_OpenNewRingEffectRes, item.Value.data.f_EffectID);
                }
            }
        }

        /// <summary>
        /// 更换戒指
        /// </summary>
        /// <param name="level"></param>
        public void UseRing(uint level)
        {
            // Does nothing before InitRingDic runs.
            if (ringDic == null)
            {
                return;
            }

            //更换前清理上一条使用的戒指
            if (ringDic.ContainsKey(currentUsedLevel))
            {
                // The previous ring is unmarked before the new level is stored.
                ringDic[currentUsedLevel].isUse = false;
                m_usedRing = null;
            }
            // A level missing from ringDic still becomes currentUsedLevel, but no ring is marked
            // worn.
            m_currentUsedLevel = level;
            if (ringDic.ContainsKey(currentUsedLevel))
            {
                ringDic[currentUsedLevel].isUse = true;
                m_usedRing = ringDic[currentUsedLevel];
            }
        }

        /// <summary>
        /// 更换特效
        /// </summary>
        /// <param name="id"></param>
        public void UseEffect(uint id)
        {
            // Works like UseRing: the previous effect is unmarked, and the new ID is stored even
            // without an entry. Whether the effect is open is not checked.
            if (effectDic == null)
            {
                return;
            }
            //更换前清理上一条使用的特效
            if (effectDic.ContainsKey(currentUsedEffectId))
            {
                effectDic[currentUsedEffectId].isUse = false;
            }
            m_currentUsedEffectId = id;
            if (effectDic.ContainsKey(currentUsedEffectId))
            {
                effectDic[currentUsedEffectId].isUse = true;
            }
        }

        /// <summary>
        /// 伴侣戒指星级总数发生变化
        /// </summary>
        public void SetCoupleRingStar(uint star)
        {
            // Rebuilds every effect from config against the new star sum, so effects can close as
            // well as open when the partner total drops. New RingEffect objects replace the old
            // ones, and unlike StarLevelUp, no tip or broadcast is made. The in-use mark survives
            // only if that effect is still open.
            this.m_coupleRingStar = star;

            this.m_effectDic.Clear();
            for (int i = 0, max = Config_t_marry_ring_effect.Singleton.Array.Length; i < max; i++)
            {
                var id = Config_t_marry_ring_effect.Singleton.Array[i].f_EffectID;
                if (Config_t_marry_ring_effect.Singleton.Array[i].f_RequirementsForActivation <= ringStarSum)
                {
                    //已开启
                    if (id == this.m_currentUsedEffectId)
                    {
                        //已使用的
                        var ringffect = new RingEffect(id, true, true);
                        this.m_effectDic.Add(id, ringffect);
                    }
                    else
                    {
                        var ringffect = new RingEffect(id, true, false);
                        this.m_effectDic.Add(id, ringffect);
                    }
                }
                else
                {
                    //未开启
                    var ringffect = new RingEffect(id, false, false);
                    this.m_effectDic.Add(id, ringffect);
                }
            }
        }

        /// <summary>
        /// 清理当前状态
        /// </summary>
        public void Clean()
        {
            // Resets only what is in use; the dictionaries and star totals are kept.
            this.m_currentUsedEffectId = 0;
            this.m_currentUsedLevel = 0;
            this.m_usedRing = null;
        }

        /// <summary>
        /// 离婚
        /// </summary>
        public void Reset()
        {
            // Needs InitRingDic to have run, since it clears the existing dictionaries in place.
            // Rings are rebuilt from config with only the first row's ring open, and maxStar is
            // recomputed the same way as in InitRingDic.
            this.m_mineRingStar = 0;
            this.m_coupleRingStar = 0;
            this.m_ringDic.Clear();
            uint tempStar = 0;
            uint tempRingId = 0;

            this.Clean();

            for (int i = 0, max = Config_t_marry_ring.Singleton.Array.Length; i < max; ++i)
            {
                if (tempRingId < Config_t_marry_ring.Singleton.Array[i].f_RingID)
                {
                    //填充maxStar
                    if (m_ringDic.ContainsKey(tempRingId))
                    {
                        m_ringDic[tempRingId].maxStar = tempStar;
                        tempStar = 0;
                        tempRingId = Config_t_marry_ring.Singleton.Array[i].f_RingID;
                    }
                }
                // The first config row seeds the running level and is the one ring left open.
                if (i == 0)
                {
                    tempRingId = Config_t_marry_ring.Singleton.Array[0].f_RingID;
                    var ring = new Ring(Config_t_marry_ring.Singleton.Array[i].f_IndexID, true, false);
                    m_ringDic.Add(ring.data.f_RingID, ring);
                }
                else if (!m_ringDic.ContainsKey(Config_t_marry_ring.Singleton.Array[i].f_RingID))
                {
                    var ring = new Ring(Config_t_marry_ring.Singleton.Array[i].f_IndexID, false, false);
                    m_ringDic.Add(ring.data.f_RingID, ring);
                }
                if (tempStar < Config_t_marry_ring.Singleton.Array[i].f_RingStar)
                {
                    tempStar = Config_t_marry_ring.Singleton.Array[i].f_RingStar;
                }

                //最后一条数据
                if (i == (max - 1))
                {
                    m_ringDic[tempRingId].maxStar = tempStar;
                }
            }

            this.m_effectDic.Clear();
            for (int i = 0, max = Config_t_marry_ring_effect.Singleton.Array.Length; i < max; i++)
            {
                var id = Config_t_marry_ring_effect.Singleton.Array[i].f_EffectID;
                // Clean has zeroed the in-use effect id, so no effect is marked as used in this
                // rebuild. Partner stars are zeroed above, so they no longer count toward unlocks.
                if (Config_t_marry_ring_effect.Singleton.Array[i].f_RequirementsForActivation <= ringStarSum)
                {
                    //已开启
                    if (id == this.m_currentUsedEffectId)
                    {
                        //已使用的
                        var ringffect = new RingEffect(id, true, true);
                        this.m_effectDic.Add(id, ringffect);
                    }
                    else
                    {
                        var ringffect = new RingEffect(id, true, false);
                        this.m_effectDic.Add(id, ringffect);
                    }
                }
                else
                {
                    //未开启
                    var ringffect = new RingEffect(id, false, false);
                    this.m_effectDic.Add(id, ringffect);
                }
            }
        }
    }
}
