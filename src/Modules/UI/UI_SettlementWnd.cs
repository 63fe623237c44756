/*
 * Drives the results window shown after a dance. OnShowWnd registers every dancer cell for the
 * toggle broadcast, takes the SettlementInfo from the window data and sorts its player list.
 * OnReadShow starts the action runner and then loads the character: two team models in couple
 * mode, otherwise the baby or the local player in current non-vehicle clothes. When loading ends,
 * ShowInfo fills the level, win/lose, rewards, daily limits and dancer cells, then plays the win
 * or lose animation and sound. OnHideWnd destroys the models and effects and unregisters the
 * cells.
 */
namespace Modules.UI
{
    using UnityEngine;
    using JallaRa.Network.Utility;
    using JallaRa;
    using Common.Messenger;
    using System.Collections;
    using System.Collections.Generic;
    using System;
    using Common;
    using ClientData;
    using UIAnimation.Actions;
    using NewPlayer;

    /// <summary>
    /// 游戏结算界面
    /// 1：打开结算界面
    /// 2：播放小人动作
    /// 3：播放
    /// </summary>
    public class UI_SettlementWnd : UIWndBase
	{
        [SerializeField]
        private UICharacterTextureCtrl characterTexCtrl;

        /// <summary>
        /// 返回按钮
        /// </summary>
		[SerializeField]
		protected GameObject m_GoBackBtn;
        /// <summary>
        /// 等级图标
        /// </summary>
		[SerializeField]
		protected UISprite m_SelfLevelSp;
        /// <summary>
        /// 胜利/失败
        /// </summary>
		[SerializeField]
		protected UISprite m_WinLoseSp;

		/// <summary>
		/// 奖励
		/// </summary>
		[SerializeField]
		private GameObject m_RewardNode;
		/// <summary>
		/// 金币文本
		/// </summary>
		[SerializeField]
		private UILabel m_GoldLbl;
		/// <summary>
		/// 经验文本
		/// </summary>
		[SerializeField]
		private UILabel m_ExpLbl;
		/// <summary>
		/// 经验Lable按钮
		/// </summary>
		[SerializeField]
		private GameObject m_ExpLblBtn;
		/// <summary>
		/// 经验Lable下的Tips
		/// </summary>
		[SerializeField]
		private UILabel m_ExpLblTips;
		/// <summary>
		/// 星耀币第一个奖励
		/// </summary>
		[SerializeField]
		private UISprite m_Reward01Sp;
		/// <summary>
		/// 星耀币第一个奖励Label
		/// </summary>
		[SerializeField]
		private UILabel m_Reward01UILabel;
		/// <summary>
		/// 星耀币第二个奖励
		/// </summary>
		[SerializeField]
		private UISprite m_Reward02Sp;

		/// <summary>
		/// 头像排序 网格
		/// </summary>
		[SerializeField]
		private UIGrid m_DacnersGrid;
		/// <summary>
		/// 头像数组
		/// </summary>
		[SerializeField]
		protected GameObject[] m_DancersArray;

		/// <summary>
		/// 关闭按钮背景
		/// </summary>
		[SerializeField]
		private UISprite m_SpriteBack;
		/// <summary>
		/// 详细信息切换
		/// </summary>
		[SerializeField]
		protected UIToggle m_Toggle;

		/// <summary>
		/// 动画Action
		/// </summary>
		[SerializeField]
		private ActionRunner m_actionRunner;

