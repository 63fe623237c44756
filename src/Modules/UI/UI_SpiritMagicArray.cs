/*
 * Drives the spirit magic array window. On show it collects the owned spirits that have no next
 * star and sorts them by quality. It then starts a coroutine that instantiates the 3D array
 * controller, requests slot data from ClientSpirit if none is cached and loads the background, and
 * it sets ReadyShow only after all three are ready. The controller ray-casts clicks on the
 * rendered model into a slot index kept in tempClickPos, and later remove, replace and unlock
 * requests reuse that index. Each request goes to ClientSpirit, and its result comes back through
 * a Messenger event that refreshes slot models, the total crit label and the cooldown or launch
 * state.
 */
using System.Collections;
using System.Collections.Generic;
using ClientData;
using UnityEngine;
using JallaRa.Network.Utility;
using Common;
using Common.Messenger;

namespace Modules.UI
{
    public sealed class UI_SpiritMagicArray : UIWndBase
    {
        [SerializeField]
        private UITexture txModel;
        [SerializeField]
        private UITexture txBG;    
        [SerializeField]
        private GameObject objNoSpriteTips;        
        [SerializeField]
        private GameObject btnClose;
        [SerializeField]
        private UI_LabelCountDown cdCtrl;
        [SerializeField]
        private UILabel lblTotalCrit;
        [SerializeField]
        private GameObject btnSpeedUp;
        [SerializeField]
        private GameObject btnLaunch;
        [SerializeField]
        private GameObject btnTip;


        [SerializeField]
        private GameObject cdRoot;
        [SerializeField]
        private GameObject launchRoot;


        //精灵选择
        [SerializeField]
        private GameObject spiritRoot;
        [SerializeField]
        private GameObject prefabSpirit;
        [SerializeField]
        private Transform spiritCellRoot;
        [SerializeField]
        private UIScrollView spiritView;
        [SerializeField]
        private GameObject btnCloseSpiritRoot;

        //按钮root
        [SerializeField]
        private GameObject btnRootObj;
        [SerializeField]
        private GameObject btnRemoveSpirit;
        [SerializeField]
        private GameObject btnPutSpirit;
        [SerializeField]
        private GameObject btnCloseBtnRoot;

        [SerializeField]
        private UI_MagicArrayReward rewardWnd;

        [SerializeField]
        private UI_MagicArrayRewardPreview rewardPreviewWnd;


        /// <summary>
        /// Owned spirits whose config has no next star (f_NextStarID == 0), sorted by
        /// ClientSpiritDataComparerByQuality; rebuilt on every show and cleared on hide.
        /// </summary>
        private List<ClientSpiritData> fullStarSpiritList = new List<ClientSpiritData>();

        /// <summary>
        /// Cells currently shown in the spirit picker, one per entry of fullStarSpiritList and in
        /// the same order.
        /// </summary>
        private List<UI_Cell_MagicArraySpirit> listMagicArraySpirit = new List<UI_Cell_MagicArraySpirit>();
        /// <summary>
        /// Pool of hidden cells; GetSpiritCell takes from it before instantiating and
        /// RecycelAllMagicArraySpirit refills it, so cells survive between shows.
        /// </summary>
        private Queue<UI_Cell_MagicArraySpirit> queueCellSpirit = new Queue<UI_Cell_MagicArraySpirit>();

        /// <summary>
        /// Instance created in AsynShow and destroyed in OnHideWnd; the click, drag and response
        /// handlers all use it, so they depend on AsynShow having run.
        /// </summary>
        private SpiritMagicArrayController magicCtrl;
        private MainImageAssetItem bgAsset;

        /// <summary>
        /// True once slot data is available, either already cached when AsynShow starts or when
        /// OnGetMagicArrayDataRes fires; AsynShow waits on it.
        /// </summary>
        private bool isGetData;

