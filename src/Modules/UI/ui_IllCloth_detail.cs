/*
 * Shows the detail page for one handbook outfit. The outfit can belong to a chain of up to three
 * tiers, linked through f_Pre and f_Next. OnShowWnd takes a ClothDetail, and InitConfig resolves
 * the chain into config_One, config_Two and config_Three and picks which star to select first. The
 * window then hides the window that opened it, loads the background, icon and effect assets, and
 * selects that star as if it had been clicked. Each star click loads the character model in that
 * tier's outfit, sets curConfig, and refreshes the name, price, nine item slots and claim button
 * from it. Claim requests go through ClientItem, and the replies come back through two Messenger
 * events that show reward windows and refresh the buttons. OnHideWnd restores the opening window
 * and releases the assets, the model and the camera.
 */
using System;
using System.Collections.Generic;
using ClientData;
using UIAnimation;
using UnityEngine;
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;
using Common;
using Common.Messenger;
using NewPlayer;

namespace Modules.UI
{
    public class ui_IllCloth_detail : UIWndBase
    {
        [SerializeField] GameObject BtnBack;
        [SerializeField] GameObject Star1;
        [SerializeField] GameObject Star2;
        [SerializeField] GameObject Star3;
        [SerializeField] GameObject BtnPrevious;
        [SerializeField] GameObject BtnLover;

        [SerializeField] UILabel Name;
        [SerializeField] UISprite BtnGet;
        [SerializeField] UILabel GetLabel;
        [SerializeField] UILabel HasGet;
        [SerializeField] UILabel Price;

        [SerializeField] UISprite BtnGetSuiteReward;
        [SerializeField] UILabel GetSuiteRewardLabel;

        [SerializeField] GameObject ItemPrefab;
        [SerializeField] UIGrid uiGrid;

        [SerializeField] Transform ConstellationsTrans;
        [SerializeField] UITexture BgTexture;
        [SerializeField] UITexture IconTexture;
        [SerializeField] UICharacterTextureCtrl textureCtrl;

        /// <summary>
        /// Nine fixed item slots, created once in InitWndOnAwake. UpdateClothCopoments fills one
        /// slot per compose item and empties the rest, so a compose list can use at most nine slots
        /// here.
        /// </summary>
        private UI_IllCloth_Copoment[] clothCopomentArray = new UI_IllCloth_Copoment[9];

        /// <summary>
        /// The three tiers of the chain are resolved in InitConfig; a tier missing from a shorter
        /// chain stays at whatever value the field already held.
        /// </summary>
        private Item_t_Illustratedhandbook config_One;
        private Item_t_Illustratedhandbook config_Two;
        private Item_t_Illustratedhandbook config_Three;
        /// <summary>
        /// This is the tier currently on screen, set by UpdateUI. UpdateClothCopoments,
        /// UpdateGetButton and GetHandBookRewardBack all read it, so it must be set before any of
        /// them runs.
        /// </summary>
        private Item_t_Illustratedhandbook curConfig;

        /// <summary>
        /// Records the selected star. Chu goes with config_One, Huan with config_Two and Shen with
        /// config_Three; OnPreviousClick and OnGetClick pick their tier from this value.
        /// </summary>
        enum StarClothType
        {
            Chu,
            Huan,
            Shen
        }

        /// <summary>
        /// Copied from ClothDetail.StarCloth. It controls the constellation panel, the
        /// constellation icon load, and whether the suite reward button appears on the third tier.
        /// </summary>
        private bool IsStarCloth = false;
        private StarClothType curClothType = StarClothType.Shen;
        /// <summary>
        /// A null value means the asset is not loaded. ShowWndSync loads an asset only while its
        /// field is null, and OnHideWnd destroys it and nulls it again, so each show loads afresh.
        /// </summary>
        private MainImageAssetItem bgAsset = null;
        private MainImageAssetItem iconAsset = null;

