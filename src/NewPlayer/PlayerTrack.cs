/*
 * Drives a footprint or trail effect worn by a character. It loads the effect model through an
 * asset item and parents one instance to the owner's foot transform. The style from the footprint
 * config picks the behaviour. Single and ComplexAnim1 hide the instance and, while playing, spawn
 * pooled copies at its position every gap interval; ComplexAnim1 also turns each copy along the
 * foot bone's motion. Trail shows the instance itself and hides it a while after stopping. Callers
 * load and put on the costume, call trackBegin, call Update every frame, and call trackShut to
 * stop.
 */
using UnityEngine;
using ClientData;
using Common;
using NewPlayer;
using Dance;

namespace NewPlayer
{
    public class PlayerTrack : PlayerCostumeBase
    {
        private ModelAssetItem itemAsset;
        private Item_t_footprint trackConfig;
        private ItemTrack_Type curType;

        private Vector3 oldFootPos = Vector3.zero;
        private Transform footRoot;

        private float gapTime;
        private bool isplaying;
        /// <summary>
        /// Seconds a Trail instance stays visible after trackShut before Update hides it.
        /// </summary>
        private float trailTime = 2.0f;
        private bool isTrail;

        /// <summary>
        /// Shared by both Update branches: it counts toward gapTime while playing and toward
        /// trailTime after a trail stops, and trackBegin, trackShut and createModel reset it.
        /// </summary>
        private float playTimerFloat;

        private enum specialTrackAnimName
        {
            idle,
            move,
        }

        public PlayerTrack(uint _itemID, Sex_Type _sexType) : base(_itemID, _sexType)
        {
            CostumeType = eCostumeType.Equip;
            trackConfig = Config_t_footprint.Singleton.GetConfig(ItemID);
            // f_Style is cast straight to the track type, so curType is fixed for the life of the
            // object.
            curType = (ItemTrack_Type)trackConfig.f_Style;
        }

        public override void SwitchOptimize()
        {
            // The instance is shown only when the owner's optimize mode is off and f_Style is not
            // 1; before loading and put-on this does nothing.
            if (IsLoadComplete && IsPutOn && CostumeObj != null)
                CostumeObj.SetActive(!owner.IsOpenOptimize && !(trackConfig.f_Style == 1));
        }

        protected override void Load()
        {
            // A repeat call reuses the asset: if loading already finished the callback fires at
            // once, otherwise the pending load calls loadComplete when it ends.
            if (itemAsset == null)
            {
                itemAsset = new ModelAssetItem(ModelAssetHelp.SubFolder_Equip, equipConfig.f_Model);
                itemAsset.Load(loadComplete);
            }
            else
            {
                if (IsLoadComplete)
                    loadComplete();
            }
        }

        private void loadComplete()
        {
            IsLoadComplete = true;
            if (loadCallback != null)
                loadCallback();
        }

        public override void PutOn(ICharacterCostumeFun player)
        {
            if (!IsPutOn)
            {
                owner = player;
                // createModel instantiates itemAsset.Prefab, so PutOn relies on Load having
                // completed.
                createModel();
                SwitchOptimize();

                if (curType == ItemTrack_Type.ComplexAnim1)
                {
                    // Only ComplexAnim1 orients footprints by the foot bone's movement, so only
                    // that type looks the bone up for trackBegin and specialCheck_ComplexAnim1.
                    footRoot = owner.GetBone("Bip001 Footsteps").transform;
                }
            }
        }

        public override void PutOff()
        {
            if (IsPutOn)
            {
                if (CostumeObj != null)
                {
                    GameObject.Destroy(CostumeObj);
                    CostumeObj = null;
                }
                owner = null;
            }
        }

        public override void Destroy()
        {
            PutOff();
            // itemAsset survives PutOff so the costume can be put on again without reloading; only
            // Destroy releases it.
            if (itemAsset != null)
            {
                itemAsset.Destroy();
                itemAsset = null;
            }
        }

