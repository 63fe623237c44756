/*
 * Builds and drives one player avatar for UI display. The constructor places a root object under
 * the given parent and creates a Player model. LoadModel or AsyncLoadModel starts costume loading,
 * and LoadComplete attaches the loaded model, settles riding, flying and spirit state, and sets up
 * the camera. CreateRoleCamera adds a camera that renders into a temporary RenderTexture, and
 * CheckCameraFOVValue with InitCameraValue keep its field of view, position and tilt in step with
 * the vehicle, wing or special item being shown. Costume, preview, ring and spirit-skill methods
 * change the model and then recheck the camera. The owner forwards Update and LateUpdate, which do
 * nothing until loading completes, and calls Destroy to release the camera, model and parent.
 */
using UnityEngine; using GameHelper = JallaRa.GameHelper;
using Modules.UI;
using Modules;
using System.Collections.Generic;
using ClientData;
using System.Collections;
using Common;
using Common.Messenger;

namespace NewPlayer
{
    public class UIPlayer
    {
        /// <summary>
        /// Shared by all instances and incremented once per construction; the incremented value
        /// becomes this instance's number and spaces out parent positions.
        /// </summary>
        private static uint counter = 0;
        /// <summary>
        /// Destroy removes this whole GameObject, taking the root, model and camera beneath it.
        /// </summary>
        public Transform parent;
        /// <summary>
        /// Child of parent named after the model ID; LoadComplete reparents the loaded model here
        /// and InitCameraValue resets its rotation to identity.
        /// </summary>
        Transform allRoot;
        public Player model;
        /// <summary>
        /// Yaw given to the model when it is attached; AsyncLoadModel takes it from the first
        /// costume with a nonzero default rotation, and InitCameraValue replaces it with a ridden
        /// vehicle's default rotation.
        /// </summary>
        Quaternion playerRotation = Quaternion.identity;
        /// <summary>
        /// Caller's completion action, stored by the load methods and run by LoadComplete after
        /// isLoadComplete is set.
        /// </summary>
        System.Action loadCallback = null;
        /// <summary>
        /// Animation names built once on the first construction and handed to every Player created
        /// afterwards.
        /// </summary>
        static List<string> STRANIM = null;
        public uint number;

        /// <summary>
        /// Created by the first CreateRoleCamera call and reused by later ones; destroyed only when
        /// cameraRefCount returns to zero.
        /// </summary>
        public GameObject playerCamer;
        public Camera uiPlayerCa;
        /// <summary>
        /// Obtained with RenderTexture.GetTemporary, so it is handed back with ReleaseTemporary in
        /// DestroyRoleCamera.
        /// </summary>
        RenderTexture rtt;

        /// <summary>
        /// Keeps Update and LateUpdate from ticking the model before LoadComplete has attached it.
        /// </summary>
        private bool isLoadComplete = false;
        public bool isUpdateAni = true;

        /// <summary>
        /// Camera local Y and Z used when no vehicle, wing or special item supplies a camera
        /// offset; camera X is never taken from here.
        /// </summary>
        Vector3 playerCameraPos = new Vector3(0, 1f, 8f);

        public bool isPlayCostumeAnim = false;

        /// <summary>
        /// Working FOV: CheckCameraFOVValue sets it, InitCameraValue may replace it with an item's
        /// zoom, and it is then pushed to the camera.
        /// </summary>
        private int cameraFOV = 15;

        /// <summary>
        /// When false, riding is ignored for the FOV, camera offset, camera tilt and model
        /// rotation.
        /// </summary>
        private bool m_showRide = true;
        /// <summary>
        /// Stored by AsyncLoadModel so LoadComplete applies the leading spirit's skill instead of
        /// resetting the spirit.
        /// </summary>
        private bool isUseSpiritSkill = false;
        private eSpiritSkillType spiritSkillType;
        /// <summary>
        /// Default camera tilt; RideRatation tilts the other way and is chosen while riding or
        /// during an enter effect, when riding is shown.
        /// </summary>
        static Quaternion CommonRatation = Quaternion.Euler(0.6f, 180, 0);
        static Quaternion RideRatation = Quaternion.Euler(-1.5f, 180, 0);

        private Quaternion cameraRotation = Quaternion.Euler(0.6f, 180, 0);

