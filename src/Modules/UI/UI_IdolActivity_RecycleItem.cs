/*
 * One recyclable item row: it shows the item's name and icon, holds a chosen recycle count between
 * zero and the amount the player holds, and asks the parent tab to recompute totals after every
 * change. InitItem must run first; it stores the parent and config and wires the click and press
 * handlers. Holding a button repeats its click through InvokeRepeating. Each click cancels the
 * opposite repeat, and the label refresh cancels the decrement repeat once the count reaches zero.
 */
using ClientData;
using Common;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_IdolActivity_RecycleItem : MonoBehaviour
    {
        [SerializeField] UILabel RecycleLable;
        [SerializeField] GameObject BtnLess;
        [SerializeField] GameObject BtnSelf;
        [SerializeField] UITexture ItemIcon;
        [SerializeField] UILabel ItemName;

        [HideInInspector]
        public Item_t_activity_idolroad_recycle Config;
        MainImageAssetItem IconAsset;

        /// <summary>
        /// The selected count, kept within 0..RecycleLimited by both the setter and the click
        /// handlers.
        /// </summary>
        uint recycleCount;
        UI_IdolActivity_TabRecycle mParent;
        /// <summary>
        /// Reward amount per recycled unit, parsed from f_Recovery_Reward.
        /// </summary>
        uint singleValue;

        public void InitItem(Item_t_activity_idolroad_recycle config, UI_IdolActivity_TabRecycle parent)
        {
            mParent = parent;
            Config = config;
            // With a null config the row stays blank and gets no handlers, though mParent is still
            // set.
            if (config != null)
            {
                var item = Config_t_item.Singleton.GetConfig(config.f_ItemID);
                if (item != null)
                {
                    ItemName.text = item.f_Name;
                    IconAsset = new MainImageAssetItem("ItemIcon/", item.f_IconName, false, false);
                    IconAsset.Load(() =>
                    {
                        ItemIcon.mainTexture = IconAsset.TexObject;
                    });
                }
                // The refresh also calls mParent.UpdateSliderValue, so the parent must be stored
                // before this call.
                RefreshRecycleLabel();
                var singleRewardItem = GameHelper.ParseRewardItem(config.f_Recovery_Reward);
                singleValue = singleRewardItem.m_nCount;
                UIEventListener.Get(BtnSelf).onClick = (GameObject go) => {
                    OnSelfClick();
                };
                UIEventListener.Get(BtnLess).onClick = (GameObject go) => {
                    OnBtnLessClick();
                };
                UIEventListener.Get(BtnSelf).onPress = OnSelfPress;
                UIEventListener.Get(BtnLess).onPress = OnBtnLessPress;
            }
        }

        public void HideItem()
        {
            if (IconAsset != null)
            {
                IconAsset.Destroy();
                ItemIcon.mainTexture = null;
            }
        }

        public uint RecycleCount
        {
            get { return recycleCount; }
            set {
                // A value above the held amount is dropped rather than clamped; for example, with
                // 4 held, setting 6 leaves the count unchanged.
                if (value <= RecycleLimited && value >= 0)
                {
                    recycleCount = value;
                    RefreshRecycleLabel();
                }
            }
        }

        public uint Value
        {
            // Total reward for this row; for example, 3 selected at 5 per unit gives 15.
            get { return RecycleCount * singleValue; }
        }

        public uint SingleValue
        {
            get { return singleValue; }
        }

        public uint RecycleLimited
        {
            // Read from the item store on every access, so it follows current holdings, such as
            // after a recycle.
            get { return CSingleton<ClientItem>.Singleton.GetItemAllCount(Config.f_ItemID); }
        }

        public void RefreshRecycleLabel()
        {
            RecycleLable.text = string.Format("{0}/{1}", recycleCount, RecycleLimited);
            // The minus button is shown only while something is selected.
            BtnLess.gameObject.SetActive(recycleCount != 0);
            // Hiding the button mid-press does not deliver a release, so the running decrement
            // repeat is stopped here.
            if(!BtnLess.gameObject.activeSelf && IsInvoking("OnBtnLessClick"))
            {
                CancelInvoke("OnBtnLessClick");
            }

            mParent.UpdateSliderValue();
        }

        void OnDestroy()
        {
            HideItem();
        }

        #region Callback
        void OnSelfClick()
        {
            // Cancels the opposite repeat so only one held button changes the count at a time.
            if (IsInvoking("OnBtnLessClick")) CancelInvoke("OnBtnLessClick");
            if (recycleCount < RecycleLimited)
            {
                recycleCount++;
                RefreshRecycleLabel();
            }
        }

        void OnBtnLessClick()
        {
            if (IsInvoking("OnSelfClick")) CancelInvoke("OnSelfClick");
            if(recycleCount > 0)
            {
                recycleCount--;
                RefreshRecycleLabel();
            }
        }

        void OnSelfPress(GameObject go, bool state)
        {
            if (state)
            {
                // The first repeat fires after 0.2 s and then every 0.1 s until release.
                InvokeRepeating("OnSelfClick", 0.2f, 0.1f);
            }
            else
            {
                if(IsInvoking("OnSelfClick"))
                {
                    CancelInvoke("OnSelfClick");
                }
            }
        }

        void OnBtnLessPress(GameObject go, bool state)
        {
            if (state)
            {
                InvokeRepeating("OnBtnLessClick", 0.2f, 0.1f);
            }
            else
            {
                if (IsInvoking("OnBtnLessClick"))
                {
                    CancelInvoke("OnBtnLessClick");
                }
            }
        }
        #endregion
    }
}
