/*
 * Loads a cloth prefab and its configured effect prefabs, then attaches them to an owning
 * character. The base BeginLoad stores a callback and calls Load, which starts the cloth asset
 * load. When that finishes, LoadClothAssetComplete requests one effect asset per distinct effect
 * name, and loadEffectHandle counts the completions until loadComplete sets IsLoadComplete and
 * fires the callback. PutOn needs that flag; it instantiates the model, rebuilds dynamic bones,
 * binds the skinned renderers to owner bones, spawns effects and applies dye and awaken colours.
 * PutOff removes what PutOn registered on the owner, destroys the spawned objects and clears
 * owner. Destroy also releases the asset items.
 */
using System.Collections.Generic;
using System;
using System.Diagnostics;
using UnityEngine;
using JallaRa.Network.Utility;
using ClientData;
using Modules.UI;
using Common;

namespace NewPlayer
{
    public class PlayerCloth : PlayerCostumeBase
    {
        /// <summary>
        /// Receives the Discolor component at the end of setDiscolor, after colours are applied;
        /// only the DiscolorCustomData constructor sets it.
        /// </summary>
        System.Action<Discolor> discolorScript;

        ClothAssetItem mClothAsset;
        /// <summary>
        /// Keyed by effect name, so config entries that share a name map to one asset. It is filled
        /// when the cloth loads, read by createEffect and released in Destroy.
        /// </summary>
        Dictionary<string, EffectAssetItem> effectAssets = new Dictionary<string, EffectAssetItem>();
        /// <summary>
        /// Keyed by the name of each rebuilt dynamic-bone root; PutOff destroys each root
        /// GameObject together with its component.
        /// </summary>
        Dictionary<string, DynamicBone> dynamicBoneDic = new Dictionary<string, DynamicBone>();
        /// <summary>
        /// Bone transforms this cloth created and added to owner.BoneCollectDic, so PutOff removes
        /// exactly those keys from the owner.
        /// </summary>
        Dictionary<string, Transform> createBoneDic = new Dictionary<string, Transform>();

        /// <summary>
        /// Effect instances spawned by createEffect; SwitchOptimize toggles them and PutOff
        /// destroys them.
        /// </summary>
        List<GameObject> effectList = new List<GameObject>();
        /// <summary>
        /// Set by Destroy and checked by the effect-load loop, so no further effect loads are
        /// requested once destruction has begun.
        /// </summary>
        private bool isDestory = false;
        /// <summary>
        /// Dye supplied from outside; when non-null, setDiscolor uses it instead of looking up the
        /// player's own dye.
        /// </summary>
        private JallaRa.ItemDiscolor m_itemDiscolor;

        private ClothColor.ClothColorState m_awakenColor;//服装颜色状态