		/// <summary>
		/// 经验奖励item
		/// </summary>
		[SerializeField]
		private GameObject m_RewardRoot;
		/// <summary>
		/// 经验金币上限文本
		/// </summary>
		[SerializeField]
		private UILabel m_LblUpperLimitTips;
		/// <summary>
		/// 今日金币上限
		/// </summary>
		[SerializeField]
		private UILabel m_LblGoldUpperLimit;
		/// <summary>
		/// 今日经验上限
		/// </summary>
		[SerializeField]
		private UILabel m_LblExpUpperLimit;
		/// <summary>
		/// 今日默契值上限
		/// </summary>
		[SerializeField]
		private UILabel m_LblCoupleUpperLimit;
		/// <summary>
		/// 普通奖励
		/// </summary>
		[SerializeField]
		private GameObject commonRewardNode;
		/// <summary>
		/// 偶像召唤数
		/// </summary>
		[SerializeField]
		private UILabel idolCallLbl;
		/// <summary>
		/// 战队缔约度
		/// </summary>
		[SerializeField]
		private UILabel fetaDegreeLbl;
		/// <summary>
		/// 战队进度
		/// </summary>
		[SerializeField]
		private UISprite fetaDegreeSpr;
		/// <summary>
		/// 战队进度百分比
		/// </summary>
		[SerializeField]
		private UILabel fetaPercentLbl;
		/// <summary>
		/// 战队缔约度
		/// </summary>
		[SerializeField]
		private GameObject fetaNode;
		[SerializeField]
		private GameObject m_EffectLevelRoot; // 特效

		[SerializeField]
		private GameObject m_EffectLower;


		/// <summary>
		/// Released and cleared in OnHideWnd when set.
		/// </summary>
		private MainImageAssetItem m_ImageAssetItem;

		/// <summary>
		/// 结算数据
		/// </summary>
		protected SettlementInfo m_SettlementInfo;

		/// <summary>
		/// playerMode1 is the model shown on characterTexCtrl; playerMode2 is only set in couple
		/// mode, and both are destroyed and nulled in OnHideWnd.
		/// </summary>
		private UIPlayer playerMode1;
		private UIPlayer playerMode2;
		private Baby.Baby babyMode;

		/// <summary>
		/// Created lazily in ShowSPerfect; a non-null value means the effect was already requested,
		/// so it is not loaded twice. Both are destroyed and nulled in OnHideWnd.
		/// </summary>
		private EffectAssetItem SEffectAsset;
		private EffectAssetItem lowerEffectAsset;

		private GameObject EffectObj_S;
		private GameObject EffectLower;

		protected override void SetWndFlag()
		{
			m_UIID = UIFlag.ui_settlement;
		}

		public override void InitWndOnStart()
		{
			base.InitWndOnStart();
            //添加事件
            UIEventListener.Get(m_GoBackBtn).onClick = this.OnClickGoBackBtn;
			// The exp button is optional in the prefab, so its handler is bound only when one is
			// assigned.
			if (m_ExpLblBtn != null)
			{
				UIEventListener.Get(m_ExpLblBtn).onClick = this.OnClickExpLblBtn;
			}

			EventDelegate.Add(m_Toggle.onChange, OnToggleChange);
		}
		/// <summary>
		/// 切换状态改变
		/// </summary>
		protected virtual void OnToggleChange()
		{
            // Every cell registered in OnShowWnd receives this value; true shows base info and
            // false shows judgement counts.
            Messenger<bool>.Broadcast("OnSettlementToggle", m_Toggle.value);
		}

		public override void OnShowWnd(UIWndData wndData)
		{
			base.OnShowWnd(wndData);
			// Cells are registered before the wndData check, so they listen even when no data
			// arrives; OnHideWnd removes them.
			if (null != this.m_DancersArray)
			{
				for (int i = 0, count = this.m_DancersArray.Length; i < count; i++)
				{
					UI_SettlementCellInfo item = this.m_DancersArray[i].GetComponent<UI_SettlementCellInfo>();
					if (null != item)
					{
						item.AddListener();
					}
				}
			}
			if (wndData == null)
				return;
			// Sorting here fixes the order in which ShowInfo assigns players to m_DancersArray
			// slots.
			m_SettlementInfo = wndData.ExData as SettlementInfo;
			// 分数排序
			this.m_SettlementInfo.SortPlayerList();
			// 咕咕新手引导强制胜利
			if (NoviceGuide.IsRunning &&
				Common.AppInterface.DanceModule.DanceLogic.Type == Dance.eDanceGameType.StarBoss)
			{
				// During the novice guide on a StarBoss dance the result is forced to a win, which
				// drives the win sprite, animation and sound later.
				this.m_SettlementInfo.isWin = true;
			}
		}
		/// <summary>
		/// 展示界面回传
		/// </summary>
		public override void OnReadShow()
		{
			// ShowInfo runs only after the model load started by LoadEfCallback completes.
			m_actionRunner.Run();
			LoadEfCallback();
		}

