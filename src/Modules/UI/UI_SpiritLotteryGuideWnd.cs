/*
 * Guide version of the spirit lottery window: it uses its own UI flag, registers no messages, and
 * takes the rewards it adds before rolling from the SpiritCityGuide_Reward config.
 */
using System.Collections.Generic; using GameHelper = JallaRa.GameHelper;

namespace Modules.UI
{
	public class UI_SpiritLotteryGuideWnd : UI_SpiritLotteryWnd
	{
		protected override void SetWndFlag()
		{
			m_UIID = UIFlag.ui_spirit_lottery_guide;
		}

		public override void RegisterMessage()
		{
		}

		public override void RemoveMessage()
		{
		}

		protected override void OnClickBtnGO(UnityEngine.GameObject go)
		{
			List<JallaRa.RewardItemElem> rewards = GameHelper.ParseRewardItems(Config_t_game_config.Singleton.SpiritCityGuide_Reward);
			listRewardItems.AddRange(rewards);
			StartCoroutine(BeginRoll());
			PlayBtnAnim(go);
		}
	}
}
