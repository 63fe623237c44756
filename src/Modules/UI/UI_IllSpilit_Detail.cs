/*
 * Shows one handbook entry chain of up to three stages, linked through f_Pre and f_Next, with one
 * tab per stage. The window opens with a SpilitData: the caller's window stays hidden until this
 * one hides, InitConfig fills the three stage slots and returns the stage of the passed entry, and
 * that stage's tab handler runs. A stage handler sets curConfig, starts a coroutine that replaces
 * the shown spirit model, and refreshes the icons, tip, price and get button. The get button only
 * sends a request; the reward popup and the button refresh follow from the reward message.
 */
using Common;
using UnityEngine;
using ClientData;
using System.Collections.Generic;
namespace Modules.UI
{
    public class UI_IllSpilit_Detail : UIWndBase
    {
        [SerializeField]
        private GameObject BtnBack;
        [SerializeField]
        private GameObject BtnOne;
        [SerializeField]
        private GameObject BtnTwo;
        [SerializeField]
        private GameObject BtnThree;

        [SerializeField]
        private UITexture bgTexture;
        [SerializeField]
        private UISpiritTextureCtrl textureCtrl;

        [SerializeField]
        private Transform TipTrans;
        [SerializeField]
        private UILabel Tip;

        [SerializeField]
        private UISprite BtnGet;
        [SerializeField]
        private UILabel GetLabel;
        [SerializeField]
        private UILabel HasGet;
        [SerializeField]
        private BoxCollider GetCollider;
        [SerializeField]
        private UILabel Price;
        [SerializeField]
        private UILabel Process;

        [SerializeField]
        private UIGrid uiGrid;
        [SerializeField]
        private Transform CanTake;
        [SerializeField]
        private Transform CanSingleFly;
        [SerializeField]
        private Transform CanDoubleFly;
        [SerializeField]
        private Transform CanSingleRide;
        [SerializeField]
        private Transform CanDoubleRide;
        [SerializeField]
        private Transform CanHuanShen;
        [SerializeField]
        private Transform CanHuanHua;
        [SerializeField]
        private Transform CanHeTi;


        private NGUIAssetItem spilitModel;
        private MainImageAssetItem bgAsset;
        /// <summary>
        /// Stage slots of the current chain, filled by InitConfig; clicking a tab whose slot is
        /// null does nothing.
        /// </summary>
        private Item_t_Illustratedhandbook config_One;
        private Item_t_Illustratedhandbook config_Two;
        private Item_t_Illustratedhandbook config_Three;
        /// <summary>
        /// Stage last chosen by a tab handler. UpdateGetButton and OnGetClick read it, so a handler
        /// must run before either of them.
        /// </summary>
        private Item_t_Illustratedhandbook curConfig;
        private UISpirit spilit;
        private GameObject spilitCamera;
        /// <summary>
        /// Window that opened this one; it is hidden on show and shown again on hide.
        /// </summary>
        private UIWndBase preWnd;

        private EffectAssetItem bgEffect;
        private Transform bgEffectTrans;

        private bool[] hasGet = new bool[3];

        private uint spilitHuanID;
        private uint spilitShenID;
        /// <summary>
        /// UpdateGetButton sets these to true and nothing in this class clears them, so they carry
        /// over between stages and between showings of this window instance.
        /// </summary>
        private bool hasHuan;
        private bool hasShen;
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_illspilit_detail;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(BtnBack).onClick = OnBackClick;
            UIEventListener.Get(BtnOne).onClick = OnOneClick;
            UIEventListener.Get(BtnTwo).onClick = OnTwoClick;
            UIEventListener.Get(BtnThree).onClick = OnThreeClick;
            UIEventListener.Get(BtnGet.gameObject).onClick = OnGetClick;
        }

