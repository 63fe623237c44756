/*
 * Shows one dancer's head card: name, score, rank and a progress percentage. InitInfo fills it
 * from a room player entry, marks it as the local player's by comparing role IDs, and resets score
 * and progress. After that, RefreshScoreValue, RefreshRank and RefreshProgressRatio update the
 * labels, and PlayMoveAnim slides the card.
 */
using UnityEngine;

namespace Modules.UI
{
    /// <summary>
    /// 舞会玩家的信息--快速模式 （这里直接挂载 Dance_Player_Info）
    /// </summary>
    public class UI_DancerHeadInfo : MonoBehaviour
    {
        public bool IsSelf = false;

        public UILabel lbl_Name;

        [SerializeField]
        private UILabel label_Rank;

        public UILabel lbl_Score;

        public int CurrentScore;

        [SerializeField]
        private UILabel lbl_Ratio;

        [HideInInspector]
        public uint RoleID;

        [HideInInspector]
        public int rankPos;

        public int RolePos = 0;

        #region private 属性
        GameObject m_Obj;
        #endregion

        private float currMaxRatio = 0f;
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
            cachedGameObject.SetActive(true);

            RoleID = data.roleId;

            // The local player is found by matching the entry's role ID against the client
            // player's role ID.
            IsSelf = data.roleId == ClientData.ClientPlayer.Singleton.RoleInfo.RoleID;

            lbl_Name.text = data.roleName;
            lbl_Score.text = "0";
            CurrentScore = 0;

            // rankPos starts at the inspector-set RolePos, but the local player's card always gets
            // -1.
            rankPos = RolePos;

            if (IsSelf)
            {
                rankPos = -1;
                // The red background is applied only if a UISprite sits on this same object; other
                // cards keep their current sprite.
                var bgAtla = GetComponent<UISprite>();
                if (bgAtla != null)
                    bgAtla.spriteName = "new/list_red";
            }

            // The maximum is cleared before the call so that 0 passes the >= check and the label
            // shows "0%".
            currMaxRatio = 0f;
            RefreshProgressRatio(0f);
        }

        public void RefreshRank(int _data)
        {
            if (label_Rank != null)
                label_Rank.text = _data.ToString();
        }

        public void RefreshScoreValue(int score)
        {
            CurrentScore = score;
            lbl_Score.text = score.ToString();
        }

        public void PlayMoveAnim(Vector3 pos)
        {
            // The 0.3-second move runs only while the card is active.
            if (cachedGameObject.activeSelf)
            {
                TweenPosition.Begin(cachedGameObject, 0.3f, pos);
            }
        }

        public void RefreshProgressRatio(float ratio)
        {
            // Progress only ever rises. For 0.42 the label shows "42%". A later 0.30 is ignored,
            // and 1.3 is clamped to "100%". Nothing happens when no ratio label is assigned.
            if (ratio >= currMaxRatio && lbl_Ratio != null)
            {
                currMaxRatio = Mathf.Clamp01(ratio);
                lbl_Ratio.text = string.Format(strFormatRatio, (int)(currMaxRatio * 100));
            }
        }

        public void ClearTex()
        {
        }
        #endregion

        public void ChangeLabelColor(Color32 col)
        {
            lbl_Name.color = col;
            lbl_Score.color = col;
        }
    }
}
