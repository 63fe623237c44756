/*
 * Runs the star-boss dance HUD: a head panel per dancer, the boss's name and score, a slider
 * comparing the dancers' combined score with the boss's, and boss-skill cooldown displays. OnShow
 * must run first: it resets the panels from the room's dancer list, registers the Messenger
 * handlers and starts a repeating rank check. OnHide undoes each of these. Score events update one
 * head, recompute the team total, and animate the counters and slider. CheckScoreRank orders the
 * visible heads by score, moves the rows that changed, then sets the static isBeatBoss and
 * broadcasts the role IDs in rank order.
 */
namespace Modules.UI {
    using System.Collections.Generic;
    using Dance;
    using ClientData;
    using Common;
    using Common.Messenger;
    using UnityEngine;
    using JallaRa.Network.Utility;
    using System.Linq;

    public class UI_StarBossDanceCtrl : MonoBehaviour
    {
        private Modules.UI.UI_DancerHeadInfo_StarBoss m_SelfInfo;

        [UnityEngine.SerializeField] private Modules.UI.UI_DancerHeadInfo_StarBoss[] roleHeads;

        /// <summary>
        /// curRank[i] holds the RolePos of the head last placed at rank i. It starts in index
        /// order.
        /// </summary>
        int[] curRank = { 0, 1, 2, 3 }; // 当前显示的舞者排名
        /// <summary>
        /// Role IDs in rank order, broadcast by ChangePlayerPos. OnShow fills it in room-list
        /// order, and CheckScoreRank rewrites only the first visible-count entries.
        /// </summary>
        uint[] rankByRoleid = new uint[4]; // 指定的游戏内舞者排名
        /// <summary>
        /// Row spacing: rank i is moved to y = -i * 48, so third place (i = 2) sits at -96.
        /// </summary>
        float cellHeight = 48f;
        /// <summary>
        /// A reusable buffer of the visible heads, cleared at the start of each CheckScoreRank.
        /// </summary>
        List<Modules.UI.UI_DancerHeadInfo_StarBoss> tempCells = new List<Modules.UI.UI_DancerHeadInfo_StarBoss>();

        [UnityEngine.SerializeField] private UITexture m_BossIcon;
        [UnityEngine.SerializeField] private UILabel lbl_BossName;

        /// <summary>
        /// 总分
        /// </summary>
        [UnityEngine.SerializeField] private UILabel lbl_BossScore;
        /// <summary>
        /// 进度条
        /// </summary>
        [UnityEngine.SerializeField] private TweenSliderValue m_TweenSliderScore;

        /// <summary>
        /// 总分
        /// </summary>
        [UnityEngine.SerializeField]
        private TweenLabelInteger bossScoreScroll;

        /// <summary>
        /// 总分
        /// </summary>
        [UnityEngine.SerializeField]
        private TweenLabelInteger dancerScoreScroll;

        [UnityEngine.SerializeField]
        private TweenSpritFill spriteFill_BossCD;

        [UnityEngine.SerializeField]
        private Transform m_transformList;

        private MainImageAssetItem m_IconElem;

        /// <summary>
        /// A static, so it is shared by all instances. OnShow clears it, and ChangePlayerPos sets
        /// it after each rank check.
        /// </summary>
        public static bool isBeatBoss = false;

        [HideInInspector]
        public bool IsShow = false;