        public override void OnShowWnd(UIWndData wndData = null)
        {
            base.OnShowWnd(wndData);
            // Stage 1 is chosen when no SpilitData arrives, and the slots then keep whatever an
            // earlier show left in them.
            int index = 1;
            if (wndData != null)
            {
                if (wndData.ExData != null)
                {
                    SpilitData td = (SpilitData)wndData.ExData;
                    preWnd = td.wnd;
                    index = InitConfig(td.config);
                    // The caller stays hidden until OnHideWnd restores it.
                    preWnd.SetActiveByRoot(false);
                }
                
            }
            if (bgAsset == null)
            {
                bgAsset = new MainImageAssetItem("UI_BG/", "HandBook_C");
                bgAsset.Load(() =>
                {
                    bgTexture.mainTexture = bgAsset.TexObject;
                });
            }

            // OnHideWnd sets bgEffect to null, so each show loads the effect again and makes a new
            // instance under the background texture.
            if (bgEffect == null)
            {
                bgEffect = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_BlindBox, "uifx_xinwumima_001");
                bgEffect.Load(() =>
                {
                    GameObject go = UnityEngine.Object.Instantiate(bgEffect.Prefab) as GameObject;
                    go.transform.parent = bgTexture.transform;
                    bgEffectTrans = go.transform;
                    bgEffectTrans.localPosition = Vector3.zero;
                    bgEffectTrans.localRotation = Quaternion.identity;
                    bgEffectTrans.localScale = Vector3.one;
                    go.AddComponent<UIParticlesEffectAutoSort>();
                });
            }
            // Selects the stage that InitConfig reported, which also loads its model and fills the
            // UI.
            if (index == 1)
            {
                OnOneClick(null);
            }
            else if (index == 2)
            {
                OnTwoClick(null);
            }
            else if (index == 3)
            {
                OnThreeClick(null);
            }

        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Restores the caller that OnShowWnd hid.
            if (preWnd != null)
            {
                preWnd.SetActiveByRoot(true);
            }
            if (bgAsset != null)
            {
                bgAsset.Destroy();
                bgTexture.mainTexture = null;
            }
            if (bgEffect != null)
            {
                bgEffect.Destroy();
                bgEffect = null;
                if (bgEffectTrans != null)
                {
                    Destroy(bgEffectTrans.gameObject);
                    bgEffectTrans = null;
                }
            }
            // Releases the displayed spirit so none stays after the window hides.
            DestoryModel();
        }


        /// <summary>
        /// Replaces the displayed spirit. The old one is destroyed first, then the coroutine yields
        /// one frame at a time until the creation callback hands over the new spirit and its camera
        /// and points the texture control at it. The tab handlers refresh the rest of the UI
        /// without waiting for this.
        /// </summary>
        private System.Collections.IEnumerator LoadModel(uint spilitId)
        {
            DestoryModel();
            bool isLoad = false;
            AppInterface.GUIModule.CreateUISpirit(spilitId, (sp) => {
                spilit = sp;
                textureCtrl.TargetSpirit = sp;
                spilitCamera = sp.spiritCamera;
                isLoad = true;
            });
            
            while (!isLoad)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Destroys the spirit through its number and then clears the target, so a second call does
        /// nothing.
        /// </summary>
        private void DestoryModel()
        {
            if (textureCtrl.TargetSpirit != null)
            {
                AppInterface.GUIModule.DestroyUISpirit(textureCtrl.TargetSpirit.number);
                textureCtrl.TargetSpirit = null;
            }
        }

        private void UpdateUI(Item_t_Illustratedhandbook config)
        {
            // All eight icons are hidden first, so afterwards only the codes of this entry are
            // visible.
            CanTake.gameObject.SetActive(false);
            CanSingleFly.gameObject.SetActive(false);
            CanDoubleFly.gameObject.SetActive(false);
            CanSingleRide.gameObject.SetActive(false);
            CanDoubleRide.gameObject.SetActive(false);
            CanHuanShen.gameObject.SetActive(false);
            CanHuanHua.gameObject.SetActive(false);
            CanHeTi.gameObject.SetActive(false);
            // Codes 1 to 8 each turn on one icon; any other code is ignored, and a repeated code
            // changes nothing.
            foreach (int atrType in config.OperationAttrList)
            {
                switch (atrType)
                {
                    case 1:
                        CanTake.gameObject.SetActive(true);
                        break;
                    case 2:
                        CanSingleFly.gameObject.SetActive(true);
                        break;
                    case 3:
                        CanDoubleFly.gameObject.SetActive(true);
                        break;
                    case 4:
                        CanSingleRide.gameObject.SetActive(true);
                        break;
                    case 5:
                        CanDoubleRide.gameObject.SetActive(true);
                        break;
                    case 6:
                        CanHuanShen.gameObject.SetActive(true);
                        break;
                    case 7:
                        CanHuanHua.gameObject.SetActive(true);
                        break;
                    case 8:
                        CanHeTi.gameObject.SetActive(true);
                        break;
                }
            }
            // Lays the grid out again after the set of icons changes.
            uiGrid.Reposition();
            // The tip row is hidden when the entry has no provenance text.
            if (string.IsNullOrEmpty(config.f_ProvenanceDescription))
            {
                TipTrans.gameObject.SetActive(false);
            }
            else
            {
                TipTrans.gameObject.SetActive(true);
                Tip.text = config.f_ProvenanceDescription;
            }
            Price.text = config.FeMaleReward;
            // Depends on the calling tab handler having already set curConfig to this entry.
            UpdateGetButton();
        }

        /// <summary>
        /// Fills the stage slots around config and returns its stage. A first stage (no f_Pre, has
        /// f_Next) goes in slot 1, its next in slot 2 and the one after that, if any, in slot 3; it
        /// returns 1. A middle stage has neighbours on both sides; it returns 2. A last stage
        /// (f_Pre only) goes in slot 3, its previous in slot 2 and the one before that, if any, in
        /// slot 1; it returns 3. For a chain A then B, opening A puts A and B in slots 1 and 2,
        /// while opening B puts A in slot 2 and B in slot 3.
        /// </summary>
        private int InitConfig(Item_t_Illustratedhandbook config)
        {
            int curIndex = 1;
            if (config.f_Pre == 0 && config.f_Next != 0)
            {
                config_One = config;
                config_Two = Config_t_Illustratedhandbook.Singleton.GetConfig(config_One.f_Next);
                if (config_Two.f_Next != 0)
                {
                    config_Three = Config_t_Illustratedhandbook.Singleton.GetConfig(config_Two.f_Next);
                }
                curIndex = 1;
            }
            else if (config.f_Pre != 0 && config.f_Next != 0)
            {
                config_One = Config_t_Illustratedhandbook.Singleton.GetConfig(config.f_Pre);
                config_Two = config;
                config_Three = Config_t_Illustratedhandbook.Singleton.GetConfig(config.f_Next);
                curIndex = 2;
            }
            else if (config.f_Pre != 0 && config.f_Next == 0)
            {
                config_Three = config;
                config_Two = Config_t_Illustratedhandbook.Singleton.GetConfig(config_Three.f_Pre);
                if (config_Two.f_Pre != 0)
                {
                    config_One = Config_t_Illustratedhandbook.Singleton.GetConfig(config_Two.f_Pre);
                }
                curIndex = 3;
            }
            else
            {
                config_One = config;
            }
            // An entry with neither link fills only the first slot, and stage 1 is returned.
            return curIndex;
        }

        void OnBackClick(GameObject go)
        {
            Close();
        }

        /// <summary>
        /// Selects stage 1 if that slot is filled; OnShowWnd calls it with null as well as the tab.
        /// </summary>
        void OnOneClick(GameObject go)
        {
            if (config_One != null)
            {
                curConfig = config_One;
                // The model id is parsed from f_FemaleComposeID, and a non-numeric value makes
                // uint.Parse throw.
                uint spiltModelID = uint.Parse(config_One.f_FemaleComposeID);
                UICoroutine.uiCoroutine.StartCoroutine(LoadModel(spiltModelID));
                UpdateUI(config_One);
                // Setting the toggle makes the tab look selected when the handler is called from
                // code.
                BtnOne.GetComponent<UIToggle>().value = true;
            }
        }

        void OnTwoClick(GameObject go)
        {
            if (config_Two != null)
            {
                curConfig = config_Two;
                uint spiltModelID = uint.Parse(config_Two.f_FemaleComposeID);
                UICoroutine.uiCoroutine.StartCoroutine(LoadModel(spiltModelID));
                UpdateUI(config_Two);
                BtnTwo.GetComponent<UIToggle>().value = true;
            }
        }

        void OnThreeClick(GameObject go)
        {
            if (config_Three != null)
            {
                curConfig = config_Three;
                uint spiltModelID = uint.Parse(config_Three.f_FemaleComposeID);
                UICoroutine.uiCoroutine.StartCoroutine(LoadModel(spiltModelID));
                UpdateUI(config_Three);
                BtnThree.GetComponent<UIToggle>().value = true;
            }
        }

        /// <summary>
        /// Only sends the claim for the selected stage; the popup appears when the reward message
        /// comes back.
        /// </summary>
        void OnGetClick(GameObject go)
        {
            ClientItem.Singleton.GetFinishHandbookReward(curConfig.f_IllustratedHandbookID);
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // RemoveMessage removes the same method, so the two registrations must stay matched.
            Common.Messenger.Messenger<uint>.AddListener("Str_OnGetFinishHandbookReward", GetHandBookRewardBack);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Common.Messenger.Messenger<uint>.RemoveListener("Str_OnGetFinishHandbookReward", GetHandBookRewardBack);
        }

        /// <summary>
        /// Shows a reward popup for item 25, its count parsed from the entry's FeMaleReward (the
        /// price label's), then refreshes the button.
        /// </summary>
        void GetHandBookRewardBack(uint handBookId)
        {
            // Looks the entry up by the id from the message; an id missing from the dictionary
            // makes the indexer throw.
            Item_t_Illustratedhandbook illHandBook = Config_t_Illustratedhandbook.Singleton.IllHandBookDict[handBookId];
            JallaRa.RewardItemElem rewardItemElem = new JallaRa.RewardItemElem();
            rewardItemElem.m_nItemID = 25;
            rewardItemElem.m_nCount = uint.Parse(illHandBook.FeMaleReward);
            rewardItemElem.m_nMatune = -1;
            List <JallaRa.RewardItemElem> ownItemList = new List<JallaRa.RewardItemElem>();
            ownItemList.Add(rewardItemElem);
            UIManager.ShowUISync(UIFlag.ui_item_reward, UIID, ownItemList);
            // The refresh works on curConfig, not on the id from the message.
            UpdateGetButton();
        }
        /// <summary>
        /// Picks one of three button states for curConfig. If its id is in the finished handbook
        /// list, the claimed label replaces the button. Otherwise the owned spirits are scanned:
        /// each spirit whose id equals the current stage's model id adds to getCount, and owning
        /// the stage 2 or stage 3 model sets hasHuan or hasShen.
        /// </summary>
        void UpdateGetButton()
        {
            if (ClientItem.Singleton.FinishHandBookList.Contains(curConfig.f_IllustratedHandbookID))
            {
                HasGet.gameObject.SetActive(true);
                BtnGet.gameObject.SetActive(false);
                // Finishing stage 3 sets both flags, while finishing stage 2 sets only hasHuan.
                if (curConfig == config_Three)
                {
                    hasShen = true;
                    hasHuan = true;
                }
                else if (curConfig == config_Two)
                {
                    hasHuan = true;
                }
                Process.text = Localization.Get("已集齐") + "[F94545FF]1/1[-]";
            }
            else
            {
                uint getCount = 0;

                // Stage two and three ids are read for every stage; a missing stage gives id 0.
                uint m_curId = System.Convert.ToUInt32(curConfig.f_FemaleComposeID);
                uint m_huanID = config_Two != null ? System.Convert.ToUInt32(config_Two.f_FemaleComposeID) : 0;
                uint m_shenID = config_Three != null ? System.Convert.ToUInt32(config_Three.f_FemaleComposeID) : 0;
                List<ClientSpiritData> sprites = ClientSpirit.Singleton.GetAllOwnedSpiritList();
                for (int i = 0; i < sprites.Count; i++)
                {
                    if (sprites[i].Config.f_SpiritID == m_curId)
                    {
                        getCount++;
                    }
                    if (sprites[i].Config.f_SpiritID == m_huanID)
                    {
                        hasHuan = true;
                    }
                    if (sprites[i].Config.f_SpiritID == m_shenID)
                    {
                        hasShen = true;
                    }
                }
                // Claimable when the current stage's spirit is owned, at stage 1 when a later
                // stage is owned, or at stage 2 when stage 3 is owned. Example: viewing stage 1
                // while owning only stage 3's spirit sets hasShen, so the button is enabled.
                if (getCount > 0 || (curConfig == config_One && (hasHuan || hasShen) || (curConfig == config_Two && hasShen)))
                {
                    HasGet.gameObject.SetActive(false);
                    BtnGet.gameObject.SetActive(true);
                    BtnGet.spriteName = "btn_1";
                    Price.color = Color.black;
                    GetLabel.color = Color.black;
                    // The collider is on only in this state, so OnGetClick can fire only when the
                    // reward is claimable.
                    GetCollider.enabled = true;
                    Process.text = Localization.Get("已集齐") + "[F94545FF]1/1[-]";
                }
                else
                {
                    HasGet.gameObject.SetActive(false);
                    BtnGet.gameObject.SetActive(true);
                    // The disabled look uses the "_un" sprite, white text and no collider, so
                    // clicks never reach OnGetClick.
                    BtnGet.spriteName = "btn_1_un";
                    Price.color = Color.white;
                    GetLabel.color = Color.white;
                    GetCollider.enabled = false;
                    Process.text = Localization.Get("已集齐") + "[49FFC5FF]0/1[-]";
                }
            }
        }
    }
}
