/*
 * Drives the gift-pack page of the baby mall. Show fetches and sorts the gift goods for a sex and
 * resets the recycled horizontal scroll, and OnWarpContentInitItem maps each recycled cell to a
 * gift. When a cell is centred, OnChildCenter calls ShowDropItemCell, which starts CreateRoleModel
 * to dress the shown baby in the pack's preview items and rebuilds the deduplicated reward list
 * shown in the row helper. LateUpdate shrinks cells by their distance from the centre while the
 * page is shown. Hide clears the remembered item and centre index and asks the mall window to
 * restore the baby's default clothes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ClientData;
using JallaRa.Network;
using JallaRa.Network.Utility;
using Baby;
using GameHelper = JallaRa.GameHelper; using static JallaRa.GameHelper;

//宝宝商城礼包

namespace Modules.UI
{

    public class UI_BabyMall_Gift : MonoBehaviour
    {
        #region Members

        [SerializeField]
        private GameObject root;
        [SerializeField]
        private UIWrapContent wrapContent;
        [SerializeField]
        private UIScrollView scrollView;
        [SerializeField]
        private Transform centerTrans;
        [SerializeField]
        private UIWrapContentHelper warpRewardItemHelper;              //预览道具
        [SerializeField]
        private GameObject prefabRewardItemRow;                //作用掉落行预制体
        /// <summary>
        /// Smallest scale a cell reaches when it is one item width or more from the centre.
        /// </summary>
        [SerializeField]
        private float minScale = 0.9f;

        private UI_BabyMallWnd m_BabyMallWnd = null;
        /// <summary>
        /// Baby whose outfit is changed to preview the centred pack; passed in by Show.
        /// </summary>
        private Baby.Baby currBabyModel = null;
        /// <summary>
        /// Chooses which preview and drop lists are read from the gift config: male lists for
        /// SEX_MALE, female lists otherwise.
        /// </summary>
        private ClientData.Sex_Type curSexType = ClientData.Sex_Type.SEX_MALE;

        private List<ClientData.ClientGoodsData> giftListData = new List<ClientData.ClientGoodsData>();
        /// <summary>
        /// One entry per child of wrapContent, in child order, filled in Start; UpdateCellScale
        /// walks it using childCount.
        /// </summary>
        private UI_Cell_BabyMallGiftGoods[] giftGoodsArray;                    //展示物品数据
        private UICenterOnChild centerChild;
        /// <summary>
        /// Number of recycled cells under wrapContent, not the number of gifts (see dataCount).
        /// </summary>
        private int childCount;                //子节点数量
        /// <summary>
        /// Set to wrapContent.itemSize, so a cell one slot away from the centre gets the full
        /// minScale.
        /// </summary>
        private float maxDistance;
        /// <summary>
        /// Static so another screen can set it before this page opens; Show moves that item to the
        /// front once and then resets it to 0.
        /// </summary>
        public static uint FirstShowItemID = 0;     //打开时直接显示此道具
        [HideInInspector]
        public bool IsSelf = false;                 //是否本性别

        private bool isShow = false;
        public bool IsShow
        {
            get { return isShow; }
        }

        private float tempDistance;
        /// <summary>
        /// Rows created once from prefabRewardItemRow; indexed by the wrap index the helper passes
        /// to OnInitializeRewardItem.
        /// </summary>
        private List<UI_Cell_BabyMallGiftRewardRow> rewardRows = new List<UI_Cell_BabyMallGiftRewardRow>();            //道具单元项组(已加入更新队列)
        /// <summary>
        /// Rewards of the centred pack, one entry per distinct ItemID, rebuilt by ShowDropItemCell.
        /// </summary>
        private List<RewardItem> rewardItemList = new List<RewardItem>();                //可预览道具

        /// <summary>
        /// Set while CreateRoleModel runs; a second request arriving during a load does nothing.
        /// </summary>
        private bool isLoadModel = false;
        private int centerIndex;
        /// <summary>
        /// ItemID of the pack whose rewards and outfit were last built from a centre event; 0 after
        /// Hide.
        /// </summary>
        private uint curShowItemID;
        #endregion

        #region INIT

        /// <summary>
        /// Wires the two list callbacks and caches the recycled cells. This must run before Show
        /// uses giftGoodsArray or centring events arrive.
        /// </summary>
        private void Start()
        {
            warpRewardItemHelper.onInitItem = OnInitializeRewardItem;

            //中心Child控制
            centerChild = wrapContent.GetComponent<UICenterOnChild>();
            centerChild.onCenter = OnChildCenter;

            Transform childTrans = wrapContent.transform;
            childCount = childTrans.childCount;
            maxDistance = wrapContent.itemSize;
            giftGoodsArray = new UI_Cell_BabyMallGiftGoods[childCount];
            for(int i = 0; i < childCount; ++i)
            {
                giftGoodsArray[i] = childTrans.GetChild(i).GetComponent<UI_Cell_BabyMallGiftGoods>();
            }
        }
        #endregion

        #region UPDATE
        private void LateUpdate()
        {
            if (isShow)
            {
                UpdateCellScale();
            }
        }
        /// <summary>
        /// Scale is Lerp(1, minScale, clamp01(distance / maxDistance)). With minScale 0.9 and a
        /// cell half an item width from the centre, t is 0.5 and the scale is 0.95. At the centre
        /// the scale is 1, and at one width or more it is 0.9.
        /// </summary>
        private void UpdateCellScale()
        {
            for (int i = 0; i < childCount; ++i)
            {
                //计算distance需要根据父物体渲染层级的坐标才会准确
                tempDistance = Vector3.Distance(centerTrans.InverseTransformPoint(giftGoodsArray[i].cachedTransform.position), centerTrans.localPosition);
                giftGoodsArray[i].cachedTransform.localScale = Vector3.one * Mathf.Lerp(1f, minScale, Mathf.Clamp01(tempDistance / maxDistance));
            }
        }
        #endregion

        #region 刷新界面
        /// <summary>
        /// 显示此界面，并求取显示的数据
        /// </summary>
        public void Show(ClientData.Sex_Type sexType, UI_BabyMallWnd babyMallWnd, Baby.Baby currShowBaby)
        {
            // Window and baby are refreshed on every call, so a call on an open page still targets
            // the newest baby.
            m_BabyMallWnd = babyMallWnd;
            currBabyModel = currShowBaby;
            // The first call opens the page. Later calls while it is open only reload the data for
            // the new sex.
            if (!isShow)
            {
                curSexType = sexType;
                IsSelf = sexType == m_BabyMallWnd.SelectedSex;
                isShow = true;
                root.SetActive(true);
                giftListData = CSingleton<ClientMall>.Singleton.GetBabyGiftGoods(MallFilter_Recommend.Gift, sexType, true);                     //获取物品列表
                CSingleton<ClientMall>.Singleton.SortGoodsByType(ref giftListData, eMallGoodsSortType.DefaultSort);            //根据默认方式对数据进行排序

                //跳转显示物品处理
                if (FirstShowItemID != 0)
                {
                    // Puts FirstShowItemID first and orders the rest by SortIndex. This replaces
                    // the order SortGoodsByType just produced for every item.
                    giftListData.Sort((ClientData.ClientGoodsData a, ClientData.ClientGoodsData b) =>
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
                    // Cleared so the jump applies to this opening only.
                    FirstShowItemID = 0;
                }
                dataCount = giftListData.Count;
                if (dataCount > 0)
                {
                    // OnWarpContentInitItem takes a modulo by dataCount, so it is registered only
                    // when there is at least one gift.
                    wrapContent.onInitializeItem = OnWarpContentInitItem;
                }

                //滚动界面归位处理
                var panelclipOffset = scrollView.panel.clipOffset;
                panelclipOffset.x = 0;
                panelclipOffset.y = 0;
                scrollView.panel.clipOffset = panelclipOffset;
                scrollView.panel.cachedTransform.localPosition = Vector3.zero;
                scrollView.DisableSpring();
                scrollView.currentMomentum = Vector3.zero;
                wrapContent.SortBasedOnScrollMovement();
                wrapContent.WrapContent();
            }
            else
            {
                curSexType = sexType;
                IsSelf = sexType == m_BabyMallWnd.SelectedSex;
                giftListData = CSingleton<ClientMall>.Singleton.GetBabyGiftGoods(MallFilter_Recommend.Gift, sexType, true);                     //获取物品列表
                CSingleton<ClientMall>.Singleton.SortGoodsByType(ref giftListData, eMallGoodsSortType.DefaultSort);            //根据默认方式对数据进行排序
                dataCount = giftListData.Count;
                // Cleared when the new sex has no gifts, so recycled cells are not filled from an
                // empty list.
                wrapContent.onInitializeItem = dataCount > 0 ? OnWarpContentInitItem : null;

                //滚动界面归位处理
                var panelclipOffset = scrollView.panel.clipOffset;
                panelclipOffset.x = 0;
                panelclipOffset.y = 0;
                scrollView.panel.clipOffset = panelclipOffset;
                scrollView.panel.cachedTransform.localPosition = Vector3.zero;
                scrollView.DisableSpring();
                scrollView.currentMomentum = Vector3.zero;
                wrapContent.SortBasedOnScrollMovement();
                wrapContent.WrapContent();
                // The centre callback does not fire again here, so the reward list and outfit are
                // rebuilt directly for the first pack, where the scroll restarts.
                centerIndex = 0;
                ShowDropItemCell(centerIndex, m_BabyMallWnd, currShowBaby);
            }
        }
        //展示当前宝宝礼物换装
        IEnumerator CreateRoleModel(int dataIndex, UI_BabyMallWnd babyMallWnd,Baby.Baby currShowBaby)
        {
            // The wait message is shown for the whole load and hidden again at the end of the same
            // branch.
            if (!isLoadModel)
            {
                isLoadModel = true;
                UIMessageMgr.ShowMsgWait(true);
                var clientBaby = CSingleton<ClientBaby>.Singleton.GetBabyByID(babyMallWnd.ShowingBabyID);
                uint currBabyId = clientBaby.modelId;
                List<uint> tempEquipList = new List<uint>();
                // An index outside the list leaves tempEquipList empty, so the baby is dressed in
                // an empty costume list.
                if (dataIndex >= 0 && dataIndex < giftListData.Count)
                {
                    Item_t_gift itemGift = Config_t_gift.Singleton.GetConfig(giftListData[dataIndex].ItemID);
                    // Preview ids are a '|'-separated list chosen by gender; a part that is not a
                    // number is skipped.
                    string[] idArr = curSexType == ClientData.Sex_Type.SEX_MALE ? itemGift.f_PreviewIDM.Split('|') : itemGift.f_PreviewIDF.Split('|');
                    for (int j = 0; j < idArr.Length; j++)
                    {
                        uint previewId;
                        if (!UInt32.TryParse(idArr[j], out previewId))
                        {
                            continue;
                        }
                        var itemInfo = ClientData.ClientItemData.CreateItem(previewId);
                        if (itemInfo != null)
                        {
                            tempEquipList.Add(itemInfo.ItemID);
                        }
                    }
                }
                // Waits until the baby model has finished loading, then one more frame, before
                // changing its costume.
                while (!currShowBaby.IsLoadComplete)
                {
                    yield return null;
                }
                yield return null;
                currShowBaby.ChangeAllCostume(tempEquipList);
                UIMessageMgr.ShowMsgWait(false);
                isLoadModel = false;
            }
        }
        //隐藏此界面
        public void Hide()
        {
            // Resets curShowItemID and centerIndex so that reopening the page rebuilds the preview
            // even for the same pack.
            if (isShow)
            {
                curShowItemID = 0;
                centerIndex = 0;
                m_BabyMallWnd.GetBabyDefaultCloth();
                isShow = false;
                root.SetActive(false);
                // Unhooks the cell callback so the hidden list does not refill cells.
                wrapContent.onInitializeItem = null;
            }
        }
        //中心Child回调
        void OnChildCenter(GameObject go)
        {
            UI_Cell_BabyMallGiftGoods curr = go.GetComponent<UI_Cell_BabyMallGiftGoods>();
            // The cell's dataIndex was set by OnWarpContentInitItem, so it indexes giftListData
            // directly.
            centerIndex = curr.dataIndex;
            
            //控制更换
            if (centerIndex < giftListData.Count && curShowItemID != giftListData[centerIndex].ItemID)
            {
                ShowDropItemCell(centerIndex, m_BabyMallWnd, currBabyModel);
                curShowItemID = giftListData[centerIndex].ItemID;
            }
        }

        /// <summary>
        /// 展示掉落物显示
        /// </summary>
        void ShowDropItemCell(int index, UI_BabyMallWnd babyMallWnd, Baby.Baby currBabyModel)
        {
            // The outfit preview runs as a coroutine and the reward list below is built in the
            // same frame.
            StartCoroutine(CreateRoleModel(index, babyMallWnd, currBabyModel));
            // Rows are prepared from the prefab only once and named by their index. Later calls
            // reuse them.
            if(!warpRewardItemHelper.WasInitPrefab)
            {
                //必须先初始化(否则后续设置范围无法进行排序)
                List<GameObject> tempCell = warpRewardItemHelper.PrepareCell(prefabRewardItemRow);
                for (int i = 0, count = tempCell.Count; i < count; ++i)
                {
                    tempCell[i].name = i.ToString();
                    UI_Cell_BabyMallGiftRewardRow row = tempCell[i].GetComponent<UI_Cell_BabyMallGiftRewardRow>();
                    if (row)
                    {
                        rewardRows.Add(row);
                    }
                }
            }
            if(index >= 0 && index < giftListData.Count)
            {
                Item_t_gift itemGift = Config_t_gift.Singleton.GetConfig(giftListData[index].ItemID);
                List<uint> dropIDs = curSexType == ClientData.Sex_Type.SEX_MALE ? itemGift.DropMaleIds : itemGift.DropFemaleId;
                // Merges every drop table of the pack and keeps only the first entry per ItemID.
                // Tables {1,2} and {2,3} give [1,2,3].
                HashSet<uint> ditctItemIds = new HashSet<uint>();
                rewardItemList.Clear();
                for (int i = 0; i < dropIDs.Count; i++)
                {
                    Item_t_drop itemDrop = Config_t_drop.Singleton.GetConfig(dropIDs[i]);
                    if (itemDrop != null)
                    {
                        List<RewardItem> temp = itemDrop.m_DropData;
                        for (int j = 0; j < temp.Count; ++j)
                        {
                            if (!ditctItemIds.Contains(temp[j].ItemID))
                            {
                                ditctItemIds.Add(temp[j].ItemID);
                                rewardItemList.Add(temp[j]);
                            }
                        }
                    }
                }
                // Sizes the helper to the reward count and resets its position. The rows are
                // filled through OnInitializeRewardItem, which the helper calls with each row's
                // index range.
                warpRewardItemHelper.SetItemRange(rewardItemList.Count);
                warpRewardItemHelper.SetScrollBarIsShow(false);
                warpRewardItemHelper.ResetPanelAndClildPos();
            }
        }
        
        #endregion

        #region 更新数据

        #region 当前页面数据刷新
        /// <summary>
        /// Scratch value for OnWarpContentInitItem.
        /// </summary>
        private int dataIndex;
        /// <summary>
        /// Number of gifts in giftListData, set by Show.
        /// </summary>
        private int dataCount;//数据总数
        /// <summary> 滚动过程中的数据初始化回调函数 </summary>
        private void OnWarpContentInitItem(GameObject go, int wrapIndex, int realIndex)
        {
            // Wraps the unbounded realIndex into 0..dataCount-1, including negative values. With 5
            // gifts, 7 gives 2 and -1 gives 1, then 5-1 = 4. -5 gives 0 and keeps it.
            dataIndex = System.Math.Abs(realIndex) % dataCount;
            if (realIndex < 0 && dataIndex != 0)
            {
                dataIndex = dataCount - dataIndex;
            }
            go.GetComponent<UI_Cell_BabyMallGiftGoods>().Show(giftListData[dataIndex], this, dataIndex);
        }
        #endregion

        #region 道具单元格初始及数据
        /// <summary>
        /// Passes the row its slice of rewardItemList; the row hides any slot past the end.
        /// </summary>
        private void OnInitializeRewardItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            rewardRows[wrapIndex].InitData(minIndex, maxIndex, rewardItemList, this);
        }
        #endregion

        #endregion

        #region 数据请求
        //购买请求
        public void BuyGift(uint itemID)
        {
            // Opens the quick-buy window for one unit of the chosen pack.
            UI_QuickBuyWnd.QuickBuyExData data = new UI_QuickBuyWnd.QuickBuyExData();
            data.buyID = itemID;
            data.buyCount = 1;
            UIManager.ShowUISync(UIFlag.ui_quick_buy, data);
        }
        /// <summary>
        /// (同时只有Right显示的节点会响应此数据)
        /// </summary>
        public void ShowGiftInfo(ClientItemData item)
        {
            UIManager.ShowUISync(UIFlag.ui_item_info, UIFlag.ui_mall,item, UIFlag.none);
        }
        #endregion
    }
}
