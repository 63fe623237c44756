/*
 * Defines a baby animation emotion row and the asset that Init loads. The row names an animation
 * and an emotion for a baby and sex, with frame count, frame ratio and begin and end frames.
 */
#pragma warning disable
using UnityEngine;
[System.Serializable]
public class Item_t_baby_anim_emotion
{
    public uint f_BabyID;
    public string f_AnimName;
    public byte f_Sex;
    public string f_EmotionName;
    public byte f_Dynamic;
    /// <summary>
    /// Frame count and ratio are bytes (0 to 255), while the begin and end frames are ushort.
    /// </summary>
    public byte f_FrameCount;
    public byte f_FrameRatio;
    public ushort f_BeginFrame;
    public ushort f_EndFrame;
}
public class Config_t_baby_anim_emotion: ScriptableObject
{
    public Item_t_baby_anim_emotion[] Array;

    public static Config_t_baby_anim_emotion Singleton { get; private set; }

    public static void Init()
    {
        LoadFromBundle();
    }

    static void LoadFromBundle()
    {
        var asset = new Common.NormalAssetItem("data/t_baby_anim_emotion.u");

        asset.Load(() => {
            Singleton = asset.AssetObj as Config_t_baby_anim_emotion;
            asset.Release();
        });
    }
}
