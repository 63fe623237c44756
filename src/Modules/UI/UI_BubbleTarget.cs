/*
 * Tracks live progress toward three ordeal targets (perfect count, score and combo) during a
 * spirit ordeal dance, and runs the retry-or-leave flow once the dance ends. Show activates the
 * root and subscribes to messenger events once per Show/Hide cycle, reading the targets from
 * ClientSpirit; Hide undoes both. Each progress handler only moves its counter forward, caps it at
 * the target and ticks a check box, which freezes that counter. ShowFinishUI opens the reward
 * window, offers a paid retry priced from sundry config 11, or leaves. A retry sends a test
 * request; a successful start response replays the dance in a coroutine, while any failure or
 * cancel returns to the spirit city and ends the catching.
 */
using System;
using System.Collections.Generic;
using Common.Messenger;
using UnityEngine;


namespace Modules.UI
{
	public class UI_BubbleTarget : MonoBehaviour
	{
		[SerializeField] private UILabel lblTargetDes1;
		[SerializeField] private UILabel lblTargetDes2;
		[SerializeField] private UILabel lblTargetDes3;

		[SerializeField] private UILabel lblTargetValue1;
		[SerializeField] private UILabel lblTargetValue2;
		[SerializeField] private UILabel lblTargetValue3;

		[SerializeField] private UICheckBox checkBox1;
		[SerializeField] private UICheckBox checkBox2;
		[SerializeField] private UICheckBox checkBox3;

		[SerializeField] private GameObject root;
		private bool isRegMessage;

		private int targetPerfect;
		private int targetScore;
		private int targetCombo;
		private int curPerfect;
		private int curScore;
		private int curCombo;
		private uint spiritID;
		private uint againNeedPrices;
		private ClientData.MallCurrencyType currencyType;

		/// <summary>
		/// NGUI colour markup: the current value in red over the target in yellow, and both in
		/// yellow once the target is reached.
		/// </summary>
		private string formatStr = "[ff0000]{0}[-]/[ffff00]{1}[-]";
		private string formatStrFull = "[ffff00]{0}/{1}[-]";

		public void Show()
		{
			root.SetActive(true);
			// The flag stops duplicate subscriptions when Show runs again before Hide. Targets and
			// labels are read only on the first Show after a Hide, and the labels use the current
			// counters as they stand.
			if (!isRegMessage)
			{
				isRegMessage = true;
				Messenger<Int32>.AddListener("BubbleRefreshPrefectCount", OnRefreshPrefab);
				Messenger<UInt32, Single>.AddListener("BubbleModeComboAdd", OnRefreshCombo);
				Messenger<Int32, Int32>.AddListener("BubbleModeScoreChange", OnRefreshScore);
				Messenger.AddListener("ItemRewardWndClose", OnItemRewardWndClose);
				Messenger<JallaRa.GameMsg_S2C_Sprite_DoTestRes>.AddListener("DoTestRes", OnDoTestRes);
				Messenger<JallaRa.ERequestToStartRes>.AddListener(ClientData.ClientRoom.str_CallbackRequestToStartRes, OnStartDanceRes);
				targetPerfect = JallaRa.Network.Utility.CSingleton<ClientData.ClientSpirit>.Singleton.TargetOrdealPerfect;
				targetScore = JallaRa.Network.Utility.CSingleton<ClientData.ClientSpirit>.Singleton.TargetOrdealScore;
				targetCombo = JallaRa.Network.Utility.CSingleton<ClientData.ClientSpirit>.Singleton.TargetOrdealCombo;
				lblTargetValue1.text = String.Format(formatStr, curPerfect, targetPerfect);
				lblTargetValue2.text = String.Format(formatStr, curScore, targetScore);
				lblTargetValue3.text = String.Format(formatStr, curCombo, targetCombo);
			}
		}

		public void Hide()
		{
			root.SetActive(false);
			// Removes exactly the six listeners added in Show, so a Show/Hide pair leaves no
			// handler behind.
			if (isRegMessage)
			{
				isRegMessage = false;
				Messenger<Int32>.RemoveListener("BubbleRefreshPrefectCount", OnRefreshPrefab);
				Messenger<UInt32, Single>.RemoveListener("BubbleModeComboAdd", OnRefreshCombo);
				Messenger<Int32, Int32>.RemoveListener("BubbleModeScoreChange", OnRefreshScore);
				Messenger.RemoveListener("ItemRewardWndClose", OnItemRewardWndClose);
				Messenger<JallaRa.GameMsg_S2C_Sprite_DoTestRes>.RemoveListener("DoTestRes", OnDoTestRes);
				Messenger<JallaRa.ERequestToStartRes>.RemoveListener(ClientData.ClientRoom.str_CallbackRequestToStartRes, OnStartDanceRes);
			}
		}

