/*
 * Renders one leaderboard row from a RankItemData and picks a single-player or two-player layout
 * by the number of players in the row. Tapping the background asks the rank window to show the
 * row's model unless the row is already selected. Tapping a name does the same on an unselected
 * row, and on a selected row it opens the player board for that role. With isRefreshModel set, the
 * rank-1 row selects itself while being filled. RefreshItemBG repaints the background from the
 * item's isSelected flag.
 */
using UnityEngine;
using JallaRa;

namespace Modules.UI
{
    public class UI_Cell_DanceBall_Rank : MonoBehaviour
    {
        [SerializeField]
        private UISprite bg;

        [SerializeField]
        private GameObject singleNode;

        [SerializeField]
        private GameObject doubleNode;

        [Header("single")]
        [SerializeField]
        private UISprite singleRank;

        [SerializeField]
        private GameObject singleTextRank;

        [SerializeField]
        private UILabel singleLblRank;

        [SerializeField]
        private UILabel singleRoleName;

        [SerializeField]
        private HeadItem singleHeadItem;

        [SerializeField]
        private UILabel singleValue;

        [Header("double")]

        [SerializeField]
        private UISprite doubleRank;

        [SerializeField]
        private GameObject doubleTextRank;

        [SerializeField]
        private UILabel doubleLblRank;

        [SerializeField]
        private UILabel doubleRoleName1;

        [SerializeField]
        private HeadItem doubleHeadItem1;

        [SerializeField]
        private UILabel doubleRoleName2;

        [SerializeField]
        private HeadItem doubleHeadItem2;

        [SerializeField]
        private UILabel doubleValue;

        private ERankNumType currNumType;

        private ClientData.RankItemData rankItem;

        private UI_DanceBall_RankWnd rankWnd;

        /// <summary>
        /// Role IDs behind the two name labels; 0 skips the player board. otherRoleId is written
        /// only for two-player rows.
        /// </summary>
        private uint roleId;
        private uint otherRoleId;

        private GameObject obj;

        public GameObject cachedGameObject
        {
            get
            {
                if (null == obj) obj = this.gameObject;
                return obj;
            }
        }

        void Awake()
        {
            UIEventListener.Get(this.bg.gameObject).onClick = ClickBgObj;
            // Single rows and the first name of a double row share OnClickPlayer1, which reads
            // roleId.
            UIEventListener.Get(this.singleRoleName.gameObject).onClick = OnClickPlayer1;

            UIEventListener.Get(this.doubleRoleName1.gameObject).onClick = OnClickPlayer1;

            UIEventListener.Get(this.doubleRoleName2.gameObject).onClick = OnClickPlayer2;
        }

        /// <summary>
        /// Drops the references to the data and window when the cell is destroyed.
        /// </summary>
        private void OnDestroy()
        {
            rankItem = null;
            rankWnd = null;
        }

        /// <summary>
        /// Only an unselected row asks the window for its model, so repeated taps on the shown row
        /// do nothing.
        /// </summary>
        void ClickBgObj(GameObject go)
        {
            if (rankItem != null)
            {
                if (!rankItem.isSelected)
                {
                    rankWnd.ShowModel(rankItem.rowInfo);
                }
            }
        }

        /// <summary>
        /// On an unselected row a name tap selects the row instead of opening the board; a null
        /// rankItem goes straight to the board.
        /// </summary>
        void OnClickPlayer1(GameObject go)
        {
            if (rankItem != null)
            {
                if (!rankItem.isSelected)
                {
                    ClickBgObj(null);

                    return;
                }
            }

            if (roleId != 0)
            {
                UI_Chat_PlayerBoardWnd.CreateUI(roleId, UIFlag.ui_dance_ball_rank, null);
            }
        }

