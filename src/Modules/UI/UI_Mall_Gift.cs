/*
 * Drives a carousel of gift packs for one sex, with a 3D preview of the centred pack's clothes and
 * a scrolling list of its possible rewards. Show fetches and sorts the packs, resets the scroll
 * view and lets the wrap content fill its cells through OnWarpContentInitItem, which maps any
 * scroll position onto a pack. When a cell settles in the centre, OnChildCenter calls
 * ShowDropItemCell, which starts the CreateRoleModel coroutine and rebuilds the deduplicated
 * reward list that OnInitializeRewardItem hands to the reward rows. While the view is shown,
 * LateUpdate shrinks each cell by its distance from the centre, and Hide tears down the model and
 * detaches the fill callback.
 */
using ClientData;
using GameHelper = JallaRa.GameHelper; using static JallaRa.GameHelper;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network.Utility;
using JallaRa.Network;
using XLua;


namespace Modules.UI
{
    /// <summary>
    /// 杂货铺礼包界面
    /// </summary>
    public class UI_Mall_Gift : MonoBehaviour
    {
        [SerializeField] private GameObject root;
        [SerializeField] private UIWrapContent wrapContent;
        [SerializeField] private UIScrollView scrollView;
        [SerializeField] private Transform centerTrans;
        /// <summary>
        /// Displays characterModel; its TargetPlayer is cleared whenever the model is destroyed.
        /// </summary>
        [SerializeField] private UICharacterTextureCtrl characterCtrl;

        [SerializeField] private UIWrapContentHelper warpRewardItemHelper;
        [SerializeField] private GameObject prefabRewardItemRow;
        /// <summary>
        /// Shown only when there are more than three packs.
        /// </summary>
        [SerializeField] private GameObject itemArrow;


        /// <summary>
        /// One cell per child of wrapContent, cached in Start in child order; UpdateCellScale walks
        /// this array every LateUpdate.
        /// </summary>
        private UI_Cell_MallGiftGoods[] giftGoodsArray;
        private UICenterOnChild centerChild;
        public Action OnChangeModel;

        private List<ClientGoodsData> giftListData = new List<ClientGoodsData>();
        private int childCount;
        /// <summary>
        /// Distance at which a cell reaches minScale, taken from wrapContent.itemSize, so a cell
        /// one item away from the centre is fully shrunk.
        /// </summary>
        private float maxDistance;

        /// <summary>
        /// Scale of cells at or beyond maxDistance; the centred cell is at scale 1.
        /// </summary>
        [SerializeField] private float minScale = 0.9f;
        private NewPlayer.UIPlayer characterModel;