        /// <summary>
        /// The counter is incremented first, so number and the parent offset use this instance's
        /// value. Example: the third UIPlayer built with setParentPos true puts its parent at x =
        /// 1000 + 3 * 20 = 1060, so each avatar stands apart from the others.
        /// </summary>
        public UIPlayer(Transform par, bool setParentPos, uint modleID, bool _isPlayCostumeAnim)
        {
            counter++;
            isPlayCostumeAnim = _isPlayCostumeAnim;
            parent = par;
            if (setParentPos)
            {
                par.transform.localPosition =new Vector3(1000+ (float)counter*20,0,0);
            }
            GameObject allRootObj = NGUITools.AddChild(parent.gameObject);
            allRootObj.name = modleID.ToString();
            allRoot = allRootObj.transform;
            number = counter;
            // Filled only by the first construction; later instances share the same list.
            if (STRANIM == null)
            {
                STRANIM = new List<string>();
                STRANIM.Add("daiji");
                STRANIM.Add("xiuxian_01");
                STRANIM.Add("xiuxian_02");
                STRANIM.Add("xiuxian_03");
                STRANIM.Add("xiuxian_04");
                STRANIM.Add("sc_beishi");
                STRANIM.Add("sc_faxing");
                STRANIM.Add("sc_kuzi");
                STRANIM.Add("sc_shangyi");
                STRANIM.Add("sc_xiezi");
                STRANIM.Add("guanjun");
                STRANIM.Add("shibai");
                STRANIM.Add("daiji_fly");
            }
            model = new Player(modleID, STRANIM);
        }
        public Transform PlayerModelTrans {
            get{ return allRoot;}
        }
        #region def loadmodel fuction
        /// <summary>
        /// Collects item IDs, skipping null entries, and hands them to the ID overload; an all-null
        /// list loads with an empty ID list.
        /// </summary>
        public void LoadModel(List<ClientItemData> costumes, System.Action callback, ClientSpiritData leadingSpirit = null)
        {
            List<uint> ids = new List<uint>();
            for (int i = 0; i < costumes.Count; i++)
            {
                if (costumes[i] != null)
                {
                    ids.Add(costumes[i].ItemID);
                }
            }
            LoadModel(ids, callback, leadingSpirit);
        }
        /// <summary>
        /// The stored callback runs from LoadComplete, which Player.BeginLoad receives as its
        /// completion action.
        /// </summary>
        public void LoadModel(List<uint> costumes,System.Action callback , ClientSpiritData leadingSpirit = null)
		{
            loadCallback = callback;
            model.BeginLoad(LoadComplete, costumes,false, leadingSpirit);
		}
        /// <summary>
        /// Coroutine variant that keeps each costume's discolor data, waits for loading to finish,
        /// picks a default yaw, and only then runs LoadComplete itself.
        /// </summary>
        public IEnumerator AsyncLoadModel(List<ClientItemData> costumes, System.Action callback, ClientSpiritData leadingSpirit = null, bool isUseSpiritSkill=false)
        {
            this.isUseSpiritSkill = isUseSpiritSkill;
            if (leadingSpirit != null)
                spiritSkillType = leadingSpirit.GetUsedSkillType();
            List<DiscolorCustomData> InputCos = new List<DiscolorCustomData>();
            for (int i = 0; i < costumes.Count; i++)
            {
                DiscolorCustomData tmpdata = new DiscolorCustomData();
                tmpdata.itemId = costumes[i].ItemID;
                tmpdata.discolor = costumes[i].itemDiscolor;
                InputCos.Add(tmpdata);
            }
            loadCallback = callback;

            var loadflag1 = false;
            // BeginLoad receives only a flag setter here, so LoadComplete runs after the wait
            // below rather than from inside Player.
            System.Action actload = () => { loadflag1 = true; };
            model.BeginLoad(actload, InputCos, false, leadingSpirit);
            // Yields one frame at a time while the load callback has not fired or the model still
            // reports costumes loading.
            while(!loadflag1 || model.IsLoadingCostumes)
            {
                yield return null;
            }
            // The first costume whose equip config has a nonzero default rotation wins; for
            // example a value of 30 gives a 30 degree yaw around Y, and later costumes are not
            // checked.
            for (int i = 0; i < costumes.Count; i++)
            {
                var temp = Config_t_equip.Singleton.GetConfig(costumes[i].ItemID);
                if (temp != null && temp.f_DefaultRotation != 0)
                {
                    playerRotation = Quaternion.Euler(new Vector3(0, temp.f_DefaultRotation, 0));
                    break;
                }
            }
            LoadComplete();
            yield break;
        }
#endregion
        #region load finish action
        void LoadComplete()
        {
            Transform newModel = model.transform;
            // The model sits at the root's origin with the chosen yaw; the CheckCameraFOVValue
            // call at the end may replace this rotation through InitCameraValue.
            newModel.parent = allRoot;
            newModel.localPosition = Vector3.zero;
            newModel.localRotation = playerRotation;
            Common.CommonFunc.SetLayer(allRoot.gameObject, allRoot.gameObject.layer);
            //is ride on vehicle?
            model.RideOnVehicle();
            //check is can fly
            CheckCanFly();

            //check spirit
            if (model.CurrSpirit != null)
            {
                // A non-Base skill recorded by AsyncLoadModel is applied at once; otherwise the
                // spirit is put back in position and given the model's layer.
                if (isUseSpiritSkill && spiritSkillType != eSpiritSkillType.Base)
                {
                    UseSpiritSkill(spiritSkillType);
                }
                else
                {
                    model.CurrSpirit.ResetPosition();
                    Common.CommonFunc.SetLayer(model.CurrSpirit.SpiritObject, model.gameObject.layer);
                }
            }

            // Set before the callback, so the owner's callback sees the avatar as loaded and
            // Update starts ticking it.
            isLoadComplete = true;

           
            if (loadCallback != null)
                loadCallback();
            // The enter animation plays only when requested in the constructor, when the
            // ClientPlayer check passes, and while the model is neither flying nor riding.
            bool isPlayAnim = isPlayCostumeAnim && ClientPlayer.Singleton.isPlayEnterAinm(null, true);
            if (!model.IsFly&&!model.IsRideVehicle && isPlayAnim)
                model.PlayEnterCostumesAnim();
            CheckCameraFOVValue();
        }
        /// <summary>
        /// Also overwrites m_showRide, and its default is false, so a call with no argument drops
        /// vehicle influence on the camera.
        /// </summary>
        public void RefreshCheckCameraFOVValue(bool showRide = false) {
            m_showRide = showRide;
            CheckCameraFOVValue();
        }
        /// <summary>
        /// Only stores the flag; the camera follows on the next CheckCameraFOVValue.
        /// </summary>
        public void SetShowRide(bool showRide) {
            m_showRide = showRide;
        }
        /// <summary>
        /// Picks FOV and tilt from the model's state, lets InitCameraValue apply item overrides,
        /// then writes FOV and rotation together, only when the FOV differs from the camera's
        /// current value. Example: riding with m_showRide true gives 22, flying gives 16, otherwise
        /// 15, unless an item zoom such as 18.7 replaces it with 18.
        /// </summary>
        void CheckCameraFOVValue()
        {
            if (model != null)
            {
                // Riding or a playing enter effect picks the ride tilt when m_showRide is set; an
                // enter effect with m_showRide false still gets FOV 22 but keeps the common tilt.
                bool useEnterEffectCam = (model.IsRideVehicle || (model.IsPlayingEnterEffect && model.IsUsingCostumesAnim(eCostumesAnimType.CostumeAnim_Enter)));

                if (m_showRide && model.IsRideVehicle)
                {
                    cameraFOV = 22;
                }
                else if (model.IsPlayingEnterEffect && model.IsUsingCostumesAnim(eCostumesAnimType.CostumeAnim_Enter))
                {
                    cameraFOV = 22;
                }
                else if (model.IsCanFly)
                    cameraFOV = 16;
                else
                    cameraFOV = 15;
                cameraRotation = (useEnterEffectCam && m_showRide) ? RideRatation : CommonRatation;
                InitCameraValue();

                if (uiPlayerCa != null && uiPlayerCa.fieldOfView!= cameraFOV)
                {
                    uiPlayerCa.fieldOfView = cameraFOV;
                    uiPlayerCa.transform.localRotation = cameraRotation;
                }
            }
        }
        /// <summary>
        /// Resets the root rotation, then looks for a config that supplies zoom or a camera offset,
        /// in this order: the ridden vehicle when m_showRide is set, then a wing costume with
        /// f_CanAction 1, then the model's S-level item. A nonzero f_Zoom replaces cameraFOV, and
        /// f_YAxis moves the camera or it returns to playerCameraPos. Each camera move broadcasts
        /// OnCameraFOVValueChange.
        /// </summary>
        public void InitCameraValue()
        {
            Quaternion playermodeQua = Quaternion.Euler(new Vector3(0, 0, 0));
            this.allRoot.transform.localRotation = playermodeQua;

            Item_t_equip temptEquip = null;

            // A vehicle config is used only if it sets a zoom or an offset; otherwise the fallback
            // search below still runs.
            if (m_showRide && model != null && model.IsRideVehicle && model.CurrentVehicle != null)
            {
                if (model.CurrentVehicle.EquipConfig.f_Zoom != 0 ||
                !string.IsNullOrEmpty(model.CurrentVehicle.EquipConfig.f_YAxis))
                {
                    temptEquip = model.CurrentVehicle.EquipConfig;
                }
            }
            if (m_showRide && model != null && model.IsRideVehicle && model.CurrentVehicle != null)
            {
                if (temptEquip != null && temptEquip.f_Zoom != 0)
                {
                    cameraFOV = (int)temptEquip.f_Zoom;
                }
                if (temptEquip != null && uiPlayerCa != null && !string.IsNullOrEmpty(temptEquip.f_YAxis))
                {
                    Vector3 tempVec = Vector3.zero;
                    // f_YAxis is parsed as a 3D position whose x and y become the camera's local Y
                    // and Z, with camera X kept; a parsed (1.2, 9, 0) puts the camera at (x, 1.2,
                    // 9).
                    GameHelper.Parse3DPos(temptEquip.f_YAxis, ref tempVec);
                    uiPlayerCa.transform.localPosition = new Vector3(uiPlayerCa.transform.localPosition.x, tempVec.x, tempVec.y);
                    Messenger<UIPlayer>.Broadcast(MessengerEventDef.OnCameraFOVValueChange, this);
                }
                else if(uiPlayerCa != null){
                    uiPlayerCa.transform.localPosition = new Vector3(uiPlayerCa.transform.localPosition.x, playerCameraPos.y, playerCameraPos.z);
                    Messenger<UIPlayer>.Broadcast(MessengerEventDef.OnCameraFOVValueChange, this);
                }
                // A nonzero vehicle default rotation turns the model to that yaw and stores it in
                // playerRotation; otherwise playermodeQua stays identity.
                bool isCanRot = false;
                if(m_showRide)
                {
                    isCanRot = model.CurrentVehicle.EquipConfig.f_DefaultRotation != 0;
                }
                if (isCanRot)
                {
                    playermodeQua = Quaternion.Euler(new Vector3(0, model.CurrentVehicle.EquipConfig.f_DefaultRotation, 0));
                    playerRotation = playermodeQua;
                }
            }
            // Also runs while riding a vehicle whose config has neither zoom nor offset, so the
            // camera can be positioned twice in one call.
            if (temptEquip == null)
            {
                if (temptEquip == null && model != null)
                {
                    Item_t_equip tempEquip = model.GetOriginCostumeTEquip(ItemCloth_3rdType.Wing);
                    if (tempEquip != null)
                    {
                        if (tempEquip.f_CanAction == 1)
                        {
                            if (tempEquip.f_Zoom != 0 || !string.IsNullOrEmpty(tempEquip.f_YAxis))
                            {
                                temptEquip = tempEquip;
                            }
                        }
                    }
                }
                if (temptEquip == null)
                {
                    Item_t_equip sitem = model.GetSLevelItem();
                    if (sitem != null)
                    {
                        if (sitem.f_Zoom != 0 || !string.IsNullOrEmpty(sitem.f_YAxis))
                        {
                            temptEquip = sitem;
                        }
                    }
                }
                if (temptEquip != null && temptEquip.f_Zoom != 0)
                {
                    cameraFOV = (int)temptEquip.f_Zoom;
                }
                if (temptEquip != null && uiPlayerCa != null && !string.IsNullOrEmpty(temptEquip.f_YAxis))
                {
                    Vector3 tempVec = Vector3.zero;
                    GameHelper.Parse3DPos(temptEquip.f_YAxis, ref tempVec);
                    uiPlayerCa.transform.localPosition = new Vector3(uiPlayerCa.transform.localPosition.x, tempVec.x, tempVec.y);
                    Messenger<UIPlayer>.Broadcast(MessengerEventDef.OnCameraFOVValueChange, this);
                }
                else if(uiPlayerCa != null)
                {
                    uiPlayerCa.transform.localPosition = new Vector3(uiPlayerCa.transform.localPosition.x, playerCameraPos.y, playerCameraPos.z);
                    Messenger<UIPlayer>.Broadcast(MessengerEventDef.OnCameraFOVValueChange, this);
                }
            }

            // The model ends at identity unless the vehicle supplied a yaw; the vehicle costume
            // object copies that rotation so it stays aligned with the rider.
            this.model.transform.localRotation = playermodeQua;
           

            if (model.CurrentVehicle != null && model.CurrentVehicle.CostumeObj != null)
            {
                model.CurrentVehicle.CostumeObj.transform.localRotation = model.transform.localRotation;
            }
        }
        /// <summary>
        /// Restores FOV 15 and the common tilt without touching the camera position; nothing is
        /// written if the camera already has FOV 15.
        /// </summary>
        public void ResetCameraFOVValue()
        {
            cameraFOV = 15;
            cameraRotation = CommonRatation;
            if (uiPlayerCa != null && uiPlayerCa.fieldOfView != cameraFOV)
            {
                uiPlayerCa.fieldOfView = cameraFOV;
                uiPlayerCa.transform.localRotation = cameraRotation;
            }
        }
        /// <summary>
        /// Unhooks itself from LoadPutOnFinish first, so a hook added by
        /// PutOnOneCostumesWithDiscolor fires once; removing a delegate that is not attached has no
        /// effect. Flight state is left alone while riding or while a costume idle animation is in
        /// use.
        /// </summary>
        public void CheckCanFly()
        {
            model.LoadPutOnFinish -= new System.Action(CheckCanFly);
            if (model != null && !model.IsRideVehicle && !model.IsUsingCostumesAnim(eCostumesAnimType.CostumeAnim_Idle))
            {
                
                if (model.IsCanFly)
                {
                    model.Fly();
                }
                else
                    model.Land();
            }
        }
        #endregion
        /// <summary>
        /// The owner calls this each frame; it reaches the model only after LoadComplete and while
        /// isUpdateAni is true.
        /// </summary>
        public void Update()
        {
            if( isLoadComplete&&model!=null &&isUpdateAni)
                model.Update();
        }
        public void LateUpdate()
        {
            if (isLoadComplete && model != null && isUpdateAni)
                model.LateUpdate();
        }
        #region destroy
        /// <summary>
        /// The camera goes first, then the model and the ring effect, and last the parent with
        /// everything left under it. DestroyRoleCamera frees the camera and texture only if this
        /// brings its count to zero.
        /// </summary>
        public void Destroy()
        {
            DestroyRoleCamera();
            if (model != null)
            {
                model.Destroy();
                model = null;
            }
            DestroyRingEffect();
            if(parent)
                UnityEngine.Object.Destroy(parent.gameObject);
        }
        #endregion
        #region camera create destroy
        /// <summary>
        /// create camera
        /// </summary>
        public Camera CreateRoleCamera()
        {
            // Default render size of 1080 by 720.
            return CreateRoleCamera(1080, 720);
        }
        /// <summary>
        /// Reference counted: each call increments cameraRefCount and each DestroyRoleCamera
        /// decrements it. Example: two calls give 2, the first DestroyRoleCamera leaves 1 and keeps
        /// everything, and the second frees the camera and texture. Later calls reuse the existing
        /// camera and ignore width and height.
        /// </summary>
        public Camera CreateRoleCamera(int width, int heigth)
        {
            cameraRefCount++;
            if (playerCamer == null)
            {
                playerCamer = new GameObject("PlayerCamera");
                playerCamer.transform.parent = parent;
                playerCamer.transform.localPosition = new Vector3(0, 1f, 8f);
                playerCamer.transform.localRotation = cameraRotation;
                playerCamer.transform.localScale = Vector3.zero;

                uiPlayerCa = playerCamer.AddComponent<Camera>();
                // A fully transparent clear colour leaves only the avatar opaque in the texture.
                uiPlayerCa.clearFlags = CameraClearFlags.SolidColor;
                uiPlayerCa.backgroundColor = new Color(0, 0, 0, 0);
                uiPlayerCa.depth = -2;
                uiPlayerCa.cullingMask = 4195329;
                uiPlayerCa.fieldOfView = cameraFOV;
                // Near 1 and far 20 enclose the model at the camera's default distance of 8.
                uiPlayerCa.nearClipPlane = 1;
                uiPlayerCa.farClipPlane = 20;

                // 24-bit depth buffer, with 2x antialiasing and clamped bilinear sampling for
                // display in the UI.
                rtt = RenderTexture.GetTemporary(width, heigth, 24);
                rtt.antiAliasing = 2;
                rtt.filterMode = FilterMode.Bilinear;
                rtt.wrapMode = TextureWrapMode.Clamp;
                uiPlayerCa.targetTexture = rtt;
            }
            else
            {
                uiPlayerCa = playerCamer.GetComponent<Camera>();
            }
            // With HDR enabled in the quality settings, one Beautify effect is added, or the
            // existing one reused, and given fixed grading and bloom values.
            if (ClientQuality.instance.GetHDRValue())
            {
                BeautifyEffect.Beautify tempBC = uiPlayerCa.GetComponent<BeautifyEffect.Beautify>();
                if (tempBC == null)
                {
                    tempBC = uiPlayerCa.gameObject.AddComponent<BeautifyEffect.Beautify>();
                }
                uiPlayerCa.allowHDR = true;
                tempBC.tonemap = BeautifyEffect.BEAUTIFY_TMO.NONE;
                tempBC.brightness = 1.05f;
                tempBC.contrast = 1f;
                tempBC.daltonize = 0.028f;
                tempBC.saturate = 0f;
                tempBC.hardLightIntensity = 0f;
                tempBC.hardLightBlend = 0f;
                tempBC.bloom = true;
                tempBC.bloomThreshold = 2f;
                tempBC.bloomIntensity = 0.4f;
                tempBC.anamorphicFlares = false;
            }
            
            // Applies item camera offsets straight away; the FOV was already copied from cameraFOV
            // above.
            InitCameraValue();
            return uiPlayerCa;
        }
        int cameraRefCount = 0;

