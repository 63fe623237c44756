/*
 * Shows the mall's gift goods for one country filter or for the recommend list, lets the player
 * re-sort them with toggles, and previews the selected gift on a character model of either sex.
 * CreateView counts the goods for the player's own sex and opens the window only when there are
 * any, passing the filter as ExData. OnShowWnd reads that filter into type1, and ReFreshItem
 * loads, sorts and picks the first gift. UIWrapContent then fills the cells through
 * OnInitializeItem, and a cell's callback stores m_Goods and rebuilds the model through
 * loadModel_New. Messenger listeners keep the selection, the opened-count label and the welfare
 * red point in step with shared client data, and OnHideWnd releases the loaded assets and
 * characters.
 */
using UnityEngine; 
using System.Collections; 
using System.Collections.Generic;
using JallaRa;
using JallaRa.Network.Utility;
using System.Linq;
using ClientData;
using System;
using Common;

namespace Modules.UI
{
    /// <summary>
    /// A UIWndBase window whose overrides run in this order: SetWndFlag and InitWndOnAwake once,
    /// RegisterMessage/RemoveMessage around its life, and OnShowWnd/OnHideWnd per showing.
    /// </summary>
    public class UI_Mall_Gift_BagWnd : UIWndBase
    {
        [SerializeField]
        UITexture m_TxBg;
        [SerializeField]
        GameObject m_Back;
        [SerializeField]
        UIWrapContent m_WrapContent;
        [SerializeField]
        UIScrollView m_Scroll;
        [SerializeField]
        GameObject m_PrefabCell;
        [SerializeField]
        GameObject m_CurItem;
        [SerializeField]
        UISprite[] m_SpriteCoin;
        [SerializeField]
        UILabel m_ItemName;
        [SerializeField]
        UILabel m_ItemPrice;
        [SerializeField]
        GameObject m_ItemOrg;
        [SerializeField]
        UILabel m_DisPrice;
        [SerializeField]
        UILabel m_ItemOrgPrice;
        [SerializeField]
        UICharacterTextureCtrl m_CharacterCtr;
        [SerializeField]
        GameObject m_BtnSingle;
        [SerializeField]
        GameObject m_BtnLove;
        [SerializeField]
        GameObject m_BtnMale;
        [SerializeField]
        GameObject m_BtnFemale;
        [SerializeField]
        GameObject m_selectSexObj;
        [SerializeField]
        GameObject m_BtnShowTime;
        [SerializeField]
        UIToggle ShowMountToggle;
        [SerializeField]
        GameObject m_BtnTransform;
        [SerializeField]
        GameObject m_BtnRewardPreview;
        [SerializeField]
        GameObject m_BtnBuy;
        [SerializeField]
        GameObject m_ObjEffect;
        [SerializeField]
        GameObject m_ObjEffect1;
        [SerializeField]
        private GameObject btn_Gotobag;        
        /// <summary>
        /// Pooled cells addressed by UIWrapContent's wrapIndex, not by data index; OnHideWnd hides
        /// them all.
        /// </summary>
        [SerializeField] List<UI_Cell_Mall_Gift_Bag> m_ListCell = new List<UI_Cell_Mall_Gift_Bag>();
        /// <summary>
        /// Toggle position i maps to the sort type with value i, both when it is set from showType
        /// and when its mIndex is cast back in OnCheckBoxChange.
        /// </summary>
        [SerializeField] UICheckBox[] m_Toggles;
        /// <summary>
        /// Parallel to m_Toggles: the label at the checked index gets chooseColor and every other
        /// label gets unChooseColor.
        /// </summary>
        [SerializeField] UILabel[] m_TogglesLabel;

        [SerializeField] UITextureEx m_GridTexBg;

        /// <summary>
        /// Handed to the reward preview window; loadModel_New replaces it for each previewed gift,
        /// and RefreshGiftUsedCount updates its open count.
        /// </summary>
        private PreviewData previewData = new PreviewData();

        private Common.MainImageAssetItem m_BgAsset;
        /// <summary>
        /// m_SelectedSex is the sex currently modelled, and m_SelfSex is the player's sex read once
        /// on awake; m_SelectSelfSex compares the two.
        /// </summary>
        private Sex_Type m_SelectedSex;
        private Sex_Type m_SelfSex;

        //是否正在加载模型
        private bool m_IsLoadModel = false;
        
        /// <summary>
        /// Item id of the selected gift. It is set by the cell click message or by the first entry
        /// after a sort, and it keys the open-count and red-point lookups.
        /// </summary>
        private uint m_SelectItemId = 0;
        /// <summary>
        /// Realindex of the cell to flag as first on the next OnInitializeItem; every call resets
        /// it to -1, so only the first call after a reset can pass true.
        /// </summary>
        int firstSel = 0;
        
        /// <summary>
        /// Goods chosen through a cell callback; model loading and buying read it, and OnHideWnd
        /// clears it.
        /// </summary>
        private ClientGoodsData m_Goods = null;
        /// <summary>
        /// Supplies the model id and the base clothing list when the shown sex is not the player's
        /// own.
        /// </summary>
        private MallFittingClothesLogic m_FittingLogic;
        private List<ClientGoodsData> m_GiftListData;
        /// <summary>
        /// One cached character per sex, so switching sex builds a model in its own slot;
        /// m_CurCharacter picks the slot for the shown sex.
        /// </summary>
        private NewPlayer.UIPlayer m_SelfCharacter;
        private NewPlayer.UIPlayer m_OtherCharacter;
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_mall_gift_bag;
        }

