/*
 * Renders one reward or inventory item as an icon tile. Each Show-style method copies an item's
 * name, count, expiry and display flags into fields, and Init then applies them to the child
 * widgets according to the chosen style. Tiles come from Create, which clones a shared prefab that
 * LoadPrefab must have finished loading. Callers reuse tiles, so each Show call overwrites the
 * previous state. A rare item's particle effect is loaded once per instance; Hide releases the
 * icon texture and OnDestroy releases the effect asset.
 */
using UnityEngine; using GameHelper = JallaRa.GameHelper;

public class GoodsItemCtrl : XLuaGoodsItemCtrl
{
    [SerializeField]
    private GameObject m_defaultBg;
    [SerializeField]
    private GameObject m_dayBg;
    [SerializeField]
    private GameObject m_goodBg;
    [SerializeField]
    private GameObject m_newSpirit;
    [SerializeField]
    private UITexture m_itemTexture;
    [SerializeField]
    private UILabel m_countLabel;
    [SerializeField]
    private UILabel m_countLabel_BR;
    [SerializeField]
    private UILabel m_nameLabel;
    [SerializeField]
    private UILabel m_dayLabel;
    [SerializeField]
    private GameObject m_nameObj;
    [SerializeField]
    private GameObject m_receivedSpirit;
    [SerializeField]
	private GameObject commonGoodNode;
    [SerializeField]
    private GameObject m_bingoNumberNode;
    [SerializeField]
    private UILabel m_bingoNumberLabel;
    [SerializeField]
    private GameObject tagFlight;

    [SerializeField]
    private GameObject own = null;
    [SerializeField]
    private UISprite ownSprite = null;
    [SerializeField]
    private GameObject ownRoot = null;
    [SerializeField]
    private UILabel lblOwnText = null;

    [SerializeField]
    private GameObject m_VIP_Aging;

    /// <summary>
    /// Exposes the centre count label so callers can restyle it; the corner label used by the
    /// corner and VIP layouts is not exposed.
    /// </summary>
    public UILabel CountLabel
    {
        get
        {
            return m_countLabel;
        }
    }

    public GameObject DefaultBG
    {
        get { return m_defaultBg; }
    }

    public GameObject GoodBG
    {
        get { return m_goodBg; }
    }

    private UIDragScrollView m_dragScrollView;

    /// <summary>
    /// Fetched on first use and cached; it stays null if this object has no UIDragScrollView
    /// component.
    /// </summary>
    private UIDragScrollView dragScrollView
    {
        get
        {
            if (m_dragScrollView == null)
            {
                m_dragScrollView = GetComponent<UIDragScrollView>();
            }

            return m_dragScrollView;
        }
    }

    /// <summary>
    /// Selects the layout in Init. The three Default variants share one path and differ only in
    /// background and time handling, while VIP_Privilege uses a fixed layout of its own.
    /// </summary>
    public enum goodItemStyle // 道具状态样式
    {
        Default,
        DefaultNoBg,
        DefaultNoBgShowTime,    //整体背景为空，只显示到期时间
        VIP_Privilege,
    }

    private GameObject obj;
    private Transform trans;

    /// <summary>
    /// Cached lazily on first access, and reused by Init, Hide and SetScale.
    /// </summary>
    public GameObject cachedGameObject
    {
        get
        {
            if (obj == null)
            {
                obj = gameObject;
            }

            return obj;
        }
    }

    public Transform cachedTransform
    {
        get
        {
            if (trans == null)
            {
                trans = transform;
            }

            return trans;
        }
    }

    public static float minScale = 0.8f;
    public const float mainGoodsScale = 0.6f;
    public const float mainGoodsScale2 = 0.55f;
    public const float randomTaskGoodsScale = 1.18f;
    /*------------------------------------------------  PRIVATE  -------------------------------------------*/

    static GameObject m_prefab;

    /// <summary>
    /// Stays null until the load started by LoadPrefab calls back, so Create must not run before
    /// that.
    /// </summary>
    public static GameObject prefab
    {
        get
        {
            return m_prefab;
        }
    }

