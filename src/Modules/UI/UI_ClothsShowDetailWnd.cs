/*
 * Shows a full-screen detail view of a set of clothing items on a 3D character. OnShowWnd collects
 * every default-fashion ID from config and removes those items from the passed outfit, which gives
 * m_CurShowClothsData. The ShowWndAsync coroutine then fills the info panel for the last shown
 * item, captures a blurred background and loads the character wearing the whole outfit. Grid cells
 * broadcast "RefreshClothsDetailItem", and OnClickItem handles it to try items on or take them
 * off, refresh the panel and pick a new camera offset. Update eases the camera toward
 * m_CameraMoveTargetPos and turns the model toward m_TargetRotation. OnHideWnd releases the
 * captured texture, the icon and the character.
 */
namespace Modules.UI
{
    using System.Collections;
    using System.Collections.Generic;
    using ClientData;
    using Common;
    using Common.Messenger;
    using NewPlayer;
    using UnityEngine;

    public class UI_ClothsShowDetailWnd : UI_AutoSortDepthWnd
    {
        [SerializeField]
        private UITexture m_TxBG;

        [SerializeField]
        private TweenScale m_TsRoot;

        [SerializeField]
        private GameObject m_BtnClose;

        [SerializeField]
        private GameObject m_ObjGetPath;

        [SerializeField]
        private GameObject m_ObjCount;

        [SerializeField]
        private UITextureEx m_SpriteBG;

        [SerializeField]
        private UILabel m_LabelName;

        [SerializeField]
        private UILabel m_LabelCount;

        [SerializeField]
        private UILabel m_LabelDuration;

        [SerializeField]
        private UILabel m_LabelContent;

        [SerializeField]
        private UILabel m_LabelDrop;

        [SerializeField]
        private UILabel m_LabelRingInfo;

        [SerializeField]
        private GameObject m_CommonItemNode;

        [SerializeField]
        private UITexture m_TxIcon;

        [SerializeField]
        private UICharacterTextureCtrl m_CharacterCtr;

        [SerializeField]
        private UIModelTextureCtrl m_UIModelCtrl;

        [SerializeField]
        private UIGrid m_clothsItemGrid;

        [SerializeField]
        private UI_ClothsDetailCell m_ItemClothCell;

        /// <summary>
        /// One cell per entry of m_CurShowClothsData; LoadClothsCell destroys and rebuilds the
        /// cells each time it runs.
        /// </summary>
        private List<UI_ClothsDetailCell> m_ClothCellList = new List<UI_ClothsDetailCell>();
        private int m_BgHeight_Bag = 565;
        private int m_BgHeight_Mall = 410;

        /// <summary>
        /// ui图
        /// </summary>
        private MainImageAssetItem m_IconElem;

        /// <summary>
        /// Set only in the ShowUIPlayer callback; Update and OnClickItem use it, and OnHideWnd
        /// destroys it through the player manager.
        /// </summary>
        private UIPlayer m_SelfCharacter;

        private UIModel m_Model;

        /// <summary>
        /// The parameter object passed through Create and read back from wndData.ExData.
        /// </summary>
        private UI_ClothsShowRoughlyWnd.ClothsShowParam m_CurClothsShowParam;

        /// <summary>
        /// 默认服装
        /// </summary>
        private List<uint> m_defaultCloths = new List<uint>();

        /// <summary>
        /// 模型ID
        /// </summary>
        private byte m_ModelID;

        /// <summary>
        /// ui 创建所有要展示的衣服
        /// </summary>
        private List<ClientItemData> m_CurHaveClothsData;

        /// <summary>
        /// 当前默认衣服的数量
        /// </summary>
        private int m_curDefaultCount;

        /// <summary>
        /// ui 展示部位数据
        /// </summary>
        private List<ClientItemData> m_CurShowClothsData = new List<ClientItemData>();