		private void OnRefreshPrefab(int count)
		{
			// Only a larger count is accepted, and nothing changes once the box is ticked.
			// Example: with a target of 50, a count of 55 stores 50, ticks the box and shows
			// "50/50" all in yellow; later counts are ignored.
			if (count > curPerfect && !checkBox1.value)
			{
				curPerfect = count;
				if (curPerfect >= targetPerfect)
				{
					curPerfect = targetPerfect;
					checkBox1.value = true;
					lblTargetValue1.text = String.Format(formatStrFull, curPerfect, targetPerfect);
				}
				else
				{
					lblTargetValue1.text = String.Format(formatStr, curPerfect, targetPerfect);
				}
			}
		}

		private void OnRefreshScore(int score, int totalNoteScore)
		{
			// Same forward-only, capped rule as the perfect counter. Only the first argument is
			// used.
			if (score > curScore && !checkBox2.value)
			{
				curScore = score;
				if (curScore >= targetScore)
				{
					curScore = targetScore;
					checkBox2.value = true;
					lblTargetValue2.text = String.Format(formatStrFull, curScore, targetScore);
				}
				else
				{
					lblTargetValue2.text = String.Format(formatStr, curScore, targetScore);
				}
			}
		}

		private void OnRefreshCombo(uint numb, float ratio)
		{
			// The uint combo is compared with the int counter, then cast to store it; once the
			// target is reached the value is clamped to it.
			if (numb > curCombo && !checkBox3.value)
			{
				curCombo = (Int32)numb;
				if (curCombo >= targetCombo)
				{
					curCombo = targetCombo;
					checkBox3.value = true;
					lblTargetValue3.text = String.Format(formatStrFull, curCombo, targetCombo);
				}
				else
				{
					lblTargetValue3.text = String.Format(formatStr, curCombo, targetCombo);
				}
			}
		}

		public void ShowFinishUI(List<JallaRa.RewardItemElem> list)
		{
			// A non-empty reward list opens the ordeal reward window over the dance. Closing that
			// window later fires ItemRewardWndClose, which leads to leaving.
			if (list.Count > 0)
			{
				UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_ordeal_reward, UIFlag.ui_dance, false, list);
			}
			else
			{
				// With no rewards, a paid retry is offered only while ordeal attempts remain.
				if (JallaRa.Network.Utility.CSingleton<ClientData.ClientSpirit>.Singleton.LeftOrdealCount > 0)
				{
					int recentTime = JallaRa.Network.Utility.CSingleton<ClientData.ClientSpirit>.Singleton.DoTestCount;
					var cfg = Config_t_sundry.Singleton.GetConfig(11);
					string[] contentValue = cfg.f_Value.Split('|');
					// The price is chosen by attempt count from the '|' separated config list,
					// clamped to the last entry. Example: "10|20|30" with DoTestCount 2 gives 20;
					// with DoTestCount 5 it gives 30.
					if (recentTime - 1 >= contentValue.Length)
					{
						againNeedPrices = uint.Parse(contentValue[contentValue.Length - 1]);
					}
					else
					{
						againNeedPrices = uint.Parse(contentValue[recentTime - 1]);
					}

					// The currency type is kept in a field because the OK handlers check and spend
					// in the same currency.
					currencyType = (ClientData.MallCurrencyType)(byte)cfg.f_CurrencyType;
					Messenger<MsgBoxType, string, ClientData.MallCurrencyType, Callback, Callback>.Broadcast("ShowMsgBoxAndCurrency", MsgBoxType.OKAndCancel, string.Format(Localization.Get("很遗憾，本次挑战失败，您还有[ff517a]{0}[-]次付费挑战的机会，是否支付[ff517a]{1}[-]####再次挑战！"),
					JallaRa.Network.Utility.CSingleton<ClientData.ClientSpirit>.Singleton.LeftOrdealCount, againNeedPrices), currencyType, OnLoseMsgBoxOK, OnLoseMsgBoxCancel);
				}
				else
				{
					// With no attempts left, this takes the same exit path as closing the reward
					// window.
					OnItemRewardWndClose();
				}
			}
		}

		private void OnItemRewardWndClose()
		{
			// Both closing the reward window and declining a retry leave the ordeal the same way.
			OnLoseMsgBoxCancel();
		}

