/*
 * Runs a title-selection screen: it shows the player's own character model, a scrolling list of
 * titles with All/Dynamic/Static filter tabs, a details panel for the equipped or clicked title,
 * and a sliding style-selection panel. SetNodeState(true) starts ShowPlayerImage, which loads the
 * background and character, then calls RefreshTitleList. RefreshTitleList fills and sorts
 * CurrTitleInfoList from the ClientHonor singleton and starts RefresnPanel, which sizes the wrap
 * list; that list then calls OnInitializeItem for each visible cell. Equip requests go to the
 * server, and the EquipTitleRes and OnUseItemRes messages refresh the list and the remaining-time
 * label. The ClientHonor singleton holds the shared state: the equipped title, the active filter
 * and the style-selection choice.
 */
using ClientData;
using Common;
using Common.Messenger;
using NewPlayer;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UIAnimation;
using UnityEngine;
using UnityEngine.UI;
using JallaRa;
using JallaRa.Network.Utility;
namespace Modules.UI
{
    /// <summary>
    /// Manages one title screen instance; message listeners are registered in OnEnable and removed
    /// in OnDisable, so handlers only fire while the object is active.
    /// </summary>
    public class UI_TitleCtrl : MonoBehaviour
    {
        [SerializeField]
        private UICharacterTextureCtrl characterCtrl;
        [SerializeField]
        private UIWrapContentHelper wrapContentHelper;
        [SerializeField]
        private GameObject cellPrefab;
        [SerializeField]
        private GameObject titlePathNode;
        [SerializeField]
        private UILabel titlePathLbl;
        [SerializeField]
        private UITexture texBG;
        [SerializeField]
        private CUIPanelResetHelper resetPanelHelp;
        [SerializeField]
        private UI_TitleInfoCtrl titleInfoCtrl;
        [SerializeField]
        private GameObject refreshBtn;
        [SerializeField]
        private TitlePathTipsCtrl pathTipsCtrl;
        [SerializeField]
        private GameObject btnClosePathTips;
        [SerializeField]
        private UITextureEx bg;
        [SerializeField]
        private GameObject anchor_left;
        [SerializeField]
        private UITexture TexBgPokedex;

        [SerializeField]
        private GameObject btn_all;
        [SerializeField]
        private GameObject btn_dynamic;
        [SerializeField]
        private GameObject btn_static;
        [SerializeField]
        private GameObject btn_styleConfirm;

        [SerializeField]
        private global::TweenPosition tweener;

        /// <summary>
        /// Tab buttons in the order all, dynamic, static; built in Awake so resetbtnstate_top can
        /// restyle all three together.
        /// </summary>
        GameObject[] btnGroup;
        [SerializeField]
        private UnityEngine.GameObject[] titleStyleCells;
        [SerializeField]
        private UIWrapContentHelper wrapContentHelper_StyleSelection;

        [SerializeField]
        private UILabel lbl_aging;
        [SerializeField]
        private GameObject btn_add;
        /// <summary>
        /// Holds the tween's from position so the slide-back target can be recomputed as this x
        /// minus the safe-area width.
        /// </summary>
        UnityEngine.Vector3 OriginTweenerFrom = UnityEngine.Vector3.zero;
        GameObject mGameObject;
        /// <summary>
        /// Lazily caches gameObject on first access, so later reads skip the engine property.
        /// </summary>
        public GameObject CachedGameObject
        {
            get
            {
                if (null == mGameObject)
                {
                    mGameObject = this.gameObject;
                }

                return mGameObject;
            }
        }
        /// <summary>
        /// Passed by ref to ClientHonor.GetStringOfLeftTime, which can write it each time the
        /// remaining-time label is rebuilt.
        /// </summary>
        private bool m_IsOverdue;

