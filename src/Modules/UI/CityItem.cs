/*
 * Lays out a chain of city nodes on the idol road. InitItem sets a city's position, name and grey
 * or normal look, counts its finished events, and then initializes the next city in the list. It
 * passes on whether this city has exactly three finished events as that next city's open flag, so
 * calling it on index 0 sets up the whole list in order. Each city lights one footprint toggle per
 * finished event and loads its icon asynchronously. A click opens the city event window only for
 * the first city or one that was unlocked.
 */
using System.Collections.Generic;
using ClientData;
using Common;
using UnityEngine;

namespace Modules.UI
{
    public class CityItem : MonoBehaviour
    {
#pragma warning disable 649
        [SerializeField]
        private UITexture CityTexture = null;
        [SerializeField]
        private UILabel CityName = null;
        [SerializeField]
        private UIToggle[] footList = null;
        [SerializeField]
        private Shader GreyShader = null;
#pragma warning restore 649
        private MainImageAssetItem CityIconAsset;
        private Item_t_idolroad_level Config;
        private CityItem NextCity;


        /// <summary>
        /// 每个CityItem初始化之前都必须初始化它的下一个cityitem
        /// </summary>
        public void InitItem(int index, List<Item_t_idolroad_level> configList, List<Vector3> cityPosList, List<CityItem> cityList, bool open = false)
        {
            // The first city is never greyed; each later one is greyed unless the previous city
            // passed open as true.
            if (index == 0)
                ShowDarkMode(false);
            else
                ShowDarkMode(!open);
            Config = configList[index];
            // The last city in the list gets no successor here, which is where the recursive chain
            // stops.
            if (index + 1 < cityList.Count)
            {
                NextCity = cityList[index + 1];
            }
            transform.localPosition = cityPosList[index];
            CityName.text = Config.f_LevelName;
            List<uint> eventIdList = Config.EventIDList;
            byte totalFinishedCount = 0;
            for (int i = 0; i < eventIdList.Count; i++)
            {
                if (ClientIdol.Singleton.HasDoneEvent(eventIdList[i]))
                {
                    totalFinishedCount += 1;
                }
            }

            // Exactly three finished events unlock the next city; two or fewer keep it greyed.
            if (NextCity != null)
            {
                NextCity.InitItem(index + 1, configList, cityPosList, cityList, totalFinishedCount == 3);
            }

            RefreshFinishdEventCount(totalFinishedCount);
            // Releases the previous icon before loading a new one, so re-initializing the same
            // item does not keep the old asset loaded.
            if (CityIconAsset != null)
                CityIconAsset.Destroy();
            CityIconAsset =
                new MainImageAssetItem("IdolRoad/", Config.f_Level_Res);
            CityIconAsset.Load(() => { CityTexture.mainTexture = CityIconAsset.TexObject; });
            gameObject.SetActive(true);
            UIEventListener.Get(gameObject).onClick = delegate(GameObject go)
            {
                if (open || index == 0)
                {
                    UIManager.ShowUISync(UIFlag.ui_idol, UIFlag.ui_idol_cityevent, UIFlag.ui_idol_road, false,
                        Config);
                }
            };
        }

        public void ShowDarkMode(bool showDark)
        {
            if (showDark)
            {
                if (GreyShader != null)
                    CityTexture.shader = GreyShader;
                for (int i = 0; i < footList.Length; i++)
                {
                    footList[i].gameObject.SetActive(false);
                }
            }
            else
            {
                // Setting the shader to null restores normal colours, and IsDarkMode reads this
                // same field, so it reports false after this branch.
                CityTexture.shader = null;
                for (int i = 0; i < footList.Length; i++)
                {
                    footList[i].gameObject.SetActive(true);
                    footList[i].value = false;
                }

            }
        }

        public bool IsDarkMode => CityTexture.shader != null;
        /// <summary>
        /// Turns on the toggles whose index is below the clamped count. For example, count 5
        /// becomes 3 and lights toggles 0 to 2, while count 1 lights only toggle 0.
        /// </summary>
        public void RefreshFinishdEventCount(int count)
        {
            if (count > 3)
                count = 3;
            for (int i = 0; i < footList.Length; i++)
            {
                footList[i].value = i < count;
            }
        }

        void OnDestroy()
        {
            if (CityIconAsset != null)
            {
                CityIconAsset.Destroy();
                CityTexture.mainTexture = null;
            }

            gameObject.SetActive(false);
        }
    }
}
