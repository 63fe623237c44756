/*
 * Keeps the room's chosen song level in step with a tab selector on the same GameObject. Tab
 * indices are zero-based and levels one-based, so tab 0 is level 1 and level 3 selects tab 2.
 * Choosing a tab updates the star display when the room has stars, then refreshes the song list in
 * the set-room window.
 */
using UnityEngine;
using ClientData;
using Common;

namespace Modules.UI
{
    class GameLevelCtrl : MonoBehaviour
    {
        [SerializeField] private SongLevel m_CurrLevel;
        UI_TagManager tagMgr;

        /// <summary>
        /// Subscribes only while enabled, so a disabled controller ignores tab choices.
        /// </summary>
        void OnEnable()
        {
            TagMgr.onChooseHandle += SetLevel;
        }

        void OnDisable()
        {
            TagMgr.onChooseHandle -= SetLevel;
        }

        /// <summary>
        /// Lazily caches the UI_TagManager found on this GameObject.
        /// </summary>
        UI_TagManager TagMgr
        {
            get
            {
                if (tagMgr == null)
                {
                    tagMgr = GetComponent<UI_TagManager>();
                }
                return tagMgr;
            }
        }

        public SongLevel CurrLevel
        {
            get { return m_CurrLevel; }
            set { m_CurrLevel = value; }
        }

        public void RefreshLevel()
        {
            m_CurrLevel = ClientRoom.Singleton.CurrRoomInfo.chooseGameLevel;
            TagMgr.SetSelectedIndex((byte) m_CurrLevel - 1);
        }

        public Dance.eDanceGameMode mode { get; set; }

        public UI_SetRoomWnd setRoomWnd;

        void SetLevel(int index)
        {
            CurrLevel = (SongLevel) (byte) (index + 1);

            // SetStarCount writes the new count back to the room. Once a level yields zero stars,
            // later tab changes skip this update until something else sets a positive count.
            if (ClientRoom.Singleton.CurrRoomInfo.starCount > 0)
            {
                //设置对应等级的星星
                MusicStarCtrl.Instance.SetStarCount(
                    ClientRoom.Singleton.CurrRoomInfo.GetMusicStar(mode, CurrLevel,
                        ClientRoom.Singleton.songIdOnSetWnd));
            }


            setRoomWnd.ShowCurrentTypeSong(true, "");
        }
    }
}
