/*
 * Drives a window that ranks babies by ability type, one page at a time, using paging state held
 * in the shared ClientRank singleton. Choosing a tag resets paging, sets the rank type and title,
 * shows a wait message and sends a request; the "GetBabyRankDataRes" message then refreshes the
 * list. The list is drawn through a wrap-content helper that fills recycled RankItem cells on
 * demand. Dragging past either end of the scroll view steps the page and requests again. The
 * "RefreshBabyRankItemSelectState" message marks the row whose first couple member matches,
 * ShowModel builds a couple-and-babies preview, and hiding the window releases the background,
 * billboard prefab, platforms and model.
 */
using ClientData;
using Common;
using Common.Messenger;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using UIPlayer = NewPlayer.UIPlayer;

namespace Modules.UI
{
    public class UI_BabyRankWnd : UIWndBase
    {

        [SerializeField]
        private GameObject goBackBtn;

        [SerializeField]
        private UICharacterTextureCtrl characterTexCtrl;

        [SerializeField]
        private UILabel myselfRankLbl;

        [SerializeField]
        private UILabel rankTitleLbl;

        [SerializeField]
        private UI_TagManager tagManager;

        //bg
        [SerializeField]
        private UITexture texBg;

        //listinfo
        [SerializeField]
        private GameObject rankContentNode;
        //infoNode
        [SerializeField]
        private GameObject rankCntentInfoNode;
        [SerializeField]
        private UIWrapContentHelper contentHelper;
        [SerializeField]
        private GameObject itemPrefab;
        [SerializeField]
        private UIScrollBar scrollBar;
        [SerializeField]
        private UIScrollView contentSV;

        private string currRanlValTypeStr = string.Empty;

        /// <summary>
        /// Points at the ClientRank singleton's current list after each refresh, so setting
        /// isSelected here changes the same entry objects that singleton holds.
        /// </summary>
        private List<RankBabyItemData> rankItemDataList = new List<RankBabyItemData>();

        /// <summary>
        /// Cell components created once from itemPrefab; OnInitializeItem picks one by wrapIndex.
        /// </summary>
        private List<RankItem> rankItemList = new List<RankItem>();

        private List<RankGeneralCtrl> listRankGeneralCtrl = new List<RankGeneralCtrl>();

        //top
        [SerializeField]
        private Transform flagParent;

        private List<Platform> listPlatform = new List<Platform>();

        private MainImageAssetItem m_imageAssetItem = null;

        /// <summary>
        /// Added lazily to this window's GameObject on the first preview, then reused for every
        /// later preview.
        /// </summary>
        private AnimationCouple m_animCouple = null;

        /// <summary>
        /// Loader for the platform-top prefab; it is set only when UIManager has no cached
        /// instance, and destroyed on hide.
        /// </summary>
        private NGUIAssetItem m_nguiAsset = null;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_baby_rank;
        }

