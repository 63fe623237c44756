/*
 * Drives one team's panel in a duet dance room. InitCell fills two head slots: the left one for
 * index 0 and the right one for any other index. Callers then push in round scores, progress and
 * love values. Scores add up in TeamScore. Love values are stored per slot and summed into
 * TeamLoveValue, which feeds the heart label, the heart fill ratio and the leading marker. A
 * refresh finds its slot by role position, by role ID or by the head's IsSelf flag, so both slots
 * must be initialised first, and a refresh that matches neither slot changes nothing.
 */
using UnityEngine;
using ClientData;
using JallaRa;
using JallaRa.Network.Utility;
using Dance;
using Modules.UI;

namespace Modules.UI
{
    public class UI_DuetDance_Team: MonoBehaviour
    {
        /// <summary>
        /// ShowQuitHalfwayTag only acts while this object is active.
        /// </summary>
        public GameObject Root;

        [SerializeField]
        UI_DancerHeadInfo leftHeads;
        [SerializeField]
        UI_DancerHeadInfo rightHeads;
        
        [SerializeField]
        GameObject leftExitTag;   // 左中途退出标记
        [SerializeField]
        GameObject rightExitTag;   // 右中途退出标记

        [SerializeField]
        UILabel lblHeartValue;
        [SerializeField]
        public UISprite spHeart;
        [SerializeField]
        UISprite spTeamBG;

        [SerializeField]
        GameObject leadingObj;   // 红色领先的动画框

        public int TeamScore { get; set; }

        /// <summary>
        /// Love values are kept per slot rather than added up, so a later report for the same
        /// player replaces that player's earlier value instead of counting twice.
        /// </summary>
        uint leftLoveValue    = 0;
        uint rightLoveValue   = 0;
        /// <summary>
        /// The sum of both slots; being uint, it wraps in the default unchecked context if the two
        /// values together exceed uint.MaxValue.
        /// </summary>
        public uint TeamLoveValue
        {
            get
            {
                return leftLoveValue + rightLoveValue;
            }
        }

        public ERoomTeamColor teamColor;

        /// <summary>
        /// Called once per team member. Every call also resets TeamScore, both quit tags, the
        /// leading marker and the heart fill, so the second call clears anything gathered after the
        /// first. The team colour and background come from whichever player was set last.
        /// </summary>
        public void InitCell(ClientData.RoomPlayerData playerData, int index)
        {
            // Compared with the player's roleId so that only the local player's name label gets
            // tinted.
            uint self = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;

            if (index == 0)
            {
                leftHeads.InitInfo(playerData);
                leftHeads.RolePos = playerData.rolePos;

                if (self == playerData.roleId)
                {
                    leftHeads.ChangeLabelColor(new Color32(255, 231, 74, 255));
                }
            }
            else
            {
                rightHeads.InitInfo(playerData);
                rightHeads.RolePos = playerData.rolePos;

                if (self == playerData.roleId)
                {
                    rightHeads.ChangeLabelColor(new Color32(255, 231, 74, 255));
                }

            }

            TeamScore = 0;
            leftExitTag.SetActive(false);
            rightExitTag.SetActive(false);
            leadingObj.SetActive(false);

            spHeart.fillAmount = 0f;

            teamColor = playerData.TeamColor;

            // Only the red team colour selects the first background; every other colour falls
            // through to the second.
            if (teamColor == ERoomTeamColor.ERoomTeamColor_Red)
            {
                spTeamBG.spriteName = "duet/bg_1";
            }
            else
            {
                spTeamBG.spriteName = "duet/bg_2";
            }
        }

        /// <summary>
        /// TeamScore adds score on every call, so calling twice with the same value counts it
        /// twice. A pos that matches neither slot is ignored.
        /// </summary>
        public void RefreshScore(byte pos, int score, int roundIndex)
        {
            if (leftHeads.RolePos == pos)
            {
                leftHeads.RefreshScoreValue(score);
                // Progress is the round index over the total round count, clamped to 0..1: round 3
                // of 12 gives 0.25, and any index past the total stays at 1.
                float progress = Mathf.Clamp01((roundIndex * 1f) / Common.AppInterface.DanceModule.DanceLogic.TotalDanceRound);
                leftHeads.RefreshProgressRatio(progress);

                TeamScore += score;
            }
            else if (rightHeads.RolePos == pos)
            {
                rightHeads.RefreshScoreValue(score);
                float progress = Mathf.Clamp01((roundIndex * 1f) / Common.AppInterface.DanceModule.DanceLogic.TotalDanceRound);
                rightHeads.RefreshProgressRatio(progress);

                TeamScore += score;
            }
        }

