/*
 * Plays a UISprite through the atlas sprites whose names share a prefix. RebuildSpriteList
 * collects and sorts the frame names and shows frame 0. It runs when the component is enabled and
 * whenever namePrefix changes. Update adds up frame time, steps the index, and ShowFrame applies
 * the current name. A run without loop clears mActive on its last frame, and only ResetToBeginning
 * or re-enabling sets it again.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Frame animation of the UISprite on its object: the frames are the atlas sprites whose names
/// start with namePrefix, in name order, shown framesPerSecond a second; with loop it starts
/// over, else it stops on the last frame. snap resizes the sprite to each frame.
/// </summary>
[RequireComponent(typeof(UISprite))]
public class UISpriteAnimationExtend : MonoBehaviour
{
    public int framesPerSecond = 30;
    public string namePrefix = "";
    public bool loop = true;
    public bool snap = true;

    private UISprite mSprite;
    private readonly List<string> mSpriteNames = new List<string>();
    private string mBuiltPrefix;
    private float mDelta;
    private int mIndex;
    private bool mActive = true;

    public bool isPlaying
    {
        get { return enabled && mActive; }
    }

    public int frames
    {
        get { return mSpriteNames.Count; }
    }

    private void OnEnable()
    {
        mActive = true;
        mDelta = 0f;
        RebuildSpriteList();
    }

    private void Update()
    {
        if (mBuiltPrefix != namePrefix)
        {
            RebuildSpriteList();
        }
        // With fewer than two frames or a non-positive rate, the current frame stays shown and no
        // time is added up.
        if (!mActive || mSpriteNames.Count < 2 || framesPerSecond <= 0)
        {
            return;
        }
        mDelta += Time.deltaTime;
        float rate = 1f / framesPerSecond;
        // One update can step several frames: at 30 frames a second the rate is about 0.033 s, so
        // a 0.11 s delta advances three frames and keeps about 0.01 s in mDelta.
        while (mDelta >= rate)
        {
            mDelta -= rate;
            if (++mIndex >= mSpriteNames.Count)
            {
                if (!loop)
                {
                    mIndex = mSpriteNames.Count - 1;
                    mActive = false;
                    break;
                }
                mIndex = 0;
            }
            ShowFrame();
        }
    }

    public void ResetToBeginning()
    {
        mActive = true;
        mIndex = 0;
        mDelta = 0f;
        ShowFrame();
    }

    private void RebuildSpriteList()
    {
        mBuiltPrefix = namePrefix;
        if (mSprite == null)
        {
            mSprite = GetComponent<UISprite>();
        }
        mSpriteNames.Clear();
        if (mSprite != null && mSprite.atlas != null)
        {
            foreach (UISpriteData sd in mSprite.atlas.spriteList)
            {
                if (sd != null && sd.name != null && (string.IsNullOrEmpty(namePrefix) || sd.name.StartsWith(namePrefix)))
                {
                    mSpriteNames.Add(sd.name);
                }
            }
            // The ordinal sort orders frames by character code, so without zero padding "run10"
            // plays before "run2".
            mSpriteNames.Sort(string.CompareOrdinal);
        }
        mIndex = 0;
        ShowFrame();
    }

    private void ShowFrame()
    {
        if (mSprite == null || mIndex < 0 || mIndex >= mSpriteNames.Count)
        {
            return;
        }
        mSprite.spriteName = mSpriteNames[mIndex];
        if (snap)
        {
            mSprite.MakePixelPerfect();
        }
    }
}