        /// <summary>
        /// Set by a halfway quit so that the next CheckScoreRank re-places every visible row, even
        /// where curRank still matches.
        /// </summary>
        bool isQuitPlayer = false;
        int bossTotalScore = 0;
        int dancerTotalScore = 0;
        public void OnShow()
        {
            IsShow = true;
            isBeatBoss = false;
            // Each head is hidden, and its RolePos and rank label are reset to its index before
            // the dancer data is applied.
            for (int i = 0; i < roleHeads.Length; i++)
            {
                roleHeads[i].cachedGameObject.SetActive(false);
                roleHeads[i].RolePos = i;
                roleHeads[i].RefreshRank(i + 1);
            }

            List<RoomPlayerData> listDancer = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.GetListDancer();
            for (int i = 0; i < listDancer.Count; ++i)
            {
                // rolePos indexes roleHeads directly and i indexes rankByRoleid, so both must be
                // in range for these arrays.
                int pos = listDancer[i].rolePos;
                if (null != roleHeads[pos])
                {
                    roleHeads[pos].InitInfo(listDancer[i]);
                }
                rankByRoleid[i] = listDancer[i].roleId;
            }
            // Two lookups lead to the boss: the room's bossId finds the star-sign config, and its
            // f_BossID finds the boss config.
            global::Item_t_star_sign signConfig = Config_t_star_sign.Singleton.GetConfig(CSingleton<ClientRoom>.Singleton.CurrRoomInfo.bossId);
            global::Item_t_star_sign_boss bossConfig = Config_t_star_sign_boss.Singleton.GetConfig(signConfig.f_BossID);
            lbl_BossName.text = bossConfig.f_BossName;
            // The list offset depends on whether there is more than one dancer.
            m_transformList.localPosition = listDancer.Count > 1 ? new Vector3(-20, -70, 0) : new Vector3(50, -70, 0);
            lbl_BossScore.text = "0";
            bossScoreScroll.Value = 0;
            dancerScoreScroll.Value = 0;
            bossScoreScroll.enabled = false;
            dancerScoreScroll.enabled = false;
            // Starting at 0.5 matches ChangeVsSlider's fallback when both totals are zero.
            m_TweenSliderScore.value = 0.5f;
            m_TweenSliderScore.enabled = false;
            spriteFill_BossCD.cachedSprite.cachedGameObject.SetActive(false);
            // When the shared cooldown fill tween finishes, OnCDOver hides it.
            spriteFill_BossCD.SetOnFinished(OnCDOver);

            // Loads the local player's default role icon. The texture is assigned to m_BossIcon in
            // the load callback, once loading completes.
            m_IconElem = new MainImageAssetItem("RoleIcon/", CommonFunc.GetDefaultRoleIconName(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID, CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex), false, false);
            if (m_IconElem != null)
            {
                m_IconElem.Load(() =>
                {
                    this.m_BossIcon.mainTexture = m_IconElem.TexObject;
                });
            }
            this.gameObject.SetActive(true);

            Messenger<byte, int, int>.AddListener("SyncRoomPlayerRoundScore", RefreshScoreByPos);
            Messenger<uint, float>.AddListener("BossReleasedSkill", OnReleasedBossSkill);
            Messenger.AddListener("BossCloseSkill", OnCloseBossSkill);
            Messenger<int>.AddListener("RefreshBossScore", OnRefreshBossScore);
            Messenger<uint>.AddListener(ClientRoom.str_NotifyQuitHalfwayPlayer, OnQuitHalfwayPlayer);
            Messenger.AddListener(ClientRoom.str_NotifyCheckScoreRank, CheckScoreRank);
            // Ranks are re-sorted every 5 seconds as well as on explicit notify; OnHide cancels
            // this repeat.
            CancelInvoke("CheckScoreRank");
            // A delay of 0 runs the first check at once. The CancelInvoke just above stops a
            // second OnShow from starting a second repeat.
            InvokeRepeating("CheckScoreRank", 0, 5);
        }

        public void OnHide()
        {
            IsShow = false;
            CancelInvoke("CheckScoreRank");

            if (null != roleHeads)
            {
                for (int i = 0; i < roleHeads.Length; ++i)
                {
                    roleHeads[i].ClearTex();
                }
            }

            // Each removal must name the same event and method as its registration in OnShow, or
            // the handler stays attached after hiding.
            Messenger<byte, int, int>.RemoveListener("SyncRoomPlayerRoundScore", RefreshScoreByPos);
            Messenger<uint, float>.RemoveListener("BossReleasedSkill", OnReleasedBossSkill);
            Messenger.RemoveListener("BossCloseSkill", OnCloseBossSkill);
            Messenger<int>.RemoveListener("RefreshBossScore", OnRefreshBossScore);
            Messenger<uint>.RemoveListener(ClientRoom.str_NotifyQuitHalfwayPlayer, OnQuitHalfwayPlayer);
            Messenger.RemoveListener(ClientRoom.str_NotifyCheckScoreRank, CheckScoreRank);
            // The texture is detached before the asset item is destroyed, so the widget no longer
            // refers to it.
            m_BossIcon.mainTexture = null;
            if (m_IconElem != null) {
                m_IconElem.Destroy();
                m_IconElem = null;
            }
        }

