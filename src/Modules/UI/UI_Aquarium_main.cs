/*
 * Main aquarium window. On show it loads the background, asks ClientFish to refresh the player's
 * aquarium and fills the capacity and food labels from ClientFish's current values. After the
 * read-show step, a coroutine waits for AquariumCtrl to load. Only then does it build the render
 * texture that the fish camera draws into, and one UI_Aquarium_FishOpObj per loaded fish. Buttons
 * either open sub-windows or send feed and collect requests. Server results come back as Messenger
 * events and are handled by the *Res methods, which keep fishOptionList matched to
 * ClientFish.myAquariumFishDir by fish id. OnHideWnd releases the render texture, the controller
 * and the loaded assets.
 */
namespace Modules.UI
{
    using ClientData;
    using Common;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using JallaRa;
    using JallaRa.Network;
    using JallaRa.Network.Utility;
    using UYooAsset;
    using YooAsset;

    public class UI_Aquarium_main : UIWndBase, ILittleRedPointable
    {
        /// <summary>
        /// Replaced by the controller's own allFishObj list once loading finishes, so both refer to
        /// the same list.
        /// </summary>
        private List<Aquarium.AquariumFishCtrl> allFishList = new List<Aquarium.AquariumFishCtrl>();
        /// <summary>
        /// One entry per fish shown on screen, looked up by info.m_nFishID when fish are deleted,
        /// fed or refreshed.
        /// </summary>
        private List<UI_Aquarium_FishOpObj> fishOptionList = new List<UI_Aquarium_FishOpObj>();
        /// <summary>
        /// Seconds since the last confirmed single feed. It starts at 3, which is above feedCD, so
        /// the first click is not blocked. CreateFoodItem resets it to 0.
        /// </summary>
        private float clickTime = 3f;
        /// <summary>
        /// Cooldown in seconds between single feeds. It also serves as the divisor for the feed
        /// button's fill animation.
        /// </summary>
        private float feedCD = 1.5f;
        private MainImageAssetItem bgAsset;
        private MainImageAssetItem foodAsset;
        /// <summary>
        /// Set in OnShowWnd. Feed and eat results are acted on only when their owner id equals this
        /// value.
        /// </summary>
        private uint playerID; 
        private EffectAssetItem feedEffect;
        private GameObject m_Obj_FeedEffect;
        private Aquarium.AquariumCtrl aquariumCtrl;
        /// <summary>
        /// Taken from the show data and passed back to UIManager when the window returns to the
        /// previous UI.
        /// </summary>
        private UIFlag _preFlag;
        private UIWndData UIData;
        [SerializeField]
        private UITexture m_MainBG;
        [SerializeField]
        private GameObject m_Btn_Return;
        [SerializeField]
        private UILabel m_CapNum;
        [SerializeField]
        private GameObject m_Btn_AddCap;
        [SerializeField]
        private UISprite m_Btn_Feed;
        [SerializeField]
        private GameObject m_Sign_Add;
        [SerializeField]
        private UILabel m_Label_AllFoodCount;
        [SerializeField]
        private UITexture m_FoodPreObj;
        [SerializeField]
        private GameObject m_Btn_FishHourse;
        [SerializeField]
        private GameObject m_Btn_Teach;
        [SerializeField]
        private GameObject m_Btn_Data;
        [SerializeField]
        private GameObject m_Btn_Visit;
        [SerializeField]
        private GameObject m_Btn_Exchange;
        [SerializeField]
        private GameObject m_FishsContent;
        [SerializeField]
        private Camera m_FishCamera;
        [SerializeField]
        private GameObject m_FishOpRoot;
        [SerializeField]
        private GameObject m_FishOpObj;
        [SerializeField]
        private UITexture m_ShowTexture;
        [SerializeField]
        private GameObject HelpBtn;
        [SerializeField]
        private GameObject m_Btn_FeedAll;
        [SerializeField]
        private GameObject m_Btn_CollectAll;
        [SerializeField]
        private GameObject m_Btn_DelAll;
        /// <summary>
        /// Seconds accumulated toward the next periodic aquarium refresh in Update.
        /// </summary>
        private float timer;