        /// <summary>
        /// 相机座位
        /// </summary>
        private Vector3 m_OroginCameraPos;

        /// <summary>
        /// Camera local position that Update lerps toward; SetCameraType sets it to
        /// m_OroginCameraPos plus an offset.
        /// </summary>
        private Vector3 m_CameraMoveTargetPos;
        /// <summary>
        /// Lerp factor per second: at 60 fps, 5 * 0.0167 ≈ 0.083, so each frame covers about 8% of
        /// the remaining distance.
        /// </summary>
        private int m_CaMoveSpeed = 5;
        private int m_ModelRotaSpeed = 5;
        /// <summary>
        /// The identity rotation here means "no turn pending": Update only animates the model while
        /// this differs from identity.
        /// </summary>
        private Quaternion m_TargetRotation = Quaternion.Euler(0, 0, 0);
        /// <summary>
        /// The item whose name, description, icon, count and gain path the info panel currently
        /// shows.
        /// </summary>
        private ClientItemData oneItem;

        /// <summary>
        /// 上半身衣服
        /// </summary>
        private List<ushort> m_UpBody = new List<ushort> { 0, 1 };

        /// <summary>
        /// 下半身衣服
        /// </summary>
        private List<ushort> m_DownBody = new List<ushort> { 2, 3 };

        protected override UIFlag UIFlag
        {
            get
            {
                return UIFlag.ui_cloths_show_detail;
            }
        }

        /// <summary>
        /// The parameter travels as the window's ExData; OnShowWnd casts it back to
        /// ClothsShowParam.
        /// </summary>
        public static void Create(UI_ClothsShowRoughlyWnd.ClothsShowParam clothsShowParam)
        {
            UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_cloths_show_detail, UIFlag.none, false, clothsShowParam, UIFlag.none);
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // Cells report try-on/take-off through this message; RemoveMessage must unregister the
            // same handler so a hidden window stops reacting.
            Messenger<UI_ClothsDetailCell, bool>.AddListener("RefreshClothsDetailItem", OnClickItem);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<UI_ClothsDetailCell, bool>.RemoveListener("RefreshClothsDetailItem", OnClickItem);
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            // Loads the large common panel background once, when the window wakes.
            this.m_SpriteBG.SetMainTexture("CommonTex", "panel_bg_new_big");
            UIEventListener.Get(this.m_BtnClose).onClick = this.ClickBtnClose;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            SetActiveByRoot(true);

            //默认服装列表
            Dictionary<uint, Item_t_default_fashion> localConfig = Config_t_default_fashion.Singleton.configDic;
            // Config keys are read as 1..Count, so they must be contiguous from 1 or the
            // dictionary lookup throws.
            for (uint i = 1; i <= localConfig.Count; i++)
            {
                for (int j = 0; j < localConfig[i].ClothesID.Length; j++)
                {
                    m_defaultCloths.Add(localConfig[i].ClothesID[j]);
                }
            }

            if (wndData != null)
            {
                this.m_CurClothsShowParam = (UI_ClothsShowRoughlyWnd.ClothsShowParam)wndData.ExData;
                this.m_ModelID = this.m_CurClothsShowParam.modelID;

                //完整的服装
                this.m_CurHaveClothsData = this.m_CurClothsShowParam.curShowClothsData;

                //展示的服装，排除默认服装
                bool filtDefaultCloth = false;
                // Example: defaults {1001, 1002} and an outfit {1001, 2005} leave only 2005 in the
                // shown list. The flag is set to true and the scan stops on the first match, and
                // an item is added only when no default matched.
                foreach (var clothsData in m_CurHaveClothsData)
                {
                    for (int i = 0; i < m_defaultCloths.Count; i++)
                    {
                        if (m_defaultCloths[i] == clothsData.ItemID)
                        {
                            filtDefaultCloth = true;
                            break;
                        }
                        else
                        {
                            filtDefaultCloth = false;
                        }
                    }
                    if (!filtDefaultCloth)
                    {
                        this.m_CurShowClothsData.Add(clothsData);
                    }
                }

                // The coroutine starts only when window data is present; LoadClothsCell below
                // builds cells from whatever m_CurShowClothsData holds.
                this.StartCoroutine(this.ShowWndAsync());
            }