        /// <summary>
        /// Hides the quitting head and zeroes its score, which also lowers the team total. It
        /// decrements RolePos on every head after it; for example, if index 1 quits, heads 2 and 3
        /// get RolePos 1 and 2. If no head matches, only the forced re-rank runs.
        /// </summary>
        private void OnQuitHalfwayPlayer(uint roleID) {
            bool isFind = false;
            isQuitPlayer = true;
            for (int i = 0; i < roleHeads.Length; i++) {
                if (isFind) {
                    roleHeads[i].RolePos--;
                }
                if (roleHeads[i].RoleID == roleID) {
                    roleHeads[i].cachedGameObject.SetActive(false);
                    // The array index i is passed as the position, not the head's RolePos.
                    RefreshScoreByPos((byte)i, 0, 0);
                    isFind = true;
                }
            }
            CheckScoreRank();
        }
        /// <summary>
        /// 
        ///  刷新当前分数
        ///  index 刷新跳到第几段落的进度条
        /// </summary>
        /// <param name="pos"> 玩家位置</param>
        /// <param name="score"> 玩家分数</param>
        /// <param name="index"> 第几段落</param>
        public void RefreshScoreByPos(byte pos, int score, int index)
        {
            // A positive score clears DanceLogic.isAllScoreZero; nothing here sets it back.
            if (score > 0)
            {
                Common.AppInterface.DanceModule.DanceLogic.isAllScoreZero = false;
            }

            // A position outside roleHeads is ignored.
            if (pos >= 0 && pos < this.roleHeads.Length)
            {
                this.roleHeads[pos].RefreshScoreValue(score);
                // The total is rebuilt by summing playerScore over every head, hidden ones
                // included.
                dancerTotalScore = 0;
                for (int i = 0, length = roleHeads.Length; i < length; i++)
                {
                    dancerTotalScore += roleHeads[i].playerScore;
                }
                // The counter starts from the value it is showing now, so an update during a tween
                // continues without a jump.
                dancerScoreScroll.from = dancerScoreScroll.Value;
                dancerScoreScroll.to = dancerTotalScore;
                dancerScoreScroll.ResetToBeginning();
                dancerScoreScroll.PlayForward();
                ChangeVsSlider();
                // An index of 0 leaves progress unchanged. Otherwise the ratio is index /
                // TotalDanceRound; for example, 3 of 12 rounds gives 0.25.
                if (index != 0)
                {
                    this.roleHeads[pos].RefreshProgressRatio((float)(index * 1f / Common.AppInterface.DanceModule.DanceLogic.TotalDanceRound));
                }
            }
        }

        private void onScoreChange(int score, int totalNoteScore)
        {
            // Passes 0 as the index, so only the local player's score changes, not their progress.
            RefreshScoreByPos((byte)CSingleton<ClientRoom>.Singleton.CurrRoomInfo.meInfo.rolePos, score, 0);
        }

        private void RefreshSelfProgressRatio(int index)
        {
            int selfpos = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.meInfo.rolePos;
            if (null != roleHeads[selfpos])
            {
                roleHeads[selfpos].RefreshProgressRatio((float)(index * 1f / Common.AppInterface.DanceModule.DanceLogic.TotalDanceRound));
            }
        }