        /// <summary>
        /// Created on the first feed and reused for every later feed request: one unit of item 94.
        /// </summary>
        private RewardItemElem foodObj;
        private RenderTexture renderTex;
        private UInt32 curFishCount;
        private UInt32 curFoodCount;

        /// <summary>
        /// Binds each button's click handler once at awake. The Find paths must match the prefab's
        /// hierarchy.
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(this.m_Btn_Return).onClick = new UIEventListener.VoidDelegate(this.OnReturnClick);
            UIEventListener.Get(this.m_Btn_AddCap).onClick = new UIEventListener.VoidDelegate(this.OnAddCapClick);
            UIEventListener.Get(this.m_Btn_FishHourse).onClick = new UIEventListener.VoidDelegate(this.OnFishHourseClick);
            UIEventListener.Get(this.m_Btn_Teach).onClick = new UIEventListener.VoidDelegate(this.OnTeachClick);
            UIEventListener.Get(this.m_Btn_Data).onClick = new UIEventListener.VoidDelegate(this.OnDataClick);
            UIEventListener.Get(this.m_Btn_Visit).onClick = new UIEventListener.VoidDelegate(this.OnVisitClick);
            UIEventListener.Get(this.m_Btn_Exchange).onClick = new UIEventListener.VoidDelegate(this.OnExchangeClick);
            UIEventListener.Get(this.m_Btn_Feed.gameObject).onClick = new UIEventListener.VoidDelegate(this.OnAddFoodClick);
            UIEventListener.Get(this.HelpBtn).onClick = new UIEventListener.VoidDelegate(this.OnHelpClick);
            UIEventListener.Get(this.m_Btn_CollectAll).onClick = new UIEventListener.VoidDelegate(this.OnClickCollectAll);
            UIEventListener.Get(this.m_Btn_DelAll).onClick = new UIEventListener.VoidDelegate(this.OnClickDelAll);
            UIEventListener.Get(this.m_Btn_FeedAll).onClick = new UIEventListener.VoidDelegate(this.OnClickFeedAll);

            SafeArea.AddComponent(this.gameObject.transform.Find("Panel_10/BL"), ESafeArea.Left);
            SafeArea.AddComponent(this.gameObject.transform.Find("Panel_10/TR"), ESafeArea.Right);

            SafeArea.AddComponent(this.gameObject.transform.Find("Top/Panel_11/TL"), ESafeArea.Left);
            SafeArea.AddComponent(this.gameObject.transform.Find("Top/Panel_11/TR"), ESafeArea.Right, new List<string>() { "Sign" });
        }

        /// <summary>
        /// ExData, when present, must be a boxed UIFlag, or the cast throws. The labels show
        /// ClientFish's current values; the refresh request is not awaited here.
        /// </summary>
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            this.UIData = wndData;
            if (wndData.ExData != null)
            {
                this._preFlag = (UIFlag)wndData.ExData;
            }

            bgAsset = new MainImageAssetItem("UI_BG/", "bg_aquarium", true, false);
            // Loading is asynchronous, so the texture is assigned only in the completion callback.
            bgAsset.Load(() => { m_MainBG.mainTexture = bgAsset.TexObject; });