            LoadClothsCell();
        }

        private IEnumerator ShowWndAsync()
        {
            //预览服装列表的最后一个服装
            if (m_CurShowClothsData.Count > 0)
            {
                // The panel previews the last non-default item; with no such item the coroutine
                // ends here, so no panel text, background capture or character is produced.
                oneItem = m_CurShowClothsData[m_CurShowClothsData.Count - 1];
            }
            else
            {
                yield break;
            }
            ReadyShow = false;

            // An owned ring that the couple system records as used shows its partner's name in
            // place of the owned count.
            if (oneItem.IsOwn && oneItem.IsCloth3rdType_ByType(ItemCloth_3rdType.Ring) && JallaRa.Network.Utility.CSingleton<ClientCouple>.Singleton.HasUsedRing(oneItem.SingleID))//戒指
            {
                m_ObjCount.SetActive(false);
                m_LabelRingInfo.gameObject.SetActive(true);
                JallaRa.CoupleUsedRing ringInfo = JallaRa.Network.Utility.CSingleton<ClientCouple>.Singleton.GetUsedRing(oneItem.SingleID);

                // The partner is labelled current when the ring's couple ID equals the player's
                // present couple ID, and former otherwise.
                if (ringInfo.m_nCoupleID == JallaRa.Network.Utility.CSingleton<ClientCouple>.Singleton.CoupleId)
                {
                    m_LabelRingInfo.text = string.Format(Localization.Get("[50504f]现任：[-][1f9ff2]{0}[-]"), ringInfo.m_strCoupleName);
                }
                else
                {
                    m_LabelRingInfo.text = string.Format(Localization.Get("[50504f]前任：[-][9f9f9f]{0}[-]"), ringInfo.m_strCoupleName);
                }
            }
            else
            {
                m_LabelRingInfo.gameObject.SetActive(false);
                // For equipment, the label counts only permanent copies in the bag: with three
                // copies of the same ID, two of them permanent, it shows "2".
                if (oneItem.IsEquip())
                {
                    m_ObjCount.SetActive(true);
                    List<ClientItemData> sameIdItem = new List<ClientItemData>();
                    JallaRa.Network.Utility.CSingleton<ClientItem>.Singleton.GetSameItemIDInBag(oneItem.ItemID, ref sameIdItem);

                    int permanent = 0;
                    for (int i = 0; i < sameIdItem.Count; ++i)
                    {
                        if (sameIdItem[i].IsForever)
                        {
                            ++permanent;
                        }
                    }
                    m_LabelCount.text = permanent.ToString();
                    m_ObjCount.GetComponent<UILabel>().text = Localization.Get("拥有数量(永久)：");
                }
            }

            m_LabelName.text = oneItem.ConfigData.f_Name;
            m_LabelContent.text = oneItem.ConfigData.f_Description;
            this.ClearTxIcon();

            // Any previous icon asset was released just above; the texture is applied in the load
            // callback, once the asset is ready.
            m_IconElem = new MainImageAssetItem("ItemIcon/", JallaRa.Network.Utility.CSingleton<ClientItem>.Singleton.GetItemIconName(oneItem.ConfigData));
            m_IconElem.Load(() =>
            {
                this.m_TxIcon.mainTexture = m_IconElem.TexObject;
            });

            m_ObjGetPath.SetActive(true);
            m_TsRoot.PlayForward();
            m_TsRoot.callWhenFinished = "";

            // Waiting for the end of the frame lets the blurred frame finish rendering before
            // CaptureCamera copies the full screen into m_TxBG; OnHideWnd destroys that texture.
            RapidBlurEffect.RenderStart();
            yield return new WaitForEndOfFrame();
            this.m_TxBG.mainTexture = CommonFunc.CaptureCamera(NGUITools.FindCameraForLayer(this.gameObject.layer), new Rect(0f, 0f, Screen.width, Screen.height));
            RapidBlurEffect.RenderEnd();

            ReadyShow = true;

            m_CharacterCtr.gameObject.SetActive(true);

            bool isLoad = false;
            // The character is built with the full outfit, defaults included, so the model is
            // complete even though the panel and cells list only non-default items.
            AppInterface.GUIModule.ShowUIPlayer(m_ModelID, m_CurHaveClothsData, delegate (UIPlayer result)
                {
                    isLoad = true;
                    m_SelfCharacter = result;
                    m_SelfCharacter.CreateRoleCamera();
                    m_CharacterCtr.TargetPlayer = m_SelfCharacter;
                    // Records the camera's starting position; every SetCameraType offset is added
                    // to this base, so the camera target must not be computed before this callback
                    // runs.
                    m_OroginCameraPos = m_SelfCharacter.playerCamer.transform.localPosition;

                    // When exactly one item beyond m_curDefaultCount is shown and it is a weapon,
                    // the model is given a -150 degree yaw target, which Update then slerps
                    // toward.
                    if (m_CurShowClothsData.Count - m_curDefaultCount == 1)
                    {
                        foreach (var item in m_CurShowClothsData)
                        {
                            if (item.ConfigData.f_Type2 == (int)TypeCom.Weapon)
                            {
                                m_TargetRotation = Quaternion.Euler(0f, -150f, 0f);
                            }
                        }
                    }
                });
            // Polls once per frame until the load callback sets isLoad; if the callback never
            // fires, the coroutine stays here.
            while (!isLoad)
            {
                yield return null;
            }
            m_LabelDrop.text = ClientData.ItemCommonDef.GetItemGainPathString(oneItem.ConfigData.f_GainPath);
            // Runs after loading because the offset is applied to m_OroginCameraPos, which the
            // callback sets.
            this.SetCameraType();
        }