		private void OnLoseMsgBoxOK()
		{
			// When the currency is short, a tips window offers to cover the gap. If CreateWnd
			// returns false, the code proceeds as if that offer was accepted.
			if (!JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.CheckCurrencyEnough(currencyType, againNeedPrices))
			{
				if (!UI_SpiritConsumeTipsWnd.CreateWnd(PtToGemTipsOkCallback, OnLoseMsgBoxCancel, againNeedPrices))
				{
					PtToGemTipsOkCallback();
				}
				return;
			}


			// The wait indicator stays up until OnDoTestRes hides it.
			UIMessageMgr.ShowMsgWait(true);
			JallaRa.Network.Utility.CSingleton<ClientData.ClientSpirit>.Singleton.SendMsgDoTest();
		}

		private void PtToGemTipsOkCallback()
		{
			uint havePt = JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.GetCurrencyCount(currencyType);
			// The shortfall is divided by 10 and floored to get the gem cost. Example: a price of
			// 95 with 40 held gives 55 / 10 = 5.5, floored to 5 gems.
			int needSpend = Mathf.FloorToInt((againNeedPrices - havePt) / 10f);
			if (!JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.CheckCurrencyEnough(ClientData.MallCurrencyType.MallCurrencyType_Gem, (uint)needSpend))
			{
				UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("货币不足!"), OnLoseMsgBoxCancel);
				return;
			}


			UIMessageMgr.ShowMsgWait(true);
			JallaRa.Network.Utility.CSingleton<ClientData.ClientSpirit>.Singleton.SendMsgDoTest();
		}
		private void OnLoseMsgBoxCancel()
		{
			// Returns to the spirit city and tells the server that catching has ended.
			JallaRa.Network.Utility.CSingleton<GameLogic>.Singleton.OrdealDanceBackLoadSpiritCity();
			JallaRa.Network.Utility.CSingleton<ClientData.ClientSpirit>.Singleton.SendMsgEndCatching();
		}

		private void OnDoTestRes(JallaRa.GameMsg_S2C_Sprite_DoTestRes res)
		{
			UIMessageMgr.ShowMsgWait(false);
			// On failure, the result code's localized text is shown and then the ordeal is left.
			// On success nothing happens here; the replay starts from OnStartDanceRes.
			if (res.m_nRes != (byte)JallaRa.ERequestToStartRes.ERequestToStartRes_Success)
			{
				UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nRes.ToString()), OnLoseMsgBoxCancel);
				return;
			}
		}

		private void OnStartDanceRes(JallaRa.ERequestToStartRes res)
		{
			if (res == JallaRa.ERequestToStartRes.ERequestToStartRes_Success)
			{
				// The coroutine runs on GameDefine.Mono instead of this component, so it is not
				// tied to this component's lifetime.
				GameDefine.Mono.StartCoroutine(PlayAgain());
			}
			else
			{
				UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.ToString()), OnLoseMsgBoxCancel);
			}
		}

		private System.Collections.IEnumerator PlayAgain()
		{
			UIMessageMgr.ShowLoadingWnd();
			// One-frame yields separate showing the loader, finishing the old dance and starting
			// the new one.
			yield return null;
			Common.AppInterface.DanceModule.FinishDance();
			yield return null;
			JallaRa.Network.Utility.CSingleton<ClientData.ClientRoom>.Singleton.CanQuitHalfwayInDance = false;
			// The replay is rebuilt from the current room's song, scene and difficulty, with no
			// boss and only the local player.
			ClientData.ClientRoomInfo roomInfo = JallaRa.Network.Utility.CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo;
			Dance.DanceParameter danceParameter = new Dance.DanceParameter();
			danceParameter.MusicID = roomInfo.chooseSongId;
			danceParameter.gameType = Dance.eDanceGameType.SpiritOrdeal;
			danceParameter.StageName = Config_t_scene.Singleton.GetConfig((uint)roomInfo.chooseSceneId).f_Resources;
			danceParameter.difficulty = (byte)roomInfo.chooseGameLevel;
			danceParameter.BossId = 0;
			danceParameter.DancePlayerDataList.Add(JallaRa.Network.Utility.CSingleton<ClientData.ClientRoom>.Singleton.GetSelfRoomData());
			Common.AudioManager.Stop(Common.eAudioChannel.BGM);
			Common.AppInterface.DanceModule.StartDance(Dance.eDanceGameMode.SpiritOrdeal, danceParameter);
		}

	}
}
