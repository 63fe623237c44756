/*
 * Loads an accessory model once and, when it is worn, clones it under one bone of the wearer's
 * skeleton picked by the item's type, at a fixed local position and rotation for that type. Load
 * creates the asset item on its first call and reports through loadComplete, which sets
 * IsLoadComplete and invokes the base's loadCallback. PutOn then builds the clone in createModel,
 * which reads the loaded prefab. getItemRoot, getItemLocalPos and getItemLocalEuler branch on the
 * same list of types and are used together to place the clone. PutOff destroys the clone and drops
 * the owner, and Destroy runs PutOff before releasing the asset.
 */
using System;
using UnityEngine;
using ClientData;
using Common;
using Dance;

namespace NewPlayer
{
    public class PlayerEquip : PlayerCostumeBase
    {
        /// <summary>
        /// Created by the first Load and kept until Destroy; a non-null value while IsLoadComplete
        /// is false means a load is still running.
        /// </summary>
        private ModelAssetItem itemAsset;
        /// <summary>
        /// Scratch vectors filled by getItemLocalPos and getItemLocalEuler; they keep their last
        /// values between calls.
        /// </summary>
        private Vector3 localPos;
        private Vector3 localEuler;

        public PlayerEquip(uint _itemID, Sex_Type _sexType)
            : base(_itemID, _sexType)
        {
            CostumeType = eCostumeType.Equip;
        }

        //开启/关闭优化
        public override void SwitchOptimize()
        {
            // Acts only when the clone exists: the model is hidden while the owner's optimize flag
            // is on and shown while it is off.
            if (IsLoadComplete && IsPutOn && CostumeObj != null)
            {
                CostumeObj.SetActive(!owner.IsOpenOptimize);
            }
        }

        //加载
        protected override void Load()
        {
            // Three cases: the first call creates the asset and starts loading; a call after
            // loading finished reports completion again at once; a call while the load is still
            // running does nothing, because the pending load will call loadComplete itself.
            if (itemAsset == null)
            {
                itemAsset = new ModelAssetItem(ModelAssetHelp.SubFolder_Equip, equipConfig.f_Model);
                itemAsset.Load(loadComplete);
            }
            else if (IsLoadComplete)
            {
                loadComplete();
            }
        }
        //加载完成回调
        private void loadComplete()
        {
            // The flag is set before the callback runs, so the callback already sees the item as
            // loaded.
            IsLoadComplete = true;
            if (loadCallback != null)
            {
                loadCallback();
            }
        }
        //穿上
        public override void PutOn(ICharacterCostumeFun player)
        {
            // Repeat calls while worn are ignored, so at most one clone exists. createModel reads
            // itemAsset.Prefab, so Load must have completed first. SwitchOptimize runs last so the
            // new clone starts in the owner's current optimize state.
            if (!IsPutOn)
            {
                owner = player;
                createModel();
                SwitchOptimize();
            }
        }
        //脱下
        public override void PutOff()
        {
            if (IsPutOn)
            {
                if (CostumeObj != null)
                {
                    // Unity's Destroy also removes the clone's child objects; the reference is
                    // nulled so later SwitchOptimize and PutOff calls see no model.
                    UnityEngine.Object.Destroy(CostumeObj);
                    CostumeObj = null;
                }
                owner = null;
            }
        }

        //销毁
        public override void Destroy()
        {
            // PutOff runs first so the clone is gone before its asset is released; nulling the
            // field makes a later Load start a fresh load.
            PutOff();
            if (itemAsset != null)
            {
                itemAsset.Destroy();
                itemAsset = null;
            }
        }

