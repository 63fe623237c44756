/*
 * Drives a profile view's gift panel, made of a capped grid of received gifts and a list of
 * popularity supporters. OnEnable subscribes to present-info pushes and draws any cached info at
 * once. Each Reset redraws both grids. Gift cells and supporter cells are kept in pools and reused
 * by position. New cells are cloned from templates only when a pool runs short, and surplus cells
 * are hidden. The top supporter's name may need an async lookup, so a flag tracks whether this
 * panel is waiting for that reply, and OnDisable removes both subscriptions.
 */
using System;
using System.Collections.Generic;
using Common.Messenger;
using UnityEngine;
using JallaRa;
using ClientData;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UIGiftCtrl : MonoBehaviour
    {
        [SerializeField] private UI_CellGiftItem m_giftTemp;

        [SerializeField] private UIGrid          m_grid;

        [SerializeField] private UISprite        m_spriteMoreGift;

        [SerializeField] private UI_CellSpecialItem   m_SpecialTemp;
        [SerializeField] private UILabel            m_labelNoGifts;
        [SerializeField] private UIGrid             m_SpecialGrid;
        [SerializeField] private GameObject         m_SpecialRoot;
        [SerializeField] private UILabel            m_labelSpecial;
        
        /// <summary>
        /// Pools of created cells, reused by index across redraws; they only grow and are never
        /// trimmed.
        /// </summary>
        private List<UI_CellGiftItem>    m_giftItemList = new List<UI_CellGiftItem>();
        private List<UI_CellSpecialItem> m_specialItemList = new List<UI_CellSpecialItem>();

        /// <summary>
        /// Cap on gift cells in this grid; the more-gifts window lists the rest.
        /// </summary>
        private int m_MaxGiftShowCount = 6;
        /// <summary>
        /// The sorted present list from the last redraw; its count decides whether the more-gifts
        /// button shows.
        /// </summary>
        public  List<CPresentInfo> m_CurrAllPresentInfo;
        /// <summary>
        /// Role id of the top supporter whose name is awaited; GetOtherPlayerInfoByIdRes ignores
        /// replies for any other id.
        /// </summary>
        private uint m_RoleID = 0;
        /// <summary>
        /// True while GetOtherPlayerInfoByIdRes is subscribed, so it is added once and removed on a
        /// match or on disable.
        /// </summary>
        private bool m_bWaitOtherInfo = false;
        public void Awake()
        {
            // UI_MoreGiftWnd.Create(null) gives no payload, so that window reads and sorts this
            // player's own presents.
            UIEventListener.Get(m_spriteMoreGift.cachedGameObject).onClick = OnMoreGiftClick;
        }

        void OnMoreGiftClick(GameObject go)
        {
            UI_MoreGiftWnd.Create(null);
        }

        void OnEnable()
        {
            Messenger<GameMSG_S2C_PushPresentInfo>.AddListener("OnRefreshPresentInfo", Reset);
            // Drawing the cached info right away fills the panel even if no push arrives while it
            // is enabled.
            if (CSingleton<ClientPresent>.Singleton.Info != null)
            {
                Reset(CSingleton<ClientPresent>.Singleton.Info);
            }
        }

        void Reset(GameMSG_S2C_PushPresentInfo msg)
        {
            Reset(msg.InfoRolePresent);
        }

        void OnDisable()
        {
            Messenger<GameMSG_S2C_PushPresentInfo>.RemoveListener("OnRefreshPresentInfo", Reset);
            if (m_bWaitOtherInfo)
            {
                Messenger<OtherPlayerInfo>.RemoveListener("GetOtherRoleInfo", GetOtherPlayerInfoByIdRes);
                m_bWaitOtherInfo = false;
            }
        }

        public void Reset(CRolePresentInfo info)
        {
            ShowPresentInfo(info);
            ShowSpecialInfo();
        }

        public void ShowPresentInfo(CRolePresentInfo info)
        {
            if (m_giftItemList == null)
            {
                m_giftItemList = new List<UI_CellGiftItem>();
            }

            int showCount = 0;
            
            // The map's values are copied into a new list, so the sort below never reorders the
            // stored map.
            List<CPresentInfo> infos = new List<CPresentInfo>(info.MapPresent.Values);

            // 拷贝一份，方便排序，不影响原始数据
            infos.Sort((info1, info2) => info2.Count.CompareTo(info1.Count));

            m_CurrAllPresentInfo = infos;
            
            uint PeopleRecieveGiftCount = 0;
            foreach (CPresentInfo item in infos)
            {
                // Linear search of the present config table for each entry.
                var g = Array.Find(Config_t_present.Singleton.Array,
                    p => p.f_PresentId == item.PresentID);
                // An entry without present config is logged and skipped: it takes no cell and does
                // not count toward the cap.
                if (g == null)
                {
                    Debug.LogError("This is not a present, id: " + item.PresentID);
                    continue;
                }

                PeopleRecieveGiftCount++;
                
                // Past the cap, entries get no cell. Example: 9 configured entries fill 6 cells,
                // skip 3, and because 9 > 6 the more-gifts button is shown.
                if (showCount >= m_MaxGiftShowCount)
                {
                    continue;
                }

                // Reuses the cell at this index. If the slot is past the pool's end or holds a
                // destroyed cell (Unity's null check), a fresh clone is appended to the pool.
                UI_CellGiftItem ui = showCount < m_giftItemList.Count ? m_giftItemList[showCount] : null;
                if (!ui)
                {
                    ui = m_giftTemp.Instantiate(m_grid.transform);
                    m_giftItemList.Add(ui);
                }

                ui.ShowAndReset(g, item.Count);
                showCount++;
            }

            // Cells left over from a larger earlier draw are hidden, not destroyed, and keep their
            // loaded icons.
            for (int i = showCount, imax = m_giftItemList.Count; i < imax; i++)
            {
                m_giftItemList[i].Hide();
            }

            m_grid.Reposition();

            bool isShowGift = showCount > 0;
            // The empty-state label shows only when no cell was filled, which also happens when
            // every entry lacked config.
            m_labelNoGifts.cachedGameObject.SetActive(!isShowGift);

            // The count is of the whole sorted list, so entries skipped for missing config count
            // here too.
            bool isShowMoreGifts = m_CurrAllPresentInfo.Count > m_MaxGiftShowCount;
            m_spriteMoreGift.cachedGameObject.SetActive(isShowMoreGifts);
        }
        
        /// <summary>
        /// Like the gift list, supporter cells past the current count are hidden here.
        /// </summary>
        public void ShowSpecialInfo()
        {
            if (m_specialItemList == null)
            {
                m_specialItemList = new List<UI_CellSpecialItem>();
            }

            // The ranking comes from ClientPlayer, not from the present message, so each Reset
            // draws whatever ClientPlayer holds at that moment.
            List<PopularityRankData> PopularityForRole = CSingleton<ClientPlayer>.Singleton.RankData;

            // The label step also shows or hides the whole supporter section, based on whether the
            // list has entries.
            SetSpecialLabel(PopularityForRole);
            for (int i = 0; i < PopularityForRole.Count; i++)
            {
                if (i < PopularityForRole.Count)
                {
                    var data = PopularityForRole[i];
                
                    UI_CellSpecialItem ui = i < m_specialItemList.Count ? m_specialItemList[i] : null;
                    if (!ui)
                    {
                        ui = m_SpecialTemp.Instantiate(m_SpecialGrid.transform);
                        m_specialItemList.Add(ui);
                    }

                    ui.Show(data);
                }
            }

            for (int i = PopularityForRole.Count, imax = m_specialItemList.Count; i < imax; i++)
            {
                if (m_specialItemList[i])
                {
                    // Surplus cells are deactivated directly; the null check skips cells that were
                    // destroyed.
                    m_specialItemList[i].gameObject.SetActive(false);
                }
            }
            
            m_SpecialGrid.Reposition();
        }

        public void SetSpecialLabel( List<PopularityRankData> data)
        {
            // With no ranking data the section root is hidden and m_RoleID keeps its previous
            // value.
            bool isShowSpecial = data.Count > 0;
            m_SpecialRoot.SetActive(isShowSpecial);

            if (isShowSpecial)
            {
                // Only the first entry, the top-ranked supporter, drives the label.
                m_RoleID = data[0]._RoleID;
                if (data[0]._OtherPlayer != null)
                {
                    m_labelSpecial.text = data[0]._OtherPlayer.Name;
                }
                else
                {
                    // The flag stops a second subscription when Reset runs again before the reply;
                    // the request is still sent every time.
                    if (!m_bWaitOtherInfo)
                    {
                        Messenger<OtherPlayerInfo>.AddListener("GetOtherRoleInfo", GetOtherPlayerInfoByIdRes);
                        m_bWaitOtherInfo = true;
                    }
                    CSingleton<ClientPlayer>.Singleton.GetOtherPlayerInfoAsync(data[0]._RoleID);
                }
            }

        }
        
        /// <summary>
        /// The listener stays registered until a reply with the matching role id arrives or the
        /// panel is disabled, because other requests share the same message name.
        /// </summary>
        private void GetOtherPlayerInfoByIdRes(OtherPlayerInfo otherPlayer)
        {
            if ( otherPlayer.RoleID == m_RoleID )
            {
                Messenger<OtherPlayerInfo>.RemoveListener("GetOtherRoleInfo", GetOtherPlayerInfoByIdRes);
                m_bWaitOtherInfo = false;
                m_labelSpecial.text = otherPlayer.Name;
            }
        }
    }
}