        /// <summary>
        /// Decrements first; only a count of exactly zero returns the temporary texture and
        /// destroys the camera object.
        /// </summary>
        public void DestroyRoleCamera()
        {
            cameraRefCount--;
            if (cameraRefCount == 0)
            {
                if (rtt != null)
                {
                    RenderTexture.ReleaseTemporary(rtt);
                    rtt = null;
                }
                if (playerCamer != null)
                {
                    UnityEngine.Object.Destroy(playerCamer);
                    playerCamer = null;
                }
            }
        }

        #endregion
        #region 试穿/预览动作
        /// <summary>
        /// Plays a short try-on animation for the item's cloth slot. Nothing plays while flying or
        /// riding, an active costume idle animation is restarted instead, and slots not listed in
        /// the switch play nothing.
        /// </summary>
        void PlayModleTryOnAnimation(ClientItemData item)
        {
            // The slot value is narrowed to byte before the enum cast.
            ItemCloth_3rdType itemType = (ItemCloth_3rdType)(byte)item.GetClothPos();

            if (model.IsCanFly || model.IsRideVehicle)
            {
                return;
            }
            //时装特殊动作的暂停播放，恢复原动作
            if (model.IsUsingCostumesAnim(eCostumesAnimType.CostumeAnim_Idle))
            {
                model.PlayIdleAnim();
                return;
            }
            switch (itemType)
            {
                case ItemCloth_3rdType.Coat:
                    {
                        model.PlayOnceOptionalAnimState("sc_shangyi");
                        break;
                    }
                case ItemCloth_3rdType.Hair:
                case ItemCloth_3rdType.Face:
                case ItemCloth_3rdType.Top:
                case ItemCloth_3rdType.Finish:
                    {
                        model.PlayOnceOptionalAnimState("sc_faxing");
                        break;
                    }
                case ItemCloth_3rdType.Shoes:
                case ItemCloth_3rdType.Leglet:
                case ItemCloth_3rdType.Socks:
                    {
                        model.PlayOnceOptionalAnimState("sc_xiezi");
                        break;
                    }
                case ItemCloth_3rdType.Pants:
                    {
                        model.PlayOnceOptionalAnimState("sc_kuzi");
                        break;
                    }
                case ItemCloth_3rdType.Coordinate:
                case ItemCloth_3rdType.Mantle:
                case ItemCloth_3rdType.Finishing:
                    {
                        // These slots loop the clip named in the animation card config for the
                        // item's ID.
                        string animationID = Config_t_animation_card.Singleton.GetConfig(item.ItemID).f_animation;
                        model.PlayLoopAnim(animationID);
                        break;
                    }
                case ItemCloth_3rdType.Tail:
                    {
                        model.PlayOnceOptionalAnimState("sc_beishi");
                        break;
                    }
            }
        }
        #endregion
        #region function
        /// <summary>
        /// During a motion preview the model stays off its vehicle, but the camera is still
        /// rechecked.
        /// </summary>
        public void RideOnVehicle()
        {
            if (model != null)
            {
                if(!model.IsMotionPreview)
                {
                    model.RideOnVehicle();
                }
				
                CheckCameraFOVValue();
            }
        }
        /// <summary>
        /// Dismounts and returns the camera to the non-riding FOV and tilt.
        /// </summary>
        public void RideDownVehicle()
        {
            if (model != null)
            {
                model.RideDownVehicle();
                CheckCameraFOVValue();
            }

        }
        /// <summary>
        /// Records the enter-animation ID before the put-on so a newly introduced enter animation
        /// can be detected. Example: the ID was 0 and afterwards the model uses enter animation 12,
        /// so that animation plays unless riding, walk-previewing or playAnim is false; an
        /// unchanged ID plays the slot try-on animation instead. LoadPutOnFinish hooks recheck
        /// flight and camera once loading ends, and walk previews skip the flight hook.
        /// </summary>
        public void PutOnOneCostumesWithDiscolor(ClientItemData item, System.Action<Discolor> discolor=null,bool playAnim=true, bool isTrackWalkPreview=false)
        {
            if (model != null && item != null)
            { 
                uint id = model.GetUsingCostumesAnimID(eCostumesAnimType.CostumeAnim_Enter);
                DiscolorCustomData newcos = new DiscolorCustomData();
                newcos.itemId = item.ItemID;
                newcos.itemSingleId = item.SingleID;
                newcos.discolorScript = discolor;
                if(!isTrackWalkPreview)
                    model.LoadPutOnFinish += new System.Action(CheckCanFly);
                model.LoadPutOnFinish += new System.Action(PutOnFinishBack);
                model.LoadAndPutOnCostume(new List<DiscolorCustomData>() { newcos });
                model.RideOnVehicle();
                if (model.IsUsingCostumesAnim(eCostumesAnimType.CostumeAnim_Enter) && id != model.GetUsingCostumesAnimID(eCostumesAnimType.CostumeAnim_Enter))
                {
                    if (playAnim && !isTrackWalkPreview && !model.IsRideVehicle)
                        model.PlayEnterCostumesAnim();
                }
                else if (playAnim)
                    PlayModleTryOnAnimation(item);
                CheckCameraFOVValue();
            }
            
        }
        /// <summary>
        /// Unhooks itself, so each put-on gets one camera recheck after loading.
        /// </summary>
        private void PutOnFinishBack()
        {
            model.LoadPutOnFinish -= new System.Action(PutOnFinishBack);
            CheckCameraFOVValue();
        }
        /// <summary>
        /// Same flow without discolor data: flight is checked at once rather than after loading,
        /// and walk previews are not told apart.
        /// </summary>
        public void PutOnOneCostumes(ClientItemData item, bool playEnterAnim = true)
        {
            if (model != null && item != null)
            {
                uint id = model.GetUsingCostumesAnimID(eCostumesAnimType.CostumeAnim_Enter);
                model.LoadPutOnFinish += new System.Action(PutOnFinishBack);
                model.LoadAndPutOnCostume(new List<uint>() { item.ItemID });
                model.RideOnVehicle();
                CheckCanFly();
                if (model.IsUsingCostumesAnim(eCostumesAnimType.CostumeAnim_Enter) && id != model.GetUsingCostumesAnimID(eCostumesAnimType.CostumeAnim_Enter))
                {
                    if (playEnterAnim && !model.IsRideVehicle)
                        model.PlayEnterCostumesAnim();
                }
                else if (playEnterAnim)
                    PlayModleTryOnAnimation(item);
                CheckCameraFOVValue();
            }
        }

