/*
 * Song row in the quick chat song picker: InitInfo stores the song ID and window and shows the
 * name unselected, a click asks the window to select this song, and RefreshSelect lights the row
 * whose ID matches.
 */
using UnityEngine;
namespace Modules.UI
{
    public class UI_Cell_DanceBall_QuickChatSong : MonoBehaviour
    {
        [SerializeField]
        private GameObject click;

        [SerializeField]
        private GameObject select;

        [SerializeField]
        private UILabel songName;


        private uint songId;

        public uint SongId
        {
            get { return songId;}
        }

        private UI_DanceBall_QuickChatWnd wnd;

        void Awake()
        {
            UIEventListener.Get(click).onClick = OnClickBg;
        }

        public void InitInfo(uint songId, string songName, UI_DanceBall_QuickChatWnd wnd)
        {
            this.songId = songId;
            this.wnd = wnd;
            this.songName.text = songName;
            this.select.SetActive(false);
        }

        /// <summary>
        /// Call on every row with the chosen ID so that only matching rows stay highlighted.
        /// </summary>
        public void RefreshSelect(uint songId)
        {
            this.select.SetActive(this.songId == songId);
        }

        void OnClickBg(GameObject go)
        {
            wnd.SelectSong(songId);
        }
    }
}
