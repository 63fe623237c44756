/*
 * Cell for one item in a gift listing: InitUI fills the background, icon, expiry and guarantee
 * text from the item and then shows the object, and a click on the background opens the item info
 * window for it.
 */
using ClientData;
using UnityEngine;

namespace Modules.UI
{
    /// <summary>
    /// 背包礼包物品UI
    /// </summary>
    public class UI_Cell_Bag_Gift_Item : MonoBehaviour
    {
        [SerializeField]
        private UITextureEx texBg;
        [SerializeField]
        private UITextureEx texIcon;
        [SerializeField]
        private UILabel labelTime;
        [SerializeField]
        private UILabel labelLimitTime;

        ClientItemData itemData;

        private void Start()
        {
            UIEventListener.Get(texBg.gameObject).onClick = OnClickItem;
        }

        public void InitUI(ClientItemData item, int index, int limitNum)
        {
            itemData = item;
            gameObject.name = index.ToString();
            // The guarantee count shows only when limitNum is positive and MatureTimestamp is not
            // above 0; otherwise the text is cleared.
            labelLimitTime.text = (limitNum > 0 && item.MatureTimestamp <= 0) ? string.Format(Localization.Get("保底：{0}"), limitNum) : "";
            labelTime.text = Common.CommonFunc.GetMatureDaysStr(item.MatureTimestamp);
            ushort x = item.ConfigData.f_LabelType;
            // Label type 1 shares the type-0 background, item_bg_new_0; other types use their own
            // number.
            x = (x == 1) ? (ushort)0 : x;
            texBg.SetMainTexture("CommonTex/", string.Format("item_bg_new_{0}", x), true, false, false);
            texIcon.SetIconTexture(item.ItemID);
            gameObject.SetActive(true);
        }

        public void HideUI()
        {
            gameObject.SetActive(false);
        }

        private void OnClickItem(GameObject go)
        {
            UI_ItemInfoWnd.Create(itemData, null);
        }
    }
}
