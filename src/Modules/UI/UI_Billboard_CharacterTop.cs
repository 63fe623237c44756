/*
 * Drives the NGUI block that floats over a character. It shows the name, ready state, dance-group
 * name, title, VIP icon and ring effect, plus optional head UIs loaded by ShowSelfPartyScore,
 * ShowDanceBall and ShowDreamIsLand, the last with a speaking indicator. Show fills the block from
 * a CharacterTopParam and activates it, and Hide deactivates it and releases the extras. Two
 * Messenger events registered in Awake and removed in OnDestroy are matched against the role_ID
 * set in Show. They drive one reused coroutine that cycles the name colour. Assets load
 * asynchronously, so their GameObject fields stay null until the load callbacks run.
 */
using UnityEngine;
using System.Collections;
using ClientData;
using Common;
using System;
using JallaRa.Network.Utility;
using JallaRa;

namespace Modules.UI
{
    public class UI_Billboard_CharacterTop : MonoBehaviour
    {
        /// <summary>
        /// Inspector references. Awake and Show dereference these without null checks, so the
        /// prefab must assign them.
        /// </summary>
        [SerializeField] private UILabel lbl_Name;
        [SerializeField] private UILabel lbl_Level;
        [SerializeField] private UILabel lbl_Ready;
        [SerializeField] private UILabel lbl_DanceName;
        [SerializeField] private GameObject obj_Title;
        [SerializeField] private UISprite spr_TitleBg;
        [SerializeField] private UILabel lbl_Title;
        [SerializeField] private GameObject m_root;
        [SerializeField] private GameObject m_SpeakEffectRoot;
        [SerializeField] private UISprite m_Mircophone;
        /// <summary>
        /// Speaking effect instance and its asset, both created in ShowDreamIsLand. Update only
        /// runs its timer while the instance exists.
        /// </summary>
        private GameObject m_SpeakEffect;
        private EffectAssetItem m_SpeakEffectAsset;

        /// <summary>
        /// Stays 0 until Show runs. Both name-colour message handlers compare incoming role ids
        /// against this value.
        /// </summary>
        private uint role_ID = 0;
        public uint RoleID { get { return role_ID; } }

        /// <summary>
        /// Name colour id copied from the Show parameter. OnEnable reads it, and only zero versus
        /// non-zero matters here.
        /// </summary>
        private uint nameColorChange = 0;

        /// <summary>
        /// Outline colour captured in Awake from the prefab. The handlers restore it when a name
        /// colour is switched off.
        /// </summary>
        private Color nameLblEffectColor_Origin;
        /// <summary>
        /// Created once in Awake and reused for every start and stop. A restart continues the same
        /// enumerator rather than running a fresh one.
        /// </summary>
        private IEnumerator m_NameEffectOne;

        private GameObject m_Obj = null;
        /// <summary>
        /// Caches gameObject on first access and returns the cached reference afterwards.
        /// </summary>
        public GameObject cachedGameObject
        {
            get
            {
                if (m_Obj == null)
                {
                    m_Obj = gameObject;
                }
                return m_Obj;
            }
        }

        private void Awake()
        {
            // Builds the enumerator here so StartNameEffect and both handlers start and stop the
            // same instance.
            m_NameEffectOne = NameEffect();
            nameLblEffectColor_Origin = lbl_Name.effectColor;
            // The level label is hidden at startup, and nothing in this class turns it back on.
            lbl_Level.cachedGameObject.SetActive(false);
            // Listeners added here are removed in OnDestroy with the same keys and handlers.
            Common.Messenger.Messenger<GameMsg_S2C_UpdateNameColor>.AddListener("OnUpdateNameEffect", UpdateNameEffectState);
            Common.Messenger.Messenger<OtherPlayerInfo>.AddListener("GetOtherRoleInfo", SetOtherPlayerNameEffect);
        }


        private UIFollow3DPosition followPos = null;
        /// <summary>
        /// On first access fetches UIFollow3DPosition from this object and enables auto-scaling
        /// once. A later lookup only happens if the cached reference becomes null.
        /// </summary>
        public UIFollow3DPosition FollowPos
        {
            get
            {
                if (followPos == null)
                {
                    followPos = cachedGameObject.GetComponent<UIFollow3DPosition>();
                    followPos.isAutoScale = true;
                }
                return followPos;
            }
        }

        private UI_VIPIcon m_vipIcon;

