/*
 * Turns the room's per-node boss rank data into a node list and a timeline of boss skills, then
 * plays the skill effects as song time moves on. InitData fills ListBossNode with one entry per
 * node and merges each run of consecutive nodes with the same skill ID into one BossSkillInfo.
 * Update(time) releases nextSkill once time reaches its releasedTime, broadcasts the release,
 * shows its effects, and closes them at closeTime. InitBossEffect has to run first:
 * OnLoadSkillEffFinish fills the template dictionary by child name, and GetEffect and
 * RecycleEffect share a queue of reusable instances for each name.
 */
using Common;
using System.Collections.Generic;
using UnityEngine;

namespace Dance
{
    //boss按配置生成的节点数据
    public class BossSkillInfo
    {
        public Item_t_star_sign_skill config;//技能配置
        /// <summary>
        /// beginIndex and endIndex are inclusive indices into ListBossNode.
        /// </summary>
        public int beginIndex;//技能开始节点Index
        public int endIndex;//技能最后节点index

        /// <summary>
        /// Update compares these times with the time value it is passed.
        /// </summary>
        public float releasedTime;//技能释放时的时间
        public float closeTime;//技能关闭的时间
    }

    public class BossNode
    {
        public byte nodeLevel;//节点类型
        public MusicTool.eNoteJudgeLevel judgeLevel;//判定等级
        public Item_t_star_sign_skill config;//技能配置
        public int totalScore;//这个节点的总分
        public int nodeScore;//节点分数
        public int specialScore;//特殊分数（d谱）
        public eBossSkillType skillType = eBossSkillType.None;//节点受到boss技能的类型
    }

    public class StarBossController
    {
        /// <summary>
        /// Entries are added in node order, so their beginIndex values increase.
        /// </summary>
        public List<BossSkillInfo> ListSkillInfo = new List<BossSkillInfo>();//boss按配置生成的节点数据
        public List<BossNode> ListBossNode = new List<BossNode>();//boss的节点数据

        public bool IsGetData = false;//是否请求数据

        private uint bossID;//bossID
        /// <summary>
        /// Indexed by dancer count. Built in the constructor from the boss config.
        /// </summary>
        private int[] bossScoreRatio;//boss对应的得分系数，目前根据舞者人数来判断获得哪个得分系数

        /// <summary>
        /// Starts at -1 so that node index 0 is the first one shown.
        /// </summary>
        private int currentShowIndex = -1;//当前显示的分数的索引

        private BossSkillInfo nextSkill;//将要释放的技能
        private BossSkillInfo curSkill;//当前的技能
        /// <summary>
        /// Index in ListSkillInfo of the next entry that GetNextSkill will take.
        /// </summary>
        private int skillIndex = 0;

        private NewPlayer.Player bossCharacter;//boss
        private List<Transform> playersList = new List<Transform>();//玩家的位置节点（包括观众位置）

        //技能表现
        private EffectAssetItem bossSkillAsset;//boss技能资源
        private GameObject skillPrefabRoot;//boss技能特效根节点
        /// <summary>
        /// Keys are the child names under skillPrefabRoot; GetEffect looks templates up by these
        /// names.
        /// </summary>
        private Dictionary<string, GameObject> effectPrefabDic;//技能特效根节点下的所有特效 <effectName,effct>
        //技能表现
        private List<GameObject> curSkillList = new List<GameObject>();//当前存在的技能表现
        private string skillNameFormat = "skill_{0}";//技能表现特效前缀
        private string skillHandNameFormat = "skill_hand_{0}";//技能表现手臂特效前缀

        //预制件管理
        private Dictionary<string, Queue<GameObject>> initEffectDic;//对象池 <effectName,effct>
        private System.Action loadEffectFinish;
        private Vector3 bossOriginPos;//boss原来的位置

        public StarBossController(uint bossID)
        {
            this.bossID = bossID;
            // Splits on '|' and drops empty entries, so "100|120||150" gives [100,120,150]. A
            // non-numeric entry makes int.Parse throw.
            string[] coffStrng = Config_t_star_sign_boss.Singleton.GetConfig(this.bossID).f_ScoreCoefficient.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
            bossScoreRatio = new int[coffStrng.Length];
            for (int i = 0, len = coffStrng.Length; i < len; i++)
            {
                bossScoreRatio[i] = int.Parse(coffStrng[i]);
            }
        }

        /// <summary>
        /// 获得该舞者人数下的分数系数
        /// </summary>
        /// <param name="dancerCount"></param>
        /// <returns></returns>
        public int GetBossScoreRatio(int dancerCount)
        {
            // With ratios [100,120,150], dancerCount 2 returns 150 and dancerCount 3 falls back to
            // index 0, which is 100. A negative count, or an empty ratio array, throws.
            if (dancerCount < bossScoreRatio.Length)
            {
                return bossScoreRatio[dancerCount];
            }
            return bossScoreRatio[0];
        }

