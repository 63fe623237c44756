/*
 * Shows one option in a guessing round: its pool total, the local player's stake and the win
 * multiplier from the current bet config. Once the result is known, it swaps the counters for a
 * win marker. InitBegItem must run first, because it stores the option type that ShowResult
 * compares against and the stake that OpenBeg adds to.
 */
using UnityEngine;

public class DreamIsLand_BegItem : MonoBehaviour
{
    [SerializeField] private UILabel lb_sum;
    [SerializeField] private UILabel lb_self;
    [SerializeField] private UILabel lb_reward;
    [SerializeField] private GameObject spr_select;
    [SerializeField] private GameObject spr_result;
    [SerializeField] private GameObject sp_mark;

    int m_sum;
    int m_self;
    JallaRa.EGuessBetResult BetType;

    /// <summary>
    /// Resets the item for a new round. type is cast to the bet-result enum so ShowResult can later
    /// compare it with the drawn result. If there is no current config, the reward label keeps its
    /// previous text.
    /// </summary>
    public void InitBegItem(uint sum,int self,int type)
    {
         sp_mark.SetActive(false);       
        m_sum = (int)sum;
        lb_sum.text = sum.ToString();
        lb_self.text = self.ToString();
        m_self = self;
        BetType = (JallaRa.EGuessBetResult)type;
        Item_t_partyisland_bet config = Config_t_partyisland_bet.Singleton.GetCurConfig();
        if (config != null)
        {
            lb_reward.text = string.Format(Localization.Get("{0}倍奖励"),config.f_WinMultiple);
        }
        lb_sum.gameObject.SetActive(true);
        lb_self.gameObject.SetActive(true);
        spr_result.SetActive(false);
    }

    /// <summary>
    /// Overwrites only the label and leaves m_self unchanged, so a later OpenBeg still adds to the
    /// stake stored by InitBegItem or earlier OpenBeg calls.
    /// </summary>
    public void SetMyCount(int self)
    {
        lb_self.text = self.ToString();
    }

    /// <summary>
    /// Both counters are hidden whatever the outcome. The result sprite and mark appear only when
    /// type equals this item's stored option: stored 2 with type 2 shows them, and type 1 hides
    /// them.
    /// </summary>
    public void ShowResult(int type)
    {
        spr_result.SetActive((int)BetType == type);
        lb_sum.gameObject.SetActive(false);
        lb_self.gameObject.SetActive(false);
        sp_mark.SetActive((int)BetType == type);
    }

    /// <summary>
    /// myself is a delta added to the running stake, while sum replaces the displayed pool total
    /// outright.
    /// </summary>
    public void OpenBeg(int sum,int myself)
    {
        m_self += myself;
        lb_self.text = m_self.ToString();
        lb_sum.text = sum.ToString();
    }

    public void ShowSelect(bool isSelect)
    {
        spr_select.SetActive(isSelect);
    }
}