        public PlayerCloth(uint _itemID, Sex_Type _sexType) : base(_itemID, _sexType)
        {
            CostumeType = eCostumeType.Cloth;
        }
        /// <summary>
        /// The base constructor handles the config lookups and SingleID; this one only copies the
        /// dye-related inputs.
        /// </summary>
        public PlayerCloth(DiscolorCustomData data) : base(data)
        {
            CostumeType = eCostumeType.Cloth;
            discolorScript = data.discolorScript;
            m_itemDiscolor = data.discolor;
            m_awakenColor = data.awakenSate;
        }
        // 加载服装及其特效
        protected override void Load()
        {
            // The first call creates the cloth asset and starts loading it. A later call fires the
            // callback only if loading already finished. While a load is pending, loadComplete
            // invokes whichever loadCallback BeginLoad stored last.
            if (mClothAsset == null)
            {
                mClothAsset = new ClothAssetItem(ModelAssetHelp.SubFolder_Cloth, equipConfig.f_Model);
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
        //加载服装成功，然后加载服装的特效
        private void LoadClothAssetComplete()
        {
            // Assigning by name overwrites earlier entries. For example, three effect entries
            // using two names leave two assets, so needEffectCount becomes 2.
            for (int i = 0; i < mClothAsset.ClothConfig.Effects.Length; i++)
            {
                EffectAssetItem asset = new EffectAssetItem(
                    EffectAssetHelp.Subfolder_Cloth,
                    mClothAsset.ClothConfig.Effects[i].EffectName);
                effectAssets[mClothAsset.ClothConfig.Effects[i].EffectName] = asset;
            }

            needEffectCount = effectAssets.Count;
            loadEffectCount = 0;
            // With no effects, the load is complete as soon as the cloth asset is.
            if (needEffectCount > 0)
            {
                Dictionary<string, EffectAssetItem>.Enumerator it = effectAssets.GetEnumerator();
                while (it.MoveNext())
                {
                    // 如果马上销毁，不加载特效
                    if (isDestory == true)
                        break;

                    // Every requested asset reports back through loadEffectHandle.
                    it.Current.Value.Load(loadEffectHandle);
                }
            }
            else
            {
                loadComplete();
            }
        }

        /// <summary>
        /// Load counters, reset in LoadClothAssetComplete; completion is detected when the two
        /// become equal.
        /// </summary>
        int needEffectCount = 0;
        int loadEffectCount = 0;
        private void loadEffectHandle()
        {
            // With needEffectCount 2, the first callback raises loadEffectCount to 1 and the
            // second raises it to 2, which triggers loadComplete.
            ++loadEffectCount;
            if (loadEffectCount == needEffectCount)
            {
                loadComplete();
            }
        }

        private void loadComplete()
        {
            // The flag is set before the callback, so a callback that calls PutOn passes its
            // IsLoadComplete check.
            IsLoadComplete = true;
            if (loadCallback != null)
            {
                loadCallback();
            }
        }

        public override void Destroy()
        {
            // PutOff runs while owner is still set, because it reads the owner's renderer list and
            // bone dictionary.
            base.Destroy();
            PutOff();

            isDestory = true;

            // Each effect asset is released before the map is emptied; mClothAsset is nulled so a
            // later Load would create a new asset.
            Dictionary<string, EffectAssetItem>.Enumerator it = effectAssets.GetEnumerator();
            while (it.MoveNext())
            {
                it.Current.Value.Destroy();
            }
            effectAssets.Clear();

            if (mClothAsset != null)
            {
                mClothAsset.Destroy();
                mClothAsset = null;
            }
        }

        public override void PutOn(Dance.ICharacterCostumeFun player)
        {
            // Needs an owner and a finished load, and refuses a second PutOn while one is active,
            // since IsPutOn means owner is non-null.
            if (player == null || !IsLoadComplete || IsPutOn)
                return;

            // Owner is assigned first because every following step reads it, and this also makes
            // IsPutOn true. createModel supplies CostumeObj to setRenderBones, and createEffect
            // fills effectList before SwitchOptimize toggles it.
            owner = player;
            createModel();
            createDynamicBone();
            setRenderBones();
            createEffect();
            SwitchOptimize();
            CheckObjActiveState();
            // Face items register the root's SkinnedMeshRenderer with the owner; the flag passed
            // is whether f_FaceType equals 1.
            if (ItemType == ItemCloth_3rdType.Face)
            {
                owner.SetSmrFace(CostumeObj.GetComponent<SkinnedMeshRenderer>(), equipConfig.f_FaceType == 1);
            }

            // Dye is applied only when the item has a discolor config.
            Item_t_discolor discolorCfg = Config_t_discolor.Singleton.GetConfig(ItemID);
            if (discolorCfg != null)
                setDiscolor(discolorCfg);

            // The awaken colour is applied only for state ChangeColor on items with an awaken-suit
            // config; an existing ClothColor component is reused.
            if (m_awakenColor == ClothColor.ClothColorState.ChangeColor && Config_t_awaken_suit.Singleton.GetConfig(ItemID) != null)
            {
                ClothColor clothColor = CostumeObj.GetComponent<ClothColor>();
                if (null == clothColor)
                {
                    clothColor = CostumeObj.AddComponent<ClothColor>();
                }
                clothColor.SetClothColor(CostumeObj.transform, m_awakenColor);
            }
        }


        /// <summary>
        /// Reuses or adds a Discolor component on the costume root and picks the dye source in
        /// order: explicit m_itemDiscolor; for the local player, the dye of this item instance
        /// (SingleID) or, without an instance id, the equipped dye for ItemID. Other players
        /// without explicit dye get no colours, but the callback still runs.
        /// </summary>
        void setDiscolor(Item_t_discolor config)
        {
            Discolor mesh = CostumeObj.GetComponent<Discolor>();
            if (mesh == null)
            {
                mesh = CostumeObj.AddComponent<Discolor>();
            }

            mesh.SetItemId(ItemID);

            // roleId stays 0 when the owner is not a Player, which routes it into the local-player
            // branch.
            uint roleId = 0;
            if (owner is Player _player)
            {
                roleId = _player.RoleId;
            }

            if (m_itemDiscolor != null)
            {
                // The ChannelData index is the map key, so channel 2 reads m_mapPosColor[2].
                // Channels with no entry keep their current colour.
                for (int i = 0; i < config.ChannelData.Count; ++i)
                {
                    JallaRa.DiscolorData data;
                    if (m_itemDiscolor != null &&
                        m_itemDiscolor.m_mapPosColor.TryGetValue((byte)i, out data))
                    {
                        mesh.SetDiscolor(
                            config.ChannelData[i].materialId,
                            config.ChannelData[i].channelId,
                            data.ToColor());
                    }
                }
            }
            //自己
            else if (roleId == 0 || roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                // SingleID is non-zero only when the DiscolorCustomData constructor supplied an
                // instance id.
                if (SingleID != 0)
                {
                    var discolor = CSingleton<ClientDiscolor>.Singleton.GetMyDiscolor(SingleID);
                    if (discolor != null)
                    {
                        for (int i = 0; i < config.ChannelData.Count; ++i)
                        {
                            JallaRa.DiscolorData data;
                            if (discolor != null &&
                                discolor.m_mapPosColor.TryGetValue((byte)i, out data))
                            {
                                mesh.SetDiscolor(
                                    config.ChannelData[i].materialId,
                                    config.ChannelData[i].channelId,
                                    data.ToColor());
                            }
                        }
                    }
                }

                else
                {
                    //使用新的接口取染色数据 - 拿已装备的
                    var discolor = CSingleton<ClientDiscolor>.Singleton.EquipedDiscolor(ItemID);
                    if (discolor != null)
                    {
                        for (int i = 0; i < config.ChannelData.Count; ++i)
                        {
                            JallaRa.DiscolorData data;
                            if (discolor != null &&
                                discolor.m_mapPosColor.TryGetValue((byte)i, out data))
                            {
                                mesh.SetDiscolor(
                                    config.ChannelData[i].materialId,
                                    config.ChannelData[i].channelId,
                                    data.ToColor());
                            }
                        }
                    }
                }
            }

            // The callback runs after any colours are applied, whichever branch ran, even when no
            // colour was set.
            if (discolorScript != null)
            {
                discolorScript(mesh);
            }

        }

        public override void PutOff()
        {
            // Without an owner nothing was put on, so there is nothing to undo.
            if (!IsPutOn)
                return;

            // These are exactly the renderers setRenderBones added to the owner's list.
            if (allSmr != null)
            {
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

            // Only bone names this cloth registered are removed from the owner's dictionary.
            Dictionary<string, Transform>.Enumerator it = createBoneDic.GetEnumerator();
            while (it.MoveNext())
            {
                if (owner.BoneCollectDic.ContainsKey(it.Current.Key))
                {
                    owner.BoneCollectDic.Remove(it.Current.Key);
                }
            }
            createBoneDic.Clear();

            Dictionary<string, DynamicBone>.Enumerator itr = dynamicBoneDic.GetEnumerator();
            while (itr.MoveNext())
            {
                // The root GameObject and its DynamicBone component are destroyed only while the
                // root still exists.
                if (itr.Current.Value != null)
                {
                    if (itr.Current.Value.m_Root != null)
                    {
                        GameObject.Destroy(itr.Current.Value.m_Root.gameObject);
                        GameObject.Destroy(itr.Current.Value);
                    }
                }
            }
            dynamicBoneDic.Clear();

            // 销毁主体
            if (CostumeObj != null)
            {
                GameObject.Destroy(CostumeObj);
                CostumeObj = null;
            }

            // Clearing owner makes IsPutOn false, which lets a later PutOn proceed.
            owner = null;
        }

        public override void SwitchOptimize()
        {
            // Effects are hidden while the owner's optimize mode is on and shown otherwise.
            if (!IsLoadComplete || !IsPutOn)
                return;

            for (int i = 0; i < effectList.Count; i++)
            {
                effectList[i].SetActive(!owner.IsOpenOptimize);
            }
        }

        void createModel()
        {
            CostumeObj = GameObject.Instantiate(mClothAsset.Prefab) as GameObject;
            // Cuts the last 7 characters that Instantiate appends, so "Dress01(Clone)" becomes
            // "Dress01".
            CostumeObj.name = CostumeObj.name.Substring(0, CostumeObj.name.Length - 7);
            CostumeObj.transform.parent = owner.transform;
            CostumeObj.transform.localScale = Vector3.one;
            CostumeObj.transform.localPosition = Vector3.zero;
            // A fixed local rotation of 270 degrees about X relative to the owner; the layer is
            // copied from the owner so the model renders with it.
            CostumeObj.transform.localEulerAngles = new Vector3(270, 0, 0);
            CommonFunc.SetLayer(CostumeObj, owner.gameObject.layer);
        }

        /// <summary>
        /// For each configured chain, this deletes the owner's existing bone hierarchy under the
        /// root name and rebuilds it from BoneInfo data. It then adds a DynamicBone on the owner
        /// that drives the new root and uses the owner's collider list.
        /// </summary>
        private void createDynamicBone()
        {
            for (int i = 0; i < mClothAsset.ClothConfig.DynamicBones.Length; ++i)
            {
                DynamicBoneElement db_element = mClothAsset.ClothConfig.DynamicBones[i];

                Transform root = owner.GetBone(db_element.RootBone);
                if (root != null)
                {
                    // Only direct children of the old root are enumerated; their names are
                    // unregistered from both dictionaries before the root is destroyed.
                    foreach (Transform child in root)
                    {
                        string name = child.name;
                        if (owner.BoneCollectDic.ContainsKey(name))
                        {
                            owner.BoneCollectDic.Remove(name);
                        }

                        if (createBoneDic.ContainsKey(name))
                        {
                            createBoneDic.Remove(name);
                        }
                    }

                    // Destroy is deferred to the end of the frame, so the old root is detached
                    // first to take it out of the owner's hierarchy right away.
                    root.parent = null;
                    GameObject.Destroy(root.gameObject);
                }

                BoneInfo boneInfo = getBoneInfoFromList(db_element.RootBone, db_element.Bones);
                Transform createBone = createDynamicBone(db_element, boneInfo);

                DynamicBone dynamicBone = owner.gameObject.AddComponent<DynamicBone>();
                dynamicBone.m_Root = createBone;
                dynamicBone.m_Radius = db_element.m_Radius;
                dynamicBone.m_Damping = db_element.m_Damping;
                dynamicBone.m_Elasticity = db_element.m_Elasticity;
                dynamicBone.m_Stiffness = db_element.m_Stiffness;
                dynamicBone.m_Inert = db_element.m_Inert;
                dynamicBone.m_Colliders = owner.BoneColliderList;

                // The key is the rebuilt root's name, which equals the chain's RootBone because
                // the node is named after the matched BoneInfo.
                dynamicBoneDic[createBone.name] = dynamicBone;
            }
        }

        // 找到骨骼信息
        BoneInfo getBoneInfoFromList(string findName, List<BoneInfo> list)
        {
            // Linear search that returns the first BoneInfo with an exactly matching name, or null
            // when none matches.
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].BoneName.Equals(findName))
                {
                    return list[i];
                }
            }
            return null;
        }

