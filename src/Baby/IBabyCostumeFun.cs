/*
 * Declares what an object that dresses a baby model must expose: its Unity object and transform, a
 * bone lookup by name, the costume skinned mesh renderers, skin color and a state controller. It
 * also needs calls to recolor skin, refresh a face renderer and recheck the animation state.
 */
using UnityEngine;
using Baby;
using System.Collections.Generic;
using Baby.Behavior;

namespace Baby
{
    public interface IBabyCostumeFun
    {
        GameObject gameObject { get; set; }
        Transform transform { get; set; }
        Color32 SkinColor { get; set; }
        Dictionary<string, Transform> BoneCollectDic { get; } //骨骼们
        List<SkinnedMeshRenderer> CostumeSmrList { get; } //服饰列表
        BabyStateController StateController { get; set; } //状态控制器
        bool isStatic { get; set; } //是静态吗
        Transform GetBone(string boneName);
        void SetSkinColor(Color32 _color);
        bool IsOpenOptimize { get; set; }
        void ResetFaceSmr(SkinnedMeshRenderer smr, bool isStatic); //表情脸刷新
        void CheckAndChangeAnimState();
    }
}