        /// <summary>
        /// Wires the click, tag, cell-fill and drag handlers. The background texture is assigned
        /// only inside the load callback, so it appears when the load finishes.
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(goBackBtn).onClick = ClickGoBackBtn;
            tagManager.onChooseHandle += OnChooseTagRank;
            contentHelper.onInitItem = OnInitializeItem;
            contentSV.onDragFinished = SVDragFinished;
            contentSV.onDragStarted = SVDragStart;
            if (null == m_imageAssetItem)
            {
                m_imageAssetItem = new MainImageAssetItem("UI_BG/", "RankBG");
            }
            m_imageAssetItem.Load(() =>
            {
                texBg.mainTexture = m_imageAssetItem.TexObject;
            });
        }

        /// <summary>
        /// Every listener added here is removed in RemoveMessage with the same name and delegate,
        /// so the two lists must stay in step.
        /// </summary>
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger.AddListener("GetBabyRankDataRes", GetRankDataRes);
            Messenger<RankBabyItemData, RankItem>.AddListener("RefreshBabyRankItemSelectState", RefreshCurrSelectItemState);

            // Opening either player-info view hides this window's root, and leaving either one
            // shows it again.
            Messenger.AddListener("EnterOtherPlayerInfo", OnEnterPlayerInfoHandle);
            Messenger.AddListener("EnterPlayerInfo", OnEnterPlayerInfoHandle);
            Messenger.AddListener("ExitOtherPlayerInfo", OnExitPlayerInfoHandle);
            Messenger.AddListener("ExitPlayerInfo", OnExitPlayerInfoHandle);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger.RemoveListener("GetBabyRankDataRes", GetRankDataRes);
            Messenger<RankBabyItemData, RankItem>.RemoveListener("RefreshBabyRankItemSelectState", RefreshCurrSelectItemState);

            Messenger.RemoveListener("EnterOtherPlayerInfo", OnEnterPlayerInfoHandle);
            Messenger.RemoveListener("EnterPlayerInfo", OnEnterPlayerInfoHandle);
            Messenger.RemoveListener("ExitOtherPlayerInfo", OnExitPlayerInfoHandle);
            Messenger.RemoveListener("ExitPlayerInfo", OnExitPlayerInfoHandle);
        }

        private void OnExitPlayerInfoHandle()
        {
            SetActiveByRoot(true);
        }

        private void OnEnterPlayerInfoHandle()
        {
            SetActiveByRoot(false);
        }

        /// <summary>
        /// Reloads the tab in currSelectIndex, which starts at 0 and is kept across hide and show,
        /// so the window reopens on the last chosen tab.
        /// </summary>
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            if (!CSingleton<ClientPlayer>.Singleton.isSystemOpen(
                EFunctionSwitch.EFunctionSWitch_BabyTravel))
            {
                // Takes the last tag to be the baby-travel one and hides its cell when that
                // function switch is off; TagArray must have at least one entry.
                tagManager.TagArray[tagManager.TagArray.Count - 1].m_Cell.gameObject.SetActive(false);
            }
            LoadAsset();
            OnChooseTagRank(currSelectIndex);
        }

        private void LoadAsset()
        {
            // Loads only when UIManager has no cached instance. The instance is placed under the
            // UI root, deactivated and cached there until OnHideWnd destroys it.
            if (!UIManager.SingleUIMgr.PrefabBillboardRankPlatformTop)
            {
                m_nguiAsset = new NGUIAssetItem("ui_rank.u", "ui_billboard_platformtop");
                m_nguiAsset.Load(() =>
                {
                    var o = m_nguiAsset.AddToUIRoot();
                    o.SetActive(false);
                    UIManager.SingleUIMgr.PrefabBillboardRankPlatformTop = o;
                });
            }
        }

        /// <summary>
        /// Clears every resource that OnShowWnd, the platforms and the preview set up. Nulling the
        /// cached prefab lets the next LoadAsset load it again.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            for (int i = 0, max = listRankGeneralCtrl.Count; i < max; ++i)
            {
                listRankGeneralCtrl[i].Hide();
            }
            ClearPlatformInfo();
            if (null != m_imageAssetItem)
            {
                m_imageAssetItem.Destroy();
                m_imageAssetItem = null;
                texBg.mainTexture = null;
            }
            HideModel();

            if (null != UIManager.SingleUIMgr.PrefabBillboardRankPlatformTop)
            {
                Destroy(UIManager.SingleUIMgr.PrefabBillboardRankPlatformTop);
                UIManager.SingleUIMgr.PrefabBillboardRankPlatformTop = null;
            }
            if (null != m_nguiAsset)
            {
                m_nguiAsset.Destroy();
                m_nguiAsset = null;
            }
        }

        private void ClearPlatformInfo()
        {
            for (int i = 0, max = listPlatform.Count; i < max; ++i)
            {
                listPlatform[i].DestroyTopUI();
            }
            Common.AppInterface.GUIModule.DestroyRankCtrl();
        }

        private void ClickGoBackBtn(GameObject go)
        {
            Close();
        }

        /// <summary>
        /// Forwards each frame to GUIModule.RankCtrl while this component is enabled.
        /// </summary>
        private void Update()
        {
            Common.AppInterface.GUIModule.RankCtrl.Update();
        }

        /// <summary>
        /// The tab index is used both as the EBabyAbilityType value and as the title key suffix;
        /// for example, index 2 gives "BabyRank_Title_2". Paging is reset before the request so
        /// that a new type starts from the reset page. Setting isRefreshModelWhenDrag means cells
        /// are filled with model refresh on until the user picks a row.
        /// </summary>
        private void OnChooseTagRank(int index)
        {
            CSingleton<ClientRank>.Singleton.ResetPageData();
            isRefreshModelWhenDrag = true;
            currSelectIndex = index;
            CurrSelectRankType = (EBabyAbilityType)currSelectIndex;
            rankTitleLbl.text = Localization.Get(string.Format("BabyRank_Title_{0}", currSelectIndex.ToString()));
            GetCurrRankData();
        }

        private void GetCurrRankData()
        {
            // The wait message stays up until GetRankDataRes clears it. SVDragFinished changes the
            // singleton's currPage before it calls this method.
            UIMessageMgr.ShowMsgWait(true);
            CSingleton<ClientRank>.Singleton.SendMsgGetBabyRankDate(CurrSelectRankType);
        }

        private void GetRankDataRes()
        {
            UIMessageMgr.ShowMsgWait(false);
            RefreshPanel();
        }

        /// <summary>
        /// Marks as selected the row whose first couple member's role id equals currShowRoleId, so
        /// the shown model stays highlighted after a page reload. Other rows keep the flag they
        /// already have. After HideModel, currShowRoleId is 0, so only a role id of 0 would match.
        /// </summary>
        private void RefreshPanel()
        {
            myselfRankLbl.text = CSingleton<ClientRank>.Singleton.CurrMyRank;
            rankItemDataList = CSingleton<ClientRank>.Singleton.currBabyItemDataList;

            for (int i = 0, max = rankItemDataList.Count; i < max; i++)
            {
                if (CheckIsShowImageByRoleId(rankItemDataList[i].rowInfo.coupleList[0].m_Info.m_nRoleID))
                {
                    rankItemDataList[i].isSelected = true;
                }
            }

            nowDataCount = rankItemDataList.Count;
            // An empty page leaves no row to preview, so the model is cleared.
            if (nowDataCount <= 0)
            {
                HideModel();
            }
            // Always passes true, so the panel and the cell positions go back to the top.
            UICoroutine.uiCoroutine.StartCoroutine(ResetPanel(true));
        }

        private void SetStopefreshModel()
        {
            // Once the user picks a row, later cell fills pass false, so scrolling no longer
            // refreshes the model.
            if (isRefreshModelWhenDrag)
            {
                isRefreshModelWhenDrag = false;
            }
        }

        /// <summary>
        /// Selects by the first couple member's role id and deselects every other row. It records
        /// that id as shown, then has every cell redraw its background.
        /// </summary>
        private void RefreshCurrSelectItemState(RankBabyItemData data, RankItem item)
        {
            SetStopefreshModel();
            for (int i = 0, max = rankItemDataList.Count; i < max; i++)
            {
                rankItemDataList[i].isSelected = rankItemDataList[i].rowInfo.coupleList[0].m_Info.m_nRoleID == data.rowInfo.coupleList[0].m_Info.m_nRoleID;
            }
            currShowRoleId = data.rowInfo.coupleList[0].m_Info.m_nRoleID;
            for (int i = 0, max = rankItemList.Count; i < max; i++)
            {
                rankItemList[i].RefreshItemBG();
            }
        }

        /// <summary>
        /// Clears any previous model first. coupleList must hold at least two entries, read as self
        /// and lover. The couple is built only for one or two babies; with any other count nothing
        /// is built, yet the texture is still activated.
        /// </summary>
        private void ShowCharacterImage(CBabyRankClientInfo info)
        {
            HideModel();
            if (info != null)
            {
                var list = info.coupleList;
                CRankPlayerInfo selfData = list[0],
                    loverData = list[1];
                List<ClientItemData> selfEquips = new List<ClientItemData>();
                InitEquipData(selfData.m_ListEquip, ref selfEquips);
                List<ClientItemData> loverEquips = new List<ClientItemData>();
                InitEquipData(loverData.m_ListEquip, ref loverEquips);

                if (null == m_animCouple)
                {
                    m_animCouple = CachedGameObject.AddComponent<AnimationCouple>();
                }

                var babyList = info.babyList;

                if (babyList.Count == 1)
                {
                    // The Reset runs only when ClientCouple reports its couple action done, and it
                    // reads UsedCoupleActions at that moment.
                    CSingleton<ClientCouple>.Singleton.ListenCoupleActionDone(() =>
                    {
                        // Unregisters itself first, so this handler runs once per request.
                        CSingleton<ClientCouple>.Singleton.ListenCoupleActionDone(null);
                        m_animCouple.Reset(selfData.m_ModelID, selfEquips, loverData.m_ModelID, loverEquips,
                            babyList[0].modelId, babyList[0].m_listClothTypes,
                            CSingleton<ClientCouple>.Singleton.UsedCoupleActions, () =>
                        {
                            // The texture is pointed at the character only after Reset's callback,
                            // once the couple exists.
                            characterTexCtrl.TargetPlayer = m_animCouple.Character;
                            characterTexCtrl.gameObject.SetActive(true);
                        }, false);
                    });
                }
                else if (babyList.Count == 2)
                {
                    CSingleton<ClientCouple>.Singleton.ListenCoupleActionDone(() =>
                    {
                        CSingleton<ClientCouple>.Singleton.ListenCoupleActionDone(null);
                        m_animCouple.Reset(selfData.m_ModelID, selfEquips, loverData.m_ModelID, loverEquips,
                            babyList[0].modelId, babyList[0].m_listClothTypes,
                            babyList[1].modelId, babyList[1].m_listClothTypes,
                            CSingleton<ClientCouple>.Singleton.UsedCoupleActions, () =>
                        {
                            characterTexCtrl.TargetPlayer = m_animCouple.Character;
                            characterTexCtrl.gameObject.SetActive(true);
                        }, false);
                    });
                }
                characterTexCtrl.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Clears the list, then adds one item per equipment id with its discolor value. A null
        /// list is left as it is.
        /// </summary>
        private void InitEquipData(Dictionary<uint, ItemDiscolor> dic, ref List<ClientItemData> list)
        {
            var dicKeys = dic.Keys;
            if (list != null)
            {

                list.Clear();
                foreach (uint id in dicKeys)
                {
                    ClientItemData data = ClientItemData.CreateItem(id);
                    data.itemDiscolor = dic[id];
                    list.Add(data);
                }
            }
        }

        private UIPlayer otherCharacter = null;

        /// <summary>
        /// Zeroing currShowRoleId stops RefreshPanel from re-marking the previously shown row.
        /// </summary>
        private void HideModel()
        {
            characterTexCtrl.TargetPlayer = null;
            if (otherCharacter != null)
            {
                AppInterface.GUIModule.PlayerManager.DestroyUICharacter(otherCharacter.number);
                otherCharacter = null;
            }
            currShowRoleId = 0;
        }

        private EBabyAbilityType CurrSelectRankType;
        /// <summary>
        /// Each RankItem gets this window through InitInfo, which is how a row can ask for its
        /// preview.
        /// </summary>
        public void ShowModel(CBabyRankClientInfo info)
        {
            ShowCharacterImage(info);
        }
        private uint currShowRoleId = 0;

        private bool CheckIsShowImageByRoleId(uint roleId)
        {
            return currShowRoleId == roleId;
        }

        private int currSelectIndex = 0;
        private int nowDataCount = 0;

        /// <summary>
        /// The cells are built from itemPrefab only on the first run. One frame is yielded before
        /// the scroll bar is set to 0 and the item range is set to nowDataCount.
        /// </summary>
        private System.Collections.IEnumerator ResetPanel(bool isResetPanel)
        {
            UIMessageMgr.ShowMsgWait(true);
            if (!contentHelper.WasInitPrefab)
            {
                List<GameObject> listCell = contentHelper.PrepareCell(itemPrefab);
                for (int i = 0, max = listCell.Count; i < max; i++)
                {
                    RankItem item = listCell[i].GetComponent<RankItem>();
                    rankItemList.Add(item);
                }
            }
            // Waits one frame so newly prepared cells exist before the helper positions them.
            yield return null;
            contentHelper.SetScrollBarValue(0);
            contentHelper.SetItemRange(nowDataCount);
            if (isResetPanel)
            {
                contentHelper.ResetPanelAndClildPos();
            }
            else
            {
                contentHelper.ResetChildPositions();
            }
            UIMessageMgr.ShowMsgWait(false);
        }
        /// <summary>
        /// wrapIndex picks the recycled cell and minIndex picks the data row. Rows at or beyond
        /// nowDataCount are skipped, so leftover cells keep their old content. The tab index is
        /// cast through byte to ERankType.
        /// </summary>
        private void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            if (nowDataCount > minIndex)
            {
                rankItemList[wrapIndex].InitInfo(rankItemDataList[minIndex], (ERankType)(byte)currSelectIndex, isRefreshModelWhenDrag, this);
            }
        }
        private bool isRefreshModelWhenDrag = false;
        private Vector3 originVec3 = Vector3.zero;

        private Vector3 newVec3 = Vector3.zero;
        private bool isDrag = false;
        private void SVDragStart()
        {
            // The start position is compared in SVDragFinished to tell the drag direction.
            originVec3 = contentSV.transform.localPosition;
            isDrag = true;
        }

        private void SVDragFinished()
        {
            // Only a finish that follows a recorded start can change the page.
            if (!isDrag) return;
            isDrag = false;
            newVec3 = contentSV.transform.localPosition;

            // Near the top (value ≤ 0.08), moving the content down by more than 0.2 steps back one
            // page, clamped at 0. Near the bottom (value ≥ 0.95), moving down by less than 0.2, or
            // upward, steps forward, clamped to totlaPages - 1. For example, with totlaPages 3 and
            // currPage 2, the page becomes 3, is clamped back to 2 and is requested again.
            if (scrollBar.value <= 0.080f)
            {
                if (originVec3.y - newVec3.y > 0.2f)
                {
                    --CSingleton<ClientRank>.Singleton.currPage;
                    if (CSingleton<ClientRank>.Singleton.currPage <= 0)
                    {
                        CSingleton<ClientRank>.Singleton.currPage = 0;
                    }
                    GetCurrRankData();
                }
            }
            else if (scrollBar.value >= 0.950f)
            {
                if (originVec3.y - newVec3.y < 0.2f)
                {
                    ++CSingleton<ClientRank>.Singleton.currPage;
                    if (CSingleton<ClientRank>.Singleton.currPage >= CSingleton<ClientRank>.Singleton.totlaPages)
                    {
                        CSingleton<ClientRank>.Singleton.currPage = CSingleton<ClientRank>.Singleton.totlaPages - 1;
                    }
                    GetCurrRankData();
                }
            }

        }
    }
}