        Transform createDynamicBone(DynamicBoneElement db_element, BoneInfo rootBoneInfo)
        {
            // Recursively builds one node per BoneInfo and parents it under the owner bone named
            // by RootName. Each node gets the configured local position and rotation and is
            // registered in both dictionaries. The function returns the top node of the rebuilt
            // chain.
            GameObject node = new GameObject(rootBoneInfo.BoneName);
            Transform root = owner.GetBone(rootBoneInfo.RootName);

            owner.BoneCollectDic[rootBoneInfo.BoneName] = node.transform;
            createBoneDic[rootBoneInfo.BoneName] = node.transform;

            node.transform.parent = root;
            node.transform.localScale = Vector3.one;
            node.transform.localPosition = rootBoneInfo.LocalPos;
            node.transform.localEulerAngles = rootBoneInfo.LocalEuler;
            node.layer = owner.gameObject.layer;

            // Child names missing from the chain's bone list are logged and skipped, so the rest
            // of the chain is still built.
            for (int i = 0; i < rootBoneInfo.ChildList.Count; ++i)
            {
                BoneInfo child = getBoneInfoFromList(rootBoneInfo.ChildList[i], db_element.Bones);
                if (child != null)
                {
                    createDynamicBone(db_element, child);
                }
                else
                {
                    UnityEngine.Debug.LogWarning(
                        "createDynamicBone warning. DynamicBone Root:" +
                        db_element.RootBone + " not include bone:" +
                        rootBoneInfo.ChildList[i]);
                }
            }

            return node.transform;
        }

