/*
 * Plays one dance clip in time with the background music. Enter crossfades the character, and a
 * matching item animation if one exists, then derives a playback speed for each segment from the
 * key beats. It then seeks both animations to the point that matches the current music time. Each
 * key beat maps a beat number to a frame, so segment i must cover its frame span in the seconds
 * its beats take at MusicBPM. Update advances the segment index as the clip time passes each
 * key-beat frame, and near the clip's end it hands control back to DanceAnimController.
 */
using UnityEngine;
using Common;
using Dance.DanceAnim;

namespace Dance.Behavior
{
    public class DanceAnimState : CharacterState
    {
        public float DanceTime;
        public Dance.DanceAnim.DanceAnimData AnimationConfig;
        public float MusicBPM;
        public AudioSource MusicSource;
        public DanceAnimController AnimCtrl;

        #region private data

        /// <summary>
        /// Parallel arrays with one entry per segment: keyBeatTime is the clip time in seconds at
        /// which the segment ends, and keyBeatSpeed is the speed multiplier used inside it.
        /// </summary>
        float[] keyBeatTime = new float[0];
        float[] keyBeatSpeed = new float[0];
        float defaultSpeed = 1;

        const float Standard_Speed = 30;//动画默认fps

        float idle_fadeLength = 0.15f;
        AnimationState animState;
        AnimationState itemAnimState;
        Animation itemAnim;
        float fadeTime;
        int keyBeatIndex;
        int keyBeatCount;
        #endregion
        public DanceAnimState() :
            base(eCharState.DanceAnim)
        {

        }

        public override void Enter()
        {
            base.Enter();
            animState = PlayerCtrl.CharacterAim[AnimationConfig.AnimName];
            animState.time = 0;
            // fadeTime ends the state idle_fadeLength (0.15 s) before the clip's end, so the next
            // crossfade starts while this clip is still playing.
            fadeTime = animState.length - idle_fadeLength;
            PlayerCtrl.CharacterCrossAnim(AnimationConfig.AnimName, idle_fadeLength);

            // The item animation is used only when it holds a clip with the same name. It then
            // mirrors the character's time and speed.
            itemAnim = AnimCtrl.GetItemAnimation(this.AnimationConfig.AnimName,false);
            if (itemAnim != null && itemAnim.GetClip(this.AnimationConfig.AnimName)!=null)
            {
                itemAnim.gameObject.SetActive(true);
                itemAnimState = itemAnim[AnimationConfig.AnimName];
                itemAnimState.time = 0;
                itemAnim.CrossFade(AnimationConfig.AnimName, idle_fadeLength);
            }

            calcAnimSpeed();
            setAnimationState();
        }

        public override void Exit()
        {
            base.Exit();
            if (itemAnim != null)
            {
                itemAnim.Stop(AnimationConfig.AnimName);
                itemAnim.gameObject.SetActive(false);
                itemAnim = null;
            }
            animState = null;
            itemAnimState = null;
            // Exit also nulls AnimCtrl, so AnimCtrl has to be assigned again before this instance
            // is entered and updated again.
            AnimCtrl = null;
        }

