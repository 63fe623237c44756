/*
 * Shows one clothing item in a pokedex grid. ShowUI builds the item data, loads its icon
 * asynchronously, and tints the icon and background black when the player holds none of that item
 * for the given pokedex. A click opens the item info window. HideUI destroys the loaded asset and
 * clears the texture, so the next ShowUI builds a fresh one.
 */
using Common;
using UnityEngine;


namespace Modules.UI
{
    public class PokedexClothItemCtrl :MonoBehaviour
    {
        [SerializeField]
        private GameObject btnObj;

        [SerializeField]
        private UITexture iconTex;

        [SerializeField]
        private UISprite iconBG;

        private MainImageAssetItem iconAssetItem;
        private GameObject mGameObject;

        private ClientData.ClientItemData CurrItemData;

        private void Awake()
        {
            UIEventListener.Get(btnObj).onClick = OnClickBtn;
        }

        private void OnClickBtn(GameObject go)
        {
            // Clicks do nothing when CreateItem returned no data for the id.
            if (CurrItemData!=null)
            {
                UIManager.ShowUISync(UIFlag.ui_item_info, CurrItemData);
            }
        }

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

        public void ShowUI(uint id,ushort pokedexId)
        {
            CurrItemData = ClientData.ClientItemData.CreateItem(id);
            if (CurrItemData!=null)
            {
                // The asset item keeps the icon name of the id it was built with until HideUI
                // drops it.
                if (iconAssetItem == null)
                {
                    // The icon name depends on the player's role sex.
                    iconAssetItem = new MainImageAssetItem("ItemIcon/",CurrItemData.GetTxIconName(JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleSex));
                }

                iconAssetItem.Load(() =>
                {
                    iconTex.mainTexture = iconAssetItem.TexObject;
                });

                // Example: a count of 0 gives a black silhouette, while a count of 2 keeps the
                // normal white tint.
                var color = ClientData.ClientItem.Singleton.GetPokedexClothCountById(id,pokedexId) <= 0
                    ? Color.black
                    : Color.white;
                iconTex.color = color;
                iconBG.color = color;
            }
           
            // The cell is activated even when no item data could be created.
            CachedGameObject.SetActive(true);
        }

        public void HideUI()
        {
            if (iconAssetItem!=null)
            {
                iconAssetItem.Destroy();
                iconAssetItem = null;
                iconTex.mainTexture = null;
            }
            CachedGameObject.SetActive(false);
        }
    }
}
