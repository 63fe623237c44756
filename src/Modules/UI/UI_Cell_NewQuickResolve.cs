/*
 * Drives one row in the quick-decompose list, showing an item with a count picker and two reward
 * totals. ShowUI binds the row to an item and its owning UI_NewQuickResolve, derives per-unit coin
 * and redGem amounts and resets the count to 1. Every change to the count, by the buttons or by
 * typed input, goes through RefreshInputCount, which updates the labels and reports the count back
 * to the owner. ShowUI must therefore be called before any of the handlers fire.
 */
using UnityEngine;
using ClientData;
using Common;

namespace Modules.UI
{
    public class UI_Cell_NewQuickResolve : MonoBehaviour
    {
        [SerializeField]
        private UITextureEx texIconBg;

        [SerializeField]
        private UITextureEx texIcon;

        [SerializeField]
        private UILabel labelName;

        [SerializeField]
        private UITextureEx texReward1;

        [SerializeField]
        private UITextureEx texReward2;

        [SerializeField]
        private UILabel labelRewardCount1;

        [SerializeField]
        private UILabel labelRewardCount2;

        [SerializeField]
        private GameObject btnClose;

        [SerializeField]
        private GameObject objCount;

        [SerializeField]
        private GameObject objReduce;

        [SerializeField]
        private GameObject objAdd;

        [SerializeField]
        private UIInput inputCount;

        /// <summary>
        /// Per-unit reward amounts set in ShowUI; the labels show these times curCount.
        /// </summary>
        private uint coin;
        private uint redGem;
        private UI_NewQuickResolve newQuickResolve;
        private ClientItemData clientItemData;
        private byte curCount;
        /// <summary>
        /// Upper bound for curCount: the item's count, capped at 99.
        /// </summary>
        private byte maxCount;

        void Awake()
        {
            UIEventListener.Get(btnClose).onClick = OnClickClose;
            UIEventListener.Get(objReduce).onClick = OnClickReduce;
            UIEventListener.Get(objAdd).onClick = OnClickAdd;
            EventDelegate.Set(inputCount.onSubmit, OnInputSubmit);
        }

        void Start()
        {
            // The two reward icons are fixed to the Gold and RedCrystal consume items and are set
            // once.
            texReward1.SetIconTexture(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.Gold));
            texReward2.SetIconTexture(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.RedCrystal));
        }

        private void OnClickClose(GameObject go)
        {
            // Hands the item back to the owner through AddItem; this row does not hide itself
            // here.
            newQuickResolve.AddItem(clientItemData);
        }

        private void OnClickReduce(GameObject go)
        {
            // Keeps curCount at 1 or more; the refresh still runs when the count is already at the
            // bound.
            if (curCount > 1)
                curCount--;
            RefreshInputCount();
        }

        private void OnClickAdd(GameObject go)
        {
            if (curCount < maxCount)
                curCount++;
            RefreshInputCount();
        }

        private void OnInputSubmit()
        {
            int parsedCount;
            // Non-numeric text leaves parsedCount at 0, which the clamp raises to 1; typing "250"
            // with maxCount 99 gives 99.
            int.TryParse(inputCount.value, out parsedCount);
            if (parsedCount < 1)
                parsedCount = 1;
            if (parsedCount > maxCount)
                parsedCount = maxCount;
            curCount = (byte)parsedCount;
            RefreshInputCount();
        }

        public void ShowUI(ClientItemData itemData, UI_NewQuickResolve quickResolve)
        {
            this.newQuickResolve = quickResolve;
            this.clientItemData = itemData;

            string bgName = "item_bg_new_0";
            // Label types above 1 pick a numbered background, so type 3 gives item_bg_new_3; types
            // 0 and 1 use item_bg_new_0.
            if (itemData.ConfigData.f_LabelType > 1)
            {
                bgName = string.Format("item_bg_new_{0}", itemData.ConfigData.f_LabelType);
            }
            texIconBg.SetMainTexture("CommonTex/", bgName, true);

            texIcon.SetIconTexture(itemData.ItemID);

            labelName.text = itemData.ConfigData.f_Name;

            bool isEquip = itemData.IsEquip();
            // Equipment hides the count picker and puts the name at y 0; other items place it at y
            // 15.
            labelName.transform.localPosition = isEquip ? new Vector3(labelName.transform.localPosition.x, 0) : new Vector3(labelName.transform.localPosition.x, 15);
            objCount.SetActive(!isEquip);

            if (itemData.IsForever)
            {
                // The decompose product is read as "id,count" after stripping quotes; "1,200"
                // makes coin 200, and an ID other than 1 or 6 leaves both amounts at 0.
                string[] strs = itemData.ConfigData.f_DecomposeProductID.Trim('"').Split(',');
                uint itemID = uint.Parse(strs[0]);
                uint count = uint.Parse(strs[1]);
                coin = 0;
                redGem = 0;
                switch (itemID)
                {
                    case 1:
                        coin = count;
                        break;
                    case 6:
                        redGem = count;
                        break;
                }
            }
            else
            {
                // Items that are not forever look up the Gold consume item ID and use the item's
                // own Count as the amount for whichever of coin or redGem that ID matches.
                uint itemID = Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.Gold);
                coin = 0;
                redGem = 0;
                switch (itemID)
                {
                    case 1:
                        coin = itemData.Count;
                        break;
                    case 6:
                        redGem = itemData.Count;
                        break;
                }
            }

            curCount = 1;
            // Capping at 99 keeps the value inside byte range; an item with Count 0 gives maxCount
            // 0, and OnInputSubmit then clamps to 0.
            maxCount = (byte)(itemData.Count >= 99 ? 99 : itemData.Count);
            RefreshInputCount();
            gameObject.SetActive(true);
        }

        void RefreshInputCount()
        {
            inputCount.value = curCount.ToString();
            // Each total is the per-unit amount times the count, so coin 50 with curCount 3 shows
            // 150.
            labelRewardCount1.text = string.Format("{0}", coin * curCount);
            labelRewardCount2.text = string.Format("{0}", redGem * curCount);
            // The owner receives the count under the item's SingleID, and then RefreshRewardCount
            // is called on it.
            newQuickResolve.SetSelectCount(clientItemData.SingleID, curCount);
            newQuickResolve.RefreshRewardCount();
        }

        public void HideUI()
        {
            gameObject.SetActive(false);
        }
    }
}
