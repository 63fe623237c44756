/*
 * Concrete cell for the main bag grid. ShowUI stores the mode flags and the owning UI_BagWnd and
 * handles empty slots, then adds selection, the star row, an icon offset and try-on markers on top
 * of the base drawing. It is also a red-point source. It registers on awake, follows ClientItem's
 * new-item event and keys its red point by its hash-code string, which OnRemove uses again to take
 * the point down. Clicks are broadcast as BagWndOnClickItem with the cell itself.
 */
using UnityEngine;
using System.Collections;
using Common;
using Common.Messenger;
using ClientData;
using JallaRa.Network.Utility;
using System.Collections.Generic;

namespace Modules.UI
{
    /// <summary>
    /// 背包物品UI
    /// </summary>
    public class UI_Cell_BagItem : UI_Cell_BagBase, ILittleRedPointable
    {
        [SerializeField]
        UIGrid gridStar;
        [SerializeField]
        UISprite[] spriteStars;

        UI_BagWnd bagWnd;

        protected override void OnAwake()
        {
            base.OnAwake();
            LittleRedPointManager.Singleton.Register(this);
            CSingleton<ClientItem>.Singleton.NewGetEvent += OnNewGet;
        }

        protected override void OnRemove()
        {
            base.OnRemove();
            CSingleton<ClientItem>.Singleton.NewGetEvent -= OnNewGet;
            LittleRedPointManager.Singleton.RemoveEventDrive(GetHashCode().ToString());
        }

        void OnNewGet(bool add)
        {
            // The event argument is replaced, so the red point always shows whether this cell's
            // current item is still in the just-got set.
            add = CSingleton<ClientItem>.Singleton.ContainJustGetItem(itemSingleID);
            LittleRedPointManager.Singleton.Show(GetHashCode().ToString(), add);
        }

        protected override void OnClickItem()
        {
            Messenger<UI_Cell_BagItem>.Broadcast("BagWndOnClickItem", this);
        }

        public void ShowUI(ClientItemData item, UI_BagWnd bagWnd, bool isQuickResolve, bool isStarUp, bool isLeftOne)
        {
            Show = true;

            this.isQuickResolve = isQuickResolve;
            this.isLeftOne = isLeftOne;
            this.isStarUp = isStarUp;
            this.bagWnd = bagWnd;

            // ItemID 0 marks an empty slot; data is cleared, the red point is re-checked with id
            // 0, and no base drawing happens.
            bool hasItem = item.ItemID != 0;

            haveItem.SetActive(hasItem);
            emptyItem.SetActive(!hasItem);
            if (!hasItem)
            {
                itemSingleID = 0;
                m_ItemData = null;
                OnNewGet(false);
                return;
            }
            bool isEquip = item.IsEquip();

            m_ItemData = item;
            ShowUI();

            //是否选中背包时装
            if (isStarUp)
            {
                // Star-up mode highlights the window's star-up target, and other modes highlight
                // its selected item.
                CheckSelect(bagWnd.StarUpSingleID == m_ItemData.SingleID);
            }
            else
            {
                CheckSelect(bagWnd.SelectSingleID == m_ItemData.SingleID);
            }

            // Records the item as shown to the player once the cell is drawn.
            CSingleton<ClientItem>.Singleton.AddjustGetItemsShowed(m_ItemData.SingleID);

            gridStar.gameObject.SetActive(isEquip && item.HasStarRate);
            if (isEquip && item.HasStarRate)
            {
                // Above 5 stars, the first starCount-5 sprites use star_2 and the rest star_1;
                // otherwise the first starCount use star_1 and the rest star_0. E.g. 7 gives two
                // star_2 followed by star_1, while 3 gives three star_1 followed by star_0.
                int starCount = item.m_nStarRate;
                for (int i = 0, imax = spriteStars.Length; i < imax; ++i)
                {
                    if (starCount > 5)
                    {
                        spriteStars[i].spriteName = starCount - 5 > i ? "new/s_cloth_star_2" : "new/s_cloth_star_1";
                    }
                    else
                    {
                        spriteStars[i].spriteName = starCount > i ? "new/s_cloth_star_1" : "new/s_cloth_star_0";
                    }
                }
            }
            m_TxIcon.transform.localPosition = isEquip ? new Vector3(0, 8) : new Vector3(0, 18);

            CheckClothEquiped(bagWnd);
            OnNewGet(true);
        }

        protected override bool IsReslove()
        {
            // True means blocked: equipped, non-resolvable or above 1 star always blocks. For
            // other permanent equipment, quick-resolve mode starts from isLeftOne. When isLeftOne
            // is false, the result becomes whether exactly one of that item ID is owned, so a
            // single copy blocks and two copies allow it.
            bool reslove = m_ItemData.IsEquiped || !m_ItemData.CanResolve || m_ItemData.m_nStarRate > 1;
            if (!reslove)
            {
                reslove = m_ItemData.IsForever && m_ItemData.IsEquip();
                if (reslove)
                {
                    if (isQuickResolve)
                    {
                        reslove = isLeftOne;
                    }

                    if (!isLeftOne)
                    {
                        reslove = CSingleton<ClientItem>.Singleton.GetItemAllCount(m_ItemData.ItemID) == 1;
                    }
                }
            }
            return reslove;
        }

        #region 时装（装饰类品）属性检查
        public void CheckClothEquiped(UI_BagWnd bagWnd)
        {
            if (m_ItemData == null)
            {
                return;
            }

            // In quick-resolve mode the marker shows items already picked for resolving; otherwise
            // it shows items the window reports as tried on.
            bool isEquiped = isQuickResolve ? bagWnd.ContainsQuickResolve(itemSingleID) : bagWnd.IsTryOnByItem(m_ItemData);

            m_IsTryOn.SetActive(isEquiped);
            m_IsTryOn1.SetActive(isEquiped);
        }
        #endregion

        IEnumerable<LittleRedPoint> ILittleRedPointable.GetLittleRedPoint()
        {
            // Uses the same hash-code key as OnNewGet and OnRemove, so all three address one red
            // point.
            yield return new LittleRedPoint(eFuncOpenKey.Bag, gameObject.GetComponent<UIWidget>().transform, 7, new Vector3(66, 76), GetHashCode().ToString());
        }
    }
}