        /// <summary>
        /// Fills the same panel fields as ShowWndAsync for the current oneItem, without the tween,
        /// background capture or model load, and then highlights every grid cell in the same Type2
        /// slot.
        /// </summary>
        private void refreshDetailWnd()
        {
            if (oneItem.IsOwn && oneItem.IsCloth3rdType_ByType(ItemCloth_3rdType.Ring) && JallaRa.Network.Utility.CSingleton<ClientCouple>.Singleton.HasUsedRing(oneItem.SingleID))//戒指
            {
                m_ObjCount.SetActive(false);
                m_LabelRingInfo.gameObject.SetActive(true);
                JallaRa.CoupleUsedRing ringInfo = JallaRa.Network.Utility.CSingleton<ClientCouple>.Singleton.GetUsedRing(oneItem.SingleID);

                if (ringInfo.m_nCoupleID == JallaRa.Network.Utility.CSingleton<ClientCouple>.Singleton.CoupleId)
                {
                    m_LabelRingInfo.text = string.Format(Localization.Get("[50504f]现任：[-][1f9ff2]{0}[-]"), ringInfo.m_strCoupleName);
                }
                else
                {
                    m_LabelRingInfo.text = string.Format(Localization.Get("[50504f]前任：[-][9f9f9f]{0}[-]"), ringInfo.m_strCoupleName);
                }
            }
            else
            {
                m_LabelRingInfo.gameObject.SetActive(false);
                if (oneItem.IsEquip())
                {
                    m_ObjCount.SetActive(true);
                    List<ClientItemData> sameIdItem = new List<ClientItemData>();
                    JallaRa.Network.Utility.CSingleton<ClientItem>.Singleton.GetSameItemIDInBag(oneItem.ItemID, ref sameIdItem);
                    int permanent = 0;
                    for (int i = 0; i < sameIdItem.Count; ++i)
                    {
                        if (sameIdItem[i].IsForever)
                        {
                            ++permanent;
                        }
                    }
                    m_LabelCount.text = permanent.ToString();
                    m_ObjCount.GetComponent<UILabel>().text = Localization.Get("拥有数量(永久)：");
                }
            }

            m_LabelName.text = oneItem.ConfigData.f_Name;
            m_LabelContent.text = oneItem.ConfigData.f_Description;
            this.ClearTxIcon();

            m_IconElem = new MainImageAssetItem("ItemIcon/", JallaRa.Network.Utility.CSingleton<ClientItem>.Singleton.GetItemIconName(oneItem.ConfigData));
            m_IconElem.Load(() =>
            {
                this.m_TxIcon.mainTexture = m_IconElem.TexObject;
            });

            m_ObjGetPath.SetActive(true);
            m_LabelDrop.text = ClientData.ItemCommonDef.GetItemGainPathString(oneItem.ConfigData.f_GainPath);

            List<Transform> clothsArr = m_clothsItemGrid.GetChildList();

            for (int i = 0; i < clothsArr.Count; i++)
            {
                // Matches by slot type, not by item, so every cell sharing oneItem's Type2 gets
                // the "selected" sprite.
                if (clothsArr[i].GetComponent<UI_ClothsDetailCell>().ItemData.ConfigData.f_Type2 == oneItem.ConfigData.f_Type2)
                {
                    clothsArr[i].GetComponent<UI_ClothsDetailCell>().BgEquipItem.spriteName = "new/cloths_detail1";
                }
            }
        }