        private void Awake()
        {
            // Order matters only for iteration; resetbtnstate_top matches buttons by name, not by
            // index.
            btnGroup = new GameObject[] { btn_all, btn_dynamic, btn_static };
            UIEventListener.Get(refreshBtn).onClick = ClickRefreshBtn;
            UIEventListener.Get(btnClosePathTips).onClick = OnClickClosePathTip;
            UIEventListener.Get(btn_all).onClick = OnClickBtnAll;
            UIEventListener.Get(btn_static).onClick = OnClickBtnStatic;
            UIEventListener.Get(btn_dynamic).onClick = OnClickBtnDynamic;
            UIEventListener.Get(btn_styleConfirm).onClick = OnClickStyleConfirm;
            UIEventListener.Get(btn_add).onClick = OnClickBtnAdd;
            // Copies the equipped title into the singleton's temp_titleInfo each time this
            // component awakes.
            CSingleton<ClientHonor>.Singleton.temp_titleInfo = CSingleton<ClientHonor>.Singleton.CurrEquipTitle;
          
            //title内容界面左右到顶边的距离
            SafeArea.AddComponent(transform.Find("Anchor_R"), ESafeArea.Right);
            SafeArea.AddComponent(transform.Find("Anchor_L/Anchor_BL"), ESafeArea.Left);
            //title分类界面到顶边的距离
            SafeArea.AddComponent(transform.Find("Anchor_BL"), ESafeArea.Left);

          
            // Records the tween start before the safe-area shift below alters positions.
            OriginTweenerFrom = tweener.from;
            Transform temp_L = transform.Find("Anchor_BL");
            if (temp_L != null&&temp_L.GetComponent<SafeArea>()!=null)
            {
                SafeArea temp_SafeAreaComponent = temp_L.GetComponent<SafeArea>();
                // Forces the safe area to compute its width w now, so the tweener shift below uses
                // a current value; e.g. w = 44 moves a tweener at x = 140 to x = 96.
                temp_SafeAreaComponent.OnAdaptation();
                tweener.transform.localPosition = new Vector3(tweener.transform.localPosition.x - temp_SafeAreaComponent.w, tweener.transform.localPosition.y, tweener.transform.localPosition.z);
            }
        }

        // Use this for initialization
        private void Start()
        {
            btn_add.SetActive(false);
            bg.SetMainTexture("UI_BG", "PlayerTitle_BG2");
            // Scales the fixed offsets by the background size relative to 1282 x 722; e.g. a
            // 2564-wide texture gives x = -268 * 2 = -536.
            anchor_left.transform.localPosition = new Vector2(-268.0f * (TexBgPokedex.width / 1282.0f), 0.01f * (TexBgPokedex.height / 722.0f));
            titleInfoCtrl.gameObject.transform.localPosition = new Vector2(-2.50f * (TexBgPokedex.width / 1282.0f), titleInfoCtrl.gameObject.transform.localPosition.y);

            TitleInfo temp_TitleInfo = CSingleton<ClientHonor>.Singleton.CurrEquipTitle;
            if (temp_TitleInfo != null)
            {
                // A title time of 0 shows the localized fixed text and keeps the add button
                // hidden; any other value shows the remaining time derived from the expire time.
                if (temp_TitleInfo.Config.f_TitleTime ==0)
                {
                    this.lbl_aging.text = Localization.Get("永 久");
                    this.btn_add.SetActive(false);
                }
                else
                {
                    this.lbl_aging.text = ClientHonor.GetStringOfLeftTime((int)temp_TitleInfo.Data.m_nExpireTime, ref m_IsOverdue);
                }   
            }
           
        }