        /// <summary>
        /// Kept so PutOff can remove the same renderers from the owner's list.
        /// </summary>
        SkinnedMeshRenderer[] allSmr=null;
        private void setRenderBones()
        {
            if (CostumeObj == null)
            {
                return;
            }

            allSmr = CostumeObj.GetComponentsInChildren<SkinnedMeshRenderer>();
            for (int i = 0; i < allSmr.Length; i++)
            {
                SkinnedMeshRenderer smr = allSmr[i];
                owner.CostumeSmrList.Add(smr);
                smr.receiveShadows = false;
                // 离屏状态依然更新渲染器，否则玩家离开AOI范围后，再次回到会以T-Pose现身一下
                smr.updateWhenOffscreen = true;

                // The skinned-info key is the renderer's GameObject name plus "_bone", so "Body"
                // looks up "Body_bone".
                string render_name = smr.gameObject.name + "_bone";
                if (mClothAsset.SkinnedInfoDics.ContainsKey(render_name))
                {
                    List<Transform> boneList = new List<Transform>();
                    SkinnedInfo skinnedInfo = mClothAsset.SkinnedInfoDics[render_name];
                    // Each bone name is resolved on the owner's skeleton; names that are not found
                    // are logged and left out of the array.
                    for (int j = 0; j < skinnedInfo.BoneNames.Length; j++)
                    {
                        Transform findTs = owner.GetBone(skinnedInfo.BoneNames[j]);
                        if (findTs != null)
                        {
                            boneList.Add(findTs);
                        }
                        else
                        {
                            UnityEngine.Debug.LogWarning("setRenderBones warning. can't find cloth bone:" + skinnedInfo.BoneNames[j]);
                        }
                    }
                    smr.bones = boneList.ToArray();

                    // If the root bone cannot be found, the renderer keeps the rootBone it had in
                    // the prefab.
                    Transform rootBone = owner.GetBone(skinnedInfo.RootBone);
                    if (rootBone != null)
                    {
                        smr.rootBone = rootBone;
                    }
                }
                else
                {
                    UnityEngine.Debug.LogWarning("setRenderBones warning. can't find render skinned info:" + render_name + ", cloth asset:" + mClothAsset.Name);
                }
            }
        }