        private void LoadClothsCell()
        {
            // Destroys cells from an earlier build before creating new ones, so repeated calls do
            // not stack cells in the grid.
            if (m_ClothCellList.Count > 0)
            {
                for (int i = 0; i < m_ClothCellList.Count; ++i)
                {
                    this.m_ClothCellList[i].Destroy();
                }
                m_ClothCellList.Clear();
            }
            for (int i = 0; i < m_CurShowClothsData.Count; ++i)
            {
                var clothCell = this.m_ItemClothCell.Instantiate<UI_ClothsDetailCell>(this.m_clothsItemGrid.transform);
                // A negative X scale mirrors each cell horizontally inside the grid.
                clothCell.transform.localScale = new Vector3(-1f, 1f, 1f);
                clothCell.InitUI(m_CurShowClothsData[i]);
                clothCell.Show = true;
                m_ClothCellList.Add(clothCell);
            }
        }
        /// <summary>
        /// 点击操作
        /// </summary>
        /// <param name="cellItem">Cell item.</param>
        /// <param name="isTryOn">If set to <c>true</c> is try on.</param>
        private void OnClickItem(UI_ClothsDetailCell cellItem, bool isTryOn)
        {
            // Only equipment reacts; other item kinds are ignored.
            ClientItemData item = cellItem.ItemData;
            if (item.IsEquip())
            {
                if (isTryOn)//试穿
                {
                    //摸型等特殊处理
                    if (item.ConfigData.f_Type1 == (int)ItemType.Equip && item.ConfigData.f_Type2 >= (int)TypeCom.Mount && item.ConfigData.f_Type2 <= (int)TypeCom.Toy)
                    {
                        m_SelfCharacter.ShowMotionInMallPreview(item);
                    }
                    else
                    {
                        m_SelfCharacter.PutOnOneCostumesWithDiscolor(item);
                    }

                    if (item.ConfigData.f_Type2 == (int)TypeCom.Weapon)
                    {
                        m_TargetRotation = Quaternion.Euler(0f, -150f, 0f);
                    }

                    // The item put on becomes the panel's subject and is appended, so it is also
                    // the last entry later code reads.
                    oneItem = item;
                    m_CurShowClothsData.Add(item);
                }
                else//脱掉
                {
                    // Taking off the only remaining item is refused and the cell is set back to
                    // preview, so the model always keeps at least one shown item.
                    if (m_CurShowClothsData.Count <= 1)//如果是显示的最后一件装备
                    {
                        cellItem.IsClothPreview = true;
                        return;
                    }
                    cellItem.BgEquipItem.spriteName = "new/cloths_detail2";

                    // The model is changed before the list, so the look and m_CurShowClothsData
                    // stay in step.
                    m_SelfCharacter.PutOffOneCostumes(item);
                    m_CurShowClothsData.Remove(item);

                    if (m_CurShowClothsData.Count > 0)
                    {
                        oneItem = m_CurShowClothsData[m_CurShowClothsData.Count - 1];
                    }
                    else
                    {
                        oneItem = m_CurHaveClothsData[m_CurHaveClothsData.Count - 1];
                    }
                }

                // Checked after either branch: if a take-off leaves only a weapon, the model turns
                // to -150 degrees yaw.
                if (m_CurShowClothsData.Count == 1 && m_CurShowClothsData[0].ConfigData.f_Type2 == (int)TypeCom.Weapon)
                {
                    m_TargetRotation = Quaternion.Euler(0f, -150f, 0f);
                }

                // The panel must be refreshed before SetCameraType so both reflect the updated
                // list and oneItem.
                refreshDetailWnd();
                SetCameraType();
            }
        }
        /// <summary>
        /// 推进摄像机
        /// </summary>
        private void SetCameraType()
        {
            // The offset starts at zero, so an empty list, or one holding only face items, sends
            // the camera back to its starting position.
            Vector3 tempInt = Vector3.zero;

            if (m_CurShowClothsData.Count > 0)
            {
                // Every item is visited and later items overwrite earlier offsets: [top, wing]
                // ends at (0, 0, 2), while [wing, top] ends at (0, 0.3, -4).
                for (int i = 0; i < m_CurShowClothsData.Count; ++i)
                {
                    if (m_CurShowClothsData[i].ConfigData.f_Type2 == (int)TypeCom.Wing)
                    {
                        tempInt = new Vector3(0f, 0f, 2f);
                    }
                    else if (m_CurShowClothsData[i].ConfigData.f_Type2 == (int)TypeCom.Face)
                    {
                        continue;
                    }
                    else
                    {
                        // The upper/lower test looks at the whole list, not at the current item:
                        // with both halves present the offset is left unchanged, with only the
                        // upper half the camera moves up and closer, and with only the lower half
                        // it moves down and closer.
                        if (IsContainUpBody() && IsContainDownBody())
                        {
                            continue;
                        }
                        else if (IsContainUpBody() && !IsContainDownBody())//上半身
                        {
                            tempInt = new Vector3(0f, 0.3f, -4f);
                        }
                        else if (!IsContainUpBody() && IsContainDownBody()) //下半身
                        {
                            tempInt = new Vector3(0f, -0.5f, -4f);
                        }
                    }
                }
            }
            m_CameraMoveTargetPos = m_OroginCameraPos + tempInt;
        }