        /// <summary>
        /// 更新技能内容
        /// </summary>
        /// <param name="time"></param>
        public void Update(float time)
        {
            if (nextSkill != null)
            {
                //将要释放技能
                if (time >= nextSkill.releasedTime)
                {
                    // The broadcast duration is closeTime minus releasedTime.
                    Common.Messenger.Messenger<uint, float>.Broadcast("BossReleasedSkill", nextSkill.config.f_SkillID, nextSkill.closeTime - nextSkill.releasedTime);
                    // curSkill has to be set before BossReleasedSkill runs, because that method
                    // reads curSkill's config. GetNextSkill only moves nextSkill forward.
                    curSkill = nextSkill;
                    GetNextSkill();
                    BossReleasedSkill();
                }
            }

            //关闭技能
            if (curSkill != null && time >= curSkill.closeTime)
            {
                BossCloseSkill();
                curSkill = null;
            }
        }

        /// <summary>
        /// 得到下一个的技能信息
        /// </summary>
        void GetNextSkill()
        {
            if (skillIndex < ListSkillInfo.Count)
            {
                nextSkill = ListSkillInfo[skillIndex];
                skillIndex++;
            }
            else
            {
                nextSkill = null;
            }
        }

        /// <summary>
        /// 根据房间数据生成节点数据，连续相同技能的节点合为一个技能对象
        /// 判断等级结果影响技能
        /// </summary>
        public void InitData()
        {
            // This shared room list is cleared at the end, so each batch of rank data is used
            // once.
            var bossData = ClientData.ClientRoom.Singleton.listBossRank;
            ListSkillInfo.Clear();

            bool isNewSkill = false;
            BossSkillInfo bossSkillInfo = null;
            ListBossNode.Clear();

            for (int i = 0, len = bossData.Count; i < len; i++)
            {
                //生成节点的数据
                BossNode bossNode = new BossNode();
                bossNode.nodeLevel = bossData[i].m_nNodeLevel;
                // Server ranks start at 1, so rank 1 maps to enum value 0.
                bossNode.judgeLevel = (MusicTool.eNoteJudgeLevel)(bossData[i].m_nRank - 1);
                // Skill ID 0 means no skill: config stays null and skillType stays None.
                if(bossData[i].m_nSkillID!=0)
                {
                    bossNode.config = Config_t_star_sign_skill.Singleton.GetConfig(bossData[i].m_nSkillID);
                    bossNode.skillType = (eBossSkillType)bossNode.config.f_SkillEffect;
                }
                ListBossNode.Add(bossNode);

                //生成boss技能--连续相同技能的节点合为一个技能
                if (isNewSkill)
                {
                    // Compares the stored config's f_SkillID with the raw node ID, so the two must
                    // match for runs to continue.
                    if (bossSkillInfo.config.f_SkillID != bossData[i].m_nSkillID)
                    {
                        isNewSkill = false;
                    }
                    else
                    {
                        bossSkillInfo.endIndex = i;
                    }
                }

                if (!isNewSkill && bossData[i].m_nSkillID != 0)
                {
                    isNewSkill = true;
                    bossSkillInfo = new BossSkillInfo();
                    bossSkillInfo.config = Config_t_star_sign_skill.Singleton.GetConfig(bossData[i].m_nSkillID);
                    bossSkillInfo.beginIndex = i;
                    bossSkillInfo.endIndex = i;

                    ListSkillInfo.Add(bossSkillInfo);
                    Debug.Log(string.Format("name: {0} + index: {1}", bossSkillInfo.config.f_SkillName, bossSkillInfo.beginIndex));
                }
            }
            //boss第一个技能特殊处理，因为一开始分数为0
            if (ListSkillInfo.Count > 0)
            {
                // Loads the first skill into nextSkill now and leaves skillIndex at 1 for
                // GetNextSkill.
                skillIndex = 0;
                nextSkill = ListSkillInfo[skillIndex++];
            }
            //及时清除上一段数据，避免进入第二段歌曲时bug。
            bossData.Clear(); 
        }

