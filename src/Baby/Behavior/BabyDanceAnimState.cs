/*
 * Plays one dance clip on the baby and scales its playback speed so the clip's frames land on the
 * music's beats. Enter crossfades the baby's clip in, plus an item clip from AnimCtrl when it has
 * one of the same name. calcAnimSpeed then builds a speed for each key-beat segment, and
 * setAnimationState seeks the clip to the frame that matches how far the BGM has run past
 * DanceTime. Update switches to the next segment's speed whenever the clip time passes a key beat,
 * copying the speed to the item clip. Once the clip enters its last idle_fadeLength seconds,
 * Update hands control back to AnimCtrl. Speeds are relative to Standard_Speed frames per second,
 * so Frame / Standard_Speed is seconds of clip time.
 */
using UnityEngine;
using Common;
using Dance.DanceAnim;

namespace Baby.Behavior
{
    /// <summary>
    /// 宝宝跳舞动画状态
    /// </summary>
    public class BabyDanceAnimState : BabyState
    {
        /// <summary>
        /// 舞蹈动画的数据，这个动画数据用于和音乐节奏进行校准，保证动画结束时随时能从真正的idle开始
        /// </summary>
        public DanceAnimData AnimationConfig;

        /// <summary>
        /// BGM time this dance segment is aligned to; both speed and seek subtract it from the
        /// current BGM time.
        /// </summary>
        public float DanceTime;
        /// <summary>
        /// 这段音乐的BPM
        /// </summary>
        public float MusicBPM;

        /// <summary>
        /// 音乐资源
        /// </summary>
        public AudioSource MusicSource;

        /// <summary>
        /// 动画控制器的外联引用
        /// </summary>
        public DanceAnimController AnimCtrl;

        /// <summary>
        /// 物品动画
        /// </summary>
        private Animation itemAnim;

        /// <summary>
        /// 当前特殊节点的索引
        /// </summary>
        private int keyBeatIndex = 0;
        /// <summary>
        /// 特殊节点的数量
        /// </summary>
        private int keyBeatCount = 0;
        /// <summary>
        /// 特殊节点的时间
        /// </summary>
        private float[] keyBeatTime = new float[0];
        /// <summary>
        /// 特殊节点动画的速率
        /// </summary>
        private float[] keyBeatSpeed = new float[0];//动画节点的速率

        /// <summary>
        /// Speed for the whole clip; it stays 1 until calcAnimSpeed sets it, and it is the initial
        /// speed setAnimationState starts from.
        /// </summary>
        private float defaultSpeed = 1;//动画默认的速率
        /// <summary>
        /// 计算的统一动画速率
        /// </summary>
        private const float Standard_Speed = 30;
        /// <summary>
        /// 回归IDLE的融合时间
        /// </summary>
        private float idle_fadeLength = 0.15f;

        /// <summary>
        /// 动画状态节点
        /// </summary>
        private AnimationState animState;

        /// <summary>
        /// Null unless Enter found an item Animation with a clip of the same name; whenever it is
        /// set, it mirrors animState's time and speed.
        /// </summary>
        private AnimationState itemAnimState;


        /// <summary>
        /// 动画Idle段开始的时间
        /// </summary>
        private float fadeTime;

        public BabyDanceAnimState() : base(eBabyState.DanceAnim)
        {
        }

        public override void Enter() 
        {
            base.Enter();

            // fadeTime marks where the trailing idle_fadeLength seconds start, and Update treats
            // that point as the end of the dance part; a 4 s clip gives 3.85.
            animState = BabyMode.BabyAnim[AnimationConfig.AnimName];
            animState.time = 0;
            fadeTime = animState.length - idle_fadeLength;
            BabyMode.AnimCrossFade(AnimationConfig.AnimName, idle_fadeLength);

            // The item object is activated only when the controller returns an Animation holding a
            // clip with the baby's clip name; otherwise itemAnimState stays null and every sync
            // step below is skipped.
            itemAnim = AnimCtrl.GetItemAnimation(AnimationConfig.AnimName, true);
            if(itemAnim != null && itemAnim.GetClip(AnimationConfig.AnimName) != null)
            {
                itemAnim.gameObject.SetActive(true);
                itemAnimState = itemAnim[AnimationConfig.AnimName];
                itemAnimState.time = 0;
                itemAnim.CrossFade(AnimationConfig.AnimName, idle_fadeLength);
            }

            // The order matters: calcAnimSpeed must fill keyBeatTime, keyBeatSpeed and
            // defaultSpeed before setAnimationState reads keyBeatSpeed.
            calcAnimSpeed();
            setAnimationState();
        }

