/*
 * Fills one grid cell with a pokedex entry: its icon, its localized name and a completion
 * percentage. The icon is loaded asynchronously through MainImageAssetItem, and any previous asset
 * is destroyed before each new load. The percentage divides the count of completed handbooks of
 * that type by the size of its suit gather from the config table. ShowUI and HideUI only toggle
 * the cell's GameObject, so the cell can be reused for different entries.
 */
using UnityEngine;
using Common;
using ClientData;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_CellMapItemCtrl : MonoBehaviour
    {
        /// <summary>
        /// Caches the GameObject reference the first time it is read.
        /// </summary>
        public GameObject cachedGameObject
        {
            get
            {
                if (mGameObject == null)
                {
                    mGameObject = this.gameObject;
                }
                return mGameObject;
            }
        }
        private GameObject mGameObject;
        [SerializeField]
        private UILabel valLbl;
        [SerializeField]
        private UITexture iconTex;
        [SerializeField]
        private UILabel pokedexNameLbl;

        MainImageAssetItem assetItem;
        public void ShowUI(PersonalShowPokedexItem data)
        {
            if (data != null)
            {
                // ClearTex destroys the previous asset and nulls it, so the null check below
                // always creates a fresh asset for the new type.
                ClearTex();
                if (assetItem == null)
                    assetItem = new MainImageAssetItem("Pokedex/", data.pokedexType.ToString(), true);
                // The load completes later; the callback sets the texture and resizes it to its
                // native pixel size.
                if (assetItem != null)
                    assetItem.Load(delegate() {
                        iconTex.mainTexture = assetItem.TexObject;
                        iconTex.MakePixelPerfect();
                    });
                // The schedule text is a fallback that stays only when the config has no entries
                // for this type.
                valLbl.text = data.schedule;
                int total = Config_t_pokedex.Singleton.GetSuitGather((uint)data.pokedexType).Count;
                int cur = CSingleton<ClientData.ClientItem>.Singleton.GetOveredHandbookCountByType(data.pokedexType);
                if (total != 0)
                {
                    // Integer division rounds down, e.g. cur 3 and total 8 give 300/8 = 37, shown
                    // as "37%".
                    valLbl.text = (cur * 100 / total) + "%";
                }
                else
                {
                    Debug.Log("Config error----data.pokedexType===" + data.pokedexType);
                }
                pokedexNameLbl.text = Localization.Get(string.Format("pokedex_{0}", data.pokedexType.ToString()));
            }
            // The cell is shown even when data is null, keeping whatever it displayed before.
            cachedGameObject.SetActive(true);

        }

        public void HideUI()
        {
            cachedGameObject.SetActive(false);
        }

        /// <summary>
        /// Clears the texture only when an asset exists; otherwise iconTex keeps its current
        /// texture.
        /// </summary>
        void ClearTex()
        {
            if (assetItem != null)
            {
                assetItem.Destroy();
                assetItem = null;
                iconTex.mainTexture = null;
            }
        }
    }
}