        void OnClickPlayer2(GameObject go)
        {
            if (rankItem != null)
            {
                if (!rankItem.isSelected)
                {
                    ClickBgObj(null);

                    return;
                }
            }

            if (otherRoleId != 0)
            {
                UI_Chat_PlayerBoardWnd.CreateUI(otherRoleId, UIFlag.ui_dance_ball_rank, null);
            }
        }

        public void InitInfo(ClientData.RankItemData rankItemData, UI_DanceBall_RankWnd rankWnd, bool isRefreshModel)
        {
            rankItem = rankItemData;
            this.rankWnd = rankWnd;

            var rankInfo = rankItemData.rowInfo;

            // Two or more players give Double, otherwise Single; the cast uses the numbers 2 and 1
            // as enum values.
            currNumType = (ERankNumType)(rankInfo.m_listPlayersInfo.Count > 1 ? 2 : 1);
            singleNode.SetActive(currNumType == ERankNumType.Single);
            doubleNode.SetActive(currNumType == ERankNumType.Double);

            switch (currNumType)
            {
                case ERankNumType.Single:
                    // Ranks below 4 use a sprite named from the rank, such as rank_2 for rank 2;
                    // higher ranks show the number in a label.
                    bool isSingleSprRank = rankInfo.m_nRank < 4;
                    singleRank.gameObject.SetActive(isSingleSprRank);
                    singleTextRank.SetActive(!isSingleSprRank);
                    if (isSingleSprRank)
                    {
                        singleRank.spriteName = string.Format("rank_{0}", rankInfo.m_nRank);
                    }
                    else
                    {
                        singleLblRank.text = rankInfo.m_nRank.ToString();
                    }
                    singleValue.text = rankInfo.m_nValue.ToString();

                    var infoSingle = rankInfo.m_listPlayersInfo[0];
                    roleId = infoSingle.m_Info.m_nRoleID;
                    singleRoleName.text = infoSingle.m_Info.m_strName;

                    singleHeadItem.InitInfo(infoSingle);
                    break;
                case ERankNumType.Double:
                    bool isDoubleSprRank = rankInfo.m_nRank < 4;
                    doubleRank.gameObject.SetActive(isDoubleSprRank);
                    doubleTextRank.SetActive(!isDoubleSprRank);
                    if (isDoubleSprRank)
                    {
                        doubleRank.spriteName = string.Format("rank_{0}", rankInfo.m_nRank);
                    }
                    else
                    {
                        doubleLblRank.text = rankInfo.m_nRank.ToString();
                    }
                    doubleValue.text = rankInfo.m_nValue.ToString();

                    // A count above 1 guarantees that indexes 0 and 1 exist; only the first two
                    // players are shown.
                    var infoDouble1 = rankInfo.m_listPlayersInfo[0];
                    roleId = infoDouble1.m_Info.m_nRoleID;
                    doubleRoleName1.text = infoDouble1.m_Info.m_strName;

                    doubleHeadItem1.InitInfo(infoDouble1);

                    var infoDouble2 = rankInfo.m_listPlayersInfo[1];
                    otherRoleId = infoDouble2.m_Info.m_nRoleID;
                    doubleRoleName2.text = infoDouble2.m_Info.m_strName;

                    doubleHeadItem2.InitInfo(infoDouble2);
                    break;
                case ERankNumType.None:
                    break;
            }
            cachedGameObject.SetActive(true);
            // Both operands of & are evaluated; the row auto-selects only when it is rank 1 and
            // isRefreshModel is set, and ClickBgObj still skips it if it is already selected.
            if ((1 == rankInfo.m_nRank) & isRefreshModel)
            {
                ClickBgObj(cachedGameObject);
            }
        }

        /// <summary>
        /// Call after the selection changes; nothing happens before InitInfo has set rankItem.
        /// </summary>
        public void RefreshItemBG()
        {
            if (rankItem != null)
            {
                this.bg.spriteName = rankItem.isSelected ? "bg_rank_cell_select" : "bg_rank_cell";
            }
        }
    }
}