        // Update is called once per frame
        private void Update()
        {
            // Keeps the preview model grounded every frame while it reports flying.
            if (selfCharacter != null && selfCharacter.model != null && selfCharacter.model.IsFly)
            {
                selfCharacter.model.Land();
            }

            // Accumulates frame time and checks the tab red points about twice a second; at 60 fps
            // the check runs roughly every 31 frames.
            timer += Time.deltaTime;
            if (timer>0.5f)
            {
                timer = 0;
                CheckRedPointStateOnTag();
            }        
        }
        /// <summary>
        /// Restyles the tab buttons: the one whose name equals go's name gets the selected sprite,
        /// a white label and a blue outline; all others get the unselected sprite and a grey label
        /// without effect. Each button's first child must carry the UILabel.
        /// </summary>
        private void resetbtnstate_top(GameObject go)
        {
            foreach (var item in this.btnGroup)
            {
                UILabel lbl_lable = item.transform.GetChild(0).gameObject.GetComponent<UILabel>();

                if (item.name == go.name)
                {
                    item.GetComponent<UISprite>().spriteName = "btn_tag_selected";
                    lbl_lable.color = Color.white;
                    lbl_lable.effectStyle = UILabel.Effect.Outline8;
                    lbl_lable.effectColor = new Color(33f / 255f, 134f / 255f, 192f / 255f);
                    lbl_lable.effectDistance = new Vector2(2, 2);
                }
                else
                {
                    item.GetComponent<UISprite>().spriteName = "btn_tag_unselected";
                    lbl_lable.color = new Color(79f / 255f, 81f / 255f, 81f / 255f);
                    lbl_lable.effectStyle = UILabel.Effect.None;
                }
            }
        }
        /// <summary>
        /// Slides the style panel back, refreshes the detail panel and the list under the current
        /// filter, then rebuilds the remaining-time label the same way Start does; with no equipped
        /// title the label is emptied.
        /// </summary>
        private void ClickRefreshBtn(GameObject go)
        {
            // Re-reads the tween's current from value before subtracting the safe-area width for
            // the reverse play.
            OriginTweenerFrom = tweener.from;
            Transform temp_L = transform.Find("Anchor_BL");
            if (temp_L != null && temp_L.GetComponent<SafeArea>() != null)
            {
                tweener.from.x = OriginTweenerFrom.x- temp_L.GetComponent<SafeArea>().w;              
            }         
            // PlayReverse animates the TweenPosition back toward its from position, which now
            // includes the safe-area offset.
            tweener.PlayReverse();

            ResetAllData();
            ResetCurrTitleInfo();
            wrapContentHelper.ResetPanelAndClildPos();

            RefreshTitleList(false, CSingleton<ClientHonor>.Singleton.titleStyleFilterState);        

            if (CSingleton<ClientHonor>.Singleton.CurrEquipTitle==null)
            {
                this.btn_add.SetActive(false);
                this.lbl_aging.text = "";
            }
            else
            {
                if (CSingleton<ClientHonor>.Singleton.CurrEquipTitle.Config.f_TitleTime == 0)
                {
                    this.btn_add.SetActive(false);
                    this.lbl_aging.text = Localization.Get("永 久");
                }
                else
                {
                    string temp_str = ClientHonor.GetStringOfLeftTime((int)CSingleton<ClientHonor>.Singleton.CurrEquipTitle.Data.m_nExpireTime, ref m_IsOverdue);
                    this.lbl_aging.text = temp_str;
                }
            }
        }

        void OnClickClosePathTip(GameObject go)
        {
            SetActivePathTipStatue(false);
            HidePathTips();
        }

        /// <summary>
        /// The All tab stores the filter state in ClientHonor so later refreshes reuse it, then
        /// calls the unfiltered RefreshTitleList overload.
        /// </summary>
        void OnClickBtnAll(GameObject go)
        {
            resetbtnstate_top(go);
            CSingleton<ClientHonor>.Singleton.titleStyleFilterState = ClientHonor.titleStyle.All;
            wrapContentHelper.ResetPanelAndClildPos();
            RefreshTitleList(false);

            this.ResetStyleSelectionPosition();
        }

        void OnClickBtnDynamic(GameObject go)
        {
            resetbtnstate_top(go);
            CSingleton<ClientHonor>.Singleton.titleStyleFilterState = ClientHonor.titleStyle.Dynamic;
            wrapContentHelper.ResetPanelAndClildPos();
            RefreshTitleList(false, ClientHonor.titleStyle.Dynamic);

            this.ResetStyleSelectionPosition();
        }

        void OnClickBtnStatic(GameObject go)
        {
            resetbtnstate_top(go);
            CSingleton<ClientHonor>.Singleton.titleStyleFilterState = ClientHonor.titleStyle.Static;
            wrapContentHelper.ResetPanelAndClildPos();
            RefreshTitleList(false, ClientHonor.titleStyle.Static);

            this.ResetStyleSelectionPosition();
        }

