/*
 * Shows one shopping-street board entry. InitInfo looks up board config by data + 1 and writes the
 * shop name and board text into two labels. It then sets the name label's visibility and activates
 * the entry through the cached GameObject, which Hide deactivates again.
 */
using UnityEngine;

namespace Modules.UI
{
    public class BusinessLableListCtrl : MonoBehaviour
    {
        [SerializeField] UILabel nameLbl;
        [SerializeField] UILabel contentLbl;

        /// <summary>
        /// Filled on the first read of CachedGameObject, so later reads reuse it instead of asking
        /// for gameObject again.
        /// </summary>
        GameObject mGameObject = null;
        public GameObject CachedGameObject
        {
            get
            {
                if (null == mGameObject)
                {
                    mGameObject = gameObject;
                }
                return mGameObject;
            }
        }

        public void InitInfo(int data, bool isShowName)
        {
            nameLbl.text = "";
            contentLbl.text = "";
            // Board config ids are one above data, so data 0 reads record 1. The record is fetched
            // once for each field.
            string text = Config_t_ShoppingStreet_board.Singleton.GetConfig((uint)(data + 1)).f_BoardText;
            string name = Config_t_ShoppingStreet_board.Singleton.GetConfig((uint)(data + 1)).f_ShopName;
            nameLbl.text = name;
            contentLbl.text = text;
            // A true isShowName hides the name label, and false shows it.
            if (isShowName)
            {
                nameLbl.cachedGameObject.SetActive(false);
            }
            else
            {
                nameLbl.cachedGameObject.SetActive(true);
            }

            Show();
        }

        public void Show()
        {
            CachedGameObject.SetActive(true);
        }

        public void Hide()
        {
            CachedGameObject.SetActive(false);
        }
    }
}