        // 创建特效
        void createEffect()
        {
            // f_CanEffect 0 disables all effect instances, although their assets were still
            // loaded.
            if (equipConfig.f_CanEffect == 0)
            {
                return;
            }

            for (int i = 0; i < mClothAsset.ClothConfig.Effects.Length; ++i)
            {
                EffectElement eff_element = mClothAsset.ClothConfig.Effects[i];
                // Only effects that have an entry in effectAssets are instantiated.
                if (effectAssets.ContainsKey(eff_element.EffectName))
                {
                    GameObject obj = GameObject.Instantiate(effectAssets[eff_element.EffectName].Prefab) as GameObject;
                    effectList.Add(obj);

                    // "root" parents to the owner, "Bip002" to FootTrans, any other name to that
                    // owner bone, and an unknown bone falls back to the owner with a warning.
                    if (eff_element.RootName.Equals("root"))
                    {
                        obj.transform.parent = owner.transform;
                    }
                    else if (eff_element.RootName.Equals("Bip002")) // 适应hero这个骨骼名称不规范的角色
                    {
                        obj.transform.parent = owner.FootTrans;
                    }
                    else
                    {
                        Transform trans = owner.GetBone(eff_element.RootName);
                        if (trans != null)
                        {
                            obj.transform.parent = trans;
                        }
                        else
                        {
                            UnityEngine.Debug.LogWarning("找不到特效的根节点. effect:" + eff_element.EffectName + ", root:" + eff_element.RootName);
                            obj.transform.parent = owner.transform;
                        }
                    }

                    // The local transform is set after parenting, so the offset and rotation are
                    // relative to the chosen parent.
                    obj.transform.localScale = Vector3.one;
                    obj.transform.localPosition = eff_element.LocalOffset;
                    obj.transform.localEulerAngles = eff_element.LocalEuler;
                    CommonFunc.SetLayer(obj, owner.gameObject.layer);
                }
            }
        }
    }
}