        /// <summary>
        /// Both are assigned in the LoadModel callback. OnHideWnd treats a non-null roleCamera as
        /// the sign that a model exists to destroy.
        /// </summary>
        private UIPlayer player = null;
        private Camera roleCamera = null;
        /// <summary>
        /// Zero means the outfit has no lovers entry; OnShowWnd then hides BtnLover.
        /// </summary>
        private uint loversShowIndex = 0;
        /// <summary>
        /// Counts the compose items the player owns. UpdateGetButton compares it with
        /// clothList.Count to decide whether the claim button looks active.
        /// </summary>
        private int hasCollectCount = 0;
        private List<ClientItemData> clothList = null;
        /// <summary>
        /// The window that opened this one. It is hidden in OnShowWnd and shown again in OnHideWnd,
        /// so the window must have been shown with a ClothDetail before it hides.
        /// </summary>
        private UIWndBase mWnd = null;
        private EffectAssetItem bgEffect = null;
        private Transform bgEffectTrans = null;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_illcloth_detail;
        }
        #region 按钮点击
        private void OnBackClick(GameObject go)
        {
            Close();
        }

        /// <summary>
        /// Also called with null from OnShowWnd to simulate the first click. The model load runs as
        /// a coroutine and finishes later, while UpdateUI runs at once and sets curConfig before
        /// UpdateClothCopoments reads it.
        /// </summary>
        private void OnStar1Click(GameObject go)
        {
            if (config_One != null)
            {
                Sex_Type sex_ = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex;
                UICoroutine.uiCoroutine.StartCoroutine(LoadModel(config_One, sex_));
                UpdateUI(config_One, sex_);
                curClothType = StarClothType.Chu;
                UpdateClothCopoments();
                // Setting the toggle keeps the star highlight in step with the selection when the
                // click is simulated rather than real.
                Star1.gameObject.GetComponent<UIToggle>().value = true;
            }
            // The suite reward belongs to the third tier only, so it is hidden here even when
            // config_One is null.
            if (IsStarCloth)
            {
                BtnGetSuiteReward.gameObject.SetActive(false);
            }
        }

        private void OnStar2Click(GameObject go)
        {
            if (config_Two != null)
            {
                Sex_Type sex_ = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex;
                UICoroutine.uiCoroutine.StartCoroutine(LoadModel(config_Two, sex_));
                UpdateUI(config_Two, sex_);
                curClothType = StarClothType.Huan;
                UpdateClothCopoments();
                Star2.gameObject.GetComponent<UIToggle>().value = true;
            }
            if (IsStarCloth)
            {
                BtnGetSuiteReward.gameObject.SetActive(false);
            }
        }

        private void OnStar3Click(GameObject go)
        {
            if (config_Three != null)
            {
                Sex_Type sex_ = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex;
                UICoroutine.uiCoroutine.StartCoroutine(LoadModel(config_Three, sex_));
                UpdateUI(config_Three, sex_);
                curClothType = StarClothType.Shen;
                UpdateClothCopoments();
                Star3.gameObject.GetComponent<UIToggle>().value = true;
                // Only the third tier of a star outfit shows the suite reward button, and its
                // claimed state is refreshed each time this star is selected.
                if (IsStarCloth)
                {
                    BtnGetSuiteReward.gameObject.SetActive(true);
                    RefreshGetSuiteRewardState();
                }
            }
        }
        /// <summary>
        /// Reads config_Three, so that tier must be resolved. If the ID is in
        /// HasGotAdditionalHandBookList, the button gets the greyed sprite, white text and a
        /// disabled collider so it no longer opens the preview. Otherwise it gets the active
        /// sprite, black text and an enabled collider.
        /// </summary>
        public void RefreshGetSuiteRewardState() 
        {
            if (CSingleton<ClientItem>.Singleton.HasGotAdditionalHandBookList.Contains(config_Three.f_IllustratedHandbookID))
            {
                BtnGetSuiteReward.spriteName = "btn_1_un";
                GetSuiteRewardLabel.text = Localization.Get("已领取套装奖励");
                GetSuiteRewardLabel.color = Color.white;
                BtnGetSuiteReward.GetComponent<BoxCollider>().enabled = false;
            }
            else
            {
                BtnGetSuiteReward.spriteName = "btn_1";
                GetSuiteRewardLabel.text = Localization.Get("领取套装奖励");
                GetSuiteRewardLabel.color = Color.black;
                BtnGetSuiteReward.GetComponent<BoxCollider>().enabled = true;
            }
        }