    /// <summary>
    /// Loading is asynchronous: m_prefab is assigned inside the callback, not when this method
    /// returns.
    /// </summary>
    public static void LoadPrefab()//load a Prefab of this kind of obj
    {
        Common.NGUIAssetItem asset = new Common.NGUIAssetItem("common", "ui_goods_item");

        asset.Load(() =>
        {
            m_prefab = (GameObject)asset.Prefab;
        });
    }

    /// <summary>
    /// Icon asset for the current item. A new one is made on every Show, it is loaded in Init and
    /// ClearIcon releases it.
    /// </summary>
    Common.MainImageAssetItem m_imageAsset;

    string m_goodsName;
    /// <summary>
    /// m_goodsTime holds the item's maturity timestamp, which the time labels and the VIP aging
    /// badge format.
    /// </summary>
    int m_goodsCount;
    int m_goodsTime;

    /// <summary>
    /// Display flags copied in by the Show variants and read by Init. They persist between calls on
    /// a reused instance.
    /// </summary>
    bool m_isReceived = false;
    bool m_isNew = false;
    bool m_isShowName = false;
    bool m_isShowCount = false;
    bool m_isRare = false;
    bool m_isUsedByUITask = false;
    bool m_isShowDetail = false;
    bool m_isShowTime = false;
    bool m_isItemNewBg = false;
    /// <summary>
    /// Style chosen by the last Show call; Init branches on it.
    /// </summary>
    goodItemStyle m_goodItemStyle = goodItemStyle.Default;

    ClientData.ClientItemData m_itemData;

    /// <summary>
    /// The rare-item effect and its asset. m_isAddEffect records that loading has already started,
    /// so later Init calls on the same instance only toggle the existing effect.
    /// </summary>
    Common.EffectAssetItem m_effectAsset;
    GameObject m_effect;
    bool m_isAddEffect;
    /// <summary>
    /// A font size of 0 means the count label keeps its prefab font size.
    /// </summary>
    int m_countFrontSize = 0;
    bool m_isCountInBRCorner = false;


    /*------------------------------------------------  PUBLIC  -------------------------------------------*/

    public static GoodsItemCtrl Create(GameObject parent)//创建一个gameobj，把自己这个类添加到里面，输出这个类
    {
        // Parents a clone of the shared prefab under parent and returns its controller; the prefab
        // must already be loaded.
        return NGUITools.AddChild(parent, prefab).GetComponent<GoodsItemCtrl>();
    }

    /// <summary>
    /// 通过物品id，物品数量，物品到期时间显示一个具有滚动条显示图案
    /// </summary>
    public void Show(GameHelper.RewardItem reward, bool isReceived = false, bool isShowName = false, bool isShowCount = true)
    {
        // Wraps the reward in a client item, casting the count to uint and the hold time to int,
        // then uses the main Show path.
        ClientData.ClientItemData temp = ClientData.ClientItemData.CreateItem(reward.ItemID, (uint)reward.ItemCount, (int) reward.HoldTime);//创建对应奖品客户端类
        Show(temp, isReceived, isShowName, isShowCount);
    }

    public void Show(ClientData.ClientItemData data)
    {
        Debug.Log("========xlua Show 1 param");
        Show(data, false, false, true);
    }

    public void Show(ClientData.ClientItemData data, bool isReceived)
    {
        Debug.Log("========xlua Show 2 param");
        Show(data, isReceived, false, true);
    }

    public void ShowNoBgShowTime(ClientData.ClientItemData data, bool isReceived = false, bool isShowName = false, bool isShowCount = true,
        bool isUsedByUITask = false, int countFontSize = 0, bool isCountInBRCorner = false)
    {
        // Passes isItemNewBg as false and the no-background style. This style hides the default
        // background in Init and makes Show turn the time label off.
        Show(data, isReceived, isShowName, isShowCount, isUsedByUITask, countFontSize, isCountInBRCorner, false, goodItemStyle.DefaultNoBgShowTime);
    }