        /// <summary>
        /// 检查该节点是否受当前技能影响
        /// </summary>
        /// <param name="nodeIndex"></param>
        /// <returns></returns>
        public bool IsSufferSkillEffect(int nodeIndex, eBossSkillType skillType)
        {
            // Returns false for a negative index. An index past the end of ListBossNode throws.
            if (nodeIndex >= 0 && ListBossNode[nodeIndex].skillType == skillType)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获得该节点的技能
        /// </summary>
        /// <param name="nodeIndex"></param>
        /// <returns></returns>
        public Item_t_star_sign_skill GetNodeSkill(int nodeIndex)
        {
            if (nodeIndex >= 0)
            {
                return ListBossNode[nodeIndex].config;
            }
            return null;
        }

        /// <summary>
        /// 获得该节点的技能id
        /// </summary>
        /// <param name="nodeIndex"></param>
        /// <returns></returns>
        public uint GetNodeSkillID(int nodeIndex)
        {
            if (nodeIndex >= 0 && ListBossNode[nodeIndex].config != null)
            {
                return ListBossNode[nodeIndex].config.f_SkillID;
            }
            return 0;
        }

        /// <summary>
        /// 显示一定数量的分数
        /// </summary>
        /// <param name="nodeIndex"></param>
        public void ShowBossScore(int nodeIndex)
        {
            // Only moves forward. After index 5 has been shown, calls with 5 or lower do nothing,
            // so the score never goes back.
            if (nodeIndex >= 0 && nodeIndex > currentShowIndex)
            {
                currentShowIndex = nodeIndex;
                Common.Messenger.Messenger<int>.Broadcast("RefreshBossScore", ListBossNode[nodeIndex].totalScore);
            }
        }

        /// <summary>
        /// 清理boss数据
        /// </summary>
        public void Dispose()
        {
            //销毁复用资源
            effectPrefabDic.Clear();
            // Destroys only the instances sitting idle in the pool queues. It needs InitBossEffect
            // and OnLoadSkillEffFinish to have run, because both dictionaries and bossSkillAsset
            // are created there.
            var initEffectDicEnumerator = initEffectDic.GetEnumerator();
            while (initEffectDicEnumerator.MoveNext())
            {
                while (initEffectDicEnumerator.Current.Value.Count > 0)
                {
                    Object.Destroy(initEffectDicEnumerator.Current.Value.Dequeue());
                }
            }
            initEffectDic.Clear();
            if (skillPrefabRoot != null)
            {
                Object.Destroy(skillPrefabRoot);
            }
            bossSkillAsset.Destroy();
        }

        /// <summary>
        /// 初始化boss特效
        /// </summary>
        /// <param name="bossChar"></param>
        /// <param name="playersPos"></param>
        public void InitBossEffect(NewPlayer.Player bossChar, List<Transform> playersPos, System.Action callback)
        {
            bossCharacter = bossChar;
            bossOriginPos = bossChar.gameObject.transform.position;
            // Raises the boss 20 units until ShowBossEnterEffect puts it back at bossOriginPos.
            bossChar.gameObject.transform.position = bossOriginPos + new Vector3(0, 20, 0);
            loadEffectFinish = callback;
            playersList = playersPos;
            initEffectDic = new Dictionary<string, Queue<GameObject>>();
            bossSkillAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene, "BossSkill");
            // When the asset has loaded, OnLoadSkillEffFinish builds the templates and then calls
            // callback.
            bossSkillAsset.Load(OnLoadSkillEffFinish);
        }

        /// <summary>
        /// boss播放入场特效
        /// </summary>
        public void ShowBossEnterEffect()
        {
            AudioManager.PlayAudio("score_slide", eAudioChannel.Sound_UI);
            string name = "open";
            GameObject effect = GetEffect(name);
            effect.transform.parent = bossCharacter.FootTrans;
            effect.transform.localPosition = Vector3.zero;
            effect.transform.localRotation = Quaternion.identity;
            effect.transform.localScale = Vector3.one;
            effect.SetActive(true);
            effect.name = name;
            // Returns the instance to the pool right after turning it on. It keeps playing, but
            // the next request for "open" can take back this same object.
            RecycleEffect(effect);
            bossCharacter.gameObject.transform.position = bossOriginPos;
        }

        /// <summary>
        /// stra技能加载完成
        /// </summary>
        void OnLoadSkillEffFinish()
        {
            //实例化技能特效根节点
            skillPrefabRoot = Object.Instantiate(bossSkillAsset.Prefab) as GameObject;
            // Needs a scene object named "DanceRoot"; GameObject.Find returns null without it.
            skillPrefabRoot.transform.parent = GameObject.Find("DanceRoot").transform;
            skillPrefabRoot.transform.localPosition = Vector3.zero;
            skillPrefabRoot.transform.localRotation = Quaternion.identity;
            skillPrefabRoot.transform.localScale = Vector3.one;
            //获取根节点下所有技能，存入hash
            effectPrefabDic = new Dictionary<string, GameObject>();
            for (int i = 0,len= skillPrefabRoot.transform.childCount; i < len; i++)
            {
                GameObject obj = skillPrefabRoot.transform.GetChild(i).gameObject;
                // Dictionary.Add throws if two children share a name.
                effectPrefabDic.Add(obj.name, obj);
            }
            // Turns off the template root so the templates themselves never show. Only instances
            // made with Instantiate are used.
            skillPrefabRoot.SetActive(false);
            //加载完成回调
            if (loadEffectFinish != null)
            {
                loadEffectFinish();
            }
        }