        /// <summary>
        /// Equips only when a style choice exists and differs from the equipped title; the
        /// broadcast goes out before the server request. The panel slides back in every case.
        /// </summary>
        private void OnClickStyleConfirm(GameObject go)
        {
            if (CSingleton<ClientHonor>.Singleton.styleSelection_titleInfo != null && CSingleton<ClientHonor>.Singleton.styleSelection_titleInfo != CSingleton<ClientHonor>.Singleton.CurrEquipTitle)
            {
                Messenger<ClientData.TitleInfo>.Broadcast("TitleStyleSelectionBeClicked", CSingleton<ClientHonor>.Singleton.styleSelection_titleInfo);
                EquipTitle((ushort)CSingleton<ClientHonor>.Singleton.styleSelection_titleInfo.Config.f_TitleID);
            }
            Transform temp_L = transform.Find("Anchor_BL");
            if (temp_L != null && temp_L.GetComponent<SafeArea>() != null)
            {
                tweener.from.x = OriginTweenerFrom.x -temp_L.GetComponent<SafeArea>().w;
            }
            tweener.PlayReverse();
        }

        private void OnClickBtnAdd(GameObject go) { }


        public void SetActivePathTipStatue(bool active)
        {
            btnClosePathTips.SetActive(active);
        }

        void OnEnable()
        {
            Messenger<UI_TitleItemCtrl>.AddListener("ChangeCharacterTitle", ChangeTitle);
            Messenger<TitleInfo>.AddListener("ShowTitleStyleSelection", SetTitleStyleCells);
            Messenger<GameMsg_S2C_EquipTitleRes>.AddListener("EquipTitleRes", EquipTitleRes);
            Messenger<UI_Cell_TitleStyleSelection>.AddListener("HideOtherSelectedEffect", HideOtherSelectedEffect);

            Messenger<bool>.AddListener("OnUseItemRes",this.OnUseItemResHandle);
            wrapContentHelper.onInitItem = OnInitializeItem;
            SetActivePathTipStatue(false);
        }

        /// <summary>
        /// Sends the equip request and shows the wait indicator; the reply arrives later through
        /// the EquipTitleRes message handled by EquipTitleRes.
        /// </summary>
        public void EquipTitle(ushort id)
        {
            CSingleton<ClientHonor>.Singleton.SendMsgEquipTitle(id);
            UIMessageMgr.ShowMsgWait(true, string.Empty);
        }

        /// <summary>
        /// Acts only on message code 0: it refreshes the list under the stored filter, which ends
        /// in RefresnPanel hiding the wait indicator, then refreshes the details panel and the
        /// remaining-time label.
        /// </summary>
        void EquipTitleRes(GameMsg_S2C_EquipTitleRes res)
        {
            Debug.Log(res.m_nMsgCode);
            if (res.m_nMsgCode == 0)
            {

                if (CSingleton<ClientHonor>.Singleton.titleStyleFilterState == ClientHonor.titleStyle.Dynamic)
                    RefreshTitleList(false, ClientHonor.titleStyle.Dynamic);               
                else if (CSingleton<ClientHonor>.Singleton.titleStyleFilterState == ClientHonor.titleStyle.Static)
                    RefreshTitleList(false, ClientHonor.titleStyle.Static);
                else
                    RefreshTitleList(false);  

                ResetCurrTitleInfo();
                TitleInfo temp_EquipTitle = CSingleton<ClientHonor>.Singleton.CurrEquipTitle;
                if (temp_EquipTitle == null)
                {
                    this.btn_add.SetActive(false);
                    this.lbl_aging.text = "";
                }
                else if (temp_EquipTitle.Config.f_TitleTime == 0)
                {
                    this.btn_add.SetActive(false);
                    this.lbl_aging.text = Localization.Get("永 久");
                }
                else
                {
                    this.lbl_aging.text = ClientHonor.GetStringOfLeftTime((int)temp_EquipTitle.Data.m_nExpireTime, ref m_IsOverdue);
                }
              
            }
        }

        /// <summary>
        /// Sends the same equip request with id 0.
        /// </summary>
        public void UnequipTitle()
        {
            CSingleton<ClientHonor>.Singleton.SendMsgEquipTitle(0);
            UIMessageMgr.ShowMsgWait(true, string.Empty);
        }