        //计算动画播放速度
        //由于每个关键位的速度都要调整为一样的，
        //先计算出关键位时间
        //关键位时间=节拍分配时间-音乐总时间 ／ 关键位个数 
        //计算标准与该时间下的比例
        private void calcAnimSpeed()
        {
            keyBeatIndex = 0;
            keyBeatCount = AnimationConfig.KeyBeatFrames.Count;
            float timeDistance = AudioManager.GetAudioTime(eAudioChannel.BGM) - DanceTime;
            // Only a negative lag is kept. When the music time is still before DanceTime, the lag
            // is spread evenly over the segments and lengthens each one; otherwise it is 0.
            timeDistance = timeDistance >= 0 ? 0 : timeDistance;
            if (keyBeatCount > 0)
            {
                keyBeatTime = new float[keyBeatCount];
                keyBeatSpeed = new float[keyBeatCount];

                for (int i = 0; i < keyBeatCount; i++)
                {
                    if (i == 0)
                    {
                        // Worked example: at 120 BPM, a first key beat at beat 4 and frame 60 with
                        // no lag gives 2 s and 30 fps, so speed 1. With a lag of -0.5 s over 2 key
                        // beats, the time becomes 2.25 s and the speed about 0.89.
                        float time = AnimationConfig.KeyBeatFrames[i].Beat / MusicBPM * 60 - timeDistance / keyBeatCount;
                        float speed = AnimationConfig.KeyBeatFrames[i].Frame / time; 
                        keyBeatSpeed[i] = speed / Standard_Speed;
                        // keyBeatTime holds cumulative frame positions converted to seconds at 30
                        // fps. The speed, by contrast, uses only the frame and beat differences
                        // from the previous key beat.
                        keyBeatTime[i] = AnimationConfig.KeyBeatFrames[i].Frame / Standard_Speed;
                    }
                    else
                    {
                        float time = (AnimationConfig.KeyBeatFrames[i].Beat - AnimationConfig.KeyBeatFrames[i - 1].Beat) / MusicBPM * 60 - timeDistance / keyBeatCount;
                        float speed = (AnimationConfig.KeyBeatFrames[i].Frame - AnimationConfig.KeyBeatFrames[i - 1].Frame) / time;
                        keyBeatSpeed[i] = speed / Standard_Speed;
                        keyBeatTime[i] = AnimationConfig.KeyBeatFrames[i].Frame / Standard_Speed;
                    }
                }

                // defaultSpeed is the average over the whole clip: FrameCount frames played across
                // BeatCount beats.
                float Alltime = AnimationConfig.BeatCount / MusicBPM * 60 - timeDistance;
                float Allspeed = AnimationConfig.FrameCount / Alltime;
                defaultSpeed = Allspeed / Standard_Speed;
            }
            else
            {
                // Without key beats there is a single segment that ends at the clip length.
                // Because fadeTime comes earlier than that, Update never advances past it, and the
                // clip keeps keyBeatSpeed[0] throughout.
                keyBeatIndex = 0;
                keyBeatCount = 1;
                keyBeatTime = new float[1];
                keyBeatTime[0] = this.animState.length;

                keyBeatSpeed = new float[1];
                if (AnimationConfig.BeatCount == 0)
                {
                    // A BeatCount of 0 leaves the clip playing at its own rate.
                    defaultSpeed = 1;
                }
                else
                {
                    float time = AnimationConfig.BeatCount / MusicBPM * 60 - timeDistance;
                    float speed = AnimationConfig.FrameCount / time;
                    defaultSpeed = speed / Standard_Speed;
                }

                keyBeatSpeed[0] = defaultSpeed;
            }
        }

