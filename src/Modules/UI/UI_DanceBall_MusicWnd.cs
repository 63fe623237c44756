/*
 * Runs the 60-second music picker shown to both partners before a dance: a row of star buttons, a
 * scrolling list of songs for the chosen star level, and a countdown. The leader's confirm sends
 * the chosen song and star to the server. A non-leader's confirm only posts a chat message to the
 * ball invite channel. The window closes when the server reports the selection result or sends the
 * close event, and also when the partner leaves, unless the local player pressed close first.
 * Changing the star level reloads the song list and clears the selected song.
 */
using System.Collections.Generic;
using UnityEngine;
using ClientData;
using Common.Messenger;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_DanceBall_MusicWnd : UIWndBase
    {
        [SerializeField] private GameObject btnClose;
        [SerializeField] private GameObject btnConfirm;
        [SerializeField] private UILabel lblLeftTime;
        [SerializeField] private UIWrapContentHelper contentHelper;
        [SerializeField] private GameObject cellPrefab;
        [SerializeField] private UIGrid diffGrid;
        [SerializeField] private GameObject cellDiff;
        [SerializeField] private GameObject otherSelectMusic;

        /// <summary>
        /// Songs for the current star level; nowConfigCount caches its count for the scroll
        /// callbacks.
        /// </summary>
        private List<Item_t_music> listMusic = new List<Item_t_music>();
        private List<UI_Cell_DanceBall_Music> listCellMusic = new List<UI_Cell_DanceBall_Music>();
        /// <summary>
        /// One sprite per star level, where index i stands for level i+1.
        /// </summary>
        private List<UISprite> starSprite = new List<UISprite>();
        private int nowConfigCount;

        /// <summary>
        /// 0 in selectMusicID means no song is chosen; OnClickConfirm refuses to send in that case.
        /// </summary>
        private byte selectStar;
        private uint selectMusicID;
        private string contentLeftTime;
        /// <summary>
        /// Collects frame time until a whole second has passed, so the countdown moves in steps of
        /// one second.
        /// </summary>
        private float leftInterval;
        private float totalLeftTime;
        private bool isCancelMusic;  //主持人自己点击了关闭
        private bool isLeader;

        /// <summary>
        /// isLeader is passed as ExData and decides whether confirm sends the selection or posts a
        /// chat message.
        /// </summary>
        public static void CreateWnd(bool isLeader)
        {
            UIManager.ShowUISync(UIFlag.ui_dance_ball, UIFlag.ui_dance_ball_music, UIFlag.none, false, isLeader);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_dance_ball_music;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(btnConfirm).onClick = OnClickConfirm;
            UIEventListener.Get(btnClose).onClick = OnClickClose;
            contentHelper.onInitItem = OnInitializeItem;
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<GameMsg_S2C_DanceParty_SelectMusicRes>.AddListener("str_CallDancePartySelectMusicRes", OnSelectMusicRes);
            Messenger<uint, DancePartyDanceTeam, PlayerPostion>.AddListener("str_CallDancePartyNotifyMoveToRunArea", NotifyDanceBallMoveToRunArea);
            Messenger.AddListener("str_CallDancePartyCloseMusicUI", OnCloseUI);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<GameMsg_S2C_DanceParty_SelectMusicRes>.RemoveListener("str_CallDancePartySelectMusicRes", OnSelectMusicRes);
            Messenger<uint, DancePartyDanceTeam, PlayerPostion>.RemoveListener("str_CallDancePartyNotifyMoveToRunArea", NotifyDanceBallMoveToRunArea);
            Messenger.RemoveListener("str_CallDancePartyCloseMusicUI", OnCloseUI);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            isLeader = (bool)wndData.ExData;
            InitCellMusic();
            InitCellDiff();
            byte selMusicStar = 1;
            // Maps a song ID to the star level already recorded for it; each entry suggests the
            // next level above that one.
            var beSelMusicStarLevel = CSingleton<ClientDanceBall>.Singleton.m_party.m_mapMusicStarLevel;

            if (beSelMusicStarLevel.Count > 0)
            {
                foreach (var item in beSelMusicStarLevel)
                {
                    List<byte> listStar = Config_t_music.Singleton.GetConfigById(item.Key).GetMusicStars();
                    // Assumes the recorded level appears in the song's star list.
                    int selMusicIndex = listStar.FindIndex((byte s) => { return s == item.Value; });
                    // Steps to the next star in the song's list, or stays at the top one. For
                    // stars [1,3,5], a recorded 3 gives 5 and a recorded 5 gives 5.
                    byte nextMusicStar = (listStar[selMusicIndex] == listStar[listStar.Count - 1]) ? (listStar[selMusicIndex]) : listStar[selMusicIndex + 1];
                    // The highest suggestion over all songs wins, with a minimum of 1 when the map
                    // is empty.
                    if (nextMusicStar > selMusicStar)
                    {
                        selMusicStar = nextMusicStar;
                    }
                }
            }
            SelectStarLevel(selMusicStar);
            totalLeftTime = 60;
            contentLeftTime = Localization.Get("剩余时间：{0}s");
            lblLeftTime.text = string.Format(contentLeftTime, totalLeftTime);
            // The extra panel is shown only when invitedDanceId is 0.
            otherSelectMusic.SetActive(CSingleton<ClientDanceBall>.Singleton.invitedDanceId == 0);
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        private void OnCloseUI()
        {
            Close();
        }

        private void OnClickClose(GameObject go)
        {
            // Marks that the local player cancelled, so the later move-to-run-area notice does not
            // show the partner-left tip.
            isCancelMusic = true;
            // The window stays open; it closes when the server's result or close event arrives.
            CSingleton<ClientDanceBall>.Singleton.SendMsgReplySelectMusic(0, 1);
        }

        void Update()
        {
            if (totalLeftTime > 0)
            {
                leftInterval += Time.deltaTime;
                if (leftInterval >= 1)
                {
                    // Subtracting 1 rather than resetting keeps the leftover time. For example,
                    // frames of 0.4s reach 1.2, the counter drops by one, and 0.2 carries over.
                    totalLeftTime--;
                    leftInterval--;
                    lblLeftTime.text = string.Format(contentLeftTime, totalLeftTime);
                }
                // The outer check fails once the counter reaches 0, so this timeout reply is sent
                // at most once per showing.
                if (totalLeftTime == 0)
                {
                    // The automatic reply (song 0, star 1, the same as the close button) is sent
                    // only when invitedDanceId is set.
                    if (CSingleton<ClientDanceBall>.Singleton.invitedDanceId != 0)
                    {
                        CSingleton<ClientDanceBall>.Singleton.SendMsgReplySelectMusic(0, 1);
                    }
                }
            }
        }

        private void OnSelectMusicRes(GameMsg_S2C_DanceParty_SelectMusicRes msg)
        {
            // Only the leader gets the timeout tip, but both sides close.
            if (msg.m_bTimeOut && isLeader)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("未选择乐曲，再稍微考虑一下吧~"));
            }
            Close();
        }

        private void NotifyDanceBallMoveToRunArea(uint roleIds, DancePartyDanceTeam m_team, PlayerPostion pos)
        {
            // The tip appears only if the moved team includes the local player and this side did
            // not close the window itself.
            if (!isCancelMusic && m_team.m_mapPlayer.ContainsKey(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID))
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("您的舞伴退出了共舞"));
                Close();
            }
        }

        private void OnClickConfirm(GameObject go)
        {
            if (selectMusicID == 0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("您还未选择任何乐曲"));
                return;
            }
            if (!isLeader)
            {
                Item_t_music item = Config_t_music.Singleton.GetConfigById(selectMusicID);
                // The non-leader's choice is only posted as chat text naming the star level and
                // song; no selection message is sent.
                string itemchatStr = string.Format(Localization.Get("我想跳{0}星的{1}"), selectStar.ToString(), item.f_Name_old);
                CSingleton<ClientChat>.Singleton.SendChatContent(itemchatStr, eChatChannel.ECC_BallInvite, HornType.Normal);
                return;
            }
            CSingleton<ClientDanceBall>.Singleton.SendMsgReplySelectMusic(selectMusicID, selectStar);
        }

        private void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // Data indexes past the current level's song count hide the pooled cell.
            if (nowConfigCount > minIndex)
            {
                listCellMusic[wrapIndex].InitInfo(listMusic[minIndex], selectStar, this);
            }
            else
            {
                listCellMusic[wrapIndex].Hide();
            }
        }

        void InitCellMusic()
        {
            if (!contentHelper.WasInitPrefab)
            {
                // The first row of the constant table sets the maximum star level used both for
                // cell star displays and for the star button count.
                uint starMax = Config_t_ball_constant.Singleton.Array[0].f_PieceLevelLimit;
                // Cells are prepared once; later showings reuse listCellMusic.
                List<GameObject> lis = contentHelper.PrepareCell(cellPrefab);
                for (int i = 0, imax = lis.Count; i < imax; i++)
                {
                    UI_Cell_DanceBall_Music cell = lis[i].GetComponent<UI_Cell_DanceBall_Music>();
                    cell.InitStarInfo(starMax);
                    listCellMusic.Add(cell);
                }
            }
        }

        void InitCellDiff()
        {
            uint starMax = Config_t_ball_constant.Singleton.Array[0].f_PieceLevelLimit;
            for (int i = 0; i < starMax; i++)
            {
                GameObject go = NGUITools.AddChild(diffGrid.gameObject, cellDiff);
                go.SetActive(true);
                UISprite sprite = go.transform.Find("Sprite").GetComponent<UISprite>();
                // The sprite's 1-based level is stored as its name because OnClickDiff parses it
                // back. For example, i = 0 becomes "1".
                sprite.transform.name = (i + 1).ToString();
                UIEventListener.Get(sprite.gameObject).onClick = OnClickDiff;
                starSprite.Add(sprite);
            }
            diffGrid.Reposition();
        }


        /// <summary>
        /// Public so song cells can report a click; every cell is told the current ID so only the
        /// matching one shows as selected, and 0 deselects all.
        /// </summary>
        public void OnSelectMusic(uint musicId)
        {
            selectMusicID = musicId;
            for (int i = 0, imax = listCellMusic.Count; i < imax; i++)
            {
                listCellMusic[i].OnCurMusic(musicId);
            }
        }

        void OnClickDiff(GameObject go)
        {
            byte diff = byte.Parse(go.name);
            SelectStarLevel(diff);
        }

        void SelectStarLevel(byte diff)
        {
            selectStar = diff;
            for (int i = 0, imax = starSprite.Count; i < imax; i++)
            {
                // Stars up to the chosen level turn yellow. For level 3, sprites 0, 1 and 2 are
                // yellow and the rest gray.
                starSprite[i].spriteName = (i < selectStar) ? "star_yellow" : "star_gray";
            }
            listMusic = Config_t_music.Singleton.GetDanceBallMusic(selectStar);
            nowConfigCount = listMusic.Count;
            // The scroll resets to the top and the item range is set to the new count before the
            // panel is rebuilt.
            contentHelper.SetScrollBarValue(0);
            contentHelper.SetItemRange(nowConfigCount);
            contentHelper.ResetPanelAndClildPos();
            // Changing the level drops any selected song, since it may not exist at the new level.
            OnSelectMusic(0);
        }
    }
}
