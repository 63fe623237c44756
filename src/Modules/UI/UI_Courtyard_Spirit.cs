/*
 * Shows the player's owned courtyard spirits in a scrolling list and manages the two display slots
 * at the top of the window. On show, OnShowWnd reads the current home info and the spirit IDs the
 * home may display, selects tag 2, and builds the filtered list through OnChangeTag and
 * RefreshItemList. It then fills each slot from the home's slot map via SetUpTheDisplayWizard.
 * UIWrapContent calls UpdateContentItems for each visible row and tells it whether that spirit
 * already sits in a slot. Clicking a slot records it in SpritePos and slides in the TweenPos
 * panel, and the ChangeHomeSpriteShowRes message later updates that slot and redraws the rows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common;
using Common.Messenger;
using JallaRa;
using JallaRa.Network.Utility;
using System.Linq;
using ClientData;
using Help;
using Modules.UI;
using Room;

namespace Modules.UI
{
	// 精灵列表
	public class UI_Courtyard_Spirit : UI_AutoSortDepthWnd
	{
        [SerializeField]
        private UI_CommonCurrency UICommonCurrency;

        [SerializeField]
        private BackAndForthWindow TweenPos; //装饰信息控件

        [SerializeField]
        private UI_TagManager TagManager;

        [SerializeField]
        private UIGrid GridTag; //标签Grid

        [SerializeField]
        private UIWrapContent WrapContent;

        [SerializeField]
        private UITexture UI_BG;

        [SerializeField] public GameObject Button1;
        [SerializeField] public GameObject Button2;

        [SerializeField]
        private GameObject BGButton;

        [SerializeField]
        private UITexture Icon1;
        [SerializeField]
        private UITexture Icon2;

        [SerializeField]
        private GameObject IconObj1;
        [SerializeField]
        private GameObject IconObj2;

        [SerializeField]
        private GameObject nameObj1;
        [SerializeField]
        private GameObject nameObj2;

        [SerializeField]
        private UILabel PetName1;

        [SerializeField]
        private UILabel PetName2;

        [SerializeField]
        private UIWrapContentHelper m_WrapContentHelp;

        [SerializeField]
        private GameObject m_btnHelp;

        [SerializeField]
        private GameObject m_btnGotoPetWnd;

        [SerializeField]
        private GameObject arrowSign1;
        [SerializeField]
        private GameObject arrowSign2;

        /// <summary>
        /// 精灵显示位置
        /// 0：装扮的精灵1；1：装扮的精灵2；
        /// </summary>
        public byte SpritePos { get; set; }
        CourtyardExternalRoom _courtyardExternalRoom;
        /// <summary>
        /// Rows currently bound to WrapContent. OnChangeTag rebuilds it, and UpdateContentItems
        /// indexes into it by realIndex.
        /// </summary>
        List<ClientSpiritData> _spirits = new List<ClientSpiritData>();

        //获取的所有精灵
        List<ClientSpiritData> _showSpirits = new List<ClientSpiritData>();

        Common.MainImageAssetItem imageAssetItem;
        UIPanel _panel;

        /// <summary>
        /// Spirit IDs the home may display. It stays null until OnShowWnd sets it, and OnChangeTag
        /// does nothing while it is null.
        /// </summary>
        List<uint> _hasSprite;
        public HomeInfo PlayerInfo;
        /// <summary>
        /// Icon loaders for slot 0 and slot 1. Each one is destroyed before a new icon is loaded
        /// into the same slot, and both are destroyed again in OnDestroy.
        /// </summary>
        MainImageAssetItem _assetItem;
        MainImageAssetItem _assetItem1;
        int changePannlIndex;

        public static void Create(UIFlag flag = UIFlag.none)
        {
            UIManager.ShowUISync(UIFlag.ui_courtyard, UIFlag.ui_courtyard_spirit, flag);
        }

        protected override UIFlag UIFlag
        {
            get { return UIFlag.ui_courtyard_spirit; }
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            // The background loader is created once. The texture is assigned in the Load callback
            // rather than straight away.
            if (imageAssetItem == null)
            {
                imageAssetItem = new Common.MainImageAssetItem("Courtyard/", "warehouse_bg");

            }

            if (imageAssetItem != null)
            {
                imageAssetItem.Load(() =>
                {
                    UI_BG.mainTexture = imageAssetItem.TexObject;

                });
            }

            // Closing hides the slide-in panel first and then the window. It then broadcasts
            // CourtyardInit and asks the courtyard main UI to reopen by passing true.
            UIEventListener.Get(UICommonCurrency.BtnClose).onClick = delegate (GameObject o)
            {
                if (null != TweenPos)
                {
                    TweenPos.Hide();
                }

                UIManager.HideUIWnd(UIID);
                Common.Messenger.Messenger.Broadcast("CourtyardInit");
                Common.Messenger.Messenger<bool>.Broadcast("str_OpenCourtyardMainUI", true);
            };

            // Button1 and Button2 are visible only while their slot holds id 0, because
            // SetUpTheDisplayWizard switches them. Clicking one clears both arrow markers, records
            // the slot in SpritePos and opens TweenPos.
            UIEventListener.Get(Button1).onClick = delegate (GameObject o)
            {
                
                CloseSign();
                SpritePos = 0;
                if (null != TweenPos)
                {
                    TweenPos.Show();
                }
            };

            UIEventListener.Get(Button2).onClick = delegate (GameObject o)
            {
                CloseSign();
                SpritePos = 1;
                if (null != TweenPos)
                {
                    TweenPos.Show();
                }
            };
            // Clicking a filled slot's icon records the slot and marks it with its own arrow
            // instead of clearing the arrows.
            UIEventListener.Get(IconObj1).onClick = delegate (GameObject o)
            {
                SpritePos = 0;
                ShowArrow(SpritePos);
                if (null != TweenPos)
                {
                    TweenPos.Show();
                }
            };
            UIEventListener.Get(IconObj2).onClick = delegate (GameObject o)
            {
                SpritePos = 1;
                ShowArrow(SpritePos);
                if (null != TweenPos)
                {
                    TweenPos.Show();
                }
            };
            UIEventListener.Get(BGButton).onClick = delegate (GameObject o)
            {
                if (null != TweenPos)
                {
                    TweenPos.Hide();
                }
            };

            UIEventListener.Get(m_btnHelp).onClick = delegate (GameObject go)
            {
                UIManager.ShowUISync(UIFlag.ui_help, UIFlag.ui_help, exData: HelpType.HomePet);
            };
            // Opens the pet window before hiding this one.
            UIEventListener.Get(m_btnGotoPetWnd).onClick = delegate (GameObject go)
            {
                UI_Courtyard_Pet.Create();
                UIManager.HideUIWnd(m_UIID);
            };

            // If this first OnChangeTag call runs before OnShowWnd has set _hasSprite, it returns
            // at its null check and builds no list.
            TagManager.onChooseHandle += OnChangeTag; // 会默认执行一次OnChangeTag

            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_1/Anchor_TL"), ESafeArea.Left);
        }

        // <summary>
        // 隐藏装饰位置标示
        // </summary>
        void CloseSign()
        {
            arrowSign1.SetActive(false);
            arrowSign2.SetActive(false);
        }
        // <summary>
        // 展示装饰位置标示
        // </summary>
        void ShowArrow(uint index)
        {
            // Only 0 and 1 are handled, so any other index leaves both arrows as they were.
            // SpritePos is a byte and widens to uint here.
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
            }
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // Looked up on every show. ResetScView writes to this panel during the OnChangeTag
            // call below, so it must be set first.
            _panel = WrapContent.gameObject.GetComponentInParent<UIPanel>();
            _courtyardExternalRoom = AppInterface.RoomModule.GetRoom() as CourtyardExternalRoom;
            /// 玩家家园信息
            PlayerInfo = CSingleton<ClientCourtyard>.Singleton.CurHomeInfo;
            /// 家园展示精灵列表
            _hasSprite = CourtyardExternalRoom.GetTheSpritesThatCanBeDisplayedInTheHome();
            // Marks tag 2 as selected and then calls OnChangeTag(2) directly. The first list
            // therefore holds spirits whose f_BelongType contains "2".
            TagManager.SetSelectedIndex(2);
            changePannlIndex = 2;
            OnChangeTag(changePannlIndex); // 输出精灵列表
            GridTag.Reposition();

            // With no slot entries the slot widgets keep whatever the last show left in them.
            if (PlayerInfo.m_mapShowSpriteType.Count <= 0)
            {
                return;
            }
            // Each key is passed as a slot position and each value as a spirit ID, where 0 clears
            // the slot.
            foreach (var spirit in PlayerInfo.m_mapShowSpriteType)
            {
                SetUpTheDisplayWizard(spirit.Key, spirit.Value);
            }
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();

            // The handler receives the slot position and the new spirit ID, and RemoveMessage
            // detaches it.
            Messenger<byte, uint>.AddListener("ChangeHomeSpriteShowRes", ChangeHomeSpriteShowRes);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<byte, uint>.RemoveListener("ChangeHomeSpriteShowRes", ChangeHomeSpriteShowRes);
        }

        // <summary>
        // 更换装扮精灵返回
        // </summary>
        void ChangeHomeSpriteShowRes(byte pos, uint id)
        {
            SetUpTheDisplayWizard(pos, id);
            // UpdateAllItem re-runs UpdateContentItems on the visible rows, so each row recomputes
            // its in-slot flag from PlayerInfo.m_mapShowSpriteType.
            WrapContent.UpdateAllItem(false);
        }
        // <summary>
        // 设置展示精灵
        // </summary>
        void SetUpTheDisplayWizard(byte pos, uint id)
        {
            // The lookup searches all owned spirits, not only the filtered _spirits, so a slot can
            // show a spirit from any tag. A non-zero ID that is not owned returns without touching
            // either slot, while id 0 passes through and clears the slot.
            _showSpirits = CSingleton<ClientSpirit>.Singleton.GetAllOwnedSpiritList();
            ClientSpiritData isMyShowSprite = _showSpirits.FirstOrDefault(x=>x.Config.f_SpiritID == id);
            if (isMyShowSprite == null && id!=0)
            {
                return;
            }
            // Any position other than 0 or 1 falls through with no change.
            switch (pos)
            {
                case 0:
                    if (id == 0)
                    {
                        Icon1.mainTexture = null;
                        Button1.SetActive(true);
                        PetName1.text = "";
                        nameObj1.SetActive(false);
                    }
                    else
                    {
                        // The slot's previous icon loader is destroyed before a new one replaces
                        // it. The texture is set later in the Load callback.
                        _assetItem?.Destroy();
                        Button1.SetActive(false);
                        _assetItem = new MainImageAssetItem("ItemIcon/", isMyShowSprite.Config.f_SpiritResources, true);
                        _assetItem.Load(() =>
                        {
                            Icon1.mainTexture = _assetItem.TexObject;

                        });
                        nameObj1.SetActive(true);
                        PetName1.text = Localization.Get(isMyShowSprite.Config.f_SpiritName);
                    }

                    break;
                case 1:
                    if (id == 0)
                    {
                        Icon2.mainTexture = null;
                        Button2.SetActive(true);
                        PetName2.text = "";
                        nameObj2.SetActive(false);
                    }
                    else
                    {
                        // Same sequence as slot 0, but using _assetItem1, Icon2 and the second
                        // name widgets.
                        _assetItem1?.Destroy();
                        Button2.SetActive(false);
                        _assetItem1 = new MainImageAssetItem("ItemIcon/", isMyShowSprite.Config.f_SpiritResources, true);
                        _assetItem1.Load(() =>
                        {
                            Icon2.mainTexture = _assetItem1.TexObject;

                        });
                        nameObj2.SetActive(true);
                        PetName2.text = Localization.Get(isMyShowSprite.Config.f_SpiritName);
                    }
                    break;
            }
        }
        // <summary>
        // 更换标签
        // </summary>
        public void OnChangeTag(int index)
        {
            // The index is decremented here and incremented again when stringType is built, so
            // stringType is the original index as text; for example, index 2 gives "2".
            index--;
            if (_hasSprite == null)
            {
                return;
            }

            string stringType = (index + 1).ToString();
            Debug.Log(stringType + "stringType");
            // Takes all owned spirits and keeps one per f_SpiritID. It then drops IDs missing from
            // _hasSprite, keeps those whose f_BelongType contains stringType, and sorts the result
            // by ID in ascending order.
            _spirits = Help.Linq.DistinctBy(CSingleton<ClientSpirit>.Singleton.GetAllOwnedSpiritList()
                , p => p.Config.f_SpiritID).Where( x=> _hasSprite.Contains(x.Config.f_SpiritID)).Where(x => x.Config.f_BelongType.Contains( stringType)).OrderBy(x => x.Config.f_SpiritID).ToList();

            RefreshItemList();
        }

        // <summary>
        // 列表刷新
        // </summary>
        public void RefreshItemList()
        {
            // The scroll position is reset and every row is hidden before the list is rebound. If
            // _spirits is null, the list stays empty.
            ResetScView(_panel);
            NGUITools.SetActiveChildren(WrapContent.gameObject, false);
            if (_spirits == null)
            {
                return;
            }
            WrapContent.minIndex = 0;
            // For an empty list maxIndex becomes -1, and UpdateContentItems' bounds check then
            // rejects every realIndex, so no row is filled.
            WrapContent.maxIndex = _spirits.Count - 1;
            // The handler is assigned only once, so later refreshes reuse it.
            if (WrapContent.onInitializeItem == null)
            {
                WrapContent.onInitializeItem = UpdateContentItems;
            }
            m_WrapContentHelp.ResetChildPositions();
            m_WrapContentHelp.ResetPanelAndClildPos();
            WrapContent.UpdateAllItem(false);
        }

        /// <summary>
        /// 刷新时把panel及panel中的clip重置为原始位置
        /// </summary>
        /// <param name="panel"></param>
        private void ResetScView(UIPanel panel)
        {
            panel.transform.localPosition = UnityEngine.Vector3.zero;
            panel.clipOffset = UnityEngine.Vector2.zero;
        }

        // <summary>
        // 更新精灵列表
        // </summary>
        void UpdateContentItems(GameObject go, int index, int realIndex)
        {
            SpiritItemCtrl item = go.GetComponent<SpiritItemCtrl>();
            // Skips rows without a SpiritItemCtrl and any realIndex outside 0..Count-1. The third
            // argument is true when the spirit's ID is any value in the home's slot map.
            if (null != item && _spirits != null && _spirits.Count - 1 >= realIndex && realIndex >= 0)
            {
                item.InitUI(_spirits[realIndex], this,PlayerInfo.m_mapShowSpriteType.Values.Contains(_spirits[realIndex].Config.f_SpiritID));
            }
        }

        private void OnDestroy()
        {
            // Releases both slot icon loaders when the window object is destroyed.
            _assetItem?.Destroy();
            _assetItem1?.Destroy();
        }
    }
}