    public void Show(ClientData.ClientItemData data, bool isReceived = false, bool isShowName = false, bool isShowCount = true,//显示对应物品的头像，计数，双定位横条，名字，时间，数字计数器,判断是否显示细节
        bool isUsedByUITask = false, int countFontSize = 0, bool isCountInBRCorner = false, bool isItemNewBg = false, 
        goodItemStyle style = goodItemStyle.Default)
    {
        // Kept so Init can check bingo IDs, flight tags, ownership and expiry, and so the click
        // handler can open the item's details.
        m_itemData = data;

        m_goodsName = data.ConfigData.f_Name;
        m_goodsCount = (int)data.Count;
        m_goodsTime = data.MatureTimestamp;

        m_isReceived = isReceived;
        m_isShowName = isShowName;
        m_isShowCount = isShowCount;

        // Only a true argument sets this flag; a false one leaves the value from any earlier call
        // on this instance.
        if (isUsedByUITask)
            m_isUsedByUITask = true;

        m_isCountInBRCorner = isCountInBRCorner;
        m_countFrontSize = countFontSize;

        // A frame effect code of 1 marks the item as rare. Rare items swap the default background
        // for the rare one and enable the particle effect.
        m_isRare = (data.ConfigData.f_EffectOfItemFrame == 1) ? true : false;

        // The icon asset is only created here; Init starts the actual load.
        m_imageAsset = new Common.MainImageAssetItem("ItemIcon/",
                            JallaRa.Network.Utility.CSingleton<ClientData.ClientItem>.Singleton.GetItemIconName(
                                        data.ConfigData), true);

        // Enables the click handler Init installs, so tiles shown this way open the item detail
        // window.
        m_isShowDetail = true;

        // Time is shown only for equipment, and never in the no-background-with-time style.
        if (style == goodItemStyle.DefaultNoBgShowTime)
        {
            m_isShowTime = false;
        }
        else
        {
            m_isShowTime = data.IsEquip();
        }

        m_isItemNewBg = isItemNewBg;

        m_goodItemStyle = style;

        Init();
    }

    /// <summary>
    /// <para>用于创角界面的简单方用</para>
    /// </summary>
    public void ShowCreatRole(ClientData.ClientItemData data, goodItemStyle style = goodItemStyle.Default)
    {
        // Mirrors Show but forces name, count, received state and detail click off, so the tile is
        // a bare icon.
        m_itemData = data;

        m_goodsName = data.ConfigData.f_Name;
        m_goodsCount = (int)data.Count;
        m_goodsTime = data.MatureTimestamp;

        m_isReceived = false;
        m_isShowName = false;
        m_isShowCount = false;

        m_isUsedByUITask = false;

        m_isCountInBRCorner = false;
        m_countFrontSize = 0;

        m_isRare = (data.ConfigData.f_EffectOfItemFrame == 1) ? true : false;

        m_imageAsset = new Common.MainImageAssetItem("ItemIcon/",
                            JallaRa.Network.Utility.CSingleton<ClientData.ClientItem>.Singleton.GetItemIconName(
                                        data.ConfigData), true);

        m_isShowDetail = false;

        if (style == goodItemStyle.DefaultNoBgShowTime)
        {
            m_isShowTime = false;
        }
        else
        {
            m_isShowTime = data.IsEquip();
        }

        m_isItemNewBg = false;

        m_goodItemStyle = style;

        Init();
        // In the Default style Init shows the default background for non-rare items, so it is
        // hidden again here afterwards.
        m_defaultBg.SetActive(false);
    }

