/*
 * Drives one reusable song cell in a scrolling song list, shared by the room settings panel and
 * the music player panel. InitUI fills the cell from a SongItemData and works out its selected
 * flag from ClientRoom or ClientMusicPlayer. It then loads the icon asynchronously and calls
 * SetItemStatus, which shows the selection frame and scrolls a long song name as a marquee. A
 * click on the icon either broadcasts the cell to the music player or makes it the room's chosen
 * song. The collect button sends a request and waits for the server reply, which arrives through a
 * Messenger listener that exists only while the cell is enabled. HideUI deactivates the cell and
 * releases its icon, so the next InitUI starts clean.
 */
using ClientData;
using UnityEngine;
using System;
using System.Linq;
using JallaRa.Network;
using Modules.UI;
using JallaRa;
using Common;

namespace Modules.UI
{
    public class UI_Cell_SongItem : MonoBehaviour
    {
        [SerializeField]
        private UITexture m_IconTex;
        [SerializeField]
        private UILabel m_SongNameLbl;
        [SerializeField]
        private UILabel m_BMPLbl;
        [SerializeField]
        private UISprite m_FlagTypeSp;
        [SerializeField]
        private GameObject m_BlackBgObj;
        [SerializeField]
        private GameObject m_DethFlag;
        [SerializeField]
        private GameObject randomNode;
        [SerializeField]
        private GameObject m_SelectedNode;
        [SerializeField]
        private GameObject rankBtn;
        [SerializeField]
        private TweenPosition songNameLblTweenPos;
        [SerializeField]
        private UISprite collectSpr;
        [SerializeField]
        private GameObject m_OriginalObj;

        /// <summary>
        /// 歌曲可选语言 相关设置
        /// </summary>
        [SerializeField]
        private GameObject m_LanObj;
        [SerializeField]
        private UILabel m_LblLan;

        /// <summary>
        /// Marquee settings: a name wider than this visible width (172) scrolls from startLocalPos
        /// at speed units per second, while an unselected name rests at defaultLocalPos.
        /// </summary>
        private float scrollViewSize_X = 172;
        private Vector3 defaultLocalPos = new Vector3(-80f, -2f, 0);
        private Vector3 startLocalPos = new Vector3(86f, -2f, 0);
        private Vector3 endLocalPos = Vector3.zero;
        private float speed = 86.8f;

        /// <summary>
        /// Backing field for cachedGameObject, filled the first time the property is read.
        /// </summary>
        private GameObject m_Obj;

        public GameObject cachedGameObject
        {
            get
            {
                if (null == m_Obj)
                {
                    m_Obj = gameObject;
                }
                return m_Obj;
            }
        }
        /// <summary>
        /// 资源
        /// </summary>
        private MainImageAssetItem m_IconElem;
        private UI_SetRoomWnd m_SetWnd;
        private UI_MusicPLayerWnd m_MusicWnd;

        /// <summary>
        /// 歌曲界面状态
        /// </summary>
        private eSongPanel m_PanelType;

        /// <summary>
        /// Set by InitUI and read by the click handlers, which all return early while it is null.
        /// </summary>
        [HideInInspector]
        public SongItemData currSongData;
        private Item_t_music musicConfig;

        /// <summary>
        /// Wires the icon, rank and collect clicks once per instance; a cell reused for another
        /// song keeps these handlers and reads the current data when clicked.
        /// </summary>
        private void Awake()
        {
            UIEventListener.Get(m_IconTex.gameObject).onClick = OnClickBG;
            UIEventListener.Get(rankBtn).onClick = OnClickRankBtn;
            UIEventListener.Get(collectSpr.cachedGameObject).onClick = OnClickCollectBtn;
        }