        /// <summary>
        /// Reward IDs from a successful launch, held until the launch effect finishes and the
        /// reward window can show them.
        /// </summary>
        private List<ushort> rewardIDs;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_spirit_magic_array;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(btnClose).onClick = OnClickBtnClose;
            UIEventListener.Get(btnCloseSpiritRoot).onClick = OnClickBtnCloseSpiritRoot;
            UIEventListener.Get(btnLaunch).onClick = OnClickBtnLaunch;
            UIEventListener.Get(btnSpeedUp).onClick = OnClickBtnSpeedUp;
            UIEventListener.Get(btnRemoveSpirit).onClick = OnClickRemoveSpirit;
            UIEventListener.Get(btnPutSpirit).onClick = OnClickChangeSpirit;
            UIEventListener.Get(btnCloseBtnRoot).onClick = OnClickCloseBtnRoot;
            UIEventListener.Get(txModel.cachedGameObject).onClick = OnClickModel;
            UIEventListener.Get(txModel.cachedGameObject).onDrag = OnDragModel;
            UIEventListener.Get(btnTip).onClick = OnClickBtnOpenTips;
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // Each listener added here is removed in RemoveMessage with the same event name and
            // signature, so the pair must be changed together.
            Messenger.AddListener("OnGetMagicArrayRes", OnGetMagicArrayDataRes);
            Messenger<uint, List<ushort>>.AddListener("OnMagicArrayLaunchRes", OnLaunchRes);
            Messenger<uint>.AddListener("OnMagicArrayUnlockRes", OnUnlockRes);
            Messenger<uint>.AddListener("OnMagicArrayReplacePosRes", OnReplacePosRes);
            Messenger<uint>.AddListener("OnMagicArraySpeedUpRes", OnSpeedUpRes);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger.RemoveListener("OnGetMagicArrayRes", OnGetMagicArrayDataRes);
            Messenger<uint, List<ushort>>.RemoveListener("OnMagicArrayLaunchRes", OnLaunchRes);
            Messenger<uint>.RemoveListener("OnMagicArrayUnlockRes", OnUnlockRes);
            Messenger<uint>.RemoveListener("OnMagicArrayReplacePosRes", OnReplacePosRes);
            Messenger<uint>.RemoveListener("OnMagicArraySpeedUpRes", OnSpeedUpRes);
        }
        /// <summary>
        /// The filter and sort run before the coroutine starts, so InitData inside it sees the
        /// finished list; the coroutine runs on the shared UICoroutine runner rather than on this
        /// component.
        /// </summary>
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            rewardWnd.Hide();
            fullStarSpiritList.Clear();
            List<ClientSpiritData> list = CSingleton<ClientSpirit>.Singleton.GetAllOwnedSpiritList();
            for (int i = 0, len = list.Count; i < len; i++)
            {
                if (list[i].Config.f_NextStarID == 0)
                {
                    fullStarSpiritList.Add(list[i]);
                }
            }
            ClientSpiritDataComparerByQuality comparer = new ClientSpiritDataComparerByQuality();
            fullStarSpiritList.Sort(comparer);