        /// <summary>
        /// tempEnter is taken before the change, and enter or idle animations start only if no
        /// enter animation was in use before and the model is not riding. Each entry carries the
        /// item ID and single ID, with no discolor script.
        /// </summary>
        public void PutOnAllCostumesWithDiscolor(List<ClientItemData> items)
        {
            if (model != null && items != null)
            {
                bool tempEnter = model.IsUsingCostumesAnim(eCostumesAnimType.CostumeAnim_Enter);
                List<DiscolorCustomData> cos = new List<DiscolorCustomData>();
                for (int i = 0; i < items.Count; i++)
                {
                    DiscolorCustomData newcos = new DiscolorCustomData();
                    newcos.itemId = items[i].ItemID;
                    newcos.itemSingleId = items[i].SingleID;
                    cos.Add(newcos);
                }
                model.LoadAndPutOnCostume(cos);
                model.RideOnVehicle();
                CheckCanFly();
                if (!tempEnter && !model.IsRideVehicle)
                {
                    if (model.IsUsingCostumesAnim(eCostumesAnimType.CostumeAnim_Enter))
                    {
                        model.PlayEnterCostumesAnim();
                    }
                    else if (model.IsUsingCostumesAnim(eCostumesAnimType.CostumeAnim_Idle))
                    {
                        model.PlayIdleAnim();
                    }
                }
                CheckCameraFOVValue();
            }

        }
        /// <summary>
        /// Same as PutOnAllCostumesWithDiscolor, but with item IDs only, skipping null entries.
        /// </summary>
        public void PutOnAllCostumes(List<ClientItemData> items)
        {
            if (model != null && items != null)
            {
                bool tempEnter = model.IsUsingCostumesAnim(eCostumesAnimType.CostumeAnim_Enter);
                List<uint> cos = new List<uint>();
                for(int i = 0; i < items.Count; i++)
                {
                    if (items[i] != null)
                    {
                        cos.Add(items[i].ItemID);
                    }
                }
                model.LoadAndPutOnCostume(cos);
                model.RideOnVehicle();
                CheckCanFly();
                if (!tempEnter && !model.IsRideVehicle)
                {
                    if (model.IsUsingCostumesAnim(eCostumesAnimType.CostumeAnim_Enter))
                    {
                        model.PlayEnterCostumesAnim();
                    }
                    else if (model.IsUsingCostumesAnim(eCostumesAnimType.CostumeAnim_Idle))
                    {
                        model.PlayIdleAnim();
                    }
                }
                CheckCameraFOVValue();
            }

        }
        /// <summary>
        /// Does nothing until the model reports loading complete; replaces the whole outfit and,
        /// under the same before-and-after rule, plays animations only when playAnim is true.
        /// </summary>
        public void ChangeAllCostumes(List<ClientItemData> items, bool playAnim=true)
        {
            if (model != null && model.IsLoadComplete && items != null)
            {
                bool tempEnter = model.IsUsingCostumesAnim(eCostumesAnimType.CostumeAnim_Enter);
                List<uint> cos = new List<uint>();
                for (int i = 0; i < items.Count; i++)
                {
                    if (items[i] != null)
                    {
                        cos.Add(items[i].ItemID);
                    }
                }
                model.ChangeAllCostume(cos);
                model.RideOnVehicle();
                CheckCanFly();
                if (!tempEnter && !model.IsRideVehicle)
                {
                    if (playAnim && model.IsUsingCostumesAnim(eCostumesAnimType.CostumeAnim_Enter))
                    {
                        model.PlayEnterCostumesAnim();
                    }
                    else if (playAnim && model.IsUsingCostumesAnim(eCostumesAnimType.CostumeAnim_Idle))
                    {
                        model.PlayIdleAnim();
                    }
                }
                CheckCameraFOVValue();
            }

        }