    public void ShowCreatRole(ClientData.ClientItemData data,int size,goodItemStyle style = goodItemStyle.Default)
    {
        m_itemData = data;

        m_goodsName = data.ConfigData.f_Name;
        m_goodsCount = (int)data.Count;
        m_goodsTime = data.MatureTimestamp;

        m_isReceived = false;
        m_isShowName = false;
        m_isShowCount = false;

        m_isUsedByUITask = false;

        m_isCountInBRCorner = false;
        m_countFrontSize = 0;

        m_isRare = (data.ConfigData.f_EffectOfItemFrame == 1) ? true : false;

        m_imageAsset = new Common.MainImageAssetItem("ItemIcon/",
                            JallaRa.Network.Utility.CSingleton<ClientData.ClientItem>.Singleton.GetItemIconName(
                                        data.ConfigData), true);

        m_isShowDetail = false;

        if (style == goodItemStyle.DefaultNoBgShowTime)
        {
            m_isShowTime = false;
        }
        else
        {
            m_isShowTime = data.IsEquip();
        }

        m_isItemNewBg = false;

        m_goodItemStyle = style;

        Init();
        m_defaultBg.SetActive(false);
        // Overrides the icon texture's pixel size after Init; for example, a size of 64 gives a 64
        // by 64 icon.
        m_itemTexture.width = size;
        m_itemTexture.height = size;
    }

    public void Show(Item_t_spirit_hatch data, bool isReceived = false, bool isShowName = false, bool isShowCount = true)
    {
        // Hatch configs have separate male and female products, and the player's role sex picks
        // which one to show.
        bool isBoy = (JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleSex == ClientData.Sex_Type.Boy) ? true : false; ;
        uint itemID = (isBoy) ? data.ProduceItem_M.ItemID : data.ProduceItem_F.ItemID;
        int itemCount = (isBoy) ? data.ProduceItem_M.ItemCount : data.ProduceItem_F.ItemCount;

        //产出类型为精灵时，显示精灵图标和名称
        if (data.f_ProduceType == 1)
        {
            // For spirit products the icon, name and rarity come from the spirit table and the
            // count is fixed at 1. No item data is kept, so Init skips the bingo, flight and
            // ownership checks, and the tile gets no detail click.
            Item_t_spirit config = Config_t_spirit.Singleton.GetConfigById(itemID);
            m_imageAsset = new Common.MainImageAssetItem("ItemIcon/",
                                config.f_SpiritResources, true);
            m_goodsName = config.f_SpiritName;
            m_goodsCount = 1;
            m_isReceived = isReceived;
            m_isShowName = isShowName;
            m_isShowCount = isShowCount;
            m_isRare = (config.f_EffectOfItemFrame == 1) ? true : false;
            m_isShowDetail = false;
            m_isShowTime = false;
            m_itemData = null;
            m_goodItemStyle = goodItemStyle.Default;
            Init();
            return;
        }

        // Other product types become an ordinary item with the chosen ID and count and go through
        // the main Show path.
        Show(ClientData.ClientItemData.CreateItem(itemID, (uint)itemCount), isReceived, isShowName, isShowCount);
    }