        private void setAnimationState()
        {
            // timePos is how far the music is past DanceTime. Seeking to it makes a dance that is
            // entered late land on the right frame.
            float timePos = AudioManager.GetAudioTime(eAudioChannel.BGM) - DanceTime;
            float animTime = 0;
            float speed = defaultSpeed;
            if (AnimationConfig.KeyBeatFrames.Count > 0)
            {
                bool isfind = false;
                // Finds the first key beat the music has not yet reached. That segment's start
                // frame, plus the time elapsed within it, gives animTime.
                for (int i = 0; i < AnimationConfig.KeyBeatFrames.Count; i++)
                {
                    float tempTime = AnimationConfig.KeyBeatFrames[i].Beat / MusicBPM * 60;
                    if (timePos <= tempTime)
                    {
                        isfind = true;

                        keyBeatIndex = i;
                        if (i == 0)
                        {
                            float tempBaseTime = AnimationConfig.KeyBeatFrames[i].Beat / MusicBPM * 60;
                            float tempSpeed = AnimationConfig.KeyBeatFrames[i].Frame / tempBaseTime;
                            // For example, with the first key beat at 2 s and frame 60 and timePos
                            // 1 s: 30 fps times 1 s is 30 frames, so animTime is 1 s.
                            animTime = tempSpeed * timePos / Standard_Speed;
                            speed = keyBeatSpeed[i];
                            break;
                        }
                        else
                        {
                            float tempFrontTime = AnimationConfig.KeyBeatFrames[i - 1].Beat / MusicBPM * 60;
                            float tempBaseTime = (AnimationConfig.KeyBeatFrames[i].Beat - AnimationConfig.KeyBeatFrames[i - 1].Beat) / MusicBPM * 60;
                            float tempSpeed = ( AnimationConfig.KeyBeatFrames[i].Frame - AnimationConfig.KeyBeatFrames[i - 1].Frame) / tempBaseTime;
                            // Later segments use the span speed without the lag adjustment, rather
                            // than keyBeatSpeed.
                            animTime = (AnimationConfig.KeyBeatFrames[i - 1].Frame + tempSpeed * (timePos - tempFrontTime)) / Standard_Speed;
                            speed = tempSpeed / Standard_Speed;

                            break;
                        }
                    }
                }
                if (!isfind)
                {
                    // Past the last key beat, the tail segment runs from that beat's frame to
                    // FrameCount over the remaining beats. A tail of zero or fewer beats gives
                    // speed 0. keyBeatIndex is set to keyBeatCount so Update does not advance
                    // again.
                    float tempBaseTime = timePos - AnimationConfig.KeyBeatFrames[keyBeatCount - 1].Beat / MusicBPM * 60;
                    float tempLastTime = (AnimationConfig.BeatCount - AnimationConfig.KeyBeatFrames[keyBeatCount - 1].Beat) / MusicBPM * 60;
                    float tempSpeed = tempLastTime > 0? (AnimationConfig.FrameCount - AnimationConfig.KeyBeatFrames[keyBeatCount - 1].Frame) / tempLastTime : 0 ;
                    animTime = (AnimationConfig.KeyBeatFrames[keyBeatCount - 1].Frame + tempSpeed * tempBaseTime) / Standard_Speed;
                    speed = tempSpeed / Standard_Speed;

                    keyBeatIndex = keyBeatCount;
                }
            }
            else
            {
                if (AnimationConfig.BeatCount == 0)
                {
                    // With BeatCount 0 this reduces to animTime equal to timePos, played at normal
                    // speed.
                    float time = AnimationConfig.FrameCount / Standard_Speed;
                    animTime = AnimationConfig.FrameCount * timePos / time / Standard_Speed;
                    speed = 1;
                    keyBeatIndex = 0;
                }
                else
                {
                    float tempTime = AnimationConfig.BeatCount / MusicBPM * 60;
                    float tempSpeed = AnimationConfig.FrameCount / tempTime;
                    animTime = AnimationConfig.FrameCount * timePos / tempTime / Standard_Speed;
                    speed = tempSpeed / Standard_Speed;

                    keyBeatIndex = 0;
                }
            }

            // Music that is still before DanceTime gives a negative animTime, which is clamped to
            // the clip start.
            animState.time = animTime <= 0 ? 0 : animTime;
            animState.speed = speed;

            if (itemAnimState != null)
            {
                itemAnimState.time = animState.time;
                itemAnimState.speed = animState.speed;
            }
        }

        public override void Update()
        {
            base.Update();
            // Before fadeTime, Update moves to the next segment once the clip time reaches the
            // current segment's end frame. After the last key beat, the speed comes from the
            // remaining frames over the remaining beats, or 0 if no beats remain.
            if (animState.time < fadeTime)
            {
                if (keyBeatIndex < keyBeatCount && animState.time >= keyBeatTime[keyBeatIndex])
                {
                    keyBeatIndex++;
                    if (keyBeatIndex < keyBeatCount)
                    {
                        animState.speed = keyBeatSpeed[keyBeatIndex];
                    }
                    else
                    {
                        float tempLastTime = (AnimationConfig.BeatCount - AnimationConfig.KeyBeatFrames[keyBeatCount - 1].Beat) / MusicBPM * 60;
                        float tempSpeed = tempLastTime > 0 ? (AnimationConfig.FrameCount - AnimationConfig.KeyBeatFrames[keyBeatCount - 1].Frame) / tempLastTime : tempSpeed = 0;
                        animState.speed = tempSpeed / Standard_Speed;
                    }
                    if (itemAnimState != null)
                    {
                        itemAnimState.speed = animState.speed;
                        return;
                    }
                }
            }
            else
            {

                //退出动画
                if (AnimCtrl.isPlayingShowTimeAnim)
                {
                    // At fadeTime the state does not switch by itself. The controller either
                    // returns from a show-time animation or advances to its next animation.
                    AnimCtrl.ReturnToDanceAnim();
                    return;
                }

                AnimCtrl.ChangeNextAnim();
            }


        }
    }
}