            this.playerID = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
            CSingleton<ClientFish>.Singleton.GetSelfAquariumInfo();
            ShowCup();
            UpdateFoodCount();
        }

        /// <summary>
        /// Starts the model loading and the death notices as two independent coroutines.
        /// </summary>
        public override void OnReadShow()
        {
            base.OnReadShow();
            StartCoroutine(LoadMode());
            StartCoroutine(ShowFishIsDied());
        }
        /// <summary>
        /// Polls once per frame until AquariumCtrl.Init invokes its callback. Only after that is
        /// allFishObj filled, which InitFishShow needs.
        /// </summary>
        IEnumerator LoadMode()
        {
            bool isLoadComplete = false;
            aquariumCtrl = GetComponent<Aquarium.AquariumCtrl>();
            aquariumCtrl.Init(this.m_FishsContent, () => { isLoadComplete = true; });
            while (!isLoadComplete)
            {
                yield return null;
            }
               
            allFishList = aquariumCtrl.allFishObj;
            InitRenderTex();
            InitFishShow();
        }


        /// <summary>
        /// Each entry's Key is an item config id and its Value is the count that died. Tips are
        /// spaced 0.8 s apart, so with two entries the second appears 0.8 s after the first.
        /// </summary>
        IEnumerator ShowFishIsDied()
        {
            var list = CSingleton<ClientFish>.Singleton.GetLastFishList();
            if (list != null && list.Count > 0)
            {
                foreach (var item in list)
                {
                    var cfg = Config_t_item.Singleton.GetConfig(item.Key);
                    UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("无人投食，您的{0}条{1}已死亡"), item.Value, cfg.f_Name));
                    yield return new WaitForSeconds(0.8f);

                }
            }
        }
        /// <summary>
        /// Every listener added here has a matching RemoveListener in RemoveMessage with the same
        /// event name and delegate. Change both together.
        /// </summary>
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Common.Messenger.Messenger.AddListener("str_OnAquariumCapChange", ShowCup);
            Common.Messenger.Messenger<List<long>>.AddListener("str_OnAquariumDelFish", DelFishRes);
            Common.Messenger.Messenger.AddListener("str_OnAquariumEnWater", AddFishRes);
            Common.Messenger.Messenger<uint,bool>.AddListener("str_OnAquariumFeedFish", AddFoodRes);
            Common.Messenger.Messenger.AddListener("str_OnAquariumUpdateInfo", UpdateFishMessRes);
            Common.Messenger.Messenger.AddListener("str_OnAquariumRewards", OnClickRewardsRes);
            Common.Messenger.Messenger<GameMsg_S2C_EatRes>.AddListener("str_OnAquariumFishEat", FishEatRes);
            Common.Messenger.Messenger<GameMsg_S2C_Daily>.AddListener("str_OnS2CUpdateDailyInfo", OnS2CUpdateDailyInfo);
            Common.Messenger.Messenger.AddListener("str_OnOneCollectAll", OnOneClickCollectRes);
            Common.Messenger.Messenger.AddListener("str_UpdateFoodCount", UpdateFoodCount);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Common.Messenger.Messenger.RemoveListener("str_OnAquariumCapChange", ShowCup);
            Common.Messenger.Messenger<List<long>>.RemoveListener("str_OnAquariumDelFish", DelFishRes);
            Common.Messenger.Messenger.RemoveListener("str_OnAquariumEnWater", AddFishRes);
            Common.Messenger.Messenger<uint, bool>.RemoveListener("str_OnAquariumFeedFish", AddFoodRes);
            Common.Messenger.Messenger.RemoveListener("str_OnAquariumUpdateInfo", UpdateFishMessRes);
            Common.Messenger.Messenger.RemoveListener("str_OnAquariumRewards", OnClickRewardsRes);
            Common.Messenger.Messenger<GameMsg_S2C_EatRes>.RemoveListener("str_OnAquariumFishEat", FishEatRes);
            Common.Messenger.Messenger<GameMsg_S2C_Daily>.RemoveListener("str_OnS2CUpdateDailyInfo", OnS2CUpdateDailyInfo);
            Common.Messenger.Messenger.RemoveListener("str_OnOneCollectAll", OnOneClickCollectRes);
            Common.Messenger.Messenger.RemoveListener("str_UpdateFoodCount", UpdateFoodCount);

        }

         /// <summary>
         /// The timer refreshes the aquarium each time it passes 100 s, then restarts. While
         /// clickTime is within feedCD, the feed button fills as a fraction of the cooldown.
         /// </summary>
         private void Update()
        {
            timer += Time.deltaTime;
            clickTime += Time.deltaTime;
            if (timer > 100f)
            {
                CSingleton<ClientFish>.Singleton.GetSelfAquariumInfo();
                timer = 0f;
            }
            if (clickTime <= feedCD)
            {
                // Snaps to full above 95%. For example, clickTime 0.75 gives 0.75 / 1.5 = 0.5,
                // while 1.44 gives 0.96, which is shown as 1.
                m_Btn_Feed.fillAmount = clickTime / feedCD > 0.95f ? 1 : clickTime / feedCD;
            }
        }


        /// <summary>
        /// Reopens the personal-info UI with the stored flag only when a previous UI was recorded.
        /// It then closes this window and unloads the hotfix package assets and unused resources.
        /// </summary>
        private void OnReturnClick(GameObject go)
        {
            if (UIData!=null && UIData.PreUIID!=UIFlag.none)
            {
                UIManager.ShowUISync(UIFlag.ui_personal_info_new, UIData.PreUIID, this._preFlag, false, null, UIFlag.none);
            }
            this.Close();
            YooAssetLoadAot.Single.UnloadAllAssets(PackageType.hotfix);
            Resources.UnloadUnusedAssets();
        }

        private void OnAddCapClick(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_aquarium, UIFlag.ui_aquarium_extend, UIFlag.none, false, null, UIFlag.none);
        }

        /// <summary>
        /// Sends a single-feed request unless the cooldown is still running.
        /// </summary>
        private void OnAddFoodClick(GameObject go)
        {
            if (clickTime < feedCD)
            {
                return;
            }
            // With no food left, no request is sent. Instead a quick-buy window for item 94 opens,
            // with UpdateFoodCount as its callback so the label refreshes afterwards.
            if (CSingleton<ClientFish>.Singleton.AquariumFoodCount <= 0)
            {
                Item_t_item food = Config_t_item.Singleton.GetConfig(94u);
                UI_QuickBuyWnd.CreateWnd(94u, 1, UpdateFoodCount,true);
                return;
            }
            if (foodObj == null)
            {
                foodObj = new RewardItemElem();
                foodObj.m_nItemID = 94u;
                foodObj.m_nCount = 1u;
                foodObj.m_nMatune = -1;
            }
            UInt32 playerID = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
            GameMsg_C2S_Feed msg = new GameMsg_C2S_Feed();
            msg.m_nOwnerID = playerID;
            msg.m_feed = foodObj;
            // Nothing visible changes here. The food clone and the cooldown reset happen in
            // AddFoodRes and CreateFoodItem when the feed event for this player arrives.
            CSingleton<ClientFish>.Singleton.SendFeedFish(msg, false);            
        }

        private void OnClickFeedAll(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_aquarium, UIFlag.ui_aquarium_feedallfish, UIFlag.none, false, null, UIFlag.none);
        }

        /// <summary>
        /// Uses the same check as the collect button's red point, and sends the request only when
        /// it passes; otherwise it shows a tip.
        /// </summary>
        private void OnClickCollectAll(GameObject go)
        {
            if (CSingleton<ClientFish>.Singleton.CheckAquariumCanRewardAll())
            {
                CSingleton<ClientFish>.Singleton.SendOneClickCollect();
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("当前无产出"));
            }           
        }

        private void OnClickDelAll(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_aquarium, UIFlag.ui_aquarium_delallfish, UIFlag.none, false, null, UIFlag.none);
        }

        private void OnFishHourseClick(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_aquarium, UIFlag.ui_aquarium_fishhourse, UIFlag.none, false, null, UIFlag.none);
        }

        private void OnTeachClick(GameObject go)
        {
        }

        /// <summary>
        /// Fetches fish data asynchronously. On failure it only logs; on success the returned list
        /// becomes the data window's show data.
        /// </summary>
        private void OnDataClick(GameObject go)
        {
            CSingleton<ClientFish>.Singleton.GetFishDataInfo((error, list, isSuc) =>
            {
                if (!isSuc)
                {
                    Debug.Log("Error:" + error);
                    return;
                }
                UIManager.ShowUISync(UIFlag.ui_aquarium, UIFlag.ui_aquarium_data, UIFlag.none, false, list, UIFlag.none);

            });

        }

        private void OnVisitClick(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_aquarium, UIFlag.ui_aquarium_family, UIFlag.none, false, null, UIFlag.none);
        }

        private void OnExchangeClick(GameObject go)
        {

            UIManager.ShowUISync(UIFlag.ui_aquarium, UIFlag.ui_aquarium_fishexchange, UIFlag.none, false, null, UIFlag.none);
        }

        private void OnHelpClick(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_help, UIFlag.ui_help, UIFlag.none, false, HelpType.Aquarium, UIFlag.none);
        }

        /// <summary>
        /// Height is fixed at 720 and width follows the stored screen ratio, rounded by
        /// Convert.ToInt32. For example, a ratio of 1.778 gives 1280x720 and 2.1667 gives 1560x720.
        /// The texture is temporary, so OnHideWnd must return it with ReleaseTemporary.
        /// </summary>
        private void InitRenderTex()
        {
            int width = System.Convert.ToInt32(AquariumDef.screenRate * 720f);
            int height = 720;
            renderTex = RenderTexture.GetTemporary(width, height, 24);            
            renderTex.antiAliasing = 2;
            renderTex.filterMode = FilterMode.Bilinear;
            renderTex.wrapMode = TextureWrapMode.Clamp;
            
            this.m_FishCamera.targetTexture = renderTex;
            m_ShowTexture.mainTexture = renderTex;
        }

        
        /// <summary>
        /// Creates one option object per loaded fish, in list order, under m_FishOpRoot. Each
        /// object is initialised with its fish before ShowSelfMess is called.
        /// </summary>
        private void InitFishShow()
        {         
            for (int i = 0; i < allFishList.Count; i++)
            {
                GameObject obj = Instantiate(m_FishOpObj);
                obj.SetActive(true);
                obj.transform.parent = m_FishOpRoot.transform;
                UI_Aquarium_FishOpObj uiFishOpObj = obj.GetComponent<UI_Aquarium_FishOpObj>();
                uiFishOpObj.Init(allFishList[i]);
                uiFishOpObj.ShowSelfMess();
                fishOptionList.Add(uiFishOpObj);
            }
           
        }



        /// <summary>
        /// Shows fish count over capacity; for example, 5 fish with capacity 10 gives "容量:5/10"
        /// after localisation. The expand button is hidden once capacity reaches the maximum.
        /// </summary>
        private void ShowCup()
        {
            string cupStr = Localization.Get("容量");
            m_CapNum.text = string.Format("{0}:{1}/{2}", cupStr, CSingleton<ClientFish>.Singleton.myAquariumFishDir.Count, CSingleton<ClientFish>.Singleton.AquariumCapCount);
            m_Btn_AddCap.SetActive(CSingleton<ClientFish>.Singleton.AquariumCapCount < CSingleton<ClientFish>.Singleton.AquariumMaxCapCount);
        }
                

        /// <summary>
        /// Only this player's feed results spawn food or play the effect. The food count is
        /// refreshed for every id.
        /// </summary>
        private void AddFoodRes(uint id,bool isfeedall)
        {
            if (id == playerID)
            {
                if(!isfeedall)
                {
                    CreateFoodItem();
                }
                else
                {
                    OnFeedAllRes();
                }
            }
            UpdateFoodCount();
        }

        /// <summary>
        /// Restarts the cooldown and hands a new food clone to aquariumCtrl.AddFood.
        /// </summary>
        private void CreateFoodItem()
        {
            m_Btn_Feed.fillAmount = 0;
            clickTime = 0;

            GameObject clone = GameObject.Instantiate(m_FoodPreObj.gameObject);
            clone.transform.parent = m_FishOpRoot.transform;
            clone.SetActive(true);
            // Assigning transform.parent keeps the world scale, so the local scale is reset to
            // match the root.
            clone.transform.localScale = Vector3.one;
            clone.AddComponent<UI_Aquarium_FoodItem>();

            // The food icon is loaded on the first feed only; later clones reuse the loaded
            // texture.
            if (foodAsset == null)
            {
                foodAsset = new MainImageAssetItem("ItemIcon/", "item_fish_food", true, false);
                foodAsset.Load(() => { clone.GetComponent<UITexture>().mainTexture = foodAsset.TexObject; });
            }
            else
            {
                clone.GetComponent<UITexture>().mainTexture = foodAsset.TexObject;
            }
            aquariumCtrl.AddFood(clone);
        }

        /// <summary>
        /// The first call loads the effect and instantiates it at the root's origin. Later calls
        /// toggle the existing instance off and on to restart it.
        /// </summary>
        private void OnFeedAllRes()
        {
            if (feedEffect == null)
            {
                feedEffect = new EffectAssetItem(EffectAssetHelp.Subfolder_UI, "UIFX_weiyuyuer_001");
                feedEffect.Load(new Action(() =>
                {
                    m_Obj_FeedEffect =  GameObject.Instantiate(feedEffect.Prefab, m_FishOpRoot.transform) as GameObject;
                    m_Obj_FeedEffect.transform.localPosition = Vector2.zero;
                    m_Obj_FeedEffect.transform.localRotation = Quaternion.identity;
                }
                ));
            }
            else
            {
                if (m_Obj_FeedEffect!=null)
                {
                    m_Obj_FeedEffect.SetActive(false);
                    m_Obj_FeedEffect.SetActive(true);
                }  
            }
            
        }

        /// <summary>
        /// The add sign is shown only when the food count is 0, since !(count != 0) means count ==
        /// 0.
        /// </summary>
        private void UpdateFoodCount()
        {
            curFoodCount = CSingleton<ClientFish>.Singleton.AquariumFoodCount;
            m_Label_AllFoodCount.text = curFoodCount.ToString();
            m_Sign_Add.SetActive(!(curFoodCount != 0));
        }

        /// <summary>
        /// Adds an option object for each fish in enWaterFishList. AddFish shows each fish's info
        /// through its completion callback, and the capacity label is refreshed at the end.
        /// </summary>
        private void AddFishRes()
        {
            List<FishInfo> fishList = CSingleton<ClientFish>.Singleton.enWaterFishList;
            UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("成功放入{0}条鱼"), fishList.Count));
            for (int i = 0; i < fishList.Count; i++)
            {
                GameObject obj = Instantiate(m_FishOpObj);   
                obj.transform.parent = m_FishOpRoot.transform;
                obj.SetActive(true);
                UI_Aquarium_FishOpObj temp = obj.GetComponent<UI_Aquarium_FishOpObj>();
                aquariumCtrl.AddFish(fishList[i],temp,true,() => { temp.ShowSelfMess(); });
                
                fishOptionList.Add(temp);
            }
            ShowCup();
        }

        /// <summary>
        /// If no option object matches an id, Find returns null and Remove(null) does nothing. The
        /// controller's DelFish is still called for that id.
        /// </summary>
        private void DelFishRes(List<long> ids)
        {
            for (int i = 0; i < ids.Count; i++)
            {
                UI_Aquarium_FishOpObj temp = fishOptionList.Find(x => { return x.info.m_nFishID == ids[i]; });           
                fishOptionList.Remove(temp);
                aquariumCtrl.DelFish(ids[i]); 
            }
            ShowCup();
        }

        /// <summary>
        /// Opens the reward window only when the reward list is non-null and non-empty.
        /// </summary>
        private void OnClickRewardsRes()
        {
            List<RewardItemElem> list = CSingleton<ClientFish>.Singleton.rewardItemList;
            if (list != null && list.Count > 0)
            {
                UIManager.ShowUISync(UIFlag.ui_item_reward,UIFlag.none,list,UIFlag.none);
            }
        }

        /// <summary>
        /// Clears each fish's drop list in ClientFish and invokes FishChangeEvent(false) once per
        /// fish. It then reapplies the data to the option objects, but only when any option objects
        /// exist.
        /// </summary>
        private void OnOneClickCollectRes()
        {
            if (fishOptionList.Count > 0)
            {
                var fishDict = CSingleton<ClientFish>.Singleton.myAquariumFishDir;
                foreach (var item in fishDict)
                {
                    item.Value.m_listDrop.Clear();
                    CSingleton<ClientFish>.Singleton.FishChangeEvent?.Invoke(false);
                }
                UpdateFishMessRes();
            }
        }
       

        /// <summary>
        /// Applies the added value to the first option object whose fish id matches, and only for
        /// fish owned by this player.
        /// </summary>
        private void FishEatRes(GameMsg_S2C_EatRes msg)
        {
            if(msg.m_nOwnerID == playerID)
            {
                for (int i = 0; i < fishOptionList.Count; i++)
                {
                    if(fishOptionList[i].info.m_nFishID == msg.m_nFishID)
                    {
                        fishOptionList[i].EatFoodRes(msg.m_nAddValue);
                        return;
                    }
                }
            }      
        }

        /// <summary>
        /// Copies the latest FishInfo from myAquariumFishDir into each option object and refreshes
        /// its hanger and gift display. An option object whose fish is no longer in the dictionary
        /// is deleted through DelFishRes.
        /// </summary>
        private void UpdateFishMessRes()
        {
            if (fishOptionList.Count > 0)
            {
                var fishDir = CSingleton<ClientFish>.Singleton.myAquariumFishDir;
                for (int i = 0; i < fishOptionList.Count; i++)
                {
                    FishInfo  temp;
                    if(fishDir.TryGetValue(fishOptionList[i].info.m_nFishID, out temp))
                    {
                        fishOptionList[i].info = temp;
                        fishOptionList[i].UpdateFishHangerInfo();
                        fishOptionList[i].UpdateFishGiftInfo();
                    }
                    else
                    {
                        List<long> idList = new List<long>();
                        idList.Add(fishOptionList[i].info.m_nFishID);
                        DelFishRes(idList);
                    }                   
                }
            }
        }

        private void OnS2CUpdateDailyInfo(GameMsg_S2C_Daily msg)
        {
           
        }
        protected override void SetWndFlag()
        {
            this.m_UIID = UIFlag.ui_aquarium;
        }

        /// <summary>
        /// Detaches the released texture from the camera and the display, disposes the controller,
        /// and destroys the loaded assets. The assets are set to null so the lazy null checks
        /// reload them on the next show.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            if (renderTex != null)
            {
                RenderTexture.ReleaseTemporary(renderTex);    
            }
                       
            m_ShowTexture.mainTexture = null;
            this.m_FishCamera.targetTexture = null;
            aquariumCtrl.OnDispose();

            if (bgAsset!=null)
            {
                bgAsset.Destroy();
                bgAsset = null;
                m_MainBG.mainTexture = null;
            }

            if (foodAsset != null)
            {
                foodAsset.Destroy();
                foodAsset = null;
            }            
            if (feedEffect!=null)
            {
                feedEffect.Destroy();
                feedEffect = null;
            }
        }

        /// <summary>
        /// Yields a single red point on the collect-all button, driven by the same reward check as
        /// OnClickCollectAll.
        /// </summary>
        public IEnumerable<LittleRedPoint> GetLittleRedPoint()
        {
            yield return new LittleRedPoint(eFuncOpenKey.None, m_Btn_CollectAll.GetComponent<UISprite>(), new Vector2(25, 25), () => { return CSingleton<ClientFish>.Singleton.CheckAquariumCanRewardAll(); });
        }

        
    }
}