    void Init()
    {
		// Both containers start hidden. The bingo check may enable its own node; otherwise the
		// common node is enabled below.
		commonGoodNode.SetActive(false);
        m_bingoNumberNode.SetActive(false);
        switch (m_goodItemStyle)
        {
            case goodItemStyle.Default:
            case goodItemStyle.DefaultNoBg:
            case goodItemStyle.DefaultNoBgShowTime:
                // Items in the bingo ID range use the number-ball node instead, so none of the
                // icon, background, label or effect setup below runs for them.
                if (!CheckIsShowBingoNumber(m_itemData))
                {
					commonGoodNode.SetActive(true);
                    // Starts the effect load only once per instance. The callback parents the
                    // effect under this tile at 1.25 times scale and sorts its render queue one
                    // step above the icon texture.
                    if (m_isRare && !m_isAddEffect)
                    {
                        m_effectAsset = new Common.EffectAssetItem(Common.EffectAssetHelp.Subfolder_UI, "UIFX_Jiangli_UI_Yellow");
                        m_effectAsset.Load(() =>
                        {
                            m_effect = (GameObject)Instantiate(m_effectAsset.Prefab, cachedTransform);
                            m_effect.transform.localScale = Vector3.one * 1.25f;
                            m_effect.transform.localPosition = Vector3.zero;
                            m_effect.AddComponent<Modules.UI.EffectClipFix>();
                            UIRenderQueueSorter sorter = m_effect.AddComponent<UIRenderQueueSorter>();
                            sorter.Source = m_itemTexture;
                            sorter.Offset = 1;
                            sorter.Initialize();
                        });

                        m_isAddEffect = true;
                    }
                    // Rare items show the rare background, and task tiles show it whether or not
                    // the item is rare.
                    m_goodBg.SetActive(m_isRare);
                    if (m_isUsedByUITask == true)
                    {
                        m_goodBg.SetActive(true);
                    }
                    // Only the plain Default style shows the default background, and only for
                    // non-rare items.
                    if (m_goodItemStyle == goodItemStyle.Default)
                    {
                        m_defaultBg.SetActive(!m_isRare);
                    }
                    else
                    {
                        m_defaultBg.SetActive(false);
                    }
                    // Until the asynchronous load calls back, m_effect is null and this toggle is
                    // skipped; the effect then stays active as created.
                    if (m_effect != null)
                    {
                        m_effect.SetActive(m_isRare);
                    }
                    // The texture is assigned in the load callback, not at this point.
                    m_imageAsset.Load(() =>
                    {
                        m_itemTexture.mainTexture = m_imageAsset.TexObject;
                    });
                    if (m_isShowName)
                    {
                        if (m_nameObj != null && m_nameLabel != null)
                        {
                            m_nameObj.SetActive(true);
                            m_nameLabel.text = m_goodsName;
                        }
                    }
                    else
                    {
                        if (m_nameObj != null)
                        {
                            m_nameObj.SetActive(false);
                        }
                    }

                    // Uses the centre label by default, or m_countLabel_BR in the corner layout.
                    // With the corner layout, a count of 5 shows 5 in the corner and a count of 1
                    // shows nothing.
                    if (m_isShowCount)
                    {
                        if (m_isCountInBRCorner)
                        {
                            m_countLabel.gameObject.SetActive(false);
                            // In the corner layout a count of 1 is not shown at all, so the corner
                            // label is hidden in that case.
                            if (m_goodsCount != 1)
                            {
                                if (m_countLabel_BR != null)
                                {
                                    m_countLabel_BR.gameObject.SetActive(true);
                                    m_countLabel_BR.text = m_goodsCount.ToString();
                                }
                                if (m_countFrontSize != 0)
                                {
                                    if (m_countLabel_BR != null)
                                    {
                                        m_countLabel_BR.fontSize = m_countFrontSize;
                                    }
                                }
                            }
                            else if (m_countLabel_BR != null)
                            {
                                m_countLabel_BR.gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            m_countLabel.gameObject.SetActive(true);
                            if (m_countLabel_BR != null)
                            {
                                m_countLabel_BR.gameObject.SetActive(false);
                            }
                            m_countLabel.text = m_goodsCount.ToString();
                            if (m_countFrontSize != 0)
                            {
                                m_countLabel.fontSize = m_countFrontSize;
                            }
                        }
                    }
                    else
                    {
                        // When the count is hidden only the text is cleared; both label objects
                        // keep the active state from earlier calls.
                        m_countLabel.text = "";
                    }

                    if (m_isReceived)//是否领取
                    {
                        m_receivedSpirit.SetActive(true);
                    }
                    else
                    {
                        m_receivedSpirit.SetActive(false);
                    }

                    if (m_isNew)//是否新发送
                    {
                        m_newSpirit.SetActive(true);
                    }
                    else
                    {
                        m_newSpirit.SetActive(false);
                    }
                    // Installs the detail click only when enabled. A handler installed by an
                    // earlier call on a reused tile is not removed, but OnClickShowItemInfo
                    // rechecks the flag.
                    if (m_isShowDetail) //是否显示细节
                    {
                        UIEventListener.Get(gameObject).onClick = OnClickShowItemInfo;
                    }

                    if (m_isShowTime)
                    {
                        bool isPermanent = false;
                        m_dayLabel.gameObject.SetActive(true);
                        // Items with a SingleID of 0 show the days until maturity; other items use
                        // the bag's remaining-time text.
                        if (m_itemData.SingleID == 0)
                        {
                            m_dayLabel.text = Common.CommonFunc.GetMatureDaysStr(m_goodsTime);
                        }
                        else
                        {
                            m_dayLabel.text = Modules.UI.BagWndData_Def.GetStringOfLeftTime(m_goodsTime, ref isPermanent);
                        }
                    }
                    else
                    {
                        m_dayLabel.gameObject.SetActive(false);
                    }

                    // The new-style background swaps the sprite, moves it to x = -5.2, hides its
                    // first child and recolours the count label.
                    if (m_isItemNewBg)
                    {
                        m_defaultBg.GetComponent<UISprite>().spriteName = "new/ItemGoodsBG_Blue&Purple";
                        m_defaultBg.transform.localPosition = new Vector3(-5.2f , m_defaultBg.transform.localPosition.y, m_defaultBg.transform.localPosition.z);
                        m_defaultBg.transform.GetChild(0).gameObject.SetActive(false);
                        m_countLabel.color = new Color(0.19607843f, 0.36862746f, 0.6039216f);
                    }

                    // The day banner is hidden whenever no time is shown. It gets the purple
                    // sprite when time is shown on the new background.
                    UISprite daySprite = m_dayBg.GetComponent<UISprite>();
                    if (daySprite != null)
                    {
                        if (m_isShowTime == false)
                            daySprite.gameObject.SetActive(false);
                        if (m_isShowTime == true && m_isItemNewBg)
                            daySprite.spriteName = "new/ItemGoodsBanner_Purple";
                    }
                   
                }
            // Runs for bingo items as well. The flight tag shows only when the flight feature is
            // open and the item is a flight item.
            if (tagFlight != null)
            {
                if (m_itemData != null)
                {
                    tagFlight.SetActive((JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.isSystemOpen(ClientData.EFunctionSwitch.EFunctionSWitch_Flight) && Config_t_activateflying.Singleton.IsFlightItem(m_itemData.ItemID)));    
                }
                else
                {
                    tagFlight.SetActive(false);
                }
            }
                // Activates the tile after all children are set.
                cachedGameObject.SetActive(true);

            // Shows the owned marker when the same item is clothing in the bag and the bag holds
            // more than one of it. The sprite and text reflect whether the owned copy is
            // permanent.
            if (own != null && m_itemData != null)
            {
                ClientData.ClientItemData data = JallaRa.Network.Utility.CSingleton<ClientData.ClientItem>.Singleton.GetItemByItemID(m_itemData.ItemID);
                if (data != null && data.IsClothByBag() && JallaRa.Network.Utility.CSingleton<ClientData.ClientItem>.Singleton.GetItemAllCount(m_itemData.ItemID) > 1)
                {
                    own.SetActive(true);
                    ownSprite.spriteName = data.IsForever ? "new/btn_check" : "new/btn_time";
                    lblOwnText.text = data.IsForever ? Localization.Get("已拥有：永久") : Localization.Get("已拥有：限时");
                    // Tapping the marker swaps it for the detail text, and ReturnOwnDetail swaps
                    // it back 3 seconds later through Invoke by method name.
                    UIEventListener.Get(ownSprite.gameObject).onClick = (go) =>
                    {
                        ownRoot.SetActive(true);
                        ownSprite.gameObject.SetActive(false);
                        Invoke("ReturnOwnDetail", 3f);
                    };
                }
            }
                break;
            // VIP layout: forces the new background, hides the name and time labels, and shows the
            // count in the corner as, for example, x3, at a fixed position, colour and size. An
            // aging badge with the maturity days appears for equipment. It reads m_itemData
            // directly, so this style needs a Show path that sets item data.
            case goodItemStyle.VIP_Privilege:

                cachedGameObject.SetActive(true);
				commonGoodNode.SetActive(true);
                m_imageAsset.Load(() =>
                {
                    m_itemTexture.mainTexture = m_imageAsset.TexObject;
                });

                    m_nameObj.SetActive(false);

                    m_defaultBg.GetComponent<UISprite>().spriteName = "new/ItemGoodsBG_Blue&Purple";
                    m_defaultBg.transform.localPosition = new Vector3(-5.2f, m_defaultBg.transform.localPosition.y, m_defaultBg.transform.localPosition.z);
                    m_defaultBg.transform.GetChild(0).gameObject.SetActive(false);

                m_countLabel.gameObject.SetActive(false);
                m_countLabel_BR.gameObject.SetActive(true);
                this.m_countLabel_BR.color = new Color(0.24705882f, 0.21568628f, 0.54509807f);
                m_countLabel_BR.fontSize = 20;
                    m_countLabel_BR.text = string.Format("x{0}", m_goodsCount.ToString());

                m_countLabel_BR.gameObject.transform.localPosition = new Vector3(55.5f, -50, 0);

                    m_dayLabel.gameObject.SetActive(false);
                

                m_VIP_Aging.gameObject.SetActive(m_itemData.IsEquip());
                m_VIP_Aging.transform.GetChild(0).GetComponent<UILabel>().text = Common.CommonFunc.GetMatureDaysStr(m_goodsTime);

                // Always installed here, but the handler opens details only when m_isShowDetail is
                // true.
                UIEventListener.Get(gameObject).onClick = OnClickShowItemInfo;

                break;
        }
    }

    /// <summary>
    /// Runs 3 seconds after the owned marker is tapped and restores the collapsed marker.
    /// </summary>
    private void ReturnOwnDetail()
    {
        ownRoot.SetActive(false);
        ownSprite.gameObject.SetActive(true);
    }

        /// <summary>
        /// Checks the is show bingo number ball box.检查道具类型是否是数字推动装置
        /// </summary>
        /// <returns><c>true</c>, if is show bingo number ball box was checked, <c>false</c> otherwise.</returns>
        /// <param name="itemData">Item data.</param>
    public bool CheckIsShowBingoNumber(ClientData.ClientItemData itemData)
        {

        // IDs 6501 to 6599 qualify. For example, ID 6550 shows the old-name field as the ball
        // number and mirrors the received flag, while IDs 6500 and 6600 return false without
        // changing anything. Null data also returns false.
        if (itemData != null && itemData.ItemID>6500&&itemData.ItemID<6600)
            {
                m_bingoNumberLabel.text = itemData.ConfigData.f_Name_old;
                m_bingoNumberNode.SetActive(true);
                m_receivedSpirit.SetActive(m_isReceived);
                return true;
            }
            return false;
        }
        /// <summary>
        /// 隐藏gameobj
        /// </summary>
    public void Hide()
    {
        // Hides the tile and releases the icon asset; the rare effect and its asset stay until
        // OnDestroy.
        cachedGameObject.SetActive(false);
        ClearIcon();
    }
    void ClearIcon()
    {
        // The null check and reset mean repeated Hide calls release the asset only once.
        if (m_imageAsset != null)
        {
            m_imageAsset.Destroy();
            m_imageAsset = null;
            m_itemTexture.mainTexture = null;
        }
    }

    /// <summary>
    /// The effect asset is released only here because it is reused across Show calls.
    /// </summary>
    void OnDestroy()
    {
        if (m_effectAsset != null)
        {
            m_effectAsset.Destroy();
            m_effectAsset = null;
        }
    }

    /// <summary>
    /// Rechecks the flag because handlers installed by earlier Show calls stay attached.
    /// </summary>
    void OnClickShowItemInfo(GameObject go)//如果显示细节，打开道具细节界面
    {
        if (m_isShowDetail)
        {
            Modules.UI.UI_ItemInfoWnd.Create(m_itemData);
        }
    }

    /// <summary>
    /// Applies a uniform scale; for example, 0.8 sets all three axes to 0.8.
    /// </summary>
    public void SetScale(float scale)
    {
        cachedTransform.localScale = Vector3.one * scale;
    }

    /// <summary>
    /// Lets drags on this tile scroll the given view; this needs a UIDragScrollView on the same
    /// object.
    /// </summary>
    public void AddScrollView(UIScrollView view)
    {
        dragScrollView.scrollView = view;
        dragScrollView.enabled = true;
    }
}