        /// <summary>
        /// The listener exists only while the cell is enabled. Every enabled cell handles each
        /// reply, so each one refreshes its own collect colour and broadcasts RefreshMusicPanel.
        /// </summary>
        private void OnEnable()
        {
            Common.Messenger.Messenger<GameMsg_S2C_CollectMusic_ModifyRes>.AddListener("ModifyCollectMusicRes", ModifyCollectMusicRes);
        }
        private void OnDisable()
        {
            Common.Messenger.Messenger<GameMsg_S2C_CollectMusic_ModifyRes>.RemoveListener("ModifyCollectMusicRes", ModifyCollectMusicRes);
        }

        //点击 添加或删除收藏歌曲按钮
        private void OnClickCollectBtn(GameObject go)
        {
            if (musicConfig == null)
            {
                return;
            }
            // The flag asks for the opposite of the current state: true (add) when the song is not
            // collected yet, false (remove) when it already is.
            bool isCollection = false;
            if (ClientRoom.Singleton.CheckIsCollectMusicById(musicConfig.f_MusicId))
            {
                isCollection = false;
            }
            else
            {
                isCollection = true;
            }
            ClientRoom.Singleton.SendMsgModifyCollectMusic(musicConfig.f_MusicId, isCollection);
            // The wait indicator stays up until ModifyCollectMusicRes closes it.
            UIMessageMgr.ShowMsgWait(true);
        }
        /// <summary>
        /// The wait indicator is closed even when the message is null. A code of 0 means success;
        /// any other code is shown as a tip looked up by its number.
        /// </summary>
        private void ModifyCollectMusicRes(GameMsg_S2C_CollectMusic_ModifyRes msg)
        {
            if (msg != null)
            {
                if (msg.m_nMsgCode == 0)
                {
                    RefreshCollectBtnStatus();
                    Common.Messenger.Messenger.Broadcast("RefreshMusicPanel");
                }
                else
                {
                    UIMessageMgr.ShowMessageTipsById(msg.m_nMsgCode.ToString());
                }
            }
            UIMessageMgr.ShowMsgWait(false);
        }


        private void OnClickBG(GameObject go)
        {
            // A click on a cell that is already selected does nothing, so the song is not
            // restarted and nothing is broadcast again.
            if (currSongData == null || currSongData.isSelected)
            {
                return;
            }
            if (m_PanelType == eSongPanel.MusicPlayerPanel)     // 音乐播放器面板
            {
                Common.Messenger.Messenger<UI_Cell_SongItem>.Broadcast("RefreshMusicPlayerSongInfos", this);

            }
            else if (m_PanelType == eSongPanel.RoomSettingPanel) //房间设置界面
            {
                // All cells are deselected before this one is marked, so at most one room song
                // carries the selected flag.
                ClientRoom.Singleton.ResetAllSongItemSelectState();
                currSongData.isSelected = true;

                SetItemStatus();
                // The random entry uses song id 0, stops the preview music and shows zero stars.
                // InitUI later treats a null music config with id 0 as selected.
                if (currSongData.isRandom)
                {
                    AudioManager.Stop(eAudioChannel.BGM);
                    MusicStarCtrl.Instance.SetStarCount(0);
                    ClientRoom.Singleton.songIdOnSetWnd = 0;
                }
                else
                {
                    ClientRoom.Singleton.songIdOnSetWnd = currSongData.musicConfig.f_MusicId;
                    ClientRoom.Singleton.PlaySelectSong();
                    // The star count depends on the dance mode and song level currently chosen in
                    // the room settings window, as well as on the song id.
                    MusicStarCtrl.Instance.SetStarCount(ClientRoom.Singleton.CurrRoomInfo.GetMusicStar(m_SetWnd.CurrDanceGameMode, m_SetWnd.CurrentSoneLevel, ClientRoom.Singleton.songIdOnSetWnd));
                }
            }
        }