        /// <summary>
        /// The id and name colour are stored before the object is activated. That way OnEnable,
        /// which fires on activation from an inactive state, reads this character's colour id.
        /// </summary>
        public void Show(CharacterTopParam param)
        {
            role_ID = param.roleID;
            FollowPos.QuickUpdate();
            lbl_Name.text = param.name;
            nameColorChange = param.nameColorChange;
            
            // The ready label is cleared on every Show, so callers set the room state after Show.
            ClearRoomState();
            lbl_Ready.UpdateAnchors();
            // ShowDanceGroupName runs before ShowTitle. ShowTitle then overrides the title height,
            // so with a group name a common title ends at y 60 rather than 70.
            ShowDanceGroupName(param.danceGroupName);
            ShowTitle(param);
            cachedGameObject.SetActive(true);
            // Runs on the shared UICoroutine host rather than on this component, so the icon
            // update is not tied to this object's own coroutine lifetime.
            UICoroutine.uiCoroutine.StartCoroutine(ShowVip(param.vipLevel, param.isHideVIP));
            // Any catch effect left from an earlier use of this billboard is hidden when it is
            // shown again.
            if (catchObj != null)
            {
                catchObj.SetActive(false);
            }
        }

        /// <summary>
        /// Each frame lerps the name from its colour at the start of the segment toward
        /// targetColor. When the step reaches 1, ChangeColor picks the next target and the segment
        /// restarts from the colour just reached.
        /// </summary>
        private IEnumerator NameEffect()
        {
            // The short delay comes before the first target is chosen, so the first colour is
            // picked 0.1 s after the start.
            yield return new WaitForSeconds(0.1f);
            ChangeColor();
            Color originColor = lbl_Name.color;
            // The step runs from 0.1 to 1 in increments of 0.008. That is about 113 frames per
            // colour, roughly 1.9 s at 60 fps, and each segment begins a tenth of the way toward
            // the target.
            float setp = 0.1f;
            while (true)
            {
                setp += 0.008f;
                lbl_Name.color = Color.Lerp(originColor, targetColor, setp);
                if (setp >= 1)
                {
                    ChangeColor();
                    originColor = lbl_Name.color;
                    setp = 0.1f;
                }
                yield return null;
            }
        }

        /// <summary>
        /// Index into the six-colour cycle used by ChangeColor. It is kept across restarts, so the
        /// cycle resumes where it stopped.
        /// </summary>
        private int chageIndex = 0;
        private Color targetColor;
        private void OnEnable()
        {
            // Re-evaluates the name effect each time the billboard is activated, using the value
            // stored by Show.
            StartNameEffect(nameColorChange);
        }

        private EffectAssetItem catchAsset;
        private GameObject catchObj;
        /// <summary>
        /// The first call loads the effect and parents it under m_root with an identity transform.
        /// Later calls only reactivate the existing instance.
        /// </summary>
        public void ShowCatchEffect()
        {
            if (catchObj == null)
            {
                catchAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene_Spirit, "UIFX_Spirit_Catch");
                catchAsset.Load(() =>
                {
                    catchObj = Instantiate(catchAsset.Prefab) as GameObject;
                    catchObj.transform.parent = m_root.transform;
                    catchObj.transform.localPosition = Vector3.zero;
                    catchObj.transform.localRotation = Quaternion.identity;
                    catchObj.transform.localScale = Vector3.one;
                    catchObj.SetActive(true);
                    catchObj.AddComponent<UIParticlesEffectAutoSort>();
                });
            }
            else
            {
                catchObj.SetActive(true);
            }
        }

        public void HideCatchEffect()
        {
            // Does nothing if the effect has not finished loading yet.
            if (catchObj)
            {
                catchObj.SetActive(false);
            }
        }

        /// <summary>
        /// 根据ID开启或者关闭Name特效
        /// </summary>
        /// <param name="id"></param>
        private void StartNameEffect(uint id)
        {
            // Any non-zero id switches to a dark grey outline and starts the colour cycle. The
            // specific id does not change the colours used.
            if (id != 0)
            {
                lbl_Name.effectColor = new Color(50f / 255, 50f / 255, 50f / 255);
                StartCoroutine(m_NameEffectOne);
                return;
            }

            // Zero resets to a black outline and white text. The handlers' zero path restores the
            // prefab's original outline instead.
            lbl_Name.effectColor = Color.black;
            lbl_Name.color = Color.white;

        }

        /// <summary>
        /// 服务器推送Name特效消息
        /// </summary>
        /// <param name="msg"></param>
        private void UpdateNameEffectState(GameMsg_S2C_UpdateNameColor msg)
        {
            // Messages for other characters are ignored. The running cycle is stopped before a
            // non-zero colour restarts it.
            if (role_ID == msg.m_nRoleID)
            {
                StopCoroutine(m_NameEffectOne);
                if (msg.m_nNameColor != 0)
                {
                    StartNameEffect(msg.m_nNameColor);
                }
                else
                {
                    lbl_Name.color = Color.white;
                    lbl_Name.effectColor = nameLblEffectColor_Origin;
                }
            }
        }

