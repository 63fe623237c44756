/*
 * Shows one player's card for the star-boss view: name, score, rank and progress percentage on a
 * red background for the local player or a blue one for others. It also has a cooldown fill
 * sprite. InitInfo resets the card, registers OnCDOver as the fill tween's finish callback and
 * hides the fill. PlayCDAnim shows and restarts the fill, and OnCDOver or HideCDAnim hides it
 * again. ClearTex resets the score and releases the held icon element.
 */
using UnityEngine;

namespace Modules.UI
{
    /// <summary>
    /// 舞会玩家的信息--快速模式 （这里直接挂载 Dance_Player_Info）
    /// </summary>
    public class UI_DancerHeadInfo_StarBoss : MonoBehaviour
    {
        public bool IsSelf = false;

        [SerializeField]
        private TweenSpritFill m_SpriteFillCD;

        [SerializeField]
        private UILabel lbl_Name;

        public UILabel lbl_Score;

        [SerializeField]
        private UILabel lbl_Rank;

        [SerializeField]
        private UILabel lbl_Ratio;

        public int playerScore;

        [HideInInspector]
        public uint RoleID;

        [SerializeField]
        private UISprite sp_BG;

        public int rankPos;

        public int RolePos = -1;

        #region private 属性
        GameObject m_Obj;
        #endregion
        private float currMaxRatio = 0f;

        /// <summary>
        /// Icon asset element that ClearTex destroys; the reference is cleared so a later call does
        /// nothing.
        /// </summary>
        Common.MainImageAssetItem m_IconElem;
        private const string strFormatRatio = "{0:D}%";

        #region public get

        public GameObject cachedGameObject
        {
            get
            {
                if (m_Obj == null)
                {
                    m_Obj = gameObject;
                }
                return m_Obj;
            }
        }

        #endregion

        #region public

        /// <summary>
        /// 初始化玩家的信息
        /// </summary>
        /// <param name="data"></param>
        public void InitInfo(ClientData.RoomPlayerData data)
        {
            playerScore = 0;
            RoleID = data.roleId;
            // The local player's card is the one whose role ID matches the client player's role
            // ID.
            IsSelf = data.roleId == ClientData.ClientPlayer.Singleton.RoleInfo.RoleID;
            lbl_Name.text = data.roleName;
            lbl_Score.text = "0";

            cachedGameObject.SetActive(true);

            // The finish callback is registered on each InitInfo, and the fill is hidden until
            // PlayCDAnim shows it.
            m_SpriteFillCD.SetOnFinished(OnCDOver);
            m_SpriteFillCD.cachedSprite.cachedGameObject.SetActive(false);

            // rankPos takes RolePos, which defaults to -1, and the local player's card always gets
            // -1.
            rankPos = RolePos;

            if (IsSelf)
            {
                rankPos = -1;
                sp_BG.spriteName = ("new/list_red");
            }
            else
            {
                sp_BG.spriteName = "new/list_blue";
            }

            // Resetting the maximum first lets 0 pass the >= check, so the label reads "0%".
            currMaxRatio = 0f;
            RefreshProgressRatio(currMaxRatio);
        }

        public void RefreshProgressRatio(float ratio)
        {
            // The percentage only goes up: 0.5 shows "50%", a later 0.4 is ignored, and values
            // above 1 are clamped to "100%". Unlike the other head card, this one does not check
            // lbl_Ratio for null.
            if (ratio >= currMaxRatio)
            {
                currMaxRatio = Mathf.Clamp01(ratio);
                lbl_Ratio.text = string.Format(strFormatRatio, (int)(currMaxRatio * 100));
            }
        }

        /// <summary>
        /// Copies a score into the label and into playerScore.
        /// </summary>
        private void OnScoreChange(int _data, int totalNoteScore)
        {
            lbl_Score.text = _data.ToString();
            this.playerScore = _data;
        }

        public void RefreshInfoState()
        {
        }

        public void RefreshRank(int _data)
        {
            lbl_Rank.text = _data.ToString();
        }

        public void RefreshScoreValue(int score)
        {
            playerScore = score;
            lbl_Score.text = playerScore.ToString();
        }

        /// <summary>
        /// The fill is shown, rewound and given the new duration before it plays. When it finishes,
        /// OnCDOver hides it again.
        /// </summary>
        public void PlayCDAnim(uint skillID, float duration)
        {
            m_SpriteFillCD.cachedSprite.cachedGameObject.SetActive(true);
            m_SpriteFillCD.ResetToBeginning();
            m_SpriteFillCD.duration = duration;
            m_SpriteFillCD.PlayForward();
        }

        void OnCDOver()
        {
            m_SpriteFillCD.cachedSprite.cachedGameObject.SetActive(false);
        }

        /// <summary>
        /// Hides the fill at once, without waiting for the tween to finish.
        /// </summary>
        public void HideCDAnim()
        {
            m_SpriteFillCD.cachedSprite.cachedGameObject.SetActive(false);
        }

        /// <summary>
        /// 清理纹理
        /// </summary>
        public void ClearTex()
        {
            // The score resets here as well as in InitInfo.
            playerScore = 0;

            if (m_IconElem != null)
            {
                m_IconElem.Destroy();
                m_IconElem = null;
            }
        }

        #endregion

        public void PlayMoveAnim(Vector3 pos)
        {
            // The 0.3-second move tween starts only while the card is active.
            if (cachedGameObject.activeSelf)
            {
                TweenPosition.Begin(cachedGameObject, 0.3f, pos);
            }
        }
    }
}
