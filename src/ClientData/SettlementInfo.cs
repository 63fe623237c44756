/*
 * Holds dance settlement results. SettlementPlayer copies one player's judgment counts, grade,
 * score, place and love value from a DancingResult. SettlementInfo gathers the outcome, rewards
 * and the player list, copying each input list's items into its own list. SortPlayerList orders
 * players by place; in a couple dance, players with the same place are ordered by love value,
 * highest first.
 */
using System.Collections.Generic;
using Dance.MusicTool;
using JallaRa;
using JallaRa.Network.Utility;

namespace ClientData
{
	public class SettlementPlayer
	{
		public uint roleId;
		public byte rank;
		public eSettlementLevel level;
		public int score;
		
		public int perfectCount;
		public int greatCount;
		public int coolCount;
		public int badCount;
		public int missCount;
		public int comboCount;
		public ushort loveValue;
		
		public RoomPlayerData playerData;
		public Sex_Type sexType = Sex_Type.Both;
        public string name = "";

        public SettlementPlayer() { }

		public SettlementPlayer(DancingResult result, Sex_Type _sexType, string _name)
		{
			missCount = result.m_nMiss;
			badCount = result.m_nBad;
			coolCount = result.m_nCool;
			greatCount = result.m_nGreat;
			perfectCount = result.m_nPerfect;
			level = (eSettlementLevel) result.m_nGrade;
			score = result.m_nMark;
			comboCount = result.m_nMaxCombo;
			rank = result.m_nPlace;
			roleId = result.m_nRoleID;
			loveValue = result.m_nLoveHeart;
			sexType = _sexType;
			name = _name;
		}
	}

	public class SettlementInfo
	{
		public bool isWin;
		public eSettlementLevel selfLv;
		public uint gold;
		public uint exp;
	    public uint oldDCWscore;
	    public uint newDCWscore;
        public List<RewardItemElem> rewardList = new List<RewardItemElem>();
		public List<SettlementPlayer> listPlayer = new List<SettlementPlayer>();
		
		public uint dailyGold;
		public uint dailyExp;
		public uint dailyCouple;
		
		public MusicData musicData;
		public int idolTotalCallCount;
        public bool isCoupleDance;
		public ExpAdditionInfo m_ExpAdditionInfo;
        public int myScore
		{
			get
			{
				// A linear search for the local player's role id, returning 0 if the local player
				// is not in the list.
				for (int i = 0, icnt = listPlayer.Count; i < icnt; i++)
				{
					if (listPlayer[i].roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
					{
						return listPlayer[i].score;
					}
				}
				return 0;
			}
		}

		public SettlementInfo(bool isWin, eSettlementLevel selfLv, uint gold, uint exp, 
			List<RewardItemElem> rewardList, List<SettlementPlayer> list)
		{
			this.isWin = isWin;
			this.selfLv = selfLv;
			this.gold = gold;
			this.exp = exp;
			// A null reward list leaves rewardList empty, but the player list must be non-null.
			if (null != rewardList)
			{
				rewardList.ForEach(i => this.rewardList.Add(i));
			}
			list.ForEach(i => listPlayer.Add(i));
		}

        /// <summary>
        /// Same as the constructor above, but it also records the old and new scores.
        /// </summary>
        public SettlementInfo(bool isWin, eSettlementLevel selfLv, uint gold, uint exp, uint oldScore, uint newScore,
            List<RewardItemElem> rewardList, List<SettlementPlayer> list)
        {
            this.isWin = isWin;
            this.selfLv = selfLv;
            this.gold = gold;
            this.exp = exp;
            this.oldDCWscore = oldScore;
            this.newDCWscore = newScore;
            if (null != rewardList)
            {
                rewardList.ForEach(i => this.rewardList.Add(i));
            }
            list.ForEach(i => listPlayer.Add(i));
        }

        public void SortPlayerList()
        {
            listPlayer.Sort((a, b) =>
            {
                // Lower rank comes first, so rank 1 precedes rank 2. If ranks are equal in a
                // couple dance, love value 30 precedes 20. Outside a couple dance, equal ranks
                // compare as equal and keep no guaranteed order.
                return a.rank != b.rank || !isCoupleDance ? a.rank.CompareTo(b.rank) : b.loveValue.CompareTo(a.loveValue);
            });
        }
	}
}
