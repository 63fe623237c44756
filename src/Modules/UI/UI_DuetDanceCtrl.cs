/*
 * Shows two team panels during a duet dance and sends score, love-value, mid-game quit and
 * love-fly messages to them. OnShow subscribes, sorts the dancers into team1 and team2, and starts
 * a five-second repeat of ChangeTeamPosition, which broadcasts the color of the leading team.
 * Love-fly cells are reused through a queue pool. OnHide removes the listeners.
 */
using System.Collections;
using System.Collections.Generic;
using ClientData;
using Common;
using Common.Messenger;
using Dance;
using UnityEngine;
using JallaRa.Network;
using JallaRa;
namespace Modules.UI
{
	public class UI_DuetDanceCtrl : MonoBehaviour
	{
		[SerializeField]
		private UI_DuetDance_Team team1;
		[SerializeField]
		private UI_DuetDance_Team team2;

		[SerializeField]
		private GameObject prefabLove;

		/// <summary>
		/// lovePools holds idle cells and loveList holds playing ones; a cell returns to the pool
		/// only when OnLoveAnimFinish finds it in loveList.
		/// </summary>
		private Queue<UI_Cell_LoveAnim> lovePools = new Queue<UI_Cell_LoveAnim>();
		private List<UI_Cell_LoveAnim> loveList = new List<UI_Cell_LoveAnim>();
		private GameObject loveParent;
		public bool IsShow = false;

		private ERoomTeamColor myTeamColor;

