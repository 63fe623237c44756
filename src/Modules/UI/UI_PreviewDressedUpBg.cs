/*
 * Lets the player browse background dressups in a wrapped scroll list, preview one, and save it as
 * the main or the bag background. RefreshListBg builds _listCurBg from the selected tag, and the
 * search box can narrow it further. OnInitializeBgItem gives each pooled row a range of that list,
 * and a clicked cell calls back into OnClick. OnClick records the selection, previews it through
 * SetDressedUpBg and switches to save/cancel mode. SaveBg either sends the change to the server or
 * opens a purchase that saves on success, and the server's reply arrives through the OnChangeBgSuc
 * message and is handled by ChangeBgSucRes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Common.Messenger;
using UnityEngine;
using ClientData;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    /// Rows receive this widget as their handler, so the cells call OnClick and OnBuyClick on it.
    /// </summary>
    public class UI_PreviewDressedUpBg : UI_BaseWidget, UI_Cell_DressedUp.IHandler
    {
        [SerializeField]
        private UITextureEx texBg = null;
        [SerializeField]
        private GameObject btnClose = null;
        [SerializeField]
        private UIWrapContentHelper wrapContentHelp = null;
        [SerializeField]
        private GameObject cellPrefab = null;
        [SerializeField]
        private UIScrollView scrollView = null;
        [SerializeField]
        private UIDragScrollView dragScrollView = null;
        [SerializeField]
        private UIInput inputSearch = null;
        [SerializeField]
        private GameObject btnSearch = null;
        [SerializeField]
        private GameObject btnSearchClear = null;
        [SerializeField]
        private UITextureEx dressedupTxBg = null;    
        [SerializeField]
        private GameObject bgRoot = null;
        [SerializeField]
        private GameObject btnRoot = null;
        [SerializeField]
        private GameObject btnSave = null;
        [SerializeField]
        private GameObject btnCancel = null;
        /// <summary>
        /// Chooses which background this widget edits: true uses m_nBagBackground and sends type 2,
        /// false uses m_nBackground and sends type 1.
        /// </summary>
        [SerializeField]
        private bool isBag = false;
        [SerializeField]
        private UI_TagManager m_TagManager = null;
        private readonly List<UI_Cell_DressedUpRow> _listBgRow = new List<UI_Cell_DressedUpRow>();
        /// <summary>
        /// Filtered and sorted list that the rows read from; RefreshListBg replaces it with a new
        /// list, and a search narrows it further.
        /// </summary>
        private List<ClientDressupData> _listCurBg = new List<ClientDressupData>();
        EffectAssetItem bgEffectAsset = null;
        /// <summary>
        /// Item id sent on save; SaveBg changes the default background's id to 0 before sending.
        /// </summary>
        private uint currSelectBg = 0;
        private GameObject bgObj = null;
        /// <summary>
        /// Cell last recorded by SetSelectDressup; SaveBg, IsSelectedCard and the success tip all
        /// read it.
        /// </summary>
        private UI_Cell_DressedUp selectedBg = null;
        /// <summary>
        /// Compared by reference in IsEquipCard; a cell equal to it is not previewed again, and
        /// saving it only shows the success tip.
        /// </summary>
        private UI_Cell_DressedUp equipBg = null;
        private UI_Bag_PreviewWnd bagWnd = null;
        /// <summary>
        /// True while in preview mode with save/cancel shown; OnClickClose then cancels instead of
        /// closing.
        /// </summary>
        private bool isSelectBg = false;
        /// <summary>
        /// 0 lists all backgrounds, 1 owned ones plus the default, and any other value unowned
        /// ones; see RefreshListBg.
        /// </summary>
        private int m_selectedTag = 0;
        /// <summary>
        /// Decides whether a finished purchase also saves the bought background; SaveBg clears it
        /// on entry and sets it only on its buy path.
        /// </summary>
        private bool isQuickSave = true;
        //付费
        public void OnBuyClick(UI_Cell_DressedUp w)
        {
            if(w != null && w.GoodData != null)
            {
                // The lambda reads the field when the purchase succeeds, so a SaveBg call in
                // between changes whether OnBuySuc saves.
                UI_QuickBuyWnd.CreateWnd(w.GoodData.ItemID , 1 ,()=>{
                    OnBuySuc(w, isQuickSave);
                });
            }
        }
        //选择装扮
        public void OnClick(UI_Cell_DressedUp w)
        {
            // Every row updates its highlight for the clicked data before the preview changes.
            for (int i = 0, count = _listBgRow.Count; i < count; i++)
            {
                _listBgRow[i].SelectUI (w.Data);
            }
            // Both branches preview the cell unless it is equipped; only a cell that is not yet
            // selected is recorded as the new selection.
            if (IsSelectedCard(w))
            {
                if (!IsEquipCard(w))
                {
                    SetDressedUpBg(w.Data);
                }
            }
            else
            {
                SetSelectDressup (w);
                if (!IsEquipCard (w))
                {
                    SetDressedUpBg (w.Data);
                }
            }
            // Any click, even on the equipped cell, enters preview mode.
            SelectBg(true);
        }

        /// <summary>
        /// 当前是否是选中状态
        /// </summary>
        /// <param name="isShow"></param>
        private void SelectBg(bool isShow)
        {
            // The list parts (scroll view, drag area, tag bar and list backdrop) are shown exactly
            // when the save/cancel buttons are hidden.
            isSelectBg = isShow;
            btnRoot.SetActive(isShow);
            scrollView.gameObject.SetActive(!isShow);
            dragScrollView.gameObject.SetActive(!isShow);        
            texBg.gameObject.SetActive(!isShow);
            m_TagManager.gameObject.SetActive(!isShow);
        }

        //收费成功
        public void OnBuySuc(UI_Cell_DressedUp w, bool isQuickSave)
        {
            // Saving follows only when the purchase came from SaveBg's quick-save path.
            w.SelectUnlock();
            if (isQuickSave)
            {
                SetSelectDressup(w);
                SaveBg();
            }
        }

        public void SaveBg()
        {
            // Cleared first so that only the buy branch below leaves it set.
            isQuickSave = false;
            // An already equipped selection needs no request.
            if (IsEquipCard(selectedBg))
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("保存成功"));
                return;
            }
            if (CSingleton<ClientPlayer>.Singleton.IsHaveDressedUp(currSelectBg))
            {
                // Example: choosing the card whose id is DefaultBgId sends 0, and ChangeBgSucRes
                // maps a reply of 0 back to DefaultBgId.
                if (currSelectBg == CSingleton<ClientDressup>.Singleton.DefaultBgId)
                {
                    currSelectBg = 0;
                }
                CSingleton<ClientPlayer>.Singleton.SendMsgChangeBackground((byte)(isBag == true ? 2 : 1), currSelectBg);
            }
            else
            {
                // The background is not owned: with goods data it is bought and then saved through
                // OnBuySuc; without goods data only a tip is shown.
                if (selectedBg.GoodData != null)
                {
                    isQuickSave = true;
                    OnBuyClick(selectedBg);
                }
                else
                {
                    isQuickSave = false;
                    UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("保存失败，您保存了非卖背景:{0}"), selectedBg.Data.ItemConfig.f_Name));
                }
            }
        }

        void Awake()
        {
            // The wrap helper calls OnInitializeBgItem whenever a pooled row is given a new range.
            wrapContentHelp.onInitItem = OnInitializeBgItem;
            UIEventListener.Get(btnClose).onClick = OnClickClose;//关闭
            UIEventListener.Get(btnSave).onClick = OnClickSave;//保存
            UIEventListener.Get(btnCancel).onClick = OnClickCancel;//取消
            
            EventDelegate.Set(inputSearch.onSubmit , OnSearchSubmit);//搜索框
            UIEventListener.Get(btnSearch).onClick = OnClickSearch;//搜索
            UIEventListener.Get(btnSearchClear).onClick = OnClickSearchClear;//拿消搜索
            
            m_TagManager.onChooseHandle += OnChooseHandle;
            // Registered here and removed in OnDestroy, so replies are handled only while this
            // widget exists.
            Messenger<CurrDressedUp>.AddListener("OnChangeBgSuc", ChangeBgSucRes);//服务器请求成功.
        }

        private void OnChooseHandle(int index)
        {
            // Switching tabs drops the search text, rebuilds the list, resizes the wrap range and
            // resets the panel and row positions.
            inputSearch.value = "";
            m_selectedTag = index;
            RefreshListBg();
            wrapContentHelp.SetItemRange(_listCurBg.Count);
            wrapContentHelp.ResetPanelAndClildPos();
        }

        void Start()
        {
            texBg.SetMainTexture("UI_BG/", "bg_bag_resolve");
        }

        void OnDestroy()
        {
            ClearBg();
            Messenger<CurrDressedUp>.RemoveListener("OnChangeBgSuc", ChangeBgSucRes);//服务器请求成功.
        }

        public void ChangeBgSucRes(CurrDressedUp currDressedUp)
        {
            // The server reports the default background as 0, so it is replaced with DefaultBgId
            // in the passed object.
            bool isDeafult = isBag ? currDressedUp.m_nBagBackground == 0 : currDressedUp.m_nBackground == 0;

            if (isDeafult)
            {
                if (isBag)
                {
                    currDressedUp.m_nBagBackground = CSingleton<ClientDressup>.Singleton.DefaultBgId;
                }
                else
                {
                    currDressedUp.m_nBackground = CSingleton<ClientDressup>.Singleton.DefaultBgId;
                }
            }
            // The non-default tip names selectedBg, so it expects the reply to concern the cell
            // saved from here.
            string dressedupTips = isDeafult ? Localization.Get("保存默认装扮成功") : Localization.Get("保存装扮:{0}成功");
            UIMessageMgr.ShowMessageTips(isDeafult ? dressedupTips : string.Format(dressedupTips, selectedBg.Data.ItemConfig.f_Name));
            // ShowDressedUp uses the argument only to detect the default; other ids are read from
            // ClientPlayer's current data.
            ShowDressedUp(currDressedUp,true);
            // In preview mode this acts as cancel and returns to the list; otherwise it closes the
            // widget.
            OnClickClose(null);
        }

        //初始化
        void OnInitializeBgItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // Row wrapIndex shows items minIndex to maxIndex of _listCurBg, with rows indexed in
            // the order PrepareCell returned them.
            _listBgRow[wrapIndex].InitData(minIndex, maxIndex, _listCurBg, this,scrollView,isBag);
        }

        public void Init(CurrDressedUp currDressed, bool isInit)
        {
            ShowDressedUp(currDressed, isInit);
            m_selectedTag = 0;
            // Rows are created only once; later calls reuse them and only refresh the data.
            if (!wrapContentHelp.WasInitPrefab)
            {
                List<GameObject> rows = wrapContentHelp.PrepareCell(cellPrefab);            
                for (int i = 0, count = rows.Count; i < count; i++)
                {
                    UI_Cell_DressedUpRow bgRow = rows[i].GetComponent<UI_Cell_DressedUpRow>();
                    // Rows without a UI_Cell_DressedUpRow component are skipped, so _listBgRow can
                    // hold fewer entries than rows were created.
                    if (bgRow)
                        _listBgRow.Add(bgRow);
                }
            }        
            // This does not resize the wrap range; InitData or a filter action does that.
            RefreshListBg();
        }

        private void RefreshListBg()
        {
            List<ClientDressupData> listSkin = CSingleton<ClientDressup>.Singleton.GetDressUpGoods();
            if(m_selectedTag == 0)
            {
                _listCurBg = listSkin.FindAll(s => s.DataType == DataType.Bg || s.DataType == DataType.DefaultBg);
            }else if(m_selectedTag == 1)
            {
                // && binds tighter than ||, so this keeps owned Bg items plus every DefaultBg
                // item, owned or not.
                _listCurBg = listSkin.FindAll(s => s.Have && s.DataType == DataType.Bg || s.DataType == DataType.DefaultBg);
            }
            else
            {
                // Only unowned regular backgrounds; the default never appears under this tag.
                _listCurBg = listSkin.FindAll(s => !s.Have && s.DataType == DataType.Bg);
            }        
            // The second OrderBy replaces the primary key but is stable, so owned or default items
            // come first and each group keeps its descending f_FirstOrder. Example: owned A with
            // order 1, unowned B with 5 and owned C with 3 give B, C, A and then C, A, B.
            _listCurBg = _listCurBg.OrderByDescending(x => x.DressupConfig.f_FirstOrder).OrderBy(x => x.Have || x.DressupConfig.f_Default == 1 ? -1 : 1).ToList();
        }

        public void ShowDressedUp( CurrDressedUp currDressed,  bool isInit)
        {
            bool isDeafult = isBag ? currDressed.m_nBagBackground == 0 : currDressed.m_nBackground == 0;
            ClientDressupData currSkinData = null;
            if (isDeafult)
            {
                // Id 0 with the DefaultBg type makes SetDressedUpBg show the default texture.
                currSkinData = ClientDressupData.CreateDressup(0, DataType.DefaultBg);
            }
            else
            {
                currSkinData = ClientDressupData.CreateDressup(isBag ? CSingleton<ClientPlayer>.Singleton.GetCurrDressedUp.m_nBagBackground : CSingleton<ClientPlayer>.Singleton.GetCurrDressedUp.m_nBackground, DataType.Bg);
            }
            SetDressedUpBg(currSkinData, isInit);
            wrapContentHelp.UpdateAllItem();
        }

        public void InitData(UI_Bag_PreviewWnd _bagWnd)
        {
            inputSearch.value = "";
            // bagWnd must be set before the ShowDressedUp call below, because isInit false makes
            // SetDressedUpBg call bagWnd.BtnShow.
            bagWnd = _bagWnd;
            bagWnd.BtnShow(false);
            gameObject.SetActive(true);
            SelectBg(false);
            // Sizes the list from whatever _listCurBg holds, so it stays empty until Init or a
            // filter has filled it.
            wrapContentHelp.SetItemRange(_listCurBg.Count);
            wrapContentHelp.ResetPanelAndClildPos();
            ShowDressedUp(CSingleton<ClientPlayer>.Singleton.GetCurrDressedUp, false);
        }

        private void OnClickClose(GameObject go)
        {
            if (isSelectBg)
            {
                OnClickCancel(null);            
            }
            else
            {
                bagWnd.SetJumpUIShow(true);
                bagWnd.BtnShow(true);
                gameObject.SetActive(false);
            }
        }

        private void OnClickSave(GameObject go)
        {
            SaveBg();
        }

        //取消按键
        private void OnClickCancel(GameObject go)
        {
            // Reverts the preview to the background ClientPlayer currently has; passing true for
            // isInit leaves bagWnd's buttons alone.
            ShowDressedUp(CSingleton<ClientPlayer>.Singleton.GetCurrDressedUp, true);
            SelectBg(false);
        }

        /// <summary>
        /// 搜索
        /// </summary>
        private void OnSearchSubmit()
        {
            OnClickSearch(null);
        }

        private void OnClickSearch(GameObject go)
        {
            RefreshListBg();
            // Keeps names containing the search text; an empty search keeps everything, and
            // string.Contains compares ordinally, so case must match.
            _listCurBg = _listCurBg.FindAll(s => s.ItemConfig.f_Name.Contains(inputSearch.value));
            wrapContentHelp.SetItemRange(_listCurBg.Count);
            wrapContentHelp.ResetPanelAndClildPos();
        }

        private void OnClickSearchClear(GameObject go)
        {
            inputSearch.value = "";
            RefreshListBg();
            wrapContentHelp.SetItemRange(_listCurBg.Count);
            wrapContentHelp.ResetPanelAndClildPos();
        }

        private bool IsSelectedCard(UI_Cell_DressedUp w)
        {
            // Cards match by reference, and no type other than Bg or DefaultBg ever counts as
            // selected; IsEquipCard applies the same rule against equipBg.
            switch(w.Data.DataType)
            {
                case DataType.DefaultBg:
                    return selectedBg == w;
                case DataType.Bg:
                    return selectedBg == w;
                default:
                    return false;
            }
        }

        private bool IsEquipCard(UI_Cell_DressedUp w)
        {
            switch (w.Data.DataType)
            {
                case DataType.DefaultBg:
                    return equipBg == w;
                case DataType.Bg:
                    return equipBg == w;
                default:
                    return false;
            }
        }

        private void SetSelectDressup(UI_Cell_DressedUp w)
        {
            // Other data types leave the current selection unchanged.
            switch (w.Data.DataType)
            {
                case DataType.DefaultBg:
                    selectedBg = w;
                    currSelectBg = w.Data.ItemID;
                    break;
                case DataType.Bg:
                    currSelectBg = w.Data.ItemID;
                    selectedBg = w;
                    break;
            }
        }

        public void SetDressedUpBg(ClientDressupData data, bool isInit = false)
        {
            // Drops any previous effect so that only one background object exists at a time.
            ClearBg();

            // The default is recognised either by its type or by an id equal to DefaultBgId.
            if (data.DataType == DataType.DefaultBg ||
                data.ItemID == CSingleton<ClientDressup>.Singleton.DefaultBgId)
            {
                dressedupTxBg.SetMainTexture("Personal/Bg", "personal_default_bg");
                dressedupTxBg.gameObject.SetActive(true);
                if (!isInit)
                {
                    bagWnd.BtnShow(false);
                }
            }
            else
            {
                string effectName = data.DressupConfig.f_Effect;
                // Backgrounds that have an effect name load a prefab; the others use the static
                // texture named by f_Resources.
                if (!string.IsNullOrEmpty(effectName))
                {
                    if (bgEffectAsset == null)
                    {
                        bgEffectAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Info, effectName);
                        // Loading is asynchronous, and the texture stays visible until this
                        // callback hides it.
                        bgEffectAsset.Load(() =>
                        {
                            bgObj = GameObject.Instantiate(bgEffectAsset.Prefab) as GameObject;
                            bgObj.SetActive(true);

                            bgObj.transform.parent = bgRoot.transform;
                            bgObj.AddComponent<UISelfParticalEffectAutoSort>();
                            // Scale and position are reset after parenting, because assigning
                            // transform.parent keeps the world transform.
                            bgObj.transform.localScale = Vector3.one;
                            bgObj.transform.localPosition = Vector3.zero;

                            // Passing true includes inactive children, so every part of the effect
                            // moves to the NGUI layer.
                            Transform[] trans = bgObj.GetComponentsInChildren<Transform>(true);
                            foreach (Transform t in trans)
                            {
                                t.gameObject.layer = LayerMask.NameToLayer("NGUI");
                            }
                            if (!isInit)
                            {
                                bagWnd.BtnShow(false);
                            }
                            dressedupTxBg.gameObject.SetActive(false);
                        });
                    }
                }
                else
                {
                    dressedupTxBg.SetMainTexture("Personal/Bg", data.DressupConfig.f_Resources);
                    dressedupTxBg.gameObject.SetActive(true);
                    if (!isInit)
                    {
                        bagWnd.BtnShow(false);
                    }
                }
            }
        }

        private void ClearBg()
        {
            // Releases the loaded asset and destroys the instantiated effect object.
            if (bgEffectAsset != null)
            {
                bgEffectAsset.Destroy();
                bgEffectAsset = null;
            }
            GameObject.Destroy(bgObj);
        }
    }
}