        private void LoadEfCallback()
        {
            // The couple coroutine can clear isCoupleDance and call back here, so the single-model
            // branch then runs instead.
            if (m_SettlementInfo.isCoupleDance)  //是否情侣舞
			{
				GameDefine.Mono.StartCoroutine(OnShowCoupleModelAsync());
			}
			else
			{
				List<ClientItemData> listEquip = new List<ClientItemData>();
				List<ClientItemData> cloths = CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth();

				// Null entries and vehicle items are dropped from the currently equipped clothes
				// before building the model.
				for (int i = 0, cnt = cloths.Count; i < cnt; i++)
				{
					if (cloths[i] != null &&
						!cloths[i].IsCloth3rdType_ByType(ItemCloth_3rdType.Vehicle))	// 排除载具
					{
						listEquip.Add(cloths[i]);
					}
				}
				GameDefine.Mono.StartCoroutine(OnShowModelAsync(listEquip));
			}
        }
		private IEnumerator OnShowModelAsync(List<ClientItemData> listEquip)
		{
			// The wait message covers the whole load and is hidden just before ShowInfo.
			UIMessageMgr.ShowMsgWait(true);
			bool isLoad = false;
			RoomPlayerData roleInfo = JallaRa.Network.Utility.CSingleton<ClientRoom>.Singleton.GetSelfRoomData();
			// In baby view a UI_BabyTexture is added to the character texture object, and the baby
			// model is polled every frame until it and its costumes finish loading.
			if (roleInfo.IsBabyView)
			{
				UI_BabyTexture babyTx = characterTexCtrl.gameObject.AddComponent<UI_BabyTexture>();
				babyTx.CreateBabyRenderer();

				//设置宽口模型
				babyMode = babyTx.BabyRenderer.CreateModel(roleInfo.roomBaby.m_nModelID, roleInfo.roomBaby.m_listCothType);

				while (!babyMode.IsLoadComplete || babyMode.IsLoadingCostumes)
				{
					yield return null;
				}

				// A further 0.2 s passes before the texture is sized to the baby renderer's image
				// dimensions.
				yield return new WaitForSeconds(0.2f);

				babyTx.UITextureObj.aspectRatio = 1f;
				babyTx.UITextureObj.width = UIBabyImageRenderer.ImageWidth;
				babyTx.UITextureObj.height = UIBabyImageRenderer.ImageHeight;
				yield return null;

				babyMode.ChangeRideState(false);


				isLoad = true;
			}
			else
			{
				// 是否骑乘
				bool isRide = true;
				if (JallaRa.Network.Utility.CSingleton<ClientSpirit>.Singleton.LeadingSpirit != null &&
					JallaRa.Network.Utility.CSingleton<ClientSpirit>.Singleton.LeadingSpirit.IsUseSkillByType(ClientData.eSpiritSkillType.SpiritMount))
				{
					isRide = false;
				}
				// The callback sets isLoad; the loop below polls once per frame until it fires.
				Common.AppInterface.GUIModule.ShowUIPlayer(JallaRa.Network.Utility.CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID, listEquip, delegate (UIPlayer result)
				{
					isLoad = true;
					playerMode1 = result;
					playerMode1.CreateRoleCamera();
					this.characterTexCtrl.TargetPlayer = playerMode1;
				}, CSingleton<ClientSpirit>.Singleton.LeadingSpirit, isRide);
				while (!isLoad)
				{
					yield return null;
				}
			}

			UIMessageMgr.ShowMsgWait(false);
			ShowInfo();
		}

