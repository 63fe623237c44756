/*
 * Drives the courtyard pet window, which shows owned pets in a recycled NGUI list beside two
 * display slots (0 and 1). Each slot shows either an add button when empty, or the pet's icon and
 * name. OnShowWnd collects the room, the HomeInfo and the eligible-pet list, rebuilds the list,
 * and then fills the slots from HomeInfo.m_mapShowPetType. Clicking a slot stores its index in
 * PetPos and slides in the TweenPos panel. The "ChangeHomePetShowRes" message carries a slot and
 * pet type, which update that slot and redraw the list items. Slot icons are loaded through
 * MainImageAssetItem objects, which are destroyed when replaced and in OnDestroy.
 */
using Room;
using System.Collections.Generic;
using JallaRa;
using UnityEngine;
using Common;
using Common.Messenger;
using System.Linq;
using ClientData;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Courtyard_Pet : UI_AutoSortDepthWnd
    {
        [SerializeField] private UI_CommonCurrency UICommonCurrency;
        [SerializeField] private BackAndForthWindow TweenPos;
        [SerializeField] private UI_TagManager TagManager;
        [SerializeField] private UIGrid GridTag;
        [SerializeField] private UIWrapContent WrapContent;
        [SerializeField] private UITexture UI_BG;
        [SerializeField] public GameObject Button1;
        [SerializeField] public GameObject Button2;
        [SerializeField] private GameObject BGButton;
        [SerializeField] private UITexture Icon1;
        [SerializeField] private UITexture Icon2;
        [SerializeField] private GameObject IconObj1;
        [SerializeField] private GameObject IconObj2;
        [SerializeField] private GameObject nameObj1;
        [SerializeField] private GameObject nameObj2;
        [SerializeField] private UILabel PetName1;

        [SerializeField] private UILabel PetName2;
        [SerializeField] private UIWrapContentHelper m_WrapContentHelp;
        [SerializeField] private GameObject m_btnHelp;
        [SerializeField] private GameObject m_btnGotoSpiritWnd;
        [SerializeField] private GameObject arrowSign1;
        [SerializeField] private GameObject arrowSign2;
        
        private CourtyardExternalRoom _courtyardExternalRoom;
        private MainImageAssetItem imageAssetItem;
        private UIPanel _panel;
        private MainImageAssetItem _assetItem;
        private MainImageAssetItem _assetItem1;
        private UIFlag _uiFlag;

        private List<HomePetInfo> _pets=new List<HomePetInfo>();
        
        

        /// <summary>
        /// Opens the window synchronously under ui_courtyard, passing the caller's flag through to
        /// ShowUISync.
        /// </summary>
        public static void Create(UIFlag flag = UIFlag.none)
        {
            UIManager.ShowUISync(UIFlag.ui_courtyard, UIFlag.ui_courtyard_pet, flag, false, null, UIFlag.none);
        }
        
        private List<HomePetInfo> _showPets=new List<HomePetInfo>();
        
        /// <summary>
        /// 家园信息
        /// </summary>
        public HomeInfo PlayerInfo;
        /// <summary>
        /// Eligible-pet list from CourtyardExternalRoom. OnChangeTag stops early while it is null,
        /// so it has to be set before the list is built.
        /// </summary>
        private List<uint> _hasPet;

        /// <summary>
        /// Slot targeted by the last slot click, 0 for the first and 1 for the second. It is set
        /// before TweenPos is shown.
        /// </summary>
        public byte PetPos { get; set; }

        protected override UIFlag UIFlag
        {
            get { return UIFlag.ui_courtyard_pet; }
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<byte, uint>.AddListener("ChangeHomePetShowRes", ChangeHomePetShowRes);
        }
        public override void RemoveMessage()
        {
            base.RemoveMessage();
            // Must mirror the AddListener call in RegisterMessage with the same generic signature
            // and handler, or the subscription stays registered.
            Messenger<byte, uint>.RemoveListener("ChangeHomePetShowRes", ChangeHomePetShowRes);
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            // The background asset is created once and reused on later awakes. Its callback
            // assigns the texture only when the load finishes.
            if (imageAssetItem==null)
            {
                imageAssetItem = new MainImageAssetItem("Courtyard/", "warehouse_bg");
            }
            imageAssetItem?.Load((() =>
            {
                UI_BG.mainTexture = imageAssetItem.TexObject;
            }));
            // Closing hides the slide panel and this window, then broadcasts "CourtyardInit" and
            // reopens the courtyard main UI with true.
            UIEventListener.Get(UICommonCurrency.BtnClose).onClick = o =>
            {
                if (null != TweenPos)
                {
                    TweenPos.Hide();
                }
                UIManager.HideUIWnd(UIID);
                Messenger.Broadcast("CourtyardInit");
                Messenger<bool>.Broadcast("str_OpenCourtyardMainUI",true);
            };
            // The empty-slot button hides both arrows, while a click on a filled slot's icon
            // (below) points the arrow at that slot.
            UIEventListener.Get(Button1).onClick = o =>
            {
                CloseSign();
                PetPos = 0;
                if (null != TweenPos)
                {
                    TweenPos.Show();
                }
            };
            UIEventListener.Get(Button2).onClick = o =>
            {
                CloseSign();
                PetPos = 1;
                if (null != TweenPos)
                {
                    TweenPos.Show();
                }
            };
            UIEventListener.Get(IconObj1).onClick = o =>
            {
                PetPos = 0;
                ShowArrow(PetPos);
                if (null != TweenPos)
                {
                    TweenPos.Show();
                }
            };
            UIEventListener.Get(IconObj2).onClick = o =>
            {
                PetPos = 1;
                ShowArrow(PetPos);
                if (null != TweenPos)
                {
                    TweenPos.Show();
                }
            };
            // Tapping the background only slides the panel away. PetPos keeps its last value.
            UIEventListener.Get(BGButton).onClick = o =>
            {
                if (null != TweenPos)
                {
                    TweenPos.Hide();
                }
            };
            
            UIEventListener.Get(m_btnHelp).onClick = o =>
            {
                UIManager.ShowUISync(UIFlag.ui_help, UIFlag.ui_help, UIFlag.none, false, HelpType.HomePet);
            };
            
            UIEventListener.Get(m_btnGotoSpiritWnd).onClick = o =>
            {
                // The spirit window is opened before this one is hidden.
                UI_Courtyard_Spirit.Create();
                UIManager.HideUIWnd(m_UIID);
            };
            TagManager.onChooseHandle += OnChangeTag;
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_1/Anchor_TL"), ESafeArea.Left);
        }

        private void CloseSign()
        {
            arrowSign1.SetActive(false);
            arrowSign2.SetActive(false);
        }
        /// <summary>
        /// PetPos is a byte and widens to uint here. Any value other than 0 or 1 leaves both arrows
        /// as they were.
        /// </summary>
        private void ShowArrow(uint index)
        {
            switch (index)
            {
                case 0:
                    arrowSign1.SetActive(true);
                    arrowSign2.SetActive(false);
                    break;
                case 1:
                    arrowSign1.SetActive(false);
                    arrowSign2.SetActive(true);
                    break;
                default:
                    return;
            }

        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // The panel is looked up on every show because RefreshItemList passes it to
            // ResetScView.
            _panel = WrapContent.gameObject.GetComponentInParent<UIPanel>();
            _courtyardExternalRoom = Common.AppInterface.RoomModule.GetRoom() as CourtyardExternalRoom;
            PlayerInfo = CSingleton<ClientCourtyard>.Singleton.CurHomeInfo;
            // Assigned before OnChangeTag, which returns without building the list if this is
            // null.
            _hasPet = CourtyardExternalRoom.GetThePetCanBeInTheHome();
            TagManager.SetSelectedIndex(0);
            // OnChangeTag is called directly with 1, which it decrements to 0, matching the tag
            // selected above, so the list is rebuilt on every show.
            OnChangeTag(1);
            GridTag.Reposition();
            
            //宠物已上阵刷新
            if(PlayerInfo.m_mapShowPetType.Count<=0)
            {
                return;
            }
            foreach (var i in PlayerInfo.m_mapShowPetType)
            {
                // Each entry maps a slot position to a pet type ID, in the order
                // SetUpTheDisplayWizard expects.
                SetUpTheDisplayWizard(i.Key, i.Value);
            }
           
        }

        /// <summary>
        /// 收到上陣改变消息
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="id"></param>
        private void ChangeHomePetShowRes(byte pos, uint id)
        {
            //设置上阵布局
            SetUpTheDisplayWizard(pos, id);
            //刷新item
            WrapContent.UpdateAllItem(false);
        }

        /// <summary>
        /// 设置上阵布局
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="id"></param>
        private void SetUpTheDisplayWizard(byte pos, uint id)
        {
            // The owned list is fetched again on each call, so a pet gained since the window
            // opened can still be found.
            _showPets = CSingleton<ClientCourtyard>.Singleton.GetAllOwnedPetList();
            var homePetInfo = _showPets.FirstOrDefault(x => x.m_nTypeID == id);
            // An ID of 0 clears the slot. A nonzero ID that matches no owned pet leaves the slot
            // untouched. For example, pos 1 with id 0 clears Icon2 and shows Button2 again.
            if (homePetInfo == null&&id!=0)
            {
                return;
            }
            switch (pos)
            {
                case 0:
                    if (id==0)
                    {
                        Icon1.mainTexture = null;
                        Button1.SetActive(true);
                        PetName1.text = "";
                        nameObj1.SetActive(false);
                    }
                    else
                    {
                        // The slot's previous icon asset is released before a new one replaces it.
                        // Each slot has its own asset field, so updating slot 0 never frees slot
                        // 1's texture.
                        if (_assetItem!=null)
                        {
                            _assetItem.Destroy();
                        }
                       
                        Button1.SetActive(false);
                        // The icon path comes from the home-pet config row for the pet's type ID
                        // and is loaded from "ItemIcon/".
                        string iconPath = Config_t_home_pet.Singleton.GetConfig(homePetInfo.m_nTypeID).f_PetResources;
                        _assetItem = new MainImageAssetItem("ItemIcon/", iconPath);  
                        // The texture is assigned asynchronously, so Icon1 keeps its previous
                        // image until the load finishes.
                        _assetItem.Load((() =>
                        {
                            Icon1.mainTexture = _assetItem.TexObject;
                           
                        }));
                        
                        nameObj1.SetActive(true);
                        PetName1.text = homePetInfo.m_strName;
                    }
                    break;
                case 1:
                    if (id==0)
                    {
                        Icon2.mainTexture = null;
                        Button2.SetActive(true);
                        PetName2.text = "";
                        nameObj2.SetActive(false);
                    }
                    else
                    {
                        if (_assetItem1!=null)
                        {
                            _assetItem1.Destroy();
                        }
                       
                        Button2.SetActive(false);
                        // Same steps as slot 0, using the second slot's controls and asset field.
                        string iconPath = Config_t_home_pet.Singleton.GetConfig(homePetInfo.m_nTypeID).f_PetResources;
                        _assetItem1 = new MainImageAssetItem("ItemIcon/", iconPath);  
                        _assetItem1.Load((() =>
                        {
                            Icon2.mainTexture = _assetItem1.TexObject;
                           
                        }));
                        nameObj2.SetActive(true);
                        PetName2.text = homePetInfo.m_strName;
                    }
                    break;
            }
        }

        public void OnChangeTag(int index)
        {
            index--;
            if(_hasPet == null)
                return;

            // Sorting by type ID keeps the order stable between refreshes. For example, types 7, 3
            // and 5 are listed as 3, 5 and 7.
            _pets = CSingleton<ClientCourtyard>.Singleton.GetAllOwnedPetList().OrderBy(x => x.m_nTypeID).ToList();

            //初始item
            RefreshItemList();
        }

        public void RefreshItemList()
        {
            // Resets the scroll view to its start before the item range changes.
            ResetScView(_panel);
            
            // All cells are hidden first, so when the list is null nothing from the previous fill
            // stays visible.
            NGUITools.SetActiveChildren(WrapContent.gameObject, false);
            if (_pets == null)
                return;

            
            WrapContent.minIndex = 0;
            // The range covers every pet by index. Four pets give 0 to 3, and an empty list gives
            // 0 to -1.
            WrapContent.maxIndex = _pets.Count - 1;
            // The callback is attached only once, so repeated refreshes do not stack handlers.
            if (WrapContent.onInitializeItem==null)
            {
                WrapContent.onInitializeItem = UpdateContentItems;
            }
            m_WrapContentHelp.ResetChildPositions();
            m_WrapContentHelp.ResetPanelAndClildPos();
            WrapContent.UpdateAllItem(false);
        }
        private void ResetScView(UIPanel panel)
        {
            // Moving the panel back to zero and zeroing its clip offset together return the NGUI
            // view to its origin. Changing only one of them would shift the visible area.
            panel.transform.localPosition = Vector3.zero;
            panel.clipOffset = Vector2.zero;
        }

        private void UpdateContentItems(GameObject go, int index, int realIndex)
        {
          
            var itemCtrl = go.GetComponent<HomePetItemCtrl>();
            if (null != itemCtrl)
            {
                // Cells can ask for indices outside the list. With four pets, a realIndex of 4 or
                // -1 leaves that cell as it is.
                if (_pets != null && _pets.Count - 1 >= realIndex && realIndex >= 0)
                {
                    // The last argument is true when the pet's type ID is one of the values in
                    // m_mapShowPetType, meaning the pet is currently in a display slot.
                    itemCtrl.InitUI(_pets[realIndex], this, PlayerInfo.m_mapShowPetType.Values.Contains(_pets[realIndex].m_nTypeID));
                }
            }
        }
        private void OnDestroy()
        {
            // Releases the two slot icon assets when the window object is destroyed.
            if (_assetItem!=null)
            {
                _assetItem.Destroy();
            }
            if (_assetItem1!=null)
            {
                _assetItem1.Destroy();
            }
        }
    }
}
