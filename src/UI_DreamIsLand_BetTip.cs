/*
 * Bet confirmation tip. InitTip stores the chosen chip index, bet class and config, then fills the
 * icon and text. The add and reduce buttons change how many chips are staked, never below 1.
 * Confirm checks the player's balance for the configured currency, then either offers a purchase
 * or sends the bet. Any guess result from the server closes the panel.
 */
using ClientData;
using Modules.UI;
using UnityEngine;
using JallaRa;

public class UI_DreamIsLand_BetTip : MonoBehaviour
{
    #region data
    [Header("Panel_tip")]
    [SerializeField]
    private GameObject panel_tip;

    [SerializeField]
    private UISprite spr_Icon;

    [SerializeField]
    private GameObject btn_Confirm;

    [SerializeField]
    private GameObject btn_Cancel;

    [SerializeField]
    private GameObject btn_Back;

    [SerializeField]
    private UILabel lb_content;
    [SerializeField]
    private UILabel lb_jettonCount;

    [SerializeField]
    private UILabel lb_GemCount;

    [SerializeField]
    private GameObject btn_tipJettonAdd;
    [SerializeField]
    private GameObject btn_tipJettonReduce;
    [SerializeField]
    private UISprite spr_tipIcon;


    /// <summary>
    /// Chip index into the config's IconSpriteNames and GetJettonNum, and the target being bet on.
    /// </summary>
    private int m_curBetJetton;
    private int m_curBetClass;

    /// <summary>
    /// Number of chips staked, never below 1; InitTip resets it, and so does a sent bet.
    /// </summary>
    private int m_jettonCount;
    private Item_t_partyisland_bet openItem;
    private string str_LocContent;
    /// <summary>
    /// The currency type from OpenConfigType, cast both to EBetConsumeType for the sprite and to
    /// eConsumeItemType for the balance check.
    /// </summary>
    private int BetType;
    private string str_type;
    #endregion data

    void Start()
    {
        UIEventListener.Get(btn_Confirm).onClick = OnClickBetConfirm;
        UIEventListener.Get(btn_Cancel).onClick = OnClickBetCancel;
        UIEventListener.Get(btn_tipJettonAdd).onClick = OnClickTipJettonAdd;
        UIEventListener.Get(btn_tipJettonReduce).onClick = OnClickTipJettonReduce;
        UIEventListener.Get(btn_Back).onClick = OnClickCloseTip;
        ClientDreamIsLand.Singleton.OnGuessResultRes += OnResult;
    }

    private void OnDestroy()
    {
        ClientDreamIsLand.Singleton.OnGuessResultRes -= OnResult;
    }

    public void InitTip(int betJetton, int betClass,Item_t_partyisland_bet config)
    {
        BetType = ClientDreamIsLand.Singleton.OpenConfigType;
        m_jettonCount = 1;
        panel_tip.SetActive(true);
        spr_Icon.spriteName = config.IconSpriteNames[betJetton];
        m_curBetJetton = betJetton;
        m_curBetClass = betClass;
        openItem = config;
        str_LocContent = ClientDreamIsLand.Singleton.TipContent;
        str_type = config.BetType;
        // Runs after the chip, bet class and bet type are stored, because the text is built from them.
        lb_content.text = ChangeJettonCount();        
        lb_jettonCount.text = m_jettonCount.ToString();
        spr_tipIcon.spriteName = "new/" + ((ClientDreamIsLand.EBetConsumeType)BetType).ToString();
    }

    /// <summary>
    /// Closes on any result, whatever res and count are.
    /// </summary>
    private void OnResult(int res, uint count)
    {
        panel_tip.SetActive(false);
    }

    private void OnClickBetCancel(GameObject btn)
    {
        panel_tip.SetActive(false);
    }