        /// <summary>
        /// The slot comes from the item's config f_Type2, and walk previews skip the flight check.
        /// The camera is rechecked even when the guard fails.
        /// </summary>
        public void PutOffOneCostumes(ClientItemData item, bool isTrackWalkPreview=false)
        {
            if (model != null &&model.IsLoadComplete&& item != null)
            {
                model.PutOffOneCostume((ItemCloth_3rdType)(byte)item.ConfigData.f_Type2, item.ItemID);
                if(!isTrackWalkPreview)
                    CheckCanFly();
            }
            CheckCameraFOVValue();
        }
        public void RestoreOriginalCostumes()
        {
        }
        /// <summary>
        /// Strips every costume, then rechecks flight and camera; it acts only once the model has
        /// finished loading.
        /// </summary>
        public void PutOffAllCostumes()
        {
            if (model != null&&model.IsLoadComplete)
            {
                model.PutOffAllCostume();
                CheckCanFly();
            }
            CheckCameraFOVValue();
        }
        /// <summary>
        /// Effect shown on the avatar root for a ring; DestroyRingEffect releases both the asset
        /// and the instance.
        /// </summary>
        GameObject ringEffect = null;
        EffectAssetItem ringEffectAsset = null;
        /// <summary>
        /// ID zero hides the current effect without releasing it. Any other ID releases the old
        /// effect and loads the one named in the ring effect config, which is instantiated under
        /// the root only when the load callback runs.
        /// </summary>
        public void AddRingEffect(uint ringId)
        {
            if (ringId == 0)
            {
                if (ringEffect != null)
                {
                    ringEffect.SetActive(false);
                }
            }
            else
            {
                DestroyRingEffect();
                ringEffectAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Ring, Config_t_marry_ring_effect.Singleton.configDic[ringId].f_EffectResource);
                ringEffectAsset.Load(() => { 
                    ringEffect = GameObject.Instantiate(ringEffectAsset.Prefab) as GameObject;
                    ringEffect.transform.SetParent(this.PlayerModelTrans);
                    ringEffect.transform.localScale = Vector3.one;
                    ringEffect.transform.localPosition = Vector3.zero;
                });
            }
        }
        /// <summary>
        /// 时装试走
        /// </summary>
        /// <param name="item"></param>
        public void ShowTrackWalkPreview(ClientItemData item, bool isfly=false)
        {
            // Uses playerCamer and uiPlayerCa directly, so they come from an earlier
            // CreateRoleCamera. The camera is raised to 4.6, tilted 24 degrees and widened to FOV
            // 20, and a separate clip is used when flying.
            if (model != null && item != null)
            {
                if (isfly)
                    model.PlayTrackWalkPreviewAnim("jiaoyin_zoulu_fly");
                else
                    model.PlayTrackWalkPreviewAnim("jiaoyin_zoulu");
                playerCamer.transform.localPosition = new Vector3(0, 4.6f, 8f);
                playerCamer.transform.localRotation = Quaternion.Euler(24f, 180, 0);
                uiPlayerCa.fieldOfView = 20f;

            }
        }
        public void StopTrackWalkPreview()
        {
            // Restores the default camera position (0, 1, 8); FOV and tilt come back through
            // CheckCameraFOVValue, which writes them because the FOV differs from the preview's
            // 20.
            if (model != null )
            {
                model.StopTrackWalkPreviewAnim();
                playerCamer.transform.localPosition = new Vector3(0, 1f, 8f);
                CheckCameraFOVValue();
            }
        }