		IEnumerator OnShowCoupleModelAsync()
		{
			// The local player's entry is needed to find their team; without it the window falls
			// back to the single-model path.
			var grade = m_SettlementInfo.listPlayer.Find(s => s.playerData.roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID);
			var gradeSelf = grade;
			if (gradeSelf == null)
			{
				m_SettlementInfo.isCoupleDance = false;
				LoadEfCallback();
				yield break;
			}
            // Teammates are matched by team colour, so the list includes the local player.
            var gradeList  = m_SettlementInfo.listPlayer.FindAll(s =>  s.playerData.TeamColor == gradeSelf.playerData.TeamColor);
            if (gradeList.Count >= 2)
            {
                UIMessageMgr.ShowMsgWait(true);

                // Sorting by ascending rank makes dataSelf the better-placed entry, whichever
                // player that is; e.g. ranks 3 and 1 put the rank-1 entry first. Members beyond
                // two are ignored.
                gradeList.Sort((s1, s2) => s1.rank.CompareTo(s2.rank));
                RoomPlayerData dataSelf = gradeList[0].playerData;
                RoomPlayerData dataOther = gradeList[1].playerData;

                List<ClientItemData> lstEquipSelf = new List<ClientItemData>();
                // Equipment ids become items, dropping any id for which CreateItem returns null.
                for (int i = 0; i < dataSelf.equipIdList.Count; i++)
                {
                    ClientItemData item = ClientItemData.CreateItem(dataSelf.equipIdList[i]);
                    if (item != null)
                    {
                        lstEquipSelf.Add(item);
                    }
                }

                List<ClientItemData> lstEquipOther = new List<ClientItemData>();
                for (int i = 0; i < dataOther.equipIdList.Count; i++)
                {
                    ClientItemData item = ClientItemData.CreateItem(dataOther.equipIdList[i]);
                    if (item != null)
                    {
                        lstEquipOther.Add(item);
                    }
                }

                // ShowInfo runs inside the callback, and the coroutine is awaited, so the wait
                // message is hidden only after both models are placed.
                yield return GameDefine.Mono.StartCoroutine(Common.AppInterface.GUIModule.ShowCoupleModels(dataSelf.modelIndex, lstEquipSelf, dataOther.modelIndex, lstEquipOther, (p1, p2) =>
                {
                    p1.CreateRoleCamera();
                    playerMode1 = p1;
                    playerMode2 = p2;
                    this.characterTexCtrl.TargetPlayer = playerMode1;
					ShowInfo();
				}));

                UIMessageMgr.ShowMsgWait(false);
            }
            else
            {
                // 以防万一 有情侣舞标记 情侣队伍人数却小于2的情况
                m_SettlementInfo.isCoupleDance = false;
                // With fewer than two team members the window shows the single model instead.
                LoadEfCallback();
            }
			
		}

		public void PlaySliderSound()
		{
			// Stops the sound-effect channel before playing the slide sound on the UI channel.
			Common.AudioManager.Stop(Common.eAudioChannel.Sound_Effect);
            Common.AudioManager.PlayAudio("score_slide",Common.eAudioChannel.Sound_UI);
		}

		public void PlayGameGradeSound()
		{
			Common.AudioManager.PlayAudio("pinggu_show",Common.eAudioChannel.Sound_UI);
		}

