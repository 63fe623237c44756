/*
 * Entry in the rank window's music dropdown: InitInfo labels it with the song name from config, or
 * with the localized overall-score text when musicId is 0, and starts it unselected.
 */
using UnityEngine;

namespace Modules.UI
{
    public class UI_Cell_DanceBall_RankMusic : MonoBehaviour
    {
        [SerializeField]
        private GameObject btnClick;

        [SerializeField]
        private GameObject select;

        [SerializeField]
        private UILabel lblRankMusic;

        private GameObject obj;

        private UI_DanceBall_RankWnd rankWnd;

        private uint musicId;

        GameObject cachedGameObject
        {
            get
            {
                if (null == obj) obj = this.gameObject;
                return obj;
            }
        }

        void Awake()
        {
            UIEventListener.Get(this.btnClick).onClick = OnClickBg;
        }

        /// <summary>
        /// Sends the ID together with the label text shown on this entry.
        /// </summary>
        void OnClickBg(GameObject go)
        {
            rankWnd.DropMusicSelect(musicId, lblRankMusic.text);
        }

        public void InitInfo(uint musicId, UI_DanceBall_RankWnd rankWnd)
        {
            this.musicId = musicId;
            this.rankWnd = rankWnd;
            if (musicId == 0)
            {
                lblRankMusic.text = Localization.Get("综合得分");
            }
            else
            {

                // Any nonzero ID is looked up in Config_t_music for its name.
                var music = Config_t_music.Singleton.GetConfigById(musicId);
                lblRankMusic.text = music.f_Name_old;
            }
            select.SetActive(false);
        }

        /// <summary>
        /// Call on each entry with the chosen ID; only the matching entry shows its highlight,
        /// including the overall entry with ID 0.
        /// </summary>
        public void SelectMusic(uint musicId)
        {
            this.select.SetActive(musicId == this.musicId);
        }
    }
}