        //商城一键动作预览
        public void ShowMotionInMallPreview(ClientItemData item)
        {
            // The model dismounts before the clip from the animation card config plays, and
            // StopMotionPreview remounts it before stopping the clip.
            if (model != null && item != null)
            {
                model.RideDownVehicle();
                model.PlayMotionPreviewAnim(Config_t_animation_card.Singleton.GetConfig(item.ItemID).f_animation);
                CheckCameraFOVValue();
            }
        }
        public void StopMotionPreview()
        {
            if (model != null)
            {
                model.RideOnVehicle();
                model.StopMotionPreviewAnim();
                CheckCameraFOVValue();
            }
        }
        /// <summary>
        /// The asset and the instance are released separately, so either can be present alone.
        /// </summary>
        public void DestroyRingEffect()
        {
            if (ringEffectAsset != null)
            {
                ringEffectAsset.Destroy();
                ringEffectAsset = null;
            }
            if (ringEffect != null)
            {
                GameObject.Destroy(ringEffect);
                ringEffect = null;
            }
        }
        /// <summary>
        /// Ring shown beside a UI label; it is separate from ringEffect and released only by
        /// DestroyRing.
        /// </summary>
        GameObject ring = null;
        EffectAssetItem ringAsset = null;
        /// <summary>
        /// Same load pattern as AddRingEffect, but parented to ringParent, whose UILabel width
        /// places the ring 30 units beyond half the width; width 201 gives 201 / 2 + 30 = 130 with
        /// integer division.
        /// </summary>
        public void AddRing(ushort ringId, Transform ringParent)
        {
            if (ringId == 0)
            {
                if (ring != null)
                {
                    ring.SetActive(false);
                }
            }
            else
            {
                DestroyRing();
                ringAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Ring, Config_t_marry_ring.Singleton.configDic[ringId].f_RingEffect);
                ringAsset.Load(() => {
                    ring = GameObject.Instantiate(ringAsset.Prefab) as GameObject;
                    ring.transform.SetParent(ringParent);
                    ring.transform.localScale = Vector3.one;
                    ring.AddComponent<UISelfParticalEffectAutoSort>();
                    int width = ringParent.GetComponent<UILabel>().width;
                    ring.transform.localPosition = new Vector3(width / 2 + 30, 0, 0);
                });
            }

        }
        public void DestroyRing()
        {
            if (ringAsset != null)
            {
                ringAsset.Destroy();
                ringAsset = null;
            }
            if (ring != null)
            {
                GameObject.Destroy(ring);
                ring = null;
            }
        }

        #region 灵兽技能
        /// <summary>
        /// Loaded on the first AsyncUseSpiritSkill call and kept for later calls.
        /// </summary>
        protected EffectAssetItem SmallMaskAsset
        {
            get;
            set;
        }
        protected EffectAssetItem BigMaskAsset
        {
            get;
            set;
        }
        GameObject smallMaskObj;
        GameObject bigMaskObj;
        /// <summary>
        /// Destroys only the instances; the mask assets stay loaded for reuse.
        /// </summary>
        void DestoryMaskObj()
        {
            if (smallMaskObj != null)
                GameObject.Destroy(smallMaskObj);
            if (bigMaskObj != null)
                GameObject.Destroy(bigMaskObj);
        }

        /// <summary>
        /// The first call loads both mask effects and waits for them. Using a skill puts the small
        /// mask on the spirit and the big one on the model, waits 1 second, applies the skill,
        /// waits 0.5 seconds and removes the masks. Ending a skill uses only the big mask and
        /// reverses the effect with the same timing.
        /// </summary>
        public IEnumerator AsyncUseSpiritSkill(eSpiritSkillType skillType, bool isUse)
        {
            if (SmallMaskAsset == null)
            {
                SmallMaskAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene_Spirit, "SpiritFX_Mask_Small");
                SmallMaskAsset.Load(null);
                BigMaskAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene_Spirit, "SpiritFX_Mask_Big");
                BigMaskAsset.Load(null);
                while (!SmallMaskAsset.IsLoadComplete || !BigMaskAsset.IsLoadComplete)
                    yield return null;
            }

            if (isUse)
            {
                smallMaskObj = GameObject.Instantiate(SmallMaskAsset.Prefab) as GameObject;
                smallMaskObj.transform.parent = model.CurrSpirit.SpiritObject.transform;
                smallMaskObj.transform.localPosition = Vector3.zero;
                smallMaskObj.transform.localRotation = Quaternion.identity;
                smallMaskObj.transform.localScale = Vector3.one;
                smallMaskObj.SetActive(true);

                bigMaskObj = GameObject.Instantiate(BigMaskAsset.Prefab) as GameObject;
                bigMaskObj.transform.parent = model.transform;
                bigMaskObj.transform.localPosition = Vector3.zero;
                bigMaskObj.transform.localRotation = Quaternion.identity;
                bigMaskObj.transform.localScale = Vector3.one;
                bigMaskObj.SetActive(true);

                yield return new WaitForSeconds(1);
                // Zoarium dresses the model in the spirit's male or female cloth list, hides the
                // spirit and flies if not riding.
                if (skillType == eSpiritSkillType.Zoarium)
                {
                    uint[] ids = model.PlayerSex == Sex_Type.Boy ? model.CurrSpirit.ConfigData.ClothArrayM : model.CurrSpirit.ConfigData.ClothArrayF;
                    this.model.LoadAndPutOnCostume(new List<uint>(ids));
                    this.model.CurrSpirit.SpiritObject.SetActive(false);
                    if (!model.IsRideVehicle && model.IsCanFly)
                    {
                        model.Fly();
                    }
                }
                else if (skillType == eSpiritSkillType.Avatar)
                {
                    model.SpiritBeginAvatarByUI();
                }

                else if (skillType == eSpiritSkillType.SpiritMount)
                {
                    // SpiritMount hides the spirit, equips its ride item, mounts it and rechecks
                    // the camera, then waits one frame before the closing delay.
                    var tspiritconfig = model.CurrSpirit.ConfigData;
                    model.CurrSpirit.SpiritObject.SetActive(false);
                    //ride
                    model.LoadAndPutOnCostume(new List<uint>() { tspiritconfig.f_RideItemID });
                    model.RideOnVehicle();
                    CheckCameraFOVValue();
                    yield return null;
                }
                else if (skillType == eSpiritSkillType.Illusion)
                {
                    this.model.SpiritBeginIllusion();
                    model.CurrSpirit.SpiritObject.SetActive(false);
                }


                yield return new WaitForSeconds(0.5f);
            }
            else
            {
                bigMaskObj = GameObject.Instantiate(BigMaskAsset.Prefab) as GameObject;
                bigMaskObj.transform.parent = model.gameObject.transform;
                bigMaskObj.transform.localPosition = Vector3.zero;
                bigMaskObj.transform.localRotation = Quaternion.identity;
                bigMaskObj.transform.localScale = Vector3.one;
                bigMaskObj.SetActive(true);

                yield return new WaitForSeconds(1);
                // Each branch undoes its counterpart above and shows the spirit again, except
                // Avatar, which is left to the model.
                if (skillType == eSpiritSkillType.Zoarium)
                {
                    model.PutOffAllCostume();
                    model.Land();
                    model.CurrSpirit.SpiritObject.SetActive(true);
                }
                else if (skillType == eSpiritSkillType.Avatar)
                {
                    model.SpiritEndAvatarByUI();
                }
                else if (skillType == eSpiritSkillType.SpiritMount)
                {
                    model.CurrSpirit.SpiritObject.SetActive(true);
                    model.RideDownVehicle();
                    CheckCameraFOVValue();
                }
                else if (skillType == eSpiritSkillType.Illusion)
                {
                    model.CurrSpirit.SpiritObject.SetActive(true);
                    model.SpiritEndIllusion();
                }
                yield return new WaitForSeconds(0.5f);
            }

            DestoryMaskObj();

        }

        /// <summary>
        /// Immediate variant without masks or delays, used by LoadComplete; only Zoarium,
        /// SpiritMount and Illusion change the model.
        /// </summary>
        public void UseSpiritSkill(eSpiritSkillType skillType)
        {
            if (model != null && model.CurrSpirit != null)
            {
                if (skillType == eSpiritSkillType.Zoarium)
                {
                    uint[] ids = model.PlayerSex == Sex_Type.Boy ? model.CurrSpirit.ConfigData.ClothArrayM : model.CurrSpirit.ConfigData.ClothArrayF;
                    this.model.LoadAndPutOnCostume(new List<uint>(ids));
                    this.model.CurrSpirit.SpiritObject.SetActive(false);
                    // Unlike the coroutine, a model that is not riding is also landed when it
                    // cannot fly.
                    if (!model.IsRideVehicle)
                    {
                        if (model.IsCanFly)
                        {
                            model.Fly();
                        }
                        else
                        {
                            model.Land();
                        }
                    }
                }
                else if (skillType == eSpiritSkillType.SpiritMount)
                {
                    var tspiritconfig = model.CurrSpirit.ConfigData;
                    //ride
                    this.model.LoadAndPutOnCostume(new List<uint>() { tspiritconfig.f_RideItemID });
                    this.model.RideOnVehicle();
                    model.CurrSpirit.SpiritObject.SetActive(false);
                    CheckCameraFOVValue();
                }
                else if (skillType == eSpiritSkillType.Illusion)
                {
                    this.model.SpiritBeginIllusion();
                    model.CurrSpirit.SpiritObject.SetActive(false);
                }
            }
        }

        #endregion



#endregion
    }
}