	/// <summary>
	/// The panel is hidden first, so it closes even on early returns. A negative chip index or a
	/// class of 0 or less sends nothing.
	/// </summary>
	private void OnClickBetConfirm(GameObject btn)
    {
        panel_tip.SetActive(false);

        if (m_curBetJetton < 0 || m_curBetClass <= 0)
        {
            return;
        }
        Config_t_consume.eConsumeItemType type = (Config_t_consume.eConsumeItemType)BetType;

        uint itemId = Config_t_consume.Singleton.GetConsumeItemID(type);


        System.Action callBuyCoin = null;
        uint gemCount;
        // Picks the balance and purchase action. An unknown type gives a balance of 0 and no
        // action, so any positive cost fails the check and OK in the prompt does nothing.
        switch (type)
        {
            case Config_t_consume.eConsumeItemType.Gold:
                gemCount = ClientPlayer.Singleton.RoleInfo.GoldCount;
                callBuyCoin = BuyGoldCoin;
                //调起面板 太阳币不够的时候调起面板
                break;
            case Config_t_consume.eConsumeItemType.Pt:
                gemCount = ClientPlayer.Singleton.RoleInfo.PtCount;
                //调起面板 购买PT
                callBuyCoin = BuyPtCoin;
                break;
            case Config_t_consume.eConsumeItemType.Gem:
                gemCount = ClientPlayer.Singleton.RoleInfo.GemCount;
                //调起面板 购买Gem
                callBuyCoin = BuyGemCoin;
                break;
            default:
                gemCount = 0;
                Debug.Log("不存此货币类型" + type.ToString());
                break;
        }
        //单次金额如果大于钻石本身.
        int curPay = m_jettonCount * openItem.GetJettonNum(m_curBetJetton);
        if (gemCount < curPay)
        {
            // The consumed currency's item config only supplies the name for the prompt; a missing
            // config shows an error tip instead.
            Item_t_item config = Config_t_item.Singleton.GetConfig(itemId);
            if (config == null)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("ItemError_34"));
                return;
            }
            string itemname = config.f_Name;
            UIMessageMgr.ShowMessageBoxOKCancel(string.Format(Localization.Get("CoinDontEnough"), itemname),
            ()=> 
            {
                callBuyCoin?.Invoke();
            }, null);
            return;
        }
        Debug.Log(string.Format("当前下注标的为：{0}，当前筹码选择为：{1},当前需要钻石数量为{2}", m_curBetClass, m_curBetJetton, curPay));
        // Sends the config index, bet class, single chip value and chip count separately. The
        // count label is left stale until InitTip rewrites it.
        ClientDreamIsLand.Singleton.SendDreamIslandGuessGamble((int)openItem.f_IndexID, m_curBetClass, openItem.GetJettonNum(m_curBetJetton), m_jettonCount);
        m_jettonCount = 1;
    }


    void BuyGoldCoin()
    {
        UI_BuyGoldWnd.Create(UI_BuyGoldWnd.CurrencyType.Gold);
    }

    /// <summary>
    /// Opens the charge window only while the recharge function switch is on.
    /// </summary>
    void BuyGemCoin()
    {
        //是否开启充值系统
        if (ClientPlayer.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSwitch_Recharge))
        {
            ClientVIP.Singleton.OpenChargeWnd();
        }
        else
        {
            UIMessageMgr.ShowMessageTips(Localization.Get("充值功能准备中，敬请期待！"));
        }

    }

    void BuyPtCoin()
    {
        UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_buy_gold, UIFlag.none, false, UI_BuyGoldWnd.CurrencyType.Apt, UIFlag.none);
    }

    private void OnClickTipJettonAdd(GameObject btn)
    {
        lb_jettonCount.text = (++m_jettonCount).ToString();
        lb_content.text = ChangeJettonCount();
    }
    /// <summary>
    /// At 1 the click is ignored, so the stake never drops to 0.
    /// </summary>
    private void OnClickTipJettonReduce(GameObject btn)
    {
        if (m_jettonCount <= 1)
        {
            return;
        }
        lb_jettonCount.text = (--m_jettonCount).ToString();
        lb_content.text = ChangeJettonCount();
    }
    private void OnClickCloseTip(GameObject btn)
    {
        panel_tip.SetActive(false);
    }

    /// <summary>
    /// Also writes the total to lb_GemCount. With 2 chips worth 50 each, the label shows 100, and
    /// the text is filled with the result name, chip text, 100 and the bet type.
    /// </summary>
    private string ChangeJettonCount()
    {

        int  gemCount;
        string jettonString = ClientDreamIsLand.Singleton.GetJettonString(m_curBetJetton, out gemCount);
        lb_GemCount.text = (m_jettonCount * gemCount).ToString(); 
        return string.Format(str_LocContent, ClientDreamIsLand.Singleton.GetResultString(m_curBetClass), jettonString, m_jettonCount * gemCount, str_type); ;
    }

    #region OnTouirst
}
#endregion OnTouirst
