/*
 * Runs a scripted tutorial for the bubble-note dance mode, using the same step-polling scheme as
 * the audition guide. GuideEtor introduces four note kinds in order: single, double, long and
 * slide. For each note it first shows the note with input disabled and waits for a dialog click.
 * It then plays the note's animation, whose completion callback advances the step, and finally
 * enables input with a finger hint and waits for the note's OnHide callback. After a closing
 * dialog and an optional reward dialog, it clears the grey background and broadcasts the
 * end-of-guide message. Two messages, end-dance and end-of-dancing results, each show a completion
 * dialog.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Modules.UI
{
    public class UI_BubbleDanceGuideWnd : UI_AutoSortDepthWnd
    {
        [SerializeField] private UI_DanceGuideWidget m_guideWidget;
        [SerializeField] private GuideSingleNote m_noteSingle;
        [SerializeField] private GuideDoubleNote m_noteDouble;
        [SerializeField] private GuideLongNote m_noteLong;
        [SerializeField] private GuideSlideNote m_noteSlide;
        /// <summary>
        /// Raised by dialog clicks and by the animation and OnHide callbacks assigned inside
        /// GuideEtor.
        /// </summary>
        private int m_index = 0;
        private bool m_danceEnd = false;
        private Coroutine m_guideCoroutine;

        protected override UIFlag UIFlag
        {
            get { return UIFlag.ui_dance_bubble_guide; }
        }

        public override void InitWndOnStart()
        {
            base.InitWndOnStart();
            m_guideWidget.OnClickDialogEvent = OnClickDialog;
        }

        private void OnClickDialog()
        {
            m_index++;
            if (m_danceEnd)
            {
                Common.AppInterface.DanceModule.FinishDance();
            }
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            Common.Messenger.Messenger.AddListener("NoviceGuide_EndDance", OnDanceEnd);
            // Both listeners are added on show and removed in OnHideWnd, keeping them paired per
            // show.
            Common.Messenger.Messenger<List<JallaRa.DancingResult>>.AddListener(ClientData.ClientRoom.str_NotifyEndDancing, NotifyEndDancing);
            StartGuide();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            Common.Messenger.Messenger<List<JallaRa.DancingResult>>.RemoveListener(ClientData.ClientRoom.str_NotifyEndDancing, NotifyEndDancing);
            Common.Messenger.Messenger.RemoveListener("NoviceGuide_EndDance", OnDanceEnd);
            // Stopping by handle is needed because the coroutine lives on GameDefine.Mono, not on
            // this window.
            if (m_guideCoroutine != null)
                GameDefine.Mono.StopCoroutine(m_guideCoroutine);
        }

        void StartGuide()
        {
            // Only the counters are reset here; the notes' own state is whatever Show and PlayAnim
            // set up later.
            m_index = 0;
            m_danceEnd = false;
            m_guideCoroutine = GameDefine.Mono.StartCoroutine(GuideEtor());
        }

        IEnumerator GuideEtor()
        {
            yield return new WaitForSeconds(1.5f);
            m_guideWidget.ActiveGreyBackground = true;

            // Step values as traced: 0 welcome, 1–3 single (dialog, animation, tap), 4–6 double,
            // 7–9 long, 10–12 slide, 13 closing dialog, and 14 the optional reward dialog.
            int step = 0;
            m_guideWidget.ShowDialog(Localization.Get("欢迎来到泡泡教学，接下来我们便来学习这种简单好玩的游戏模式吧！"), GuiderData.ActionType.MaiMeng);
            while (m_index == step)
            {
                yield return 0;
            }
            step++;

            yield return new WaitForSeconds(1.0f);
            // Input stays off during the introduction so the note cannot be tapped early; the star
            // is hidden on the single and slide notes only.
            m_noteSingle.ButtonEnable = false;
            m_noteSingle.ShowStar = false;
            m_noteSingle.Show();
            m_guideWidget.ShowDialog(Localization.Get("这是单键泡泡"), GuiderData.ActionType.ComeOn);
            while (m_index == step)
            {
                yield return 0;
            }
            step++;

            // This step waits for the animation callback rather than a click, though a dialog
            // click during the animation also counts as an advance.
            m_noteSingle.PlayAnim(() =>
            {
                m_index++;
            });
            while (m_index == step)
            {
                yield return 0;
            }
            step++;

            m_guideWidget.ShowTextAndFinger(UI_DanceGuideWidget.FingerType.RightClick, m_noteSingle.gameObject, Localization.Get("当节拍器与泡泡的外圈重合时，是最佳点击时间。"), NoviceGuideConfig.ContentPos.Top, true);
            // OnHide is assigned before the button is enabled, so the hide that follows a tap is
            // always caught and it clears the hint.
            m_noteSingle.OnHide = () =>
            {
                m_guideWidget.HideTextAndFinger();
                m_index++;
            };
            m_noteSingle.ButtonEnable = true;
            while (m_index == step)
            {
                yield return 0;
            }
            step++;

            yield return new WaitForSeconds(1.0f);
            m_noteDouble.ButtonEnable = false;
            m_noteDouble.Show();
            m_guideWidget.ShowDialog(Localization.Get("这是双键泡泡"), GuiderData.ActionType.ComeOn);
            while (m_index == step)
            {
                yield return 0;
            }
            step++;

            m_noteDouble.PlayAnim(() =>
            {
                m_index++;
            });
            while (m_index == step)
            {
                yield return 0;
            }
            step++;

            // The double note gets two fingers: a left-click with text on Note1 and a right-click
            // without text on Note2.
            m_guideWidget.ShowTextAndFinger(UI_DanceGuideWidget.FingerType.LeftClick, m_noteDouble.Note1, Localization.Get("当节拍器与泡泡外圈重合时，同时点击两个泡泡。"), NoviceGuideConfig.ContentPos.Top, true);
            m_guideWidget.ShowFinger(UI_DanceGuideWidget.FingerType.RightClick, m_noteDouble.Note2, false);
            m_noteDouble.OnHide = () =>
            {
                m_guideWidget.HideTextAndFinger();
                m_index++;
            };
            m_noteDouble.ButtonEnable = true;
            while (m_index == step)
            {
                yield return 0;
            }
            step++;

            yield return new WaitForSeconds(1.0f);
            m_noteLong.ButtonEnable = false;
            m_noteLong.Show();
            m_guideWidget.ShowDialog(Localization.Get("这是长按泡泡"), GuiderData.ActionType.ComeOn);
            while (m_index == step)
            {
                yield return 0;
            }
            step++;

            m_noteLong.PlayAnim(() =>
            {
                m_index++;
            });
            while (m_index == step)
            {
                yield return 0;
            }
            step++;

            m_guideWidget.ShowTextAndFinger(UI_DanceGuideWidget.FingerType.RightPress, m_noteLong.gameObject, Localization.Get("当节拍器与泡泡外圈重合时按住泡泡。"), NoviceGuideConfig.ContentPos.Top, true);
            m_noteLong.OnHide = () =>
            {
                m_guideWidget.HideTextAndFinger();
                m_index++;
            };
            m_noteLong.ButtonEnable = true;
            while (m_index == step)
            {
                yield return 0;
            }
            step++;

            yield return new WaitForSeconds(1.0f);
            m_noteSlide.ButtonEnable = false;
            m_noteSlide.ShowStar = false;
            m_noteSlide.Show();
            m_guideWidget.ShowDialog(Localization.Get("这是滑键泡泡"), GuiderData.ActionType.ComeOn);
            while (m_index == step)
            {
                yield return 0;
            }
            step++;

            m_noteSlide.PlayAnim(() =>
            {
                m_index++;
            });
            while (m_index == step)
            {
                yield return 0;
            }
            step++;

            // This hint is placed to the left, unlike the others, which are placed on top.
            m_guideWidget.ShowTextAndFinger(UI_DanceGuideWidget.FingerType.RightHandRightSlide, m_noteSlide.gameObject, Localization.Get("当节拍器与泡泡的外圈重合时，沿着箭头方向滑动"), NoviceGuideConfig.ContentPos.Left, true);
            m_noteSlide.OnHide = () =>
            {
                m_guideWidget.HideTextAndFinger();
                m_index++;
            };
            m_noteSlide.ButtonEnable = true;
            while (m_index == step)
            {
                yield return 0;
            }
            step++;

            yield return new WaitForSeconds(1.0f);
            m_guideWidget.ShowDialog(Localization.Get("太棒了，你已经完全学会了，现在开始练习吧"), GuiderData.ActionType.Happy);
            while (m_index == step)
            {
                yield return 0;
            }
            step++;

            // The reward dialog adds step 14 only when the novice guide is running and returns a
            // non-empty reward list; otherwise the guide ends after step 13.
            if (NoviceGuide.IsRunning)
            {
                var rewards = NoviceGuide.Instance.GetBubbleGuideRewards();
                if (rewards != null && rewards.Count > 0)
                {
                    m_guideWidget.ShowDialog(Localization.Get("完成练习，可以获得时装奖励哦："), GuiderData.ActionType.Happy, rewards);
                    while (m_index == step)
                    {
                        yield return 0;
                    }
                    step++;
                }
            }
            m_guideWidget.ActiveGreyBackground = false;
            // 通知引导结束
            Common.Messenger.Messenger.Broadcast(ClientData.ClientRoom.str_EndGuideDance_New);
        }

        /// <summary>
        /// Shows the same completion dialog as OnDanceEnd but does not set m_danceEnd, so clicking
        /// it only raises m_index.
        /// </summary>
        void NotifyEndDancing(List<JallaRa.DancingResult> res)
        {
            m_guideWidget.ShowDialog(Localization.Get("真棒！顺利出师。"), GuiderData.ActionType.Surprise);
        }

        /// <summary>
        /// Also creates an empty object named dance_end_obj as a sibling of m_noteDouble.
        /// </summary>
        void OnDanceEnd()
        {
            m_danceEnd = true;
            m_guideWidget.ShowDialog(Localization.Get("真棒！顺利出师。"), GuiderData.ActionType.Surprise);
            GameObject dumyObj = new GameObject("dance_end_obj");
            dumyObj.transform.parent = m_noteDouble.transform.parent;

        }
    }
}