        /// <summary>
        /// 预览是否包含上半身(头发，上衣)
        /// </summary>
        /// <returns><c>true</c>, if contain up body was ised, <c>false</c> otherwise.</returns>
        private bool IsContainUpBody()
        {
            // Returns true as soon as any shown item's Type2 is 0 or 1 (the m_UpBody list); an
            // empty list gives false.
            foreach (var upType in m_UpBody)
            {
                for (int i = 0; i < m_CurShowClothsData.Count; ++i)
                {
                    if (m_CurShowClothsData[i].ConfigData.f_Type2 == upType)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 预览是否包含下半身(裤，鞋)
        /// </summary>
        /// <returns><c>true</c>, if contain down body was ised, <c>false</c> otherwise.</returns>
        private bool IsContainDownBody()
        {
            // Same test as IsContainUpBody, using Type2 values 2 and 3 from m_DownBody.
            foreach (var downType in m_DownBody)
            {
                for (int i = 0; i < m_CurShowClothsData.Count; ++i)
                {
                    if (m_CurShowClothsData[i].ConfigData.f_Type2 == downType)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private void Update()
        {
            if (m_SelfCharacter != null)
            {
                // Unity's Vector3 inequality uses an approximate comparison, so the lerp stops
                // once the camera is within that tolerance of the target.
                if (m_SelfCharacter.playerCamer.transform.localPosition != m_CameraMoveTargetPos)
                {
                    Vector3 init = Vector3.Lerp(m_SelfCharacter.playerCamer.transform.localPosition, m_CameraMoveTargetPos, m_CaMoveSpeed * Time.deltaTime);
                    m_SelfCharacter.playerCamer.transform.localPosition = init;
                }
            }

            if (m_SelfCharacter != null)
            {
                // While a turn is pending, manual rotation through m_CharacterCtr is disabled; a
                // turn to the identity rotation itself cannot be animated, because identity is the
                // "nothing pending" marker.
                if (m_TargetRotation != Quaternion.Euler(0, 0, 0))
                {
                    m_SelfCharacter.PlayerModelTrans.localRotation = Quaternion.Slerp(m_SelfCharacter.PlayerModelTrans.localRotation, m_TargetRotation, m_ModelRotaSpeed * Time.deltaTime);

                    // Compares the quaternion y components, also against the negated value because
                    // q and -q give the same rotation; once either is within 1e-5 the turn ends
                    // and manual rotation is allowed again.
                    if (Mathf.Abs(m_TargetRotation.y - m_SelfCharacter.PlayerModelTrans.localRotation.y) < 0.00001f || Mathf.Abs(m_SelfCharacter.PlayerModelTrans.localRotation.y + m_TargetRotation.y) < 0.00001f)
                    {
                        m_TargetRotation = Quaternion.Euler(0, 0, 0);
                        m_CharacterCtr.m_CanRotate = true;
                        return;
                    }
                    else
                    {
                        m_CharacterCtr.m_CanRotate = false;
                    }
                }
            }
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Tells listeners that the item info window has closed before the window's own
            // resources are released.
            Messenger.Broadcast("ItemInfoWndClose");
            this.ClearTxIcon();
            // The background texture was created by CaptureCamera, so it is destroyed here and the
            // reference cleared.
            Destroy(this.m_TxBG.mainTexture);
            this.m_TxBG.mainTexture = null;

            if (m_SelfCharacter != null)
            {
                // The character is destroyed through the player manager by its number, and the
                // controller's target is cleared so it no longer points at the removed model.
                AppInterface.GUIModule.PlayerManager.DestroyUICharacter(m_SelfCharacter.number);
                m_CharacterCtr.TargetPlayer = null;
                m_SelfCharacter = null;
            }

            if (m_Model != null)
            {
                m_Model.Destroy();
            }
        }

        private void OnDestroy()
        {
            // Releases the icon again if the object is destroyed without being hidden; ClearTxIcon
            // does nothing once m_IconElem is null.
            this.ClearTxIcon();
        }

        /// <summary>
        /// Releases the loaded icon asset and clears the texture only when an icon is held, so
        /// repeated calls are harmless.
        /// </summary>
        private void ClearTxIcon()
        {
            if (m_IconElem != null)
            {
                m_IconElem.Destroy();
                m_IconElem = null;
                this.m_TxIcon.mainTexture = null;
            }
        }

        private void ClickBtnClose(GameObject go)
        {
            UIManager.HideUIWnd(this.UIID);
        }

        /// <summary>
        /// Hides the window the same way as the close button.
        /// </summary>
        private void OnFinishCloseAnim()
        {
            UIManager.HideUIWnd(this.UIID);
        }
    }
}