        /// <summary>
        /// Opens the ui_illprevious window and passes the selected tier's config as extra data;
        /// UI_IllPrevious reads that as an Item_t_Illustratedhandbook.
        /// </summary>
        private void OnPreviousClick(GameObject go)
        {
            if (curClothType == StarClothType.Chu)
            {
                UIManager.ShowUISync(UIFlag.ui_illustration, UIFlag.ui_illprevious, UIFlag.ui_illcloth_detail, false, 
                    config_One);
            }
            else if (curClothType == StarClothType.Huan)
            {
                UIManager.ShowUISync(UIFlag.ui_illustration, UIFlag.ui_illprevious, UIFlag.ui_illcloth_detail, false,
                    config_Two);
            }
            else if (curClothType == StarClothType.Shen)
            {
                UIManager.ShowUISync(UIFlag.ui_illustration, UIFlag.ui_illprevious, UIFlag.ui_illcloth_detail, false, 
                    config_Three);
            }
        }

        private void OnLoverClick(GameObject go) 
        {
            UI_LoversClothsShowWnd.CreateUI(loversShowIndex);
        }

        /// <summary>
        /// Sends a claim request only when the selected tier's ID is not yet in FinishHandBookList.
        /// The reply arrives through Str_OnGetFinishHandbookReward and is handled in
        /// GetHandBookRewardBack.
        /// </summary>
        private void OnGetClick(GameObject go)
        {
            List<uint> finishIllhandbook = CSingleton<ClientItem>.Singleton.FinishHandBookList;
            if (curClothType == StarClothType.Chu)
            {
                if (!finishIllhandbook.Contains(config_One.f_IllustratedHandbookID))
                {
                    CSingleton<ClientItem>.Singleton.GetFinishHandbookReward(config_One.f_IllustratedHandbookID);
                }
            }
            else if (curClothType == StarClothType.Huan)
            {
                if (!finishIllhandbook.Contains(config_Two.f_IllustratedHandbookID))
                {
                    CSingleton<ClientItem>.Singleton.GetFinishHandbookReward(config_Two.f_IllustratedHandbookID);
                }
            }
            else if (curClothType == StarClothType.Shen)
            {
                if (!finishIllhandbook.Contains(config_Three.f_IllustratedHandbookID))
                {
                    CSingleton<ClientItem>.Singleton.GetFinishHandbookReward(config_Three.f_IllustratedHandbookID);
                }
            }
        }

        /// <summary>
        /// Builds a preview of the third tier's suite rewards. The state is HasGet when the suite
        /// reward was already taken, CanGet when the HasGet label for the shown tier is visible,
        /// and UnCanGet otherwise. The tip appears when that label is hidden, but the preview still
        /// opens.
        /// </summary>
        private void OnGetSuitRewardClick(GameObject go) 
        {
            if (config_Three != null)
            {
                if (!HasGet.gameObject.activeSelf)
                {
                    UIMessageMgr.ShowMessageTips (Localization.Get("请先领取密钥币奖励"));
                }
                List<ClientItemData> dataList = new List<ClientItemData>();
                foreach (GameHelper.RewardItem item in config_Three.StarSuitRewardList)
                {
                    // ItemCount is cast to uint for the item data.
                    dataList.Add(ClientItemData.CreateItem(item.ItemID, (uint)item.ItemCount));
                }

                IllRewardState state = IllRewardState.UnCanGet;
                if (CSingleton<ClientItem>.Singleton.HasGotAdditionalHandBookList.Contains(config_Three.f_IllustratedHandbookID))
                {
                    state = IllRewardState.HasGet;
                }
                else if (HasGet.gameObject.activeSelf)
                {
                    state = IllRewardState.CanGet;
                }
                UI_IllRewardPrevious.Create(dataList.ToArray(), state, config_Three.f_IllustratedHandbookID, true);
            }
        }
        #endregion

        /// <summary>
        /// Wires every button, creates the nine slot instances under the grid and keeps HasGet
        /// hidden until UpdateGetButton decides its state.
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(BtnBack.gameObject).onClick = OnBackClick;
            UIEventListener.Get(Star1.gameObject).onClick = OnStar1Click;
            UIEventListener.Get(Star2.gameObject).onClick = OnStar2Click;
            UIEventListener.Get(Star3.gameObject).onClick = OnStar3Click;
            UIEventListener.Get(BtnPrevious.gameObject).onClick = OnPreviousClick;
            UIEventListener.Get(BtnLover.gameObject).onClick = OnLoverClick;

            UIEventListener.Get(BtnGet.gameObject).onClick = OnGetClick;
            UIEventListener.Get(BtnGetSuiteReward.gameObject).onClick = OnGetSuitRewardClick;