		public void OnShow()
		{
			IsShow = true;
			Messenger<byte, int, int>.AddListener("SyncRoomPlayerRoundScore", RefreshScoreByPos);
			Messenger<uint>.AddListener(ClientRoom.str_NotifyQuitHalfwayPlayer, this.OnQuitHalfwayPlayer);
			Messenger<uint, uint>.AddListener("RefreshSelfLoveValue", this.OnRefreshSelfLoveValue);
			Messenger<uint, uint, uint>.AddListener("RefreshPlayersLoveValue", this.OnRefreshPlayerLoveValue);
			Messenger<List<Vector3>>.AddListener("OnShowLoveFlyAnim", this.OnShowLoveFlyAnim);
			team1.Root.SetActive(false);
			team2.Root.SetActive(false);
			List<DancerController> dancerList = AppInterface.DanceModule.DanceLogic.DancersCtrl;
			for (int i = 0, length = dancerList.Count; i < length; i++)
			{
				// Records the local player's team color, which ChangeTeamPosition uses when the
				// teams are tied.
				if (dancerList[i].playerData.roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
				{
					myTeamColor = dancerList[i].playerData.TeamColor;
				}
				// With exactly two dancers, both go to team1 whatever their color; otherwise red
				// goes to team1 and every other color to team2. The slot is the list index modulo
				// 2, so indices 0 to 3 give slots 0, 1, 0, 1.
				if (dancerList[i].playerData.TeamColor == ERoomTeamColor.ERoomTeamColor_Red || dancerList.Count == 2)
				{
					if (!team1.Root.activeSelf)
					{
						team1.Root.SetActive(true);
					}
					team1.InitCell(dancerList[i].playerData, i % 2);
				}
				else
				{
					if (!team2.Root.activeSelf)
					{
						team2.Root.SetActive(true);
					}
					team2.InitCell(dancerList[i].playerData, i % 2);
				}
			}
			this.gameObject.SetActive(true);
			// ChangeTeamPosition runs at once and then every five seconds.
			this.InvokeRepeating("ChangeTeamPosition", 0.0f, 5.0f);
		}

		public void OnHide()
		{
			IsShow = false;
			Messenger<byte, int, int>.RemoveListener("SyncRoomPlayerRoundScore", RefreshScoreByPos);
			Messenger<uint>.RemoveListener(ClientRoom.str_NotifyQuitHalfwayPlayer, this.OnQuitHalfwayPlayer);
			Messenger<uint, uint>.RemoveListener("RefreshSelfLoveValue", this.OnRefreshSelfLoveValue);
			Messenger<uint, uint, uint>.RemoveListener("RefreshPlayersLoveValue", this.OnRefreshPlayerLoveValue);
			Messenger<List<Vector3>>.RemoveListener("OnShowLoveFlyAnim", this.OnShowLoveFlyAnim);
		}

		void OnQuitHalfwayPlayer(uint roleID)
		{
			team1.ShowQuitHalfwayTag(roleID);
			team2.ShowQuitHalfwayTag(roleID);
		}

		/// <summary>
		/// The score goes only to teams whose root is active.
		/// </summary>
		public void RefreshScoreByPos(byte pos, int score, int roundIndex)
		{
			if (team1.Root.activeSelf)
			{
				team1.RefreshScore(pos, score, roundIndex);
			}
			if (team2.Root.activeSelf)
			{
				team2.RefreshScore(pos, score, roundIndex);
			}
		}

		void onScoreChange(int score, int totalNoteScore)
		{
			team1.RefreshSelfScore(score);
			if (team2.Root.activeSelf)
			{
				team2.RefreshSelfScore(score);
			}
		}

		void RefreshSelfProgressRatio(int index)
		{
			team1.RefreshSelfProgressRatio(index);

			if (team2.Root.activeSelf)
			{
				team2.RefreshSelfProgressRatio(index);
			}
		}

		void OnRefreshSelfLoveValue(uint selfVal, uint maxVal)
		{
			// The first team that accepts the local value also takes the max ratio, then each team
			// compares its love value with the other's to decide who leads.
			if (team1.RefreshSelfLoveValue(selfVal))
			{
				team1.RefreshSpLoveRatio(maxVal);
			}
			else if (team2.RefreshSelfLoveValue(selfVal))
			{
				team2.RefreshSpLoveRatio(maxVal);
			}
			team1.CheckLeading(team2.TeamLoveValue);
			team2.CheckLeading(team1.TeamLoveValue);
		}

		void OnRefreshPlayerLoveValue(uint roleID, uint val, uint maxVal)
		{
			if (team1.RefreshOtherLoveValue(roleID, val))
			{
				team1.RefreshSpLoveRatio(maxVal);
			}
			else if (team2.RefreshOtherLoveValue(roleID, val))
			{
				team2.RefreshSpLoveRatio(maxVal);
			}
			team1.CheckLeading(team2.TeamLoveValue);
			team2.CheckLeading(team1.TeamLoveValue);
		}

		void OnShowLoveFlyAnim(List<Vector3> startList)
		{
			if (team1.IsSelfTeam())
			{
				PlayLoveFlyAnim(startList, team1.spHeart.cachedTransform.position);
			}
			else if (team2.IsSelfTeam())
			{
				PlayLoveFlyAnim(startList, team2.spHeart.cachedTransform.position);
			}
		}

		public void PlayLoveFlyAnim(List<Vector3> startList, Vector3 endPos)
		{
			if (loveParent == null)
			{
				// Pooled cells are created under the prefab's own parent.
				loveParent = prefabLove.transform.parent.gameObject;
			}
			for (int i = 0; i < startList.Count; i++)
			{
				UI_Cell_LoveAnim item = null;
				if (lovePools.Count > 0)
				{
					item = lovePools.Dequeue();
				}
				else
				{
					item = NGUITools.AddChild(loveParent, prefabLove).GetComponent<UI_Cell_LoveAnim>();
				}
				item.Play(startList[i], endPos, OnLoveAnimFinish);
				loveList.Add(item);
			}
		}

		void OnLoveAnimFinish(UI_Cell_LoveAnim cell)
		{
			if (loveList.Remove(cell))
			{
				lovePools.Enqueue(cell);
			}
		}

		/// <summary>
		/// Compares love value first and then score; if both are equal the local team's color is
		/// kept. For example, love 10 against 10 and score 500 against 300 picks team1's color.
		/// Nothing is broadcast while the combined score is 0.
		/// </summary>
		void ChangeTeamPosition()
		{
			ERoomTeamColor teamPos = myTeamColor;
			if (team1.TeamLoveValue > team2.TeamLoveValue)
			{
				teamPos = team1.teamColor;
			}
			else if (team1.TeamLoveValue < team2.TeamLoveValue)
			{
				teamPos = team2.teamColor;
			}
			else if (team1.TeamScore > team2.TeamScore)
			{
				teamPos = team1.teamColor;
			}
			else if (team1.TeamScore < team2.TeamScore)
			{
				teamPos = team2.teamColor;
			}
			if (team1.TeamScore + team2.TeamScore > 0)
			{
				Messenger<ERoomTeamColor>.Broadcast(ClientRoom.str_UpdateCouplePlayerPos, teamPos);
			}
		}
	}
}
