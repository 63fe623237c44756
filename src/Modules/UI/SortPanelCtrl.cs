/*
 * Shows a panel of six sort-option labels and lets the player pick one. Start sets each label's
 * localized text and routes every label's click to one handler. The handler maps the clicked
 * object back to a MusicSortType by comparing it with each label's object. It then passes the
 * label's shown text and that type to selectedWayCallback and hides the panel. Show flips the
 * panel's active state, so calling it twice gives back the original visibility.
 */
using UnityEngine;
using ClientData;

namespace Modules.UI
{
    public class SortPanelCtrl : MonoBehaviour
    {
        private GameObject mGo;
        /// <summary>
        /// Caches this component's gameObject on first read, so later reads reuse the stored
        /// reference.
        /// </summary>
        private GameObject cachedGameObject
        {
            get
            {
                if (mGo == null)
                {
                    mGo = this.gameObject;
                }
                return mGo;
            }
        }
        [SerializeField] UILabel SortDefaultLabel;
        [SerializeField] UILabel SortBPMUpLabel;
        [SerializeField] UILabel SortStarUpLabel;
        [SerializeField] UILabel SortSingerLabel;
        [SerializeField] UILabel SortBPMDownLabel;
        [SerializeField] UILabel SortStarDownLabel;

        /// <summary>
        /// The first argument is the clicked label's text as displayed, not a fixed key, so it
        /// depends on the active language.
        /// </summary>
        public delegate void SelectedWayCallback(string sortWayName, MusicSortType sortType);

        public SelectedWayCallback selectedWayCallback;

        void Start()
        {
            SortDefaultLabel.text = Localization.Get("默认排序");
            SortBPMUpLabel.text = Localization.Get("BPM升序");
            SortStarUpLabel.text = Localization.Get("难度升序");
            SortSingerLabel.text = Localization.Get("歌手排序");
            SortBPMDownLabel.text = Localization.Get("BPM降序");
            SortStarDownLabel.text = Localization.Get("难度降序");

            // All six labels share OnClickSortWay, and the handler tells them apart only by object
            // identity, so each label needs its own GameObject.
            UIEventListener.Get(SortDefaultLabel.cachedGameObject).onClick = OnClickSortWay;
            UIEventListener.Get(SortBPMUpLabel.cachedGameObject).onClick = OnClickSortWay;
            UIEventListener.Get(SortStarUpLabel.cachedGameObject).onClick = OnClickSortWay;
            UIEventListener.Get(SortSingerLabel.cachedGameObject).onClick = OnClickSortWay;
            UIEventListener.Get(SortBPMDownLabel.cachedGameObject).onClick = OnClickSortWay;
            UIEventListener.Get(SortStarDownLabel.cachedGameObject).onClick = OnClickSortWay;
        }

        /// <summary>
        /// This toggles rather than always showing: if the panel is already active, the call hides
        /// it.
        /// </summary>
        public void Show()
        {
            if (cachedGameObject.activeSelf)
            {
                cachedGameObject.SetActive(false);
            }
            else
            {
                cachedGameObject.SetActive(true);
            }
        }

        private void OnClickSortWay(GameObject go)
        {
            // Min stays as the result when go matches none of the six labels, and the callback
            // still fires with it.
            MusicSortType sortType = MusicSortType.Min;
            if (go == SortDefaultLabel.cachedGameObject)
            {
                sortType = MusicSortType.Default;
            }
            else if (go == SortBPMUpLabel.cachedGameObject)
            {
                sortType = MusicSortType.BMPUp;
            }
            else if (go == SortStarUpLabel.cachedGameObject)
            {
                sortType = MusicSortType.StarUp;
            }
            else if (go == SortSingerLabel.cachedGameObject)
            {
                sortType = MusicSortType.Singer;
            }
            else if (go == SortBPMDownLabel.cachedGameObject)
            {
                sortType = MusicSortType.BMPDown;
            }
            else if (go == SortStarDownLabel.cachedGameObject)
            {
                sortType = MusicSortType.StarDown;
            }

            if (selectedWayCallback != null)
            {
                // The text comes from the clicked object's UILabel, which holds the localized
                // string that Start wrote.
                selectedWayCallback(go.GetComponent<UILabel>().text, sortType);
            }
            // The panel closes after every click, whether or not a callback is set.
            cachedGameObject.SetActive(false);
        }
    }
}
