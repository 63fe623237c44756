/*
 * One row in the room selection list. InitRoom fills the row from a room summary: number, name,
 * state, lock and sign icons, a mode icon and name or a star-sign name, and one head sprite per
 * player. It also works out whether the room is full. Clicking the background asks the owning
 * window to enter the room with an empty password, unless the row is full or has been cleared. The
 * mode icon asset belongs to the row; it is replaced on each InitRoom and released on destroy.
 */
using UnityEngine;
using JallaRa;
using Common;
using ClientData;
using Dance;

namespace Modules.UI
{
    public class UI_SelectRoomItem : MonoBehaviour
    {
        [SerializeField] private UILabel m_RoomNum;
        [SerializeField] private UILabel m_RoomName;
        [SerializeField] private UILabel m_ModeName;
        [SerializeField] private UILabel m_ModeDiff;
        [SerializeField] private UILabel m_PlayerCount;
        [SerializeField] private UILabel m_StarNameLabel;
        [SerializeField] private UISprite m_Lock;
        [SerializeField] private UITexture m_ModeIcon;
        [SerializeField] private UISprite[] m_HeadSprites;
        [SerializeField] private GameObject m_RoomBg;
        [SerializeField] private GameObject m_VIPSign;
        [SerializeField] private GameObject m_RePlayer;
        [SerializeField] private GameObject m_CoupleSign;
        [SerializeField] private GameObject m_homeMark;
        [SerializeField] private UILabel m_LblState;
        private UI_SelectRoomWnd m_RoomWnd;
        /// <summary>
        /// Set by InitRoom and cleared by ClearRoom; a click on a cleared row does nothing.
        /// </summary>
        private bool m_IsValid;
        private uint m_RoomId;

        private CreateRoomType cerateRoomType;
        private uint m_hostRoleId;
        private bool m_isHome;
        /// <summary>
        /// Blocks entry and shows the room-full tip on click; recomputed on every InitRoom.
        /// </summary>
        private bool isFull = false;
        private uint currBossId = 0;
        private CreateRoomType currRoomType;
        private MainImageAssetItem itemAsset;

        public void ClearRoom()
        {
            m_IsValid = false;
        }

        void Awake()
        {
            UIEventListener.Get(m_RoomBg).onClick = OnClickBg;
        }


        void OnDestroy()
        {
            if (itemAsset != null)
            {
                itemAsset.Destroy();
                itemAsset = null;
                m_ModeIcon.mainTexture = null;
            }
        }

