/*
 * Base cell for one item: it shows the item's icon, an optional count, and an optional
 * remaining-time label. Clicking the cell opens the item info window. The icon texture is loaded
 * asynchronously from the item config's icon name and released when the cell is destroyed.
 */
using System; using GameHelper = JallaRa.GameHelper;
using ClientData;
using Common;
using JallaRa.Network.Utility;

using UnityEngine;

namespace Modules.UI
{
    public class UI_Idol_GoodItemBase : MonoBehaviour
    {
        [SerializeField]
        UITexture ItemIcon;
        [SerializeField]
        UILabel Count;

        [SerializeField]
        UILabel TimeTip;

        MainImageAssetItem IconAsset;

        /// <summary>
        /// Passed by reference to the left-time formatter, which may update it.
        /// </summary>
        Boolean isUpdateDate = false;



        /// <summary>
        /// Unpacks the reward into id, count and hold time for the full overload.
        /// </summary>
        public virtual void ShowItem(GameHelper.RewardItem item, bool showCount = false, bool showTotalCount = false, bool showHold = false,bool showWalkLight = true)
        {
            ShowItem(item.ItemID, item.ItemCount, item.HoldTime, showCount, showTotalCount, showHold, showWalkLight);
        }


        

        /// <summary>
        /// Count and TimeTip are optional and are skipped when null. The icon appears only after
        /// its asset finishes loading.
        /// </summary>
        public virtual void ShowItem(uint goodId,
            int goodCount = 1, long goodHold = -1, bool showCount = false, bool showTotalCount = false, bool showHold = false,bool showWalkLight = true)
        {
            if(!showWalkLight)
            {
                // Turning off the highlight effect clears the icon's material.
                ItemIcon.material = null;
            }
            Item_t_item configTable3 = Config_t_item.Singleton.GetConfig(goodId);
            IconAsset = new MainImageAssetItem("ItemIcon/", configTable3.f_IconName);
            IconAsset.Load(() =>
            {
                ItemIcon.mainTexture = IconAsset.TexObject;

            });
            if (Count != null)
            {
                if (showTotalCount)
                {
                    // With showTotalCount, the label reads wanted/owned, for example 3/10, using
                    // the player's current stock of this item.
                    uint totalcount = CSingleton<ClientItem>.Singleton.GetItemCount(goodId);
                    Count.text = goodCount.ToString() + "/" + totalcount.ToString();
                }
                else
                {
                    Count.text = goodCount.ToString();
                }

                Count.gameObject.SetActive(showCount);
            }

            if (TimeTip != null)
            {
                // The hold time is narrowed to int; its default of -1 is passed to the formatter
                // unchanged.
                TimeTip.text = BagWndData_Def.GetStringOfLeftTime((int)goodHold, ref isUpdateDate);

                TimeTip.gameObject.SetActive(showHold);
            }

            // The click handler is replaced on each call, so it always uses the most recent id,
            // count and hold time.
            UIEventListener.Get(gameObject).onClick = (GameObject go) =>
            {
                OnClickSelf(goodId,(uint)goodCount,(int)goodHold);
            };

        }

        public virtual void OnClickSelf(uint goodId, uint count, int time, string specialDropTip = null)
        {
            UI_ItemInfoWnd.Create(goodId, count, time, specialDropTip);
        }

        /// <summary>
        /// Releases the icon asset if one was loaded and clears the texture.
        /// </summary>
        public virtual void OnDestroy()
        {
            if (IconAsset != null)
            {
                IconAsset.Destroy();
                ItemIcon.mainTexture = null;
            }
        }
    }

}
