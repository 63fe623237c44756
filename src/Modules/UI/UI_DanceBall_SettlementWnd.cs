/*
 * Shows the dance-ball results screen from a SettlementInfo that Create passes as the window's
 * extra data. OnShowWnd fills everything in one pass. It sums the players' scores, reads the
 * chosen song and level from the current room for the title and stars, and puts the local player
 * in the first player slot. It then appends gold and experience to the reward list, builds one
 * reward cell per entry and prints the daily limits read from system config. CloseWindow restores
 * the dance-ball room's main UI and broadcasts a close message before the base close runs.
 */
using ClientData;
using Common;
using Room;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
	public class UI_DanceBall_SettlementWnd : UI_VagueBackgroundWnd
	{
		[SerializeField]	private UITextureEx texBg;
		[SerializeField]	private UITextureEx texBgScore;
		[SerializeField]	private UIGrid gridStar;
		[SerializeField]
		private GameObject cellStar;
		[SerializeField]	private UILabel lblMusicName;
		[SerializeField]	private UILabel lblSocre;
		[SerializeField]	private UISprite spritMark;
		[SerializeField]
		private UI_Cell_DanceBall_SettlePlayerInfo[] players;
		[SerializeField]	private UIGrid gridReward;
		[SerializeField]
		private GameObject cellReward;
		[SerializeField]
		private GameObject love;
		[SerializeField]
		private UILabel loveValue;
		[SerializeField]
		private UILabel limitCoinValue;
		[SerializeField]
		private UILabel limitExpValue;
		[SerializeField]
		private UILabel limitLoveValue;
		[SerializeField] GameObject m_ExpLblBtn;
		[SerializeField] UILabel m_ExpLblTips;

		/// <summary>
		/// Kept from OnShowWnd so the experience button handler can pass the same addition info on.
		/// </summary>
		SettlementInfo settlementInfo;

		public static void Create(SettlementInfo info)
		{
			// Opens the window synchronously under ui_dance_ball; info travels as the extra data
			// that OnShowWnd casts back to SettlementInfo.
			UIManager.ShowUISync(UIFlag.ui_dance_ball, UIFlag.ui_dance_ball_settlement,UIFlag.none,false, info);
		}

		protected override UIFlag UIFlag
		{
			get { return UIFlag.ui_dance_ball_settlement; }
		}

		public override void InitWndOnAwake()
		{
			base.InitWndOnAwake();
			if (m_ExpLblBtn != null)
			{
				UIEventListener.Get(m_ExpLblBtn).onClick = OnClickExpLblBtn;
			}
		}

		public override void OnShowWnd(UIWndData wndData)
		{
			base.OnShowWnd(wndData);
			settlementInfo = wndData.ExData as SettlementInfo;

			//背景
			texBg.SetMainTexture("DanceBall/", "bg_dance_ball_sett", true, false);
			texBgScore.SetMainTexture("DanceBall/", "bg_dancel_ball_sett_score", true, false);
			//分数
			int score = 0;
			// The shown score is the team total, e.g. players with 1200 and 800 give 2000.
			for (int i = 0, imax = settlementInfo.listPlayer.Count; i < imax; i++)
			{
				score += settlementInfo.listPlayer[i].score;
			}
			//页面标题
			uint songId = ClientRoom.Singleton.CurrRoomInfo.chooseSongId;
			ClientData.SongLevel songLevel = ClientRoom.Singleton.CurrRoomInfo.chooseGameLevel;
			var music = Config_t_music.Singleton.GetConfigById(songId);
			lblMusicName.text = music.f_Name_old;
			lblSocre.text = score.ToString();
			// The star count for the chosen level comes back as text and is parsed to a byte; a
			// non-numeric value makes byte.Parse throw.
			byte starNum = byte.Parse(music.GetStar(songLevel));
			//难度
			for (byte j = 0; j < starNum; j++)
			{
				NGUITools.AddChild(gridStar.gameObject, cellStar).SetActive(true);
			}
			// Shifts the grid left by 25 for each star past the first at a fixed height of 180,
			// e.g. 3 stars give x = -50 and one star gives 0.
			gridStar.transform.localPosition = new Vector3(-25 * (starNum - 1), 180, 0);
			gridStar.Reposition();
			//评分
			spritMark.spriteName = settlementInfo.selfLv.ToString().ToLowerInvariant();

			//玩家位置
			uint selfRoleId = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
			SettlementPlayer selfSettlePlayer = settlementInfo.listPlayer.Find((SettlementPlayer s) => { return s.roleId == selfRoleId; });
			for (int i = 0, imax = players.Length; i < imax; i++)
			{
				// Slot 0 gets the local player, and every later slot gets the first player whose
				// role ID differs, so with two slots the partner fills slot 1. A slot whose lookup
				// finds nobody is left untouched.
				SettlementPlayer settlePlayer = i == 0 ? selfSettlePlayer : settlementInfo.listPlayer.Find((SettlementPlayer s) => { return s.roleId != selfRoleId; });
				if (settlePlayer != null)
				{
					players[i].InitInfo(settlePlayer.roleId, settlePlayer.sexType, settlePlayer.playerData.FrameID, settlePlayer.playerData.roleName,
						settlePlayer.score, settlePlayer.comboCount, settlePlayer.perfectCount, settlePlayer.greatCount, settlePlayer.coolCount, settlePlayer.badCount, settlePlayer.missCount);
				}
			}

			//剩余遗憾数量更新
			CSingleton<ClientDanceBall>.Singleton.SendMsgDancePartyRecord();

			//奖励
			RewardItemElem rewardGold = new RewardItemElem();
			rewardGold.m_nItemID = Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.Gold);
			rewardGold.m_nCount = (uint)settlementInfo.gold;
			// Gold and experience are appended to the info's own reward list, so they show after
			// any item rewards already in it.
			settlementInfo.rewardList.Add(rewardGold);
			RewardItemElem rewardExp = new RewardItemElem();
			rewardExp.m_nItemID = Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.Exp);
			rewardExp.m_nCount = settlementInfo.exp;
			settlementInfo.rewardList.Add(rewardExp);
			for (int i = 0, imax = settlementInfo.rewardList.Count; i < imax; i++)
			{
				NGUITools.AddChild(gridReward.gameObject, cellReward).GetComponent<UI_Cell_ItemReward>().ShowUI(settlementInfo.rewardList[i]);
			}
			gridReward.Reposition();
			// The love row and its +N text appear only when the local player's love value is
			// nonzero.
			love.SetActive(selfSettlePlayer.loveValue != 0);
			if (selfSettlePlayer.loveValue != 0)
			{
				loveValue.text = string.Format("+{0}", selfSettlePlayer.loveValue);
			}
			//显示提示
			uint goldLimit = uint.Parse(Config_t_system_config.Singleton.GetConfig(103).f_value);
			uint expLimit = uint.Parse(Config_t_system_config.Singleton.GetConfig(104).f_value);
			uint coupleLimit = uint.Parse(Config_t_system_config.Singleton.GetConfig(160).f_value);
			limitCoinValue.text = string.Format(Localization.Get("金币日上限:{0}/{1}"), settlementInfo.dailyGold, goldLimit);
			limitExpValue.text = string.Format(Localization.Get("经验日上限:{0}/{1}"), settlementInfo.dailyExp, expLimit);
			limitLoveValue.text = string.Format(Localization.Get("情缘值日上限:{0}/{1}"), settlementInfo.dailyCouple, coupleLimit);

			// 俄罗斯版特殊处理 分享 按键。
			if (Application.identifier != "com.au.dance.ru")
			{
				// The share button is hidden for any other application identifier; a missing child
				// is tolerated.
				var t = transform.Find("Panel/Root/Btn_Share");
				if (t != null) t.gameObject.SetActive(false);
			}

			// The experience bonus button shows only when addition info exists, and its tip text
			// is set only when the tip label is wired.
			if (settlementInfo.m_ExpAdditionInfo != null)
			{
				m_ExpLblBtn.gameObject.SetActive(true);
				if (m_ExpLblTips != null)
				{
					m_ExpLblTips.text = string.Format(Localization.Get("经验值总加成:{0}"), settlementInfo.m_ExpAdditionInfo.m_nAdditionExp);
				}
			}
			else
			{
				m_ExpLblBtn.gameObject.SetActive(false);
			}
		}

		public override void OnHideWnd()
		{
			base.OnHideWnd();

		}

		protected override void CloseWindow()
		{
			// The as cast gives null outside a dance-ball room, and then only the broadcast and
			// base close run.
			var room = AppInterface.RoomModule.GetRoom() as DanceBallRoom;
			if (room != null) 
			{
				room.SetMainUIShow(true, false);
			}
			Common.Messenger.Messenger.Broadcast("str_CloseSettlementWnd");
			base.CloseWindow();
		}

        void OnClickExpLblBtn(GameObject go)
        {
            // Opens the experience buff window under ui_settlement with the stored addition info
            // as its data.
            UIManager.ShowUISync(UIFlag.ui_settlement, UIFlag.ui_expaddbuff, UIFlag.none, false, settlementInfo. m_ExpAdditionInfo);
		}
	}
}