            rewardPreviewWnd.Show();
            UICoroutine.uiCoroutine.StartCoroutine(AsynShow());
        }


        /// <summary>
        /// Undoes AsynShow: cells go back to the pool instead of being destroyed, the controller
        /// instance is destroyed, and the model texture reference is dropped along with the
        /// background asset.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            fullStarSpiritList.Clear();
            RecycelAllMagicArraySpirit();
            Destroy(magicCtrl.gameObject);
            txModel.mainTexture = null;
            if (bgAsset != null)
            {
                txBG.mainTexture = null;
                bgAsset.Destroy();
                bgAsset = null;
            }
            rewardPreviewWnd.Hide();
        }

        #region Init

        /// <summary>
        /// Starts three loads at once and polls each frame until the controller's Init callback,
        /// slot data (isGetData) and the background texture are all ready; only then does it apply
        /// per-slot lock and spirit state and call InitData, so ReadyShow stays false until then.
        /// </summary>
        private IEnumerator AsynShow()
        {
            ReadyShow = false;
            GameObject ctrl = Instantiate(CSingleton<LoadLocalBundle>.Singleton.LoadBundle<GameObject>("spiritmagicarrayctrl.u", "SpiritMagicArrayCtrl"));

            bool isLoadCtrl = false;
            magicCtrl = ctrl.GetComponent<SpiritMagicArrayController>();
            magicCtrl.Init(() => { isLoadCtrl = true; });
            // The controller is already instantiated from the loaded prefab before the bundle is
            // unloaded here.
            CSingleton<LoadLocalBundle>.Singleton.UnLoad("spiritmagicarrayctrl.u", false);

            // An empty cache means slot data has not been fetched; the request is sent and
            // OnGetMagicArrayDataRes later sets isGetData.
            if (CSingleton<ClientSpirit>.Singleton.MagicArrayData.Count == 0)
            {
                isGetData = false;
                CSingleton<ClientSpirit>.Singleton.SendMsgGetMagicArrayList();
            }
            else
            {
                isGetData = true;
            }

            bgAsset = new MainImageAssetItem("UI_BG/", "bg_spirit_magic_array", true);
            bgAsset.Load(()=> { txBG.mainTexture = bgAsset.TexObject; });

            // The model view shows whatever the controller's camera renders into its target
            // texture.
            txModel.mainTexture = magicCtrl.ca.targetTexture;

            while (!isGetData || txBG.mainTexture == null || !isLoadCtrl)
            {
                yield return null;
            }

            //初始化阵法位置
            List<ClientSpiritMagicArrayData> magicArrayData = CSingleton<ClientSpirit>.Singleton.MagicArrayData;
            // Lock objects are addressed by list index i, while AddSpirit places the model by the
            // slot's Pos value; a slot holding a spirit ID gets that spirit's ConfigID model.
            for (int i = 0; i < magicArrayData.Count; i++)
            {
                if (magicArrayData[i].IsLocked)
                {
                    magicCtrl.locks[i].SetActive(true);
                }
                else
                {
                    magicCtrl.locks[i].SetActive(false);
                    if (!string.IsNullOrEmpty(magicArrayData[i].SpiritSingleID))
                    {//放了精灵
                        ClientSpiritData spiritData = CSingleton<ClientSpirit>.Singleton.GetOwnedSpiritData(magicArrayData[i].SpiritSingleID);
                        magicCtrl.AddSpirit(magicArrayData[i].Pos, spiritData.ConfigID);
                    }
                }
            }

            InitData();

            ReadyShow = true;
        }


        /// <summary>
        /// Builds the picker fresh from fullStarSpiritList; the menu starts hidden and the
        /// empty-list tip shows only when no spirit is full-star.
        /// </summary>
        private void InitData()
        {
            btnRootObj.SetActive(false);
            RefreshTotalCrit();

            for (int i = 0; i < fullStarSpiritList.Count; i++)
            {
                UI_Cell_MagicArraySpirit cell = GetSpiritCell();
                // Cells are laid in one row 201 units apart, e.g. the fourth cell (i = 3) sits at
                // x = 603.
                cell.cachedTransform.localPosition = new Vector3(i * 201f, 0f, 0f);
                cell.Show(fullStarSpiritList[i], this);
                listMagicArraySpirit.Add(cell);
            }

            if (fullStarSpiritList.Count == 0)
            {
                objNoSpriteTips.SetActive(true);
            }
            else
            {
                objNoSpriteTips.SetActive(false);
            }

            RefreshCDTime();
        }

        /// <summary>
        /// Resets to the launch view and picks one of three states: with the array valid and the
        /// cooldown over, the launch button shows; with the array valid and time left, a countdown
        /// shows and OnCDHandle swaps in the button when it ends; with the array not valid, both
        /// are hidden and the start effect is off.
        /// </summary>
        private void RefreshCDTime()
        {
            spiritRoot.SetActive(false);
            launchRoot.SetActive(true);
            if (CSingleton<ClientSpirit>.Singleton.MagicArrayIsValid())
            {
                int time = CSingleton<ClientSpirit>.Singleton.MagicArrayCD();
                if (time <= 0)
                {
                    cdRoot.SetActive(false);
                    btnLaunch.SetActive(true);
                }
                else
                {
                    cdRoot.SetActive(true);
                    btnLaunch.SetActive(false);
                    cdCtrl.Show("{0:D2}:{1:D2}:{2:D2}", time, true);
                    cdCtrl.onFinished = OnCDHandle;
                }
                magicCtrl.SetQiDongEffectState(true);
            }
            else
            {
                magicCtrl.SetQiDongEffectState(false);
                cdRoot.SetActive(false);
                btnLaunch.SetActive(false);
            }
        }

        /// <summary>
        /// Sums f_MagicCritChance over full-star spirits currently placed in the array and shows
        /// the total divided by 100 with integer division; e.g. placed chances 150 and 275 total
        /// 425 and display as 4%.
        /// </summary>
        private void RefreshTotalCrit()
        {
            uint totalCrit = 0;
            for (int i = 0; i < fullStarSpiritList.Count; i++)
            {
                if (CSingleton<ClientSpirit>.Singleton.CheckSpiritPutMagicArray(fullStarSpiritList[i].SingleID))
                {
                    totalCrit += fullStarSpiritList[i].Config.f_MagicCritChance;
                }
            }

            lblTotalCrit.text = string.Format("{0}%", totalCrit / 100);
        }

        private void OnCDHandle()
        {
            cdRoot.SetActive(false);
            btnLaunch.SetActive(true);
        }

        #endregion

        #region Spirit

        /// <summary>
        /// Reuses a pooled cell when one exists; a new cell is parented under spiritCellRoot with
        /// unit scale and no rotation, and callers set its position and call Show.
        /// </summary>
        private UI_Cell_MagicArraySpirit GetSpiritCell()
        {
            UI_Cell_MagicArraySpirit spiritCell = null;
            if (queueCellSpirit.Count == 0)
            {
                GameObject obj = Instantiate(prefabSpirit);
                obj.transform.parent = spiritCellRoot;
                obj.transform.localScale = Vector3.one;
                obj.transform.localRotation = Quaternion.identity;
                spiritCell = obj.GetComponent<UI_Cell_MagicArraySpirit>();
            }
            else
            {
                spiritCell = queueCellSpirit.Dequeue();
            }
            return spiritCell;
        }

        /// <summary>
        /// Hides each active cell and enqueues it for reuse; the list is cleared so the next
        /// InitData starts empty.
        /// </summary>
        private void RecycelAllMagicArraySpirit()
        {
            for (int i = 0; i < listMagicArraySpirit.Count; i++)
            {
                listMagicArraySpirit[i].Hide();
                queueCellSpirit.Enqueue(listMagicArraySpirit[i]);
            }

            listMagicArraySpirit.Clear();
        }

        #endregion

        #region press Event

        /// <summary>
        /// After closing, reopens the spirit window only when that was the window shown before this
        /// one.
        /// </summary>
        private void OnClickBtnClose(GameObject go)
        {
            UIManager.HideUIWnd(UIID);
            if (PreUIID == UIFlag.ui_spirit)
            {
                UIManager.ShowUISync(UIFlag.ui_spirit);
            }
        }
        private void OnClickBtnCloseSpiritRoot(GameObject go)
        {
            spiritRoot.SetActive(false);
            launchRoot.SetActive(true);
        }

        private void OnClickBtnLaunch(GameObject go)
        {
            // The wait indicator stays up until OnLaunchRes hides it.
            UIMessageMgr.ShowMsgWait(true,"");
            CSingleton<ClientSpirit>.Singleton.SendMsgMagicArrayReceive();
        }

        private void OnClickBtnSpeedUp(GameObject go)
        {
            // Opens the speed-up window through UIManager, passing ui_spirit and this window's
            // flag along with it; the result returns via OnSpeedUpRes.
            UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_magic_array_speed_up, UIFlag.ui_spirit_magic_array);
        }

        #endregion

        #region Server Get

        private void OnGetMagicArrayDataRes()
        {
            isGetData = true;
        }

        /// <summary>
        /// Returns false, after a message box, only when the array is valid and its cooldown has
        /// reached zero, that is, while it is ready to launch; in every other state slot changes
        /// are allowed.
        /// </summary>
        private bool CheckCanChangeMagicArrayPos()
        {
            if (CSingleton<ClientSpirit>.Singleton.MagicArrayIsValid())
            {
                int time = CSingleton<ClientSpirit>.Singleton.MagicArrayCD();
                if (time <= 0)
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("阵法已经可以启动，不能变更阵眼！"), null);
                    return false;
                }
            }
            return true;
        }

        #region LaunchRes

        /// <summary>
        /// resType 0 is success, and any other value is used as the localization key for the error
        /// text. On success, input is masked and the launch area hidden, then the controller effect
        /// runs, OnRewardEffectFinish shows rewardWnd, and OnShowRewardComplete restores the
        /// cooldown view.
        /// </summary>
        private void OnLaunchRes(uint resType, List<ushort> magicID)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            if (resType == 0)
            {
                rewardIDs = magicID;
                UIMessageMgr.ShowMsgEmptyMask(true);
                launchRoot.SetActive(false);
                magicCtrl.ShowGetRewardEffect(OnRewardEffectFinish);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(resType.ToString()), null);
            }
        }

        private void OnRewardEffectFinish()
        {
            UIMessageMgr.ShowMsgEmptyMask(false);
            rewardWnd.Show(rewardIDs, OnShowRewardComplete);
        }

        private void OnShowRewardComplete()
        {
            magicCtrl.HideGetRewardEffect();
            RefreshCDTime();
        }
        #endregion

        #region Unlock
        /// <summary>
        /// Unlock price shown in the confirm box, kept so the OK callback checks the same amount.
        /// </summary>
        private uint tempUnlockPrices;
        /// <summary>
        /// Slot index from the last model click; remove, replace and unlock requests all target
        /// this slot, so OnClickModel must set it before any of them.
        /// </summary>
        private int tempClickPos;

        #endregion

        #endregion

        #region Click Event
        private void OnClickRemoveSpirit(GameObject go)
        {
            if (CheckCanChangeMagicArrayPos())
            {
                btnRootObj.SetActive(false);
                // An empty spirit ID in a replace request is how a slot is emptied.
                CSingleton<ClientSpirit>.Singleton.SendMsgMagicArrayReplace((byte)tempClickPos,string.Empty);
            }
        }

        private void OnClickChangeSpirit(GameObject go)
        {
            if (CheckCanChangeMagicArrayPos())
            {
                btnRootObj.SetActive(false);
                spiritRoot.SetActive(true);
            }
        }


        private void OnClickCloseBtnRoot(GameObject go)
        {
            btnRootObj.SetActive(false);
        }

        /// <summary>
        /// 点击模型
        /// </summary>
        /// <param name="go"></param>
        private void OnClickModel(GameObject go)
        {
            // Selection is ignored while the launch button is visible. The controller turns the
            // touch into a slot index, negative for a miss; a locked slot asks to unlock, an empty
            // one opens the spirit picker, and an occupied one shows the remove/replace menu.
            if (magicCtrl != null)
            {
                if (btnLaunch.activeSelf)//启动阶段不需要选择
                {
                    return;
                }

                tempClickPos = magicCtrl.OnClickRay(UICamera.currentTouch.pos);
                if (tempClickPos >= 0)
                {
                    ClientSpiritMagicArrayData data = CSingleton<ClientSpirit>.Singleton.MagicArrayData[tempClickPos];
                    if (data.IsLocked)
                    {//解锁
                        LockedPos();
                        return;
                    }

                    if (string.IsNullOrEmpty(data.SpiritSingleID))
                    {//选择精灵
                        spiritRoot.SetActive(true);
                        launchRoot.SetActive(false);
                    }
                    else
                    {//显示Menu
                        // The menu is anchored half a unit above the slot's spirit point,
                        // projected to the screen through the model camera and back into world
                        // space through the UI camera, with z zeroed to stay on the UI plane.
                        Vector3 screenPos = magicCtrl.ca.WorldToScreenPoint(magicCtrl.spiritPos[tempClickPos].position + new Vector3(0, 0.5f, 0));
                        Vector3 uiPos = UICamera.first.cachedCamera.ScreenToWorldPoint(screenPos);
                        uiPos.z = 0f;
                        btnRootObj.transform.position = uiPos;
                        btnRootObj.SetActive(true);
                    }
                }
            }
        }

        private void LockedPos()
        {
            // The price is fetched once and cached so the message and the later currency check use
            // the same value.
            tempUnlockPrices = CSingleton<ClientSpirit>.Singleton.GetMagicArrayUnlockPrices();
            UIMessageMgr.ShowMessageBoxOKCancel(string.Format(Localization.Get("解锁该阵眼需要消耗{0}钻石，是否确定解锁？"),
                tempUnlockPrices), MsgBoxCallbackOK_AskUnlock, null);
        }

        private void MsgBoxCallbackOK_AskUnlock()
        {
            // The unlock request is sent only when CheckCurrencyEnoughAndTurnBuy returns true for
            // that many gems.
            if (CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnoughAndTurnBuy(MallCurrencyType.MallCurrencyType_Gem, tempUnlockPrices))
            {
                UIMessageMgr.ShowMsgWait(true,"");
                CSingleton<ClientSpirit>.Singleton.SendMsgMagicArrayUnlock((byte)tempClickPos);
            }
        }
        #endregion

        #region Messenger

        /// <summary>
        /// Lock markers are refreshed whatever resType is: every slot now unlocked has its marker
        /// hidden, and markers of locked slots are left as they are.
        /// </summary>
        private void OnUnlockRes(uint resType)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            if (resType != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(resType.ToString()), null);
            }

            List<ClientSpiritMagicArrayData> magicArrayData = CSingleton<ClientSpirit>.Singleton.MagicArrayData;
            for (int i = 0; i < magicArrayData.Count; i++)
            {
                if (magicArrayData[i].IsLocked)
                {
                    continue;
                }
                else
                {
                    magicCtrl.locks[i].SetActive(false);
                }
            }
        }

        /// <summary>
        /// Public entry taking the chosen spirit's ID; it sends a replace for tempClickPos after
        /// the same launch-ready check that the menu buttons use.
        /// </summary>
        public void OnChangeSpirit(string spiritID)
        {
            if (CheckCanChangeMagicArrayPos())
            {
                UIMessageMgr.ShowMsgWait(true,"");
                CSingleton<ClientSpirit>.Singleton.SendMsgMagicArrayReplace((byte)tempClickPos, spiritID);
            }
        }

        /// <summary>
        /// On success, every slot's model is reconciled with current data, with 0 passed as the
        /// config ID for an empty slot; then the picker cells, crit total and cooldown view are
        /// refreshed, and the last of these also closes the picker.
        /// </summary>
        private void OnReplacePosRes(uint resType)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            if (resType == 0)
            {//成功

                List<ClientSpiritMagicArrayData> magicArrayData = CSingleton<ClientSpirit>.Singleton.MagicArrayData;

                for (int i = 0; i < magicArrayData.Count; i++)
                {
                    if (!string.IsNullOrEmpty(magicArrayData[i].SpiritSingleID))
                    {
                        ClientSpiritData spiritData = CSingleton<ClientSpirit>.Singleton.GetOwnedSpiritData(magicArrayData[i]
                            .SpiritSingleID);
                        magicCtrl.CheckSpiritModel(magicArrayData[i].Pos, spiritData.ConfigID);
                    }
                    else
                    {
                        magicCtrl.CheckSpiritModel(magicArrayData[i].Pos, 0);
                    }
                }

                for (int i = 0; i < listMagicArraySpirit.Count; i++)
                {
                    listMagicArraySpirit[i].UpdateState();
                }

                RefreshTotalCrit();
                RefreshCDTime();
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(resType.ToString()), null);
            }

        }

        /// <summary>
        /// Only a successful result refreshes the countdown; other codes are not shown here.
        /// </summary>
        private void OnSpeedUpRes(uint resType)
        {
            if (resType == 0)
            {
                RefreshCDTime();
            }
        }

        #endregion

        private void OnDragModel(GameObject go, Vector2 delta)
        {
            // Drag on the model view is forwarded to the controller as the raw delta.
            magicCtrl.OnDrag(delta);
        }

        private void OnClickBtnOpenTips(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_spirit,UIFlag.ui_spirit_magic_array_help,UIFlag.ui_spirit_magic_array);
        }

    }
}
