/*
 * Renders one seat card for the game window, either an occupied seat with a player's head, name
 * and seat number, or an empty seat with an invite button. The owning window calls one of the
 * three InitInfo overloads for each card and later enlarges or restores it with Bigger and Normal.
 * In ConheartPlaying a card subscribes to ClientDreamIsLand.CountDownHandle. When the countdown
 * names its role, the card drains m_slider over countNumber seconds and then sends
 * SendMsgDreamIsLinkOpen(0); OnClear removes that subscription and stops the timer.
 */
using ClientData;
using System.Collections;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_DILandGamePlayerInfo : MonoBehaviour
    {
        #region 组建引用
        [SerializeField] GameObject btnInvite;
        [SerializeField] GameObject hostInfos;
        [SerializeField] GameObject CaptionIcon;
        [SerializeField] GameObject m_ready;
        [SerializeField] UISprite m_slider;
        [SerializeField] HeadItem m_headItem;
        [SerializeField] UILabel m_lblName;
        [SerializeField] UILabel m_lblNumber;        
        [SerializeField] UILabel m_lblInviteNumber;
        #endregion

        #region 变量初始化
        /// <summary>
        /// Countdown length in seconds passed to IESlider.
        /// </summary>
        float countNumber = 30f;
        uint roleid;
        /// <summary>
        /// Room entry for roleid; the first InitInfo overload leaves it null when the player is
        /// missing from the room, and GetPlayerInfo reads through it.
        /// </summary>
        Room.RoomPlayer roleInfo;
        eGamesType gamesType; 
        #endregion

        #region 接口
        public uint RoleID
        {
            get { return roleid; }
        }

        /// <summary>
        /// If the role is not in the room, the card falls back to an empty invite slot, but roleid
        /// still keeps the passed ID.
        /// </summary>
        public void InitInfo(int index, uint roleID, Sex_Type sex, string roleName, eGamesType gamesType,uint FrameIndex=0)
        {
            roleid = roleID;
            Room.RoomBase room = Common.AppInterface.RoomModule.GetRoom();
            roleInfo = room.GetRoomPlayer(roleID);
            if (roleInfo != null)
            {
                m_headItem.InitInfo(roleID, sex, FrameIndex);
                m_lblName.text = roleName;
                
                ShowPlayerButtons(index, gamesType);
            }
            else
            {
                InitInfo(index, gamesType);
            }
            
        }

        /// <summary>
        /// Unlike the overload above, this one takes name and sex from the room entry without a
        /// null check, so the role must be in the room; the head frame index is always 0.
        /// </summary>
        public void InitInfo(int index, uint roleID, eGamesType gamesType)
        {
            ShowPlayerButtons(index, gamesType);
            roleid = roleID;
            Room.RoomBase room = Common.AppInterface.RoomModule.GetRoom();
            roleInfo = room.GetRoomPlayer(roleID);
            m_headItem.InitInfo(roleID, roleInfo.roomPlayer.sextype, 0);
            m_lblName.text = roleInfo.roomPlayer.roleName;
            Debug.Log(roleInfo.roomPlayer.roleName);
        }

        /// <summary>
        /// Empty-seat form: shows the invite button, hides the player details, writes the seat
        /// number and enlarges the card. gamesType is stored for OnClickinvite, and roleid is left
        /// unchanged.
        /// </summary>
        public void InitInfo(int number,eGamesType gamesType)
        {
            if (btnInvite)
            {
                btnInvite.SetActive(true);
                UIEventListener.Get(btnInvite).onClick = OnClickinvite;
            }
            if (hostInfos)
            {
                hostInfos.SetActive(false);
            }           
            if (CaptionIcon)
            {
                CaptionIcon.SetActive(false);
            }
            if (m_ready)
            {
                m_ready.SetActive(false);
            }
            m_lblInviteNumber.text = number.ToString();
            Bigger();
            this.gamesType = gamesType;
        }

        private void ShowPlayerButtons(int index, eGamesType gamesType)
        {
            this.gamesType = gamesType;
            // flag shows the ready marker in both inviting modes and hides it in ConheartPlaying
            // and any other mode.
            bool flag = false;
            switch (gamesType)
            {
                case eGamesType.ConheartPlaying:
                    // Keeps a single handler per card until OnClear removes it.
                    CSingleton<ClientDreamIsLand>.Singleton.CountDownHandle -= OnCountDown;
                    CSingleton<ClientDreamIsLand>.Singleton.CountDownHandle += OnCountDown;
                    flag = false;
                    break;
                case eGamesType.ConheartInviting:
                    flag = true;
                    break;
                case eGamesType.SharkInviting:
                    flag = true;
                    break;
            }
            if (btnInvite)
            {
                btnInvite.SetActive(false);
            }
            if (hostInfos)
            {
                hostInfos.SetActive(true);
            }
            
            if (CaptionIcon)
            {
                // Seat 1 is the captain seat and gets the captain icon and the enlarged scale;
                // every other seat is normal size.
                CaptionIcon.SetActive(index == 1);
            }
            if (m_ready)
            {
                m_ready.SetActive(flag);
            }
            if (m_lblNumber)
            {
                m_lblNumber.text = index.ToString();
            }
            if (index == 1)
            {
                Bigger();
            }
            else
            {
                Normal();
            }
        }
        #endregion
        #region 邀请房间
        private void OnClickinvite(GameObject btn)
        {
            // The invite kind follows the stored game type, and any mode other than the two
            // inviting ones falls back to PullHands.
            switch (gamesType)
            {
                case eGamesType.ConheartInviting:
                    UI_DreamIsLand_Invite.Create(EDreamIslandInviteType.EDreamIslandInviteType_GameLink);
                    break;
                case eGamesType.SharkInviting:
                    UI_DreamIsLand_Invite.Create(EDreamIslandInviteType.EDreamIslandInviteType_GameBite);
                    break;
                default:
                    UI_DreamIsLand_Invite.Create(EDreamIslandInviteType.EDreamIslandInviteType_PullHands);
                    break;
            }
        }

        #endregion

        #region 倒计时

        public void OnCountDown(uint roleID)
        {
            // Every subscribed card receives each countdown broadcast and reacts only to its own
            // role. Restarting stops any running timer first.
            if (roleID != roleid) return;
            if (m_slider)
            {
                m_slider.gameObject.SetActive(true);
            }
            if (gamesType == eGamesType.ConheartPlaying)
            {
                StopAllCoroutines();
                StartCoroutine(IESlider(countNumber));
            }
        }

        /// <summary>
        /// Fill goes linearly from 1 to 0, so at 15 s of 30 it is 0.5. Once the full time has
        /// passed, it sends SendMsgDreamIsLinkOpen(0).
        /// </summary>
        IEnumerator IESlider(float time)
        {
            float t = 0;
            while (t < time)
            {
                m_slider.fillAmount = Mathf.Lerp(1f, 0f, t / time);
                yield return null;
                t += Time.deltaTime;
            }
            CSingleton<ClientDreamIsLand>.Singleton.SendMsgDreamIsLinkOpen(0);
        } 
        #endregion

        /// <summary>
        /// Showing a card reruns OnCountDown for its own role, which restarts the timer in
        /// ConheartPlaying.
        /// </summary>
        public void Show(bool isShow)
        {
            gameObject.SetActive(isShow);
            if (isShow)
            {
                OnCountDown(roleid);
            }
        }

        public RoomPlayerData GetPlayerInfo()
        {
            return roleInfo.roomPlayer;
        }

        public void OnClear()
        {
            CSingleton<ClientDreamIsLand>.Singleton.CountDownHandle -= OnCountDown;
            StopAllCoroutines();
        }

        public void Bigger()
        {
            // Scale 1.15 marks the captain seat, an empty invite slot or the player whose turn it
            // is.
            transform.localScale = new Vector3(1.15f, 1.15f);
        }

        public void Normal()
        {
            transform.localScale = Vector3.one;
        }

        public void SetNameColor(string color)
        {
            // color is used as the format string with the current name as argument 0, so it needs
            // a {0} placeholder; each call wraps the already formatted text again.
            m_lblName.text = string.Format(color, m_lblName.text);
        }
        
    }

    /// <summary>
    /// Holds four scene references and has no behaviour of its own.
    /// </summary>
    public class SharkModel
    {
        public GameObject gameNumber;
        public Animation Mhd_Anim;
        public GameObject YaChiObj;
        public GameObject Twinkle;
    }
}
