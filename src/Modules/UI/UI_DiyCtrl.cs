/*
 * Runs a garment dyeing screen. It lists owned dyeable clothing by tag in a wrapped scroll list,
 * shows the chosen piece on a loaded preview character, and lets the player recolor each
 * configured channel, then pay an item cost to save. Start builds placeholder channel buttons and
 * a disabled slider, then starts loadModel; item clicks do nothing until loadModel has set
 * selfCharacter. Choosing a garment sets chooseData and calls InitDiscolor, which rebuilds one
 * area toggle and one slider per configured channel; GetDiscolor then copies the model's current
 * colors into m_originalColor. Slider moves write straight into the live Discolor, and
 * OnDiscolorClick compares that against the snapshot before sending changes.
 */
using ClientData; using GameHelper = JallaRa.GameHelper;
using Common;
using Common.Messenger;
using NewPlayer;
using System;
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_DiyCtrl : MonoBehaviour, UI_Cell_DiyItem.IHandler
    {
        /// <summary>
        /// Compared with the configured consume item id: when the player is short of this item,
        /// saving opens the buy dialog instead of a plain tip.
        /// </summary>
        public const uint redGemId = 91;
        [SerializeField]
        private UIWrapContentHelper m_WrapContentHelp;
        [SerializeField]
        private GameObject m_PrefabRow;
        [SerializeField]
        private UICharacterTextureCtrl m_CharacterCtrl;
        [SerializeField]
        private UI_TagManager m_TagManager;
        [SerializeField]
        private UISprite m_SpriteDiscolor;
        [SerializeField]
        private UISprite m_SpriteHelp;

        [SerializeField]
        private UIGrid m_AreaGrid;
        [SerializeField]
        private GameObject m_CellDisColorItem;
        [SerializeField]
        private GameObject m_CellRoot;
        [SerializeField]
        private GameObject m_CellAreaBtn;
        [SerializeField]
        private GameObject m_DiscolorReset;
        [SerializeField]
        private UI_CommonCurrency m_CommonCurrency;

        [SerializeField]
        private GameObject m_discolorIntercept;

        [SerializeField]
        private UILabel redgemFront;
        [SerializeField]
        private UILabel redgemAfter;


        private UIPlayer selfCharacter;
        public static long SelectedSingleID = 0x7fffffffffffffff;

        /// <summary>
        /// Tracks which items are tried on in the preview; built in Awake, InitData runs only after
        /// the model loads, and CleanData runs in OnDestroy.
        /// </summary>
        public BagFittingClothesLogic m_FittingClothes;
        private List<UI_Cell_DiyItemRow> m_ListItemRow = new List<UI_Cell_DiyItemRow>();
        private ItemBagFilter_Main m_CurMainType = ItemBagFilter_Main.Clothing;
        private ItemBagFilter_Clothing m_CurClothingType = ItemBagFilter_Clothing.All;
        /// <summary>
        /// Backing list for the wrapped scroll view; rows read slices of it in OnInitializeItem,
        /// and ShowCurrentTypeItem replaces it wholesale.
        /// </summary>
        private List<ClientData.ClientItemData> m_ListCurItem = new List<ClientData.ClientItemData>();
        private uint m_SelectedItemID;
        private UI_Cell_DiyItem m_SelectedCellDiy;
        private int m_CurDataCount;
        /// <summary>
        /// The selected cell; while null, InitDiscolor only tears down the channel UI and builds
        /// nothing.
        /// </summary>
        private UI_Cell_DiyItem chooseData;
        /// <summary>
        /// Remembered by SetSelectItem and applied once, after the preview model has loaded.
        /// </summary>
        private ClientData.ClientItemData jumpSelectItem;

        /// <summary>
        /// Live dye state of the previewed garment, set by the GetDiscolor callback; slider edits
        /// change it directly, before anything is saved.
        /// </summary>
        private Discolor discolor;

        /// <summary>
        /// Number of placeholder area buttons Start shows before any garment is chosen.
        /// </summary>
        private const int simulateChannelCount = 3;

        /// <summary>
        /// Ties one dye channel's config to its slider and area toggle; m_index is both the
        /// position in m_originalColor and the byte key sent on save.
        /// </summary>
        private class CellDiscolorData
        {
            public int m_index;
            public DiscolorChannelData m_channelData;
            public UI_Cell_DisColorItem m_discolorItem;
            public UIToggle m_toggle;

            public CellDiscolorData(int index, DiscolorChannelData channelData, UI_Cell_DisColorItem discolorItem, UIToggle toggle)
            {
                m_index = index;
                m_channelData = channelData;
                m_discolorItem = discolorItem;
                m_toggle = toggle;
            }

            public CellDiscolorData(UIToggle toggle, UI_Cell_DisColorItem item)
            {

            }
        }

        /// <summary>
        /// One entry per channel of the chosen garment, in config order, so position i matches
        /// m_originalColor[i].
        /// </summary>
        List<CellDiscolorData> m_CellDisColorItemList = new List<CellDiscolorData>();
        /// <summary>
        /// Colors read from the model when the garment was put on; the baseline for change
        /// detection in OnDiscolorClick and for Reset.
        /// </summary>
        List<Color> m_originalColor = new List<Color>();
        /// <summary>
        /// Every instantiated area button and slider; InitDiscolor destroys them all before
        /// building new ones.
        /// </summary>
        List<GameObject> discolorAttributeUIs = new List<GameObject>();

        CellDiscolorData selectCellDiscolorData;
        Item_t_discolor configDiscolor;

        public void Awake()
        {
            UIEventListener.Get(m_SpriteDiscolor.cachedGameObject).onClick = OnDiscolorClick;
            UIEventListener.Get(m_DiscolorReset).onClick = OnClickReset;
            UIEventListener.Get(m_discolorIntercept).onClick = OnClickInterceptNotice;
			UIEventListener.Get (m_SpriteHelp.cachedGameObject).onClick = OnHelpClick;

            m_FittingClothes = new BagFittingClothesLogic();
            m_WrapContentHelp.onInitItem = OnInitializeItem;
            m_TagManager.onChooseHandle += OnChooseTagHandle;

            // init show only once.
            if (!m_WrapContentHelp.WasInitPrefab)
            {
                // Only rows that carry UI_Cell_DiyItemRow are kept; OnInitializeItem indexes this
                // list by wrapIndex.
                List<GameObject> prepareCellRowGO = m_WrapContentHelp.PrepareCell(m_PrefabRow);
                for (int i = 0, count = prepareCellRowGO.Count; i < count; i++)
                {
                    UI_Cell_DiyItemRow comp = prepareCellRowGO[i].GetComponent<UI_Cell_DiyItemRow>();
                    if (comp)  m_ListItemRow.Add(comp);
                }
            }
        }

        /// <summary>
        /// Destroys the previous channel UI, including Start's placeholders, then rebuilds it for
        /// chooseData. For a config with three channels it creates buttons "1" to "3" and sliders
        /// paired with entries 0 to 2. It then hides the intercept overlay, and GetDiscolor and
        /// UpdateRedGem fill in colors and cost.
        /// </summary>
        private void InitDiscolor()
        {
            foreach (var item in discolorAttributeUIs)
            {
                DestroyImmediate(item);
            }

            m_CellDisColorItemList.Clear();

            if (chooseData == null)
            {
                return;
            }

            configDiscolor = Config_t_discolor.Singleton.GetConfig(chooseData.ItemData.ItemID);
            var config = Config_t_item.Singleton.GetConfig(configDiscolor.consumeItemId);

            var itemData = CSingleton<ClientData.ClientItem>.Singleton.GetFilteredBagOfItem(ClientData.ItemBagFilter_Props.All)
                .Find(x => { return x.ItemID == configDiscolor.consumeItemId; });
            if (itemData != null)
            {
                var count = itemData.Count;
            }
            JallaRa.ItemDiscolor discolorInfo = null;
            CSingleton<ClientData.ClientDiscolor>.Singleton.myDiscolorInfo.TryGetValue(chooseData.ItemData.SingleID, out discolorInfo);
            // Only garments with a dye config get channel controls and have the "not owned"
            // overlay removed.
            if (Config_t_discolor.Singleton.GetConfig(chooseData.ItemData.ItemID) != null)
            {
                var discolorData = Config_t_discolor.Singleton.GetConfig(chooseData.ItemData.ItemID);
                for (int i = 0, length = discolorData.ChannelData.Count; i < length; i++)
                {
                    GameObject areaBtn = CreteChannel(i, true);

                    UI_Cell_DisColorItem disColorItem = CreateSlider(i);
                    disColorItem.SetInteractive(true);


                    disColorItem.changleColorBack = ChangleColor;
                    // Index i links this entry to slot i of m_originalColor, which GetDiscolor
                    // fills in the same order.
                    m_CellDisColorItemList.Add(new CellDiscolorData(i, discolorData.ChannelData[i], disColorItem, areaBtn.GetComponent<UIToggle>()));
                }
                m_discolorIntercept.SetActive(false);
                m_AreaGrid.Reposition();
            }

            GetDiscolor();
            UpdateRedGem();
        }

        /// <summary>
        /// Creates an area toggle under the grid, named and labeled with the 1-based index (i = 0
        /// gives "1"). The first one starts checked. Placeholders pass interactive false, so they
        /// get no onChange handler.
        /// </summary>
        private GameObject CreteChannel(int i, bool interactive)
        {
            GameObject areaBtn = GameObject.Instantiate(m_CellAreaBtn);
            areaBtn.transform.parent = m_AreaGrid.transform;
            areaBtn.transform.localScale = Vector3.one;

            uint tmp = (uint)(i + 1);
            areaBtn.name = tmp.ToString();
            var label = areaBtn.GetComponentInChildren<UILabel>();
            if (label != null)
            {
                var areaStr = Localization.Get("区域{0}");
                label.text = string.Format(areaStr, tmp);
            }
            var toggle = areaBtn.GetComponent<UIToggle>();
            if (i == 0)
            {
                toggle.value = true;
            }
            areaBtn.SetActive(true);


            discolorAttributeUIs.Add(areaBtn);
            if (interactive)
            {
                EventDelegate.Add(toggle.onChange, OnToggleChange);
            }
            return areaBtn;
        }

        /// <summary>
        /// Every slider is placed at the same local position, so they overlap; OnToggleChange keeps
        /// only the selected channel's slider visible.
        /// </summary>
        private UI_Cell_DisColorItem CreateSlider(int i)
        {
            GameObject discolorItemObj = GameObject.Instantiate(m_CellDisColorItem);
            discolorItemObj.transform.parent = m_CellRoot.transform;
            discolorItemObj.transform.localScale = Vector3.one;
            discolorItemObj.transform.localPosition = new Vector3(-205, 40, 0);
            discolorItemObj.name = (i + 1).ToString();
            var disColorItem = discolorItemObj.GetComponent<UI_Cell_DisColorItem>();

            discolorAttributeUIs.Add(discolorItemObj);
            return disColorItem;
        }

        /// <summary>
        /// Runs on any area toggle change. It shows the slider of the checked toggle and hides the
        /// rest, and it records the checked entry as selectCellDiscolorData, the channel that
        /// ChangleColor writes to.
        /// </summary>
        private void OnToggleChange()
        {
            foreach (var item in m_CellDisColorItemList)
            {
                if (item.m_toggle.value)
                {
                    selectCellDiscolorData = item;
                    item.m_discolorItem.Show();
                }
                else
                {
                    item.m_discolorItem.Hide();
                }
            }
        }

        /// <summary>
        /// Takes any equipped copy with the same ItemID off the preview, then puts the chosen
        /// garment on with its dye. The callback reads each channel's color by material and channel
        /// id, pushes it into the slider and m_originalColor in list order, then keeps the
        /// Discolor.
        /// </summary>
        private void GetDiscolor()
        {
            if (selfCharacter != null && chooseData != null)
            {
                ClientData.ClientItemData equipClothingItemData = CSingleton<ClientData.ClientClothGroups>.Singleton.GetCurrentEquipedCloth().Find(x => { return x.ItemID == chooseData.ItemData.ItemID; });
                if (equipClothingItemData != null)
                {
                    selfCharacter.PutOffOneCostumes(equipClothingItemData, false);
                }
                selfCharacter.PutOnOneCostumesWithDiscolor(chooseData.ItemData, delegate (Discolor dc)
                {
                    m_originalColor.Clear();
                    for (int j = 0; j < m_CellDisColorItemList.Count; j++)
                    {
                        var c = dc.GetColor(m_CellDisColorItemList[j].m_channelData.materialId, m_CellDisColorItemList[j].m_channelData.channelId);
                        m_CellDisColorItemList[j].m_discolorItem.SetData(c);

                        m_originalColor.Add(c);
                    }
                    discolor = dc;
                }, true, false);
            }
        }

        /// <summary>
        /// Slider callback: recolors only the selected channel on the live model; nothing reaches
        /// the server until OnDiscolorClick.
        /// </summary>
        private void ChangleColor(Color color)
        {
            if (discolor != null)
            {
                discolor.SetDiscolor(selectCellDiscolorData.m_channelData.materialId, selectCellDiscolorData.m_channelData.channelId, color);
            }
        }

        /// <summary>
        /// Unowned items are ignored. The value is consumed in loadModel after the model loads, so
        /// it must be set before loading finishes.
        /// </summary>
        public void SetSelectItem(ClientData.ClientItemData clientItemData)
        {
            if (clientItemData != null)
            {
                if (clientItemData.IsOwn)
                {
                    jumpSelectItem = clientItemData;
                }
            }
        }

        /// <summary>
        /// Shows three inert area buttons, one disabled slider and the intercept overlay until a
        /// real garment is chosen; the save button stays hidden.
        /// </summary>
        void Start()
        {
            for (int index = 0; index < simulateChannelCount; index++)
            {
                CreteChannel(index, false);
            }

            UI_Cell_DisColorItem comp = CreateSlider(0);
            comp.SetInteractive(false);
            comp.gameObject.SetActive(true);
            m_discolorIntercept.SetActive(true);
            m_AreaGrid.Reposition();
            m_SpriteDiscolor.gameObject.SetActive(false);
            // Runs on the shared UI coroutine runner rather than this component.
            UICoroutine.uiCoroutine.StartCoroutine(loadModel());
            ShowCurrentTypeItem(true);
        }
        /// <summary>
        /// On re-enable after the model exists, the sliders are set back to the saved snapshot, so
        /// unsaved edits are discarded.
        /// </summary>
        void OnEnable()
        {
            Messenger.AddListener("Str_OnRefreshRedGem", UpdateRedGem);

            if (selfCharacter != null)
            {
                Reset();
            }
        }

        void OnDisable()
        {
            Messenger.RemoveListener("Str_OnRefreshRedGem", UpdateRedGem);
        }

        /// <summary>
        /// Shows the owned count over the required count, both red when short: owning 3 with a cost
        /// of 5 shows "/5" and the count in red. It does nothing before any dye config is loaded.
        /// </summary>
        private void UpdateRedGem()
        {
            if (configDiscolor != null)
            {
                var color = Color.white;

                var item = CSingleton<ClientData.ClientItem>.Singleton.GetItemAllCount(configDiscolor.consumeItemId);
                if (item < configDiscolor.consumeItemCount)
                {
                    color = Color.red;
                }

                redgemFront.text = item.GetCurrencyStrNumb();
                redgemAfter.text = "/" + configDiscolor.consumeItemCount;

                redgemFront.color = color;
                redgemAfter.color = color;
            }
        }

        /// <summary>
        /// Checks the bag count against the cost first. If the player is short of the red gem item,
        /// the buy dialog opens; for any other item a tip is shown. Otherwise it compares each
        /// channel's live color with the snapshot. If any channel differs, every channel is sent,
        /// unchanged ones too; if none differ, a tip is shown and nothing is sent.
        /// </summary>
        private void OnDiscolorClick(GameObject go)
        {
            var itemData = CSingleton<ClientData.ClientItem>.Singleton.GetFilteredBagOfItem(ClientData.ItemBagFilter_Props.All)
                .Find(x => { return x.ItemID == configDiscolor.consumeItemId; });
            if (itemData == null || itemData.Count < configDiscolor.consumeItemCount)
            {
                if (redGemId == configDiscolor.consumeItemId)
                {
                    m_CommonCurrency.ShowBuyRedGem();
                    return;
                }
                UIMessageMgr.ShowMessageTips(Localization.Get("道具不足"));
                return;
            }

            Dictionary<byte,Color> discolorDict = new Dictionary<byte, Color>();
            bool n = false;
            foreach (var item in m_CellDisColorItemList)
            {
                Color c_1 = m_originalColor[item.m_index];
                Color c_2 = discolor.GetColor(item.m_channelData.materialId, item.m_channelData.channelId);

                if (!ColorEqual(c_1, c_2))
                {
                    n = true;
                }

                // The key is the channel index cast to byte; the value comes from the slider's
                // PackColor, not from the Discolor.
                discolorDict.Add((byte)item.m_index, item.m_discolorItem.PackColor());
            }

            if (n)
            {
                // On success it shows a tip and refreshes the snapshot a frame later. It then
                // refreshes every row, re-dresses the equipped garment so the saved dye applies
                // and announces the bag change, and updates the cost display here and in
                // listeners.
                CSingleton<ClientData.ClientDiscolor>.Singleton.UpdateDiscolorData(chooseData.ItemData.SingleID, discolorDict, () => {
                    UIMessageMgr.ShowMessageTips(Localization.Get("染色成功"));

                    StartCoroutine(SynchronData());

                    foreach (var eachRow in m_ListItemRow)
                    {
                        eachRow.UpdateUI();
                    }
                        if (chooseData.ItemData.IsEquip())
                        {
                            selfCharacter.PutOnOneCostumesWithDiscolor(chooseData.ItemData, delegate (Discolor dc)
                            {
                                discolor = dc;
                            }, true, false);

                            Messenger<ClientData.ClientItemData>.Broadcast("Str_BagDiscolorChange", chooseData.ItemData);
                        }
                    Messenger.Broadcast("Str_OnRefreshRedGem");
                    UpdateRedGem();
                });
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("数据未变化，无需保存"));
            }
        }

        /// <summary>
        /// Waits one frame, then copies the live colors into m_originalColor, so Reset and the next
        /// save compare against the saved colors.
        /// </summary>
        System.Collections.IEnumerator SynchronData()
        {
            yield return null;
            foreach (var item in m_CellDisColorItemList)
            {
                Color c_2 = discolor.GetColor(item.m_channelData.materialId, item.m_channelData.channelId);

                m_originalColor[item.m_index] = c_2;
            }
        }

        /// <summary>
        /// Exact per-component float comparison; any difference at all, even a rounding one, counts
        /// as a change.
        /// </summary>
        private bool ColorEqual(Color a, Color b)
        {
            if (a.r != b.r)
            {
                return false;
            }
            if (a.g != b.g)
            {
                return false;
            }
            if (a.b != b.b)
            {
                return false;
            }
            if (a.a != b.a)
            {
                return false;
            }
            return true;
        }

        private void OnClickReset(GameObject go)
        {
            Reset();
        }

        /// <summary>
        /// Restores each slider to its snapshot color by list position; the lists must be the same
        /// length.
        /// </summary>
        private void Reset()
        {
            for (int i = 0; i < m_CellDisColorItemList.Count; i++)
            {
                m_CellDisColorItemList[i].m_discolorItem.SetData(m_originalColor[i]);
            }
        }

        private void OnClickInterceptNotice(GameObject go)
        {
            UIMessageMgr.ShowMessageTips(Localization.Get("未拥有染色服装"));
        }

        private void OnHelpClick(GameObject go)
        {
        }

        /// <summary>
        /// The wrap view reuses row objects: the row at wrapIndex shows items minIndex to maxIndex
        /// of m_ListCurItem and reports clicks back here.
        /// </summary>
        private void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            m_ListItemRow[wrapIndex].InitData(minIndex, maxIndex, m_ListCurItem, this);
        }


        /// <summary>
        /// Builds the outfit from the equipped clothes, with combination items split into pieces,
        /// requests the preview player, and polls each frame until the callback sets selfCharacter.
        /// Only then is the fitting logic initialized and any pending jump selection passed to
        /// every row.
        /// </summary>
        System.Collections.IEnumerator loadModel()
        {
            bool isLoad = false;
            List<ClientData.ClientItemData> clothList = null;
            CSingleton<ClientData.ClientItem>.Singleton.IdolCombinationSplitClothList(CSingleton<ClientData.ClientClothGroups>.Singleton.GetCurrentEquipedCloth(), ref clothList);
            Common.AppInterface.GUIModule.ShowUIPlayer(CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.ModelID, clothList, (result) =>
            {
                isLoad = true;
                selfCharacter = result;
                selfCharacter.CreateRoleCamera();
                m_CharacterCtrl.TargetPlayer = selfCharacter;
            }, CSingleton<ClientData.ClientSpirit>.Singleton.LeadingSpirit, false, true, true);

            while (!isLoad)
            {
                yield return null;
            }

            m_FittingClothes.InitData();

            if (jumpSelectItem != null)
            {
                foreach (var eachItemRow in m_ListItemRow)
                {
                    eachItemRow.FindSelctItem(jumpSelectItem);
                }
            }
        }

        private void OnChooseTagHandle(int index)
        {
            m_CurMainType = ItemBagFilter_Main.Clothing;
            // The tag index is cast through byte to the clothing filter; the main type is always
            // reset to Clothing.
            m_CurClothingType = (ItemBagFilter_Clothing)(byte)index;
            ShowCurrentTypeItem(true);
        }

        /// <summary>
        /// Clears the selection and reloads the owned dyeable clothing for the current filter, then
        /// resets the scroll range and position. The existing channel UI is not rebuilt here.
        /// </summary>
        private void ShowCurrentTypeItem(bool isResetPanel)
        {
            chooseData = null;
            m_ListCurItem = CSingleton<ClientData.ClientItem>.Singleton.GetDiyOfClothingOwnByOrder(m_CurClothingType, true);
            m_CurDataCount = m_ListCurItem.Count;
            m_WrapContentHelp.SetItemRange(m_CurDataCount);
            m_WrapContentHelp.ResetPanelAndClildPos();
        }

        /// <summary>
        /// The preview character and camera are released only if loading finished; the texture
        /// control's target is cleared either way.
        /// </summary>
        void OnDestroy()
        {
            m_FittingClothes.CleanData();
            if (selfCharacter != null)
            {
                Common.AppInterface.GUIModule.PlayerManager.DestroyUICharacter(selfCharacter.number);
                selfCharacter.DestroyRoleCamera();
                GameHelper.HideSelfCharacter(m_CharacterCtrl);
            }
            m_CharacterCtrl.TargetPlayer = null;
        }

        /// <summary>
        /// Falls back to the item's equipped state when there is no fitting logic.
        /// </summary>
        public bool IsTryOnByItem(ClientData.ClientItemData item)
        {
            if (m_FittingClothes != null)
            {
                return m_FittingClothes.IsTryOn(item);
            }
            else
                return item.IsEquiped;
        }

        /// <summary>
        /// Selects w without toggling: it records the try-on, highlights the cell, shows the save
        /// button, dresses the preview and builds the channel UI. It requires selfCharacter to be
        /// loaded already.
        /// </summary>
        public void SetDefaultSelect(UI_Cell_DiyItem w)
        {
            chooseData = w;
            m_FittingClothes.TryOnCloth(chooseData.ItemData);
            w.RefreshCellItemStyle(w.ItemData.SingleID);
            m_SpriteDiscolor.gameObject.SetActive(true);
            selfCharacter.PutOnOneCostumesWithDiscolor(w.ItemData, null, true, false);
            InitDiscolor();
        }

        /// <summary>
        /// Choosing a different garment first takes the previous one off the preview if its try-on
        /// toggles off. Clicks before the preview character has loaded are ignored.
        /// </summary>
        public void OnClick(UI_Cell_DiyItem w)
        {
            if (w != null && selfCharacter != null)
            {
                ClientData.ClientItemData item = w.ItemData;

                // Unowned items get a tip and never become the selection.
                if (!item.IsOwn)
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("染色服饰可在商城或活动中获得"));
                    return;
                }

                if (chooseData != null)
                {
                    // Un-highlights the previous cell. If a different item was chosen, it toggles
                    // the previous try-on; when that returns TryOff, the previous item also comes
                    // off the preview.
                    chooseData.RefreshCellItemStyle(-1);
                    if (chooseData.ItemData.SingleID != item.SingleID)
                    {
                        if (m_FittingClothes.TryOnCloth(chooseData.ItemData) == TryClothType.TryOff)
                        {
                            selfCharacter.PutOffOneCostumes(chooseData.ItemData, false);
                        }
                    }
                }
                chooseData = w;
                // Clicking an already tried-on item toggles it off. That clears chooseData and
                // hides the save button, so the InitDiscolor call below only tears down the
                // channel UI.
                if (item.IsEquip())
                {
                    TryClothType tryClothType = m_FittingClothes.TryOnCloth(item);
                    if (tryClothType == TryClothType.TryOn)
                    {
                        selfCharacter.PutOnOneCostumesWithDiscolor(item, null, true, false);
                        w.RefreshCellItemStyle(item.SingleID);
                        m_SpriteDiscolor.gameObject.SetActive(true);
                    }
                    else if (tryClothType == TryClothType.TryOff)
                    {
                        selfCharacter.PutOffOneCostumes(item, false);
                        w.RefreshCellItemStyle(-1);
                        chooseData = null;
                        m_SpriteDiscolor.gameObject.SetActive(false);
                    }
                }
                InitDiscolor();
            }
        }
    }
}
