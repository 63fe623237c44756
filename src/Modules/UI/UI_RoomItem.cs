/*
 * A single lobby room cell. InitRoom fills it from a RoomBriefInfo: id, name, lock, flags, a
 * picture loaded asynchronously, player-sex head icons and the occupancy ratio. Star-sign rooms
 * show a picture and name for their star sign. Other rooms unpack a dance mode and difficulty from
 * m_nExtend. While the room's game has started, Update blinks two arrow sprites. Clicks forward to
 * the owning UI_LobbyWnd: entering is refused with a tip when the room is full. Clicking the empty
 * background calls the lobby's background handler. The loaded picture is released on the next
 * InitRoom or on HideItem.
 */
using UnityEngine;
using ClientData;
using JallaRa;
using JallaRa.Network.Utility;
using System;
using Common;
using Dance;

namespace Modules.UI
{
    public class UI_RoomItem : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_EmptyBg; // 房间不存，默认为空
        [SerializeField]
        private GameObject m_InfoNode; // 房间房间有人时，房间所有信息节点

        [SerializeField]
        private UILabel m_RoonIdLabel; // 房间id
        [SerializeField]
        private UILabel m_RoomNameLabel; // 房间名
        [SerializeField]
        private UITexture m_ModelTex; // 游戏模式图片

        [SerializeField]
        private UILabel m_AudiencePercentLabel; // 房间满员状态


        [SerializeField]
        private GameObject unStartNode;
        [SerializeField]
        private GameObject startNode;

        [SerializeField]
        private UILabel roomTypeLbl;

        [SerializeField]
        private UISprite arrowSpr1;
        [SerializeField]
        private UISprite arrowSpr2;
       
        [SerializeField]
        private UILabel starNameLbl;

        [SerializeField]
        private UISprite m_LockSprite;

        [SerializeField]
        private UISprite[] m_HeadSprites;

        [SerializeField]
        private UILabel modeLbl;

        [SerializeField]
        private GameObject m_flagOldPlayer;
        [SerializeField]
        private GameObject m_flagCoupleDance;

        [SerializeField]
        private GameObject vipFlag;

        /// <summary>
        /// Owning lobby, set by InitRoom or fetched lazily in OnClickBG.
        /// </summary>
        private UI_LobbyWnd m_LobbyWnd;
        /// <summary>
        /// Guards EnterRoom: set by a successful InitRoom, cleared by ClearRoom.
        /// </summary>
        private bool m_IsValid;
        private uint m_RoomId;


        /// <summary>
        /// Seconds into the current one-second arrow blink cycle.
        /// </summary>
        private float counter;

        private bool isStart = false;

        /// <summary>
        /// Worked out in InitRoom from player counts and capacity. It decides whether a click
        /// enters the room or shows the full-room tip.
        /// </summary>
        private bool isFull = false;

        private uint currBossId;
        private CreateRoomType currRoomType;

        /// <summary>
        /// Holds the loaded picture for this cell. It is destroyed before it is replaced or when
        /// the item is hidden, so textures do not pile up.
        /// </summary>
        private MainImageAssetItem itemAsset;

        /// <summary>
        /// Only marks the cell invalid so clicks stop entering the room. The displayed content
        /// stays as it is.
        /// </summary>
        public void ClearRoom()
        {
            m_IsValid = false;
        }

        void Start()
        {
            UIEventListener.Get(m_InfoNode).onClick = OnRoomClick;
            UIEventListener.Get(m_EmptyBg).onClick = this.OnClickBG;            
        }

        void Update()
        {
            if(isStart)
            {
                // Uses unscaled time so the blink keeps going when the time scale changes.
                counter += Time.unscaledDeltaTime;
                // The first half second shows arrow 2 and the second half shows arrow 1. The
                // counter goes back to 0 after one second, giving a one-second loop.
                if (counter <= 0.5f)
                {
                    arrowSpr1.alpha = 0;
                    arrowSpr2.alpha = 1;
                }
                else 
                {
                    arrowSpr1.alpha = 1;
                    arrowSpr2.alpha = 0;
                }
            if(counter>=1f)
                { 
                    counter = 0;
                }
            }
        }