		/// <summary>
		/// 播放小人动画
		/// </summary>
		protected void PlayChaAnim()
		{
			// Couple mode plays looping poses on both models and returns before the audience
			// check; it needs both playerMode1 and playerMode2 set.
			if (m_SettlementInfo.isCoupleDance)
			{
				//播放情侣舞动作 胜利失败音效

				if (m_SettlementInfo.isWin)
				{
					Common.AudioManager.PlayAudio("dance_win", Common.eAudioChannel.Sound_UI);
				}
				else
				{
					Common.AudioManager.PlayAudio("dance_lose", Common.eAudioChannel.Sound_UI);
				}

				playerMode1.model.PlayLoopAnim("qinglv_pose_L_01");
				playerMode2.model.PlayLoopAnim("qinglv_pose_R_01");

				return;
			}

			// Audience members get no animation or sound.
			if (Common.AppInterface.DanceModule.DanceLogic.IsAudience)
			{
				return;
			}

			// The player and baby branches are independent; in baby view only babyMode is set.
			if (playerMode1 != null)
			{
				if (m_SettlementInfo.isWin)
				{
					playerMode1.model.PlayOnceAnim("guanjun");
                    Common.AudioManager.PlayAudio("dance_win",Common.eAudioChannel.Sound_UI);
				}
				else
				{
					playerMode1.model.PlayOnceAnim("shibai");
                    Common.AudioManager.PlayAudio("dance_lose",Common.eAudioChannel.Sound_UI);
				}
			}

			if (babyMode != null)
			{
				if (m_SettlementInfo.isWin)
				{
					babyMode.PlayOnceAnim("child_shengli");
                    Common.AudioManager.PlayAudio("dance_win", Common.eAudioChannel.Sound_UI);
				}
				else
				{
					babyMode.PlayOnceAnim("child_shibai");
                    Common.AudioManager.PlayAudio("dance_lose", Common.eAudioChannel.Sound_UI);
				}

			}
		}

