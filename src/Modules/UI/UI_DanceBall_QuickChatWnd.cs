/*
 * Builds a quick chat message saying which difficulty and song the player wants to dance, and
 * posts it to the ball invite chat channel. The player picks a difficulty cell, where 0 means any
 * difficulty. Each pick reloads the song list, which always starts with a placeholder entry with
 * ID 0 that means any song. Song cells call back into SelectSong and difficulty cells into
 * SelectDiff. Send builds one of four sentences from the two selections.
 */
using System.Collections.Generic;
using UnityEngine;
using ClientData;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_DanceBall_QuickChatWnd : UIWndBase
    {
        [SerializeField] private GameObject btnClose;
        [SerializeField] private UITextureEx texBg;

        [SerializeField] private UISprite btnSend;
        [SerializeField] private GameObject cellDiff;
        [SerializeField] private UIGrid diffGrid;

        [SerializeField] private UIWrapContentHelper songContentHelper;
        [SerializeField] private GameObject cellSong;


        /// <summary>
        /// Count of listSongData, including the placeholder entry.
        /// </summary>
        int nowSongCount;

        /// <summary>
        /// 0 means any difficulty and 0 in selectMusicId means any song, and OnClickSend builds its
        /// text from both.
        /// </summary>
        byte selectDiff;
        uint selectMusicId;

        List<UI_Cell_DanceBall_QuickChatSong> listCellSong = new List<UI_Cell_DanceBall_QuickChatSong>();
        List<UI_Cell_DanceBall_DiffSong> listCellDiff = new List<UI_Cell_DanceBall_DiffSong>();

        List<Item_t_music> listSongData = new List<Item_t_music>();

        public static void Create()
        {
            UIManager.ShowUISync(UIFlag.ui_dance_ball, UIFlag.ui_dance_ball_quick_chat, UIFlag.none, false, null);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_dance_ball_quick_chat;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(btnClose).onClick = OnClickClose;
            UIEventListener.Get(btnSend.gameObject).onClick = OnClickSend;
            songContentHelper.onInitItem = OnInitializeItem;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            texBg.SetMainTexture("DanceBall/", "bg_dance_ball_quick_chat", true, false);
            RefreshDiff();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        void OnClickClose(GameObject go)
        {
            Close();
        }

        void OnClickSend(GameObject go)
        {
            string content = "";
            // Four cases: song with a level, song at any level, a level with any song, or neither.
            // For example, level 3 with song ID 0 gives the "3-star, any song" text.
            if (selectMusicId != 0)
            {
                Item_t_music music = Config_t_music.Singleton.GetConfigById(selectMusicId);
                if (selectDiff != 0)
                {
                    content = string.Format(Localization.Get("我想跳{0}星的{1}"), selectDiff.ToString(), music.f_Name_old);
                }
                else
                {
                    content = string.Format(Localization.Get("我想跳任意难度的{0}"), music.f_Name_old);
                }
            }
            else if (selectDiff != 0)
            {
                content = string.Format(Localization.Get("我想跳{0}星的任意乐曲"), selectDiff.ToString());
            }
            else
            {
                content = Localization.Get("我想跳任意难度的乐曲");
            }
            CSingleton<ClientChat>.Singleton.SendChatContent(content, eChatChannel.ECC_BallInvite, HornType.Normal);
        }

        void RefreshDiff()
        {
            // Six difficulty cells with values 0 to 5; cell 0 carries 0, which the send text
            // treats as any difficulty.
            for (byte i = 0; i < 6; i++)
            {
                GameObject diffGo = NGUITools.AddChild(diffGrid.gameObject, cellDiff);
                diffGo.SetActive(true);
                UI_Cell_DanceBall_DiffSong cell = diffGo.GetComponent<UI_Cell_DanceBall_DiffSong>();
                cell.InitInfo(i, this);
                listCellDiff.Add(cell);
            }
            diffGrid.Reposition();
            // Starts with any difficulty selected.
            SelectDiff(0);
        }

        public void SelectDiff(byte diff)
        {
            selectDiff = diff;
            // Changing the difficulty always clears the song choice, since the song list is
            // rebuilt.
            selectMusicId = 0;
            for (int i = 0, imax = listCellDiff.Count; i < imax; i++)
            {
                listCellDiff[i].RefreshDiff(diff);
            }
            listSongData.Clear();
            // A placeholder entry with ID 0 goes first so "any song" can always be picked;
            // OnClickSend reads ID 0 as no particular song.
            Item_t_music temp = new Item_t_music();
            temp.f_MusicId = 0;
            temp.f_Name_old = Localization.Get("任意乐曲");
            temp.f_ModeLimit = "7";
            listSongData.Insert(0, temp);
            listSongData.AddRange(Config_t_music.Singleton.GetDanceBallMusic(diff));
            // Because of the placeholder, this count is at least 1.
            nowSongCount = listSongData.Count;
            ResetPanel(true);
            if (nowSongCount > 0)
            {
                // ResetPanel runs first so the pooled cells exist; the ID is read from the first
                // pooled cell.
                SelectSong(listCellSong[0].SongId);
            }
            else
            {
                btnSend.color = Color.black;
            }
        }

        private void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            if (nowSongCount > minIndex)
            {
                // Cells past the end of the data are left unchanged.
                listCellSong[wrapIndex].InitInfo(listSongData[minIndex].f_MusicId, listSongData[minIndex].f_Name_old, this);
            }
        }

        public void SelectSong(uint songID)
        {
            selectMusicId = songID;
            for (int i = 0, imax = listCellSong.Count; i < imax; i++)
            {
                listCellSong[i].RefreshSelect(songID);
            }
            // Any song selection, including the placeholder, makes the send button white.
            btnSend.color = Color.white;
        }

        void ResetPanel(bool isResetPanel)
        {
            // Cells are created once; later calls only reset the scroll and item range.
            if (!songContentHelper.WasInitPrefab)
            {
                List<GameObject> lis = songContentHelper.PrepareCell(cellSong);
                for (int i = 0, imax = lis.Count; i < imax; i++)
                {
                    UI_Cell_DanceBall_QuickChatSong item = lis[i].GetComponent<UI_Cell_DanceBall_QuickChatSong>();
                    listCellSong.Add(item);
                }
            }
            songContentHelper.SetScrollBarValue(0);
            songContentHelper.SetItemRange(nowSongCount);
            // True resets the panel and child positions; false repositions only the children.
            if (isResetPanel)
            {
                songContentHelper.ResetPanelAndClildPos();
            }
            else
            {
                songContentHelper.ResetChildPositions();
            }
        }

    }

}