        //设置item 的显示状态
        public void SetItemState(bool isShowInfo)
        {
            if (!gameObject.activeSelf) gameObject.SetActive(true);//隐藏时是通过移动位置处理的，否则的话会屏蔽拖动事件
            m_EmptyBg.SetActive(!isShowInfo);
            m_InfoNode.SetActive(isShowInfo);
        }

        public void InitRoom(RoomBriefInfo roomInfo, UI_LobbyWnd wnd, CreateRoomType roomType)
        {
            // Clears the blink first, so a null or mismatched room leaves the arrows still. The
            // rest of the cell keeps its previous content in that case.
            isStart=false;
            if (roomInfo!=null)
            {

                // Ignores rooms whose type byte differs from the list's room type.
                if ((byte)roomType != roomInfo.m_nType)
                    return;

                isStart = roomInfo.m_bStart;
                currRoomType = roomType;
                currBossId = 0;
                m_LobbyWnd = wnd;
                m_IsValid = true;
                m_RoomId = roomInfo.m_nRoomID;
                // Pads the id to at least three digits, so room 7 shows as "007".
                m_RoonIdLabel.text = m_RoomId.ToString("D3");
                m_RoomNameLabel.text = roomInfo.m_strRoomName;

                startNode.SetActive(roomInfo.m_bStart);
                unStartNode.SetActive(!roomInfo.m_bStart);
                m_LockSprite.spriteName = roomInfo.m_bHasPassword ? "new/lock" : " ";
                m_flagOldPlayer.SetActive(roomInfo.m_bHasOldPlayer);
                m_flagCoupleDance.SetActive(roomInfo.IsCoupleDance);
                vipFlag.SetActive(roomInfo.m_bHasVIP);

                // Releases the previous cell's picture before loading a new one, since cells are
                // reused for different rooms.
                if (itemAsset != null)
                {
                    itemAsset.Destroy();
                    itemAsset = null;
                    m_ModelTex.mainTexture = null;
                }
                modeLbl.text = "";
                starNameLbl.text = "";

                if (roomType == CreateRoomType.StarSignRoom)
                {
                    roomTypeLbl.cachedGameObject.SetActive(false);
                    // For star-sign rooms, m_nExtend is the star-sign config id. The same id picks
                    // the picture "StarSign_S_{id}", and id 0 loads no picture.
                    currBossId = (uint)roomInfo.m_nExtend;
                    Item_t_star_sign conItem = Config_t_star_sign.Singleton.GetConfig(currBossId);
                    if (conItem != null)
                    {
                        starNameLbl.text = conItem.f_StarSignName;
                    }

                    if (currBossId > 0)
                    {
                        if (itemAsset == null)
                        {
                            itemAsset = new MainImageAssetItem("StarSignImage/", string.Format("StarSign_S_{0}", currBossId), true, false);
                        }

                        if (itemAsset != null)
                        {
                            // Loading finishes asynchronously, so the texture shows up later than
                            // the rest of the cell.
                            itemAsset.Load(() =>
                            {
                                m_ModelTex.mainTexture = itemAsset.TexObject;
                            });
                        }
                    }
                }
                else
                {
                    roomTypeLbl.cachedGameObject.SetActive(true);


                    int level = 0;
                    // m_nExtend packs the dance mode in the upper bits and the difficulty level in
                    // the low 16 bits. For example, 0x00020003 gives mode 2 and level 3, which
                    // shows "困难".
                    int mode = roomInfo.m_nExtend >> 16;
                    level = roomInfo.m_nExtend & 0xffff;

                    if (level == 1)
                    {
                        roomTypeLbl.text = Localization.Get("简单");
                    }
                    else if (level == 2)
                    {
                        roomTypeLbl.text = Localization.Get("普通");
                    }
                    else if (level == 3)
                    {
                        roomTypeLbl.text = Localization.Get("困难");
                    }
                    else
                    {
                        roomTypeLbl.text = "???";
                    }

                    string spriteName = "";
                    eDanceGameMode danceMode = (eDanceGameMode)(mode);
                    string modeName = CSingleton<ClientRoom>.Singleton.GetModeNameByMode(danceMode);
                    if(danceMode == eDanceGameMode.Bubble)
                    {
                        spriteName = "hubble";
                    }
                    else if (danceMode == eDanceGameMode.Audition)
                    {
                        spriteName = "vigorous";
                    }
                    else if (danceMode == eDanceGameMode.Dynamic)
                    {
                        spriteName = "innervation";
                    }
                    else if (danceMode == eDanceGameMode.Track)
                    {
                        spriteName = "track";
                    }
                    else if (danceMode == eDanceGameMode.BurstAu)
                    {
                        spriteName = "burst_au";
                    }
                    else if (danceMode == eDanceGameMode.GALSAVAN)
                    {
                        spriteName = "galsavan";
                    }
                    else
                    {
                        // Unknown modes fall back to the track picture with a placeholder mode
                        // name.
                        spriteName = "track";
                        modeName = Localization.Get("????");
                    }

                    if (itemAsset == null)
                    {
                        itemAsset = new MainImageAssetItem("RoomModelFlag/", spriteName, true, false);
                    }

                    if (itemAsset != null)
                    {
                        itemAsset.Load(() =>
                        {
                            m_ModelTex.mainTexture = itemAsset.TexObject;
                            // The mode label is set only once the picture has loaded, so it is
                            // empty until then.
                            modeLbl.text = modeName;
                        });
                    }
                }

                int expectNum = 0; // 预留座位
                int playerNum = 0; // 玩家数
                // Sorts ascending, so 0 (male) entries come first, then 1 (female), then any other
                // value.
                roomInfo.m_listPlayerSex.Sort(ComparePlayerList);
                if (roomInfo.m_listPlayerSex != null)
                {
                    // Each entry fills the next head slot. Values 0 and 1 count as players, and
                    // any other value keeps the neutral "head" sprite as a reserved seat.
                    for (int i = 0; i < roomInfo.m_listPlayerSex.Count; i++)
                    {
                        string spriteNmae = "head";
                        if (null != m_HeadSprites[expectNum])
                        {
                            if (roomInfo.m_listPlayerSex[i] == 0)
                            {
                                playerNum++;
                                spriteNmae = "male";
                            }
                            else if (roomInfo.m_listPlayerSex[i] == 1)
                            {
                                playerNum++;
                                spriteNmae = "female";
                            }
                            m_HeadSprites[expectNum].spriteName = "new/" + spriteNmae;
                            expectNum++;
                        }
                    }
                }

                // Slots beyond the listed entries are reset to the neutral head, clearing icons
                // left from the room shown before.
                for (int i = expectNum; i < m_HeadSprites.Length; ++i)
                {
                    if (null != m_HeadSprites[i])
                    {
                        m_HeadSprites[i].spriteName = "new/head";
                    }
                }


                m_AudiencePercentLabel.text = string.Format("{0}/{1}", roomInfo.m_nCurCount.ToString(), roomInfo.m_nCapacity.ToString());
                // Full when playerNum + m_nCurCount ≥ m_nCapacity + list length. For example,
                // capacity 6, current 5 and three entries of which two are players: 7 ≥ 9 is
                // false, so the room is open.
                isFull = playerNum + roomInfo.m_nCurCount >= roomInfo.m_nCapacity + roomInfo.m_listPlayerSex.Count;
                SetItemState(true);

            }
        }

   
        int ComparePlayerList(int _a, int _b)
        {
            return _a.CompareTo(_b);
        }

      

        void OnRoomClick(GameObject go)
        {
            EnterRoom();
        }

        void EnterRoom()
        {
            // Full rooms show a tip even when the cell is invalid. Otherwise entry needs both a
            // valid cell and a known lobby.
            if (!isFull)
            {
                if (m_IsValid && null != m_LobbyWnd) m_LobbyWnd.EnterRoom(m_RoomId);
            }
            else
            {
                UIMessageMgr.ShowMessageTipsById("Room_IsFull");
            }
        }

        void OnClickBG(GameObject go)
        {
            // Lazily finds the lobby window, because the empty background can be clicked before
            // InitRoom has ever run.
            if (null == m_LobbyWnd) m_LobbyWnd = UIManager.GetUIWnd(UIFlag.ui_select_room) as UI_LobbyWnd;
            m_LobbyWnd.OnClickRoomItemBGHandle();
        }


        /// <summary>
        /// Releases the loaded picture and clears the texture. InitRoom loads a new one the next
        /// time the cell is used.
        /// </summary>
        public void HideItem()
        {
            if (itemAsset != null)
            {
                itemAsset.Destroy();
                itemAsset = null;
                m_ModelTex.mainTexture = null;
            }
        }
    }
}