        //创建模型
        private void createModel()
        {
            CostumeObj = (GameObject)GameObject.Instantiate(itemAsset.Prefab);
            string name = CostumeObj.name;
            // Unity names a copy after its source plus the seven-character suffix (Clone); the
            // Substring strips it, so 'wing01(Clone)' becomes 'wing01'.
            CostumeObj.name = name.Substring(0, name.Length - 7);
            if (owner != null)
            {
                // The clone takes the owner's layer so layer-based culling and camera masks treat
                // it like the character.
                CommonFunc.SetLayer(CostumeObj, owner.gameObject.layer);

                SkinnedMeshRenderer[] smrs = CostumeObj.GetComponentsInChildren<SkinnedMeshRenderer>();
                for (int i = 0; i < smrs.Length; i++)
                {
                    // The accessory receives no shadows, and updateWhenOffscreen makes Unity
                    // recompute the skinned bounds every frame so the animated mesh is not culled
                    // on stale bounds.
                    smrs[i].receiveShadows = false;
                    smrs[i].updateWhenOffscreen = true;
                }

                // Without a matching bone the clone stays unparented where it was instantiated and
                // only a warning is logged.
                Transform pt = getItemRoot();
                if (pt != null)
                {
                    // Scale is reset to one and the per-type offset and rotation are applied
                    // relative to the chosen bone.
                    CostumeObj.transform.parent = pt;
                    CostumeObj.transform.localScale = Vector3.one;
                    CostumeObj.transform.localPosition = getItemLocalPos();
                    CostumeObj.transform.localEulerAngles = getItemLocalEuler();
                    //是否绑定脚部
                    if (equipConfig.f_FollowingFody == 1)
                    {
                        // The transform.parent setter keeps the world pose, so the accessory stays
                        // where the bone offset placed it but from now on follows the Bip002 bone
                        // instead.
                        CostumeObj.transform.parent = owner.GetBone("Bip002");
                    }
                }
                else
                {
                    Debug.LogWarning("can't find character equip root bone. id:"+ItemID+", type:"+ItemType);
                }
            }
        }
        //获取该装备需绑定的骨骼
        private Transform getItemRoot()
        {
            // Each type maps to one named bone; several types share the Spine1 or head bones and
            // differ only in offsets. Returns null without an owner or for a type not listed,
            // which createModel treats as a missing root.
            if (owner != null)
            {
                if (ItemType == ItemCloth_3rdType.Wing)
                {
                    return owner.GetBone("Bip001 Spine1"); //翅膀
                }
                else if (ItemType == ItemCloth_3rdType.Finish)
                {
                    return owner.GetBone("Bip001 Head"); //头饰
                }
                else if (ItemType == ItemCloth_3rdType.LeftBangle)
                {
                    return owner.GetBone("Bip001 L Forearm"); //左手镯
                }
                else if (ItemType == ItemCloth_3rdType.RightBangle)
                {
                    return owner.GetBone("Bip001 R Forearm"); //右手镯
                }
                else if (ItemType == ItemCloth_3rdType.LeftHand)
                {
                    return owner.GetBone("Bip001 L Hand"); //左手饰
                }
                else if (ItemType == ItemCloth_3rdType.RightHand)
                {
                    return owner.GetBone("Bip001 R Hand"); //右手饰
                }
                else if (ItemType == ItemCloth_3rdType.Sp_LeftHand)
                {
                    return owner.GetBone("Bip001 L Hand");
                }
                else if (ItemType == ItemCloth_3rdType.Sp_RightHand)
                {
                    return owner.GetBone("Bip001 R Hand");
                }
                else if (ItemType == ItemCloth_3rdType.LeftShoulder)
                {
                    return owner.GetBone("Bip001 Spine1"); //左肩饰
                }
                else if (ItemType == ItemCloth_3rdType.RightShoulder)
                {
                    return owner.GetBone("Bip001 Spine1"); //右肩饰
                }
                else if (ItemType == ItemCloth_3rdType.Leglet)
                {
                    return owner.GetBone("Bip001 L Calf");
                }
                else if (ItemType == ItemCloth_3rdType.Necklace)
                {
                    return owner.GetBone("Bip001 Spine1"); //项链
                }
                else if (ItemType == ItemCloth_3rdType.Ring)
                {
                    // The ring's side depends on the wearer: Girl uses the right Finger3 bone, any
                    // other sex the left one.
                    if (PlayerSexType == Sex_Type.Girl)
                    {
                        return owner.GetBone("Bip001 R Finger3"); //戒指
                    }
                    else
                    {
                        return owner.GetBone("Bip001 L Finger3");
                    }
                }
                else if (ItemType == ItemCloth_3rdType.Tail)
                {
                    return owner.GetBone("Bip001 Pelvis"); //尾巴
                }
                else if (ItemType == ItemCloth_3rdType.Top)
                {
                    return owner.GetBone("Bip001 Head"); //头顶挂饰
                }
                else if (ItemType == ItemCloth_3rdType.Badge)
                {
                    // Badges hang from the owner's FootTrans rather than a named skeleton bone.
                    return owner.FootTrans; //胸牌
                }
            }
            return null;
        }
        //获取该装备的位置
        private Vector3 getItemLocalPos()
        {
            // Fills the scratch field for the type and returns it by value. A type not listed
            // returns whatever the field last held (zero on first use), but such types also get no
            // root bone, so createModel never applies it to them.
            if (ItemType == ItemCloth_3rdType.Wing)
            {
                localPos.x = 1.11f; localPos.y = -0.16f; localPos.z = 0f;
            }
            else if (ItemType == ItemCloth_3rdType.Finish)
            {
                localPos.x = 1.36f; localPos.y = 0.03f; localPos.z = 0f;
            }
            else if (ItemType == ItemCloth_3rdType.LeftBangle)
            {
                localPos.x = -0.43f; localPos.y = -0.12f; localPos.z = -1.09f;
            }
            else if (ItemType == ItemCloth_3rdType.RightBangle)
            {
                localPos.x = -0.43f; localPos.y = -0.12f; localPos.z = 1.09f;
            }
            else if (ItemType == ItemCloth_3rdType.LeftHand)
            {
                localPos.x = -0.22f; localPos.y = 1.09f; localPos.z = -0.13f;
            }
            else if (ItemType == ItemCloth_3rdType.RightHand)
            {
                localPos.x = -0.22f; localPos.y = 1.09f; localPos.z = 0.13f;
            }
            else if (ItemType == ItemCloth_3rdType.Sp_LeftHand)
            {
                localPos.x = -0.22f; localPos.y = 1.09f; localPos.z = -0.13f;
            }
            else if (ItemType == ItemCloth_3rdType.Sp_RightHand)
            {
                localPos.x = -0.22f; localPos.y = 1.09f; localPos.z = 0.13f;
            }
            else if (ItemType == ItemCloth_3rdType.LeftShoulder)
            {
                localPos.x = 1.1f; localPos.y = -0.16f; localPos.z = 0f;
            }
            else if (ItemType == ItemCloth_3rdType.RightShoulder)
            {
                localPos.x = 1.1f; localPos.y = -0.16f; localPos.z = 0f;
            }
            else if (ItemType == ItemCloth_3rdType.Leglet)
            {
                localPos.x = -0.53f; localPos.y = 0.02f; localPos.z = 0.12f;
            }
            else if (ItemType == ItemCloth_3rdType.Necklace)
            {
                localPos.x = 1.1f; localPos.y = -0.16f; localPos.z = 0f;
            }
            else if (ItemType == ItemCloth_3rdType.Ring)
            {
                // Ring offsets differ by sex to match the different finger bone chosen in
                // getItemRoot.
                if (PlayerSexType == Sex_Type.Girl)
                {
                    localPos.x = -0.3885f; localPos.y = 1.0384f; localPos.z = -0.00595f;
                }
                else
                {
                    localPos.x = -0.39f; localPos.y = 1.04f; localPos.z = 0f;
                }
            }
            else if (ItemType == ItemCloth_3rdType.Tail)
            {
                localPos.x = 0.87f; localPos.y = 0f; localPos.z = 0f;
            }
            else if (ItemType == ItemCloth_3rdType.Top)
            {
                localPos.x = 1.36f; localPos.y = 0.03f; localPos.z = 0f;
            }
            else if(ItemType == ItemCloth_3rdType.Badge)
            {
                localPos.x = 0f; localPos.y = -0.01f; localPos.z = 0f;
            }
            return localPos;
        }
        //获取该装备的朝向
        private Vector3 getItemLocalEuler()
        {
            // Angles are in degrees and set as localEulerAngles after the position; same type list
            // and fallback as getItemLocalPos.
            if (ItemType == ItemCloth_3rdType.Wing)
            {
                localEuler.x = -82.41f; localEuler.y = 90f; localEuler.z = 0f;
            }
            else if (ItemType == ItemCloth_3rdType.Finish)
            {
                localEuler.x = -90f; localEuler.y = 90f; localEuler.z = 0f;
            }
            else if (ItemType == ItemCloth_3rdType.LeftBangle)
            {
                localEuler.x = 86.27f; localEuler.y = -2.08f; localEuler.z = -36.85f;
            }
            else if (ItemType == ItemCloth_3rdType.RightBangle)
            {
                localEuler.x = 86.27f; localEuler.y = -177.92f; localEuler.z = 36.86f;
            }
            else if (ItemType == ItemCloth_3rdType.LeftHand)
            {
                localEuler.x = 3.77f; localEuler.y = 178.03f; localEuler.z = 145.23f;
            }
            else if (ItemType == ItemCloth_3rdType.RightHand)
            {
                localEuler.x = 3.77f; localEuler.y = 1.97f; localEuler.z = -145.23f;
            }
            else if (ItemType == ItemCloth_3rdType.Sp_LeftHand)
            {
                localEuler.x = 3.77f; localEuler.y = 178.03f; localEuler.z = 145.23f;
            }
            else if (ItemType == ItemCloth_3rdType.Sp_RightHand)
            {
                localEuler.x = 3.77f; localEuler.y = 1.97f; localEuler.z = -145.23f;
            }
            else if (ItemType == ItemCloth_3rdType.LeftShoulder)
            {
                localEuler.x = -82.41f; localEuler.y = 90f; localEuler.z = 0f;
            }
            else if (ItemType == ItemCloth_3rdType.RightShoulder)
            {
                localEuler.x = -82.41f; localEuler.y = 90f; localEuler.z = 0f;
            }
            else if (ItemType == ItemCloth_3rdType.Leglet)
            {
                localEuler.x = -86.15f; localEuler.y = 90f; localEuler.z = -175f;
            }
            else if (ItemType == ItemCloth_3rdType.Necklace)
            {
                localEuler.x = -82.41f; localEuler.y = 90f; localEuler.z = 0f;
            }
            else if (ItemType == ItemCloth_3rdType.Ring)
            {
                if (PlayerSexType == Sex_Type.Girl)
                {
                    localEuler.x = -3.81f; localEuler.y = -0.521f; localEuler.z = -131.776f;
                }
                else
                {
                    localEuler.x = -3.81f; localEuler.y = -180f; localEuler.z = 131.78f;
                }
            }
            else if (ItemType == ItemCloth_3rdType.Tail)
            {
                localEuler.x = -90f; localEuler.y = 90f; localEuler.z = 0f;
            }
            else if (ItemType == ItemCloth_3rdType.Top)
            {
                localEuler.x = -90f; localEuler.y = 90f; localEuler.z = 0f;
            }
            else if (ItemType == ItemCloth_3rdType.Badge)
            {
                // Badges sit unrotated on FootTrans.
                localEuler = Vector3.zero;
            }
            return localEuler;
        }
    }
}