        /// <summary>
        /// Clears every cell's highlight, shows the clicked item's title in the details panel, then
        /// highlights it. If the clicked item is already CurrSelectTitleItem, it stays recorded as
        /// selected but is left unhighlighted.
        /// </summary>
        void ChangeTitle(UI_TitleItemCtrl item)
        {
            ResetAllData();
            ResetAllItemStatus();
            if (null != item)
            {
                titleInfoCtrl.Refresh(item.CurrTitleInfo);

                if (null != CurrSelectTitleItem)
                {
                    CurrSelectTitleItem.RefreshItemBG(false);
                }

                if (CurrSelectTitleItem != item)
                {
                    CurrSelectTitleItem = item;
                    CurrSelectTitleItem.RefreshItemBG(true);
                }
            }
        }

        /// <summary>
        /// Reverses OnEnable's listener setup, then releases the preview character, the loaded
        /// background asset and the style panel position, so the next SetNodeState(true) starts
        /// clean.
        /// </summary>
        void OnDisable()
        {
            Messenger<UI_TitleItemCtrl>.RemoveListener("ChangeCharacterTitle", ChangeTitle);
            Messenger<TitleInfo>.RemoveListener("ShowTitleStyleSelection", SetTitleStyleCells);
            Messenger<GameMsg_S2C_EquipTitleRes>.RemoveListener("EquipTitleRes", EquipTitleRes);
            Messenger<UI_Cell_TitleStyleSelection>.RemoveListener("HideOtherSelectedEffect", HideOtherSelectedEffect);
            Messenger<bool>.RemoveListener("OnUseItemRes", this.OnUseItemResHandle);

            ResetAllData();
            DestroyRoleCam();
            characterCtrl.TargetPlayer = null;

            if (this.assetItem != null)
            {
                this.assetItem.Destroy();
                this.assetItem = null;

                this.texBG.mainTexture = null;
                
            }

            this.ResetStyleSelectionPosition();
            titleInfoCtrl.HideUI();
        }

        /// <summary>
        /// Calls Dispose on each TitleInfo currently in the list; the list itself keeps its entries
        /// until the next RefreshTitleList clears it.
        /// </summary>
        void ResetAllData()
        {
            for (int i = 0, max = CurrTitleInfoList.Count; i < max; i++)
            {
                CurrTitleInfoList[i].Dispose();
            }
        }

        void ResetAllItemStatus()
        {
            for (int i = 0, max = TitleItemCtrlList.Count; i < max; i++)
            {
                TitleItemCtrlList[i].RefreshItemBG(false);
            }
        }

        /// <summary>
        /// Keeps the screen hidden behind a wait indicator while the preview character loads. It
        /// loads the background asynchronously, replaces any previous preview character, then polls
        /// once per frame until the ShowUIPlayer callback sets isLoad. After that it shows the
        /// details and character, waits one more frame, rebuilds the list with a full panel reset
        /// and reactivates the screen.
        /// </summary>
        IEnumerator ShowPlayerImage()
        {
            // This coroutine is hosted on UICoroutine.uiCoroutine, so deactivating this object
            // here does not stop it; a coroutine started on this component would end when it goes
            // inactive.
            this.CachedGameObject.SetActive(false);
            UIMessageMgr.ShowMsgWait(true, string.Empty);
            characterCtrl.gameObject.SetActive(false);
            this.assetItem = new MainImageAssetItem("UI_BG/", "PlayerTitle_BG", true);
            this.assetItem.Load(()=> {
                // Runs when the asset finishes loading and may land after this coroutine has moved
                // on.
                this.texBG.mainTexture = this.assetItem.TexObject;
            });
            DestroyRoleCam();

            bool isLoad = false;
            AppInterface.GUIModule.ShowUIPlayer(CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID,
                CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth(),
               (UIPlayer result) =>
               {
                   isLoad = true;
                   selfCharacter = result;
                   selfCharacter.CreateRoleCamera();
                   selfCharacter.model.Land();
                   selfCharacter.RideDownVehicle();
                   this.characterCtrl.TargetPlayer = selfCharacter;
               },
                CSingleton<ClientSpirit>.Singleton.LeadingSpirit);
            while (!isLoad)
            {
                yield return null;
            }
            ResetCurrTitleInfo();
            characterCtrl.gameObject.SetActive(true);
            UIMessageMgr.ShowMsgWait(false, string.Empty);
            yield return null;
            this.RefreshTitleList(true);
            this.CachedGameObject.SetActive(true);
        }

