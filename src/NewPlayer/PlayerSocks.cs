/*
 * Sock costume that works in one of two modes picked from the configured model name: a name
 * starting with 't_' means two textures painted onto the owner's leg material, any other name a
 * skinned sock model with its own physics bones and effects. Load counts finished asset loads in
 * curLoadNum against needLoadCount and fires loadCallback once they match; PutOn requires that
 * completion. Wearing a model sock clones it under the owner, rebuilds the configured bone chains,
 * binds its meshes to the owner's bones and attaches effects; in both modes ChangeMaterial then
 * swaps every owner renderer whose material name contains 'leg_1' to the sock material. PutOff
 * undoes these steps and restores the leg material.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ClientData;
using Common;
using Dance;

namespace NewPlayer
{
    public class PlayerSocks : PlayerCostumeBase
    {
        //类型枚举
        public enum SockType
        {
            Model,      //模型
            Texture     //贴图
        } 

        /// <summary>
        /// Fixed by the constructor and decides which asset fields exist: socksAsset for Model, the
        /// two image assets for Texture.
        /// </summary>
        private SockType sockType;      //类型
        private SocksAssetItem socksAsset;     //袜子素材
        private MainImageAssetItem imageAsset;  //袜子贴图
        private MainImageAssetItem imageAsset_A;//袜子Alpha图
        /// <summary>
        /// Both material assets are borrowed from the owner at PutOn and dropped at PutOff; this
        /// class never destroys them.
        /// </summary>
        private MaterialAssetItem leg_material_asset;   //腿贴皮材质
        private MaterialAssetItem sock_material_asset;   //袜子材质
        /// <summary>
        /// Keyed by effect name, so an effect listed twice in the cloth config is loaded only once.
        /// </summary>
        private Dictionary<string, EffectAssetItem> effectAssets = new Dictionary<string, EffectAssetItem>();//特效素材字典
        /// <summary>
        /// needLoadCount and curLoadNum gate completion: texture mode waits for two image
        /// callbacks, model mode for one call made after every effect has loaded.
        /// </summary>
        private ushort needLoadCount;//需要加载的数量
        private ushort curLoadNum;//加载已完成数量
        private int needEffectCount;//需要加载的特效数量
        private int loadEffectCount;//加载已完成的特效数量
        private SkinnedMeshRenderer[] allSmr;//衣服身上所有蒙皮
        /// <summary>
        /// One DynamicBone component per configured chain, keyed by the name of the chain's top
        /// bone.
        /// </summary>
        private Dictionary<string, DynamicBone> dynamicBoneDic = new Dictionary<string, DynamicBone>();
        /// <summary>
        /// Every bone transform this sock created, so PutOff removes exactly those names from the
        /// owner's BoneCollectDic.
        /// </summary>
        private Dictionary<string, Transform> createBoneDic = new Dictionary<string, Transform>();
        /// <summary>
        /// Effect instances that exist while worn; SwitchOptimize toggles them and PutOff destroys
        /// them.
        /// </summary>
        private List<GameObject> effectList = new List<GameObject>();

        public PlayerSocks(uint _itemID, Sex_Type _sexType)
            : base(_itemID, _sexType)
        {
            CostumeType = eCostumeType.Cloth;
            // Example: model 't_sock01' loads the images 't_sock01' and 't_sock01_a'; a name
            // without the prefix is loaded as a cloth model.
            if (equipConfig.f_Model.StartsWith("t_"))
            {
                sockType = SockType.Texture;
                imageAsset = new MainImageAssetItem(ImageAssetHelp.Subfolder_Socks, equipConfig.f_Model, true, false);
                imageAsset_A = new MainImageAssetItem(ImageAssetHelp.Subfolder_Socks, equipConfig.f_Model + "_a", true, false);
            }
            else
            {
                sockType = SockType.Model;
                socksAsset = new SocksAssetItem(ModelAssetHelp.SubFolder_Cloth, equipConfig.f_Model);
            }
        }

        //加载
        protected override void Load()
        {
            // The counter is reset on each Load so a repeated load counts from zero.
            curLoadNum = 0;
            if (sockType == SockType.Model)
            {
                needLoadCount = 1;
                // Model mode is chained: the sock asset loads first, then its effects in
                // loadEffect, and only then loadComplete runs.
                socksAsset.Load(loadEffect);
            }
            else
            {
                needLoadCount = 2;
                imageAsset.Load(loadComplete);
                imageAsset_A.Load(loadComplete);
            }
        }
        //加载特效素材
        private void loadEffect()
        {
            // Effect names come from the loaded cloth config, which is why this runs only after
            // socksAsset has finished.
            for (int i = 0; i < socksAsset.ClothConfig.Effects.Length; i++)
            {
                EffectAssetItem eai = new EffectAssetItem(EffectAssetHelp.Subfolder_Cloth, socksAsset.ClothConfig.Effects[i].EffectName);
                effectAssets[socksAsset.ClothConfig.Effects[i].EffectName] = eai;
            }
            // Counts distinct names: effects 'a', 'b', 'a' give needEffectCount 2. With no
            // effects, completion is reported at once (curLoadNum 0 becomes 1, matching
            // needLoadCount 1).
            needEffectCount = effectAssets.Count;
            loadEffectCount = 0;
            if (needEffectCount > 0)
            {
                Dictionary<string, EffectAssetItem>.Enumerator eTor = effectAssets.GetEnumerator();
                while (eTor.MoveNext())
                {
                    eTor.Current.Value.Load(loadEffectHandle);
                }
            }
            else
            {
                loadComplete();
            }
        }
        //单个特效素材加载完成回调
        private void loadEffectHandle()
        {
            // Only the callback that brings the count to needEffectCount reports completion;
            // curLoadNum and needLoadCount are reset to 0 and 1 so the single loadComplete call
            // finishes the load.
            loadEffectCount++;
            if (loadEffectCount == needEffectCount)
            {
                curLoadNum = 0;
                needLoadCount = 1;
                loadComplete();
            }
        }
        //加载完成回调
        private void loadComplete()
        {
            // Texture example: the first image callback makes curLoadNum 1 of 2 and returns; the
            // second makes it 2 and fires loadCallback.
            curLoadNum++;
            if (needLoadCount == curLoadNum)
            {
                IsLoadComplete = true;
                if (loadCallback != null)
                {
                    loadCallback();
                }
            }
        }
        //穿上
        public override void PutOn(ICharacterCostumeFun player)
        {
            // Requires a player, a finished load and not being worn yet. The bone chains are built
            // before setRenderBones, which resolves mesh bones by name through owner.GetBone.
            if (player != null && IsLoadComplete && !IsPutOn)
            {
                owner = player;
                if (sockType == SockType.Model)
                {
                    createModel();
                    createDynamicBone();
                    setRenderBones();
                    createEffect();
                    SwitchOptimize();
                    CheckObjActiveState();
                }
                // The material assets are taken from the owner before ChangeMaterial reads
                // sock_material_asset.
                leg_material_asset = owner.g_leg_materialAsset;
                sock_material_asset = owner.sock_leg_materialAsset;
            }
            // Runs even when the guard above rejected the call; ChangeMaterial checks IsPutOn
            // itself, so on a sock already worn it reapplies the sock material.
            ChangeMaterial(true);
        }
        //脱下
        public override void PutOff()
        {
            if (IsPutOn)
            {
                if (sockType == SockType.Model)
                {
                    if (allSmr != null)
                    {
                        // Renderers are removed first, so the ChangeMaterial(false) call below
                        // touches only the owner's remaining costume renderers.
                        for (int i = 0; i < allSmr.Length; i++)
                        {
                            owner.CostumeSmrList.Remove(allSmr[i]);
                        }
                        allSmr = null;
                    }
                    for (int i = 0; i < effectList.Count; i++)
                    {
                        GameObject.Destroy(effectList[i]);
                    }
                    effectList.Clear();
                    // Only names this sock created are removed from the owner's bone lookup.
                    Dictionary<string, Transform>.Enumerator cbTor = createBoneDic.GetEnumerator();
                    while (cbTor.MoveNext())
                    {
                        if (owner.BoneCollectDic.ContainsKey(cbTor.Current.Key))
                        {
                            owner.BoneCollectDic.Remove(cbTor.Current.Key);
                        }
                    }
                    createBoneDic.Clear();
                    Dictionary<string, DynamicBone>.Enumerator eTor = dynamicBoneDic.GetEnumerator();
                    while (eTor.MoveNext())
                    {
                        // Destroying each chain's top object also removes the bones beneath it;
                        // the DynamicBone component on the owner is destroyed separately.
                        GameObject.Destroy(eTor.Current.Value.m_Root.gameObject);
                        GameObject.Destroy(eTor.Current.Value);
                    }
                    dynamicBoneDic.Clear();
                    if (CostumeObj != null)
                    {
                        UnityEngine.Object.Destroy(CostumeObj);
                        CostumeObj = null;
                    }
                }
                // Called before owner is cleared because ChangeMaterial walks
                // owner.CostumeSmrList.
                ChangeMaterial(false);
                owner = null;
                leg_material_asset = null;
                sock_material_asset = null;
            }
        }

        //开启/关闭优化
        public override void SwitchOptimize()
        {
            // Only the effects follow the optimize flag; the sock model itself stays visible.
            if (IsLoadComplete && IsPutOn)
            {
                for (int i = 0; i < effectList.Count; i++)
                {
                    effectList[i].SetActive(!owner.IsOpenOptimize);
                }
            }
        }

        //销毁
        public override void Destroy()
        {
            // PutOff removes instances and bones first; then the assets loaded for the active mode
            // are released.
            PutOff();
            if (sockType == SockType.Model)
            {
                Dictionary<string, EffectAssetItem>.Enumerator eTor = effectAssets.GetEnumerator();
                while (eTor.MoveNext())
                {
                    eTor.Current.Value.Destroy();
                }
                effectAssets.Clear();

                socksAsset.Destroy();
            }
            else if (sockType == SockType.Texture)
            {
                imageAsset.Destroy();
                imageAsset_A.Destroy();
            }
        }

        //创建模型
        private void createModel()
        {
            CostumeObj = (GameObject)UnityEngine.Object.Instantiate(socksAsset.Prefab);
            // Strips Unity's seven-character (Clone) suffix from the copy's name.
            CostumeObj.name = CostumeObj.name.Substring(0, CostumeObj.name.Length - 7);
            CostumeObj.transform.parent = owner.transform;
            CostumeObj.transform.localScale = Vector3.one;
            CostumeObj.transform.localPosition = Vector3.zero;
            // The sock sits at the owner's origin, turned 270 degrees around X relative to the
            // owner.
            CostumeObj.transform.localEulerAngles = new Vector3(270f, 0f, 0f);
            CommonFunc.SetLayer(CostumeObj, owner.gameObject.layer);
        }
        //创建衣服物理骨骼
        private void createDynamicBone()
        {
            for (int i = 0; i < socksAsset.ClothConfig.DynamicBones.Length; i++)
            {
                DynamicBoneElement db_element = socksAsset.ClothConfig.DynamicBones[i];
                // An existing bone with the chain's root name is replaced: names of its direct
                // children are removed from both lookups (deeper descendants are not visited), it
                // is detached so it leaves the owner's hierarchy at once, then destroyed, since
                // Unity's Destroy takes effect only later in the frame.
                Transform rootTrans = owner.GetBone(db_element.RootBone);
                if (rootTrans != null)
                {
                    foreach (Transform tsf in rootTrans)
                    {
                        string tName = tsf.name;
                        if (owner.BoneCollectDic.ContainsKey(tName))
                        {
                            owner.BoneCollectDic.Remove(tName);
                        }
                        if (createBoneDic.ContainsKey(tName))
                        {
                            createBoneDic.Remove(tName);
                        }
                    }
                    rootTrans.parent = null;
                    UnityEngine.Object.Destroy(rootTrans.gameObject);
                }
                
                // The chain's root must appear in its own Bones list; the builder below reads
                // rootBoneInfo's fields directly.
                BoneInfo rootBoneInfo = getBoneInfoFromList(db_element.RootBone, db_element.Bones);
                Transform topTrans = createDynamicBone(db_element, rootBoneInfo);
                // The component goes on the owner's object, not the sock, and shares the owner's
                // collider list, so the chain collides with the character's colliders.
                DynamicBone db = owner.gameObject.AddComponent<DynamicBone>();
                db.m_Root = topTrans;
                db.m_Radius = db_element.m_Radius;
                db.m_Damping = db_element.m_Damping;
                db.m_Elasticity = db_element.m_Elasticity;
                db.m_Stiffness = db_element.m_Stiffness;
                db.m_Inert = db_element.m_Inert;
                db.m_Colliders = owner.BoneColliderList;
                dynamicBoneDic[topTrans.name] = db;
            }
        }
        //从List中查找BoneInfo
        private BoneInfo getBoneInfoFromList(string findName, List<BoneInfo> list)
        {
            // Linear search returning the first BoneInfo with the name, or null when none matches.
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].BoneName.Equals(findName))
                {
                    return list[i];
                }
            }
            return null;
        }
        //创建衣服的动态骨骼
        private Transform createDynamicBone(DynamicBoneElement db_element, BoneInfo rootBoneInfo)
        {
            // Depth-first: this bone is created, registered under its name in both lookups and
            // placed under the owner's bone named by RootName, then its children are built, so
            // each parent exists before its children are created.
            GameObject tsfObj = new GameObject(rootBoneInfo.BoneName);
            Transform parent = owner.GetBone(rootBoneInfo.RootName);
            owner.BoneCollectDic[rootBoneInfo.BoneName] = tsfObj.transform;

            createBoneDic[rootBoneInfo.BoneName] = tsfObj.transform;

            tsfObj.transform.parent = parent;
            tsfObj.transform.localScale = Vector3.one;
            tsfObj.transform.localPosition = rootBoneInfo.LocalPos;
            tsfObj.transform.localEulerAngles = rootBoneInfo.LocalEuler;
            tsfObj.layer = owner.gameObject.layer;
            for (int i = 0; i < rootBoneInfo.ChildList.Count; i++)
            {
                BoneInfo child = getBoneInfoFromList(rootBoneInfo.ChildList[i], db_element.Bones);
                if (child != null)
                {
                    createDynamicBone(db_element, child);
                }
                else
                {
                    // A child name missing from Bones is logged and skipped, and its subtree is
                    // not built.
                    Debug.LogWarning("createDynamicBone warning. DynamicBone Root:" + db_element.RootBone+" not include bone:"+ rootBoneInfo.ChildList[i]);
                }
            }
            return tsfObj.transform;
        }
        //设置衣服蒙皮的骨骼列表
        private void setRenderBones()
        {
            if (CostumeObj == null)
            {
                return;
            }
            // Each renderer is also added to owner.CostumeSmrList, which ChangeMaterial scans and
            // PutOff later cleans up.
            allSmr = CostumeObj.GetComponentsInChildren<SkinnedMeshRenderer>();
            for (int i = 0; i < allSmr.Length; i++)
            {
                SkinnedMeshRenderer skin_mesh = allSmr[i];
                owner.CostumeSmrList.Add(skin_mesh);
                skin_mesh.receiveShadows = false;
                skin_mesh.updateWhenOffscreen = true;
                // Bindings are looked up by the renderer's object name plus '_bone'; a mesh object
                // named 'sock_mesh' uses the entry 'sock_mesh_bone'.
                string key = skin_mesh.gameObject.name + "_bone";
                if (socksAsset.SkinnedInfoDics.ContainsKey(key))
                {
                    List<Transform> tsl = new List<Transform>();
                    SkinnedInfo sinfo = socksAsset.SkinnedInfoDics[key];
                    for (int j = 0; j < sinfo.BoneNames.Length; j++)
                    {
                        // Bones are resolved by name on the owner; a missing one is logged and
                        // left out of the array.
                        Transform bt = owner.GetBone(sinfo.BoneNames[j]);
                        if (bt != null)
                        {
                            tsl.Add(bt);
                        }
                        else
                        {
                            Debug.LogWarning("setRenderBones warning. can't find cloth bone:"+ sinfo.BoneNames[j]);
                        }
                    }
                    skin_mesh.bones = tsl.ToArray();
                    Transform rt = owner.GetBone(sinfo.RootBone);
                    // rootBone changes only when the named root exists; otherwise the prefab's
                    // value stays.
                    if (rt != null)
                    {
                        skin_mesh.rootBone = rt;
                    }
                }
                else
                {
                    Debug.LogWarning("setRenderBones warning. can't find render skinned info:" + key+", cloth asset:"+socksAsset.Name);
                }
            }
        }
        //创建衣服的特殊效果
        private void createEffect()
        {
            // Effects are created only when the item config allows them.
            if (equipConfig.f_CanEffect == 0)
            {
                return;
            }
            // For this item id the config's effect array is replaced with an empty one, so the
            // loop below creates nothing.
            if (ItemID == 288662)
            {
                socksAsset.ClothConfig.Effects = new EffectElement[0];
            }
            for (int i = 0; i < socksAsset.ClothConfig.Effects.Length; i++)
            {
                EffectElement ef_element = socksAsset.ClothConfig.Effects[i];
                // Effects whose asset is not in effectAssets are skipped.
                if (effectAssets.ContainsKey(ef_element.EffectName))
                {
                    GameObject effectObj = (GameObject)UnityEngine.Object.Instantiate(effectAssets[ef_element.EffectName].Prefab);
                    effectList.Add(effectObj);
                    // 'root' attaches to the owner itself, 'Bip002' to the owner's FootTrans, any
                    // other name to that bone, falling back to the owner with a warning.
                    if (ef_element.RootName.Equals("root"))
                    {
                        effectObj.transform.parent = owner.transform;
                    }
                    else if (ef_element.RootName.Equals("Bip002"))
                    {
                        effectObj.transform.parent = owner.FootTrans;
                    }
                    else
                    {
                        Transform rootBone = owner.GetBone(ef_element.RootName);
                        if (rootBone != null)
                        {
                            effectObj.transform.parent = rootBone;
                        }
                        else
                        {
                            Debug.LogWarning("找不到特效的根节点. effect:" + ef_element.EffectName + ", root:" + ef_element.RootName);
                            effectObj.transform.parent = owner.transform;
                        }
                    }
                    // The configured offset and rotation apply relative to whichever parent was
                    // chosen.
                    effectObj.transform.localScale = Vector3.one;
                    effectObj.transform.localPosition = ef_element.LocalOffset;
                    effectObj.transform.localEulerAngles = ef_element.LocalEuler;
                    CommonFunc.SetLayer(effectObj, owner.gameObject.layer);
                }
            }
        }
        
        /// <summary>
        /// 袜子材质修改
        /// </summary>
        /// <param name="isSock">true：袜子材质，false：皮肤材质</param>
        public void ChangeMaterial(bool isSock)
        {
            // Does nothing unless worn. Only renderers whose shared material name contains 'leg_1'
            // are changed.
            if (IsPutOn)
            {
                for (int i = 0; i < owner.CostumeSmrList.Count; i++)
                {
                    if (owner.CostumeSmrList[i].sharedMaterial != null && owner.CostumeSmrList[i].sharedMaterial.name.Contains("leg_1"))
                    {
                        if (isSock)
                        {
                            // Sock mode gives each matching renderer a property block with the
                            // skin color and the main and mask textures, taken from the image pair
                            // or the sock asset, so per-renderer values live in the block rather
                            // than in the material.
                            owner.CostumeSmrList[i].material = sock_material_asset.material;

                            MaterialPropertyBlock mpb = new MaterialPropertyBlock();
                            mpb.Clear();
                            mpb.SetColor("_Color", owner.SkinColor);
                            if (sockType == SockType.Texture)
                            {
                                mpb.SetTexture("_MainTex", imageAsset.TexObject);
                                mpb.SetTexture("_MainTexMask", imageAsset_A.TexObject);
                            }
                            else
                            {
                                mpb.SetTexture("_MainTex", socksAsset.texture);
                                mpb.SetTexture("_MainTexMask", socksAsset.texture_a);
                            }
                            owner.CostumeSmrList[i].SetPropertyBlock(mpb);
                        }
                        else
                        {
                            // Skin mode puts back the owner's leg material tinted with the skin
                            // color, and the block sets no textures.
                            owner.CostumeSmrList[i].material = leg_material_asset.material;
                            MaterialPropertyBlock mpb = new MaterialPropertyBlock();
                            mpb.Clear();
                            mpb.SetColor("_Color", owner.SkinColor);
                            owner.CostumeSmrList[i].SetPropertyBlock(mpb);
                        }
                    }
                }
            }
        }
    }
}