        public void InitUI(SongItemData data, UIWndBase wnd, int index, UIScrollView uiScrollView, eSongPanel panelType = eSongPanel.RoomSettingPanel)
        {
            m_PanelType = panelType;
            // The drag-scroll component is added only once per cell, and its scroll view is
            // assigned only when it is added. A reused cell keeps the first scroll view it was
            // given.
            UIDragScrollView uiScrollBakGround = m_IconTex.cachedGameObject.GetComponent<UIDragScrollView>();
            if (null == uiScrollBakGround)
            {
                uiScrollBakGround = m_IconTex.gameObject.AddComponent<UIDragScrollView>();
                uiScrollBakGround.scrollView = uiScrollView;
            }
            currSongData = data;
            musicConfig = data.musicConfig;

            // The previous icon asset is released before the new one is created, because the same
            // cell is reused for different songs.
            ClearTxIcon();
            m_IconElem = new MainImageAssetItem("SongIcon/", ClientRoom.Singleton.GetSongIconName(data.musicConfig), false, data.isRandom);
            if (m_IconElem != null)
            {
                // Loading is asynchronous: the texture is assigned only when the callback runs.
                m_IconElem.Load(delegate
                {
                    m_IconTex.mainTexture = m_IconElem.TexObject;
                });
            }
            if (panelType == eSongPanel.MusicPlayerPanel) //音乐播放器面板
            {
                m_MusicWnd = wnd as UI_MusicPLayerWnd;
                // In the music player, the cell is selected when its music id matches the player's
                // current song. Only the first matching cell is stored as the window's
                // currSelectSongItem.
                if (ClientMusicPlayer.Singleton.currSongItemData != null && ClientMusicPlayer.Singleton.currSongItemData.musicConfig.f_MusicId.Equals(musicConfig.f_MusicId))
                {
                    data.isSelected = true;
                    if (null == m_MusicWnd.currSelectSongItem)
                    {
                        m_MusicWnd.currSelectSongItem = this;
                    }
                }
                else
                {
                    data.isSelected = false;
                }
            }
            else if (panelType == eSongPanel.RoomSettingPanel)//房间设置界面
            {
                m_SetWnd = wnd as UI_SetRoomWnd;
                // The selected flag is left unchanged when there is no current room.
                if (ClientRoom.Singleton.CurrRoomInfo != null)
                {
                    if (musicConfig == null)
                    {
                        data.isSelected = ClientRoom.Singleton.songIdOnSetWnd.Equals(0);
                    }
                    else
                    {
                        data.isSelected = ClientRoom.Singleton.songIdOnSetWnd.Equals(musicConfig.f_MusicId);
                    }
                }
            }
            // Random entries skip the name, BPM and flag setup.
            if (!currSongData.isRandom)
            {
                m_SongNameLbl.text = string.Format("{0}-{1}", musicConfig.f_Name_old, musicConfig.f_Singer_old);
                m_BMPLbl.text = string.Format("BPM:{0}", musicConfig.f_BPM);

                // f_IsNew 1 shows "new" and 2 shows "hot", while 0 hides the flag. Any other
                // nonzero value shows the flag with whatever sprite name it already had.
                if (1 == musicConfig.f_IsNew)
                {
                    m_FlagTypeSp.spriteName = "new";
                }
                else if (2 == musicConfig.f_IsNew)
                {
                    m_FlagTypeSp.spriteName = "hot";
                }

                m_FlagTypeSp.gameObject.SetActive(!(0 == musicConfig.f_IsNew));
                m_DethFlag.SetActive(musicConfig.f_Death.Equals(1));
                if (m_OriginalObj)
                {
                    m_OriginalObj.SetActive(musicConfig.f_Original == 1);
                }

            }

            // The language object is optional on the prefab. It is hidden for random entries,
            // because they have no language list.
            if (null != m_LanObj)
            {
                var isShowLan = !currSongData.isRandom;
                m_LanObj.SetActive(isShowLan);
                if (isShowLan)
                {
                    m_LblLan.text = musicConfig.GetStrLanguages();
                }

            }

            RefreshCollectBtnStatus();
            // The dark background is shown only for real songs, not for the random entry.
            m_BlackBgObj.SetActive(!currSongData.isRandom);
            SetItemStatus();
            cachedGameObject.SetActive(true);
        }

