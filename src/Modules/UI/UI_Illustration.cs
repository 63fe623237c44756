/*
 * Runs the handbook window. On awake it reads the handbook activity config, hooks up the buttons
 * and builds one activity cell per config entry. Each time it is shown it loads the background
 * texture and effect, loads the current page of up to three preview models and starts a label that
 * counts down once a second. Pages take the first activity's ClothConfigs three at a time, and the
 * models array holds the three slot objects, which are destroyed before each page load and on
 * hide. Messenger events refresh the cells or pop up rewards. Hiding releases the background
 * assets and stops the countdown, while the three model prefab loaders live until OnDestroy.
 */
using System.Collections.Generic;
using Common;
using UnityEngine;
using ClientData;
using GameHelper = JallaRa.GameHelper; using static JallaRa.GameHelper;
using Common.Messenger;
using System.Text;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
	public class UI_Illustration : UIWndBase, ILittleRedPointable , UI_ActivityItem.IHandler
	{
        [SerializeField]
        private GameObject BtnBack;
        [SerializeField]
        private GameObject BtnCloth;
		[SerializeField]
		private GameObject BtnAccessory;
        [SerializeField]
        private GameObject BtnMount;
        [SerializeField]
        private GameObject BtnWing;
        [SerializeField]
		private GameObject BtnSprite;
        [SerializeField]
        private GameObject BtnBaby;
		[SerializeField]
		private GameObject BtnShop;

        [SerializeField]
        private UITexture bgTexture;
        [SerializeField]
        private GameObject BtnLeft;
        [SerializeField]
        private GameObject BtnRight;
        [SerializeField]
        private UIGrid uiGrid;

        [SerializeField]
		private UILabel Tip;

        [SerializeField]
        private UIGrid m_GridItem;
        [SerializeField]
        private UI_ActivityItem m_CellActivityItem;

        /// <summary>
        /// Message name broadcast after the page models are destroyed, so that listeners elsewhere
        /// can clean up objects tied to those models.
        /// </summary>
        public const string Str_DestoryUIPlayerMangerObj = "Str_DestoryUIPlayerMangerObj";

        /// <summary>
        /// Background texture loader; it is created on show and destroyed and nulled on hide, so
        /// every show loads it again.
        /// </summary>
        private MainImageAssetItem m_BGElem;
        /// <summary>
        /// Prefab loaders for the three kinds of model cell; they are created on first use, kept
        /// across hide and show, and released in OnDestroy.
        /// </summary>
        private NGUIAssetItem playerModel;
        private NGUIAssetItem spilitModel;
        private NGUIAssetItem babyModel;
        //播放特效
        private EffectAssetItem bgEffect;
        /// <summary>
        /// Instance of the background effect, parented under bgTexture; it is destroyed on hide
        /// together with bgEffect.
        /// </summary>
        private Transform bgEffectTrans;

        private List<Item_t_Illustratedhandbook_activity> illActivityList = new List<Item_t_Illustratedhandbook_activity>();
        private List<UI_ActivityItem> m_ActivityItemList = new List<UI_ActivityItem>();
        /// <summary>
        /// One slot per on-page model position; a model for config index i goes in slot i % 3.
        /// </summary>
        private GameObject[] models = new GameObject[3];

        /// <summary>
        /// One-based current page. It is not reset on hide, so showing the window again reloads the
        /// page that was last viewed.
        /// </summary>
        private int curPageCount = 1;
        /// <summary>
        /// Flag taken from the show data's ExData; it is passed on to the category windows and back
        /// to the personal info window.
        /// </summary>
        private UIFlag _preFlag;

        /// <summary>
        /// Reused buffer for the countdown label; it is cleared at the start of each refresh.
        /// </summary>
        private StringBuilder builder = new StringBuilder();
        private int totalPageCount;
        private UIWndData UIData;

        /// <summary>
        /// Scratch fields for the countdown, overwritten on each tick.
        /// </summary>
        private int day;
        private int hour;
        private int minutes;
        private int sec;

        /// <summary>
        /// Local offset of every red point on the category buttons.
        /// </summary>
        private Vector3 littleRedPointPos = new Vector3(35, 18, 0f);

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_illustration;
        }

        public static void Create()
        {
            UIManager.ShowUISync(UIFlag.ui_illustration, UIFlag.ui_illustration, UIFlag.none, false);
        }

        public static void Create(UIFlag hideID)
        {
            UIManager.ShowUISync(UIFlag.ui_illustration, UIFlag.ui_illustration, UIFlag.none, false, null, hideID);
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            illActivityList = Config_t_Illustratedhandbook_activity.Singleton.IllActivityList;
            // Three cells per page, rounded up; for example, 7 activities give ceil(7/3f) = 3
            // pages.
            totalPageCount = (int)System.Math.Ceiling(illActivityList.Count / 3f);

            UIEventListener.Get(BtnBack).onClick = OnBackClick;
            UIEventListener.Get(BtnCloth).onClick = OnClothClick;
			UIEventListener.Get(BtnAccessory).onClick = OnAccessoryClick;
			UIEventListener.Get(BtnMount).onClick = OnMountClick;
			UIEventListener.Get(BtnWing).onClick = OnWingClick;
			UIEventListener.Get(BtnSprite).onClick = OnSpriteClick;
			UIEventListener.Get(BtnBaby).onClick = OnBabyClick;
			UIEventListener.Get(BtnShop).onClick = OnShopClick;
            UIEventListener.Get(BtnLeft).onClick = OnLeftClick;
            UIEventListener.Get(BtnRight).onClick = OnRightClick;

            // Builds one activity cell per config entry. It reuses a listed cell at index i when
            // one exists, otherwise it clones the template cell under m_GridItem, and it names
            // each cell by its config ID.
            for (int i = 0; i < illActivityList.Count; i++)
            {
                UI_ActivityItem item = null;
                if (i <= m_ActivityItemList.Count - 1)
                {
                    item = m_ActivityItemList[i];
                }
                else
                {
                    item = m_CellActivityItem.Instantiate(m_GridItem.transform);
                }
                m_ActivityItemList.Add(item);
                item.Init(this, illActivityList[i]);
                item.name = illActivityList[i].f_ID.ToString();
                item.Show = true;
            }
            GetBabyBagInfo();

            #region UI适配屏幕
            SafeArea.AddComponent(transform.Find("Panel_22/Anchor_Left"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("Panel_22/Anchor_TL"), ESafeArea.Left);

            SafeArea.AddComponent(transform.Find("Panel_22/Anchor_Right"), ESafeArea.Right);
            SafeArea.AddComponent(transform.Find("Panel_22/Anchor_RL"), ESafeArea.Right);

            SafeArea.AddComponent(transform.Find("Panel_22/UI_CommonCurrency/Panel_20/Anchor_TR"), ESafeArea.Right, new List<string> { "CurrencyRoot/Sprite_TopCurrencyBG" });
            SafeArea.AddComponent(transform.Find("Panel_22/Anchor_Right"), ESafeArea.Right);
            #endregion
        }

        void GetBabyBagInfo()
        {
            CSingleton<ClientBaby>.Singleton.GetBabyBagInfo();
        }

        #region 界面显示处理

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            UIData = wndData;
            if (wndData.ExData != null)
            {
                _preFlag = (UIFlag)wndData.ExData;
            }

            #region 加载背景图
            // The null check keeps repeated shows from loading twice while the window is already
            // visible; OnHideWnd nulls the loader so the next show loads it again.
            if (m_BGElem == null)
            {
                m_BGElem = new Common.MainImageAssetItem("UI_BG/", "HandBook_C");
                m_BGElem.Load(() => { bgTexture.mainTexture = m_BGElem.TexObject; });
            }
            #endregion


            #region 加载节日背景特效
            if (bgEffect == null)
            {
                bgEffect = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_BlindBox, "uifx_xinwumima_001");
                // The loaded effect is placed at the texture's origin with identity rotation and
                // unit scale. The auto-sort component sorts its particles against the NGUI panels.
                bgEffect.Load(() =>
                {
                    GameObject obj = Object.Instantiate(bgEffect.Prefab) as GameObject;
                    obj.transform.parent = bgTexture.transform;
                    bgEffectTrans = obj.transform;
                    bgEffectTrans.localPosition = Vector3.zero;
                    bgEffectTrans.localRotation = Quaternion.identity;
                    bgEffectTrans.localScale = Vector3.one;
                    obj.AddComponent<UIParticlesEffectAutoSort>();
                });
            }
            #endregion

            LoadModelByPage(curPageCount);
            // Calls RefreshTimeLabel right away and then every second until OnHideWnd cancels it.
            InvokeRepeating("RefreshTimeLabel", 0, 1);
        }

        void RefreshActivityUI()
        {
            for (int i = 0; i < m_ActivityItemList.Count; i++)
            {
                m_ActivityItemList[i].RefreshUI();
            }
        }

        /// <summary>
        /// This overload matches the Messenger&lt;uint&gt; callback signature; the handbook ID is
        /// ignored and every cell is refreshed.
        /// </summary>
        void RefreshActivityUI(uint handbookID)
        {
            RefreshActivityUI();
        }

        /// <summary>
        /// Shows only the arrows that can move. With one page both are hidden; on the first page
        /// only Right shows, on the last only Left, and in between both. For example, with 3 pages,
        /// page 2 shows both. When totalPageCount is 0 the arrows are left as they are.
        /// </summary>
        void RefreshChangePageBtnUI()
        {
            if (totalPageCount == 1)
            {
                BtnLeft.gameObject.SetActive(false);
                BtnRight.gameObject.SetActive(false);
            }
            else if (totalPageCount > 1)
            {
                if (curPageCount == 1)
                {
                    BtnLeft.gameObject.SetActive(false);
                    BtnRight.gameObject.SetActive(true);
                }
                else if (curPageCount == totalPageCount)
                {
                    BtnLeft.SetActive(true);
                    BtnRight.SetActive(false);
                }
                else
                {
                    BtnLeft.SetActive(true);
                    BtnRight.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Clears the three slots and then loads the models for one page of the first activity's
        /// ClothConfigs. With 7 configs and page 3, the start index is (3-1)*3 = 6 and loadCount =
        /// 7-6 = 1, so only index 6 is loaded. With 9 configs the count is capped at 3. A negative
        /// count means nothing is loaded.
        /// </summary>
        void LoadModelByPage(int pageCount)
        {
            DestoryAllModel();
            RefreshChangePageBtnUI();
            int allClothCount = Config_t_Illustratedhandbook_activity.Singleton.Array[0].ClothConfigs.Count;
            int curLength = (pageCount - 1) * 3;
            int loadCount = allClothCount - (pageCount - 1) * 3;
            loadCount = loadCount >= 3 ? 3 : loadCount;
            for (int i = curLength; i < curLength + loadCount; i++)
            {
                LoadModelHandler(i, allClothCount);
            }
        }


        /// <summary>
        /// Picks a prefab by the config's handbook type: character for clothes, wings, rides and
        /// accessories, spirit for Spirit, and child for baby parts. The instance is added under
        /// uiGrid in slot index % 3 and then initialised. The InitUI call reads models[pos]
        /// straight after Load, which is the slot the load callback fills.
        /// </summary>
        void LoadModelHandler(int index, int totalCount)
        {
            int pos = index % 3;
            var illItem = Config_t_Illustratedhandbook_activity.Singleton.Array[0].ClothConfigs[index];
            HandBookType type = (HandBookType) illItem.f_Type;
            switch (type)
            {
                case HandBookType.Cloth:
                case HandBookType.StarCloth:
                case HandBookType.Wing://翅膀
                case HandBookType.Ride://坐骑
                case HandBookType.Ring:
                case HandBookType.Head:
                case HandBookType.Tail:
                case HandBookType.Neck:
                case HandBookType.Face:
                case HandBookType.Hand:
                case HandBookType.Shouder:
                case HandBookType.Leg:
                    if(playerModel==null)
                    {
                        playerModel = new NGUIAssetItem(UIFlag.ui_illustration, "prefab_item_character");
                    }
                    playerModel.Load(() =>
                    {
                        GameObject picObj = playerModel.Prefab as GameObject;
                        models[pos] = NGUITools.AddChild(uiGrid.gameObject, picObj);
                    });
                    models[pos].GetComponent<UI_Cell_ModelPlayer>().InitUI(illItem, CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex, this);
                    break;
                case HandBookType.Spirit:
                    if(spilitModel==null)
                    {
                        spilitModel = new NGUIAssetItem(UIFlag.ui_illustration, "prefab_item_spirit");
                    }
                    spilitModel.Load(() =>
                    {
                        GameObject picObj = spilitModel.Prefab as GameObject;
                        models[pos] = NGUITools.AddChild(uiGrid.gameObject, picObj);
                    });
                    models[pos].GetComponent<UI_Cell_ModelSpirit>().InitUI(illItem, this);
                    break;
                case HandBookType.BabyCloth:
                case HandBookType.BabyBack:
                case HandBookType.BabyHead:
                case HandBookType.BabyHand:
                case HandBookType.BabyRide:
                    if(babyModel==null)
                    {
                        babyModel = new NGUIAssetItem(UIFlag.ui_illustration, "prefab_item_child");
                    }
                    babyModel.Load(() =>
                    {
                        GameObject picObj = babyModel.Prefab as GameObject;
                        models[pos] = NGUITools.AddChild(uiGrid.gameObject, picObj);
                    });
                    var childCell = models[pos].GetComponent<UI_Cell_ModelChild>();
                    // For a baby item, a female compose ID of "0" initialises the cell as Boy; any
                    // other value initialises it as Girl.
                    if (illItem.f_FemaleComposeID == "0")
                    {
                        childCell.InitUI(illItem, ClientData.Sex_Type.Boy);
                    }
                    else
                    {
                        childCell.InitUI(illItem, ClientData.Sex_Type.Girl);
                    }
                    break;
            }
            // Asks the grid to lay out its children again so that the new model sits in its
            // column.
            uiGrid.repositionNow = true;
        }

        void DestoryAllModel()
        {
            // The slots are destroyed but not cleared; the next page load writes new objects over
            // the slots it uses.
            for (int i = 0; i < 3; i++)
            {
                if (models[i] != null)
                {
                    Destroy(models[i].gameObject);
                }
            }
            Messenger.Broadcast(Str_DestoryUIPlayerMangerObj); //主要是回收骑乘的特效，会挂在玩家管理者上
        }


        /// <summary>
        /// Releases the background texture and effect, destroys the page models and stops the
        /// countdown. The asset items are nulled so that OnShowWnd loads them again.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            if (m_BGElem != null)
            {
                m_BGElem.Destroy();
                m_BGElem = null;
                bgTexture.mainTexture = null;
            }

            if (bgEffect != null)
            {
                bgEffect.Destroy();
                bgEffect = null;
                Destroy(bgEffectTrans.gameObject);
            }

            DestoryAllModel();
            if (IsInvoking("RefreshTimeLabel"))
            {
                CancelInvoke("RefreshTimeLabel");
            }
        }
        #endregion

        /// <summary>
        /// Releases the model prefab loaders, which persist across hide and show unlike the
        /// background assets.
        /// </summary>
        void OnDestroy()
        {
            if(playerModel!=null)
            {
                playerModel.Destroy();
            }
            if (spilitModel != null)
            {
                spilitModel.Destroy();
            }
            if (babyModel != null)
            {
                babyModel.Destroy();
            }
        }

      


        /// <summary>
        /// Builds item data for the config's ClothConfigs entry at config.Index. It splits the male
        /// or female compose ID, chosen by the player's sex, on commas and drops empty parts. For
        /// example, "1001,,1002" gives two IDs. It parses each part as uint and skips IDs for which
        /// CreateItem returns null.
        /// </summary>
        List<ClientItemData> GetClothList(Item_t_Illustratedhandbook_activity config)
        {
            List<ClientItemData> list = new List<ClientItemData>();
            int index = config.Index;
            Item_t_Illustratedhandbook illItem = config.ClothConfigs[index];
            string[] itemAry = null;
            Sex_Type sexType = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex;
            if (sexType == Sex_Type.Boy)
            {
                itemAry = illItem.f_MaleComposeID.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
            }
            else if (sexType == Sex_Type.Girl)
            {
                itemAry = illItem.f_FemaleComposeID.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
            }
            for (int i = 0, max = itemAry.Length; i < max; i++)
            {
                var item = ClientItemData.CreateItem(uint.Parse(itemAry[i]));
                if (item != null)
                {
                    list.Add(item);
                }
            }
            return list;
        }

        /// <summary>
        /// Rebuilds the countdown text with NGUI color tags, where [RRGGBBAA] opens a color and [-]
        /// closes it. The remaining time is EndTime minus the saved server time, in seconds.
        /// </summary>
        void RefreshTimeLabel()
        {
            builder.Remove(0, builder.Length);
            int currentServerTime = CSingleton<ClientPlayer>.Singleton.SavedServerTime;
            System.TimeSpan endTimeSpan = System.TimeSpan.FromSeconds(CSingleton<ClientItem>.Singleton.EndTime);
            System.TimeSpan serverTimeSpan = System.TimeSpan.FromSeconds(currentServerTime);


            builder.Append("[4E4E4EFF]");
            builder.Append(Localization.Get("距离本期颁奖还剩:"));
            builder.AppendLine("[-]");


            builder.Append("[F94545FF]");
            // When the end time equals the server time, or is earlier, the text shows the ended
            // string instead of a countdown.
            if (serverTimeSpan < endTimeSpan)
            {
                System.TimeSpan time = System.TimeSpan.FromSeconds(System.Convert.ToInt32(CSingleton<ClientItem>.Singleton.EndTime) - currentServerTime);
                day = time.Days;
                hour = time.Hours;
                minutes = time.Minutes;
                sec = time.Seconds;
                // Coarser units hide finer ones: minutes show only when there are no days, and
                // seconds only when there are neither days nor hours. For example, 90061 s (1d 1h
                // 1m 1s) shows days and hours, 3725 s (1h 2m 5s) shows hours and minutes, and 45 s
                // shows seconds. A unit with value zero is always left out.
                if (day > 0)
                {
                    builder.Append(day.ToString() + Localization.Get("天"));
                }
                if (hour > 0)
                {
                    builder.Append(hour.ToString() + Localization.Get("小时"));
                }
                if (minutes > 0 && day == 0)
                {
                    builder.Append(minutes.ToString() + Localization.Get("分钟"));
                }
                if (sec > 0 && hour == 0 && day == 0)
                {
                    builder.Append(sec.ToString() + Localization.Get("秒"));
                }
            }
            else
            {
                builder.Append(Localization.Get("已结束"));
            }
            builder.Append("[-]");
            Tip.text = builder.ToString();
        }

        /// <summary>
        /// Handler for the activity reward message. It refreshes the cells and then opens the
        /// reward window with the reward list for the player's sex: Boy uses the male list and any
        /// other value the female list. Each count is converted to uint, and m_nMatune is set to -1
        /// for every entry.
        /// </summary>
        private void showActivityReward(uint activityID)
        {
            RefreshActivityUI();
            List<RewardItemElem> items = new List<RewardItemElem>();
            var config = Config_t_Illustratedhandbook_activity.Singleton.GetConfig(activityID);
            List<RewardItem> rewardList = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy ? config.MaleRewardList : config.FeMaleRewardList;
            for (int i = 0; i < rewardList.Count; i++)
            {
                RewardItemElem reward = new RewardItemElem();
                reward.m_nItemID = rewardList[i].ItemID;
                reward.m_nCount = System.Convert.ToUInt32(rewardList[i].ItemCount);
                reward.m_nMatune = -1;
                items.Add(reward);
            }
            UIManager.ShowUISync(UIFlag.ui_item_reward, UIID, items);
        }

        #region 操作处理
        /// <summary>
        /// When the window was opened from another window, the personal info window is reopened
        /// with that previous ID and the saved _preFlag before this window closes.
        /// </summary>
        void OnBackClick(GameObject go)
        {
            if (UIData != null && UIData.PreUIID != UIFlag.none)
            {
                UIManager.ShowUISync(UIFlag.ui_personal_info_new, UIData.PreUIID, _preFlag);
            }
            Close();
        }

        /// <summary>
        /// Every category button opens its sub window the same way. It passes _preFlag along and
        /// puts ui_illustration in the last argument, the position that Create(hideID) uses for the
        /// window to hide.
        /// </summary>
        void OnClothClick(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_illustration, UIFlag.ui_illcloth, UIFlag.ui_illustration, false, _preFlag, UIFlag.ui_illustration);
        }

        void OnAccessoryClick(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_illustration, UIFlag.ui_illaccessory, UIFlag.ui_illustration, false, _preFlag, UIFlag.ui_illustration);
        }

        void OnMountClick(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_illustration, UIFlag.ui_illride, UIFlag.ui_illustration, false, _preFlag, UIFlag.ui_illustration);
        }

        void OnWingClick(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_illustration, UIFlag.ui_illwing, UIFlag.ui_illustration, false, _preFlag, UIFlag.ui_illustration);
        }

        void OnSpriteClick(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_illustration, UIFlag.ui_illspilit, UIFlag.ui_illustration, false, _preFlag, UIFlag.ui_illustration);
        }

        void OnBabyClick(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_illustration, UIFlag.ui_illbaby, UIFlag.ui_illustration, false, _preFlag, UIFlag.ui_illustration);
        }

        void OnShopClick(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_illustration, UIFlag.ui_illshop, UIFlag.ui_illustration, false, _preFlag, UIFlag.ui_illustration);
        }

        /// <summary>
        /// The bound check keeps curPageCount at 1 or above; the arrow is also hidden on the first
        /// page.
        /// </summary>
        void OnLeftClick(GameObject go)
        {
            if (curPageCount == 1)
                return;
            else
            {
                curPageCount = curPageCount - 1;
                LoadModelByPage(curPageCount);
            }
        }

        /// <summary>
        /// Keeps curPageCount at totalPageCount or below.
        /// </summary>
        void OnRightClick(GameObject go)
        {
            if (curPageCount == totalPageCount)
                return;
            else
            {
                curPageCount = curPageCount + 1;
                LoadModelByPage(curPageCount);
            }
        }

        /// <summary>
        /// Opens a preview of an activity cell's rewards. Girl uses the female list and any other
        /// sex the male list. The cell's reward state and config ID are passed along.
        /// </summary>
        public void OnClickCell(UI_ActivityItem w)
        {
            if (w != null && w.Config != null)
            {
                var config = w.Config;
                List<RewardItem> rewardItems = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Girl ? config.FeMaleRewardList : config.MaleRewardList;
                List<ClientItemData> list = new List<ClientItemData>();
                foreach (var item in rewardItems)
                {
                    list.Add(ClientItemData.CreateItem(item.ItemID, (uint) item.ItemCount));
                }
                UI_IllRewardPrevious.Create(list.ToArray(), w.RewardState, config.f_ID, false);
            }
        }


        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // Both listeners are removed again in RemoveMessage with the same names and handlers,
            // so these two methods must stay paired.
            Messenger<uint>.AddListener("Str_HandBookActivityReward", showActivityReward);
            Messenger<uint>.AddListener("Str_OnGetFinishHandbookReward", RefreshActivityUI);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<uint>.RemoveListener("Str_HandBookActivityReward", showActivityReward);
            Messenger<uint>.RemoveListener("Str_OnGetFinishHandbookReward", RefreshActivityUI);
        }

        /// <summary>
        /// Returns one red point per category button, six in total; the shop button gets none. Each
        /// point uses the shared offset and a ClientItem check that decides whether it is shown.
        /// </summary>
        public IEnumerable<LittleRedPoint> GetLittleRedPoint()
        {
            yield return new LittleRedPoint(eFuncOpenKey.Illustration, BtnCloth.GetComponent<UISprite>(), littleRedPointPos, () => CSingleton<ClientItem>.Singleton.ShowClothRP());
            yield return new LittleRedPoint(eFuncOpenKey.Illustration, BtnAccessory.GetComponent<UISprite>(), littleRedPointPos, () => CSingleton<ClientItem>.Singleton.ShowAccessoryRP());
            yield return new LittleRedPoint(eFuncOpenKey.Illustration, BtnMount.GetComponent<UISprite>(), littleRedPointPos, () => CSingleton<ClientItem>.Singleton.ShowRideRP());
            yield return new LittleRedPoint(eFuncOpenKey.Illustration, BtnWing.GetComponent<UISprite>(), littleRedPointPos, () => CSingleton<ClientItem>.Singleton.ShowWingRP());
            yield return new LittleRedPoint(eFuncOpenKey.Illustration, BtnSprite.GetComponent<UISprite>(), littleRedPointPos, () => CSingleton<ClientItem>.Singleton.ShowSpilitRP());
            yield return new LittleRedPoint(eFuncOpenKey.Illustration, BtnBaby.GetComponent<UISprite>(), littleRedPointPos, () => CSingleton<ClientItem>.Singleton.ShowBabyRP());
            yield break;
        }
        #endregion

    }
}