		protected virtual void ShowInfo()
		{
			if (m_SettlementInfo == null)
			{
				return;
			}

			// A win with S level in a Common or StarBoss dance opens the share window and plays
			// the S effects.
			if (m_SettlementInfo.isWin && m_SettlementInfo.selfLv == eSettlementLevel.S){
				if (Common.AppInterface.DanceModule.DanceLogic.Type == Dance.eDanceGameType.Common ||
					Common.AppInterface.DanceModule.DanceLogic.Type == Dance.eDanceGameType.StarBoss)
				{
					UI_CommonShareWnd.CreateUI(UIID, null);
					ShowSPerfect();
				}

            }
			
			//普通的舞蹈才有  经验银币奖励
			this.commonRewardNode.SetActive(!Common.AppInterface.DanceModule.DanceLogic.IsIdolDance());
            // The idol label shows only in idol dances and the common reward node only outside
            // them; RefreshGodFetaDegree may then hide both in dance group rooms, so it must run
            // after these lines.
            this.idolCallLbl.cachedGameObject.SetActive(AppInterface.DanceModule.DanceLogic.IsIdolDance());
			RefreshGodFetaDegree();

			if (Common.AppInterface.DanceModule.DanceLogic.IsAudience)
			{
				//观察者隐藏 等级 和 Win/Lose
				m_SelfLevelSp.cachedGameObject.SetActive(false);
				m_WinLoseSp.cachedGameObject.SetActive(false);

			}
			else
			{
				if (Common.AppInterface.DanceModule.DanceLogic.IsIdolDance())
				{
					//练习和荣耀赛 显示召唤奖励的数量
					int totalVal = 0;
					// Sums every player's score; for IdolNotice the sum is integer-divided by the
					// player count, e.g. scores 100, 250 and 101 give 451 / 3 = 150.
					var count = this.m_SettlementInfo.listPlayer.Count;
					for(var i = 0; i < count; ++i)
					{
						totalVal += this.m_SettlementInfo.listPlayer[i].score;
					}

					if(Common.AppInterface.DanceModule.DanceLogic.Type == Dance.eDanceGameType.IdolNotice)
					{
						totalVal /= count;
						this.idolCallLbl.text = string.Format(Localization.Get("IdolAverageCallCount"), totalVal.ToString());
					}
					else
					{
						this.idolCallLbl.text = string.Format(Localization.Get("IdolCallCount"), totalVal.ToString());
					}
					m_SelfLevelSp.cachedGameObject.SetActive(false);
					// In idol dances the level sprite is hidden and its parent sprite is switched
					// to "signIdol".
					m_SelfLevelSp.cachedTransform.parent.GetComponent<UISprite>().spriteName = "signIdol";
				}
				else
				{
					m_SelfLevelSp.spriteName = m_SettlementInfo.selfLv.ToString();
				}
			}

			if(Common.AppInterface.DanceModule.DanceLogic.Type == Dance.eDanceGameType.IdolCompete ||
				Common.AppInterface.DanceModule.DanceLogic.Type == Dance.eDanceGameType.IdolPlayoff)
			{
				// IdolCompete and IdolPlayoff hide the win/lose sprite; this runs after the
				// audience branch and applies to audiences too.
				this.m_WinLoseSp.cachedGameObject.SetActive(false);
			}
			else
			{
				m_WinLoseSp.spriteName = m_SettlementInfo.isWin ? "win" : "lose";
			}

			// 设置金币值
			m_GoldLbl.text = string.Format("x{0}", m_SettlementInfo.gold);
			// 设置经验值
			m_ExpLbl.text = string.Format("x{0}", m_SettlementInfo.exp);
			//经验值Label的提示Tips
			if (m_SettlementInfo.m_ExpAdditionInfo != null)
			{
				// The exp tips button appears only when exp addition info exists.
				m_ExpLblBtn.gameObject.SetActive(true);
				if (m_ExpLblTips != null)
				{
					m_ExpLblTips.text = String.Format(Localization.Get("经验值总加成:{0}"), m_SettlementInfo.m_ExpAdditionInfo.m_nAdditionExp);

				}

			}
			else
			{
				m_ExpLblBtn.gameObject.SetActive(false);
			}

			// 关闭所有奖励节点
			m_Reward01Sp.gameObject.SetActive(false);
			m_Reward02Sp.gameObject.SetActive(false);
			// In a DanceCompanyWar room the first reward slot shows an animated score; the reward
			// loop below can still reassign slot 0's sprite if the first reward entry has a
			// positive count.
			if (JallaRa.Network.Utility.CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.DanceCompanyWar)
			{
				m_Reward01Sp.gameObject.SetActive(true);
				m_Reward01Sp.spriteName = "dcwscorecoin";
				StartCoroutine(ShowDCWScore());
			}

			// 设置奖励
			bool isResLimit = true;
			if (m_SettlementInfo.rewardList != null)
			{
				for (int i = 0; i < m_SettlementInfo.rewardList.Count; i++)
				{
					isResLimit = false;
					UISprite spr = null;
					// Only the first two entries have sprite slots; later entries only clear
					// isResLimit.
					if (i == 0)
					{
						spr = m_Reward01Sp;
					}
					else if (1 == i)
					{
						spr = m_Reward02Sp;
					}
					// Entries with zero count leave their slot hidden. Item ids 11, 12 and 111
					// choose a sprite, other ids keep the current one, and the count goes into the
					// child "_@Label".
					if (null != spr && m_SettlementInfo.rewardList[i].m_nCount > 0)
					{
						if (11 == m_SettlementInfo.rewardList[i].m_nItemID)
						{
							spr.spriteName = "staryellow";
						}
						else if (12 == m_SettlementInfo.rewardList[i].m_nItemID)
						{
							spr.spriteName = "starblue";
						}
						else if (111 == m_SettlementInfo.rewardList[i].m_nItemID)
						{
							spr.spriteName = "points";
						}
						spr.transform.Find("_@Label").gameObject.GetComponent<UILabel>().text = string.Format("X{0}", m_SettlementInfo.rewardList[i].m_nCount.ToString());
						spr.gameObject.SetActive(true);
					}
				}
			}

			// Daily gold, exp and couple limits come from system config entries 103, 104 and 160;
			// uint.Parse throws if a value is not a number.
			var goldUpperLimit = uint.Parse(Config_t_system_config.Singleton.GetConfig(103u).f_value);
			var expUpperLimit = uint.Parse(Config_t_system_config.Singleton.GetConfig(104u).f_value);
			var coupleUpperLimit = uint.Parse(Config_t_system_config.Singleton.GetConfig(160u).f_value);
			// 经验金币上限判断
			if (m_SettlementInfo.dailyGold >= goldUpperLimit)
			{
				m_LblGoldUpperLimit.color = Color.red;
			}
			else
			{
				m_LblGoldUpperLimit.color = Color.white;
				isResLimit = false;
			}
			// 经验金币上限判断
			if (m_SettlementInfo.dailyExp >= expUpperLimit)
			{
				m_LblExpUpperLimit.color = Color.red;
			}
			else
			{
				m_LblExpUpperLimit.color = Color.white;
				isResLimit = false;
			}
			// 经验金币上限判断
			if (m_SettlementInfo.dailyCouple >= coupleUpperLimit)
			{
				m_LblCoupleUpperLimit.color = Color.red;
			}
			else
			{
				m_LblCoupleUpperLimit.color = Color.white;
				isResLimit = false;
			}
			m_LblGoldUpperLimit.text = string.Format("{0}/{1}", m_SettlementInfo.dailyGold, goldUpperLimit);
			m_LblExpUpperLimit.text = string.Format("{0}/{1}", m_SettlementInfo.dailyExp, expUpperLimit);
			m_LblCoupleUpperLimit.text = string.Format("{0}/{1}", m_SettlementInfo.dailyCouple, coupleUpperLimit);

			// When everything is capped, the reward row is hidden and the upper-limit tip is shown
			// instead.
			m_RewardRoot.SetActive(!isResLimit);
			m_LblUpperLimitTips.cachedGameObject.SetActive(isResLimit);
			
			// 显示舞者头像
			if (null != this.m_DancersArray)
			{
				// All slots are hidden first, then the first listPlayer.Count slots are filled in
				// sorted order and InitInfo reactivates each one. The array must have at least as
				// many slots as there are players.
				for (int i = 0; i < this.m_DancersArray.Length; i++)
				{
					this.m_DancersArray[i].SetActive(false);
				}
				for (int i = 0; i < this.m_SettlementInfo.listPlayer.Count; i++)
				{
					if (null != m_DancersArray[i])
					{
						UI_SettlementCellInfo dancersInfo = m_DancersArray[i].GetComponent<UI_SettlementCellInfo>();
						if (null != dancersInfo)
						{
							dancersInfo.InitInfo(m_SettlementInfo.listPlayer[i], m_SettlementInfo.isCoupleDance);
						}
					}
				}
			}

			// The animation and sound play last, after the UI is filled.
			PlayChaAnim();
		}