        /// <summary>
        /// Brings the visuals in line with currSongData. The rank button is always hidden here.
        /// </summary>
        public void SetItemStatus()
        {
            if (currSongData != null)
            {
                if (randomNode != null)
                {
                    randomNode.SetActive(currSongData.isRandom);
                }
                m_SelectedNode.SetActive(currSongData.isSelected);
                rankBtn.SetActive(false);
                if (currSongData.isSelected)
                {
                    // Example: with a label width of 300, the end x is 86 - 300 - 172 = -386. The
                    // distance is 472, so the duration is 472 / 86.8, about 5.4 seconds. A label
                    // no wider than 172 does not scroll and stays where it was.
                    float width = m_SongNameLbl.localSize.x;

                    if (width > scrollViewSize_X)
                    {
                        m_SongNameLbl.cachedGameObject.transform.localPosition = startLocalPos;
                        endLocalPos = new Vector3(startLocalPos.x - width - scrollViewSize_X, -2f, 0);
                        songNameLblTweenPos.from = startLocalPos;
                        songNameLblTweenPos.to = endLocalPos;
                        songNameLblTweenPos.duration = Mathf.Abs(startLocalPos.x - endLocalPos.x) / speed;
                        songNameLblTweenPos.ResetToBeginning();
                        songNameLblTweenPos.PlayForward();
                    }
                }
                else//未选中状态
                {
                    //关闭动画
                    songNameLblTweenPos.enabled = false;
                    // Resetting the position after the tween is disabled stops the label from
                    // staying wherever the marquee left it.
                    m_SongNameLbl.cachedGameObject.transform.localPosition = defaultLocalPos;
                }
            }
        }


        /// <summary>
        /// 遮罩层遮掉了 不需要恢复状态
        /// </summary>
        public void MakeUnselectItem()
        {
            // Runs the normal refresh and then forces the selection frame and rank button off,
            // even when the data is still marked selected.
            SetItemStatus();
            if (m_SelectedNode.activeSelf)
            {
                m_SelectedNode.SetActive(false);
            }
            if (rankBtn.activeSelf)
            {
                rankBtn.SetActive(false);
            }
        }
        /// <summary>
        /// 隐藏
        /// </summary>
        public void HideUI()
        {
            this.cachedGameObject.SetActive(false);
            ClearTxIcon();
        }

        /// <summary>
        /// The texture is cleared only when an asset exists, so a cell that never loaded an icon
        /// keeps its current texture.
        /// </summary>
        private void ClearTxIcon()
        {
            if (m_IconElem != null)
            {
                m_IconElem.Destroy();
                m_IconElem = null;
                m_IconTex.mainTexture = null;
            }
        }

        /// <summary>
        /// 点击查看排行榜
        /// </summary>
        /// <param name="go"></param>
        private void OnClickRankBtn(GameObject go)
        {
            if (currSongData != null)
            {
                var musicItem = currSongData.musicConfig;
                if (musicItem != null)
                {
                    UIManager.ShowUISync(UIFlag.ui_song_rank, musicItem.f_MusicId);
                }
            }
        }

        private void RefreshCollectBtnStatus()
        {
            if (musicConfig != null)
            {
                // White means the song is in the player's collection; black means it is not, or
                // that the cell has no music config.
                collectSpr.color = ClientRoom.Singleton.CheckIsCollectMusicById(musicConfig.f_MusicId) ? Color.white : Color.black;
            }
            else
            {
                collectSpr.color = Color.black;
            }
        }

        /// <summary>
        /// Simulates an icon click when this cell's music id equals id. The click keeps its usual
        /// rules, so an already-selected cell is left alone.
        /// </summary>
        public void AutoClickItemById(uint id)
        {
            if (currSongData == null)
            {
                return;
            }

            var item = currSongData.musicConfig;

            if (item == null)
            {
                return;
            }

            if (item.f_MusicId.Equals(id))
            {
                OnClickBG(null);
            }
        }
    }
}
