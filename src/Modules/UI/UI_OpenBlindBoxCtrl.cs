/*
 * Runs the panel for opening one blind box. Show fills the pre-open view with the series name and
 * icon and attaches an effect to the open button. ClickOpen checks gender and sends the open
 * request, and a successful open-result broadcast starts LoadAsset. LoadAsset may play an opening
 * effect for three seconds, then switches to the post-open view and previews the style's equipment
 * on the player's character or on a baby model. The two close handlers tear down models, effects
 * and the icon, so the next Show loads them again.
 */
using System; using GameHelper = JallaRa.GameHelper;
using System.Collections;
using System.Collections.Generic;
using Baby;
using ClientData;
using Common.Messenger;
using NewPlayer;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_OpenBlindBoxCtrl : MonoBehaviour
    {
        [SerializeField]
        private UITexture m_TXIcon;   //图标
        [SerializeField]
        private UILabel m_LabelName; //系列名称
        [SerializeField]
        private UISprite m_OpenBeforeCloseBtn; //关闭按钮
        [SerializeField]
        private UISprite m_OpenBtn; //开启楞次（播放动效）
        [SerializeField]
        private GameObject m_OpenBeforeRoot;
        //开启后
        [SerializeField]
        private GameObject m_OpenAfterRoot;
        [SerializeField]
        private UILabel m_LabelStyleName; //款式

        [SerializeField]
        private UICharacterTextureCtrl m_CharacterCtr;
        [SerializeField]
        private UISprite m_SpMask;
        /// <summary>
        /// 宝宝渲染
        /// </summary>
        [SerializeField] private UI_BabyTexture m_textureBaby;
        [SerializeField]
        private UISprite m_OpenAfterCloseBtn; //关闭按钮

        [SerializeField]
        private GameObject m_AnimBtn; //动画选项
        [SerializeField]
        private UISprite m_AnimSelectBtn; //动画选项

        //人物数据
        private UIPlayer mSelfCharacter;
        private Baby.Baby mSelfBaby;

        Common.MainImageAssetItem m_IconElem;

        /// <summary>
        /// Cabinet entry ID sent with the open request.
        /// </summary>
        private uint m_SingleID; //盲盒ID
        private Sex_Type m_BlindBoxSex; // 盲盒性别
        /// <summary>
        /// True when the series flag f_Baby equals 1; such boxes skip the gender check and preview
        /// on a baby model.
        /// </summary>
        private bool isBaby = false;
        /// <summary>
        /// Rebuilt by GetShowEquip from the style's contained items; each call fills only one of
        /// the two lists, depending on whether a baby or the player is previewed.
        /// </summary>
        private List<ClientData.ClientItemData> m_ListPlayerEquip = new List<ClientData.ClientItemData>();
        private List<uint> m_ListBabyEquip = new List<uint>();
        private Item_t_blindbox m_BlindBoxConfig;
        private Item_t_blindbox_series m_BlindBoxSeriesConfig;
        /// <summary>
        /// Static, so the animation choice carries over between panel instances. A grey toggle
        /// sprite means animation is on.
        /// </summary>
        private static bool isShowAnim = true; //是否开启动画
        private Common.EffectAssetItem m_assetOpen;
        private Common.EffectAssetItem m_assetOpenSuccess;

        private GameObject m_OpenObj;
        private GameObject m_OpenSuccessObj;

        public void Awake()
        {
            // Every instance receives the open result; OnDestroy removes the listener again.
            Messenger<uint>.AddListener(ClientData.ClientBlindBox.BlindBox_OpenBlindBox, new Callback<uint>(this.OnOpenBlindBoxRes));
        }

        private void Start()
        {
            UIEventListener.Get(m_OpenBeforeCloseBtn.cachedGameObject).onClick = ClickOpenBeforeClose;
            UIEventListener.Get(m_OpenBtn.cachedGameObject).onClick = ClickOpen;
            UIEventListener.Get(m_OpenAfterCloseBtn.cachedGameObject).onClick = ClickOpenAfterClose;
            UIEventListener.Get(m_AnimBtn).onClick = OnClickShowAnim;
        }

        public void OnDestroy()
        {
            Messenger<uint>.RemoveListener(ClientData.ClientBlindBox.BlindBox_OpenBlindBox, new Callback<uint>(this.OnOpenBlindBoxRes));
        }

        public void Show(uint m_ID, Item_t_blindbox_series seriesConfig, Item_t_blindbox blindBoxConfig)
        {
            m_SingleID = m_ID;
            m_BlindBoxSeriesConfig = seriesConfig;
            m_BlindBoxSex = (Sex_Type)m_BlindBoxSeriesConfig.f_Gender;
            isBaby = m_BlindBoxSeriesConfig.f_Baby == 1;
            m_BlindBoxConfig = blindBoxConfig;
            m_LabelName.text = m_BlindBoxSeriesConfig.f_BlindBoxSeriesName;
            m_SpMask.cachedGameObject.SetActive(true);
            m_OpenBeforeRoot.SetActive(true);

            // When f_Baby is 0 the player character view is active and the baby view is hidden,
            // and the reverse otherwise.
            bool showBaby = m_BlindBoxSeriesConfig.f_Baby == 0;
            m_CharacterCtr.gameObject.SetActive(showBaby);
            m_textureBaby.gameObject.SetActive(!showBaby);
            // The toggle sprite mirrors the static flag: grey while animation is on, selected
            // while it is off.
            if (isShowAnim)
            {
                m_AnimSelectBtn.spriteName = "point_grey";
            }
            else
            {
                m_AnimSelectBtn.spriteName = "point_selected";
            }
            // The icon and the effect load only if they are not already held; the close handlers
            // null them, so the next Show reloads them.
            if (m_IconElem == null)
            {
                m_IconElem = new Common.MainImageAssetItem("ItemIcon/", seriesConfig.f_IconID, true, false);
                m_IconElem.Load(() =>
                {
                    m_TXIcon.mainTexture = m_IconElem.TexObject;
                });
            }

            if (m_assetOpen == null)
            {
                m_assetOpen = new Common.EffectAssetItem(Common.EffectAssetHelp.Subfolder_UI_BlindBox, "uifx_manghe_hg_001");
                m_assetOpen.Load(() =>
                {
                    // The effect is parented to the open button with an identity local transform
                    // so it sits centred on the button. The particle auto-sort component is added
                    // so it layers with the UI.
                    m_OpenObj = UnityEngine.Object.Instantiate(m_assetOpen.Prefab) as GameObject;
                    m_OpenObj.transform.parent = m_OpenBtn.transform;
                    m_OpenObj.transform.localPosition = Vector3.zero;
                    m_OpenObj.transform.localRotation = Quaternion.identity;
                    m_OpenObj.transform.localScale = Vector3.one;
                    m_OpenObj.AddComponent<UIParticlesEffectAutoSort>();
                    m_OpenObj.SetActive(true);
                });
            }
        }

        public void Hide()
        {
            this.gameObject.SetActive(false);
        }

        public void ClickOpenBeforeClose(GameObject go)
        {

            // Closing before opening hides the mask and the pre-open view and releases the button
            // effect and icon. No models exist yet, because they are created only after a
            // successful open.
            m_SpMask.cachedGameObject.SetActive(false);
            m_OpenBeforeRoot.SetActive(false);
            if (m_assetOpen != null)
            {
                m_assetOpen.Destroy();
                m_assetOpen = null;
                GameObject.Destroy(m_OpenObj);
            }

            if (m_IconElem != null)
            {
                m_IconElem.Destroy();
                m_IconElem = null;
                m_TXIcon.mainTexture = null;
            }
        }

        public void ClickOpenAfterClose(GameObject go)
        {
            // The render target is cleared before the character is destroyed, so the texture
            // control stops referencing it.
            m_CharacterCtr.TargetPlayer = null;
            if (mSelfCharacter != null)
            {
                mSelfCharacter.Destroy();
                mSelfCharacter.DestroyRoleCamera();
                Common.AppInterface.GUIModule.PlayerManager.DestroyUICharacter(mSelfCharacter.number);
                mSelfCharacter = null;
            }
            if (mSelfBaby != null)
            {
                // Costumes are removed before the baby is destroyed, and the baby texture is
                // cleaned afterwards either way.
                mSelfBaby.PutOffAllCostumes();
                mSelfBaby.Destroy();
                mSelfBaby = null;
            }
            m_textureBaby.Clean();

            if (m_assetOpenSuccess != null)
            {
                m_assetOpenSuccess.Destroy();
                m_assetOpenSuccess = null;
                GameObject.Destroy(m_OpenSuccessObj);
            }
            if (m_assetOpen != null)
            {
                m_assetOpen.Destroy();
                m_assetOpen = null;
                GameObject.Destroy(m_OpenObj);
            }

            // The share window, opened for hidden styles, closes together with the panel.
            if (UIManager.IsUIShowing(UIFlag.ui_common_share))
            {
                UIManager.HideUIWnd(UIFlag.ui_common_share);
            }

            m_SpMask.cachedGameObject.SetActive(false);
            m_OpenBeforeRoot.SetActive(false);
            m_OpenAfterRoot.SetActive(false);
            if (m_IconElem != null)
            {
                m_IconElem.Destroy();
                m_IconElem = null;
                m_TXIcon.mainTexture = null;
            }
        }

        public void ClickOpen(GameObject go)
        {
            // Opening requires the series gender to match the player's or to be Both. Baby series
            // skip this check entirely.
            bool isSexMatch = m_BlindBoxSex == JallaRa.Network.Utility.CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex || m_BlindBoxSex == ClientData.Sex_Type.Both;
            if (!isBaby && !isSexMatch)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("此盲盒与您性别不符，只能赠送不能开盒哟！"));
                return;
            }

            // The view changes only when the result broadcast arrives, not here.
            JallaRa.Network.Utility.CSingleton<ClientBlindBox>.Singleton.SendMsg_OpenBlindBox(m_SingleID);
        }

        private void OnClickShowAnim(GameObject go)
        {
            // Flips the static flag and its sprite; the change takes effect on the next open.
            if (isShowAnim)
            {
                isShowAnim = false;
                m_AnimSelectBtn.spriteName = "point_selected";
            }
            else
            {
                isShowAnim = true;
                m_AnimSelectBtn.spriteName = "point_grey";
            }
        }

        IEnumerator LoadPlayerModel()
        {
            // Set in the load callback. The loop yields one frame at a time until the character is
            // ready, so the coroutine ends only after loading.
            bool isLoad = false;
            GetShowEquip(false);

            Common.AppInterface.GUIModule.ShowUIPlayer(
                CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID, m_ListPlayerEquip,
                    (NewPlayer.UIPlayer result) =>
                    {
                        isLoad = true;
                        mSelfCharacter = result;
                        mSelfCharacter.CreateRoleCamera();
                        // Puts on the equipment collected by GetShowEquip(false) just above.
                        mSelfCharacter.PutOnAllCostumes(m_ListPlayerEquip);
                        m_CharacterCtr.TargetPlayer = mSelfCharacter;
                    }, null, false, true, true);
            while (!isLoad)
            {
                yield return null;
            }
        }

        //宝宝预览加载
        public void LoadBabyModel()
        {
            uint model = 0;
            GetShowEquip(true);
            // Boy and Girl series use fixed models 3 and 4. A Both series follows the sex of the
            // player's first baby, or picks at random when there is none, where Next(2, 5) returns
            // 2, 3 or 4. Any other gender leaves the model at 0.
            if (m_BlindBoxSex == Sex_Type.Boy)
            {
                model = 3;
            }
            else if (m_BlindBoxSex == Sex_Type.Girl)
            {
                model = 4;
            }
            else if (m_BlindBoxSex == Sex_Type.Both)
            {
                if (CSingleton<ClientBaby>.Singleton.Babies.Count > 0)
                {
                    if (CSingleton<ClientBaby>.Singleton.Babies[0].EnumSex == Sex_Type.Boy)
                    {
                        model = 3;
                    }
                    else
                    {
                        model = 4;
                    }
                }
                else
                {
                    model = (uint)new System.Random().Next(2, 5);
                }
            }
            mSelfBaby = m_textureBaby.BabyRenderer.CreateModel(model, m_ListBabyEquip);
            m_textureBaby.BabyRenderer.ShowBaby(mSelfBaby);
        }
        //获取正在展示的装备 
        public void GetShowEquip(bool isBaby)
        {
            // Both lists are cleared on each call, so a preview never carries items from an
            // earlier box.
            m_ListBabyEquip.Clear();
            m_ListPlayerEquip.Clear();
            if (m_BlindBoxConfig != null)
            {
                //解析得到的奖励列表
                List<GameHelper.RewardItem> parseRewardsResult = GameHelper.ParseRewards(m_BlindBoxConfig.f_ContainItemID);
                for (int i = 0, icount = parseRewardsResult.Count; i < icount; i++)
                {
                    ClientData.ClientItemData itemData = ClientData.ClientItemData.CreateItem(parseRewardsResult[i].ItemID);
                    if (itemData.IsEquip())
                    {
                        if (isBaby)
                        {
                            m_ListBabyEquip.Add(parseRewardsResult[i].ItemID);
                        }
                        else
                        {
                            m_ListPlayerEquip.Add(itemData);
                        }

                    }
                }
            }
            else
            {
                Debug.LogError("Error Config");
            }
        }

        public void OnOpenBlindBoxRes(uint m_nMsgCode)
        {
            // Zero means success; any other code leaves the panel in its pre-open state.
            if (m_nMsgCode == 0U)
            {
                // Runs on the shared UI coroutine host instead of on this component.
                UICoroutine.uiCoroutine.StartCoroutine(LoadAsset());
            }
        }

        IEnumerator LoadAsset()
        {
            // An empty mask blocks input while the effect plays and the result view is built; it
            // is removed at the end of LoadAsset.
            UIMessageMgr.ShowMsgEmptyMask(true, null);
            if (isShowAnim)
            {
                if (m_assetOpenSuccess == null)
                {
                    // A nonzero hide probability selects a different success effect for hidden
                    // styles.
                    string path = m_BlindBoxConfig.f_HideProbability == 0 ? "uifx_manghe_hg_002" : "uifx_manghe_hg_003";
                    m_assetOpenSuccess = new Common.EffectAssetItem(Common.EffectAssetHelp.Subfolder_UI_BlindBox, path);
                    m_assetOpenSuccess.Load(() =>
                    {
                        m_OpenSuccessObj = UnityEngine.Object.Instantiate(m_assetOpenSuccess.Prefab) as GameObject;
                        m_OpenSuccessObj.transform.parent = this.transform;
                        m_OpenSuccessObj.transform.localPosition = Vector3.zero;
                        m_OpenSuccessObj.transform.localRotation = Quaternion.identity;
                        m_OpenSuccessObj.transform.localScale = Vector3.one;
                        m_OpenSuccessObj.AddComponent<UIParticlesEffectAutoSort>();
                        m_OpenSuccessObj.SetActive(true);
                    });
                }

                // The three-second wait lets the effect play before the result view replaces the
                // pre-open view. With animation off, the result appears at once.
                yield return new WaitForSeconds(3.0f);
            }
            m_OpenBeforeRoot.SetActive(false);
            m_OpenAfterRoot.SetActive(true);
            // Non-hidden styles move the result view down by 90 units; hidden ones keep it at the
            // origin.
            if (m_BlindBoxConfig.f_HideProbability == 0)
            {
                m_OpenAfterRoot.transform.localPosition = new Vector3(0, -90, 0);
            }
            else
            {
                m_OpenAfterRoot.transform.localPosition = new Vector3(0, 0, 0);
            }

            m_LabelStyleName.text = m_BlindBoxConfig.f_StyleName;
            if (isBaby)
            {
                LoadBabyModel();
            }
            else
            {
                // Player model loading runs as its own coroutine, so the mask below is removed
                // without waiting for the character.
                UICoroutine.uiCoroutine.StartCoroutine(LoadPlayerModel());
            }
            // Only hidden styles open the share window.
            if (m_BlindBoxConfig.f_HideProbability != 0)
            {
                UI_CommonShareWnd.CreateUI(UIFlag.ui_blind_box, null, null, false, null, false, null);
            }

            UIMessageMgr.ShowMsgEmptyMask(false, null);
        }
    }
}
