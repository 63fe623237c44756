/*
 * Attaches a costume model, such as wings, hand items, a tail or a mount, to a baby by
 * instantiating the configured model and parenting it to a named bone of the owner, with a fixed
 * local position and rotation for each item type. Load starts the model asset load once and
 * reports completion through the base class's loadCallback. PutOn needs that load finished,
 * because createModel instantiates itemAsset.Prefab. PutOff destroys the instance, and Destroy
 * also releases the asset.
 */
using UnityEngine;

namespace Baby
{
    public class BabyEquip : BabyCostumeBase
    {
        /// <summary>
        /// Created on the first Load and kept until Destroy, so later put-ons reuse the loaded
        /// prefab.
        /// </summary>
        private Common.ModelAssetItem itemAsset;
        /// <summary>
        /// The per-type offsets are written into these fields; types the getters do not handle keep
        /// the last value, which starts at zero.
        /// </summary>
        private Vector3 localPos;
        private Vector3 localEuler;

        public BabyEquip(uint _itemID, ClientData.Sex_Type _sexType) : base(_itemID, _sexType)
        {
            CostumeType = NewPlayer.eCostumeType.Equip;
        }
        public override void SwitchOptimize()
        {
            // Hides the model while the owner's optimization mode is on and shows it again when it
            // is off.
            if (IsLoadComplete && IsPutOn && CostumeObj != null)
            {
                CostumeObj.SetActive(!owner.IsOpenOptimize);
            }
        }
        protected override void Load()
        {
            // A second Load while the first is still loading does nothing, since the pending load
            // will call loadComplete; once loaded, each further Load reports completion at once.
            if (itemAsset == null)
            {
                itemAsset = new Common.ModelAssetItem(Common.ModelAssetHelp.SubFolder_Equip, equipConfig.f_Model);
                itemAsset.Load(loadComplete);
            }
            else if (IsLoadComplete)
            {
                loadComplete();
            }
        }
        private void loadComplete()
        {
            IsLoadComplete = true;
            if(loadCallback != null)
                loadCallback();
        }
        public override void PutOn(IBabyCostumeFun baby)
        {
            if(!IsPutOn)
            {
                // owner is set before createModel, which reads its layer and bones.
                owner = baby;
                // SwitchOptimize follows createModel so that a model put on while optimization is
                // active starts hidden.
                createModel();
                SwitchOptimize();
            }
        }
        public override void PutOff()
        {
            if(IsPutOn)
            {
                if(CostumeObj != null)
                {
                    // Destroys only the instance; the loaded asset stays for a later PutOn.
                    Object.Destroy(CostumeObj);
                    CostumeObj = null;
                }
                owner = null;
            }
        }
        public override void Destroy()
        {
            // The instance is removed before the asset it was made from is released.
            PutOff();

            if(itemAsset != null)
            {
                itemAsset.Destroy();
                itemAsset = null;
            }
        }
        protected virtual void createModel()
        {
            CostumeObj = Object.Instantiate(itemAsset.Prefab) as GameObject;

            var oldName = CostumeObj.name;
            // Unity names instantiated copies with a trailing "(Clone)", seven characters, which
            // this strips so the prefab's name is kept.
            CostumeObj.name = oldName.Substring(0, oldName.Length - 7);

            if (owner != null)
            {
                // The model takes the owner's layer so it is rendered and culled like the baby
                // itself.
                Common.CommonFunc.SetLayer(CostumeObj, owner.gameObject.layer);

                SkinnedMeshRenderer[] smrs = CostumeObj.GetComponentsInChildren<SkinnedMeshRenderer>();
                for(int i = 0; i < smrs.Length; ++i)
                {
                    // Skinned parts receive no shadows and keep updating even when judged off
                    // screen.
                    smrs[i].receiveShadows = false;
                    smrs[i].updateWhenOffscreen = true;
                }
                Transform root = getItemRoot();
                // Without a matching bone, the model is left unparented where Instantiate placed
                // it and only a warning is logged; with no owner there is no layer change or
                // parenting at all.
                if (root != null)
                {
                    CostumeObj.transform.parent = root;
                    CostumeObj.transform.localScale = Vector3.one;
                    CostumeObj.transform.localPosition = getItemLocalPos();
                    CostumeObj.transform.localEulerAngles = getItemLocalEuler();
                }
                else
                {
                    Debug.LogWarning("can't find character equip root bone. id:" + ItemID.ToString() + ", type:" + ItemType.ToString());
                }
            }
        }
        private Transform getItemRoot()
        {
            // Wings and both shoulder items hang from Bip001 Spine1, top items from the head, both
            // left-hand types from Bip001 L Hand, both right-hand types from Bip001 R Hand, tails
            // from the pelvis and a mount from the owner's own transform. Any other type, or a
            // missing owner, gives null.
            if(owner != null)
            {
                if(ItemType == ClientData.ItemCloth_3rdType.Wing)            //翅膀
                {
                    return owner.GetBone("Bip001 Spine1");
                }
                else if(ItemType == ClientData.ItemCloth_3rdType.Top)        //头顶
                {
                    return owner.GetBone("Bip001 Head");
                }
                else if (ItemType == ClientData.ItemCloth_3rdType.LeftHand)    //左手
                {
                    return owner.GetBone("Bip001 L Hand");
                }
                else if (ItemType == ClientData.ItemCloth_3rdType.RightHand)   //右手
                {
                    return owner.GetBone("Bip001 R Hand");
                }
                else if(ItemType == ClientData.ItemCloth_3rdType.Sp_LeftHand)  //武器
                {
                    return owner.GetBone("Bip001 L Hand");
                }
                else if(ItemType == ClientData.ItemCloth_3rdType.Sp_RightHand)
                {
                    return owner.GetBone("Bip001 R Hand");
                }
                else if(ItemType == ClientData.ItemCloth_3rdType.RightShoulder)
                {
                    return owner.GetBone("Bip001 Spine1");
                }
                else if(ItemType == ClientData.ItemCloth_3rdType.LeftShoulder)
                {
                    return owner.GetBone("Bip001 Spine1");
                }
                else if(ItemType == ClientData.ItemCloth_3rdType.Tail)
                {
                    return owner.GetBone("Bip001 Pelvis");
                }
                else if(ItemType == ClientData.ItemCloth_3rdType.Vehicle)       //坐骑
                {
                    return owner.transform;
                }
            }
            return null;
        }
        private Vector3 getItemLocalPos()
        {
            // Offsets are relative to the parent chosen in getItemRoot; the Sp_ hand types reuse
            // the plain hand values, and a mount sits at the parent's origin.
            if(ItemType == ClientData.ItemCloth_3rdType.Wing)            
            {
                localPos.x = 0.4385f;
                localPos.y = -0.0230f;
                localPos.z = 0.0000f;
            }
            else if(ItemType == ClientData.ItemCloth_3rdType.Top)       
            {
                localPos.x = 0.5617f;
                localPos.y = 0.0229f;
                localPos.z = 0.0000f;
            }
            else if(ItemType == ClientData.ItemCloth_3rdType.LeftHand)   
            {
                localPos.x = -0.0990f;
                localPos.y = 0.4347f;
                localPos.z = -0.0219f;
            }
            else if(ItemType == ClientData.ItemCloth_3rdType.RightHand)   
            {
                localPos.x = 0.1815f;
                localPos.y = 0.3840f;
                localPos.z = -0.0258f;
            }
            else if(ItemType == ClientData.ItemCloth_3rdType.Sp_LeftHand)  
            {
                localPos.x = -0.0990f;
                localPos.y = 0.4347f;
                localPos.z = -0.0219f;
            }
            else if(ItemType == ClientData.ItemCloth_3rdType.Sp_RightHand)  
            {
                localPos.x = 0.1815f;
                localPos.y = 0.3840f;
                localPos.z = -0.0258f;
            }
            else if(ItemType == ClientData.ItemCloth_3rdType.RightShoulder)   
            {
                localPos.x = 0.4380f;
                localPos.y = -0.0230f;
                localPos.z = 0.0000f;
            }
            else if(ItemType == ClientData.ItemCloth_3rdType.LeftShoulder)  
            {
                localPos.x = 0.4385f;
                localPos.y = -0.0230f;
                localPos.z = 0.0000f;
            }
            else if(ItemType == ClientData.ItemCloth_3rdType.Tail)   
            {
                localPos.x = 0.3680f;
                localPos.y = 0.0140f;
                localPos.z = 0.0000f;
            }
            else if(ItemType == ClientData.ItemCloth_3rdType.Vehicle)   
            {
                localPos = Vector3.zero;    // 坐骑
            }
            return localPos;
        }
        private Vector3 getItemLocalEuler()
        {
            // These rotations, in degrees, pair with the positions above; the two shoulder types
            // share one rotation and a mount is not rotated.
            if(ItemType == ClientData.ItemCloth_3rdType.Wing)     
            {
                localEuler.x = -87.0000f;
                localEuler.y = 90.0000f;
                localEuler.z = 0.0000f;
            }
            else if(ItemType == ClientData.ItemCloth_3rdType.Top)  
            {
                localEuler.x = -90.0000f;
                localEuler.y = 90.0000f;
                localEuler.z = 0.0000f;
            }
            else if(ItemType == ClientData.ItemCloth_3rdType.LeftHand)  
            {
                localEuler.x = 1.6890f;
                localEuler.y = -178.3300f;
                localEuler.z = 146.1700f;
            }
            else if(ItemType == ClientData.ItemCloth_3rdType.RightHand)   
            {
                localEuler.x = -31.1000f;
                localEuler.y = -58.4278f;
                localEuler.z = 177.2970f;
            }
            else if(ItemType == ClientData.ItemCloth_3rdType.Sp_LeftHand)  
            {
                localEuler.x = 1.6890f;
                localEuler.y = -178.3300f;
                localEuler.z = 146.1700f;
            }
            else if(ItemType == ClientData.ItemCloth_3rdType.Sp_RightHand)  
            {
                localEuler.x = -31.1000f;
                localEuler.y = -58.4278f;
                localEuler.z = 177.2970f;
            }
            else if(ItemType == ClientData.ItemCloth_3rdType.RightShoulder)  
            {
                localEuler.x = -87.3780f;
                localEuler.y = 90.0000f;
                localEuler.z = 0.0000f;
            }
            else if(ItemType == ClientData.ItemCloth_3rdType.LeftShoulder)
            {
                localEuler.x = -87.3780f;
                localEuler.y = 90.0000f;
                localEuler.z = 0.0000f;
            }
            else if(ItemType == ClientData.ItemCloth_3rdType.Tail)       
            {
                localEuler.x = -86.0450f;
                localEuler.y = -108.0550f;
                localEuler.z = -161.3520f;
            }
            else if(ItemType == ClientData.ItemCloth_3rdType.Vehicle)    
            {
                localEuler = Vector3.zero;
            }
            return localEuler;
        }
    }
}
