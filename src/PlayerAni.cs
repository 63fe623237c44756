/*
 * Tracks the animation clips of one player, loaded from a male or female folder picked at
 * construction. Names given up front get items that are not yet loaded. Names requested later
 * through PrepareAnim are created, loaded and passed to the player's CharacterAim. Destroy
 * releases every tracked item.
 */
using System;
using System.Collections.Generic;
using ClientData;
using Common;
using NewPlayer;
using JallaRa.Network.Utility;
using UnityEngine;

public class PlayerAni
{

    private List<AnimAssetItem> loadingList = new List<AnimAssetItem>();
    public Dictionary<string, AnimAssetItem> mAnimationAssets = new Dictionary<string, AnimAssetItem>();
    private string mAnimSubfolder;//当前播放动作的性别资源文件夹

    private Player player;

    public PlayerAni(Player player, Sex_Type sexType, List<string> animations)
    {
        this.player = player;
        // Any value other than Male uses the female folder.
        if (sexType == Sex_Type.Male)  mAnimSubfolder = AnimAssetHelp.SubFolder_Male;
        else mAnimSubfolder = AnimAssetHelp.SubFolder_Female;
        for (int i = 0; i < animations.Count; i++)
        {
            AnimAssetItem item = new AnimAssetItem(mAnimSubfolder, animations[i], false);
            // Indexer assignment means a repeated name keeps the last item instead of throwing.
            mAnimationAssets[animations[i]] = item;
        }
    }

    public int AniCount
    {
        get { return mAnimationAssets.Count; }
    }

    /// <summary>
    /// 加载所有
    /// </summary>
    public void LoadAllAni(Action everyOne)
    {
        foreach (var asset in mAnimationAssets)
        {
            // The same action is passed to every item, so it runs once per completed load;
            // AniCount gives the total to expect.
            asset.Value.Load(everyOne);
        }
    }

    /// <summary>
    /// 单个加载
    /// </summary>
    public void PrepareAnim(string animName, Action callback)
    {
        if (string.IsNullOrEmpty(animName))
        {
            WebQueue.Singleton.Add("load animation name is null", WebQueue.SendType.Log);
            return;
        }
        if (mAnimationAssets.ContainsKey(animName))
        {
            if (callback != null)
            {
                // A loaded clip runs the callback at once without calling AddClip. A null callback
                // makes this branch do nothing.
                if (mAnimationAssets[animName].IsLoadComplete)
                {
                    callback();
                }
                else
                {
                    mAnimationAssets[animName].ChangeCallback(() =>
                    {
                        // The clip is registered and the callback run only when CharacterAim
                        // exists; otherwise the callback is skipped.
                        if(this.player.CharacterAim != null)
                        {
                            this.player.CharacterAim.AddClip(mAnimationAssets[animName].AnimClip, mAnimationAssets[animName].Name);
                            if(callback!= null)
                            {
                                callback();
                            }
                        }
                       
                    });
                }

            }
        }
        else
        {

            AnimAssetItem animAsset = new AnimAssetItem(mAnimSubfolder, animName, false);
            // New items are tracked in both collections, and loadingList drops the item once its
            // load completes.
            loadingList.Add(animAsset);
            mAnimationAssets.Add(animName, animAsset);
            animAsset.Load(()=>{
                loadingList.Remove(animAsset);
                if(this.player.CharacterAim != null)
                {
                    this.player.CharacterAim.AddClip(animAsset.AnimClip, animAsset.Name);
                    if(callback!= null)
                    {
                        callback();
                    }
                }
            });
        }
    }

    public void Destroy()
    {
        // In-flight items are destroyed first, then every cached item, and both collections end
        // empty.
        foreach(AnimAssetItem item in loadingList)
        {
            item.Destroy();
        }
        loadingList.Clear();
        foreach (var asset in mAnimationAssets)
        {
            asset.Value.Destroy();
        }
        mAnimationAssets.Clear();
    }
}
