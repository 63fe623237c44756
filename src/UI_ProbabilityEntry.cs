/*
 * Opens a probability tips window with text chosen by probabilityEnum, which can be set in the
 * inspector or through ChangeType before a click.
 */
using UnityEngine;
using Modules.UI;

public class UI_ProbabilityEntry : MonoBehaviour
{
	[SerializeField]
	private GameObject btnProbability;
	[SerializeField]
	private ProbabilityEnum probabilityEnum;

	void Awake()
	{
		gameObject.SetActive(true);
		UIEventListener.Get(btnProbability).onClick = OnClickProbability;
	}
	/// <summary>
	/// 点击查看概率
	/// </summary>
	/// <param name="go"></param>
	private void OnClickProbability(GameObject go)
	{
		string info = "";
		switch (probabilityEnum)
		{
			// Any other enum value is used as the numeric key into the probability config's text
			// dictionary.
			default:
				info = Config_t_gailu.Singleton.ConfigDic[(uint)probabilityEnum];
				break;
			case ProbabilityEnum.ElfHatching:
				// These two cases use fixed localization keys instead of the config.
				info = Localization.Get("各类精灵碎片抽中概率：16.3%\r\n金铃的抽中概率：83.64%");
				break;
			case ProbabilityEnum.Constellation:
				info = Localization.Get("黄金星沙抽中概率：59.95%\n彩线、绸缎、流萤的抽中概率：4%-11%\n服饰碎片的抽中概率：4.8%\n手持、翅膀抽中概率：0.03%\n2000次后产出概率调整：20%");
				break;
		}
		UIManager.ShowUISync(UIFlag.common, UIFlag.ui_probability_tips, UIFlag.none, false, info);
	}

	public void ChangeType(ProbabilityEnum type)
	{
		probabilityEnum = type;
	}
}