        public override void Exit() 
        {
            base.Exit();

            // Stops and hides the item object and drops every reference, including AnimCtrl, since
            // the factory hands this pooled instance a new controller on reuse.
            if (itemAnim != null)
            {
                itemAnim.Stop(AnimationConfig.AnimName);
                itemAnim.gameObject.SetActive(false);
                itemAnim = null;
            }
            animState = null;
            itemAnimState = null;
            AnimCtrl = null;
        }

        /// <summary>
        /// 计算动画播放速率
        /// </summary>
        private void calcAnimSpeed()
        {
            // Walks the key beats in order, turning each segment's beat span into seconds (beats /
            // BPM * 60) and its frame span into a speed. Any lead time before DanceTime is spread
            // evenly over the segments.
            keyBeatIndex=0;
            keyBeatCount=AnimationConfig.KeyBeatFrames.Count;
            float audioTime =AudioManager.GetAudioTime(eAudioChannel.BGM)- DanceTime;//动画开始时，歌曲已经播放了多久
            // The value is clamped to at most 0. If the music is already past DanceTime it becomes
            // 0; if the music has not reached DanceTime it stays negative, and subtracting it
            // lengthens the segments so they cover the wait.
            audioTime=(audioTime>=0)?0:audioTime;
            if(keyBeatCount>0)//如果有特殊节奏点
            {
                keyBeatTime=new float[keyBeatCount];
                keyBeatSpeed=new float[keyBeatCount];
                float tBPM2,tBPM;
                for(int i=0;i<keyBeatCount;i++)//收集折线划分的数据
                {
                    float timeAll,totalSpeed;//特殊节点内的计算时间，特殊节点内的速率
                    if(i==0)
                    {
                        // Example: Beat 4, BPM 120, Frame 60 and audioTime 0 give 2 s and 30
                        // frames/s, so speed 1 and keyBeatTime[0] = 2 s of clip time. With
                        // audioTime -0.4 and two key beats, each segment is 0.2 s longer.
                        timeAll=AnimationConfig.KeyBeatFrames[i].Beat/ MusicBPM *60- (audioTime/keyBeatCount);//计算开始时间(到第一个歌曲节奏点的时间计算，并从中扣去已播放的歌曲时间)
                        totalSpeed=AnimationConfig.KeyBeatFrames[i].Frame/timeAll;//计算总速率
                        keyBeatSpeed[i]=totalSpeed/Standard_Speed; //转为动画播放的速率并保存
                        keyBeatTime[i]=AnimationConfig.KeyBeatFrames[i].Frame/ Standard_Speed; //计算动画播放时间点，用于和动画实时播放时间比较
                    }
                    else
                    {
                        // Later segments use the beat and frame differences from the previous key
                        // beat, while keyBeatTime stays the absolute clip time of this key beat.
                        timeAll=(AnimationConfig.KeyBeatFrames[i].Beat- AnimationConfig.KeyBeatFrames[i-1].Beat)/ MusicBPM *60- (audioTime/keyBeatCount);;//计算开始时间 和上一个节点的相差时间
                        totalSpeed=(AnimationConfig.KeyBeatFrames[i].Frame-AnimationConfig.KeyBeatFrames[i-1].Frame)/timeAll;//计算速率
                        keyBeatSpeed[i]=totalSpeed/Standard_Speed;//转为动画播放的速率并保存
                        keyBeatTime[i]=AnimationConfig.KeyBeatFrames[i].Frame/ Standard_Speed;//计算动画播放时间点，用于和动画实时播放时间比较
                    }
                }
                // Unlike the segments, the whole-clip time subtracts the full audioTime, not a
                // share of it.
                tBPM2=AnimationConfig.BeatCount/ MusicBPM *60- audioTime;//计算总时间
                tBPM=AnimationConfig.FrameCount/tBPM2;//计算速率
                defaultSpeed=tBPM/Standard_Speed;//转为动画播放的速率
            }
            else//如果没有特殊节点
            {
                // Without key beats a single entry is built whose time is the clip length. That
                // length is past fadeTime, so Update never advances the index and the speed stays
                // constant.
                keyBeatIndex=0;
                keyBeatCount=1;
                keyBeatTime=new float[1];
                keyBeatTime[0]=animState.length;
                keyBeatSpeed=new float[1];
                // A BeatCount of 0 turns off beat sync and the clip plays at its authored speed of
                // 1.
                if(AnimationConfig.BeatCount==0)
                {
                    defaultSpeed=1f;
                }
                else
                {
                    // Example: BeatCount 8, BPM 120, FrameCount 120 and audioTime 0 give 4 s and
                    // 30 frames/s, so speed 1.
                    float timeAll=AnimationConfig.BeatCount/ MusicBPM *60- audioTime;//计算开始时间
                    float totalSpeed=AnimationConfig.FrameCount/timeAll;//计算速率
                    defaultSpeed=totalSpeed/Standard_Speed;//转为动画播放的速率
                }

                keyBeatSpeed[0]=defaultSpeed;
            }
        }