        /// <summary>
        /// Shows the equipped title in the details panel, or hides the panel when nothing is
        /// equipped.
        /// </summary>
        void ResetCurrTitleInfo()
        {
            if (CSingleton<ClientHonor>.Singleton.IsEquipTitle)
            {
                titleInfoCtrl.Refresh(CSingleton<ClientHonor>.Singleton.CurrEquipTitle);
            }
            else
            {
                titleInfoCtrl.CachedGameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Rebuilds the full unfiltered list: clear, scroll to the top, fill from ClientHonor, sort
        /// with titleInfoSort, and record the count OnInitializeItem checks against.
        /// </summary>
        void RefreshTitleList(bool isResetPanel)
        {
            CurrTitleInfoList.Clear();
            wrapContentHelper.SetScrollBarValue(0);
            CSingleton<ClientHonor>.Singleton.RefreshShowTitleDataList(ref CurrTitleInfoList);
            CurrTitleInfoList.Sort(ClientData.TitleInfoSortCompare.titleInfoSort);
            nowTitleInfoCount = CurrTitleInfoList.Count;
            UICoroutine.uiCoroutine.StartCoroutine(RefresnPanel(isResetPanel));
        }

        /// <summary>
        /// Same pipeline as the unfiltered overload, but afterwards keeps only Effect-type titles
        /// for Dynamic or only Common-type titles for Static; All keeps everything. The count is
        /// taken after filtering so the wrap range matches the shown entries. This overload always
        /// passes false to RefresnPanel.
        /// </summary>
        void RefreshTitleList(bool isResetPanel, ClientHonor.titleStyle style)
        {
            CurrTitleInfoList.Clear();
            wrapContentHelper.SetScrollBarValue(0);
            CSingleton<ClientHonor>.Singleton.RefreshShowTitleDataList(ref CurrTitleInfoList);
            CurrTitleInfoList.Sort(ClientData.TitleInfoSortCompare.titleInfoSort);
            if (style == ClientHonor.titleStyle.Dynamic)
            {
                var result = CurrTitleInfoList.Where(s => s.Config.f_TitleType == (uint)E_TitleType.Effect);
                CurrTitleInfoList = result.ToList();
            }
            if (style == ClientHonor.titleStyle.Static)
            {
                var result = CurrTitleInfoList.Where(s => s.Config.f_TitleType == (uint)E_TitleType.Common);
                CurrTitleInfoList = result.ToList();
            }
            nowTitleInfoCount = CurrTitleInfoList.Count;
            UICoroutine.uiCoroutine.StartCoroutine(RefresnPanel(false));
        }

        /// <summary>
        /// On first use, instantiates the cells from cellPrefab and caches their UI_TitleItemCtrl
        /// components in creation order. OnInitializeItem indexes TitleItemCtrlList by wrapIndex
        /// and relies on that order. It waits one frame before setting the item range, then either
        /// fully resets the panel or only repositions the children.
        /// </summary>
        IEnumerator RefresnPanel(bool isResetPanel)
        {
            UIMessageMgr.ShowMsgWait(true, string.Empty);
            if (!wrapContentHelper.WasInitPrefab)
            {
                List<GameObject> titleObjList = wrapContentHelper.PrepareCell(cellPrefab);
                for (int i = 0, max = titleObjList.Count; i < max; i++)
                {
                    UI_TitleItemCtrl titleInfoCtrl = titleObjList[i].GetComponent<UI_TitleItemCtrl>();
                    this.TitleItemCtrlList.Add(titleInfoCtrl);
                }
            }
            yield return null;
            wrapContentHelper.SetItemRange(nowTitleInfoCount);
            if (isResetPanel)
            {
                wrapContentHelper.ResetPanelAndClildPos();
            }
            else
            {
                wrapContentHelper.ResetChildPositions();
            }
            UIMessageMgr.ShowMsgWait(false, string.Empty);
        }

        /// <summary>
        /// wrapIndex selects the reused cell and minIndex the data entry. With 3 titles, a callback
        /// with minIndex 3 leaves that cell untouched.
        /// </summary>
        void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            if (minIndex < nowTitleInfoCount)
            {
                TitleItemCtrlList[wrapIndex].ShowUI(CurrTitleInfoList[minIndex], this);
            }
        }

        /// <summary>
        /// Releases the preview character through the player manager by its number and clears the
        /// reference, so a second call does nothing.
        /// </summary>
        private void DestroyRoleCam()
        {
            if (this.selfCharacter != null)
            {
                AppInterface.GUIModule.PlayerManager.DestroyUICharacter(this.selfCharacter.number);
                this.selfCharacter = null;
            }
        }

        /// <summary>
        /// Opening the screen clears ClientHonor's new-title state and starts the character and
        /// list load. Closing it only deactivates the object, which triggers OnDisable.
        /// </summary>
        public void SetNodeState(bool state)
        {
            this.CachedGameObject.SetActive(state);
            if (state)
            {
                CSingleton<ClientHonor>.Singleton.DeleteAllNewTitle();
                UICoroutine.uiCoroutine.StartCoroutine(this.ShowPlayerImage());
            }
        }

        /// <summary>
        /// Shows the path tip at pos and enables the close button; OnClickClosePathTip disables
        /// both again.
        /// </summary>
        public void ShowPathTips(string path, Vector3 pos)
        {
            pathTipsCtrl.ShowTips(path, pos);
            SetActivePathTipStatue(true);
        }

        public void HidePathTips()
        {
            pathTipsCtrl.Hide();
        }

        /// <summary>
        /// Slides the style panel back only when the tweener's local position equals (140, -127,
        /// 0); Unity's Vector3 equality allows a tiny tolerance. In any other position this call
        /// does nothing.
        /// </summary>
        void ResetStyleSelectionPosition()
        {
            if (tweener.gameObject.transform.localPosition==new Vector3(140,-127,0))
            {
                Transform temp_L = transform.Find("Anchor_BL");
                if (temp_L != null && temp_L.GetComponent<SafeArea>() != null)
                {
                    tweener.from.x = OriginTweenerFrom.x - temp_L.GetComponent<SafeArea>().w;
                }
                tweener.PlayReverse();
            }
        }
        /// <summary>
        /// First resets every cell: its background sprite comes from SpriteName_TitleBG at the same
        /// index, and child 0 (selection effect) and child 1 (not-owned marker) are hidden. Then
        /// the series titles for item are assigned to cells in order, and the marker is shown on
        /// each title not yet obtained.
        /// </summary>
        void SetTitleStyleCells(TitleInfo item)
        {
            wrapContentHelper_StyleSelection.ResetChildPositions();
            wrapContentHelper_StyleSelection.SetScrollBarValue(0f);
            for (int i = 0; i < titleStyleCells.Length; i++)
            {
                titleStyleCells[i].GetComponent<UISprite>().spriteName= ClientHonor.SpriteName_TitleBG[i];
                titleStyleCells[i].transform.GetChild(0).gameObject.SetActive(false);
                titleStyleCells[i].transform.GetChild(1).gameObject.SetActive(false);
            }

            List<TitleInfo> temp_TitleInfos = CSingleton<ClientHonor>.Singleton.GetTitleSerieByTitle(item);
            for (int i = 0; i < temp_TitleInfos.Count; i++)
            {
                titleStyleCells[i].GetComponent<UI_Cell_TitleStyleSelection>().titleInfo = temp_TitleInfos[i];
                if (temp_TitleInfos[i].IsGot==false)
                {
                    titleStyleCells[i].transform.GetChild(1).gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Turns off the child 0 effect on every style cell except the given one; the given cell's
        /// own effect is left as it is.
        /// </summary>
        void HideOtherSelectedEffect(UI_Cell_TitleStyleSelection cell)
        {
            foreach (var item in titleStyleCells)
            {
                if (item.GetComponent <UI_Cell_TitleStyleSelection>()!= cell)
                {
                    item.transform.GetChild(0).gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// On success it reports activation, then refreshes the list under the stored filter and
        /// rebuilds the remaining-time label if a title is equipped. On failure it only shows the
        /// failure tip.
        /// </summary>
        private void OnUseItemResHandle(bool result)
        {
            if (result == true)
            {               
                UIMessageMgr.ShowMessageTips(Localization.Get("称号激活成功"));
                wrapContentHelper.ResetPanelAndClildPos();
                RefreshTitleList(false, CSingleton<ClientHonor>.Singleton.titleStyleFilterState);
                if (CSingleton<ClientHonor>.Singleton.CurrEquipTitle != null)
                {
                    string temp_str = ClientHonor.GetStringOfLeftTime((int)CSingleton<ClientHonor>.Singleton.CurrEquipTitle.Data.m_nExpireTime, ref m_IsOverdue);

                    this.lbl_aging.text = temp_str;
                }
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("称号激活失败"));
            }
        }

        /// <summary>
        /// Sets the marker under each tab (child 1) when any title of that type in
        /// CurrTitleInfoList has a stored PlayerPrefs key. For role 1001 and title 5 the key is
        /// "1001PlayerNewTitleID5". The list is read as currently filtered, so under the Dynamic or
        /// Static filter the other type finds no entries and its marker turns off.
        /// </summary>
        void CheckRedPointStateOnTag()
        {
            uint temp_obj = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
            string temp_id = temp_obj.ToString();

            bool IsNewTitleAll = false;
            bool IsNewTitleDynamic = false;
            bool IsNewTitleStatic = false;
            var result = CurrTitleInfoList.Where(s=>s.Config.f_TitleType==(uint)E_TitleType.Effect);//判缺当前列表是否有动态称号
            var result1 = CurrTitleInfoList.Where(s => s.Config.f_TitleType == (uint)E_TitleType.Common);//判缺当前列表是否有静态称号

            foreach (TitleInfo item in result)
            {
                if (PlayerPrefs.HasKey(temp_id + "PlayerNewTitleID" + item.Config.f_TitleID))
                {
                    IsNewTitleDynamic = true;
                    break;
                }
            }

            foreach (TitleInfo  item in result1)
            {
                if (PlayerPrefs.HasKey(temp_id + "PlayerNewTitleID" + item.Config.f_TitleID))
                {
                    IsNewTitleStatic = true;
                    break;
                }
            }

            // The All tab's marker is on whenever either type has a stored key.
            IsNewTitleAll = IsNewTitleDynamic || IsNewTitleStatic;

            btn_all.transform.GetChild(1).gameObject.SetActive(IsNewTitleAll);
            btn_static.transform.GetChild(1).gameObject.SetActive(IsNewTitleStatic);
            btn_dynamic.transform.GetChild(1).gameObject.SetActive(IsNewTitleDynamic);

        }

        /// <summary>
        /// Replaced, not just cleared, by the filtered RefreshTitleList overload; indexed by
        /// minIndex in OnInitializeItem.
        /// </summary>
        List<TitleInfo> CurrTitleInfoList = new List<TitleInfo>();
        /// <summary>
        /// Filled once, when RefresnPanel first prepares the cells, in the same order as the wrap
        /// list's cells.
        /// </summary>
        List<UI_TitleItemCtrl> TitleItemCtrlList = new List<UI_TitleItemCtrl>();
        List<Item_t_title> AllTitleConfig = new List<Item_t_title>();
        /// <summary>
        /// The preview character created by ShowPlayerImage; DestroyRoleCam releases it and sets it
        /// back to null.
        /// </summary>
        private UIPlayer selfCharacter;
        /// <summary>
        /// Seconds since the last red-point check; Update resets it to 0 once it passes 0.5.
        /// </summary>
        private float timer = 0;
        /// <summary>
        /// The cell whose background is currently highlighted.
        /// </summary>
        UI_TitleItemCtrl CurrSelectTitleItem;
        /// <summary>
        /// The background asset loaded in ShowPlayerImage; OnDisable destroys it and clears texBG.
        /// </summary>
        private MainImageAssetItem assetItem;

        // 当前需要显示的玩家自己的称号数量
        int nowTitleInfoCount = 0;

    }
}