        /// <summary>
        /// 查看其他玩家信息获取名字颜色ID
        /// </summary>
        /// <param name="p_info"></param>
        private void SetOtherPlayerNameEffect(OtherPlayerInfo p_info)
        {
            // Applies only when the info is about this billboard's character and that character is
            // not the local player.
            if (p_info.RoleID == role_ID&&p_info.RoleID!=ClientPlayer.Singleton.RoleInfo.RoleID)
            {
                if (p_info.BaseInfo.m_nNameColor != 0)
                {
                    StartNameEffect(p_info.BaseInfo.m_nNameColor);
                }
                else
                {
                    StopCoroutine(m_NameEffectOne);
                    lbl_Name.color = Color.white;
                    lbl_Name.effectColor = nameLblEffectColor_Origin;
                }
            }
        }

        /// <summary>
        /// Steps through six fixed targets in order: red, yellow, green, cyan, blue, magenta. After
        /// case 5 the index wraps to 0, so the cycle repeats.
        /// </summary>
        private void ChangeColor()
        {
            switch (chageIndex)
            {
                case 0:
                    targetColor = new Color(1f, 0.3f, 0.3f);
                    break;
                case 1:
                    targetColor = new Color(1f, 1f, 0.3f);
                    break;
                case 2:
                    targetColor = new Color(0.3f, 1f, 0.3f);
                    break;
                case 3:
                    targetColor = new Color(0.3f, 1f, 1f);
                    break;
                case 4:
                    targetColor = new Color(0.3f, 0.3f, 1f);
                    break;
                case 5:
                    targetColor = new Color(1f, 0.3f, 1f);
                    break;
            }

            chageIndex++;
            if (chageIndex > 5)
            {
                chageIndex = 0;
            }
        }

        /// <summary>
        /// Waits one frame before reading lbl_Name.width, after Show has set the new name. A hidden
        /// VIP is passed as level 0.
        /// </summary>
        private IEnumerator ShowVip(int vipLevel, bool hideVIP)
        {
            yield return null;
            if (m_vipIcon == null)
            {
                // The icon is placed left of the centred name. For a name 120 wide, the x offset
                // is -120/2 - 35 = -95.
                m_vipIcon = UI_VIPIcon.AddNewVipIcon(hideVIP ? 0 : vipLevel, lbl_Name.cachedTransform, new Vector3(-lbl_Name.width / 2 - 35, -4, 0), 0.8f, false);
            }
            else
            {
                m_vipIcon.SetVipLevel(hideVIP ? 0 : vipLevel, new Vector3(-lbl_Name.width / 2 - 35, -4, 0));
            }
        }

        private EffectAssetItem effectRing;
        private ModelAssetItem modelAssetItem;
        private GameObject ring;
        private GameObject effectTitleObj;
        private bool isShowCommonTitle;