        /// <summary>
        /// 设置动画到指定状态
        /// </summary>
        private void setAnimationState()
        {
            // This value is not clamped: a positive value seeks the clip forward, and a negative
            // value yields frameTime at or below 0, which is clamped to the clip start.
            float audioTime=AudioManager.GetAudioTime(eAudioChannel.BGM)- DanceTime;
            float frameTime=0;//当前动画实时时间，用以设置动画当前时间
            float animSpeed=defaultSpeed;//当前动画速率，用以设置动画当前速率
            if(AnimationConfig.KeyBeatFrames.Count>0)//如果有节点
            {
                bool isOver=false;//判定间隔超出
                // Finds the first key beat whose music time is at or after audioTime; that segment
                // holds the current position and sets keyBeatIndex for Update.
                for(int i=0;i<AnimationConfig.KeyBeatFrames.Count;i++)//判定时间在哪个间隔
                {
                    float tBPM=AnimationConfig.KeyBeatFrames[i].Beat/ MusicBPM *60;
                    if(audioTime<=tBPM)
                    {
                        isOver=true;
                        keyBeatIndex=i;

                        if(i==0)//刚开始的节点，只计算当前已扣除时间的速率和实际播放状态
                        {
                            // Example: Frame 60, Beat 4, BPM 120 give 30 frames/s; at audioTime 1
                            // the clip time is 1 s. The speed comes from keyBeatSpeed[0], which
                            // already includes the lead-time adjustment.
                            float calcTime=AnimationConfig.KeyBeatFrames[i].Beat/ MusicBPM *60;
                            float totalSpeed=AnimationConfig.KeyBeatFrames[i].Frame/calcTime;
                            frameTime=totalSpeed *audioTime/ Standard_Speed;
                            animSpeed=keyBeatSpeed[i];
                        }
                        else//计算速度和实时画面
                        {
                            // The clip time is the previous key frame plus rate times the time
                            // since the previous key beat. Example: previous Beat 4 / Frame 60,
                            // this Beat 8 / Frame 180, BPM 120 give a 2 s segment at 60 frames/s;
                            // at audioTime 3 that is (60 + 60) / 30 = 4 s at speed 2.
                            float pBPM=AnimationConfig.KeyBeatFrames[i-1].Beat/ MusicBPM *60;
                            float tBPM2=(AnimationConfig.KeyBeatFrames[i].Beat-AnimationConfig.KeyBeatFrames[i-1].Beat)/ MusicBPM *60;
                            float totalSpeed=(AnimationConfig.KeyBeatFrames[i].Frame-AnimationConfig.KeyBeatFrames[i-1].Frame)/tBPM2;//当前时间间隔内的速率
                            frameTime=(AnimationConfig.KeyBeatFrames[i-1].Frame+totalSpeed*(audioTime-pBPM))/ Standard_Speed;//计算出当前动画实时播放的时间
                            //基础动画速率
                            animSpeed=totalSpeed/ Standard_Speed;
                        }
                        break;
                    }
                }

                // Past every key beat, the tail runs from the last key beat to BeatCount. If
                // BeatCount is not beyond the last key beat the rate is 0 and the clip holds at
                // the last key frame. Setting keyBeatIndex to keyBeatCount stops Update from
                // switching speeds.
                if(!isOver)//超过所有节点
                {
                    float pBPM=AnimationConfig.KeyBeatFrames[keyBeatCount-1].Beat/MusicBPM*60;//上一节点的节点时间
                    float tBPM2=(AnimationConfig.BeatCount-AnimationConfig.KeyBeatFrames[keyBeatCount-1].Beat)/ MusicBPM *60;
                    float tFrame=(tBPM2 >0)?((AnimationConfig.FrameCount-AnimationConfig.KeyBeatFrames[keyBeatCount-1].Frame)/tBPM2):0;//结尾计算的速率
                    float totalSpeed=tFrame;
                    frameTime=(AnimationConfig.KeyBeatFrames[keyBeatCount-1].Frame+totalSpeed*(audioTime-pBPM))/ Standard_Speed;
                    animSpeed=totalSpeed/ Standard_Speed;
                    keyBeatIndex=keyBeatCount;//特殊节点计数超过上限

                }
                
                
            }
            else//如果没有设置节点
            {
                // With FrameCount nonzero, this expression reduces to frameTime = audioTime, so
                // the clip is seeked in real seconds at speed 1.
                if(AnimationConfig.BeatCount==0)//如果没有设置总拍数，则对除第一个动画的其余无需调整
                {
                    float totalSpeed=AnimationConfig.FrameCount/ Standard_Speed;//固定速率
                    frameTime=AnimationConfig.FrameCount*audioTime/totalSpeed/ Standard_Speed;//计算当前第一段动画切换的时间点
                    animSpeed=1;//速率设置为原本
                    keyBeatIndex=0;//设置为无速率调整节点，等待下一个动画
                }
                else//如果有设置总拍数，则计算速度和实时画面
                {
                    // Example: BeatCount 8, BPM 120 give 4 s; FrameCount 120 gives 30 frames/s; at
                    // audioTime 1 the clip time is 1 s at speed 1.
                    float tBPM=AnimationConfig.BeatCount/ MusicBPM *60;
                    float totalSpeed=AnimationConfig.FrameCount/ tBPM;
                    frameTime=AnimationConfig.FrameCount*audioTime/tBPM/ Standard_Speed;
                    animSpeed=totalSpeed/ Standard_Speed;
                    keyBeatIndex=0;
                }
            }
            // Before the music reaches DanceTime, frameTime is negative and the clip starts from
            // its first frame instead.
            animState.time =(frameTime<=0)?0:frameTime;

            animState.speed = animSpeed;

    #region 物品动画同步启动

     // The item clip copies the baby's final time and speed so the two stay in step from the first
     // frame.
     if(itemAnimState != null)
     {
                itemAnimState.time = animState.time;
                itemAnimState.speed = animState.speed;
            }
        #endregion
    }

