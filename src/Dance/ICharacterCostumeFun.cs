using System.Collections.Generic;
using Common;
using Dance.Behavior;
using UnityEngine;

namespace Dance
{
    /// <summary>
    /// A character that costume pieces (PlayerCostumeBase.PutOn) are put on: bones are found by
    /// name through GetBone or BoneCollectDic, CostumeSmrList holds the renderers of the worn
    /// pieces, and the leg materials are kept for the sock and skin pieces.
    /// </summary>
    public interface ICharacterCostumeFun
    {
        GameObject gameObject { get; set; }
        Transform transform { get; set; }
        Color32 SkinColor { get; set; }
        Dictionary<string, Transform> BoneCollectDic { get; }
        List<DynamicBoneCollider> BoneColliderList { get; }
        List<SkinnedMeshRenderer> CostumeSmrList { get; }
        Transform FootTrans { get; }
        bool IsOpenOptimize { get; set; }
        bool IsPlayVehicleEffect { get; set; }
        MaterialAssetItem g_leg_materialAsset { get; set; }
        MaterialAssetItem sock_leg_materialAsset { get; set; }
        CharacterStateController stateController { get; set; }
        Transform GetBone(string boneName);
        void SetSkinColor(Color32 _color);
        void SetSmrFace(SkinnedMeshRenderer smr, bool isStatic);
    }
}
