/*
 * Shows a two-dancer score duel: each dancer's head, an animated score counter for the left and
 * right sides, and a slider that leans toward whoever leads. OnShow fills the heads from the
 * current room's dancer list, finds which side the local player is on, resets the counters and
 * slider, and subscribes to two score messages. Local-player scores arrive through onScoreChange
 * and the opponent's through RefreshScoreByPos. Both go to SetScoreScrollVal, which animates one
 * counter and then redraws the slider from selfScore and otherScore. OnHide unsubscribes, so calls
 * to OnShow and OnHide should stay paired.
 */
using UnityEngine;

namespace Modules.UI
{
    //一场舞会
    public class UI_DancePartyCtrl : MonoBehaviour
    {
        [SerializeField]
        UI_DancerHeadInfo[] roleHeads;                                  //左右角色头像
        
        [SerializeField]
        TweenLabelInteger lRoleScoreScroll;                             //左角色得分显示，以加速形式改变得分
        [SerializeField]
        TweenLabelInteger rRoleScoreScroll;                             //右角色得分显示，以加速形式改变得分
        [SerializeField]
        TweenSliderValue m_TweenSliderScore;                            //中间得分条渐变
        /// <summary>
        /// Set in OnShow to the label of the head whose IsSelf is true, and written directly by
        /// onScoreChange.
        /// </summary>
        UILabel selfScoreLbl;                                           //UILabel 对角色得分Label的引用
        /// <summary>
        /// True when the local player is the first entry of the dancer list; this decides which
        /// counter and which slider side belong to the local player.
        /// </summary>
        bool selfIsLeft;
        [HideInInspector]
        public bool IsShow;

        /// <summary>
        /// Latest scores for the two sides; ChangeVsSlider reads both, so each must be stored
        /// before a counter is animated.
        /// </summary>
        int selfScore = 0;
        int otherScore = 0;
        public void OnShow()
        {
            IsShow = true;
            // All heads are hidden first, so a position with no dancer in the list stays hidden.
            for (int i = 0; i < roleHeads.Length; i++)
            {
                roleHeads[i].cachedGameObject.SetActive(false);
            }

            var dancerList = ClientData.ClientRoom.Singleton.CurrRoomInfo.GetListDancer();

            if (dancerList != null)
            {
                for (int idx = 0, max = dancerList.Count; idx < max; ++idx)
                {
                    int rPos = dancerList[idx].rolePos;
                    // The dancer's rolePos, not its list index, picks the head.
                    if (null != roleHeads[rPos])
                    {
                        roleHeads[rPos].InitInfo(dancerList[idx]);
                        if (roleHeads[rPos].IsSelf)//如果头像是自己
                        {
                            selfIsLeft = idx == 0;
                            selfScoreLbl = roleHeads[rPos].lbl_Score;
                        }
                    }
                }
            }

            // Counters restart from 0 and stay disabled until a score starts a tween; the slider
            // starts at 0.5, an even split.
            lRoleScoreScroll.Value = 0;
            lRoleScoreScroll.enabled = false;

            rRoleScoreScroll.Value = 0;
            rRoleScoreScroll.enabled = false;

            m_TweenSliderScore.value = 0.5f;
            m_TweenSliderScore.enabled = false;

            // Each AddListener here has a matching RemoveListener in OnHide.
            Common.Messenger.Messenger<int, int>.AddListener("BubbleModeScoreChange", onScoreChange);
            Common.Messenger.Messenger<byte, int, int>.AddListener("SyncRoomPlayerRoundScore", RefreshScoreByPos);
            this.gameObject.SetActive(true);
        }

        public void OnHide()
        {
            IsShow = false;
            if (roleHeads != null)
            {
                for (int i = 0; i < roleHeads.Length; i++)
                {
                    roleHeads[i].ClearTex();
                }
            }
            Common.Messenger.Messenger<int, int>.RemoveListener("BubbleModeScoreChange", onScoreChange);
            Common.Messenger.Messenger<byte, int, int>.RemoveListener("SyncRoomPlayerRoundScore", RefreshScoreByPos);
        }

        /// <summary>
        /// The score goes to the local player's own head label, then the counter on the local
        /// player's side is animated.
        /// </summary>
        void onScoreChange(int score, int totalNoteScore)
        {
            selfScoreLbl.text = score.ToString();
            this.selfScore = score;
            if (selfIsLeft)
            {
                SetScoreScrollVal(lRoleScoreScroll, this.selfScore);
            }
            else
            {
                SetScoreScrollVal(rRoleScoreScroll, this.selfScore);
            }
        }

        /// <summary>
        /// 刷新选手的得分信息
        /// </summary>
        public void RefreshScoreByPos(byte pos, int score, int index)
        {
            // Any valid position counts as the opponent: its score is stored in otherScore and
            // shown on the side opposite the local player.
            if (pos >= 0 && pos < roleHeads.Length)
            {
                roleHeads[pos].RefreshScoreValue(score);

                otherScore = score;

                if (!selfIsLeft)
                {
                    SetScoreScrollVal(lRoleScoreScroll, score);
                }
                else
                {
                    SetScoreScrollVal(rRoleScoreScroll, score);
                }
            }
        }

        void SetScoreScrollVal(TweenLabelInteger scoreScroll, int toVal)
        {
            // The tween starts from the value currently shown, so a new score during a running
            // animation continues from the displayed number instead of jumping.
            scoreScroll.from = scoreScroll.Value;
            scoreScroll.to = toVal;
            scoreScroll.ResetToBeginning();
            scoreScroll.PlayForward();

            ChangeVsSlider();
        }

        void ChangeVsSlider()
        {
            // The total is a float, so the division below is not integer division.
            float allscore = selfScore + otherScore;

            // The slider value is the left side's share. For example, self 300 on the left and
            // other 100 gives 300/400 = 0.75. With no points yet it stays at 0.5.
            float score = allscore > 0 ? Mathf.Clamp01((this.selfIsLeft ? this.selfScore : this.otherScore) / allscore) : 0.5f;

            // The slider tween starts from where the slider is now and moves to the new share.
            m_TweenSliderScore.SetStartToCurrentValue();
            m_TweenSliderScore.to = score;
            m_TweenSliderScore.ResetToBeginning();
            m_TweenSliderScore.PlayForward();
        }
    }
}
