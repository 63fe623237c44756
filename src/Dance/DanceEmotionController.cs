/*
 * Drives a dancer's facial blend shapes from a list of emotion entries, timed by the BGM channel's
 * playback time. BeginEmotion sorts a copy of the list, lets each entry compute its end time,
 * queues the entries and holds the first as curData. Each Update, entries whose key frame time has
 * passed move to executedList. Every executed entry then interpolates its face weight until its
 * end time, when the weight is reset to 0 and the entry is dropped. Nothing runs while the audio
 * source is stopped or the character uses its own emotion or a static face.
 */
using System.Collections.Generic;
using Common;
using Dance.MusicTool;
using NewPlayer;
using UnityEngine;
namespace Dance
{
    public class DanceEmotionController 
    {
        public GameObject dancer = null;
        private Animation anim = null;

        private AudioSource audio = null;

        public Player character = null;

        private List<DanceEmotionData> emotionDatas = new List<DanceEmotionData>();
        private DanceEmotionComparer emotionComparer = new DanceEmotionComparer();
        public void Init(Player _character,SkinnedMeshRenderer face,AudioSource _audio)
        {
            character = _character;
            dancer = character.gameObject;
            anim = dancer.GetComponent<Animation>();

            audio = _audio;
        }
        
        private Queue<DanceEmotionData> allQueue = new Queue<DanceEmotionData>();
        private List<DanceEmotionData> executedList = new List<DanceEmotionData>();
        
        //每个关键帧的时长(秒)
        private const float OneKeyFrameTime = 0.0333f;

        public void BeginEmotion(List<DanceEmotionData> listData)
        {
            // Works on a sorted copy of the list. The queue is only checked at its head, so an
            // entry starts no earlier than those sorted before it.
            emotionDatas = new List<DanceEmotionData>(listData);
            emotionDatas.Sort(emotionComparer);
            allQueue.Clear();
            executedList.Clear();
            deleteList.Clear();
            
            for (int i = 0; i < emotionDatas.Count; i++)
            {
                emotionDatas[i].CalculateEndTime(OneKeyFrameTime);
                allQueue.Enqueue(emotionDatas[i]);
            }

            if (allQueue.Count > 0)
            {
                curData = allQueue.Dequeue();
            }
        }

        private DanceEmotionData curData = null;
        private float nowAudioTime = 0;

        /// <summary>
        /// Called once the current entry is due. The loop also starts every following entry already
        /// due in the same frame, leaving curData on the first future entry or null.
        /// </summary>
        void GetNextEmotionData(float nowTime)
        {
            if (curData != null)
            {
                //有可能一个时间段里面有多条数据发送
                do
                {
                    executedList.Add(curData);
                    curData = null;
                    if (allQueue.Count > 0)
                    {
                        curData = allQueue.Dequeue();
                    }
       
                } while (curData != null && nowTime >= curData.KeyFrame * OneKeyFrameTime);
            }
        }

        List<DanceEmotionData> deleteList = new List<DanceEmotionData>();
        void ExecutedEmotionUpdate(float nowTime)
        {
            for (int i = 0; i < executedList.Count; i++)
            {
               
                // Once past its end time, the entry's shape is set back to 0 and marked for
                // removal. Removal waits until after the loop because removing inside it would
                // shift the indices and skip an entry.
                if (nowTime >= executedList[i].EndTime)
                {
                    deleteList.Add(executedList[i]);
                    var weight = executedList[i].BlendShapes  - 1;
                    character.smr_face.SetBlendShapeWeight(weight, 0);
                }
                else
                {
                    for (int j = 0; j < executedList[i].ListData.Count; j++)
                    {
                        // Each segment active at nowTime sets the weight: a segment from 1.0 to
                        // 2.0 s going 0 to 100 gives fraction 0.5 and weight 50 at 1.5 s.
                        // Overlapping segments leave the later one's value.
                        if (nowTime >= executedList[i].ListData[j].BeginTime && executedList[i].ListData[j].EndTime >= nowTime)
                        {
                            float weight = Mathf.InverseLerp(executedList[i].ListData[j].BeginTime,
                                executedList[i].ListData[j].EndTime,
                                nowTime);
                            float value = Mathf.Lerp(executedList[i].ListData[j].BeginValue,
                                executedList[i].ListData[j].EndValue,
                                weight);
                            // BlendShapes is one-based, so 1 is subtracted to get the renderer's
                            // index.
                            var index = executedList[i].BlendShapes -  1;
                            character.smr_face.SetBlendShapeWeight(index, value);
                        }
                    }
                }
            }

            for (int i = 0; i < deleteList.Count; i++)
            {
                executedList.Remove(deleteList[i]);
            }
            if (deleteList.Count > 0)
            {
                deleteList.Clear();
            }
        }

        public void Update()
        {
            // The BGM channel's time drives the timing, while the AudioSource only gates whether
            // anything runs.
            if (audio != null && audio.isPlaying && !character.IsUseCharacterEmotion && !character.IsStaticFace)
            {
                if (character.smr_face != null)
                {
                    nowAudioTime = AudioManager.GetAudioTime(eAudioChannel.BGM);
                    if (curData != null)
                    {
                        // A key frame becomes seconds as KeyFrame × 0.0333, so key frame 30 is due
                        // at 0.999 s of BGM time.
                        if (nowAudioTime >= curData.KeyFrame * OneKeyFrameTime)
                        {
                            GetNextEmotionData(nowAudioTime);
                        }
                    }

                    ExecutedEmotionUpdate(nowAudioTime);
                }
            }
        }
    }
}