        /// <summary>
        /// A null roomInfo, or a type mismatch other than a home room, returns without touching the
        /// row, so its earlier contents and visibility stay as they were.
        /// </summary>
        public void InitRoom(RoomBriefInfo roomInfo, UI_SelectRoomWnd wnd, CreateRoomType roomType)
        {
            if (roomInfo != null)
            {
                cerateRoomType = (CreateRoomType) roomInfo.m_nType;
                if (roomType != cerateRoomType && cerateRoomType != CreateRoomType.Hoom_Room)
                {
                    return;
                }

                currRoomType = roomType;
                currBossId = 0;
                m_RoomWnd = wnd;
                m_IsValid = true;
                m_RoomId = roomInfo.m_nRoomID;
                m_hostRoleId = roomInfo.m_nHostRoleId;
                m_isHome = roomInfo.m_nIsHoomRoom;
                // Pads the id to at least three digits, so room 7 shows as "007" and room 1234
                // stays "1234".
                m_RoomNum.text = m_RoomId.ToString("D3");
                m_RoomName.text = roomInfo.m_strRoomName;
                m_LblState.text = roomInfo.m_bStart ? Localization.Get("已开始") : Localization.Get("未开始......");
                m_Lock.spriteName = roomInfo.m_bHasPassword ? "y_sign_lock" : "y_sign_nolock";
                m_RePlayer.SetActive(roomInfo.m_bHasOldPlayer);
                m_CoupleSign.SetActive(roomInfo.IsCoupleDance);
                m_VIPSign.SetActive(roomInfo.m_bHasVIP);
                m_homeMark.SetActive(cerateRoomType == CreateRoomType.Hoom_Room);
                // The old icon asset is released before a new one is made, so the null checks
                // below always create a fresh asset for this room's mode.
                if (itemAsset != null)
                {
                    itemAsset.Destroy();
                    itemAsset = null;
                    m_ModeIcon.mainTexture = null;
                }

                m_ModeName.text = "";
                m_StarNameLabel.text = "";
                if (roomType == CreateRoomType.StarSignRoom)
                {
                    m_ModeName.cachedGameObject.SetActive(false);
                    m_ModeDiff.cachedGameObject.SetActive(false);
                    m_StarNameLabel.cachedGameObject.SetActive(true);
                    // In star-sign rooms m_nExtend holds the star-sign id, which is used both as
                    // the config key and in the icon file name.
                    currBossId = (uint) roomInfo.m_nExtend;
                    Item_t_star_sign item = Config_t_star_sign.Singleton.GetConfig(currBossId);
                    if (item != null)
                    {
                        m_StarNameLabel.text = item.f_StarSignName;
                    }

                    // An id of 0 loads no icon, leaving the texture cleared above.
                    if (currBossId > 0)
                    {
                        if (itemAsset == null)
                        {
                            itemAsset = new MainImageAssetItem("StarSignImage/",
                                string.Format("StarSign_S_{0}", currBossId), true, false);
                        }

                        if (itemAsset != null)
                        {
                            itemAsset.Load(() => { m_ModeIcon.mainTexture = itemAsset.TexObject; });
                        }
                    }
                }
                else if (roomType == CreateRoomType.Normal || roomType == CreateRoomType.DanceCompanyWar)
                {
                    m_ModeName.cachedGameObject.SetActive(true);
                    m_ModeDiff.cachedGameObject.SetActive(true);
                    m_StarNameLabel.cachedGameObject.SetActive(false);

                    // 难度
                    int modeDiff = 0;
                    // 模式

                    int mode = roomInfo.m_nExtend >> 16;
                    modeDiff = roomInfo.m_nExtend & 0xFFFF;
                    if (modeDiff == 1) //简单
                    {
                        m_ModeDiff.text = Localization.Get("简单");
                        m_ModeDiff.effectColor = new Color32(63, 182, 150, 255);
                    }
                    else if (modeDiff == 2) //普通
                    {
                        m_ModeDiff.text = Localization.Get("普通");
                        m_ModeDiff.effectColor = new Color32(129, 114, 213, 255);
                    }
                    else if (modeDiff == 3) //困难
                    {
                        m_ModeDiff.text = Localization.Get("困难");
                        m_ModeDiff.effectColor = new Color32(255, 95, 213, 255);
                    }
                    else
                    {
                        m_ModeDiff.text = "???";
                    }

                    // Modes not matched below keep an empty icon name, but an asset is still
                    // created and loaded with it.
                    string modeIconName = "";
                    eDanceGameMode currMode = (eDanceGameMode) mode;
                    // 模式
                    string modeName =
                        JallaRa.Network.Utility.CSingleton<ClientData.ClientRoom>.Singleton.GetModeNameByMode(
                            currMode);
                    if (currMode == eDanceGameMode.Bubble)
                    {
                        modeIconName = "hubble";
                    }
                    else if (currMode == eDanceGameMode.Audition)
                    {
                        modeIconName = "vigorous";
                    }
                    else if (currMode == eDanceGameMode.Dynamic)
                    {
                        modeIconName = "innervation";
                    }
                    else if (currMode == eDanceGameMode.Track)
                    {
                        modeIconName = "track";
                    }
                    else if (currMode == eDanceGameMode.BurstAu)
                    {
                        modeIconName = "burst_au";
                    }
                    else if (currMode == eDanceGameMode.GALSAVAN)
                    {
                        modeIconName = "galsavan";
                    }

                    if (itemAsset == null)
                    {
                        itemAsset = new MainImageAssetItem("RoomModelFlag/",
                            modeIconName, true, false);
                    }

                    if (itemAsset != null)
                    {
                        itemAsset.Load(() =>
                        {
                            m_ModeIcon.mainTexture = itemAsset.TexObject;
                            // The mode name is set only after the icon finishes loading, so it
                            // stays empty until then.
                            m_ModeName.text = modeName;
                        });
                    }
                }

                int count = 0;
                int total = 0;
                // Ascending order groups sex 0 before sex 1, so the blue heads come before the red
                // ones.
                roomInfo.m_listPlayerSex.Sort(ComparePlayerList);
                if (roomInfo.m_listPlayerSex != null)
                {
                    for (int i = 0; i < roomInfo.m_listPlayerSex.Count; ++i)
                    {
                        string spr = "";
                        // A slot that holds null is skipped without advancing count, so the next
                        // player tries the same slot.
                        if (null != m_HeadSprites[count])
                        {
                            if (roomInfo.m_listPlayerSex[i] == 0)
                            {
                                total++;
                                spr = "y_player_blue";
                            }
                            else if (roomInfo.m_listPlayerSex[i] == 1)
                            {
                                total++;
                                spr = "y_player_red";
                            }

                            // A value other than 0 or 1 hides its slot but still uses it up, and
                            // it is not added to total.
                            m_HeadSprites[count].gameObject.SetActive(!string.IsNullOrEmpty(spr));
                            if (!string.IsNullOrEmpty(spr))
                            {
                                m_HeadSprites[count].spriteName = spr;
                            }

                            count++;
                        }
                    }
                }

                // Hides every head slot past the last one filled, clearing heads left from an
                // earlier room.
                for (int i = count; i < m_HeadSprites.Length; ++i)
                {
                    if (null != m_HeadSprites[i])
                    {
                        m_HeadSprites[i].gameObject.SetActive(false);
                    }
                }

                m_PlayerCount.text = string.Format("{0}/{1}", total.ToString(), roomInfo.m_nCapacity.ToString());
                // Full when total plus m_nCurCount reaches capacity plus the list length. With
                // total 3, m_nCurCount 3, capacity 6 and a list of 3 entries, 6 >= 9 is false, so
                // the room is open.
                isFull = total + roomInfo.m_nCurCount >= roomInfo.m_nCapacity + roomInfo.m_listPlayerSex.Count;
                SetItemState(true);
            }
        }

        public void SetItemState(bool p)
        {
            gameObject.SetActive(p);
        }

        int ComparePlayerList(int _a, int _b)
        {
            return _a.CompareTo(_b);
        }

        void OnClickBg(GameObject go)
        {
            EnterRoom();
        }

        void EnterRoom()
        {
            // The full check runs first, so a full room shows the tip even when the row is cleared
            // or has no window.
            if (!isFull)
            {
                if (m_IsValid && null != m_RoomWnd)
                {
                    // Always sends an empty password.
                    m_RoomWnd.EnterRoom(m_RoomId, "", m_hostRoleId, m_isHome);
                }
            }
            else
            {
                UIMessageMgr.ShowMessageTipsById("Room_IsFull");
            }
        }

        public void HideItem()
        {
        }
    }
}
