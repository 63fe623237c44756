/*
 * Shows one player's row in the fireworks result list. Init fills the labels and head from a
 * result record and the room's player data, then pops the row in with a scale tween. Winners,
 * listed in winIDs, get the caption sprite and the gem count, and everyone else shows 0 coins.
 */
using System.Collections.Generic;
using ClientData;
using Common;
using Room;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;


namespace Modules.UI
{
    public class UI_DreamIsLandFirePlayerResultInfo : MonoBehaviour
    {
        [SerializeField]
        private UILabel m_GetScoreNumLabel;

        [SerializeField]
        private HeadItem m_HeadItem;

        [SerializeField]
        private UILabel m_PlayerNameLabel;

        [SerializeField]
        private UISprite m_CaptionSpirit;

        [SerializeField]
        private UILabel m_IsSelfSpirit;

        [SerializeField]
        private UILabel m_GetCoinNumLabel;

        [SerializeField]
        private UILabel m_GetLuckValueLabel;

        private RoomPlayer roleInfo;

        /// <summary>
        /// Sex and head frame come from the current room's player entry. If the role is not in the
        /// room, they fall back to Boy and frame 0. Name, luck value and score come from the
        /// result.
        /// </summary>
        public void SetGetScoreInfo(int gemNum, uint roleId,DreamIslandFireWorkResult result, List<uint> winIDs)
        {
            m_IsSelfSpirit.gameObject.SetActive(roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID);
            m_CaptionSpirit.gameObject.SetActive(winIDs.Contains(roleId));
            RoomBase room = AppInterface.RoomModule.GetRoom();
            roleInfo = room.GetRoomPlayer(roleId);
            Sex_Type sex = roleInfo != null ? roleInfo.roomPlayer.sextype : Sex_Type.Boy;
            uint headFrame = roleInfo != null ? roleInfo.roomPlayer.FrameID : 0;
            m_HeadItem.InitInfo(roleId, sex, headFrame);
            string tempStr = result.m_strName;
            m_PlayerNameLabel.text =tempStr;
            m_GetCoinNumLabel.text = winIDs.Contains(roleId) ? gemNum.ToString() : "0";
            uint luckValue = result.m_nLuckyValue;
            m_GetLuckValueLabel.text = string.Format(Localization.Get("幸运值：{0}"), luckValue);
            uint score = result.m_nScore;
            m_GetScoreNumLabel.text = score.ToString();
        }


        /// <summary>
        /// Starts the row at scale zero and tweens it to full size over 0.3 seconds after
        /// delayTime. For example, a delay of 0.5 makes the row grow from 0.5 to 0.8 seconds.
        /// </summary>
        public void Init(float delayTime, int gem, uint roleId, DreamIslandFireWorkResult result,List<uint> winIDs)
        {
            SetGetScoreInfo(gem, roleId, result,winIDs);
            transform.localScale = Vector3.zero;
            gameObject.SetActive(true);
            UITweener tweenScale = TweenScale.Begin(gameObject, 0.3f, Vector3.one);
            tweenScale.method = UITweener.Method.EaseInOut;
            tweenScale.delay = delayTime;
        }

        public void SetReslutShow(bool show)
        {
            gameObject.SetActive(show);
        }
    }
}
