/*
 * Fills one row of the results list for a single player: background, name, score, level sprite,
 * per-judgement counts, rank, avatar, a spirit badge when there were no misses, and the love value
 * in couple mode. The results window calls InitInfo for each player and pairs AddListener with
 * RemoveListener around showing. While registered, the "OnSettlementToggle" broadcast switches the
 * row between its base-info node and its label node. The add-friend button sends a request using
 * the player data stored by the last InitInfo call.
 */
namespace Modules.UI
{
	using UnityEngine;
	using ClientData;
	using JallaRa;
	using JallaRa.Network.Utility;
	using Common.Messenger;

	/// <summary>
	/// 单个游戏结算cell
	/// </summary>
	public class UI_SettlementCellInfo : MonoBehaviour
	{
		[SerializeField]
		private UISprite m_BgSp;
		[SerializeField]
		private UILabel m_NameLbl;
		[SerializeField]
		private UILabel m_ScoreLbl;
		[SerializeField]
		private UISprite m_LvSp;
		[SerializeField]
		private GameObject addFriendBtn;
		[SerializeField]
		private UILabel s_perfectLbl;
		[SerializeField]
		private UILabel perfect;
		[SerializeField]
		private UILabel great;
		[SerializeField]
		private UILabel cool;
		[SerializeField]
		private UILabel missLbl;
		[SerializeField]
		private UILabel comboLbl;
		[SerializeField]
		private GameObject lblNode;
		[SerializeField]
		private GameObject baseInfoNode;
		[SerializeField]
		private UITexture m_icon;//头像
		[SerializeField]
		private UILabel m_labelRank;//显示名次

		[HideInInspector]
		public TweenPosition m_TweenPos;
		[HideInInspector]
		public uint m_RoleId;

		//精灵球
		[SerializeField]
		private GameObject APSpirit;
		[SerializeField]
		private GameObject ACSpirit;
		//情侣舞恋爱值
		[SerializeField]
		private UISprite spLove;
		[SerializeField]
		private UILabel lblLoveValue;

		/// <summary>
		/// Private copy of the role id used by the friend request; m_RoleId holds the same value
		/// for outside readers.
		/// </summary>
		uint roleId;
		void Awake()
		{
			// Bound once in Awake, so a cell refilled for another player needs no rebinding; the
			// handler reads the stored player data at click time.
			UIEventListener.Get(addFriendBtn).onClick = OnClickAddFriendBtn;
		}
		/// <summary>
		/// 设置信息
		/// </summary>
		/// <param name="data"></param>
		/// <param name="isCoupleDance"></param>
		public void InitInfo(SettlementPlayer data, bool isCoupleDance)
		{
			currPlayerData = data;
			//设置id
			this.roleId = data.roleId;
			m_RoleId = data.roleId;

			// In couple mode the background follows team colour (blue gets sprite_reward2, red
			// gets sprite_reward4), and any other colour keeps whatever sprite was set before.
			if (isCoupleDance)
			{
				if(data.playerData.TeamColor == JallaRa.ERoomTeamColor.ERoomTeamColor_Blue)
				{
					m_BgSp.spriteName = "sprite_reward2";
				}
				else if(data.playerData.TeamColor == JallaRa.ERoomTeamColor.ERoomTeamColor_Red)
				{
					m_BgSp.spriteName = "sprite_reward4";
				}
			}
			else
			{
				// Outside couple mode the local player's own row gets sprite_reward2 and every
				// other row gets sprite_reward3.
				m_BgSp.spriteName = data.roleId == CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID ? "sprite_reward2" : "sprite_reward3";
			}
			// 设置文本
			m_NameLbl.text = data.name;
			m_ScoreLbl.text = data.score.ToString();

			// 设置等级
			m_LvSp.spriteName = data.level.ToString();

			m_TweenPos = gameObject.GetComponent<TweenPosition>();

			// 隐藏加好友按钮
			addFriendBtn.SetActive(!(data.roleId == CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID));

			s_perfectLbl.text = "S.Perfect " + data.perfectCount;
			perfect.text = "Perfect " + data.greatCount;
			great.text = "Great " + data.coolCount;
			cool.text = "Cool " + data.badCount;
			missLbl.text = "Miss " + data.missCount;
			comboLbl.text = "Combo " + data.comboCount;

			// 设置头像
			Common.PhotoLoadHelp.instance.LoadPhotoHeadItem(CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.SereverID, data.roleId
				, data.sexType
				, (_data) => 
				{
					if (_data != null)
					{
						m_icon.mainTexture = _data.texture;
					}
				});

            // 显示cell
            SetWidgetState(true);
			// Each InitInfo resets the row to its base-info view, so a row refilled while the
			// toggle is off still shows base info until the next broadcast.
			gameObject.SetActive(true);

			//排名
			m_labelRank.text = data.rank.ToString();
			// Both badges are cleared first so a reused cell does not keep a badge from an earlier
			// player.
			APSpirit.SetActive(false);
			ACSpirit.SetActive(false);

			// With zero misses, APSpirit shows when coolCount and badCount are also zero,
			// otherwise ACSpirit; e.g. miss 0 and cool 2 gives ACSpirit, while any miss shows
			// neither.
			if (data.missCount == 0)
			{
				if (data.coolCount == 0 && data.badCount == 0)
				{
                    APSpirit.SetActive(true);
                }
				else
				{
					ACSpirit.SetActive(true);
				}
			}

			// The love sprite and its value only appear in couple mode.
			if (isCoupleDance)
			{
				spLove.cachedGameObject.SetActive(true);
				lblLoveValue.text = data.loveValue.ToString();
			}
			else
			{
				spLove.cachedGameObject.SetActive(false);
			}
		}

		private SettlementPlayer currPlayerData;

		/// <summary>
		/// Uses the role id, sex and name stored by the most recent InitInfo.
		/// </summary>
		private void OnClickAddFriendBtn(GameObject go)
		{
            //发送加为好友的消息
            CSingleton<ClientData.ClientFriend>.Singleton.FriendApply(roleId, currPlayerData.sexType, currPlayerData.name);
        }

		/// <summary>
		/// 设置基础信息是否显示
		/// </summary>
		/// <param name="isBaseInfo"></param>
		private void SetWidgetState(bool isBaseInfo)
		{
			// The two nodes are always opposite: true shows base info, false shows the
			// judgement-count labels.
			baseInfoNode.SetActive(isBaseInfo);
			lblNode.SetActive(!isBaseInfo);
		}
		/// <summary>
		/// 注册消息
		/// </summary>
		public void AddListener()
		{
            // Must be paired with RemoveListener; the results window registers in OnShowWnd and
            // removes in OnHideWnd.
            Messenger<bool>.AddListener("OnSettlementToggle", OnToggle);
		}
		/// <summary>
		/// 取消注册消息
		/// </summary>
		public void RemoveListener()
		{
            Messenger<bool>.RemoveListener("OnSettlementToggle", OnToggle);
		}

		/// <summary>
		/// _data is the toggle value the window broadcasts.
		/// </summary>
		private void OnToggle(bool _data)
		{
			SetWidgetState(_data);
		}
	}
}