            for (int i = 0; i < 9; ++i)
            {
                GameObject clothObj = NGUITools.AddChild(uiGrid.gameObject, ItemPrefab);
                clothObj.SetActive(true);
                clothCopomentArray[i] = clothObj.GetComponent<UI_IllCloth_Copoment>();
            }
            // The grid is repositioned after all children are added, so it lays out the nine slots
            // together.
            uiGrid.Reposition();
            HasGet.gameObject.SetActive(false);

            // Registers the top-left and top-right anchors with SafeArea. The right anchor also
            // passes the currency background path as an extra entry.
            SafeArea.AddComponent(transform.Find("Anchor_TL"), ESafeArea.Left);
            Transform TR = transform.Find("UI_CommonCurrency/Panel_27/Anchor_TR");
            SafeArea.AddComponent(TR, ESafeArea.Right, new List<string>()
            {
                "CurrencyRoot/Sprite_TopCurrencyBG"
            });
        }

        /// <summary>
        /// firstClickIndex stays 1 when there is no extra data, and in that case the configs from
        /// an earlier show are reused.
        /// </summary>
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            int firstClickIndex = 1;
            if (wndData != null && wndData.ExData != null)
            {
                // The cast gives null for any other type, and data.config would then throw, so the
                // extra data must be a ClothDetail.
                ClothDetail data = wndData.ExData as ClothDetail;
                firstClickIndex = InitConfig(data.config);
                IsStarCloth = data.StarCloth;
                mWnd = data.wnd;
                mWnd.SetActiveByRoot(false); 
                ConstellationsTrans.gameObject.SetActive(IsStarCloth);
                // A Boy uses the male compose list, and any other sex uses the female list.
                List<ClientItemData> clothes = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy ? 
                    data.config.MaleComposeList : data.config.FeMaleComposeList;
                loversShowIndex = 0;
                // Takes the first item with a nonzero lovers index. For example, if item A gives 0
                // and item B gives 5, the index becomes 5 and the loop stops.
                foreach (var item in clothes)
                {
                    loversShowIndex = Config_t_lovers_intimacy.Singleton.GetLoversClothsIndex(item.ItemID);
                    if (loversShowIndex != 0)
                    {
                        break;
                    }
                }
                BtnLover.SetActive(loversShowIndex != 0);
            }
            // Runs before the star is selected. For star outfits it reads config_Three's
            // constellation, which InitConfig has just resolved.
            ShowWndSync();
            // Hidden by default; only OnStar3Click turns it back on, and only for star outfits.
            BtnGetSuiteReward.gameObject.SetActive(false);

            switch (firstClickIndex)
            {
                case 1:
                    OnStar1Click(null);
                    break;
                case 2:
                    OnStar2Click(null);
                    break;
                case 3:
                    OnStar3Click(null);
                    break;
            }
        }

        /// <summary>
        /// Places the given config in the chain and returns the star to select first. For a chain
        /// 101→102→103: opening 101 gives 1, opening 102 gives 2, and opening 103 gives One=101,
        /// Two=102, Three=103 and returns 3. Two-tier chains hide Star3 and return 1 or 2. A config
        /// with no links fills only config_One.
        /// </summary>
        private int InitConfig(Item_t_Illustratedhandbook config)
        {
            Star3.gameObject.SetActive(true);
            int outFirstClickIndex = 1;
            // This branch handles the head of a three-tier chain: the next config also has a next.
            if (config.f_Pre == 0 && config.f_Next != 0 && Config_t_Illustratedhandbook.Singleton.GetConfig(config.f_Next).f_Next != 0)
            {
                config_One = config;
                config_Two = Config_t_Illustratedhandbook.Singleton.GetConfig(config_One.f_Next);
                if (config_Two.f_Next != 0)
                {
                    config_Three = Config_t_Illustratedhandbook.Singleton.GetConfig(config_Two.f_Next);
                }
                outFirstClickIndex = 1;
            }
            else if (config.f_Pre != 0 && config.f_Next != 0)
            {
                config_One = Config_t_Illustratedhandbook.Singleton.GetConfig(config.f_Pre);
                config_Two = config;
                config_Three = Config_t_Illustratedhandbook.Singleton.GetConfig(config.f_Next);
                outFirstClickIndex = 2;
            }
            else if (config.f_Pre != 0 && config.f_Next == 0 && Config_t_Illustratedhandbook.Singleton.GetConfig(config.f_Pre).f_Pre != 0)
            {
                config_Three = config;
                config_Two = Config_t_Illustratedhandbook.Singleton.GetConfig(config_Three.f_Pre);
                if (config_Two.f_Pre != 0)
                {
                    config_One = Config_t_Illustratedhandbook.Singleton.GetConfig(config_Two.f_Pre);
                }
                outFirstClickIndex = 3;
            }
            else if (config.f_Pre == 0 && config.f_Next != 0)
            {
                config_One = config;
                config_Two = Config_t_Illustratedhandbook.Singleton.GetConfig(config_One.f_Next);
                Star3.gameObject.SetActive(false);
                outFirstClickIndex = 1;
            }
            else if (config.f_Pre != 0 && config.f_Next == 0)
            {
                config_Two = config;
                config_One = Config_t_Illustratedhandbook.Singleton.GetConfig(config_Two.f_Pre);
                Star3.gameObject.SetActive(false);
                outFirstClickIndex = 2;
            }
            else
            {
                config_One = config;
                outFirstClickIndex = 1;
            }

            return outFirstClickIndex;
        }

        /// <summary>
        /// Each asset loads only while its field is null, so repeated calls during one showing do
        /// nothing. The load callbacks assign the textures when loading finishes.
        /// </summary>
        private void ShowWndSync()
        {
            //显示星象
            if (IsStarCloth && iconAsset == null)
            {
                // For example, a constellation value of 4 gives the image name "StarSign_S_4".
                string imageName = string.Format("StarSign_S_{0}", config_Three.f_Constellation);
                iconAsset = new MainImageAssetItem("StarSignImage/", imageName, true, false);
                iconAsset.Load(() => { IconTexture.mainTexture = iconAsset.TexObject; });
            }
            //显示背景
            if(bgAsset == null)
            {
                string imageName = "HandBook_L";
                bgAsset = new MainImageAssetItem("UI_BG/", imageName, false, false);
                bgAsset.Load(() => { BgTexture.mainTexture = bgAsset.TexObject; });
            }
            if(bgEffect == null)
            {
                bgEffect = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_BlindBox, "uifx_xinwumima_001");
                bgEffect.Load(() =>
                {
                    GameObject obj = UnityEngine.Object.Instantiate(bgEffect.Prefab) as GameObject;
                    obj.transform.parent = BgTexture.transform;
                    bgEffectTrans = obj.transform;
                    // Places the effect 100 units right of the screen's left half-width. On a
                    // 1920-wide screen, x = -960 + 100 = -860.
                    bgEffectTrans.localPosition = new UnityEngine.Vector3(-UnityEngine.Screen.width / 2f + 100, 0, 0);
                    bgEffectTrans.localRotation = UnityEngine.Quaternion.identity;
                    bgEffectTrans.localScale = UnityEngine.Vector3.one;
                    obj.AddComponent<UIParticlesEffectAutoSort>();
                });
            }
        }

        /// <summary>
        /// mWnd is dereferenced without a check. Each asset is destroyed and nulled so the next
        /// ShowWndSync loads it again. All nine slots are cleared through HideUI.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            mWnd.SetActiveByRoot(true);
            if (bgAsset != null)
            {
                bgAsset.Destroy();
                bgAsset = null;
                BgTexture.mainTexture = null;
            }
            if(iconAsset != null)
            {
                iconAsset.Destroy();
                iconAsset = null;
                IconTexture.mainTexture = null;
            }
            // When roleCamera exists, the model is destroyed along with the camera's parent
            // object.
            if (roleCamera != null)
            {
                player.model.Destroy();
                GameObject.Destroy(roleCamera.transform.parent.gameObject);
            }
            for (int i = 0; i < clothCopomentArray.Length; i++)
            {
                clothCopomentArray[i].HideUI();
            }
            if(bgEffect != null)
            {
                bgEffect.Destroy();
                bgEffect = null;
                GameObject.Destroy(bgEffectTrans.gameObject);
            }
        }

        /// <summary>
        /// Each listener here is removed in RemoveMessage under the same event name and handler, so
        /// the two lists must stay paired.
        /// </summary>
        public override void RegisterMessage()
        {
            base.RegisterMessage(); 
            Messenger<uint>.AddListener("Str_OnGetFinishHandbookReward", GetHandBookRewardBack);
            Messenger.AddListener("Str_HandBookAdditionalReward", GetAdditionalRewardCallBack);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<uint>.RemoveListener("Str_OnGetFinishHandbookReward", GetHandBookRewardBack);
            Messenger.RemoveListener("Str_HandBookAdditionalReward", GetAdditionalRewardCallBack);
        }

        /// <summary>
        /// Runs after the suite reward is granted. The rewards come from config_Three's
        /// StarSuitRewardList and go through ToString and Parse; for example, an ItemCount of 5
        /// becomes "5" and then 5u. The button is then refreshed so it shows the claimed state.
        /// </summary>
        private void GetAdditionalRewardCallBack() 
        {
            List<GameHelper.RewardItem> rewardlist = config_Three.StarSuitRewardList;
            List<RewardItemElem> rewardItemlist = new List<RewardItemElem>();
            for (int i = 0; i < rewardlist.Count; i++)
            {
                RewardItemElem rewarditem = new RewardItemElem
                {
                    m_nItemID = rewardlist[i].ItemID,
                    m_nCount = uint.Parse(rewardlist[i].ItemCount.ToString()),
                    m_nMatune = int.Parse(rewardlist[i].HoldTime.ToString()),
                };
                rewardItemlist.Add(rewarditem);
            }
            UI_ItemRewardWnd.Create(rewardItemlist);
            RefreshGetSuiteRewardState();
        }

        /// <summary>
        /// A reply for any ID other than the tier on screen is ignored, for example after the
        /// player switched stars while waiting. The dictionary indexer throws if the ID is not
        /// configured.
        /// </summary>
        private void GetHandBookRewardBack(uint handBookID)
        {
            if (handBookID == curConfig.f_IllustratedHandbookID)
            {
                Item_t_Illustratedhandbook itemRecode = Config_t_Illustratedhandbook.Singleton.IllHandBookDict[handBookID];
                RewardItemElem handbookMoney = new RewardItemElem();
                handbookMoney.m_nItemID = Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.IllustrationCion);
                // The amount shown is the reward of the player's sex, as UpdateUI's price shows it;
                // uint.Parse throws if the text is not a plain number.
                handbookMoney.m_nCount = uint.Parse(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy ? itemRecode.MaleReward : itemRecode.FeMaleReward);
                // The currency reward is given -1 here instead of a hold time taken from the
                // config.
                handbookMoney.m_nMatune = -1;
                List<RewardItemElem> rewardlist = new List<RewardItemElem>();
                rewardlist.Add(handbookMoney);
                UIManager.ShowUISync(UIFlag.ui_item_reward, UIID, rewardlist);
                // By now FinishHandBookList should contain the ID, so the button flips to the
                // HasGet label.
                UpdateGetButton();
            }
        }

        /// <summary>
        /// A Girl uses model 3 with the female list, and a Boy uses model 2 with the male list. Any
        /// other sex leaves modelID at 0 and the list null. The coroutine yields one frame at a
        /// time until the callback sets isLoad. Every star click starts a new load, and each
        /// callback overwrites player and roleCamera.
        /// </summary>
        IEnumerator<object> LoadModel(Item_t_Illustratedhandbook config, Sex_Type sex)
        {
            bool isLoad = false;
            byte modelID = 0;
            List<ClientItemData> cloth = null;
            if (sex == Sex_Type.Girl)
            {
                modelID = 3;
                cloth = config.FeMaleComposeList;
            }
            else if (sex == Sex_Type.Boy)
            {
                modelID = 2;
                cloth = config.MaleComposeList;
            }
            AppInterface.GUIModule.ShowUIPlayer(modelID, cloth, (result) =>
            {
                isLoad = true;
                player = result;
                roleCamera = player.CreateRoleCamera();
                textureCtrl.TargetPlayer = player;
                player.PutOnAllCostumes(cloth);
            }, null, false, true, true);
            while (!isLoad)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Girl or Both uses the female name, reward and list, and any other sex uses the male
        /// ones. hasCollectCount is reset here before UpdateClothCopoments counts again.
        /// </summary>
        private void UpdateUI(Item_t_Illustratedhandbook config, Sex_Type sex)
        {
            clothList = null;
            curConfig = config;
            if (sex == Sex_Type.Girl || sex == Sex_Type.Both)
            {
                clothList = config.FeMaleComposeList;
                Name.text = config.f_FemaleName;
                Price.text = config.FeMaleReward;
            }
            else
            {
                clothList = config.MaleComposeList;
                Name.text = config.f_MaleName;
                Price.text = config.MaleReward;
            }

            hasCollectCount = 0;
            UpdateClothCopoments(false);
            UpdateGetButton();
        }

        /// <summary>
        /// If this tier was already claimed, the HasGet label replaces the button. If the next tier
        /// was claimed, the button is shown without changing its look. Otherwise the look depends
        /// on the count: for example, 6 owned out of 6 gives the active sprite and black text,
        /// while 5 out of 6 gives the greyed sprite and white text.
        /// </summary>
        private void UpdateGetButton()
        {
            bool hasUsed = false;
            List<uint> finishIllhandbook = CSingleton<ClientItem>.Singleton.FinishHandBookList;
            //自己已经领取过了
            if (finishIllhandbook.Contains(curConfig.f_IllustratedHandbookID))
            {
                HasGet.gameObject.SetActive(true);
                BtnGet.gameObject.SetActive(false);
                hasUsed = true;
            }
            else if (curConfig.f_Next != 0)
            {
                if (finishIllhandbook.Contains(curConfig.f_Next))
                {
                    HasGet.gameObject.SetActive(false);
                    BtnGet.gameObject.SetActive(true);
                    hasUsed = true;
                }
            }
            else
            {
                // Reached only when f_Next is 0, and the null check guards the lookup result
                // before its f_Next is read.
                Item_t_Illustratedhandbook config = Config_t_Illustratedhandbook.Singleton.GetConfig(curConfig.f_Next);
                if (config != null && finishIllhandbook.Contains(config.f_Next))
                {
                    HasGet.gameObject.SetActive(false);
                    BtnGet.gameObject.SetActive(true);
                    hasUsed = true;
                }
            }

            if (!hasUsed)
            {
                if (hasCollectCount >= clothList.Count)
                {
                    HasGet.gameObject.SetActive(false);
                    BtnGet.gameObject.SetActive(true);
                    BtnGet.spriteName = "btn_1";
                    Price.color = Color.black;
                    GetLabel.color = Color.black;
                }
                else
                {
                    HasGet.gameObject.SetActive(false);
                    BtnGet.gameObject.SetActive(true);
                    BtnGet.spriteName = "btn_1_un";
                    Price.color = Color.white;
                    GetLabel.color = Color.white;
                }
            }
        }

        /// <summary>
        /// Marks every slot as collected when this tier was claimed, when the next tier was
        /// claimed, or when the tier after next was claimed. Items missing from the item config
        /// neither update their slot nor add to the count.
        /// </summary>
        private void UpdateClothCopoments(bool forcehasCollected = false)
        {
            List<uint> finishIllhandbook = CSingleton<ClientItem>.Singleton.FinishHandBookList;
            if (finishIllhandbook.Contains(curConfig.f_IllustratedHandbookID))
            {
                forcehasCollected = true;
            }

            else if (curConfig.f_Next != 0)
            {
                if (finishIllhandbook.Contains(curConfig.f_Next))
                {
                    forcehasCollected = true;
                }
                else
                {
                    Item_t_Illustratedhandbook config = Config_t_Illustratedhandbook.Singleton.GetConfig(curConfig.f_Next);
                    if (config.f_Next != 0 && finishIllhandbook.Contains(config.f_Next))
                    {
                        forcehasCollected = true;
                    }
                }
            }

            for (int i = 0; i < clothList.Count; i++)
            {
                uint itemID = clothList[i].ItemID;
                // Only items found in the item config are counted and displayed.
                if (Config_t_item.Singleton.configDic.ContainsKey(itemID))
                {
                    if (CSingleton<ClientItem>.Singleton.GetItemAllCount(itemID) > 0) 
                    {
                        hasCollectCount++;
                    }
                    clothCopomentArray[i].ShowUI(Config_t_item.Singleton.configDic[itemID], forcehasCollected);
                }
            }

            // Empties the slots past the list. For example, a 6-item list leaves slots 6, 7 and 8
            // empty.
            for (int i = clothList.Count; i < 9; i++)
            {
                clothCopomentArray[i].ShowEmpty();
            }
        }
    }

    /// <summary>
    /// Extra data for this window: the handbook config to open, whether it is a star outfit, and
    /// the opening window to hide and restore.
    /// </summary>
    public class ClothDetail
    {
        public Item_t_Illustratedhandbook config;
        public bool StarCloth;
        public UIWndBase wnd;
    }
}