        /// <summary>
        /// Same accumulation as RefreshScore, but it targets whichever slot holds the local player;
        /// on a team without the local player nothing changes.
        /// </summary>
        public void RefreshSelfScore(int score)
        {
            if (leftHeads.IsSelf)
            {
                leftHeads.RefreshScoreValue(score);
                TeamScore += score;
            }
            else if (rightHeads.IsSelf)
            {
                rightHeads.RefreshScoreValue(score);
                TeamScore += score;
            }
        }

        public void RefreshSelfProgressRatio(int roundIndex)
        {
            if (leftHeads.IsSelf)
            {
                float progress = Mathf.Clamp01((roundIndex * 1f) / Common.AppInterface.DanceModule.DanceLogic.TotalDanceRound);
                leftHeads.RefreshProgressRatio(progress);
            }
            else if (rightHeads.IsSelf)
            {
                float progress = Mathf.Clamp01((roundIndex * 1f) / Common.AppInterface.DanceModule.DanceLogic.TotalDanceRound);
                rightHeads.RefreshProgressRatio(progress);
            }
        }

        /// <summary>
        /// Shows the leading marker only while this team's love sum is strictly greater than val,
        /// so a tie hides it. activeSelf is checked first so SetActive runs only when the state
        /// actually changes.
        /// </summary>
        public void CheckLeading(uint val)
        {
            if (TeamLoveValue > val)
            {
                if (!leadingObj.activeSelf)
                {
                    leadingObj.SetActive(true);
                }
            }
            else
            {
                if (leadingObj.activeSelf)
                {
                    leadingObj.SetActive(false);
                }
            }
        }

        /// <summary>
        /// While Root is inactive the call does nothing and the quit is not remembered for later. A
        /// role ID that matches both slots tags both.
        /// </summary>
        public void ShowQuitHalfwayTag(uint roleID)
        {
            if (Root.activeSelf)
            {
                if (leftHeads.RoleID == roleID)
                {
                    leftExitTag.SetActive(true);
                }

                if (rightHeads.RoleID == roleID)
                {
                    rightExitTag.SetActive(true);
                }
            }

        }

        /// <summary>
        /// Returns false when the local player is in neither slot, so the caller can tell whether
        /// this team took the value.
        /// </summary>
        public bool RefreshSelfLoveValue(uint val)
        {
            if (leftHeads.IsSelf)
            {
                leftLoveValue = val;
                lblHeartValue.text = TeamLoveValue.ToString();

                return true;
            }
            else if (rightHeads.IsSelf)
            {
                rightLoveValue = val;
                lblHeartValue.text = TeamLoveValue.ToString();

                return true;
            }

            return false;
        }

        /// <summary>
        /// Same as RefreshSelfLoveValue, but the slot is found by role ID; returns false when
        /// neither slot holds that role.
        /// </summary>
        public bool RefreshOtherLoveValue(uint roleID, uint val)
        {
            if (leftHeads.RoleID == roleID)
            {
                leftLoveValue = val;
                lblHeartValue.text = TeamLoveValue.ToString();

                return true;
            }
            else if (rightHeads.RoleID == roleID)
            {
                rightLoveValue = val;
                lblHeartValue.text = TeamLoveValue.ToString();

                return true;
            }

            return false;
        }
        /// <summary>
        /// Fill is the team sum over maxVal, clamped to 0..1: a sum of 30 against 120 fills a
        /// quarter, and any sum above maxVal shows full.
        /// </summary>
        public void RefreshSpLoveRatio(uint maxVal)
        {
            spHeart.fillAmount = Mathf.Clamp01((TeamLoveValue * 1f) / (maxVal * 1f));
        }

        /// <summary>
        /// True when the local player sits in either slot of this team.
        /// </summary>
        public bool IsSelfTeam()
        {
            return (leftHeads.IsSelf || rightHeads.IsSelf);
        }
    }
}