        public override void Update() 
        {
            base.Update();
            // Before fadeTime, the only work is switching speed when the clip time crosses the
            // current key beat's clip time.
            if(animState.time<fadeTime)//非idle段
            {
                if(keyBeatIndex<keyBeatCount)//如果当前节点未超出阈值
                {
                    if(animState.time>=keyBeatTime[keyBeatIndex])//调整实时播放速率
                    {
                        keyBeatIndex++;
                        if(keyBeatIndex<keyBeatCount)
                        {
                            animState.speed=keyBeatSpeed[keyBeatIndex];
                        }
                        else//如果调整后调整节点超过节点数量
                        {
                            // After the last key beat the tail speed is used, with the same
                            // formula as setAnimationState's past-every-key-beat branch; it is 0
                            // when no beats remain.
                            float tBPM=(AnimationConfig.BeatCount-AnimationConfig.KeyBeatFrames[keyBeatCount-1].Beat)/ MusicBPM *60;
                            float totalSpeed=(tBPM >0)?((AnimationConfig.FrameCount-AnimationConfig.KeyBeatFrames[keyBeatCount-1].Frame)/tBPM):0;
                            animState.speed=totalSpeed/ Standard_Speed;
                        }

                    #region 物品动画同步
                    if(itemAnimState != null)
                    {
                                itemAnimState.speed = animState.speed;
                            }
                    #endregion
                    }
                }
                // Returning here keeps the dance part from reaching the handoff below.
                return;
            }
            else//idle段，不运行哪怕是一帧的时间
            {
                // In the idle tail every Update hands off, so the controller's choice depends on
                // its isPlayingShowTimeAnim flag at that moment.
                if (AnimCtrl.isPlayingShowTimeAnim == true)
                {
                    AnimCtrl.ReturnToDanceAnim();
                }
                else
                {
                    AnimCtrl.ChangeNextAnim();
                }
            }
        }
    }
}