        public override void ShowPreUI()
        {
            base.ShowPreUI();
        }

        /// <summary>
        /// Uses the same query as OnShowWnd, but always for the player's own sex. act, when given,
        /// receives whether the window was opened, and the filter travels as ExData for OnShowWnd
        /// to read back.
        /// </summary>
        public static void CreateView(MallFilter_CountryType1 type, Action<bool> act, UIFlag preUIFlag = UIFlag.ui_mall)
        {
            Sex_Type sex = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex;
            int count;
            // Min chooses the recommend gift list instead of a country list; OnShowWnd and
            // ReFreshItem use the same split.
            if (type != MallFilter_CountryType1.Min)
                count = CSingleton<ClientMall>.Singleton.GetCountryGoods(MallFilter_CountryType2.Gift, type, sex).Count;
            else
                count = CSingleton<ClientMall>.Singleton.GetRecommendGoods(MallFilter_Recommend.Gift, sex).Count;

            // The window only opens when there is at least one gift for the player's own sex.
            if (count > 0)
                UIManager.ShowUISync(UIFlag.ui_bag, UIFlag.ui_mall_gift_bag, preUIFlag, false, type); // false -- 不要播放进入动画

            if (act != null)
                act(count > 0);
        }


        /// <summary>
        /// Runs once per window instance, so the click handlers and the wrap content callback are
        /// bound a single time, and m_SelfSex is not read again on later showings.
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_Back).onClick = OnClickBackBtn;
            UIEventListener.Get(m_BtnLove).onClick = OnClickLove;
            UIEventListener.Get(m_BtnMale).onClick = OnClickMale;
            UIEventListener.Get(m_BtnFemale).onClick = OnClickFemale;
            UIEventListener.Get(m_BtnShowTime).onClick = OnClickShowTime;
            UIEventListener.Get(m_BtnRewardPreview).onClick = OnClickRewardPreview;
            UIEventListener.Get(m_BtnBuy).onClick = OnClickBuy;
            UIEventListener.Get(btn_Gotobag).onClick = OnClickToBag;
            UIEventListener.Get(btn_EggWelfare).onClick = OnClickEggWelfare;
            
            // Any change of the mount toggle rebuilds the model, because ride items are added or
            // skipped depending on its value.
            EventDelegate.Set(ShowMountToggle.onChange, OnToggleShowMount);

            m_SelfSex = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex;
            m_WrapContent.onInitializeItem = OnInitializeItem;
            
            //数值安全区
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_22/Anchor_TL"), ESafeArea.Left);

            //刘海安全区
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_22/Anchor_TR"), ESafeArea.Right, new List<string>() { "CurrencyRoot/Sprite_TopCurrencyBG" });

            // The remaining anchors under Panel20-21 get screen-edge insets on the side named,
            // including the egg welfare root.
            SafeArea.AddComponent(transform.Find("Panel20-21/Anchor_CB"), ESafeArea.Right);
            SafeArea.AddComponent(transform.Find("Panel20-21/Anchor_CR"), ESafeArea.Right);
            SafeArea.AddComponent(transform.Find("Panel20-21/Anchor_DL"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("Panel20-21/EggWalfareRoot"), ESafeArea.Left);
        }

        /// <summary>
        /// Each key added here is removed in RemoveMessage with the same generic type and handler;
        /// a new listener must be added to both to stay balanced.
        /// </summary>
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Common.Messenger.Messenger<uint>.AddListener("Str_OnMallGiftClickItem", OnMallGiftClickItem);
            Common.Messenger.Messenger<GameMsg_S2C_GetActivityEggRes>.AddListener("Str_OnGetEggWelfareInfoRes", OnGetEggWelfareInfoRes);
            Common.Messenger.Messenger<bool>.AddListener("Str_CheckEggWelfareRedPointState", CheckEggWelfareRedPointState);
            Common.Messenger.Messenger<bool>.AddListener("OnUseItemRes", OnGiftUsedListener);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Common.Messenger.Messenger<uint>.RemoveListener("Str_OnMallGiftClickItem", OnMallGiftClickItem);
            Common.Messenger.Messenger<GameMsg_S2C_GetActivityEggRes>.RemoveListener("Str_OnGetEggWelfareInfoRes", OnGetEggWelfareInfoRes);
            Common.Messenger.Messenger<bool>.RemoveListener("Str_CheckEggWelfareRedPointState", CheckEggWelfareRedPointState);
            Common.Messenger.Messenger<bool>.RemoveListener("OnUseItemRes", OnGiftUsedListener);
        }

        /// <summary>
        /// Handles a cell click broadcast under Str_OnMallGiftClickItem. It records the id, tells
        /// each populated cell to update its highlight, refreshes the open count, and shows the egg
        /// welfare block only for activity egg items.
        /// </summary>
        void OnMallGiftClickItem(uint arg1)
        {
            m_SelectItemId = arg1;
            // Only the smaller of the data count and the cell count is walked: 3 gifts with 8
            // cells refreshes 3 cells, and 20 gifts with 8 cells refreshes 8.
            int maxLenth = m_GiftListData.Count >= m_ListCell.Count ? m_ListCell.Count : m_GiftListData.Count;
            for (int i = 0; i < maxLenth; i++)
            {
                m_ListCell[i].reFreshSelect(arg1);
            }
            RefreshGiftUsedCount();

            EggWelfareRoot.SetActive(activityEggItemIds.Contains(arg1));
            if (activityEggItemIds.Contains(arg1))
            {
                var config = Config_t_activity_welfare_egg.Singleton.Array.FirstOrDefault(x => x.f_ItemID == arg1);
                // The period label shows month.day for the begin and end of the matching welfare
                // config, with no year and no zero padding.
                lbl_BeginAndEndTime.text = string.Format("{0}.{1} - {2}.{3}", Convert.ToDateTime(config.f_BeginDate).Month, Convert.ToDateTime(config.f_BeginDate).Day,
                    Convert.ToDateTime(config.f_EndDate).Month, Convert.ToDateTime(config.f_EndDate).Day);
            }
        }

        /// <summary>
        /// After a successful item use, re-reads the shared open-count data so the label and
        /// previewData follow it.
        /// </summary>
        void OnGiftUsedListener(bool success)
        {
            if(success)
                RefreshGiftUsedCount();
        }

        /// <summary>
        /// Looks up the selected item's opened count in the shared dictionary, using 0 when the id
        /// is absent. It copies the count into previewData, and shows the counter node (with its
        /// red point) only when the gift config's f_Records is the string "1".
        /// </summary>
        private void RefreshGiftUsedCount()
        {
            var giftCountData = CSingleton<ClientItem>.Singleton.OpenCountGiftNumData;
            if (previewData != null)
            {
                previewData.m_OpenTime = giftCountData.ContainsKey(m_SelectItemId) ? giftCountData[m_SelectItemId] : 0;
            }
            var config = Config_t_gift.Singleton.GetConfig(m_SelectItemId);
            //已累计开启{0}个
            if ("1".Equals(config.f_Records))
            {
                m_EggGiftCountNode.SetActive(true);
                SetEggWelfareRedPointState();
                m_EggGiftCountText.text = string.Format(Localization.Get("[0F5DE0FF]已累计开启[-][F73575FF]{0}[-][0F5DE0FF]个[-]"), (giftCountData.ContainsKey(m_SelectItemId) ? 
                    giftCountData[m_SelectItemId] : 0));
            }
            else
                m_EggGiftCountNode.SetActive(false);
        }

        /// <summary>
        /// Hides the mall window, then asks UIManager to show the bag window, passing this window's
        /// UIID.
        /// </summary>
        void OnClickToBag(GameObject go)
        {
            UIManager.HideUIWnd(UIFlag.ui_mall);
            UIManager.ShowUISync(UIFlag.ui_bag, UIID, false, null, UIID);
        }

        /// <summary>
        /// The welfare window is opened for whatever gift is currently selected.
        /// </summary>
        void OnClickEggWelfare(GameObject go)
        {
            UI_Egg_WelfareWnd.Create(m_SelectItemId);
        }

        /// <summary>
        /// Reloads with the current sex, so only the ride items' inclusion changes.
        /// </summary>
        void OnToggleShowMount()
        {
            loadModel_New(m_SelectedSex);
        }

        void RefreshSelectShow()
        {
            // Moves the selection marker onto the male button for Boy; any other sex puts it on
            // the female button.
            m_selectSexObj.transform.localPosition = m_SelectedSex == Sex_Type.Boy ? m_BtnMale.transform.localPosition : m_BtnFemale.transform.localPosition;
        }

        /// <summary>
        /// Resets the shown sex to the player's own, reloads the list for the filter passed in
        /// ExData, sizes the wrap content and selects the first gift. The egg ids are loaded first
        /// because the click handler and RefreshGiftUsedCount paths read them.
        /// </summary>
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            activityEggItemIds = Config_t_activity_welfare_egg.Singleton.GetEggItemIds();
            EggWelfareRoot.SetActive(false);

            for (int i = 0; i < m_Toggles.Length; i++)
            {
                // Each toggle is checked when its position equals showType, which keeps its value
                // across showings; onChange is reassigned rather than added to.
                m_Toggles[i].value = (int)showType == i;
                m_Toggles[i].onChange = OnCheckBoxChange;
            }

            // The background is loaded only when none is held. OnHideWnd destroys and nulls it, so
            // each showing loads it again, and the texture is assigned only when the load callback
            // runs.
            if (m_BgAsset == null)
            {
                m_BgAsset = new Common.MainImageAssetItem("UI_BG/", "BG_Gift_Bag", true);
                m_BgAsset.Load(() =>
                {
                    m_TxBg.mainTexture = m_BgAsset.TexObject;
                });
            }
            m_GridTexBg.SetMainTexture("UI_BG/", "bg_eggitem");
            
            m_SelectedSex = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex;

            RefreshSelectShow();

            var type = (MallFilter_CountryType1)wndData.ExData;
            // Stored so that ReFreshItem can repeat the same query when the sort changes.
            type1 = (MallFilter_CountryType1)wndData.ExData;

            //类型为世界时，获取所有道具
            if (type != MallFilter_CountryType1.Min)
                m_GiftListData = CSingleton<ClientMall>.Singleton.GetCountryGoods(MallFilter_CountryType2.Gift, type, m_SelectedSex);
            else
                m_GiftListData = CSingleton<ClientMall>.Singleton.GetRecommendGoods(MallFilter_Recommend.Gift, m_SelectedSex);

            // Data index range for the wrap content: 12 gifts gives 0..11, and an empty list gives
            // maxIndex -1.
            m_WrapContent.minIndex = 0;
            m_WrapContent.maxIndex = m_GiftListData.Count - 1;
            ReFreshItem(EMallEggsSHowType.EMallEggsSHowType_New);
            
            if (m_FittingLogic == null)
            {
                m_FittingLogic = new MallFittingClothesLogic();
            }
            // Reset to the shown sex on each showing, because the model paths call it again only
            // for the non-own sex.
            m_FittingLogic.InitData(m_SelectedSex);

            CSingleton<ClientMall>.Singleton.SaveEasterEggs(0);
        }

        /// <summary>
        /// Rebuilds m_GiftListData from scratch for type1 and the currently shown sex, sorts it,
        /// then moves the selection to the first entry and refreshes the opened-count display.
        /// </summary>
        private void ReFreshItem(EMallEggsSHowType type)
        {
            m_GiftListData = null;
            if (type1 != MallFilter_CountryType1.Min)
                m_GiftListData = CSingleton<ClientMall>.Singleton.GetCountryGoods(MallFilter_CountryType2.Gift, type1, m_SelectedSex);
            else
                m_GiftListData = CSingleton<ClientMall>.Singleton.GetRecommendGoods(MallFilter_Recommend.Gift, m_SelectedSex);

            // The sort takes the list by ref, so the field may point to a new list afterwards; a
            // type with no case here keeps the query's order.
            switch (type)
            {
                case EMallEggsSHowType.EMallEggsSHowType_New://最新                
                    CSingleton<ClientMall>.Singleton.SortGoodsByType(ref m_GiftListData, eMallGoodsSortType.ItemIsNew);
                    break;
                case EMallEggsSHowType.EMallEggsSHowType_GemFirst://钻石优先
                    CSingleton<ClientMall>.Singleton.SortGoodsByType(ref m_GiftListData, eMallGoodsSortType.GemFirst);
                    break;
                case EMallEggsSHowType.EMallEggsSHowType_PtFirst://点券优先
                    CSingleton<ClientMall>.Singleton.SortGoodsByType(ref m_GiftListData, eMallGoodsSortType.PtFirst);
                    break;
                case EMallEggsSHowType.EMallEggsSHowType_GoldFirst://金币优先
                    CSingleton<ClientMall>.Singleton.SortGoodsByType(ref m_GiftListData, eMallGoodsSortType.GoldFirst);
                    break;
                case EMallEggsSHowType.EMallEggsSHowType_Populer://人气优先
                    CSingleton<ClientMall>.Singleton.SortGoodsByType(ref m_GiftListData, eMallGoodsSortType.Populer);
                    break;
            }

            // The first entry becomes the selection only when the sorted list is not empty; the
            // other sex may have no gifts, and then the previous selection is kept.
            if (m_GiftListData.Count > 0)
                m_SelectItemId = m_GiftListData[0].ItemID;
            // Runs even when the list is empty, in which case it reports on the previously
            // selected id.
            RefreshGiftUsedCount();
        }
        /// <summary>
        /// Called by UIWrapContent for each visible slot. A slot whose data index is past the end
        /// of the list is hidden, and any other slot is filled with its goods and icon. Its
        /// callback stores the goods and loads the model for the currently shown sex.
        /// </summary>
        void OnInitializeItem(GameObject go, int wrapIndex, int realIndex)
        {
            if (m_GiftListData.Count <= realIndex)
            {
                m_ListCell[wrapIndex].Hide();
                return;
            }

            m_ListCell[wrapIndex].Show(firstSel == realIndex, m_SelectItemId, m_GiftListData[realIndex], CSingleton<ClientItem>.Singleton.GetItemIconName(m_GiftListData[realIndex].ItemData.ConfigData), m_GiftListData, (goods) =>
            {
                m_Goods = goods;
                LoadPlayer(m_SelectedSex);
            });

            // Cleared after every call, so after a reset to 0 only a first call for realIndex 0
            // marks its cell.
            firstSel = -1;
        }

        /// <summary>
        /// Label colours for the checked and unchecked sort toggles.
        /// </summary>
        private Color chooseColor = new Color(1, 0.9490196f, 0.1372549f);
        private Color unChooseColor = new Color(0.7411765f, 0.9372549f, 1);

        /// <summary>
        /// Filter read from ExData; while it is Min, the recommend list is queried.
        /// </summary>
        private MallFilter_CountryType1 type1 = MallFilter_CountryType1.Min;
        /// <summary>
        /// Unchecking a box also fires this handler, and that call is ignored. For the checked box,
        /// the sort type is taken from its mIndex and the labels are recoloured. The list is
        /// rebuilt before the panel reset and UpdateAllItem, because OnInitializeItem reads
        /// m_GiftListData and firstSel.
        /// </summary>
        void OnCheckBoxChange(UICheckBox checkbox)
        {
            if (checkbox.value)
            {
                showType = (EMallEggsSHowType)(checkbox.mIndex);
                for (int i = 0; i < m_TogglesLabel.Length; i++)
                {
                    m_TogglesLabel[i].color = checkbox.mIndex == i ? chooseColor : unChooseColor;
                }
                firstSel = 0;
                ReFreshItem(showType);
                m_WrapContent.ResetPanel();
                m_WrapContent.UpdateAllItem();
            }
        }

        /// <summary>
        /// Asset handles and spawned instances for two UI effects; OnHideWnd destroys both pairs.
        /// </summary>
        Common.EffectAssetItem m_SlidingAsset;
        GameObject m_SlidingEffect;
        Common.EffectAssetItem m_SlidingAsset1;
        GameObject m_SlidingEffect1;
        /// <summary>
        /// Loads each effect only while its handle is null, so repeated calls in one showing do
        /// nothing. Each instance is parented to its anchor with an identity local transform and
        /// gets automatic particle sorting.
        /// </summary>
        public void ShowEffect()
        {
            if (m_SlidingAsset == null)
            {
                m_SlidingAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI, "uifx_zhixiang_lan_003");
                m_SlidingAsset.Load(() =>
                {
                    m_SlidingEffect = GameObject.Instantiate(m_SlidingAsset.Prefab) as GameObject;
                    m_SlidingEffect.transform.parent = m_ObjEffect.transform;
                    m_SlidingEffect.transform.localPosition = Vector3.zero;
                    m_SlidingEffect.transform.localRotation = Quaternion.identity;
                    m_SlidingEffect.transform.localScale = Vector3.one;
                    m_SlidingEffect.AddComponent<UIParticlesEffectAutoSort>();
                    m_SlidingEffect.SetActive(true);
                });
            }

            if (m_SlidingAsset1 == null)
            {
                m_SlidingAsset1 = new EffectAssetItem(EffectAssetHelp.Subfolder_UI, "uifx_zhixiang_lan_004");
                m_SlidingAsset1.Load(() =>
                {
                    m_SlidingEffect1 = GameObject.Instantiate(m_SlidingAsset1.Prefab) as GameObject;
                    m_SlidingEffect1.transform.parent = m_ObjEffect1.transform;
                    m_SlidingEffect1.transform.localPosition = Vector3.zero;
                    m_SlidingEffect1.transform.localRotation = Quaternion.identity;
                    m_SlidingEffect1.transform.localScale = Vector3.one;
                    m_SlidingEffect1.AddComponent<UIParticlesEffectAutoSort>();
                    m_SlidingEffect1.SetActive(true);
                });
            }
        }

        /// <summary>
        /// Tears down what this showing created: the background, both cached characters (destroyed
        /// through PlayerManager by number), the effect assets and their instances, and the cell
        /// views.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();

            if (m_BgAsset != null)
            {
                m_BgAsset.Destroy();
                m_BgAsset = null;
            }
            if (m_SelfCharacter != null)
            {
                AppInterface.GUIModule.PlayerManager.DestroyUICharacter(m_SelfCharacter.number);
                m_SelfCharacter = null;
            }
            if (m_OtherCharacter != null)
            {
                AppInterface.GUIModule.PlayerManager.DestroyUICharacter(m_OtherCharacter.number);
                m_OtherCharacter = null;
            }
            if (m_SlidingAsset != null)
            {
                m_SlidingAsset.Destroy();
                m_SlidingAsset = null;
                GameObject.Destroy(m_SlidingEffect);
            }

            if (m_SlidingAsset1 != null)
            {
                m_SlidingAsset1.Destroy();
                m_SlidingAsset1 = null;
                GameObject.Destroy(m_SlidingEffect1);
            }

            for (int i = 0, max = m_ListCell.Count; i < max; i++)
            {
                m_ListCell[i].Hide();
            }
            m_Goods = null;
            m_ListCell = null;
        }

        void OnClickBackBtn(GameObject go)
        {
            Close();
        }

        /// <summary>
        /// Resolves against m_SelectedSex at each read, so it must be used before m_SelectedSex
        /// changes to reach the model that is about to be replaced.
        /// </summary>
        private NewPlayer.UIPlayer m_CurCharacter
        {
            get
            {
                return m_SelectSelfSex ? m_SelfCharacter : m_OtherCharacter;
            }
        }

        private bool m_SelectSelfSex
        {
            get
            {
                return m_SelectedSex == m_SelfSex;
            }
        }

        /// <summary>
        /// Lovers clothing index of the first previewed item that has one; 0 means none, and
        /// CheckBtn hides the love button.
        /// </summary>
        private uint m_LoversClothsIndex = 0;
        /// <summary>
        /// Drop ids for the shown sex, taken from the gift config.
        /// </summary>
        private List<uint> m_DropsId;
        /// <summary>
        /// The single and transform buttons are always hidden; only the love button depends on
        /// state.
        /// </summary>
        void CheckBtn()
        {
            m_BtnSingle.SetActive(false);
            m_BtnLove.SetActive(m_LoversClothsIndex != 0);
            m_BtnTransform.SetActive(false);
        }

        /// <summary>
        /// Coroutine form of the model load. It destroys the current character, builds the clothing
        /// list from the gift's preview ids, and fills in the name and price once ShowUIPlayer
        /// calls back. It then yields once per frame until that callback has set isLoad.
        /// </summary>
        private IEnumerator loadModel(Sex_Type sexType)
        {
            m_IsLoadModel = false;
            //锁住模型的加载
            if (!m_IsLoadModel)
            {
                m_IsLoadModel = true;
                //销毁已加载的模型
                if (m_CurCharacter != null)
                {
                    AppInterface.GUIModule.PlayerManager.DestroyUICharacter(m_CurCharacter.number);
                    if (m_SelectSelfSex)
                        m_SelfCharacter = null;
                    else
                        m_OtherCharacter = null;
                    m_LoversClothsIndex = 0;
                    m_CharacterCtr.TargetPlayer = null;
                }

                m_SelectedSex = sexType;
                RefreshSelectShow();

                uint modelID;
                List<ClientItemData> equipedCloth = new List<ClientItemData>();
                //自己
                if (m_SelectSelfSex)
                {
                    modelID = CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID;
                }
                else
                {
                    m_FittingLogic.InitData(m_SelectedSex);
                    m_FittingLogic.GetOriginClothItemList(ref equipedCloth);
                    modelID = m_FittingLogic.modelID;
                }
                //外观 率先穿衣服
                if (m_GiftListData.Count > 0)
                {
                    // Reads m_Goods, so a cell callback must already have set it whenever the list
                    // is non-empty.
                    Item_t_gift config = Config_t_gift.Singleton.GetConfig(m_Goods.ItemID);
                    string strPreviewID = m_SelectedSex == Sex_Type.Boy ? config.f_PreviewIDM : config.f_PreviewIDF;
                    m_DropsId = m_SelectedSex == Sex_Type.Boy ? config.DropMaleIds : config.DropFemaleId;
                    // Preview ids are pipe-separated, and each piece is parsed as uint:
                    // "1001|1002" yields two items.
                    var PreviewID = strPreviewID.Split('|');

                    ShowMountToggle.gameObject.SetActive(false);
                    for (int i = 0, max = PreviewID.Length; i < max; i++)
                    {
                        ClientItemData item = ClientItemData.CreateItem(uint.Parse(PreviewID[i]));
                        // A ride item reveals the mount toggle, and the item is skipped while the
                        // toggle is off.
                        if (item.IsRidePlayer)
                        {
                            ShowMountToggle.gameObject.SetActive(true);
                            if (!ShowMountToggle.value) continue;
                        }

                        if (item != null)
                        {
                            equipedCloth.Add(item);
                            if (m_LoversClothsIndex == 0)
                                m_LoversClothsIndex = Config_t_lovers_intimacy.Singleton.GetLoversClothsIndex(item.ItemID);
                        }
                    }
                }

                bool isLoad = false;
                AppInterface.GUIModule.ShowUIPlayer(modelID, equipedCloth, (result) =>
                {
                    isLoad = true;
                    if (m_SelectSelfSex)
                    {
                        m_SelfCharacter = result;
                        m_SelfCharacter.CreateRoleCamera(m_CharacterCtr.ui_Tx.width, m_CharacterCtr.ui_Tx.height);
                        m_CharacterCtr.TargetPlayer = m_SelfCharacter;
                    }
                    else
                    {
                        m_OtherCharacter = result;
                        m_OtherCharacter.CreateRoleCamera(m_CharacterCtr.ui_Tx.width, m_CharacterCtr.ui_Tx.height);
                        m_CharacterCtr.TargetPlayer = m_OtherCharacter;
                    }

                    if (m_GiftListData.Count > 0)
                    {
                        m_ItemName.text = m_Goods.ItemData.ConfigData.f_Name;
                        ePriceType priceType = m_Goods.FirstPrice.PriceType;
                        m_ItemOrg.SetActive(m_Goods.IsDiscount);
                        m_CurItem.SetActive(!m_Goods.IsDiscount);

                        string spriteName = BagWndData_Def.GetUICurrencySpriteName(m_Goods.CurrencyType);
                        for (int i = 0, max = m_SpriteCoin.Length; i < max; i++)
                        {
                            m_SpriteCoin[i].spriteName = spriteName;
                        }

                        ClientGoodsPrices prices = m_Goods.GetGoodsPrices(priceType);
                        if (m_Goods.IsDiscount)
                        {
                            m_ItemOrgPrice.text = prices.OriginalPrice.ToString();
                            m_DisPrice.text = prices.CurrentPrice.ToString();
                        }
                        else
                        {
                            m_ItemPrice.text = prices.OriginalPrice.ToString();
                        }
                        CheckBtn();
                    }
                }, null, false, false, true);
                // The callback flips isLoad, and this loop holds the coroutine until then.
                while (!isLoad)
                {
                    yield return null;
                }
                m_IsLoadModel = false;
            }
        }

        int loadModelId = 0;
        /// <summary>
        /// Main preview path. It destroys the model of the sex being left and switches the sex,
        /// then builds the base clothing and the gift's preview items. It rebuilds previewData from
        /// the gift config and loads the character asynchronously. The name and price are filled
        /// only when the latest request completes.
        /// </summary>
        private void loadModel_New(Sex_Type sexType)
        {
            //销毁已加载的模型
            if (m_CurCharacter != null)
            {
                // m_CurCharacter is read before m_SelectedSex is changed, so the destroyed model
                // belongs to the previous sex.
                AppInterface.GUIModule.PlayerManager.DestroyUICharacter(m_CurCharacter.number);
                if (m_SelectSelfSex)
                    m_SelfCharacter = null;
                else
                    m_OtherCharacter = null;
                m_LoversClothsIndex = 0;
                m_CharacterCtr.TargetPlayer = null;
            }

            m_SelectedSex = sexType;
            RefreshSelectShow();

            uint modelID;
            List<ClientItemData> equipedCloth = new List<ClientItemData>();
            //自己
            if (m_SelectSelfSex)
            {
                modelID = CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID;
            }
            else
            {
                m_FittingLogic.InitData(m_SelectedSex);
                m_FittingLogic.GetOriginClothItemList(ref equipedCloth);
                modelID = m_FittingLogic.modelID;
            }
            //外观 率先穿衣服
            if (m_GiftListData.Count > 0)
            {
                // A fresh PreviewData for each gift, so optional lists absent from this config
                // keep their defaults instead of the previous gift's values.
                previewData = new PreviewData();

                Item_t_gift config = Config_t_gift.Singleton.GetConfig(m_Goods.ItemID);
                string strPreviewID = m_SelectedSex == Sex_Type.Boy ? config.f_PreviewIDM : config.f_PreviewIDF;
                m_DropsId = m_SelectedSex == Sex_Type.Boy ? config.DropMaleIds : config.DropFemaleId;

                previewData.m_GiftItemId = config.f_ItemId;
                //开启几次后可以抽奖
                string luckTimes = m_SelectedSex == Sex_Type.Boy ? config.f_LuckyDrawTimesMale : config.f_LuckyDrawTimesFemale;
                if (!string.IsNullOrEmpty(luckTimes))
                    previewData.m_LuckyDrawTimes = luckTimes.Split('|').Select(s => uint.Parse(s)).ToList();

                //是否存在抽奖礼包
                string luckGiftId = m_SelectedSex == Sex_Type.Boy ? config.f_LuckyDrawRewardMaleID : config.f_LuckyDrawRewardFemaleID;
                if (!string.IsNullOrEmpty(luckGiftId))
                    previewData.f_LuckyDrawRewardId = luckGiftId.Split('|').Select(s => uint.Parse(s)).ToList();

                //掉落奖励ids
                previewData.m_DropsId = m_DropsId;
                //开启次数
                var giftCountData = CSingleton<ClientItem>.Singleton.OpenCountGiftNumData;
                previewData.m_OpenTime = giftCountData.ContainsKey(m_SelectItemId)? giftCountData[m_SelectItemId] : 0;

                var PreviewID = strPreviewID.Split('|');

                ShowMountToggle.gameObject.SetActive(false);
                // Cleared first so that a gift without a cloth scene item hides the show-time
                // button. When several preview items have one, the last of them wins.
                m_CurrentEnterAnimItem = null;
                for (int i = 0, max = PreviewID.Length; i < max; i++)
                {
                    ClientItemData item = ClientItemData.CreateItem(uint.Parse(PreviewID[i]));
                    if (Config_t_cloth_scene.Singleton.GetConfig(item.ItemID) != null)
                    {
                        m_CurrentEnterAnimItem = item;
                    }
                    if (item.IsRidePlayer)
                    {
                        ShowMountToggle.gameObject.SetActive(true);
                        if (!ShowMountToggle.value) continue;
                    }



                    if (item != null)
                    {
                        equipedCloth.Add(item);
                        if (m_LoversClothsIndex == 0)
                            m_LoversClothsIndex = Config_t_lovers_intimacy.Singleton.GetLoversClothsIndex(item.ItemID);
                    }
                }
            }

            SwitchShowTimeShow();

            // Each request takes the next sequence number; a callback keeps its result only if no
            // newer request was issued. For example, requests 0 and 1 leave loadModelId at 2, so
            // result 0 is destroyed and result 1 is shown.
            int modelIndex = loadModelId++;
            AppInterface.GUIModule.ShowUIPlayer(modelID, equipedCloth, (result) =>
            {
                if(modelIndex != loadModelId - 1)
                {
                    AppInterface.GUIModule.PlayerManager.DestroyUICharacter(result.number);
                    return;
                }

                // m_SelectSelfSex is evaluated when the callback runs, which the sequence check
                // ties to the sex of the latest request.
                if (m_SelectSelfSex)
                {
                    m_SelfCharacter = result;
                    m_SelfCharacter.CreateRoleCamera(m_CharacterCtr.ui_Tx.width, m_CharacterCtr.ui_Tx.height);
                    m_CharacterCtr.TargetPlayer = m_SelfCharacter;
                }
                else
                {
                    m_OtherCharacter = result;
                    m_OtherCharacter.CreateRoleCamera(m_CharacterCtr.ui_Tx.width, m_CharacterCtr.ui_Tx.height);
                    m_CharacterCtr.TargetPlayer = m_OtherCharacter;
                }

                // Every coin sprite shows the goods' currency. A discount shows the original and
                // current prices in the discount group; otherwise only the original price shows.
                if (m_GiftListData.Count > 0)
                {
                    m_ItemName.text = m_Goods.ItemData.ConfigData.f_Name;
                    ePriceType priceType = m_Goods.FirstPrice.PriceType;
                    m_ItemOrg.SetActive(m_Goods.IsDiscount);
                    m_CurItem.SetActive(!m_Goods.IsDiscount);

                    string spriteName = BagWndData_Def.GetUICurrencySpriteName(m_Goods.CurrencyType);
                    for (int i = 0, max = m_SpriteCoin.Length; i < max; i++)
                    {
                        m_SpriteCoin[i].spriteName = spriteName;
                    }

                    ClientGoodsPrices prices = m_Goods.GetGoodsPrices(priceType);
                    if (m_Goods.IsDiscount)
                    {
                        m_ItemOrgPrice.text = prices.OriginalPrice.ToString();
                        m_DisPrice.text = prices.CurrentPrice.ToString();
                    }
                    else
                    {
                        m_ItemPrice.text = prices.OriginalPrice.ToString();
                    }
                    CheckBtn();
                }
            }, null, false, false, true);
        }
        
        /// <summary>
        /// Single entry point used by the cell callback and the sex buttons.
        /// </summary>
        void LoadPlayer(Sex_Type sexType)
        {
            loadModel_New(sexType);
        }

        void OnClickLove(GameObject go)
        {
            UI_LoversClothsShowWnd.CreateUI(m_LoversClothsIndex);
            CheckBtn();
        }

        /// <summary>
        /// Reloads only on a real change, so pressing the already-shown sex keeps its model.
        /// </summary>
        void OnClickMale(GameObject go)
        {
            if (m_SelectedSex != Sex_Type.Boy)
            {
                LoadPlayer(Sex_Type.Boy);
            }
        }

        void OnClickFemale(GameObject go)
        {
            if (m_SelectedSex != Sex_Type.Girl)
            {
                LoadPlayer(Sex_Type.Girl);
            }
        }
        ClientItemData m_CurrentEnterAnimItem;
        /// <summary>
        /// Opens the cloth scene window for the current enter-animation item, passing the shown
        /// character, the item's scene config, the model id and the base clothing. The clothing
        /// list is filled only for the non-own sex and is empty for the player's own.
        /// </summary>
        void OnClickShowTime(GameObject go)
        {
            if (m_CurrentEnterAnimItem == null)
            {
                return;
            }
            Item_t_cloth_scene config = Config_t_cloth_scene.Singleton.GetConfig(m_CurrentEnterAnimItem.ItemID);
            if (config != null)
            {
                var list = new List<ClientItemData>();
                uint modelID;
                //自己
                if (m_SelectSelfSex)
                {
                    modelID = CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID;
                }
                else
                {
                    m_FittingLogic.InitData(m_SelectedSex);
                    m_FittingLogic.GetOriginClothItemList(ref list);
                    modelID = m_FittingLogic.modelID;
                }
                var payload = new UI_ClothSceneWnd.Payload() { uiPlayer = m_SelectSelfSex? m_SelfCharacter : m_OtherCharacter, clothSceneItem = config, clientItemData = m_CurrentEnterAnimItem,
                    currentEquipedCloth = list, modelId = modelID };
                UIManager.ShowUISync(UIFlag.ui_clothscene, UIFlag.ui_bag, payload);               
            }
        }

        private void SwitchShowTimeShow()
        {
            m_BtnShowTime.gameObject.SetActive(m_CurrentEnterAnimItem != null);
        }

        void OnClickTransform(GameObject go)
        {

        }
        /// <summary>
        /// Passes previewData as it was built by the last loadModel_New, with any later open-count
        /// update.
        /// </summary>
        void OnClickRewardPreview(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_bag, UIFlag.ui_mall_gift_preview, UIFlag.none, false, previewData);
        }

        /// <summary>
        /// Buying is ignored while the other sex is shown; otherwise one unit of the selected goods
        /// goes to the quick-buy window.
        /// </summary>
        void OnClickBuy(GameObject go)
        {
            if (!m_SelectSelfSex) return;

            UI_QuickBuyWnd.QuickBuyExData exData = new UI_QuickBuyWnd.QuickBuyExData();
            exData.buyID = m_Goods.ItemID;
            exData.buyCount = 1;
            UIManager.ShowUISync(UIFlag.ui_quick_buy, exData);
        }

        #region 扭蛋中心
        [SerializeField] GameObject m_EggGiftCountNode;
        [SerializeField] UILabel m_EggGiftCountText;
        [SerializeField] GameObject EggWelfareRoot;
        [SerializeField] UILabel lbl_BeginAndEndTime;
        [SerializeField] GameObject btn_EggWelfare;
        [SerializeField] GameObject icon_EggWelfare_RedPoint;

        /// <summary>
        /// Item ids that have an activity welfare config; reloaded on each showing.
        /// </summary>
        List<uint> activityEggItemIds;
        /// <summary>
        /// Kept across showings, so the toggles reopen on the last chosen sort.
        /// </summary>
        private EMallEggsSHowType showType = EMallEggsSHowType.EMallEggsSHowType_New;

        /// <summary>
        /// Both message handlers ignore their payloads and recompute the red point from the shared
        /// dictionary.
        /// </summary>
        private void OnGetEggWelfareInfoRes(GameMsg_S2C_GetActivityEggRes res)
        {
            SetEggWelfareRedPointState();
        }

        private void CheckEggWelfareRedPointState(bool result)
        {
            SetEggWelfareRedPointState();
        }

        /// <summary>
        /// The red point is shown only when the shared dictionary holds true for the selected item
        /// id; a missing id hides it.
        /// </summary>
        private void SetEggWelfareRedPointState()
        {
            bool isShow = false;
            var redPointDic = CSingleton<ClientActivity>.Singleton.EggWelfareRedPoint;
            if (redPointDic.ContainsKey(m_SelectItemId))
            {
                isShow = redPointDic[m_SelectItemId];
            }
            icon_EggWelfare_RedPoint.SetActive(isShow);
        }

        #endregion
    }
}