        private bool isRingLoading = false;
        /// <summary>
        /// ringId 0 hides an existing ring and moves the speak effect back to a left anchor of 45.
        /// Any other id loads the ring once per billboard; later calls show and reposition it. The ring
        /// effect chosen comes from the first non-zero id.
        /// </summary>
        public void ShowRing(bool isWaitRoom, ushort ringId)
        {
            // See the summary above.
            if (ringId == 0)
            {
                if (ring != null)
                {
                    ring.SetActive(false);
                    if (m_SpeakEffectRoot != null)
                    {
                        m_SpeakEffectRoot.GetComponent<UIWidget>().leftAnchor.absolute = 45;
                    }
                }
            }
            else
            {
                // A new load happens only when neither the asset item nor the instance exists.
                // While the load is pending, effectRing is set, so repeated calls take the else
                // branch and wait in RingPos.
                if (effectRing == null && ring == null)
                {
                    effectRing = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Ring, Config_t_marry_ring.Singleton.configDic[ringId].f_RingEffect);
                    effectRing.Load(() =>
                   {
                       ring = (GameObject)Instantiate(effectRing.Prefab);
                       ring.SetActive(true);
                       ring.transform.parent = lbl_Name.transform;
                       ring.AddComponent<UISelfParticalEffectAutoSort>();
                       ring.transform.localScale = Vector3.one;
                       // Setting this flag inside the callback releases every RingPos coroutine
                       // that was started while the load was pending.
                       isRingLoading = true;
                       gameObject.SetActive(true);
                       UICoroutine.uiCoroutine.StartCoroutine(RingPos(isWaitRoom));
                   });
                }
                else
                {
                    if (ring != null)
                    {
                        ring.SetActive(true);
                    }
                    gameObject.SetActive(true);
                    UICoroutine.uiCoroutine.StartCoroutine(RingPos(isWaitRoom));
                }
            }
        }

        /// <summary>
        /// Waits for the ring load flag and then one more frame so label widths are current. It
        /// then places the ring to the right of the name and shifts the speak-effect anchor to 145.
        /// </summary>
        public IEnumerator RingPos(bool isWaitRoom)
        {
            while (!isRingLoading)
            {
                yield return null;
            }
            yield return null;

            if (isWaitRoom)
            {
                // In a waiting room the ring also clears the ready label. With name width 120 and
                // ready width 80, x = 200/2 + 60 = 160. Otherwise x = 120/2 + 30 = 90.
                ring.transform.localPosition = new Vector3((lbl_Name.width + lbl_Ready.width) / 2 + 60, 0, 0);
            }
            else
            {
                ring.transform.localPosition = new Vector3(lbl_Name.width / 2 + 30, 0, 0);
            }
            if (m_SpeakEffectRoot != null)
            {
                m_SpeakEffectRoot.GetComponent<UIWidget>().leftAnchor.absolute = 145;
            }
        }

        /// <summary>
        /// Besides deactivating the billboard, it releases the ring, effect title and all three
        /// mode-specific head UIs. It also reactivates the default root that ShowSelfPartyScore
        /// hides.
        /// </summary>
        public void Hide()
        {
            cachedGameObject.SetActive(false);
            ClearEffectTitle();

            if(!ObjRoot.activeSelf)
            {
                ObjRoot.SetActive(true);
            }
            DestroyPartyGameAsset();
            DestroyDanceBall();

            DestroydreamIsLand();
        }

        /// <summary>
        /// Each room-state method sets the outline colour, wraps a localized word in a
        /// RoomCommonDef format string and shows the label. ClearRoomState hides it again.
        /// </summary>
        public void ShowRoomStateReady()
        {
            lbl_Ready.effectColor = RoomCommonDef.LblEffectReady;
            lbl_Ready.text = string.Format(RoomCommonDef.LblColorFormatReady,
               Localization.Get("WaitRoom_Ready"));
            lbl_Ready.cachedGameObject.SetActive(true);
        }

        public void ShowRoomStateUnReady()
        {
            lbl_Ready.effectColor = RoomCommonDef.LblEffectUnReady;
            lbl_Ready.text =
                string.Format(RoomCommonDef.LblColorFormatUnReady, Localization.Get("WaitRoom_UnReady"));
            lbl_Ready.cachedGameObject.SetActive(true);
        }

        public void ShowRoomStateBusy()
        {
            lbl_Ready.effectColor = RoomCommonDef.LblEffectBusy;
            lbl_Ready.text =
               string.Format(RoomCommonDef.LblColorFormatBusy, Localization.Get("WaitRoom_Busy"));
            lbl_Ready.cachedGameObject.SetActive(true);
        }

        public void ShowRoomStateOwner()
        {
            lbl_Ready.effectColor = RoomCommonDef.LblEffectOwne;
            lbl_Ready.text =
               string.Format(RoomCommonDef.LblFormatOwner, Localization.Get("WaitRoom_Owner"));
            lbl_Ready.cachedGameObject.SetActive(true);
        }

        public void ShowRoomAudience()
        {
            lbl_Ready.effectColor = RoomCommonDef.LblEffectAudience;
            lbl_Ready.text = string.Format(RoomCommonDef.LblColorFormatAudience, Localization.Get("旁观"));
            lbl_Ready.cachedGameObject.SetActive(true);
        }

        public void ClearRoomState()
        {
            lbl_Ready.cachedGameObject.SetActive(false);
        }

        /// <summary>
        /// With no group name, the title sits at y 40 and the name at the origin. With a name, they
        /// move up to 70 and 27 and the group label shows "&lt;name&gt;". While in dance-ball mode
        /// a non-empty name changes nothing.
        /// </summary>
        public void ShowDanceGroupName(string danceGroupName)
        {
            if (string.IsNullOrEmpty(danceGroupName))
            {
                obj_Title.transform.localPosition = new Vector3(0, 40, 0);
                lbl_Name.cachedTransform.localPosition = Vector3.zero;
                lbl_DanceName.cachedGameObject.SetActive(false);
            }
            else
            {
                if (!isDanceBall)
                {
                    obj_Title.transform.localPosition = new Vector3(0, 70, 0);
                    lbl_Name.cachedTransform.localPosition = new Vector3(0, 27, 0);
                    lbl_DanceName.text = string.Format("<{0}>", danceGroupName);
                    lbl_DanceName.cachedGameObject.SetActive(true);
                }
            }
        }

        public void ShowTitle(CharacterTopParam param)
        {
            // Both title kinds are hidden first, so an unknown id or a title type that is neither
            // common nor effect leaves nothing visible.
            uint newTitle = param.titleId;
            obj_Title.SetActive(false);
            SetEffectTitleState(false);
            if (!isDanceBall)
            {
                Item_t_title title = Config_t_title.Singleton.GetConfig(newTitle);
                isShowCommonTitle = false;
                if (title != null)
                {
                    if (title.f_TitleType == (uint)E_TitleType.Common)
                    {
                        spr_TitleBg.spriteName = string.Format(titleResPath, title.f_TextBG);
                        lbl_Title.text = title.f_TitleName;
                        lbl_Title.cachedTransform.localPosition = new Vector3(0, ClientHonor.Singleton.GetTitleLabelOffYByLevel(title.f_TitleQuality), 0);
                        // A common title sits at y 40 without a group name and at 60 with one. The
                        // effect title below uses 43 and 63.
                        int newPosY = String.IsNullOrEmpty(param.danceGroupName) ? 40 : 60;
                        obj_Title.transform.localPosition = new Vector3(0, newPosY, 0);
                        //如果关闭特效称号优化，才显示称号
                        obj_Title.SetActive(!ClientSetting.Singleton.IsOpenClothOptimize);
                        isShowCommonTitle = true;
                    }
                    else if ((uint)E_TitleType.Effect == title.f_TitleType)  //模型类型称号
                    {
                        // The old model title is always released before loading. As a result
                        // effectTitleObj is null at the check below, and a new load starts
                        // whenever f_TextBG is set.
                        DestrotEffectTitleObj();
                        if (!String.IsNullOrEmpty(title.f_TextBG))
                        {
                            modelAssetItem = new ModelAssetItem(ModelAssetHelp.SubFolder_ModelOther, title.f_TextBG.ToLowerInvariant());
                        }

                        if (modelAssetItem != null && null == effectTitleObj)
                        {
                            modelAssetItem.Load(() =>
                            {
                                effectTitleObj =
                                    Instantiate(modelAssetItem.Prefab) as GameObject;
                                NGUITools.SetLayer(effectTitleObj, (int)CameraLayer.NGUI);
                                effectTitleObj.transform.parent = obj_Title.transform.parent;
                                int newPosY = String.IsNullOrEmpty(param.danceGroupName) ? 43 : 63;
                                effectTitleObj.transform.localPosition = new Vector3(0, newPosY, 0);
                                effectTitleObj.transform.localRotation = Quaternion.identity;
                                effectTitleObj.transform.localScale = Vector3.one;
                                effectTitleObj.AddComponent<UIParticlesEffectAutoSort>();
                                // The visibility is decided when the load finishes, so a change to
                                // the optimize setting during loading is picked up here.
                                SetEffectTitleState(!ClientSetting.Singleton.IsOpenClothOptimize);
                            });
                        }
                    }
                }
                else
                {
                    DestrotEffectTitleObj();
                }
            }
        }

        private void SetEffectTitleState(bool active)
        {
            if (null != effectTitleObj)
            {
                effectTitleObj.SetActive(active);
            }
        }

        /// <summary>
        /// Resetting isRingLoading makes the next ShowRing's RingPos wait for a fresh load instead
        /// of using a destroyed ring.
        /// </summary>
        public void ClearEffectTitle()
        {
            //环
            if (effectRing != null)
            {
                effectRing.Destroy();
                effectRing = null;
            }
            if (ring != null)
            {
                Destroy(ring);
                ring = null;
            }
            isRingLoading = false;

            //称号
            isShowCommonTitle = false;
            DestrotEffectTitleObj();
        }

        /// <summary>
        /// Releases both the loaded model asset item and its instance. Either may already be null.
        /// </summary>
        private void DestrotEffectTitleObj()
        {
            if (modelAssetItem != null)
            {
                modelAssetItem.Destroy();
                modelAssetItem = null;
            }
            if (null != effectTitleObj)
            {
                Destroy(effectTitleObj);
                effectTitleObj = null;
            }
        }

        /// <summary>
        /// The isOpen value hides titles. The common title is only toggled if ShowTitle actually
        /// displayed one.
        /// </summary>
        public void SwithOptimize(bool isOpen)
        {
            SetEffectTitleState(!isOpen);
            
            //如果是普通称号 并且开启优化的话就隐藏
            if (isShowCommonTitle)
            {
                obj_Title.SetActive(!isOpen);
            }
        }

        /// <summary>
        /// With this format the sprite name is the config's f_TextBG value unchanged.
        /// </summary>
        private string titleResPath = "{0}";
        /// <summary>
        /// Seconds a speaking effect stays visible in Update before it is hidden and the microphone
        /// sprite is reset.
        /// </summary>
        private const float EffectTime = 2f;
        private float EffectTimer;

        #region 水晶派对头顶
        //玩家心情值，水晶派对显示头顶UI部分
        private GameObject root;        //root对象

        /// <summary>
        /// Lazily caches the first child of this transform. The code expects the prefab to have at
        /// least one child.
        /// </summary>
        private GameObject ObjRoot
        {
            get
            {
                if (root == null)
                   root = transform.GetChild(0).gameObject;
                return root;
            }
        }

        private NGUIAssetItem partyTopUIAsset;      //水晶派对头顶资源
        private GameObject partyTopUIObj;           //水晶派对头顶UI
        private UI_YachtPlayerHeadInfo partyTopUI;  //水晶派对头顶脚本
        private uint currentScore;                          //水晶派对玩家分数

        /// <summary>
        /// The score is stored in a field so the load callback shows the latest value even if more
        /// calls arrive before loading ends. The isTarget value is only applied on the first load.
        /// </summary>
        public void ShowSelfPartyScore(uint score, bool isShow,bool isTarget)     //显示水晶派对自身信息
        {
            if (isShow)
            {
               
                //更新心情值
                currentScore = score;
                //隐藏唱名
                if (ObjRoot.activeSelf)
                {
                    // The default root is hidden while the score UI is shown. Passing isShow false
                    // or calling Hide brings it back.
                    ObjRoot.SetActive(false);
                }
                if (!isDanceBall)
                {
                    if (partyTopUIAsset == null)
                    {
                        partyTopUIAsset =
                            new NGUIAssetItem(UIFlag.ui_select_room, "ui_yachtplayerinfo");
                        partyTopUIAsset.Load(() =>
                        {
                            partyTopUIObj = partyTopUIAsset.Instantiate(transform);
                            partyTopUIObj.SetActive(true);
                            partyTopUI = partyTopUIObj.GetComponent<UI_YachtPlayerHeadInfo>();
                            partyTopUI.SetName(lbl_Name.text);
                            partyTopUI.SetScore(currentScore);
                            partyTopUI.SetAimShow(isTarget);
                        });
                    }
                }
                // After the first load, later calls only refresh the score.
                if (partyTopUIObj != null)
                {
                    partyTopUI.SetScore(currentScore);
                }
            }
            else
            {
                if (!ObjRoot.activeSelf)
                {
                    ObjRoot.SetActive(true);
                }
                DestroyPartyGameAsset();
            }
        }

        /// <summary>
        /// The instance and script references are cleared only when the asset item exists, because
        /// all three are created together in the load path.
        /// </summary>
        private void DestroyPartyGameAsset()
        {
            if (partyTopUIAsset != null)
            {
                partyTopUIAsset.Destroy();
                partyTopUIAsset = null;
                //销毁item
                Destroy(partyTopUIObj);
                partyTopUIObj = null;
                partyTopUI = null;
            }
        }
        #endregion

        #region 迪斯科头顶
        //迪斯科（舞球）头顶文字部分
        private NGUIAssetItem danceBallAsset;      //头顶资源
        private GameObject danceBallObj;           //头顶UI
        private UI_DanceBall_PlayerHead danceBallPlayerHead;  //头顶脚本
        /// <summary>
        /// Once set by ShowDanceBall, this makes ShowDanceGroupName, ShowTitle and
        /// ShowSelfPartyScore skip their display work.
        /// </summary>
        private bool isDanceBall;

        public void ShowDanceBall(bool show,uint roleID)     //显示迪斯科玩家信息
        {
            // Setup runs only on the first show while no asset exists. It clears the group name,
            // titles and score UI, then loads the head at y 50 under m_root.
            if (show&&danceBallAsset==null)
            {
                isDanceBall = true;
                ShowDanceGroupName("");
                obj_Title.SetActive(false);
                SetEffectTitleState(false);
                DestroyPartyGameAsset();
                DestrotEffectTitleObj();
                danceBallAsset = new NGUIAssetItem(UIFlag.ui_dance_ball, "ui_dance_ball_player_head");
                danceBallAsset.Load(() =>
                {
                    danceBallObj = danceBallAsset.Instantiate(m_root.transform);
                    danceBallObj.transform.localPosition = new Vector3(0,50,0);
                    danceBallPlayerHead = danceBallObj.GetComponent<UI_DanceBall_PlayerHead>();
                    danceBallPlayerHead.InitInfo(roleID);
                });  
            }
            // Until the load callback assigns the head script, show or hide requests are skipped.
            if (danceBallPlayerHead != null)
            {
                danceBallPlayerHead.Show(show);
            }
        }

        public bool IsDanceBallShow()
        {
            return danceBallPlayerHead != null && danceBallPlayerHead.IsShow();
        }

        public void DestroyDanceBall()
        {
            if (danceBallAsset != null)
            {
                danceBallAsset.Destroy();
                danceBallAsset = null;
                Destroy(danceBallObj);
                danceBallObj = null;
                danceBallPlayerHead = null;
            }
        }

        #endregion

        #region 梦幻岛头顶
        ///梦幻岛词条信息
        private NGUIAssetItem dreamIsLandAsset;      //头顶资源
        private GameObject dreamIsLandObj;           //头顶UI
        private UI_DreamIsLand_PlayerHead dreamIsLandPlayerHead;  //头顶脚本
        public void ShowDreamIsLand(bool show, uint roleID)
        {
            // The speak-effect root is hidden whenever ZegoManager reports that voice should
            // close, even when show is false.
            if(global::ZegoManager.instance.CheckNeedCloseZego())
            {
                m_SpeakEffectRoot.gameObject.SetActive(false);
            }
            if (show)//显示
            {
                if (dreamIsLandAsset == null)
                {
                    ShowDanceGroupName("");
                    SetEffectTitleState(false);
                    DestroyPartyGameAsset();
                    dreamIsLandAsset = new NGUIAssetItem(UIFlag.ui_dream_is_land, "ui_dream_is_land_player_head");
                    dreamIsLandAsset.Load(() =>
                    {
                        dreamIsLandObj = dreamIsLandAsset.Instantiate(m_root.transform);
                        //如果有称号或者头饰
                        if (isShowCommonTitle || (effectTitleObj != null && effectTitleObj.activeSelf))
                        {
                            // The head is raised to y 90 if a common title or an active effect
                            // title is present, and otherwise sits at y 50. The check runs when
                            // loading finishes.
                            dreamIsLandObj.transform.localPosition = new Vector3(0, 90, 0);
                        }
                        else
                        {
                            dreamIsLandObj.transform.localPosition = new Vector3(0, 50, 0);
                        }
                        dreamIsLandPlayerHead = dreamIsLandObj.GetComponent<UI_DreamIsLand_PlayerHead>();
                        dreamIsLandPlayerHead.InitInfo(roleID);
                        dreamIsLandPlayerHead.ShowInvite(show);
                    });

                }
                // The speaking effect is loaded once and starts inactive. SpeakEffect activates
                // it, and Update hides it after EffectTime.
                if (m_SpeakEffectAsset == null)
                {
                    m_SpeakEffectAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_DreamIsLand, "UIFX_menghuandao_voice_001");
                    m_SpeakEffectAsset.Load(() =>
                    {
                        m_SpeakEffect = Instantiate(m_SpeakEffectAsset.Prefab) as GameObject;
                        m_SpeakEffect.transform.parent = m_SpeakEffectRoot.transform;
                        m_SpeakEffect.transform.localPosition = Vector3.zero;
                        m_SpeakEffect.transform.localRotation = Quaternion.identity;
                        m_SpeakEffect.transform.localScale = Vector3.one;
                        m_SpeakEffect.SetActive(false);
                        m_SpeakEffect.AddComponent<UIParticlesEffectAutoSort>();
                    });
                }

            }
            if (dreamIsLandPlayerHead != null)
            {
                // The invite is hidden if RoleHand is true for this character or for the local
                // player. Otherwise it follows show.
                if (ClientDreamIsLand.Singleton.RoleHand(roleID) || ClientDreamIsLand.Singleton.RoleHand(ClientPlayer.Singleton.RoleInfo.RoleID))
                {
                    dreamIsLandPlayerHead.ShowInvite(false);
                }
                else
                {
                    dreamIsLandPlayerHead.ShowInvite(show);
                }
                
                // The microphone icon can appear only on other players' billboards. For the local
                // player it is always turned off here.
                if(ClientPlayer.Singleton.RoleInfo.RoleID!=roleID)
                {
                    IsCloseMkf(show);
                }
                else
                {
                    IsCloseMkf(false);
                }
                
            }
        }
        public bool IsdreamIsLandShow()
        {
            return dreamIsLandPlayerHead != null && dreamIsLandPlayerHead.IsShow();
        }

        /// <summary>
        /// ShowState, ShowHeadGift, RefreshPullHand and SetDILTopUI use the head script directly.
        /// They are meant to be called after ShowDreamIsLand's load has completed.
        /// </summary>
        public void ShowState(byte state)
        {
            dreamIsLandPlayerHead.ShowState(state);
        }
        public void ShowHeadGift(bool show, byte title)
        {
            dreamIsLandPlayerHead.ShowGetGift(show, title);
        }

        public void RefreshPullHand(bool isHand)
        {
            dreamIsLandPlayerHead.RefreshPullHand(isHand);
        }
        /// <summary>
        /// Each part is released independently. The speaking effect is unloaded together with its
        /// instance through GameHelper.UnLoadEffect.
        /// </summary>
        public void DestroydreamIsLand()
        {
            if (dreamIsLandAsset != null)
            {
                dreamIsLandAsset.Destroy();
                dreamIsLandAsset = null;
            }
            if (dreamIsLandObj != null)
            {
                Destroy(dreamIsLandObj);
                dreamIsLandObj = null;
            }
            dreamIsLandPlayerHead = null;
            if (m_SpeakEffectAsset != null)
            {
                GameHelper.UnLoadEffect(m_SpeakEffectAsset, m_SpeakEffect);
                m_SpeakEffectAsset = null;
                m_SpeakEffect = null;
            }
        }

        /// <summary>
        /// While voice is true the effect is shown, the microphone icon is hidden and the timer
        /// restarts. When voice stops, the icon sprite reflects whether voice is enabled.
        /// </summary>
        public void SpeakEffect(bool isOpen, bool voice)
        {
            //如果正在说话
            if (voice)
            {
                if (m_SpeakEffect != null)
                {
                    m_SpeakEffect.SetActive(true);
                }
                m_Mircophone.gameObject.SetActive(false);
                EffectTimer = 0f;
            }
            else//如果停止说话
            {
                if (m_SpeakEffect!=null)
                    m_SpeakEffect.SetActive(false);
                if (isOpen)
                {
                    EffectTimer = 0f;
                    m_Mircophone.spriteName = "Player_Microphone";
                    m_Mircophone.MakePixelPerfect();
                }
                else//是否开启语音
                {
                    m_Mircophone.spriteName = "close_mkf";
                    m_Mircophone.MakePixelPerfect();
                }
            }   
        }

        public void IsCloseMkf(bool isClose)
        {
            // An active speaking effect takes priority and hides the microphone. Otherwise the
            // icon is shown only when isClose is true.
            if(m_SpeakEffect!=null&&m_SpeakEffect.gameObject.activeSelf)
            {
                m_Mircophone.gameObject.SetActive(false);
            }
            else
            {
                m_Mircophone.gameObject.SetActive(isClose);
            }
        }
        public void SetDILTopUI(bool isShow)
        {
            dreamIsLandPlayerHead.gameObject.SetActive(isShow);
    
        }
        #endregion

        /// <summary>
        /// Once the speaking effect exists, the timer runs every frame. Every 2 seconds without a
        /// voice call resetting it, the effect is hidden and the icon shows the closed sprite.
        /// </summary>
        private void Update()
        {
            if (m_SpeakEffect!=null)
            {
                if (EffectTimer < EffectTime)
                {
                    EffectTimer += Time.deltaTime;
                }
                else
                {
                    EffectTimer = 0f;
                    m_SpeakEffect.SetActive(false);
                    m_Mircophone.spriteName = "close_mkf";
                    m_Mircophone.MakePixelPerfect();
                }
            }

        }

        /// <summary>
        /// Mirrors Awake's registrations and releases every asset item this class loads on demand.
        /// </summary>
        private void OnDestroy()
        {
            Common.Messenger.Messenger<GameMsg_S2C_UpdateNameColor>.RemoveListener("OnUpdateNameEffect", UpdateNameEffectState);
            Common.Messenger.Messenger<OtherPlayerInfo>.RemoveListener("GetOtherRoleInfo", SetOtherPlayerNameEffect);

            DestroyPartyGameAsset();
            DestroyDanceBall();
            //销毁dreamIsLand
            DestroydreamIsLand();

            if (catchAsset != null)
            {
                catchAsset.Destroy();
                catchAsset = null;
            }

            
        }

        /// <summary>
        /// Unlike the lazily cached ObjRoot, this toggles the serialized m_root and skips the call
        /// if it is not assigned.
        /// </summary>
        public void SetRootShow(bool active)
        {
            if (m_root!=null)
            {
                m_root.SetActive(active);
            }
        }
    }

    
}
