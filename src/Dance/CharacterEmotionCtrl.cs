/*
 * Drives a character's facial blend weights through ICharacterEmotion.SetEmotionState, from
 * frame-based emotion transitions and from an automatic random eye blink. Update evaluates the
 * emotion list against AnimState's time and then runs the blink timer, while
 * UpdateFaceEmotionByTime evaluates the same list for a time the caller supplies. Loading a
 * non-empty list through SetEmotionData or SetAnimatorEmotionData switches random blinking off. An
 * empty or null list switches it back on, and both methods then call CleaAllEmotionState.
 * CharacterEmotion keeps its transitions sorted by start frame, and the evaluation loops rely on
 * that order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dance
{
    public class CharacterEmotionCtrl
    {
        private ICharacterEmotion iCharacter;
        /// <summary>
        /// When true, Update does nothing and SetEyeBlinkState ignores every request.
        /// </summary>
        private bool IsStaticFace = false;

        /// <summary>
        /// 眨眼状态
        /// </summary>
        /// 
        /// 睁眼状态: 0
        /// 半闭眼状态: 25
        /// 半闭眼状态: 50
        /// 半闭眼状态: 75
        /// 闭眼状态: 100
        /// 
        private enum eEyeState
        {
            Open = 1,
            HalfClose1,
            HalfClose2,
            HalfClose3,
            Close,
        }

        /// <summary>
        /// 眨眼状态持续时间
        /// </summary>
        float eyeBlinkTime = 0.0f;
        /// <summary>
        /// Once eyeBlinkTime is reset to this, a blink lasts 0.2 seconds: fully closed until 0.15 s
        /// remain, then weights 75, 50 and 25 in 0.05 s steps, and open at zero.
        /// </summary>
        const float Eye_Blink_Time = 0.2f;
        bool isEyeBlink = false;
        bool isEyeTimeStart = false;

        eEyeState eyeState = eEyeState.Open;
        /// <summary>
        /// 睁眼状态保持概率
        /// </summary>
        float eyeOpenHold = 0.3f;
        const float Weight_Eye_Open = 0.0f;
        const float Weight_Eye_HalfClose_1 = 25.0f;
        const float Weight_Eye_HalfClose_2 = 50.0f;
        const float Weight_Eye_HalfClose_3 = 75.0f;
        const float Weight_Eye_Close = 100.0f;

        bool EnableEyeBlink = true;

        /// <summary>
        /// 尝试眨眼间隙(误差值)
        /// </summary>
        float lastBlinkTime = 0.0f;
        /// <summary>
        /// The real gap between blink attempts is this plus the previous random roll, so it ranges
        /// from 1.5 to 2.5 seconds.
        /// </summary>
        const float Try_Blink_Eye_Interval = 1.5f;
        float blinkRandom = 0.0f;

        /// <summary>
        /// Frames per second used to turn animation time into transition frames; at 30, a time of 2
        /// seconds is frame 60.
        /// </summary>
        public float AnimSpeed = 30;

        public AnimationState AnimState;
        public List<CharacterEmotion> EmotionList;

        private float frame = 0;


        //graph直接播放动画状态
        bool isPlayAnimator = false;

        /// <summary>
        /// The update methods skip their work when the interface is null, but the Set methods call
        /// it without a check.
        /// </summary>
        public CharacterEmotionCtrl(ICharacterEmotion iChar)
        {
            iCharacter = iChar;
        }

        public void SetFaceState(bool isStatic)
        {
            IsStaticFace = isStatic;
        }

        /// <summary>
        /// Restores a full 0.2 s timer and returns to the waiting phase; it writes no eyelid weight
        /// itself.
        /// </summary>
        private void resetEyeBlink()
        {
            eyeBlinkTime = Eye_Blink_Time;
            isEyeBlink = false;
            isEyeTimeStart = false;
        }

        /// <summary>
        /// While waiting, an attempt happens when Time.time passes lastBlinkTime plus 1.5 s plus
        /// the last roll. A fresh roll in [0, 1] above eyeOpenHold (0.3) starts a blink, so about
        /// 70% of attempts blink. For example, a roll of 0.8 starts a blink and the next attempt
        /// comes 2.3 s later, while a roll of 0.2 does not blink and the next attempt comes 1.7 s
        /// later.
        /// </summary>
        private void UpdateEyeBlink()
        {
            if (EnableEyeBlink)
            {
                if (isEyeBlink && null != iCharacter)
                {
                    if (!isEyeTimeStart)
                    {
                        eyeState = eEyeState.Close;
                        isEyeTimeStart = true;
                    }

                    eyeBlinkTime -= Time.deltaTime;

                    // The reset runs before the band checks below, so eyeBlinkTime is back at 0.2
                    // and no half-close band matches. The open weight is then written in this same
                    // update.
                    if (eyeBlinkTime <= 0.0f)
                    {
                        eyeState = eEyeState.Open;
                        resetEyeBlink();
                    }

                    if (eyeBlinkTime <= 0.05f)
                    {
                        eyeState = eEyeState.HalfClose1;
                    }
                    else if (eyeBlinkTime <= 0.1f)
                    {
                        eyeState = eEyeState.HalfClose2;
                    }
                    else if (eyeBlinkTime <= 0.15f)
                    {
                        eyeState = eEyeState.HalfClose3;
                    }

                    if (eyeState == eEyeState.Close)
                    {
                        iCharacter.SetEmotionState((int)EmotionType.Eyelids, Weight_Eye_Close);
                    }
                    else if (eyeState == eEyeState.HalfClose1)
                    {
                        iCharacter.SetEmotionState((int)EmotionType.Eyelids, Weight_Eye_HalfClose_1);
                    }
                    else if (eyeState == eEyeState.HalfClose2)
                    {
                        iCharacter.SetEmotionState((int)EmotionType.Eyelids, Weight_Eye_HalfClose_2);
                    }
                    else if (eyeState == eEyeState.HalfClose3)
                    {
                        iCharacter.SetEmotionState((int)EmotionType.Eyelids, Weight_Eye_HalfClose_3);
                    }
                    else
                    {
                        //重置动画为Open状态
                        iCharacter.SetEmotionState((int)EmotionType.Eyelids, Weight_Eye_Open);
                    }
                }
                else
                {
                    if (Time.time - lastBlinkTime >= (Try_Blink_Eye_Interval + blinkRandom))
                    {
                        lastBlinkTime = Time.time;

                        blinkRandom = UnityEngine.Random.Range(0.0f, 1.0f);
                        if (blinkRandom > eyeOpenHold)
                        {
                            isEyeBlink = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Acts only when the value changes and the face is not static. It then forces the eyelids
        /// open and resets the timer, so switching blinking off mid-blink never leaves the eyes
        /// half shut.
        /// </summary>
        public void SetEyeBlinkState(bool state)
        {
            if (EnableEyeBlink != state)
            {
                if (!IsStaticFace)
                {
                    EnableEyeBlink = state;

                    eyeState = eEyeState.Open;
                    iCharacter.SetEmotionState((int)EmotionType.Eyelids, Weight_Eye_Open);
                    resetEyeBlink();
                }
            }
        }

        public void SetEmotionData(AnimationState state, List<CharacterEmotion> emotionList)
        {
            // A non-empty list takes over the face, including the eyelids through isEyeBlink
            // emotions, so random blinking is switched off.
            if (null != emotionList && emotionList.Count > 0)
            {
                SetEyeBlinkState(false);

                AnimState = state;
                EmotionList = emotionList;
            }
            else
            {
                SetEyeBlinkState(true);

                AnimState = null;
                EmotionList = null;
            }

            iCharacter.CleaAllEmotionState();
        }

        /// <summary>
        /// Stay emotions write StayValue on every update and skip their transitions. Other
        /// transitions are visited in ascending StartFrame order: ones not yet started are skipped,
        /// finished ones write EndValue, a running one is interpolated, and the last write for an
        /// index wins. Example: a transition over frames 30 to 60 with values 0 to 100 gives t =
        /// 0.5 and weight 50 at frame 45, and weight 100 after frame 60.
        /// </summary>
        private void UpdateFaceEmotion()
        {
            if (null != AnimState && null != iCharacter)
            {
                frame = AnimState.time * AnimSpeed;
                for (int i = 0; i < EmotionList.Count; ++i)
                {
                    if (EmotionList[i].isStayEmotion)
                    {
                        iCharacter.SetEmotionState(EmotionList[i].EmotionIndex, EmotionList[i].StayValue);

                        continue;
                    }

                    for (int j = 0; j < EmotionList[i].Transitions.Count; ++j)
                    {
                        if (EmotionList[i].Transitions[j].StartFrame > frame)
                        {
                            continue;
                        }

                        if (EmotionList[i].Transitions[j].EndFrame < frame)
                        {
                            iCharacter.SetEmotionState(EmotionList[i].EmotionIndex, EmotionList[i].Transitions[j].EndValue);
                        }
                        else
                        {
                            // InverseLerp clamps t to [0, 1]; a frame equal to EndFrame lands here
                            // with t = 1.
                            float t = Mathf.InverseLerp(EmotionList[i].Transitions[j].StartFrame, EmotionList[i].Transitions[j].EndFrame, frame);
                            float value = Mathf.Lerp(EmotionList[i].Transitions[j].StartValue, EmotionList[i].Transitions[j].EndValue, t);

                            iCharacter.SetEmotionState(EmotionList[i].EmotionIndex, value);

                            if (EmotionList[i].isEyeBlink)
                            {
                                // Blink-flagged emotions also move the eyelids from closed (100)
                                // to open (0) across a running transition; at t = 0.25 the eyelid
                                // weight is 75.
                                float eyeWeight = Mathf.Lerp(Weight_Eye_Close, Weight_Eye_Open, t);
                                iCharacter.SetEmotionState((int)EmotionType.Eyelids, eyeWeight);
                            }
                        }
                    }
                }
            }
        }


        //===============================================
        //==================Graph========================
        //===============================================

        public void SetAnimatorEmotionData(List<CharacterEmotion> emotionList)
        {
            if (null != emotionList && emotionList.Count > 0)
            {
                isPlayAnimator = true;
                SetEyeBlinkState(false);

                EmotionList = emotionList;
            }
            else
            {
                isPlayAnimator = false;
                SetEyeBlinkState(true);

                EmotionList = null;
            }

            iCharacter.CleaAllEmotionState();
        }


        /// <summary>
        /// Needs graph mode armed by SetAnimatorEmotionData and a time in seconds above zero. At
        /// exactly 0 nothing is written and the earlier weights stay.
        /// </summary>
        public void UpdateFaceEmotionByTime(float nowTime)
        {
            if (null != EmotionList && null != iCharacter && isPlayAnimator && nowTime > 0.0f)
            {
                frame = nowTime * AnimSpeed;
                for (int i = 0; i < EmotionList.Count; ++i)
                {
                    if (EmotionList[i].isStayEmotion)
                    {
                        iCharacter.SetEmotionState(EmotionList[i].EmotionIndex, EmotionList[i].StayValue);

                        continue;
                    }

                    for (int j = 0; j < EmotionList[i].Transitions.Count; ++j)
                    {
                        if (EmotionList[i].Transitions[j].StartFrame > frame)
                        {
                            continue;
                        }

                        if (EmotionList[i].Transitions[j].EndFrame < frame)
                        {
                            iCharacter.SetEmotionState(EmotionList[i].EmotionIndex, EmotionList[i].Transitions[j].EndValue);
                        }
                        else
                        {
                            float t = Mathf.InverseLerp(EmotionList[i].Transitions[j].StartFrame, EmotionList[i].Transitions[j].EndFrame, frame);
                            float value = Mathf.Lerp(EmotionList[i].Transitions[j].StartValue, EmotionList[i].Transitions[j].EndValue, t);

                            iCharacter.SetEmotionState(EmotionList[i].EmotionIndex, value);

                            if (EmotionList[i].isEyeBlink)
                            {
                                float eyeWeight = Mathf.Lerp(Weight_Eye_Close, Weight_Eye_Open, t);
                                iCharacter.SetEmotionState((int)EmotionType.Eyelids, eyeWeight);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs only when the global GameDefine.IsStaticFaceOpen switch is on and this face is not
        /// static. Blinking runs after the emotion curves, so any eyelid weight it writes is the
        /// last one written in Update.
        /// </summary>
        public void Update()
        {
            if (GameDefine.IsStaticFaceOpen)
            {
                if (!IsStaticFace)
                {
                    UpdateFaceEmotion();

                    UpdateEyeBlink();
                }
            }
        }
    }

    public class CharacterEmotion
    {
        /// <summary>
        /// 脸部情绪模块的Index
        /// </summary>
        public int EmotionIndex;

        /// <summary>
        /// 眨眼情绪状态
        /// 1为开启眨眼功能
        /// </summary>
        public bool isEyeBlink;

        //默认情绪状态
        public bool isStayEmotion;
        public float StayValue;

        /// <summary>
        /// 情绪切换数据结构
        /// </summary>
        public List<CharacterEmotionTransition> Transitions = new List<CharacterEmotionTransition>();

        public CharacterEmotion(int _index, bool _eyeBlink, bool _stayEmotion, float _stayValue = 0.0f)
        {
            EmotionIndex = _index;
            isEyeBlink = _eyeBlink;
            isStayEmotion = _stayEmotion;
            StayValue = _stayValue;
        }

        /// <summary>
        /// Sorting after every add keeps Transitions ordered by StartFrame. Entries added straight
        /// to the public list stay unsorted until SortEmotionTransit runs.
        /// </summary>
        public void AddEmotionTransit(CharacterEmotionTransition _transit)
        {
            Transitions.Add(_transit);

            SortEmotionTransit();
        }

        public void SortEmotionTransit()
        {
            // List.Sort is not stable, so transitions with an equal StartFrame may end up in
            // either order.
            Transitions.Sort(TransitComparer);
        }

        private class CharEmotionTransitComparer : IComparer<CharacterEmotionTransition>
        {
            public int Compare(CharacterEmotionTransition a, CharacterEmotionTransition b)
            {
                return a.StartFrame.CompareTo(b.StartFrame);
            }
        }

        private static CharEmotionTransitComparer TransitComparer = new CharEmotionTransitComparer();
    }

    /// <summary>
    /// 情绪变换数据
    /// </summary>
    public class CharacterEmotionTransition
    {
        /// <summary>
        /// Frames are seconds multiplied by CharacterEmotionCtrl.AnimSpeed; values are the weights
        /// passed to SetEmotionState.
        /// </summary>
        public float StartFrame;
        public float EndFrame;

        public float StartValue;
        public float EndValue;



        public CharacterEmotionTransition(float _startFrame, float _endFrame, float _startValue, float _endValue)
        {
            StartFrame = _startFrame;
            EndFrame = _endFrame;
            StartValue = _startValue;
            EndValue = _endValue;
        }
    }
}
