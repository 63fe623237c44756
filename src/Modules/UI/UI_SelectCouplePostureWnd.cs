/*
 * Runs the couple pose window, which has two tabs: couple action cards, and mount cards the player
 * owns. Each tab rebuilds its list into its own pool of item widgets, filtered by an optional name
 * search. The item widgets call back through the handler methods to buy, use or stop a card. Using
 * or stopping a card only sends a request; the window reacts when "OnSetHorseCardIDSuc" or
 * "RefreshSelectCoupleCardsWnd" arrives. It then rebuilds the list and, for mounts, seats or
 * dismounts both characters of the AnimationCouple passed in through the window data. Listeners
 * are added on show and removed on hide.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common;
using ClientData;
using JallaRa;
using Common.Messenger;

namespace Modules.UI
{
    public class UI_SelectCouplePostureWnd : UIWndBase,UI_CouplePostureItem.IHandler
    {
        #region 编辑器变量

        [SerializeField]
        private GameObject m_closeUIBtn = null;
        [SerializeField]
        private BackAndForthWindow m_anim = null;
        [SerializeField]
        private UI_CouplePostureItem m_postureTemp = null;
        [SerializeField]
        private UIGrid m_grid = null;
        [SerializeField]
        private UIScrollView m_scroll = null;
        [SerializeField]
        private UI_TagManager m_TagManager = null;

        [SerializeField]
        private UIGrid m_MountGrid = null;
        [SerializeField]
        private UIScrollView m_MountScroll = null;

        [SerializeField]
        private GameObject m_BtnSearch = null;
        [SerializeField]
        private UIInput m_InputSearch = null;
        [SerializeField]
        private GameObject btnSearchClear = null;

        #endregion 编辑器变量

        /// <summary>
        /// On submit the search text is cut to this length by CommonFunc.GetStringByLength.
        /// </summary>
        private int m_SearchMaxLength = 12;
        /// <summary>
        /// Each tab has its own widget pool; widgets are created on demand from m_postureTemp and
        /// reused across rebuilds.
        /// </summary>
        private List<UI_CouplePostureItem> m_widgets = new List<UI_CouplePostureItem>();
        private List<UI_CouplePostureItem> m_MountWidgets = new List<UI_CouplePostureItem>();


        public enum TagType
        {
            Action,
            Mount,
        }

        /// <summary>
        /// Starts as Action and is changed only by OnChooseHandle.
        /// </summary>
        private TagType m_selectedTag;
        /// <summary>
        /// Taken from the window data on show; kept from the previous show when no data is given.
        /// </summary>
        private AnimationCouple m_animCouple = null;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_select_couple_posture;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            UIEventListener.Get(m_closeUIBtn).onClick = ClickCloseUIBtn;
            m_TagManager.onChooseHandle += OnChooseHandle;
            UIEventListener.Get(m_BtnSearch).onClick = OnClickSearch;
            UIEventListener.Get(btnSearchClear).onClick = OnClickSearchClear;
            EventDelegate.Set(m_InputSearch.onSubmit, OnSearchSubmit);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            if (wndData != null && wndData.ExData != null)
            {
                // The as cast yields null when ExData holds another type.
                m_animCouple = wndData.ExData as AnimationCouple;
            }

            // The tab selector is moved to the first tab before Reset rebuilds the list for
            // m_selectedTag.
            m_TagManager.SetSelectedIndex(0);
            m_anim.Show();
            Reset();

            Messenger.AddListener("RefreshSelectCoupleCardsWnd", Reset);
            Messenger<uint>.AddListener("OnSetHorseCardIDSuc", SetHorseCardIDSucRes);
        }

        private void OnChooseHandle(int index)
        {
            // The search text is cleared first so the newly chosen tab starts unfiltered.
            m_InputSearch.value = "";
            btnSearchClear.SetActive(false);
            // Parses the numeric string into the enum, so index 0 gives Action and 1 gives Mount.
            m_selectedTag = (TagType)Enum.Parse(typeof (TagType), index.ToString());
            Reset();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();

            Hide();

            Messenger.RemoveListener("RefreshSelectCoupleCardsWnd", Reset);
            Messenger<uint>.RemoveListener("OnSetHorseCardIDSuc", SetHorseCardIDSucRes);
        }

        private void Reset()
        {
            switch (m_selectedTag)
            {
                case TagType.Action:
                    ShowAction();
                    break;
                case TagType.Mount:
                    ShowMount();
                    break;
            }
        }

        public void ShowAction()
        {
            List<Item_t_animation_card> list = ClientData.ActionCardData.GetActionCardListByType(eActionCardType.Couple, eSingleDouble.Double);

            // Filters by plain substring match on the card name. An empty match still runs the
            // loops below, which then hide every pooled widget.
            if (m_InputSearch.value != string.Empty)
            {
                list = list.FindAll(card  => card != null && card.f_name.Contains(m_InputSearch.value));
                if (list == null || list.Count == 0)
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("对不起，没有搜索到您想要的物品。"));
                }
            }

            int shownCount = 0;
            for (int i = 0; i < list.Count; i++)
            {
                ///< 双人-循环
                Item_t_animation_card tbItem = list[i];
                // Cards of this animation type are skipped and take no widget.
                if (tbItem.f_anim_type == 2)
                {
                    continue;
                }

                UI_CouplePostureItem w;
                // Pooled widgets are reused by position. For example, with 5 pooled widgets and 3
                // cards kept, widgets 0 to 2 are reset and shown, and the loop below hides 3 and
                // 4.
                if (shownCount < m_widgets.Count)
                {
                    w = m_widgets[shownCount];
                }
                else
                {
                    w = m_postureTemp.Instantiate(m_grid.transform);
                    m_widgets.Add(w);
                }

                w.Reset(tbItem, this);
                w.Show = true;
                shownCount++;
            }

            for (int i = shownCount; i < m_widgets.Count; i++)
            {
                m_widgets[i].Show = false;
            }

            // Invoked with zero delay rather than called directly, so the grid repositions and the
            // scroll view resets in a later update, after the show states above are applied.
            Invoke("ResetScroll", 0f);
        }

        public void ShowMount()
        {
            List<Item_t_animation_card> list = ClientData.ActionCardData.GetActionCardListByType(eActionCardType.Mount, eSingleDouble.Double);

            if (m_InputSearch.value != string.Empty)
            {
                list = list.FindAll(card => card != null && card.f_name.Contains(m_InputSearch.value));
                if (list == null || list.Count == 0)
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("对不起，没有搜索到您想要的物品。"));
                }
            }

            int shownCount = 0;
            for (int i = 0; i < list.Count; i++)
            {
                Item_t_animation_card tbItem = list[i];

                // Only mount cards whose item the player holds at least one of are listed.
                if (ClientItem.Singleton.GetItemAllCount(tbItem.f_item) == 0)
                    continue;

                UI_CouplePostureItem w;
                if (shownCount < m_MountWidgets.Count)
                {
                    w = m_MountWidgets[shownCount];
                }
                else
                {
                    w = m_postureTemp.Instantiate(m_MountGrid.transform);
                    m_MountWidgets.Add(w);
                }
                // Mount widgets use ResetMount instead of Reset and have their own pool and grid.
                w.ResetMount(tbItem, this);
                w.Show = true;
                shownCount++;
            }

            for (int i = shownCount; i < m_MountWidgets.Count; i++)
            {
                m_MountWidgets[i].Show = false;
            }

            Invoke("ResetMountScroll", 0f);
        }

        private void ResetScroll()
        {
            m_grid.Reposition();
            m_scroll.ResetPosition();
        }

        private void ResetMountScroll()
        {
            m_MountGrid.Reposition();
            m_MountScroll.ResetPosition();
        }

        private void ClickCloseUIBtn(GameObject go)
        {
            Hide();
        }

        public void Hide()
        {
            // HideGameObj, set as the animation's OnHide callback, is what actually closes the
            // window through UIManager.
            m_anim.Hide();
            m_anim.OnHide = HideGameObj;
        }

        private void HideGameObj()
        {
            UIManager.HideUIWnd(UIID);
        }

        /// <summary>
        /// Only the Action tab opens the purchase confirmation, passing the card data; the Mount
        /// tab ignores buy clicks.
        /// </summary>
        public void OnClickBuy(UI_CouplePostureItem w)
        {
            switch (m_selectedTag)
            {
                case TagType.Action:
                    if (w != null)
                    {
                        UIManager.ShowUISync(UIFlag.ui_personal_info_new, UIFlag.ui_confirm_buy_posture, UIFlag.ui_select_couple_posture, false, w.Data);
                    }
                    break;
                case TagType.Mount:

                    break;
            }
        }

        #region ICouplePostureItemHandler

        public void OnClickUse(UI_CouplePostureItem w)
        {
            switch (m_selectedTag)
            {
                case TagType.Action:
                    if (w != null)
                    {
                        // Enables the couple action with the widget's action ID; OnClickStop
                        // passes false for the same ID.
                        ClientData.ClientCouple.Singleton.ChangeCoupleActionState(w.CoupleActionItem.m_nID, true);
                    }
                    break;
                case TagType.Mount:
                    if (w != null)
                    {
                        // Sends the chosen mount card's ID, and OnClickStop sends 0 to clear it;
                        // the models change only when the reply reaches SetHorseCardIDSucRes.
                        ClientData.ClientPlayer.Singleton.SendMsgSetHorseCardID(w.Data.f_id);
                    }
                    break;
            }
        }

        public void OnClickStop(UI_CouplePostureItem w)
        {
            switch (m_selectedTag)
            {
                case TagType.Action:
                    if (w != null)
                    {
                        ClientData.ClientCouple.Singleton.ChangeCoupleActionState(w.CoupleActionItem.m_nID, false);
                    }
                    break;
                case TagType.Mount:
                    if (w != null)
                    {
                        ClientData.ClientPlayer.Singleton.SendMsgSetHorseCardID(0);
                    }
                    break;
            }
        }


        /// <summary>
        /// Handles the mount-change reply: it rebuilds the current tab, then a non-zero ID mounts
        /// both characters and zero dismounts them.
        /// </summary>
        public void SetHorseCardIDSucRes(uint horsetCardID)
        {
            Reset();

            bool _state = horsetCardID != 0;
            ClientData.ClientItemData _data = null;
            if (_state)
            {
                // If the clothes animation is running, the component is first disabled when it has
                // not finished playing, then re-enabled and the camera reset, before the mount
                // takes over.
                if (m_animCouple._AnimType == AnimationCouple.AnimationType.AnimCoupleCloths)
                {
                    if (!m_animCouple.PlayOver)
                    {
                        m_animCouple.enabled = false;
                    }
                    m_animCouple.enabled = true;
                    m_animCouple.PlayOverResetCamera();
                }

                // Card animations on both characters are stopped so they do not play over the
                // mount pose.
                if (m_animCouple.Character.model.IsPlayingAnimCard)
                {
                    m_animCouple.Character.model.StopCardAnimation();
                    m_animCouple.CoupleCharacter.model.StopCardAnimation();
                }

                m_animCouple._AnimType = AnimationCouple.AnimationType.AnimMount;
                Item_t_animation_card couple_item = Config_t_animation_card.Singleton.GetConfig(horsetCardID);
                if (couple_item != null)
                {
                    _data = ClientData.ClientItemData.CreateItem(couple_item.f_item);
                }
                // Mounting needs the card config to resolve to an item; otherwise the type is set
                // to mount but nothing is put on.
                if (_data != null && m_animCouple != null)
                {
                    m_animCouple.Character.PutOnOneCostumes(_data, true);

                    if (m_animCouple.Character.model.CurrentVehicle != null)
                        m_animCouple.CoupleCharacter.model.PassengerOnVehicle(m_animCouple.Character.model.CurrentVehicle);
                }            
            }
            else
            {
                // Zero means no mount: both characters leave the vehicle and the couple falls back
                // to card animation, starting in idle.
                m_animCouple.CoupleCharacter.RideDownVehicle();
                m_animCouple.Character.RideDownVehicle();
                m_animCouple._AnimType = AnimationCouple.AnimationType.AnimCard;
                m_animCouple.PlayIdle();
            }
        }

        #endregion ICouplePostureItemHandler

        #region 搜索区域
        private void OnSearchSubmit()
        {
            // The text is truncated to m_SearchMaxLength before searching, and the clear button
            // shows only while text remains.
            m_InputSearch.value = CommonFunc.GetStringByLength(m_InputSearch.value, m_SearchMaxLength);
            btnSearchClear.SetActive(!string.IsNullOrEmpty(m_InputSearch.value));
            OnClickSearch(null);
        }

        private void OnClickSearch(GameObject go)
        {
            Reset();
            btnSearchClear.SetActive(!string.IsNullOrEmpty(m_InputSearch.value));
        }

        private void OnClickSearchClear(GameObject go)
        {
            // Clearing the search rebuilds the current tab unfiltered.
            m_InputSearch.value = "";
            btnSearchClear.SetActive(false);
            Reset();
        }

        #endregion
    }
}
