/*
 * Builds the chapter selection list as a chain. Each item's InitItem sets its name, icon and dark
 * or normal look, counts finished events across its levels, and shows a clear tag when every event
 * is done. It then initializes the next item, using that cleared state as its open flag. The last
 * item asks the selection window to tween to its target position. Clicking an open item closes the
 * window and broadcasts the chosen chapter config on "Str_RefreshIdolRoad".
 */
using System.Collections.Generic;
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;

namespace Modules.UI
{
    public class CountryItem : MonoBehaviour
    {
        #pragma warning disable 649
        [SerializeField]
        private UILabel CountryName = null;
        [SerializeField]
        private UITexture CountryTexture = null;
        [SerializeField]
        private Transform ClearTag = null;
         #pragma warning restore 649
        [HideInInspector]
        public bool IsOpen = false;

        private MainImageAssetItem IconAsset;
        private UI_IdolRoad_SelectCountry selectCountryWnd;
        private Item_t_idolroad_chapter config;
        private Shader darkShader;

        public void InitItem(int index, Item_t_idolroad_chapter[] configArray, List<CountryItem> countryList, UI_IdolRoad_SelectCountry wnd, bool open = false)
        {
           
            this.config = configArray[index];
            this.selectCountryWnd = wnd;
            // The dark shader is captured from whatever shader the texture holds at this moment,
            // before ShowDarkMode may set it to null.
            darkShader = CountryTexture.shader;
            if (index == 0)
                ShowDarkMode(false);
            else
                ShowDarkMode(!open);
            CountryName.text = config.f_ChapterName;
            if (IconAsset == null)
            {
                IconAsset = new MainImageAssetItem("IdolRoad/", config.f_Chapter_Res);
                IconAsset.Load(() => { this.CountryTexture.mainTexture = this.IconAsset.TexObject; });
            }
            gameObject.SetActive(true);
            int total = 0;
            int cityCount = config.SortedLevelList.Count;
            // Reads the first three event IDs of every level, so each level's EventIDList must
            // hold at least three entries. For example, 4 levels need 12 finished events for the
            // clear tag and to open the next chapter.
            for (int j = 0; j < cityCount; j++)
            {
                for (int i = 0; i < 3; i++)
                {
                    var eventId = config.SortedLevelList[j].EventIDList[i];
                    if (ClientIdol.Singleton.HasDoneEvent(eventId))
                    {
                        total += 1;
                    }
                }
            }
            ClearTag.gameObject.SetActive(total == cityCount * 3);

            if (index + 1 < countryList.Count)
            {
                countryList[index + 1].InitItem(index + 1, configArray, countryList, wnd,  total == cityCount * 3);
            }
            else
            {
                wnd.TweenToTargetPos();
            }
            UIEventListener.Get(gameObject).onClick = delegate (GameObject go)
            {
                OnSelfClick(index == 0 | open );
            };
        }

        public void HideItem()
        {
            // Setting IconAsset to null lets the next InitItem load the icon again, since InitItem
            // only loads when the field is null.
            if (IconAsset != null)
            {
                IconAsset.Destroy();
                IconAsset = null;
                this.CountryTexture.mainTexture = null;
            }
        }

        public void ShowDarkMode(bool isDark)
        {
            // Each call that opens a chapter adds one to the static counter shared on the
            // selection window.
            IsOpen = !isDark;
            if (isDark)
            {
                if (darkShader != null)
                {
                    CountryTexture.shader = darkShader;
                }
            }
            else
            {
                CountryTexture.shader = null;
                UI_IdolRoad_SelectCountry.HasOpenChapterCount++;
            }
        }



        private void OnSelfClick(bool open)
        {
            if (open)
            {
                selectCountryWnd.Close();
                Messenger<Item_t_idolroad_chapter>.Broadcast("Str_RefreshIdolRoad", config);
            }
        }
    }
}