        /// <summary>
        /// A Circle-type skill runs the single shared cooldown fill for dur seconds. Any other type
        /// plays a per-head cooldown animation on every head.
        /// </summary>
        private void OnReleasedBossSkill(uint skillID, float dur)
        {
            global::Item_t_star_sign_skill skillConfig = Config_t_star_sign_skill.Singleton.GetConfig(skillID);
            if (skillConfig.f_SkillType == (int)BossSkillType.BossSkillType_Circle)
            {
                spriteFill_BossCD.cachedSprite.cachedGameObject.SetActive(true);
                spriteFill_BossCD.ResetToBeginning();
                spriteFill_BossCD.duration = dur;
                spriteFill_BossCD.PlayForward();
            } else
            {
                for (int i = 0; i < roleHeads.Length; ++i)
                {
                    roleHeads[i].PlayCDAnim(skillID, dur);
                }
            }
        }

        void OnCDOver()
        {
            spriteFill_BossCD.cachedSprite.cachedGameObject.SetActive(false);
        }

        /// <summary>
        /// Hides both kinds of cooldown display, whichever one the skill used.
        /// </summary>
        private void OnCloseBossSkill()
        {
            spriteFill_BossCD.cachedSprite.cachedGameObject.SetActive(false);
            for (int i = 0; i < roleHeads.Length; ++i)
            {
                roleHeads[i].HideCDAnim();
            }
        }

        void ChangeVsSlider()
        {
            int total = bossTotalScore + dancerTotalScore;
            // This is the dancers' share of the combined score; for example, 300 against a boss
            // score of 100 gives 0.75. When both totals are 0, 0/0 gives NaN, which the check
            // below replaces with an even 0.5.
            float ration = Mathf.Clamp01((float)dancerTotalScore / total);
            if (float.IsInfinity(ration) || float.IsNaN(ration))
            {
                ration = 0.5f;
            }
            // The tween starts from the slider's current position, so it glides to the new ratio.
            m_TweenSliderScore.SetStartToCurrentValue();
            m_TweenSliderScore.to = ration;
            m_TweenSliderScore.ResetToBeginning();
            m_TweenSliderScore.PlayForward();
        }

        private void OnRefreshBossScore(int totalScore)
        {
            bossTotalScore = totalScore;
            bossScoreScroll.from = bossScoreScroll.Value;
            bossScoreScroll.to = bossTotalScore;
            bossScoreScroll.ResetToBeginning();
            bossScoreScroll.PlayForward();
            // The label shows the new total at once, while the counter tween rolls toward it.
            lbl_BossScore.text = bossTotalScore.ToString();
            ChangeVsSlider();
        }

        /// <summary>
        /// 检测舞者的排名
        /// </summary>
        public void CheckScoreRank()
        {
            tempCells.Clear();
            for (int i = 0, length = roleHeads.Length; i < length; i++)
            {
                // Only active heads are ranked, so a hidden quitter drops out.
                if (roleHeads[i].cachedGameObject.activeSelf)
                {
                    tempCells.Add(roleHeads[i]);
                }
            }
            // Higher scores come first, and equal scores are ordered by ascending rankPos.
            tempCells.Sort((a, b) => { return a.playerScore.Equals(b.playerScore) ? a.rankPos.CompareTo(b.rankPos) : b.playerScore.CompareTo(a.playerScore); });
            for (int i = 0, length = tempCells.Count; i < length; i++)
            {
                // A row is moved and relabelled only when a different head now holds rank i, or
                // after a quit.
                if (curRank[i] != tempCells[i].RolePos || isQuitPlayer)
                {
                    tempCells[i].PlayMoveAnim(new Vector3(0, -i * cellHeight, 0));
                    tempCells[i].RefreshRank(i + 1);
                    curRank[i] = tempCells[i].RolePos;
                }
                rankByRoleid[i] = tempCells[i].RoleID;
            }
            isQuitPlayer = false;
            ChangePlayerPos();
        }


        /// <summary>
        /// rankByRoleid 变更玩家位置
        /// 检测是否打败人偶
        /// </summary>
        void ChangePlayerPos() {
            // An all-zero score never counts as a win: 0 against 0 is false, while 200 against 200
            // is true.
            if (this.dancerTotalScore > 0 && dancerTotalScore >= bossTotalScore) {
                isBeatBoss = true;
            } else {
                isBeatBoss = false;
            }
            Messenger<uint[]>.Broadcast(ClientRoom.str_UpdatePlayerPos, rankByRoleid);
        }
    }

}