        private void createModel()
        {
            isplaying = false;
			playTimerFloat = 0;

            if (owner != null)
            {
                CostumeObj = GameObject.Instantiate(itemAsset.Prefab) as GameObject;
                string name = CostumeObj.name;
                // Unity appends "(Clone)", seven characters, to an instantiated object's name;
                // this strips it back to the prefab name.
                CostumeObj.name = name.Substring(0, name.Length - 7);

                CommonFunc.SetLayer(CostumeObj, owner.gameObject.layer);

                SkinnedMeshRenderer[] renders = CostumeObj.GetComponentsInChildren<SkinnedMeshRenderer>();
                for (int i = 0; i < renders.Length; i++)
                {
                    renders[i].receiveShadows = false;
                    renders[i].updateWhenOffscreen = true;
                }
                CostumeObj.transform.parent = owner.FootTrans.transform;
                CostumeObj.transform.localScale = Vector3.one;
                CostumeObj.transform.localPosition = Vector3.zero;
                CostumeObj.transform.localEulerAngles = Vector3.zero;
            }
        }

        public void trackBegin(float gapDefault)
        {
            // Returns without starting when the owner is in optimize mode, so no footprints spawn
            // then.
            if (CostumeObj == null || owner == null || owner.IsOpenOptimize)
                return;
            gapTime = gapDefault;
            playTimerFloat = 0;
            isTrail = curType == ItemTrack_Type.Trail;
            if (curType == ItemTrack_Type.Single)
            {
                CostumeObj.SetActive(false);
            }
            else if (curType == ItemTrack_Type.Trail)
            {
                CostumeObj.SetActive(true);
            }
            else if (curType == ItemTrack_Type.ComplexAnim1)
            {
                // Seeds the last foot position so the first footprint faces the direction moved
                // since the start.
                oldFootPos = footRoot.transform.position;
                CostumeObj.SetActive(false);
            }
            isplaying = true;
        }

        public void trackShut()
        {
            isplaying = false;
            // isTrail stays true here, so for Trail the zeroed timer now counts the hide delay in
            // Update.
            playTimerFloat = 0;
        }

        private void createTrackOne()
        {
            RoomTrackPool.Singleton.GetOneTrack(ItemID, (obj) =>
            {
                if (!owner.IsOpenOptimize)
                {

                    // Toggling the pooled object off and on restarts it before it is placed.
                    obj.obj.SetActive(false);
                    obj.obj.SetActive(true);

                    obj.obj.transform.localRotation = new Quaternion(0, 0, 0, 0);
                    // Shifts the copy by the instance's world position expressed in the copy's own
                    // local space, after its rotation was cleared.
                    obj.obj.transform.localPosition += obj.obj.transform.InverseTransformPoint(CostumeObj.transform.position);
                    if (curType == ItemTrack_Type.ComplexAnim1)
                    {
                        specialCheck_ComplexAnim1(obj);
                    }
                }
                // The copy goes back to the pool inside the same callback, including when optimize
                // mode skipped placing it.
                RoomTrackPool.Singleton.BackOneTrack(ItemID, obj);
            });
        }

        private void specialCheck_ComplexAnim1(TrackPool_Adapter obj)
        {
            Vector3 temp = footRoot.position;
            // Points the instance along the foot bone's movement since the previous footprint. For
            // example, a move from (0,0,0) to (0,0,1) faces it along +Z, and the copy takes that
            // rotation.
            CostumeObj.transform.forward = temp - oldFootPos;
            oldFootPos = temp;
            obj.obj.transform.localRotation = CostumeObj.transform.rotation;
        }

        public void Update()
        {
            if (isplaying)
            {
                if (curType == ItemTrack_Type.Single || curType == ItemTrack_Type.ComplexAnim1)
                {
                    playTimerFloat += Time.deltaTime;
                    // Example: gapTime 0.5 with 0.02-second frames spawns one footprint about
                    // every 25 frames. The timer resets to 0, so the overshoot is not carried
                    // over.
                    if (playTimerFloat >= gapTime)
                    {
                        playTimerFloat = 0;
                        createTrackOne();
                    }
                }
            }
            else
            {
                if (isTrail)
                {
                    playTimerFloat += Time.deltaTime;
                    // With the default trailTime of 2, the trail instance hides about two seconds
                    // after trackShut. isTrail is cleared so the hide runs once.
                    if (playTimerFloat >= trailTime)
                    {
                        isTrail = false;
                        CostumeObj.SetActive(false);
                    }
                }
            }
        }

    }
}