        /// <summary>
        /// Wires the centre and reward-row callbacks and caches the cells, so UpdateCellScale and
        /// OnChildCenter rely on this having run.
        /// </summary>
        private void Start()
        {
            warpRewardItemHelper.onInitItem = this.OnInitializeRewardItem;

            centerChild = wrapContent.GetComponent<UICenterOnChild>();
            centerChild.onCenter = OnChildCenter;

            Transform transform = wrapContent.transform;
            // childCount is the number of pooled cells, not packs; the wrap content reuses these
            // cells for every pack.
            childCount = transform.childCount;
            maxDistance = wrapContent.itemSize;
            giftGoodsArray = new UI_Cell_MallGiftGoods[childCount];
            for (int i = 0; i < childCount; i++)
            {
                giftGoodsArray[i] = transform.GetChild(i).GetComponent<UI_Cell_MallGiftGoods>();
            }


        }
        private void LateUpdate()
        {
            if (isShow)
            {
                UpdateCellScale();
            }
        }
        private void UpdateCellScale()
        {
            for (int i = 0; i < childCount; i++)
            {
                // Distance is measured in centerTrans's local space, between the cell's position
                // and centerTrans's localPosition.
                tempDistance = Vector3.Distance(centerTrans.InverseTransformPoint(giftGoodsArray[i].cachedTransform.position), centerTrans.localPosition);
                // Scale falls linearly from 1 to minScale over one item width: with itemSize 200
                // and minScale 0.9, a cell 100 away gets 0.95 and one 250 away is clamped to 0.9.
                giftGoodsArray[i].cachedTransform.localScale = Vector3.one * Mathf.Lerp(1, minScale, Mathf.Clamp01(tempDistance / maxDistance));
            }
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        public void Show(Sex_Type sexType)
        {
            // The first call after hiding builds everything; later calls while shown rebuild only
            // when the sex changes, so repeating the same sex does nothing.
            if (!isShow)
            {
                curSexType = sexType;
                IsSelf = (sexType == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex);
                isShow = true;
                root.SetActive(true);

                // Packs are fetched for the requested sex, which may differ from the player's own;
                // IsSelf records which.
                giftListData = CSingleton<ClientMall>.Singleton.GetRecommendGoods(MallFilter_Recommend.Gift, sexType, false);
                CSingleton<ClientMall>.Singleton.SortGoodsByType(ref giftListData, eMallGoodsSortType.DefaultSort);
                // The whole component hides itself when there are no packs for this sex.
                gameObject.SetActive(giftListData.Count > 0);



                // FirstShowItemID is a one-shot request: that pack is moved to the front and the
                // static is cleared, so later opens use the normal order.
                if (FirstShowItemID != 0)
                {
                    giftListData.Sort((a, b) =>
                    {
                        if (a.ItemID == FirstShowItemID)
                        {
                            return -1;
                        }
                        else if (b.ItemID == FirstShowItemID)
                        {
                            return 1;
                        }
                        else
                        {
                            // Every pack other than the requested one is ordered by SortIndex, so
                            // this sort replaces the DefaultSort order applied above.
                            return a.SortIndex.CompareTo(b.SortIndex);
                        }
                    });
                    FirstShowItemID = 0;
                }


                dataCount = giftListData.Count;
                if (dataCount > 0)
                {
                    // The fill callback is attached only when there are packs, because
                    // OnWarpContentInitItem takes the index modulo dataCount.
                    wrapContent.onInitializeItem = this.OnWarpContentInitItem;

                }
                itemArrow.SetActive(dataCount > 3);

                // Clip offset, panel position, spring and momentum are all reset so the carousel
                // starts at its beginning before WrapContent re-initialises every cell from the
                // new list.
                Vector2 clipOffset = scrollView.panel.clipOffset;
                clipOffset.x = 0;
                clipOffset.y = 0;
                scrollView.panel.clipOffset = clipOffset;
                scrollView.panel.cachedTransform.localPosition = Vector3.zero;
                scrollView.DisableSpring();
                scrollView.currentMomentum = Vector3.zero;
                wrapContent.SortBasedOnScrollMovement();
                wrapContent.WrapContent();
            }
            else
            {
                if (curSexType != sexType)
                {
                    curSexType = sexType;
                    IsSelf = (sexType == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex);


                    giftListData = CSingleton<ClientMall>.Singleton.GetRecommendGoods(MallFilter_Recommend.Gift, sexType, false);
                    CSingleton<ClientMall>.Singleton.SortGoodsByType(ref giftListData, eMallGoodsSortType.DefaultSort);

                    dataCount = giftListData.Count;
                    gameObject.SetActive(dataCount > 0);
                    // With no packs the fill callback is removed, so cells are not filled from the
                    // empty list.
                    wrapContent.onInitializeItem = dataCount > 0 ? this.OnWarpContentInitItem : null;

                    Vector2 clipOffset = scrollView.panel.clipOffset;
                    clipOffset.x = 0;
                    clipOffset.y = 0;
                    scrollView.panel.clipOffset = clipOffset;
                    scrollView.panel.cachedTransform.localPosition = Vector3.zero;
                    scrollView.DisableSpring();
                    scrollView.currentMomentum = Vector3.zero;
                    wrapContent.SortBasedOnScrollMovement();
                    wrapContent.WrapContent();
                    // Recentring may not fire onCenter after a data swap, so the preview and rewards
                    // are refreshed directly for the first pack, where the carousel restarts.
                    centerIndex = 0;
                    if (dataCount > 0)
                    {
                        ShowDropItemCell(centerIndex);
                        curShowItemID = giftListData[centerIndex].ItemID;
                    }
                }
            }
        }
        /// <summary>
        /// 刷新数据
        /// </summary>
        public void Show(Sex_Type sexType, MallFilter_CountryType2 type2, MallFilter_CountryType1 type1)
        {
            // Same flow as the recommended-gift overload, but the packs come from the country
            // goods filtered by type2 and type1; once shown, a call with a new filter but the same
            // sex changes nothing.
            if (!isShow)
            {
                curSexType = sexType;
                IsSelf = (sexType == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex);
                isShow = true;
                root.SetActive(true);

                giftListData = CSingleton<ClientMall>.Singleton.GetCountryGoods(type2, type1, sexType, false);
                gameObject.SetActive(giftListData.Count > 0);
                CSingleton<ClientMall>.Singleton.SortGoodsByType(ref giftListData, eMallGoodsSortType.DefaultSort);
                if (FirstShowItemID != 0)
                {
                    giftListData.Sort((a, b) =>
                    {
                        if (a.ItemID == FirstShowItemID)
                        {
                            return -1;
                        }
                        else if (b.ItemID == FirstShowItemID)
                        {
                            return 1;
                        }
                        else
                        {
                            return a.SortIndex.CompareTo(b.SortIndex);
                        }
                    });
                    FirstShowItemID = 0;
                }
                dataCount = giftListData.Count;
                if (dataCount > 0)
                {
                    wrapContent.onInitializeItem = this.OnWarpContentInitItem;

                }

                itemArrow.SetActive(dataCount > 3);
                Vector2 clipOffset = scrollView.panel.clipOffset;
                clipOffset.x = 0;
                clipOffset.y = 0;
                scrollView.panel.clipOffset = clipOffset;
                scrollView.panel.cachedTransform.localPosition = Vector3.zero;
                scrollView.DisableSpring();
                scrollView.currentMomentum = Vector3.zero;
                wrapContent.SortBasedOnScrollMovement();
                wrapContent.WrapContent();
            }
            else
            {
                if (curSexType != sexType)
                {
                    curSexType = sexType;
                    IsSelf = (sexType == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex);


                    giftListData = CSingleton<ClientMall>.Singleton.GetCountryGoods(type2, type1, sexType, false);
                    CSingleton<ClientMall>.Singleton.SortGoodsByType(ref giftListData, eMallGoodsSortType.DefaultSort);

                    dataCount = giftListData.Count;
                    gameObject.SetActive(dataCount > 0);
                    wrapContent.onInitializeItem = dataCount > 0 ? this.OnWarpContentInitItem : null;

                    Vector2 clipOffset = scrollView.panel.clipOffset;
                    clipOffset.x = 0;
                    clipOffset.y = 0;
                    scrollView.panel.clipOffset = clipOffset;
                    scrollView.panel.cachedTransform.localPosition = Vector3.zero;
                    scrollView.DisableSpring();
                    scrollView.currentMomentum = Vector3.zero;
                    wrapContent.SortBasedOnScrollMovement();
                    wrapContent.WrapContent();
                    centerIndex = 0;
                    if (dataCount > 0)
                    {
                        ShowDropItemCell(centerIndex);
                        curShowItemID = giftListData[centerIndex].ItemID;
                    }
                }
            }
        }


        /// <summary>
        /// 获取情侣装索引号，0则无
        /// </summary>
        public uint LoversClothsIndex { get; private set; }
        /// <summary>
        /// BuyGift refuses to buy when this is false, and CreateRoleModel then uses another
        /// gender's default model.
        /// </summary>
        [HideInInspector] public bool IsSelf = false;//是否是本性别
        private bool isShow = false;//界面是否显示
        private Sex_Type curSexType;

        public bool IsShow
        {
            get
            {
                return isShow;
            }
        }

        private float tempDistance;
        /// <summary>
        /// Set elsewhere before Show to bring one pack to the front; zero means no request.
        /// </summary>
        public static uint FirstShowItemID = 0;

        /// <summary>
        /// 创建角色模型
        /// </summary>
        private bool isLoadModel = false;
        /// <summary>
        /// Index in giftListData of the centred pack; Hide and a sex change reset it to 0.
        /// </summary>
        private int centerIndex = 0;
        /// <summary>
        /// Item ID whose preview and rewards are on screen; OnChildCenter skips the rebuild while
        /// the centred pack still matches, and Hide clears it so the next centre redraws.
        /// </summary>
        private uint curShowItemID = 0;
        /// <summary>
        /// Scratch value written by OnWarpContentInitItem; the coroutine parameter of the same name
        /// is separate.
        /// </summary>
        private int dataIndex;
        private int dataCount;
        /// <summary>
        /// Ignores calls made while a previous model is still loading, so a pack centred during a
        /// load gets no preview of its own. It shows a wait message, destroys any old model, builds
        /// the clothes list from the pack's preview IDs for the current sex, asks the player
        /// manager for a UI player, yields each frame until the callback marks it loaded, then
        /// raises OnChangeModel.
        /// </summary>
        private IEnumerator CreateRoleModel(int dataIndex)
        {
            if (!isLoadModel)
            {
                isLoadModel = true;
                UIMessageMgr.ShowMsgWait(true, "");
                if (characterModel != null)
                {
                    Common.AppInterface.GUIModule.PlayerManager.DestroyUICharacter(characterModel.number);
                    characterModel = null;
                    characterCtrl.TargetPlayer = null;
                    // LoversClothsIndex is cleared with the old model and set again below from the
                    // new clothes.
                    LoversClothsIndex = 0;
                }

                uint modelId = CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID;
                // For the other sex, the first default-fashion row whose gender differs from the
                // player's supplies the model ID; if no row differs, the player's own model is
                // kept.
                if (!IsSelf)
                {
                    //换性别展示
                    Item_t_default_fashion[] cfgFashionArray = Config_t_default_fashion.Singleton.Array;
                    uint curRoleSex = (uint)CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex;
                    for (int i = 0; i < cfgFashionArray.Length; i++)
                    {
                        if (cfgFashionArray[i].f_Gender != curRoleSex)
                        {
                            modelId = cfgFashionArray[i].f_IndexesId;
                            break;
                        }
                    }
                }

                bool isLoad;
                List<ClientItemData> clothsItemList = new List<ClientItemData>();
                if (giftListData.Count > 0)
                {
                    Item_t_gift config = Config_t_gift.Singleton.GetConfig(giftListData[dataIndex].ItemID);
                    // Preview item IDs are '|' separated. An entry that is not a number, and IDs
                    // that create no item, are skipped.
                    string[] itemArray = (curSexType == Sex_Type.Male ? config.f_PreviewIDM : config.f_PreviewIDF).Split('|');
                    for (int i = 0; i < itemArray.Length; i++)
                    {
                        uint previewId;
                        if (!uint.TryParse(itemArray[i], out previewId))
                        {
                            continue;
                        }
                        ClientItemData clothsItemData = ClientItemData.CreateItem(previewId);
                        if (clothsItemData != null)
                        {
                            clothsItemList.Add(clothsItemData);
                            // Only the first preview item that yields a non-zero lovers index sets
                            // LoversClothsIndex.
                            if (LoversClothsIndex == 0)
                            {
                                LoversClothsIndex = Config_t_lovers_intimacy.Singleton.GetLoversClothsIndex(clothsItemData.ItemID);
                            }
                        }
                    }
                }
                isLoad = false;
                // isLoad is a local captured by the callback; the loop below yields one frame at a
                // time until the callback sets it.
                Common.AppInterface.GUIModule.PlayerManager.CreateUIPlayer(modelId, clothsItemList, delegate (NewPlayer.UIPlayer result)
                {
                    isLoad = true;
                    characterModel = result;
                    characterModel.CreateRoleCamera();
                    characterCtrl.TargetPlayer = characterModel;

                }, null, false, true, true);
                while (!isLoad)
                {
                    yield return null;
                }
                UIMessageMgr.ShowMsgWait(false, "");
                isLoadModel = false;
                if (OnChangeModel != null)
                {
                    OnChangeModel();
                }


            }
        }

        /// <summary>
        /// 隐藏界面
        /// </summary>
        public void Hide()
        {
            // Acts only when shown; centerIndex and curShowItemID are reset so the next Show
            // redraws the first centred pack.
            if (isShow)
            {
                if (characterModel != null)
                {
                    Common.AppInterface.GUIModule.PlayerManager.DestroyUICharacter(characterModel.number);
                }
                curShowItemID = 0;
                centerIndex = 0;
                characterModel = null;
                characterCtrl.TargetPlayer = null;
                isShow = false;
                root.SetActive(false);
                // Detaching the fill callback stops hidden cells from being refilled from old
                // data.
                wrapContent.onInitializeItem = null;
            }
        }
        /// <summary>
        /// Called by the UICenterOnChild when a cell settles at the centre; the cell's dataIndex,
        /// set in OnWarpContentInitItem, maps it back to a pack.
        /// </summary>
        private void OnChildCenter(GameObject go)
        {
            UI_Cell_MallGiftGoods giftGoods = go.GetComponent<UI_Cell_MallGiftGoods>();
            centerIndex = giftGoods.dataIndex;
            if (centerIndex < giftListData.Count)
            {
                if (curShowItemID != giftListData[centerIndex].ItemID)
                {
                    ShowDropItemCell(centerIndex);
                    curShowItemID = giftListData[centerIndex].ItemID;
                }
            }
        }


        /// <summary>
        /// 显示掉落列表
        /// </summary>
        /// <param name="index"></param>
        private void ShowDropItemCell(int index)
        {
            StartCoroutine(CreateRoleModel(index));
            // Reward rows are created on the first call and reused; each row is named after its
            // position and kept in rewardRows so OnInitializeRewardItem can find it by wrapIndex.
            if (!warpRewardItemHelper.WasInitPrefab)
            {
                List<GameObject> clocs = warpRewardItemHelper.PrepareCell(prefabRewardItemRow);
                for (int i = 0, imax = clocs.Count; i < imax; ++i)
                {
                    clocs[i].name = i.ToString();
                    UI_Cell_MallGiftRewardRow item = clocs[i].GetComponent<UI_Cell_MallGiftRewardRow>();
                    if (item)
                    {
                        rewardRows.Add(item);
                    }
                }
            }
            if (index >= 0 && index < giftListData.Count)
            {
                Item_t_gift config = Config_t_gift.Singleton.GetConfig(giftListData[index].ItemID);
                // Each drop's rewards are merged into rewardItemList, keeping only the first
                // reward per item ID: drops giving items 5, 6 and 6, 7 yield 5, 6, 7.
                List<uint> dropID = (curSexType == Sex_Type.Male ? config.DropMaleIds : config.DropFemaleId);
                HashSet<uint> hashSet = new HashSet<uint>();
                rewardItemList.Clear();
                for (int i = 0; i < dropID.Count; i++)
                {
                    Item_t_drop iteme = Config_t_drop.Singleton.GetConfig(dropID[i]);
                    // Drop IDs with no config are skipped.
                    if (iteme != null)
                    {
                        List<RewardItem> listItem = iteme.m_DropData;
                        for (int j = 0; j < listItem.Count; j++)
                        {
                            if (!hashSet.Contains(listItem[j].ItemID))
                            {
                                hashSet.Add(listItem[j].ItemID);
                                rewardItemList.Add(listItem[j]);
                            }
                        }
                    }

                }

                // The helper is sized to the merged list and scrolled back to its start.
                warpRewardItemHelper.SetItemRange(rewardItemList.Count);
                warpRewardItemHelper.SetScrollBarIsShow(false);
                warpRewardItemHelper.ResetPanelAndClildPos();
            }
        }
        /// <summary>
        /// realIndex grows without bound in either direction as the carousel scrolls, so it is
        /// folded onto 0 to dataCount - 1, counting back from the end for negatives. With 5 packs,
        /// realIndex 7 gives 2, -2 gives 3 and -5 gives 0.
        /// </summary>
        private void OnWarpContentInitItem(GameObject go, int wrapIndex, int realIndex)
        {
            dataIndex = Mathf.Abs(realIndex) % dataCount;

            if (realIndex < 0)
            {
                if (dataIndex != 0)
                    dataIndex = dataCount - dataIndex;
            }
            // The cell keeps dataIndex and a reference to this view, which OnChildCenter reads
            // back.
            go.GetComponent<UI_Cell_MallGiftGoods>().Show(giftListData[dataIndex], this, dataIndex);
        }

        /// <summary>
        /// 购买
        /// </summary>
        public void BuyGift(uint itemID)
        {
            // Packs shown for the other sex can't be bought from here; the call returns without
            // opening anything.
            if (!IsSelf)
            {
                return;
            }
            // Opens the quick-buy window for a single unit of the pack.
            UI_QuickBuyWnd.QuickBuyExData exData = new UI_QuickBuyWnd.QuickBuyExData();
            exData.buyID = itemID;
            exData.buyCount = 1;
            UIManager.ShowUISync(UIFlag.ui_quick_buy, exData);
        }

        /// <summary>
        /// 显示礼包详情
        /// </summary>
        /// <param name="item"></param>
        public void ShowGiftInfo(ClientItemData item)
        {
            UIManager.ShowUISync(UIFlag.ui_item_info, UIFlag.ui_mall, item, UIFlag.none);
        }


        #region 列表


        /// <summary>
        /// Filled once in ShowDropItemCell and indexed by wrapIndex.
        /// </summary>
        private List<UI_Cell_MallGiftRewardRow> rewardRows = new List<UI_Cell_MallGiftRewardRow>();
        private List<RewardItem> rewardItemList = new List<RewardItem>();
        /// <summary>
        /// Each row receives the whole reward list plus the index range it should display.
        /// </summary>
        private void OnInitializeRewardItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            rewardRows[wrapIndex].InitData(minIndex, maxIndex, rewardItemList, this);
        }
        #endregion

    }
}
