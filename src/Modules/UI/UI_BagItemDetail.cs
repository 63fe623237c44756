/*
 * Shows the details of one selected bag item from either the normal bag window or the baby bag
 * window, and lets the player use, gift, resolve or open it. Each ShowUI call rebuilds the layout
 * from the positions saved by InitPos. Every hidden section shifts the sections below it upward
 * and shrinks the background by a fixed amount; the attribute list pushes them down again. Gift
 * boxes fill a pooled, scaled carousel of reward cells and a quantity slider (curNum out of
 * maxNum). That state, plus itemID, itemSingleID and giftConfig, is read by the button handlers
 * that send the use request. A successful use, announced through the "OnUseItemRes" message,
 * rebuilds the gift list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ClientData;
using JallaRa;
using JallaRa.Network.Utility;
using Common.Messenger;


namespace Modules.UI
{
    /// <summary>
    /// Which handlers run depends on which owner window is non-null; the branches test bagWnd
    /// before babyBagWnd.
    /// </summary>
    public class UI_BagItemDetail : MonoBehaviour
    {
        /// <summary>
        /// The whole collapsible body; ShowBtn activates it only while the shared isShowBagDetail
        /// flag is true.
        /// </summary>
        [SerializeField] GameObject root;

        /// <summary>
        /// Its height is recomputed for every shown item as changedBgHeight and changed again when
        /// a description or gain-path section is expanded.
        /// </summary>
        [SerializeField] UISprite spriteBg;

        //展开收起按钮
        [SerializeField] UISprite btnClose;
        /// <summary>
        /// A second click target wired to the same OnClickClose toggle as btnClose.
        /// </summary>
        [SerializeField] GameObject btnBgClose;

        //物品标签
        [SerializeField] UISprite iconLabelType;

        //物品名称
        [SerializeField] UILabel labelName;

        //染色合成
        [SerializeField] [Header("染色")]  GameObject partDiscolor;
        /// <summary>
        /// Repositioned whenever one of disColor or starCompose is shown alone, so the visible
        /// entry closes the gap.
        /// </summary>
        [SerializeField] UIGrid gridPartDiscolor;
        [SerializeField] GameObject disColor;
        [SerializeField] GameObject starCompose;

        /// <summary>
        /// Taken from the gift grid in Awake; its onCenter callback stores the centred reward index
        /// in optional.
        /// </summary>
        UICenterOnChild centerGrid;

        //时效，星级，华丽值
        [SerializeField] [Header("时效，星级，华丽值")] GameObject partLimit;
        [SerializeField] UILabel labelMatureTimes;
        [SerializeField] GameObject limitStar;
        [SerializeField] UILabel labelStar;
        [SerializeField] GameObject limitMagnificent;
        [SerializeField] UILabel labelMagnificent;

        //属性                   
        [SerializeField] [Header("属性")]  GameObject partAttr;
        [SerializeField] UILabel labelAttr;  
        
  
        //描述
        [SerializeField] [Header("描述")] GameObject partDetail;
        [SerializeField] GameObject btnDetail;
        [SerializeField] UILabel labelDetail;
        /// <summary>
        /// Rotated by OnClickDetail to show the expanded or collapsed state; ResetTween snaps it
        /// back to its from angle for each new item.
        /// </summary>
        [SerializeField] TweenRotation detailTween;

        //获得途径
        [SerializeField] [Header("获得途径")] GameObject partGainPath;
        [SerializeField] GameObject btnGainPath;
        [SerializeField] UILabel labelGainPath;
        /// <summary>
        /// Same role as detailTween for the gain-path section.
        /// </summary>
        [SerializeField] TweenRotation gainPathTween;

        //礼盒
        [SerializeField] [Header("礼盒")] GameObject partGift;
        [SerializeField] GameObject btnGiftMin;
        [SerializeField] GameObject btnGiftMax;
        [SerializeField] UISlider sliderGift;
        [SerializeField] UILabel labelGiftNum;
        [SerializeField] UIGrid gridGiftGrid;
        [SerializeField] UILabel labelRewardText;
        [SerializeField] UIScrollView scrollViewGift;
        /// <summary>
        /// Template cloned by GetItemCell for each reward cell the pool lacks.
        /// </summary>
        [SerializeField] GameObject cellGift;
        /// <summary>
        /// The carousel area; shown only when the gift has at least one reward to display.
        /// </summary>
        [SerializeField] GameObject giftPreview;
        /// <summary>
        /// Its first child is the left arrow and its second the right arrow, so that child order is
        /// required by Awake.
        /// </summary>
        [SerializeField] GameObject giftItemArrow;
        /// <summary>
        /// Shows how many times a random gift has been opened; cleared for the other gift types.
        /// </summary>
        [SerializeField] UILabel giftOpenTime;

        /// <summary>
        /// Pool of reward cells. It only grows; surplus cells are hidden instead of destroyed.
        /// </summary>
        List<UI_Cell_Bag_Gift_Item> allCellList = new List<UI_Cell_Bag_Gift_Item>();

        //按钮
        [SerializeField] [Header("按钮")] UIGrid gridButton;
        [SerializeField] GameObject btnResolve;
        [SerializeField] GameObject btnUse;
        [SerializeField] GameObject btnSendPresend;


        /// <summary>
        /// Upward shift for the gift part and buttons when the gift part is shown without its
        /// preview carousel.
        /// </summary>
        Vector3 noShowGiftPreview = new Vector3(0f, 146f); //没有显示预览时，需要向上提的距离
        /// <summary>
        /// Scale range for carousel cells: full size at the panel centre, half size two cell widths
        /// away or further.
        /// </summary>
        Vector3 minScale = new Vector3(0.5f, 0.5f, 1f);
        Vector3 maxScale = Vector3.one;

        /// <summary>
        /// Cell from the normal bag that was last shown; read by the resolve, present and
        /// use-result handlers.
        /// </summary>
        UI_Cell_BagItem cellBagItem;
        UI_BabyCellBagItem cellBabyBagItem;

        /// <summary>
        /// Gift config of the shown item, or null when the item is not a packet or baby gift;
        /// OnClickUse switches on it.
        /// </summary>
        Item_t_gift giftConfig;

        UI_BagWnd bagWnd;
        UI_BabyBagWnd babyBagWnd;

        /// <summary>
        /// Config id of the item type, as opposed to itemSingleID, which identifies one instance in
        /// the bag.
        /// </summary>
        uint itemID;

        /// <summary>
        /// 背包中物品的单独id
        /// </summary>
        private long itemSingleID;

        /// <summary>
        /// Cached in Awake; OnShow-time layout tints these when the last permanent copy makes
        /// resolving impossible.
        /// </summary>
        private UISprite spriteResolve;
        private UILabel labelResolve;

        /// <summary>
        /// Zero until an item is shown and after ClearSingleID; the ShowUI overloads compare
        /// against it to skip re-showing the same item.
        /// </summary>
        public long SingleID
        {
            get { return itemSingleID; }
        }

        /// <summary>
        /// Always kept between 1 and maxNum by the slider and min/max buttons, and sent as the use
        /// count.
        /// </summary>
        int curNum;             //当前选择的数量
        /// <summary>
        /// Item count capped at 99 by RefreshMaxNum.
        /// </summary>
        int maxNum;             //面板上显示的最大值
        /// <summary>
        /// Reset to 0 on every ShowUI and passed as the selected reward index by UseOptionalGift.
        /// </summary>
        int optional;           //选择具体某一个道具，ClickGift里使用

        /// <summary>
        /// Wires every button, the slider and the carousel callbacks once. All referenced objects
        /// must be assigned in the prefab, or this throws.
        /// </summary>
        void Awake()
        {
            UIEventListener.Get(btnResolve).onClick = OnClickResolve;
            UIEventListener.Get(btnUse).onClick = OnClickUse;
            UIEventListener.Get(btnSendPresend).onClick = OnClickSendPresent;
            UIEventListener.Get(btnClose.gameObject).onClick = OnClickClose;
            UIEventListener.Get(btnBgClose).onClick = OnClickClose;
            UIEventListener.Get(btnDetail).onClick = OnClickDetail;
            UIEventListener.Get(btnGainPath).onClick = OnClickGainPath;
            UIEventListener.Get(btnGiftMin).onClick = OnClickGiftMin;
            UIEventListener.Get(btnGiftMax).onClick = OnClickGiftMax;
            EventDelegate.Set(sliderGift.onChange, OnSliderChange);

            centerGrid = gridGiftGrid.GetComponent<UICenterOnChild>();
            centerGrid.onCenter = OnCenterOnChild;

            // Relies on the arrow container having the left arrow at index 0 and the right arrow
            // at index 1.
            Transform leftArrow = giftItemArrow.transform.GetChild(0);
            Transform rightArrow = giftItemArrow.transform.GetChild(1);
            UIEventListener.Get(leftArrow.gameObject).onClick = OnClickLeft;
            UIEventListener.Get(rightArrow.gameObject).onClick = OnClickRight;

            // The resolve button's sprite and its first child's label are cached for recolouring
            // in ShowUI.
            spriteResolve = btnResolve.GetComponent<UISprite>();
            labelResolve = btnResolve.transform.GetChild(0).GetComponent<UILabel>();
        }

        /// <summary>
        /// Subscriptions made here are undone in OnDestroy, so a destroyed panel receives no more
        /// panel-move or use-result callbacks.
        /// </summary>
        void Start()
        {
            scrollViewGift.panel.onClipMove += OnPanelMove;
            Messenger<bool>.AddListener("OnUseItemRes", OnUseItemResHandle);
        }

        void OnDestroy()
        {
            scrollViewGift.panel.onClipMove -= OnPanelMove;
            Messenger<bool>.RemoveListener("OnUseItemRes", OnUseItemResHandle);
        }

        /// <summary>
        /// Updates only the count-dependent state after the bag changes: maxNum is recomputed and
        /// curNum clamped down. For example, with curNum 5 and a new count of 3, both become 3. A
        /// null item hides the panel.
        /// </summary>
        public void RefreshUI(ClientItemData itemData)
        {
            if (itemData == null)
            {
                HideUI();
                return;
            }

            maxNum = RefreshMaxNum(itemData.Count);

            if (curNum > maxNum)
            {
                curNum = maxNum;
            }

            RefreshSlider();
        }

        /// <summary>
        /// 刷新childUI
        /// </summary>
        /// <param name="itemData"></param>
        /// <param name="cellItem"></param>
        public void RefreshUI(DBBabyItem itemData, UI_BabyCellBagItem cellItem)
        {
            // Hides the panel when the item is gone or the refreshed item is a different instance
            // from the one displayed.
            if (itemData == null || itemData.ItemData.SingleID != itemSingleID)
            {
                HideUI();
            }
            else
            {
                maxNum = RefreshMaxNum(itemData.ItemData.Count);

                if (curNum > maxNum)
                {
                    curNum = maxNum;
                }

                RefreshSlider();
            }

            // Stored even when hiding, so later handlers see the latest baby cell.
            cellBabyBagItem = cellItem;
        }

        /// <summary>
        /// Caps the selectable quantity at 99. For example, a count of 150 gives 99 and a count of
        /// 7 gives 7; this also keeps the count within the byte passed to UseItem.
        /// </summary>
        int RefreshMaxNum(uint itemCount)
        {
            if (itemCount > 99)
            {
                return 99;
            }
            else
            {
                return (int)itemCount;
            }
        }

        #region 布局相关

        /// <summary>
        /// Prefab layout captured by InitPos; every ShowUI starts from these values.
        /// </summary>
        int initBgHeight;            //背景框初始高度
        Vector3 initPosPartLimit;
        Vector3 initPosPartDetail;
        Vector3 initPosPartGainPath;
        Vector3 initPosPartGift;
        Vector3 initPosButton;
        Vector3 InitPosPartAttr;

        /// <summary>
        /// Per-item layout computed in ShowUI; the expand handlers add their offsets to these
        /// values without changing them.
        /// </summary>
        int changedBgHeight;            //背景框改变后高度
        Vector3 changedPosPartLimit;
        Vector3 changedPosPartDetail;
        Vector3 changedPosPartGainPath;
        Vector3 changedPosPartGift;
        Vector3 changedPosButton;
        Vector3 changedPosPartAttr;

        /// <summary>
        /// Visibility of each section for the current item; the expand handlers move only the
        /// sections that are visible.
        /// </summary>
        bool showDetail;
        bool showGainPath;
        bool showGift;
        bool showGiftPreview;
        bool showButton;
        bool showAttr;

        bool isClickDetail = false;
        bool isClickGainPath = false;

        /// <summary>
        /// Must run before the first ShowUI, because ShowUI copies these values as its starting
        /// layout. partAttr is optional in the prefab, so its position is only read when it is
        /// assigned.
        /// </summary>
        public void InitPos()
        {
            initBgHeight = spriteBg.height;
            initPosPartLimit = partLimit.transform.localPosition;
            initPosPartDetail = partDetail.transform.localPosition;
            initPosPartGainPath = partGainPath.transform.localPosition;
            initPosPartGift = partGift.transform.localPosition;
            initPosButton = gridButton.transform.localPosition;
            if (partAttr != null)
            {
                InitPosPartAttr = partAttr.transform.localPosition;
            }
            

            // When the first-show flag is already set, the panel starts collapsed.
            if (CSingleton<ClientItem>.Singleton.isFirstShowBagDetail)
            {
                CSingleton<ClientItem>.Singleton.isShowBagDetail = false;
            }
        }

        /// <summary>
        /// Re-selecting the instance that is already displayed does nothing, even when the panel is
        /// hidden; ClearSingleID must be called first to force a refresh.
        /// </summary>
        public void ShowUI(UI_BabyCellBagItem cellItem, UI_BabyBagWnd bagWnd)
        {
            babyBagWnd = bagWnd;
            if (itemSingleID == cellItem.ItemData.SingleID)
            {
                return;
            }

            if (!this.gameObject.activeSelf)
            {
                this.gameObject.SetActive(true);
            }
            // Resets the chosen reward of a selectable gift for the new item.
            optional = 0;

            cellBabyBagItem = cellItem;

            ShowUI(cellBabyBagItem.ItemData);
        }

        /// <summary>
        /// Same early return as the baby overload. Non-equipment is forced expanded: if the flag is
        /// false, OnClickClose flips it to true. Equipment is forced collapsed: the first-show flag
        /// is set so ShowBtn keeps isShowBagDetail false, which hides root.
        /// </summary>
        public void ShowUI(UI_Cell_BagItem cellItem, UI_BagWnd bagWnd)
        {
            this.bagWnd = bagWnd;
            if (itemSingleID == cellItem.ItemData.SingleID)
            {
                return;
            }

            if (!this.gameObject.activeSelf)
            {
                this.gameObject.SetActive(true);
                // Applies the first-time default (expanded) before the item-specific rule below
                // overrides it.
                ShowBtn();
                if (!cellItem.ItemData.IsEquip())
                {
                    if (!CSingleton<ClientItem>.Singleton.isShowBagDetail)
                    {
                        OnClickClose(null);
                    }
                }

                if (cellItem.ItemData.IsEquip())
                {
                    CSingleton<ClientItem>.Singleton.isFirstShowBagDetail = true;
                    CSingleton<ClientItem>.Singleton.isShowBagDetail = false;
                    ShowBtn();
                }
                
            }
            else
            {
                if (!cellItem.ItemData.IsEquip())
                {
                    if (!CSingleton<ClientItem>.Singleton.isShowBagDetail)
                    {
                        OnClickClose(null);
                    }
                }

                if (cellItem.ItemData.IsEquip())
                {
                    CSingleton<ClientItem>.Singleton.isFirstShowBagDetail = true;
                    CSingleton<ClientItem>.Singleton.isShowBagDetail = false;
                    ShowBtn();
                }
                
            }
            // Clears the reward index chosen for the previous item.
            optional = 0;

            cellBagItem = cellItem;

            ShowUI(cellBagItem.ItemData);
        }

        /// <summary>
        /// Lays out the panel top to bottom. The changed layout starts from the initial one. Each
        /// hidden section adds an upward offset to the sections below it and subtracts the same
        /// amount from the background height, and the final positions are applied at the end. For
        /// example, a plain item with no recolour option in the normal bag moves its lower sections
        /// up 44 + 60 = 104 and shrinks the background by 104.
        /// </summary>
        void ShowUI(ClientItemData itemData)
        {
            // Each shown item starts with a quantity of 1.
            curNum = 1;

            itemID = itemData.ItemID;
            itemSingleID = itemData.SingleID;

            ResetTween();

            Vector3 offsetPos = Vector3.zero;
            bool isEquip = itemData.IsEquip();

            // Label types above 1 pick a numbered sprite; 0 and 1 share the _0 sprite.
            if (itemData.ConfigData.f_LabelType > 1)
                iconLabelType.spriteName = string.Format("s_rate_icon_{0}",
                    itemData.ConfigData.f_LabelType);
            else
                iconLabelType.spriteName = "s_rate_icon_0";

            labelName.text = itemData.ConfigData.f_Name;

            maxNum = RefreshMaxNum(itemData.Count);

            changedPosPartLimit = initPosPartLimit;
            changedPosPartDetail = initPosPartDetail;
            changedPosPartGainPath = initPosPartGainPath;
            changedPosPartGift = initPosPartGift;
            changedPosButton = initPosButton;
            changedBgHeight = initBgHeight;
            changedPosPartAttr = InitPosPartAttr;

            //染色合成
            bool showWind = bagWnd != null;
            {
                int backHeight = 0;
                bool showDisColor = showWind ? itemData.canDiscolor : false;
                bool showStarCompose = showWind ? CSingleton<ClientItem>.Singleton.IsStarCloth(itemID) : false;
                bool show = showDisColor || showStarCompose;
                partDiscolor.SetActive(show);
                if (show)
                {
                    disColor.SetActive(showDisColor);
                    starCompose.SetActive(showStarCompose);
                    gridPartDiscolor.Reposition();
                }
                else
                {
                    // Hiding the recolour row frees 44 pixels. partLimit sits below it, so every
                    // later part, partLimit included, moves up.
                    backHeight += 44;
                }

                offsetPos = new Vector3(0f, backHeight);
                // Adding a positive y raises the part, because these are local positions in a y-up
                // space.
                changedPosPartLimit += offsetPos;
                changedPosPartDetail += offsetPos;
                changedPosPartGainPath += offsetPos;
                changedPosPartGift += offsetPos;
                changedPosButton += offsetPos;
                changedBgHeight -= backHeight;
                changedPosPartAttr += offsetPos;
            }

            bool isForever = false;
            // Formats the remaining lifetime from the mature timestamp for the time label.
            string str = BagWndData_Def.GetStringOfLeftTime(itemData.MatureTimestamp, ref isForever);

            labelMatureTimes.text = string.Format(Localization.Get("时效：{0}"), str);
            limitStar.SetActive(isEquip && showWind);
            limitMagnificent.SetActive(isEquip && showWind);
            if (isEquip && showWind)
            {
                labelStar.text = string.Format(Localization.Get("星级：{0}星"), itemData.m_nStarRate);
                labelMagnificent.text = string.Format(Localization.Get("华丽值：{0}"), itemData.ClothStarMagnificence);
            }
            else
            {
                // Without the star and magnificence rows, the parts under partLimit move up 60;
                // partLimit itself stays.
                int backHeight = 60;
                offsetPos = new Vector3(0f, backHeight);
                changedPosPartDetail += offsetPos;
                changedPosPartGainPath += offsetPos;
                changedPosPartGift += offsetPos;
                changedPosButton += offsetPos;
                changedBgHeight -= backHeight;
                changedPosPartAttr += offsetPos;
            }

            //属性
            showAttr = false;
            if (itemData.IsEquip())
            {
                showAttr = ShowAttribute(Config_t_equip.Singleton.GetConfig(itemID));
            }

            Debug.Log("showAttr:" + showAttr.ToString());
            if (partAttr != null)
            {
                partAttr.SetActive(showAttr);
            }
            

            //描述
            labelDetail.text = itemData.ConfigData.f_Description;
            //获得途径
            labelGainPath.text = ItemCommonDef.GetItemGainPathString(itemData.ConfigData.f_GainPath);
            // The description and gain-path sections start collapsed for each item; only their
            // headers are visible until clicked.
            isClickDetail = false;
            isClickGainPath = false;
            labelDetail.gameObject.SetActive(false);
            labelGainPath.gameObject.SetActive(false);
            // A section is shown only when its text is non-empty.
            showDetail = !string.IsNullOrEmpty(labelDetail.text);
            showGainPath = !string.IsNullOrEmpty(labelGainPath.text);
            partDetail.gameObject.SetActive(showDetail);
            partGainPath.gameObject.SetActive(showGainPath);
            {
                // Each missing header frees 48 pixels. A missing description also lifts the
                // gain-path part, while a missing gain path lifts only the parts below it. When
                // both are missing, the gift part and buttons rise 96 and the background shrinks
                // 96.
                int backHeight = 48;
                offsetPos = new Vector3(0f, backHeight);
                if (!showDetail)
                {
                    changedPosPartGainPath += offsetPos;
                    changedPosPartGift += offsetPos;
                    changedPosButton += offsetPos;
                    changedBgHeight -= backHeight;
                }

                if (!showGainPath)
                {
                    changedPosPartGift += offsetPos;
                    changedPosButton += offsetPos;
                    changedBgHeight -= backHeight;
                }
            }



            //礼盒
            giftConfig = null;
            showGift = false;
            // Packets and baby gifts get the reward carousel, which is built by ShowCellItem.
            if (itemData.IsExpendable2ndType_ByType(ItemExpendable_2ndType.Packet) ||
                itemData.IsExpendable2ndType_ByType(ItemExpendable_2ndType.BabyGift))
            {
                // Scrolls the carousel back to its start before the cells are rebuilt.
                scrollViewGift.transform.localPosition = Vector3.zero;
                scrollViewGift.panel.clipOffset = Vector2.zero;
                (bool show, bool preview) gift = ShowCellItem();
                showGift = gift.show;
                showGiftPreview = gift.preview;
                giftPreview.SetActive(showGiftPreview);
                if (showGiftPreview)
                {
                    // Scales the cells by their distance from the centre and snaps to the nearest
                    // one, which also sets optional through OnCenterOnChild.
                    UpdateCellScale();
                    centerGrid.Recenter();
                }
            }
            else if (itemData.IsExpandable() && itemData.GetGeneId() == EGeneID.DanceGroupBuildItem)
            {
                // Dance-group build items reuse the gift part only for its quantity slider,
                // without the preview.
                showGift = true;
                showGiftPreview = false;
                giftPreview.SetActive(showGiftPreview);
                curNum = 1;
                RefreshSlider();

            }

            // A hidden gift part frees 236 pixels for the buttons. A gift part shown without its
            // preview shrinks the background by 140 and lifts the gift part and buttons by
            // noShowGiftPreview.
            partGift.SetActive(showGift);
            if (!showGift)
            {
                int backHeight = 236;
                offsetPos = new Vector3(0f, backHeight);
                changedPosButton += offsetPos;
                changedBgHeight -= backHeight;
            }
            else if (!showGiftPreview)
            {
                int backHeight = 140;
                changedPosPartGift += noShowGiftPreview;
                changedPosButton += noShowGiftPreview;
                changedBgHeight -= backHeight;
            }

            //按钮
            bool use = false;
            // The present button appears only when the item cannot be used.
            bool userPresent = false;
            bool notResolve = false;

            if (bagWnd != null)
            {
                // Recolourable items also get the use button; OnClickUse sends them to the
                // synthesis window.
                use = itemData.CanUse || itemData.canDiscolor;
                userPresent = itemData.IsPresent && !use;
                notResolve = !itemData.NoResolve;
                // Equipment can be resolved only when it is permanent.
                bool isCellEquip = cellBagItem.ItemData.IsEquip();
                if (isCellEquip)
                {
                    //永久才能分解
                    notResolve = notResolve && cellBagItem.ItemData.IsForever;
                }

                // When this is the last permanent copy, the button stays visible but is tinted
                // black with a grey outline; OnClickResolve then refuses with a message.
                bool isLeftOne = false;
                if (notResolve && isCellEquip)
                {
                    isLeftOne = IsLeftOne(cellBagItem.ItemData.ItemID);
                }

                spriteResolve.color = isLeftOne ? Color.black : Color.white;
                labelResolve.effectColor = isLeftOne ? new Color32(151, 151, 151, 255) : new Color32(37, 174, 226, 255);
            }
            else if (babyBagWnd != null)
            {
                use = itemData.CanUse;
                userPresent = itemData.IsPresent && !use;
                // In the baby bag, resolving also requires the item to belong to the current role.
                notResolve = !itemData.NoResolve && cellBabyBagItem.BabyItem.m_nOwnerID == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
            }

            btnUse.SetActive(use);
            btnSendPresend.SetActive(userPresent);
            btnResolve.SetActive(notResolve);
            gridButton.Reposition();
            // When no button is visible, the background loses 52 pixels; nothing below moves
            // because the buttons are last.
            showButton = use || userPresent || notResolve;

            if (!showButton)
            {
                changedBgHeight -= 52;
            }

            // Only visible parts are moved; hidden parts keep whatever position they had before.
            partLimit.transform.localPosition = changedPosPartLimit;
            if (showDetail)
            {
                partDetail.transform.localPosition = changedPosPartDetail;
            }

            if (showGainPath)
            {
                partGainPath.transform.localPosition = changedPosPartGainPath;
            }

            if (showGift)
            {
                partGift.transform.localPosition = changedPosPartGift;
            }

            if (showButton)
            {
                gridButton.transform.localPosition = changedPosButton;
            }

            if (showAttr && partAttr != null)
            {
                partAttr.transform.localPosition = changedPosPartAttr;
            }

            spriteBg.height = changedBgHeight;
        }


        /// <summary>
        /// Looks up all bag items with this config id and counts the permanent ones. The result is
        /// true only for exactly one; with two permanent copies it is false.
        /// </summary>
        bool IsLeftOne(uint itemId)
        {
            return CSingleton<ClientItem>.Singleton.GetItemInfoByItemID(itemId)
                .FindAll(s => s.IsForever).Count == 1;
        }

        /// <summary>
        /// The centred cell's GameObject name is parsed as the reward index; if the name is not a
        /// number, TryParse leaves optional at 0.
        /// </summary>
        void OnCenterOnChild(GameObject go)
        {
            if (go != null)
                int.TryParse(go.name, out optional);
        }

        /// <summary>
        /// The condition reduces to clipOffset.x &gt; -5, a tolerance of 5 pixels around the first
        /// position. When it holds, the content shifts one cell width and is re-snapped.
        /// </summary>
        void OnClickLeft(GameObject go)
        {
            if (scrollViewGift.panel.clipOffset.x - gridGiftGrid.cellWidth > -gridGiftGrid.cellWidth - 5f)
            {
                scrollViewGift.MoveRelative(new Vector3(gridGiftGrid.cellWidth, 0f, 0f));
                centerGrid.Recenter();
            }
        }

        void OnClickRight(GameObject go)
        {
            // The condition reduces to clipOffset.x < cellWidth * (childCount - 2) + 5. For
            // example, with 4 cells 200 wide, it allows moving while the offset is below 405.
            if (scrollViewGift.panel.clipOffset.x + gridGiftGrid.cellWidth < gridGiftGrid.cellWidth * (gridGiftGrid.GetChildList().Count - 1) + 5f)
            {
                scrollViewGift.MoveRelative(new Vector3(-gridGiftGrid.cellWidth, 0f, 0f));
                centerGrid.Recenter();
            }
        }

        /// <summary>
        /// Prefers the normal bag cell when it holds the displayed instance; otherwise it falls
        /// back to the baby cell without checking its id, and returns null if neither exists.
        /// </summary>
        ClientItemData CurrentItemData()
        {
            if (cellBagItem != null && cellBagItem.ItemData != null && cellBagItem.ItemData.SingleID == itemSingleID)
                return cellBagItem.ItemData;
            return cellBabyBagItem != null ? cellBabyBagItem.ItemData : null;
        }

        (bool show, bool preview) ShowCellItem()
        {
            // Re-fetches the gift config only for packets and baby gifts; otherwise giftConfig
            // keeps its current value, which ShowUI has already set to null.
            ClientItemData shownItem = CurrentItemData();
            if (shownItem != null && (shownItem.IsExpendable2ndType_ByType(ItemExpendable_2ndType.Packet) ||
                  shownItem.IsExpendable2ndType_ByType(ItemExpendable_2ndType.BabyGift)))
            {
                giftConfig = Config_t_gift.Singleton.GetConfig(itemID);
            }

            //显示当前已开启次数
            giftOpenTime.text = "";
            // Builds the reward list by gift type, deduplicates it, fills the pooled cells and
            // resets the slider. It returns whether the gift part shows and whether any reward
            // preview exists.
            if (giftConfig != null)
            {
                List<ClientItemData> allItem = new List<ClientItemData>();
                List<GameHelper.RewardItem> reward = new List<GameHelper.RewardItem>();
                Dictionary<uint, int> limitTimes = new Dictionary<uint, int>();
                // Per-gift open counts held by ClientItem, keyed by gift item id.
                Dictionary<uint, uint> curOpenTimes = CSingleton<ClientItem>.Singleton.OpenCountGiftNumData;

                switch ((ItemGift_Type)giftConfig.f_Type)
                {
                    // Common gifts list no reward caption; their rewards list stays empty, so no
                    // cells are filled.
                    case ItemGift_Type.Gift_Common:
                        labelRewardText.transform.parent.gameObject.SetActive(false);
                        labelRewardText.text = "";
                        break;
                    case ItemGift_Type.Gift_Random:
                        {
                            // Random gifts gather the drop tables for the role's sex and append
                            // the entries of every drop config that exists.
                            List<uint> dorpList = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy ? giftConfig.DropMaleIds : giftConfig.DropFemaleId;
                            for (int i = 0; i < dorpList.Count; ++i)
                            {
                                Item_t_drop drop = Config_t_drop.Singleton.GetConfig(dorpList[i]);
                                if (drop != null)
                                {
                                    reward.AddRange(drop.m_DropData);
                                }
                            }
                            labelRewardText.transform.parent.gameObject.SetActive(true);
                            labelRewardText.text = Localization.Get("随机获得1个奖励");

                            string idArray = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy ? giftConfig.f_LuckyDrawRewardMaleID : giftConfig.f_LuckyDrawRewardFemaleID;
                            string timesArray = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy ? giftConfig.f_LuckyDrawTimesMale : giftConfig.f_LuckyDrawTimesFemale;
                            // The id and times arrays are parallel. An id without a matching times
                            // entry gets no limit, and a repeated id keeps its first limit. For
                            // example, ids {5, 7} with times {3} give only 5 → 3.
                            int[] igIdArray = GameHelper.ParseIntArray(idArray);
                            int[] igTimesArray = GameHelper.ParseIntArray(timesArray);
                            for (int i = 0; i < igIdArray.Length; ++i)
                            {
                                if (igTimesArray.Length > i && !limitTimes.ContainsKey((uint)igIdArray[i]))
                                {
                                    limitTimes.Add((uint)igIdArray[i], igTimesArray[i]);
                                }
                            }
                            // Shows 0 when this gift has never been opened.
                            giftOpenTime.text = string.Format(Localization.Get("当前已开启次数：{0}"), curOpenTimes.ContainsKey(giftConfig.f_ItemId) ? curOpenTimes[giftConfig.f_ItemId] : 0);
                        }
                        break;
                    case ItemGift_Type.Gift_Selectable:
                        // Selectable gifts parse their reward list straight from the config for
                        // the role's sex.
                        reward = GameHelper.ParseRewards(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy ? giftConfig.f_RewardMaleItem : giftConfig.f_RewardFemaleItem);
                        labelRewardText.text = Localization.Get("可选择1个奖励");
                        labelRewardText.transform.parent.gameObject.SetActive(true);
                        break;
                }

                // A reward is skipped when an entry with the same ItemID already exists whose
                // MatureTimestamp equals the reward's HoldTime.
                foreach (var item in reward)
                {
                    if (allItem.FindIndex(_item => _item.ItemID == item.ItemID && item.HoldTime == _item.MatureTimestamp) < 0)
                        allItem.Add(ClientItemData.CreateItem(item.ItemID, (uint)item.ItemCount, (int)item.HoldTime));
                }

                // Hides every pooled cell first, so cells beyond the new reward count stay hidden.
                for (int i = 0, imax = allCellList.Count; i < imax; ++i)
                {
                    allCellList[i].HideUI();
                }

                // Reuses pooled cells by index and creates new ones only when the pool is too
                // short.
                for (int i = 0; i < allItem.Count; ++i)
                {
                    if (allCellList.Count <= i)
                    {
                        UI_Cell_Bag_Gift_Item item = GetItemCell();
                        allCellList.Add(item);
                    }

                    // Rewards without a lucky-draw entry get a limit of 0.
                    allCellList[i].InitUI(allItem[i], i, limitTimes.ContainsKey(allItem[i].ItemID) ? limitTimes[allItem[i].ItemID] : 0);
                }

                // Rebuilding always resets the quantity to 1, including after a successful use.
                curNum = 1;
                RefreshSlider();

                if (allItem.Count > 0)
                {
                    gridGiftGrid.Reposition();
                    UpdateCellScale();
                }

                // A known gift always shows its part, but the preview only when it has rewards.
                return (true, allItem.Count > 0);
            }

            return (false, false);
        }
      
        
        /// <summary>
        /// Writes the "cur/max" text and the slider fraction. For example, 3 of 12 gives the value
        /// 0.25.
        /// </summary>
        void RefreshSlider()
        {
            labelGiftNum.text = string.Format("{0}/{1}", curNum, maxNum);
            sliderGift.value = (float)curNum / maxNum;
        }

        /// <summary>
        /// The clone is parented under the grid with unit scale and no rotation; its position is
        /// left to the grid's Reposition.
        /// </summary>
        UI_Cell_Bag_Gift_Item GetItemCell()
        {
            GameObject go = GameObject.Instantiate(cellGift);
            go.transform.parent = gridGiftGrid.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localRotation = Quaternion.identity;
            return go.GetComponent<UI_Cell_Bag_Gift_Item>();
        }

        /// <summary>
        /// Rescales the cells while the carousel scrolls.
        /// </summary>
        void OnPanelMove(UIPanel panel)
        {
            UpdateCellScale();
        }

        /// <summary>
        /// Measures each cell's horizontal distance from the panel centre in panel space and scales
        /// linearly from 1 at the centre to 0.5 at two cell widths. For example, with a cell width
        /// of 200 and a distance of 200, t = 0.5 and the scale is 0.75.
        /// </summary>
        void UpdateCellScale()
        {
            for (int i = 0; i < allCellList.Count; ++i)
            {
                Vector3[] corners = scrollViewGift.panel.worldCorners;
                Vector3 cellLocalPos = scrollViewGift.panel.cachedTransform.InverseTransformPoint(allCellList[i].transform.position);
                Vector3 centerLocalPos = scrollViewGift.panel.cachedTransform.InverseTransformPoint((corners[2] + corners[0]) * 0.5f);
                Vector3 offsetPos = cellLocalPos - centerLocalPos;
                allCellList[i].transform.localScale = Vector3.Lerp(maxScale, minScale, Mathf.Clamp01(Mathf.Abs(offsetPos.x) / (gridGiftGrid.cellWidth * 2f)));
            }
        }

        /// <summary>
        /// Forgets the displayed instance so that the next ShowUI for the same item is not skipped.
        /// </summary>
        public void ClearSingleID()
        {
            itemSingleID = 0;
        }

        /// <summary>
        /// Deactivates the panel but keeps itemSingleID, so showing the same item again is ignored
        /// until ClearSingleID is called.
        /// </summary>
        public void HideUI()
        {
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// Flips the shared expanded flag and applies it, which makes the state persist across
        /// items and panel reopenings.
        /// </summary>
        void OnClickClose(GameObject go)
        {
            CSingleton<ClientItem>.Singleton.isShowBagDetail = !CSingleton<ClientItem>.Singleton.isShowBagDetail;
            ShowBtn();
        }

        /// <summary>
        /// The first call ever forces the expanded state and marks the first show as done. Later
        /// calls only apply the current flag to root, the grids and the arrow sprite.
        /// </summary>
        void ShowBtn()
        {
            if (!CSingleton<ClientItem>.Singleton.isFirstShowBagDetail)
            {
                CSingleton<ClientItem>.Singleton.isShowBagDetail = true;
                CSingleton<ClientItem>.Singleton.isFirstShowBagDetail = true;
            }
            root.SetActive(CSingleton<ClientItem>.Singleton.isShowBagDetail);
            if (CSingleton<ClientItem>.Singleton.isShowBagDetail)
            {
                // The grids are repositioned once root is active, so their children are laid out
                // while visible.
                gridPartDiscolor.Reposition();
                gridButton.Reposition();
            }
            btnClose.spriteName = CSingleton<ClientItem>.Singleton.isShowBagDetail ? "btn_detail_retract" : "btn_detail_extend";
        }

        /// <summary>
        /// Puts both arrows back to their starting rotation without playing the tweens.
        /// </summary>
        void ResetTween()
        {
            if (detailTween != null)
            {
                detailTween.transform.localEulerAngles = detailTween.from;
            }
            if (gainPathTween != null)
            {
                gainPathTween.transform.localEulerAngles = gainPathTween.from;
            }
        }

        /// <summary>
        /// Accordion toggle: opening the description closes the gain path. An open description
        /// pushes the sections below it down by the label height and grows the background by the
        /// same amount. For example, with a label height of 80, the offset is -80 and the
        /// background becomes changedBgHeight + 80.
        /// </summary>
        void OnClickDetail(GameObject go)
        {
            isClickGainPath = false;
            isClickDetail = !isClickDetail;
            if (isClickDetail)
            {
                detailTween.PlayForward();
            }
            else
            {
                detailTween.PlayReverse();
            }

            // Played in reverse unconditionally, so the gain-path arrow ends in its closed
            // position either way.
            gainPathTween.PlayReverse();

            labelDetail.gameObject.SetActive(isClickDetail);
            labelGainPath.gameObject.SetActive(isClickGainPath);
            int backHeight = isClickDetail ? -labelDetail.height : 0;
            Vector3 offsetPos = new Vector3(0, backHeight);
            if (showGainPath)
            {
                partGainPath.transform.localPosition = changedPosPartGainPath + offsetPos;
            }

            if (showGift)
            {
                partGift.transform.localPosition = changedPosPartGift + offsetPos;
            }

            if (showButton)
            {
                gridButton.transform.localPosition = changedPosButton + offsetPos;
            }

            spriteBg.height = changedBgHeight - backHeight; ;
        }

        /// <summary>
        /// Mirror of OnClickDetail. Since the description is forced closed, the gain-path part goes
        /// back to its base position, and only the gift part and buttons follow the gain-path label
        /// height.
        /// </summary>
        void OnClickGainPath(GameObject go)
        {
            isClickDetail = false;
            isClickGainPath = !isClickGainPath;
            if (isClickGainPath)
            {
                gainPathTween.PlayForward();
            }
            else
            {
                gainPathTween.PlayReverse();
            }

            detailTween.PlayReverse();

            labelDetail.gameObject.SetActive(isClickDetail);
            labelGainPath.gameObject.SetActive(isClickGainPath);
            int backHeight = isClickGainPath ? -labelGainPath.height : 0;
            Vector3 offsetPos = new Vector3(0, backHeight);
            partGainPath.transform.localPosition = changedPosPartGainPath;

            if (showGift)
            {
                partGift.transform.localPosition = changedPosPartGift + offsetPos;
            }

            if (showButton)
            {
                gridButton.transform.localPosition = changedPosButton + offsetPos;
            }

            spriteBg.height = changedBgHeight - backHeight;;
        }

        /// <summary>
        /// The checks are tried in order and only the first match applies. The last permanent copy
        /// of an equipment item is refused outright. Items that can be synthesised, that have a
        /// used ring, that can be recoloured or that have a star rate above 0 need a confirmation
        /// first. Anything else is resolved at once.
        /// </summary>
        void OnClickResolve(GameObject go)
        {
            if (bagWnd != null)
            {
                // Deferred so that the confirmation dialogs can run it only on OK.
                System.Action action = () =>
                {
                    CSingleton<ClientItem>.Singleton.ActResolveShow?.Invoke(cellBagItem.ItemData);
                };
                if (cellBagItem.ItemData.IsForever 
                    && cellBagItem.ItemData.IsEquip()
                    && IsLeftOne(cellBagItem.ItemData.ItemID))
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("这是背包内最后一件同名服饰了，不可分解哦~"));
                }
                else if (Config_t_synthetise.Singleton.GetConfig(cellBagItem.ItemData.ItemID) != null)
                {
                    UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("该服饰是可合成服饰哦，确认要分解吗？"), () =>
                    {
                        action();
                    });
                }
                else if (CSingleton<ClientCouple>.Singleton.HasUsedRing(cellBagItem.ItemData.SingleID))
                {
                    UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("该服饰是已升星服饰哦，确认要分解吗？"), () =>
                    {
                        action();
                    });
                }
                else if (cellBagItem.ItemData.canDiscolor)
                {
                    UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("该服饰是已染色服饰哦，确认要分解吗？"), () =>
                    {
                        action();
                    });
                }
                else if (cellBagItem.ItemData.m_nStarRate > 0)
                {
                    UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("该服饰是已升星服饰哦，确认要分解吗？"), () =>
                    {
                        action();
                    });
                }
                else
                {
                    action();
                }
               
            }
            // Checked independently of the bag branch, so both branches run when both windows are
            // set.
            if (babyBagWnd != null)
            {
                babyBagWnd.OnClickBtnResolve(cellBabyBagItem);
            }
        }

        /// <summary>
        /// A LimitTips of 0, or a recolourable item, lets the use go ahead. Codes 2 to 6 each show
        /// their own tip, and any other non-zero code does nothing.
        /// </summary>
        void OnClickUse(GameObject go)
        {
            // The cell of the window that shows this panel: the bag's or the baby bag's.
            UI_Cell_BagBase cell = bagWnd != null ? cellBagItem : (UI_Cell_BagBase)cellBabyBagItem;
            ClientItemData itemData = cell.ItemData;
            if (cell.LimitTips == 0 || itemData.canDiscolor)
            {
                // Recolourable items open the synthesis window on the normal bag window instead of
                // being used.
                if (itemData.canDiscolor)
                {
                    bagWnd.OpenSynthetiseWnd(itemData);
                    return;
                }
                // Gift boxes dispatch on their configured type; the other items are routed by gene
                // id, then by specific consume config ids, and finally by their link field.
                if (giftConfig != null)
                {
                    switch ((ItemGift_Type)giftConfig.f_Type)
                    {
                        case ItemGift_Type.Gift_Common:
                            UseCommonGift();
                            break;
                        case ItemGift_Type.Gift_Random:
                            UseRandomGift();
                            break;
                        case ItemGift_Type.Gift_Selectable:
                            UseOptionalGift();
                            break;
                    }
                }
                else
                {
                    // Dance-group build items are used only when the role has joined a dance
                    // group; otherwise a tip is shown.
                    if (itemData.IsExpendableOther_ByGene(EGeneID.DanceGroupBuildItem))
                    {
                        //判断是否加入了舞团
                        if (CSingleton<ClientDanceRegiment>.Singleton.IsJoinDanceGroup)
                        {
                            UseCommonGift();
                            return;
                        }
                        else
                        {
                            UIMessageMgr.ShowMessageTips(Localization.Get("还未加入舞团，不能使用该道具"));
                            return;
                        }
                    }
                    // Only title items with a maximum stack of 1 are sent; other title items do
                    // nothing here.
                    if (itemData.IsExpendableOther_ByGene(EGeneID.Title))
                    {
                        //使用单个称谓道具 无需类型
                        if (itemData.GetMaxStackCount() == 1)
                        {
                            SendUseItemMsg();
                        }
                    }
                    //刷新属性
                    else if (itemData.IsExpendableOther_ByGene(EGeneID.SpiritId))
                    {
                        UseCommonGift();
                    }
                    else if (itemData.IsExpendableOther_ByGene(EGeneID.AddBeautify) || itemData.IsExpendableOther_ByGene(EGeneID.CoupleAction))
                    {
                        SendUseItemMsg();
                    }
                    else if (Config_t_consume.Singleton.GetConfig(31).f_ItemID == itemData.ItemID)
                    {
                        // This item opens the rename window instead of sending a use request.
                        UI_FixNameWnd.CreateUI(true);
                    }
                    else if (Config_t_consume.Singleton.GetConfig(44).f_ItemID == itemData.ItemID)
                    {
                        // On the server callback, it broadcasts a successful use, which also runs
                        // OnUseItemResHandle here, then confirms the carnival and asks for its
                        // button to be shown.
                        CSingleton<ClientActivity>.Singleton.SendMsg_OpenCarnivalActivity(
                            delegate
                        {
                                Messenger<bool>.Broadcast("OnUseItemRes", true);
                                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("嘉年华活动已开启"));
                                Messenger<bool>.Broadcast("Str_ShowCarnivalBtn", true);
                            }
                        );
                    }
                    else
                    {
                        // Any other item treats its link field as a growth-guidance id. A
                        // non-numeric link, or an id with no guidance config, does nothing.
                        uint guidanceID;
                        if (!uint.TryParse(itemData.ConfigData.f_Link, out guidanceID))
                        {
                            return;
                        }
                        Item_t_guidance_of_growth guidance = Config_t_guidance_of_growth.Singleton.GetConfig(guidanceID);
                        if (guidance != null)
                            CommonFunJump.Singleton.FunWndSkip(guidance.f_TraceID, UIFlag.none, UIFlag.ui_bag);
                    }
                }
            }
            else
            {
                // LimitTips codes 4 and 5 are time gifts, 2 is level, 3 is VIP level, and 6 is a
                // gift that cannot be opened before a time.
                if (cell.LimitTips == 4)
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("时间礼包需要达到指定的在线时长才可开启。"));
                }
                else if (cell.LimitTips == 5)
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("时间礼包需要在获取指定时间后才可开启。"));
                }
                else if (cell.LimitTips == 2)
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("等级礼包需要达到指定等级才可开启。"));
                }
                else if (cell.LimitTips == 3)
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("VIP等级礼包需要达到指定VIP等级才可开启。"));
                }
                else if (cell.LimitTips == 6)
                {
                    // Looks the gift config up again by itemID to show its limit value.
                    Item_t_gift config = Config_t_gift.Singleton.GetConfig(itemID);

                    UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("礼包需要在 {0} 之后才能开启。"), config.f_LimitValue));
                }
            }
        }

        /// <summary>
        /// 普通礼包使用
        /// </summary>
        void UseCommonGift()
        {
            // For items flagged by IsPtItem, it adds the reward count times curNum to the current
            // stamina and asks for confirmation if that exceeds the limit. For example, with 90
            // stamina, 20 per item, 2 items and a limit of 100, it reports an overflow of 30 and
            // sends only on OK.
            if (CSingleton<ClientItem>.Singleton.IsPtItem(itemID))
            {
                RewardItemElem rewardItem = GameHelper.ParseRewardItem(giftConfig.f_RewardFemaleItem);
                long newData = CSingleton<ClientPlayer>.Singleton.RoleInfo.Apt + rewardItem.m_nCount * curNum;
                if (newData > CSingleton<ClientPlayer>.Singleton.TotalAptUpperLimit)
                {
                    UIMessageMgr.ShowMessageBoxOKCancel(string.Format(Localization.Get("体力上限：{0}，购买后将溢出 [ff0000]{1}[-] 点，是否继续？"), 
                    CSingleton<ClientPlayer>.Singleton.TotalAptUpperLimit, CSingleton<ClientPlayer>.Singleton.RoleInfo.Apt + rewardItem.m_nCount * curNum - CSingleton<ClientPlayer>.Singleton.TotalAptUpperLimit), SendUseItemMsg);
                    return;
                }
            }
            // Items without overflow, and non-stamina items, are sent at once.
            SendUseItemMsg();
            return;
        }

        /// <summary>
        /// 随机礼包使用
        /// </summary>
        void UseRandomGift()
        {
            // Rebuilds the list of first-display rewards the player owns none of, for the
            // sex-specific list, before sending the use request.
            CSingleton<ClientItem>.Singleton.FirstShowNotHaveIDs.Clear();
            List<uint> firstDisplayList =CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy ? giftConfig.FirstDisplayMaleList : giftConfig.FirstDisplayFemaleList;
            for (int i = 0; i < firstDisplayList.Count; ++i)
            {
                if (CSingleton<ClientItem>.Singleton.GetItemAllCount(firstDisplayList[i]) == 0)
                {
                    CSingleton<ClientItem>.Singleton.FirstShowNotHaveIDs.Add(firstDisplayList[i]);
                }
            }
            SendUseItemMsg();
        }

        /// <summary>
        /// 可选礼包使用
        /// </summary>
        void UseOptionalGift()
        {
            // Sends the reward index chosen in the carousel. The count is cast to byte, which is
            // within range because maxNum is capped at 99.
            CSingleton<ClientItem>.Singleton.CurrentUseItemID = itemID;
            CSingleton<ClientItem>.Singleton.UseItem(itemSingleID, (byte)curNum, (byte)(optional));
        }

        void SendUseItemMsg()
        {
            // Records which item type is being used before sending the request, with reward index
            // 0.
            CSingleton<ClientItem>.Singleton.CurrentUseItemID = itemID;
            CSingleton<ClientItem>.Singleton.UseItem(itemSingleID, (byte)curNum, 0);
        }

        void OnClickSendPresent(GameObject go)
        {
            // The normal bag handles presents through a broadcast carrying the cell, and the baby
            // bag through a direct call; both run when both windows are set.
            if (bagWnd != null)
                Messenger<UI_Cell_BagItem>.Broadcast("BagWndOnClickPresent", cellBagItem);

            if (babyBagWnd != null)
            {
                babyBagWnd.OnClickBtnPresent(cellBabyBagItem);
            }
        }

        void OnClickGiftMin(GameObject go)
        {
            // The minimum quantity is always 1, even when the item count is higher.
            curNum = 1;
            RefreshSlider();
        }

        void OnClickGiftMax(GameObject go)
        {
            curNum = maxNum;
            // Jumps to the capped maximum, at most 99.
            RefreshSlider();
        }

        /// <summary>
        /// Converts the slider fraction back to a count, rounding down and clamping to at least 1.
        /// For example, 0.5 of 7 gives 3, and 0 gives 1. Only the label is rewritten here, not the
        /// slider value.
        /// </summary>
        void OnSliderChange()
        {
            curNum = (int)(sliderGift.value * maxNum);
            curNum = Mathf.Clamp(curNum, 1, maxNum);
            labelGiftNum.text = string.Format("{0}/{1}", curNum, maxNum);
        }

        /// <summary>
        /// Acts only on success and only for a normal bag cell. It shows a gain tip for dance-group
        /// or spirit items, calls the Lua egg-welfare hook when Lua is enabled, and then rebuilds
        /// the gift cells.
        /// </summary>
        void OnUseItemResHandle(bool result)
        {
            if (result == false) return;

            if (null != cellBagItem && cellBagItem.ItemData != null)
            {
                if (cellBagItem.ItemData.IsExpendableOther_ByGene(EGeneID.DanceGroupBuildItem))
                {
                    int exp = 0;
                    GeneData geneData = cellBagItem.ItemData.GetGeneData();
                    if (geneData != null)
                    {
                        exp = geneData.perAddExp;
                    }

                    // The shown gain is the per-item experience times the used quantity. For
                    // example, 3 items at 50 experience each give 150; a missing gene record gives
                    // 0.
                    UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("DanceGroup_AddBuildExp"), curNum*exp));
                }
                else if (cellBagItem.ItemData.GetGeneId() == EGeneID.SpiritId)
                {
                    Item_t_spirit config = Config_t_spirit.Singleton.GetConfigById((uint)cellBagItem.ItemData.GetGeneData().gene2rdType);
                    UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("UseItemGetSpirit"), config.f_SpiritName, curNum.ToString()));
                }
                //判断是否是彩蛋活动道具 使用并显示动画
                if (GameDefine.IsOpenLua)
                {
                    var fun = XLuaManager.Singleton.GetLuaTable("ClientActivity").
                        Get<System.Action<uint, uint>>("OnUseEggWelfare");
                    fun?.Invoke(cellBagItem.ItemData.ItemID, (uint)curNum);
                }
                // Refreshes the reward list and open count, and resets the quantity to 1.
                ShowCellItem();
            }
        }

        /// <summary>
        /// 显示属性
        /// </summary>
        /// <param name="ep"></param>
        /// <returns></returns>
        bool ShowAttribute(Item_t_equip ep)
        {
            // Each listed attribute adds one 33-pixel line. For example, 3 attributes move the
            // detail, gain-path, gift and button parts down 99 and grow the background by 99;
            // partLimit and partAttr are not moved. It returns whether any attribute was listed.
            int height = 33;
            int index = 0;
            StringBuilder sb = new StringBuilder();
            if (ep != null)
            {
                foreach (int attrId in ep.Attribute)
                {
                    if (sb.Length > 0) sb.Append("\n");
                    if (Config_t_equip_attribute.Singleton.GetConfig((uint)attrId) != null)
                    {
                        index++;
                        sb.Append(string.Format("{0}. ", index));
                        sb.Append(Config_t_equip_attribute.Singleton.GetConfig((uint)attrId).f_AttributeName);
                    }
                }
            }

            if (labelAttr != null)
            {
                labelAttr.text = sb.ToString();
            }

            height = height * index;
            Vector3 offset = new Vector3(0f, height);
            changedPosPartDetail -= offset;
            changedPosPartGainPath -= offset;
            changedPosPartGift -= offset;
            changedPosButton -= offset;
            changedBgHeight += height;
            return index != 0;
        }

        #endregion
    }

}
