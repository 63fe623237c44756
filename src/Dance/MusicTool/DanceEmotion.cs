/*
 * Stores a song's facial expression keys as an asset. Each DanceEmotionData starts at a key frame,
 * targets a blend shape and carries transitions whose frames are offsets from that key.
 * CalculateEndTime turns frame counts into seconds at run time, and it must run before any EndTime
 * or BeginTime is read, since those fields are not serialized. DanceEmotionComparer orders entries
 * by KeyFrame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dance.MusicTool
{


public class DanceEmotionConfig : ScriptableObject
{
    public string MusicName;
    public List<DanceEmotionData> ListData = new List<DanceEmotionData>();

    /// <summary>
    /// Deep copy: every entry and its transitions are new objects, so edits on the result leave
    /// ListData untouched; the NonSerialized times are not carried over.
    /// </summary>
    public List<DanceEmotionData> ListDataClone()
    {
        List<DanceEmotionData> list = new List<DanceEmotionData>();
        for (int i = 0; i < ListData.Count; i++)
        {
            DanceEmotionData data = ListData[i].Clone();
            list.Add(data);
        }
        return list;
    }
}

[Serializable]
public class DanceEmotionData
{
    public int KeyFrame;
    public int BlendShapes;
    public List<DanceEmotionTransition> ListData = new List<DanceEmotionTransition>();//只需要EndKeyFrame和EndValue
    [NonSerialized] public float EndTime;




    /// <summary>
    /// 当前表情最后以关键帧为单位的值
    /// </summary>
    public int FindEndKeyFrame()
    {
        // Example: KeyFrame 30 with transitions ending at offsets 10 and 24 gives 54; with no
        // transitions the result is KeyFrame, because the maximum starts at 0.
        int maxEndFrame = 0;
        for (int i = 0; i < ListData.Count; i++)
        {
            maxEndFrame = Mathf.Max(maxEndFrame, ListData[i].EndKeyFrame);
        }
        return KeyFrame + maxEndFrame;
    }

    public void CalculateEndTime(float oneKeyFrameTime)
    {
        // Starting at 0 means an entry without transitions ends at time 0, not at its key time.
        // Example: a frame time of 0.04 and KeyFrame 30 give a key time of 1.2, and a transition
        // ending at offset 10 then ends at 1.6.
        EndTime = 0f;
        float keyTime = KeyFrame * oneKeyFrameTime;
        for (int i = 0; i < ListData.Count; i++)
        {
            ListData[i].SetTimeArea(oneKeyFrameTime, keyTime);
            EndTime = Mathf.Max(EndTime, ListData[i].EndTime);
        }
    }


    public DanceEmotionData Clone()
    {
        DanceEmotionData data = new DanceEmotionData();
        data.KeyFrame = KeyFrame;
        data.BlendShapes = BlendShapes;

        for (int i = 0; i < ListData.Count; i++)
        {
            data.ListData.Add(ListData[i].Clone());
        }

        return data;
    }
}


public class DanceEmotionComparer : IComparer<DanceEmotionData>
{
    public int Compare(DanceEmotionData a, DanceEmotionData b)
    {
        return a.KeyFrame.CompareTo(b.KeyFrame);
    }
}


[Serializable]
public class DanceEmotionTransition
{
    public int BeginKeyFrame;
    public int EndKeyFrame;
    public int BeginValue;
    public int EndValue;

    //下面两个时间，运行时计算
    [NonSerialized] public float BeginTime;
    [NonSerialized] public float EndTime;


    public DanceEmotionTransition(int beginK, int endK, int beginV, int endV)
    {
        BeginKeyFrame = beginK;
        EndKeyFrame = endK;
        BeginValue = beginV;
        EndValue = endV;
    }

    /// <summary>
    /// 计算表情的播放时间段，需要在初始化时调用
    /// </summary>
    public void SetTimeArea(float oneKeyFrameTime, float keyBeginTime)
    {
        BeginTime = BeginKeyFrame * oneKeyFrameTime + keyBeginTime;
        EndTime = EndKeyFrame * oneKeyFrameTime + keyBeginTime;
    }

    public DanceEmotionTransition Clone()
    {
        return new DanceEmotionTransition(BeginKeyFrame, EndKeyFrame, BeginValue, EndValue);
    }

}


}
