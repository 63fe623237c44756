/*
 * Loads a cloth model and its effects for a baby, then builds them onto the owner when the costume
 * is put on. Putting on instantiates the model, replaces owner bones with configured dynamic bone
 * chains, binds the skinned meshes to owner bones by name and spawns effects. Loading happens in
 * two stages: first the cloth asset, then each distinct effect it lists, with a counter deciding
 * when IsLoadComplete is set and the stored callback fires. PutOff removes what PutOn added and
 * clears owner. Destroy calls PutOff and then releases the loaded assets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common;

namespace Baby
{
    public class BabyCloth : BabyCostumeBase
    {
        /// <summary>
        /// Created on the first Load and kept until Destroy; once it exists, Load does not start
        /// loading again.
        /// </summary>
        private ClothAssetItem mClothAsset;

        /// <summary>
        /// Keyed by effect name, so an effect listed twice is loaded once. needEffectCount and
        /// loadEffectCount track how many of these loads have reported back.
        /// </summary>
        private Dictionary<string, EffectAssetItem> effectAssets = new Dictionary<string, EffectAssetItem>();
        private int needEffectCount;
        private int loadEffectCount;

        /// <summary>
        /// Records what PutOn adds to the owner so PutOff can undo it. dynamicBoneDic holds the
        /// DynamicBone components keyed by root bone name. createBoneDic holds every bone object
        /// created, keyed by name; each one is also registered in the owner's BoneCollectDic.
        /// </summary>
        private Dictionary<string, DynamicBone> dynamicBoneDic = new Dictionary<string, DynamicBone>();
        private Dictionary<string, Transform> createBoneDic = new Dictionary<string, Transform>();

        /// <summary>
        /// Filled by setRenderBones: allSmr holds the meshes added to the owner's CostumeSmrList,
        /// and faceSmr holds the mesh handed to ResetFaceSmr for face items.
        /// </summary>
        private SkinnedMeshRenderer[] allSmr;
        private SkinnedMeshRenderer faceSmr;
        private List<GameObject> effectList = new List<GameObject>();

        public BabyCloth(uint _itemID, ClientData.Sex_Type _sexType) : base(_itemID, _sexType)
        {
            CostumeType = NewPlayer.eCostumeType.Cloth;
        }

        /// <summary>
        /// Called by BeginLoad after it stores loadCallback. A second BeginLoad while loading is
        /// still running replaces the stored callback and starts nothing new, so only the latest
        /// callback fires when loading finishes.
        /// </summary>
        protected override void Load()
        {
            if (mClothAsset == null)
            {
                mClothAsset = new ClothAssetItem(ModelAssetHelp.SubFolder_BabyCloth, equipConfig.f_Model);
                mClothAsset.Load(LoadClothAssetComplete);
            }
            else
            {
                if (IsLoadComplete && loadCallback != null)
                {
                    loadCallback();
                }
            }
        }

        private void LoadClothAssetComplete()
        {
            // This runs only after the cloth asset has loaded, because the effect list comes from
            // its ClothConfig.
            for (int i = 0; i < mClothAsset.ClothConfig.Effects.Length; ++i)
            {
                EffectAssetItem item = new EffectAssetItem(EffectAssetHelp.Subfolder_Cloth, mClothAsset.ClothConfig.Effects[i].EffectName);
                // Indexer assignment overwrites instead of adding, so effects [A, B, A] give two
                // entries and needEffectCount becomes 2.
                effectAssets[mClothAsset.ClothConfig.Effects[i].EffectName] = item;
            }
            needEffectCount = effectAssets.Count;
            loadEffectCount = 0;
            // With no effects, completion is signalled at once; otherwise each effect load reports
            // back through loadEffectHandle.
            if (needEffectCount > 0)
            {
                foreach (var kvp in effectAssets)
                {
                    kvp.Value.Load(loadEffectHandle);
                }
            }
            else
            {
                loadComplete();
            }
        }

        /// <summary>
        /// Counts finished effect loads. Completion fires only on the call that makes
        /// loadEffectCount equal to needEffectCount, for example the second call when two effects
        /// are needed.
        /// </summary>
        private void loadEffectHandle()
        {
            ++loadEffectCount;
            if (loadEffectCount == needEffectCount)
            {
                loadComplete();
            }
        }

        private void loadComplete()
        {
            IsLoadComplete = true;
            if (loadCallback != null)
            {
                loadCallback();
            }
        }


        /// <summary>
        /// PutOff runs first because it still needs the owner and the instantiated objects. The
        /// loaded effect and cloth assets are released after that.
        /// </summary>
        public override void Destroy()
        {
            base.Destroy();
            PutOff();
            foreach (var kvp in effectAssets)
            {
                kvp.Value.Destroy();
            }
            effectAssets.Clear();
            if (mClothAsset != null)
            {
                mClothAsset.Destroy();
                mClothAsset = null;
            }
        }


        /// <summary>
        /// Does nothing unless loading is complete and the costume is not already worn. owner is
        /// set first because every later step uses it. The model must exist before setRenderBones
        /// reads CostumeObj, and dynamic bones are built before the meshes are bound to bones by
        /// name. SwitchOptimize runs last to set the new effects' initial visibility.
        /// </summary>
        public override void PutOn(IBabyCostumeFun baby)
        {
            if (baby != null && IsLoadComplete && IsPutOn == false)
            {
                owner = baby;
                createModel();
                createDynamicBone();
                setRenderBones();
                createEffect();
                SwitchOptimize();
            }
        }

        /// <summary>
        /// Effects are shown only while the owner's IsOpenOptimize is false. The call does nothing
        /// unless the costume is loaded and worn.
        /// </summary>
        public override void SwitchOptimize()
        {
            if (IsLoadComplete && IsPutOn)
            {
                for (int i = 0; i < effectList.Count; ++i)
                {
                    effectList[i].SetActive(!owner.IsOpenOptimize);
                }
            }
        }

        /// <summary>
        /// Undoes PutOn and finally clears owner, which makes IsPutOn false. Calling it on a
        /// costume that is not worn does nothing.
        /// </summary>
        public override void PutOff()
        {
            if (IsPutOn)
            {
                if (faceSmr != null)
                {
                    // For a static owner, setRenderBones passed null instead of the face mesh, so
                    // no reset is requested here.
                    if (!owner.isStatic)
                    {
                        owner.ResetFaceSmr(null, true);
                    }
                    faceSmr = null;
                }
                if (allSmr != null)
                {
                    for (int i = 0; i < allSmr.Length; ++i)
                    {
                        owner.CostumeSmrList.Remove(allSmr[i]);
                    }
                    allSmr = null;
                }
                for (int i = 0; i < effectList.Count; ++i)
                {
                    GameObject.Destroy(effectList[i]);
                }
                effectList.Clear();
                // Only the bone names this cloth created are removed from the owner's collection.
                foreach (var kvp in createBoneDic)
                {
                    if (owner.BoneCollectDic.ContainsKey(kvp.Key))
                    {
                        owner.BoneCollectDic.Remove(kvp.Key);
                    }
                }
                createBoneDic.Clear();
                foreach (var kvp in dynamicBoneDic)
                {
                    // m_Root is the root of the created bone chain, and destroying it also
                    // destroys its child bones. The component on the owner is destroyed
                    // separately.
                    GameObject.Destroy(kvp.Value.m_Root.gameObject);
                    GameObject.Destroy(kvp.Value);
                }
                dynamicBoneDic.Clear();
                if (CostumeObj != null)
                {
                    GameObject.Destroy(CostumeObj);
                    CostumeObj = null;
                }
                owner = null;
            }
        }

        private void createModel()
        {
            CostumeObj = (GameObject.Instantiate(mClothAsset.Prefab) as GameObject);
            // Example: "shirt(Clone)" has length 12, and Substring(0, 5) leaves "shirt".
            CostumeObj.name = CostumeObj.name.Substring(0, CostumeObj.name.Length - 7); // 移除 (Clone) , len = 7;
            CostumeObj.transform.parent = owner.transform;
            CostumeObj.transform.localScale = Vector3.one;
            CostumeObj.transform.localPosition = Vector3.zero;
            CostumeObj.transform.localEulerAngles = new Vector3(270, 0, 0);   
            CommonFunc.SetLayer(CostumeObj, owner.gameObject.layer);
        }

        /// <summary>
        /// For each configured chain, any existing owner bone with the chain's root name is removed
        /// and rebuilt from the config. The rebuilt chain is then driven by a new DynamicBone
        /// component on the owner's GameObject.
        /// </summary>
        private void createDynamicBone()
        {
            //创建骨骼
            for (int i = 0; i < mClothAsset.ClothConfig.DynamicBones.Length; ++i)
            {
                DynamicBoneElement info = mClothAsset.ClothConfig.DynamicBones[i];
                //移除需要替换原来的骨骼
                Transform rootBone = owner.GetBone(info.RootBone);
                if (rootBone != null)
                {
                    // Only the direct children of the old bone are dropped from the name
                    // collections, because a foreach over a Transform does not descend further.
                    foreach (Transform child in rootBone)
                    {
                        string boneName = child.name;
                        if (owner.BoneCollectDic.ContainsKey(boneName))
                        {
                            owner.BoneCollectDic.Remove(boneName);
                        }
                        if (createBoneDic.ContainsKey(boneName))
                        {
                            createBoneDic.Remove(boneName);
                        }
                    }

                    // GameObject.Destroy only takes effect at the end of the frame, so detaching
                    // first takes the old bone out from under its parent at once. It then no
                    // longer sits beside the replacement created below.
                    rootBone.parent = null;
                    GameObject.Destroy(rootBone.gameObject);
                }
                // The chain root's own BoneInfo is found by name in the chain's bone list.
                BoneInfo boneConfig = getBoneInfoFromList(info.RootBone, info.Bones);
                Transform boneRoot = createDynamicBone(info, boneConfig);
                //添加动态骨骼组件
                DynamicBone db = owner.gameObject.AddComponent<DynamicBone>();
                db.m_Root = boneRoot;
                db.m_Radius = info.m_Radius;
                db.m_Damping = info.m_Damping;
                db.m_Elasticity = info.m_Elasticity;
                db.m_Stiffness = info.m_Stiffness;
                db.m_Inert = info.m_Inert;
                db.m_Colliders = null;
                // Keyed by root name, so if two chains share a root name the dictionary keeps only
                // the later component.
                dynamicBoneDic[boneRoot.name] = db;
            }
        }

        /// <summary>
        /// Recursively creates an empty GameObject for a bone and each of its configured children.
        /// Each object is parented under the owner bone named by its RootName and given the stored
        /// local position and rotation. Returns the object for the bone passed in.
        /// </summary>
        private Transform createDynamicBone(DynamicBoneElement db_element, BoneInfo rootBoneInfo)
        {
            //根据role现有骨骼结构的格式创建骨骼对象
            GameObject boneObj = new GameObject(rootBoneInfo.BoneName);
            Transform rootBone = owner.GetBone(rootBoneInfo.RootName);
            // The new bone is recorded under its name in both collections before its children are
            // created.
            owner.BoneCollectDic[rootBoneInfo.BoneName] = boneObj.transform;
            createBoneDic[rootBoneInfo.BoneName] = boneObj.transform;
            boneObj.transform.parent = rootBone;
            boneObj.transform.localScale = Vector3.one;
            boneObj.transform.localPosition = rootBoneInfo.LocalPos;
            boneObj.transform.localEulerAngles = rootBoneInfo.LocalEuler;
            boneObj.layer = owner.gameObject.layer;
            // Child names missing from the chain's list are logged and skipped, so a partly
            // configured chain still builds what it can.
            for (int i = 0; i < rootBoneInfo.ChildList.Count; ++i)
            {
                BoneInfo childBoneInfo = getBoneInfoFromList(rootBoneInfo.ChildList[i], db_element.Bones);
                if (childBoneInfo != null)
                {
                    createDynamicBone(db_element, childBoneInfo);
                }
                else
                {
                    Debug.LogWarning("createDynamicBone warning. DynamicBone Root:" + db_element.RootBone + " not include bone:" + rootBoneInfo.ChildList[i]);
                }
            }
            return boneObj.transform;
        }

        /// <summary>
        /// Linear search that returns the first BoneInfo whose name matches exactly and
        /// case-sensitively, or null when none does.
        /// </summary>
        private BoneInfo getBoneInfoFromList(string findName, List<BoneInfo> list)
        {
            for (int i = 0; i < list.Count; ++i)
            {
                if (list[i].BoneName.Equals(findName))
                {
                    return list[i];
                }
            }
            return null;
        }

        //换role的骨骼（绑定了角色的骨骼，并替换角色身上的原来的没有换装之前的骨骼）
        private void setRenderBones()
        {
            // Binds each skinned mesh of the model to owner bones, using the bone names stored in
            // the cloth asset's SkinnedInfoDics.
            if (CostumeObj == null)
            {
                return;
            }
            // GetComponentsInChildren without arguments skips inactive objects, so meshes on
            // inactive children are neither bound nor tracked.
            allSmr = CostumeObj.GetComponentsInChildren<SkinnedMeshRenderer>();
            for (int i = 0; i < allSmr.Length; ++i)
            {
                SkinnedMeshRenderer smr = allSmr[i];
                
                // For face items each mesh becomes faceSmr, so with several meshes the last one
                // wins. Static owners get ResetFaceSmr(null, true). Other owners get the mesh,
                // with the flag true only when f_FaceType is 1.
                if (ItemType == ClientData.ItemCloth_3rdType.Face)
                {
                    faceSmr = smr;
                    if (owner.isStatic)
                    {
                        owner.ResetFaceSmr(null, true);
                    }
                    else
                    {
                        owner.ResetFaceSmr(smr, EquipConfig.f_FaceType == 1);
                    }
                }
                owner.CostumeSmrList.Add(smr);
                smr.receiveShadows = false;
                smr.updateWhenOffscreen = true;
                // The lookup key is the mesh object's name plus "_bone", so a mesh named "body"
                // uses "body_bone".
                string bone_key = smr.gameObject.name + "_bone";
                if (mClothAsset.SkinnedInfoDics.ContainsKey(bone_key))
                {
                    List<Transform> boneList = new List<Transform>();
                    SkinnedInfo skin_info = mClothAsset.SkinnedInfoDics[bone_key];
                    for (int j = 0; j < skin_info.BoneNames.Length; ++j)
                    {
                        var bone = owner.GetBone(skin_info.BoneNames[j]);
                        // Missing bones are left out with a warning, so the array assigned below
                        // can be shorter than BoneNames.
                        if (bone != null)
                        {
                            boneList.Add(bone);
                        }
                        else
                        {
                            Debug.LogWarning("setRenderBones warning. can't find cloth bone:" + skin_info.BoneNames[j]);
                        }
                    }
                    smr.bones = boneList.ToArray();
                    Transform rootBone = owner.GetBone(skin_info.RootBone);
                    // The mesh keeps its existing rootBone when the configured one is not found.
                    if (rootBone != null)
                    {
                        smr.rootBone = rootBone;
                    }
                }
                else
                {
                    Debug.LogWarning("setRenderBones warning. can't find render skinned info:" + bone_key + ", cloth asset:" + mClothAsset.Name);
                }
            }
        }

        private void createEffect()
        {
            // Effects are loaded in any case, but they are instantiated only when f_CanEffect is
            // non-zero.
            if (equipConfig.f_CanEffect == 0)
            {
                return;
            }
            // Iterates the config list, not effectAssets, so an effect listed twice is
            // instantiated twice from the one loaded asset.
            for (int i = 0; i < mClothAsset.ClothConfig.Effects.Length; ++i)
            {
                EffectElement info = mClothAsset.ClothConfig.Effects[i];
                if (effectAssets.ContainsKey(info.EffectName))
                {
                    GameObject e_obj = (GameObject.Instantiate(effectAssets[info.EffectName].Prefab) as GameObject);
                    effectList.Add(e_obj);
                    // "root" means the owner's own transform. Any other name is looked up as a
                    // bone, with a fallback to the owner's transform and a warning.
                    if (info.RootName.Equals("root"))
                    {
                        e_obj.transform.parent = owner.transform;
                    }
                    else
                    {
                        Transform rootbone = owner.GetBone(info.RootName);
                        if (rootbone != null)
                        {
                            e_obj.transform.parent = rootbone;
                        }
                        else
                        {
                            Debug.LogWarning("找不到特效的根节点. effect:" + info.EffectName + ", root:" + info.RootName);
                            e_obj.transform.parent = owner.transform;
                        }
                    }
                    // Local values are set after parenting so that they are relative to the chosen
                    // parent.
                    e_obj.transform.localScale = Vector3.one;
                    e_obj.transform.localPosition = info.LocalOffset;
                    e_obj.transform.localEulerAngles = info.LocalEuler;
                    CommonFunc.SetLayer(e_obj, owner.gameObject.layer);
                }
            }
        }
    }
}