		private IEnumerator ShowDCWScore()
		{
			// After 0.06 s the label counts from the old score to the new one in steps of 1111 per
			// frame, and the last step is clamped; e.g. 0 to 2500 shows 1111, 2222, then 2500. If
			// the new score is not higher, only the old score shows.
			uint score = m_SettlementInfo.oldDCWscore;
			m_Reward01UILabel.text = string.Format("x{0}", score);
			yield return new WaitForSeconds(0.06f);
			uint endScore = m_SettlementInfo.newDCWscore;
			while (score < endScore)
			{
				score += 1111;
				if (score < endScore)
				{
					m_Reward01UILabel.text = string.Format("x{0}", score);
				}
				else
				{
					m_Reward01UILabel.text = string.Format("x{0}", endScore);
				}
				yield return null;
			}
		}

		protected void ShowSPerfect()
		{
			// The level sprite is hidden so the S effects, placed under their own roots, take its
			// place.
			m_SelfLevelSp.gameObject.SetActive(false);

			if (SEffectAsset == null)
			{
				SEffectAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Pingjia, "uifx_pingjias_001");
				SEffectAsset.Load(() =>
				{
					// Each effect instance gets UIParticlesEffectAutoSort and sits at its root's
					// origin.
					EffectObj_S = NGUITools.AddChild(this.m_EffectLevelRoot, SEffectAsset.Prefab as GameObject);
					EffectObj_S.AddComponent<UIParticlesEffectAutoSort>();
					EffectObj_S.SetActive(true);
					EffectObj_S.transform.localPosition = Vector2.zero;
				});
			}

