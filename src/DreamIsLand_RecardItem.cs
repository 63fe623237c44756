/*
 * Fills one row of the bet history: open time, the guessed and actual results as text, win or
 * loss, the amount spent and the reward. The currency icons and the win multiplier come from the
 * current bet config rather than from the record, so every row uses whatever config is current
 * when it is built.
 */
using UnityEngine;
using Common;

public class DreamIsLand_RecardItem : MonoBehaviour
{
    [SerializeField] private GameObject spr_bg;
    [SerializeField] private UILabel lb_time;
    [SerializeField] private UILabel lb_beg;
    [SerializeField] private UILabel lb_result;
    [SerializeField] private UILabel lb_win;
    [SerializeField] private UILabel lb_consume;
    [SerializeField] private UILabel lb_reward;
    [SerializeField] private UISprite spr_icon;
    [SerializeField] private UISprite spr_icon2;
    ClientData.ClientDreamIsLand.EBetConsumeType m_type;

    /// <summary>
    /// The current config is dereferenced without a check, so one must exist. A win pays cost times
    /// f_WinMultiple: a cost of 50 with multiplier 3 shows 150. A loss shows 0.
    /// </summary>
    public void InitItem(JallaRa.DreamIslandGuessBetResult res)
    {
        Item_t_partyisland_bet config = Config_t_partyisland_bet.Singleton.GetCurConfig();
        m_type = (ClientData.ClientDreamIsLand.EBetConsumeType)config.f_BetType;
        spr_icon.spriteName = spr_icon2.spriteName = "new/"+ m_type.ToString();
        System.DateTime time = Common.CommonFunc.ConvertIntDateTime(res.m_nOpenTime);
        lb_time.text = time.ToString();
        lb_beg.text = JallaRa.Network.Utility.CSingleton<ClientData.ClientDreamIsLand>.Singleton.GetResultString(res.m_nBetResult);
        lb_result.text = JallaRa.Network.Utility.CSingleton<ClientData.ClientDreamIsLand>.Singleton.GetResultString(res.m_nRealResult);
        lb_win.text = res.m_nBetResult == res.m_nRealResult ? Localization.Get("胜") : Localization.Get("负");
        lb_consume.text = res.m_nCost.ToString();
        lb_reward.text = res.m_nBetResult == res.m_nRealResult ? (res.m_nCost * config.f_WinMultiple).ToString() : 0.ToString();
    }
}