        /// <summary>
        /// boss释放技能
        /// </summary>
        void BossReleasedSkill()
        {
            //关闭上一个技能
            BossCloseSkill();
            //播放释放技能特效(boss)
            AudioManager.PlayAudio("boss_skill", eAudioChannel.Sound_UI);
            string bossSkill = "open";
            GameObject bosseff = GetEffect(bossSkill);
            bosseff.transform.parent = bossCharacter.FootTrans;
            bosseff.transform.localPosition = Vector3.zero;
            bosseff.transform.localRotation = Quaternion.identity;
            bosseff.transform.localScale = Vector3.one;
            bosseff.SetActive(false);
            // Turning the object off and then on makes it enable again even if the pooled instance
            // was still active, so the effect starts over.
            bosseff.SetActive(true);
            bosseff.name = bossSkill;
            RecycleEffect(bosseff);
            //播放技能表现
            string skillName = string.Format(skillNameFormat, curSkill.config.f_SkillEffect);
            //技能3 特殊处理
            if (curSkill.config.f_SkillEffect == 3)
            {
                GameObject oe3 = GetEffect(skillName);
                // Effect 3 is put under the ui_dance window, not under a character.
                oe3.transform.parent = Modules.UI.UIManager.GetUIWnd(Modules.UI.UIFlag.ui_dance).transform;
                oe3.transform.localPosition = Vector3.zero;
                oe3.transform.localRotation = Quaternion.identity;
                oe3.transform.localScale = Vector3.one;
                oe3.SetActive(true);
                oe3.name = skillName;
                curSkillList.Add(oe3);
            }
            //对玩家（一个角色）
            else if (curSkill.config.f_SkillType == 0)
            {
                GameObject oe = GetEffect(skillName);
                GameObject he = GetEffect(string.Format(skillHandNameFormat, curSkill.config.f_SkillEffect));
                oe.transform.parent = bossCharacter.FootTrans;
                oe.transform.localPosition = Vector3.zero;
                oe.transform.localRotation = Quaternion.identity;
                oe.transform.localScale = Vector3.one;
                oe.SetActive(true);
                curSkillList.Add(oe);

                he.transform.parent = bossCharacter.GetBone("Bip001 L Hand");
                he.transform.localPosition = Vector3.zero;
                he.transform.localRotation = Quaternion.identity;
                he.transform.localScale = Vector3.one;
                he.SetActive(true);
                curSkillList.Add(he);
            }
            //对所有玩家
            else
            {
                for (int i = 0,len= playersList.Count; i < len; i++)
                {
                    // GetEffect makes a new instance whenever the pool queue is empty, so there
                    // are as many instances as players.
                    GameObject oe = GetEffect(skillName);
                    oe.transform.parent = playersList[i];
                    oe.transform.localPosition = Vector3.zero;
                    oe.transform.localRotation = Quaternion.identity;
                    oe.transform.localScale = Vector3.one;
                    oe.SetActive(true);
                    curSkillList.Add(oe);
                }
            }
        }

        /// <summary>
        /// boss关闭技能
        /// </summary>
        void BossCloseSkill()
        {
            for (int i = 0,len= curSkillList.Count; i < len; i++)
            {
                // RecycleEffect finds the queue by the object's name, which GetEffect set to the
                // key.
                RecycleEffect(curSkillList[i]);
                curSkillList[i].SetActive(false);
            }
            curSkillList.Clear();
        }

        /// <summary>
        /// 获取技能表现--其实可以抽象
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        GameObject GetEffect(string name)
        {
            // Returns null for an unknown name, and callers use the result without checking it.
            if (!effectPrefabDic.ContainsKey(name))
            {
                Debug.LogError("not find bossSkill effect Prefab :" + name);
                return null;
            }
            if (!initEffectDic.ContainsKey(name))
            {
                initEffectDic.Add(name, new Queue<GameObject>());
            }
            GameObject effect;
            if (initEffectDic[name].Count == 0)
            {
                effect = Object.Instantiate(effectPrefabDic[name]);
            }
            else
            {
                effect = initEffectDic[name].Dequeue();
            }
            // Unity gives clones a "(Clone)" suffix. Setting the name back to the key lets
            // RecycleEffect find the right queue.
            effect.name = name;
            return effect;
        }

        /// <summary>
        /// 回收技能表现--其实可以抽象
        /// </summary>
        void RecycleEffect(GameObject eff)
        {
            // The queue exists for any object that GetEffect returned, because GetEffect creates
            // it on first use.
            initEffectDic[eff.name].Enqueue(eff);
        }
    }
}