			if (lowerEffectAsset == null)
			{
				lowerEffectAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Pingjia, "uifx_pingjia_001");
				lowerEffectAsset.Load(() =>
				{
					EffectLower = NGUITools.AddChild(this.m_EffectLower, lowerEffectAsset.Prefab as GameObject);
					EffectLower.AddComponent<UIParticlesEffectAutoSort>();
					EffectLower.SetActive(true);
					EffectLower.transform.localPosition = Vector2.zero;
				});
			}
		}

		public override void OnHideWnd()
		{
			base.OnHideWnd();
			// Both models are destroyed and nulled so a later PlayChaAnim or load does not reuse
			// stale references.
			if (playerMode2 != null)
			{
				Common.AppInterface.GUIModule.PlayerManager.DestroyUICharacter(playerMode2.number);
				playerMode2 = null;
			}

			if (playerMode1 != null)
			{
				Common.AppInterface.GUIModule.PlayerManager.DestroyUICharacter(playerMode1.number);
				playerMode1 = null;
			}
			this.characterTexCtrl.TargetPlayer = null;

			// 释放小人资源
            if (m_ImageAssetItem != null)
            {
                m_ImageAssetItem.Destroy();
                m_ImageAssetItem = null;
            }
			if (null != this.m_DancersArray)
			{
				for (int i = 0, count = this.m_DancersArray.Length; i < count; i++)
				{
					// Mirrors the registration in OnShowWnd.
					UI_SettlementCellInfo item = this.m_DancersArray[i].GetComponent<UI_SettlementCellInfo>();
					if (null != item)
					{
						item.RemoveListener();
					}
				}
			}

			if (SEffectAsset != null)
			{
				SEffectAsset.Destroy();
				SEffectAsset = null;
			}

			if (lowerEffectAsset != null)
			{
				lowerEffectAsset.Destroy();
				lowerEffectAsset = null;
			}

			UIMessageMgr.HideMessageBoxImmediate();
		}
		/// <summary>
		/// 返回按钮回调
		/// </summary>
		/// <param name="go"></param>
		protected virtual void OnClickGoBackBtn(GameObject go)
		{
			// Hides the share window and this window, then ends the dance.
			UI_CommonShareWnd.HideUI();
            UIManager.HideUIWnd(this.UIID);
            Common.AppInterface.DanceModule.FinishDance();
        }

		private void OnClickExpLblBtn(GameObject go)
		{
            // Opens the exp buff window over this one, passing the exp addition info as its data.
            UIManager.ShowUISync(UIFlag.ui_settlement, UIFlag.ui_expaddbuff, UIFlag.none, false, m_SettlementInfo.m_ExpAdditionInfo);
        }

        private void RefreshGodFetaDegree()
        {
            // The feta node is hidden by default and shown only in a DanceGroupRoom with pending
            // tmpGodFetaSettlement data; in that room the common reward node and idol label are
            // hidden.
            NGUITools.SetActive(this.fetaNode, false);
            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.DanceGroupRoom)
            {
                this.commonRewardNode.SetActive(false);
                this.idolCallLbl.cachedGameObject.SetActive(false);
                if (CSingleton<ClientData.ClientDanceRegiment>.Singleton.tmpGodFetaSettlement != null)
                {
                    var val = CSingleton<ClientData.ClientDanceRegiment>.Singleton.tmpGodFetaSettlement.currVal;
                    var target = CSingleton<ClientData.ClientDanceRegiment>.Singleton.tmpGodFetaSettlement.targetVal;
                    var percent = Convert.ToDouble(val) / Convert.ToDouble(target);
                    if (percent > 0)
                    {
                        var percentStr = (percent * 100).ToString("0.000000");
                        if (percentStr.Contains("."))
                        {
                            this.fetaDegreeLbl.text = percentStr.Substring(0, percentStr.IndexOf(".")) + "%";
                        }
                    }
                    else
                    {
                        this.fetaDegreeLbl.text = "0%";
                    }
                    // Final texts, e.g. val 37 and target 120 give "37/120", a percent label of
                    // "31%" and a fill of about 0.308.
                    this.fetaDegreeLbl.text = string.Format("{0}/{1}", val, target);
                    this.fetaPercentLbl.text = (val / (float)target).ToString("0%");
                    this.fetaDegreeSpr.fillAmount = val / (float)target;

                    NGUITools.SetActive(fetaNode, true);
                }                    
            }
        }
	}
}
