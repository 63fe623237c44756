/*
 * Window for changing the player's nickname, opened over the personal info window. Payment is
 * chosen with two toggles: currency or a rename card. OnShowWnd reads the price config and checks
 * points against gems once, storing the result that ClickConfirm later reads. ClickConfirm
 * validates the name and then sends the change request. A messenger listener is added on show and
 * removed on hide. When the server reply arrives, the listener refreshes the name in the personal
 * info window and closes this one.
 */
using UnityEngine;
using Common;
using Common.Messenger;
using Modules.UI;
using JallaRa;
using ClientData;
using JallaRa.Network.Utility;

internal sealed class UI_FixNameWnd : UIWndBase
{
    [SerializeField]
    private UITextureEx m_bg;

    [SerializeField]
    private GameObject m_CloseBtn;

    [SerializeField]
    private GameObject m_CancelBtn;

    [SerializeField]
    private GameObject m_ConfirmBtn;

    [SerializeField]
    private UIInput m_OldNickName;

    [SerializeField]
    private UIInput m_NewNickName;

    [SerializeField]
    private UILabel m_CostDiaLabel;

    [SerializeField]
    private UISprite m_spCurrency;

    [SerializeField]
    private UILabel m_gemLabel;

    [SerializeField]
    private UISprite m_gemSprite;

    [SerializeField]
    private UIToggle toggleCurrency;

    [SerializeField]
    private UIToggle toggleCard;

    /// <summary>
    /// Computed in OnShowWnd only when the price is in points; ClickConfirm reads it on that same
    /// path.
    /// </summary>
    bool isCurrencyEnough = false;//币是否满足要求
    /// <summary>
    /// Kept in sync by the two toggle handlers; it decides which payment branch ClickConfirm takes.
    /// </summary>
    bool isUseCard = false;
    /// <summary>
    /// Filled by the sensitive word filter and shown in the warning text.
    /// </summary>
    string SensitiveWords = "";

    /// <summary>
    /// The flag travels as the window's extra data and selects the card toggle in OnShowWnd.
    /// </summary>
    public static void CreateUI(bool isUseCard)
    {
        UIManager.ShowUISync(UIFlag.ui_personal_info_new, UIFlag.ui_fix_name, UIFlag.none,false, isUseCard);
    }

    protected override void SetWndFlag()
    {
        m_UIID = UIFlag.ui_fix_name;
    }

    public override void InitWndOnAwake()
    {
        base.InitWndOnAwake();

        m_bg.SetMainTexture("CommonTex/", "panel_bg_new");

        UIEventListener.Get(m_CloseBtn).onClick = ClickClose;
        UIEventListener.Get(m_CancelBtn).onClick = ClickClose;
        UIEventListener.Get(m_ConfirmBtn).onClick = ClickConfirm;

        EventDelegate.Add(m_NewNickName.onChange,OnNameChange);
        EventDelegate.Add(toggleCurrency.onChange, OnUsedCurrency);
        EventDelegate.Add(toggleCard.onChange, OnUsedCard);
    }

    void OnNameChange()
    {
      // Trims the input to the length limit on every change, so typed text beyond the limit is
      // dropped.
      m_NewNickName.value = Common.CommonFunc.GetStringByLength(m_NewNickName.value, ClientData.ClientPlayer.NickNameLengthLimit);
    }

    /// <summary>
    /// Only a toggle turning on changes the flag; the toggle turning off is ignored.
    /// </summary>
    void OnUsedCurrency()
    {
        if (toggleCurrency.value)
        {
            isUseCard = false;
        }
    }

    void OnUsedCard()
    {
        if (toggleCard.value)
        {
            isUseCard  = true;
        }
    }

    #region override function

    public override void OnShowWnd(UIWndData wndData)
    {
        base.OnShowWnd(wndData);

        string oldName = CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleName;
        m_OldNickName.value = oldName;

        // The extra data is cast to bool, so it must be null or a boolean. Null or false selects
        // currency payment.
        if(wndData.ExData != null&&(bool)wndData.ExData == true)
        {
            toggleCard.Set(true);
        }
        else
        {
            toggleCurrency.Set(true);
        }

        Item_t_sundry item = CommonFunc.GetSundryConfigByType(SundryType.ChangeNickNamePrice);
        // Without a price config, the cost labels keep their prefab values and isCurrencyEnough
        // stays as it was.
        if (item != null && item.f_Value != null)
        {
            m_CostDiaLabel.text = item.f_Value.ToString();
            m_spCurrency.spriteName = ClientData.CommonClass.GetCurrencySpriteName((MallCurrencyType)item.f_CurrencyType);

            if(item.f_CurrencyType == (byte)MallCurrencyType.MallCurrencyType_Pt)//如果是pt则依次检测
            {
                isCurrencyEnough = false;
                uint residuePt = 0;//还差多少pt
                uint residueZC = 0;//还差多少钻
                // The out values decide the display. For example, with residuePt 0 and residueZC
                // 20, the gem icon shows "20" and the points icon is hidden. With residueZC 0,
                // only the points icon is shown, at the upper position, with the full price.
                if (CSingleton<ClientData.ClientPlayer>.Singleton.CheckPtAndGemIsEnough(uint.Parse(item.f_Value), out residuePt, out residueZC))
                {
                    isCurrencyEnough = true;
                    if(residueZC == 0)//只有pt部分不足
                    {
                        m_gemSprite.cachedGameObject.SetActive(false);
                        m_spCurrency.cachedGameObject.SetActive(true);
                        m_spCurrency.cachedTransform.localPosition = new Vector3(105,0,0);
                    }
                    else
                    {
                        m_gemLabel.text = residueZC.ToString();
                        m_gemSprite.cachedGameObject.SetActive(true);
                        m_spCurrency.cachedTransform.localPosition = new Vector3(105, -36, 0);
                        if(residuePt == 0)
                        {
                            m_spCurrency.cachedGameObject.SetActive(false);
                        }
                        else
                        {
                            m_spCurrency.cachedGameObject.SetActive(true);
                            m_CostDiaLabel.text = residuePt.ToString();
                        }

                    }
                }
                else
                {
                    // The check failed: the full points price is shown alone and isCurrencyEnough
                    // stays false.
                    m_gemSprite.cachedGameObject.SetActive(false);
                    m_spCurrency.cachedGameObject.SetActive(true);
                    m_spCurrency.cachedTransform.localPosition = new Vector3(105, 0, 0);
                }
            }
            else
            {
                // For any other currency, the price is shown on the gem label and the points
                // sprite is hidden.
                m_spCurrency.cachedGameObject.SetActive(false);
                m_gemSprite.cachedGameObject.SetActive(true);
                m_gemLabel.text = item.f_Value.ToString();
            }
        }

        // Added on each show and removed in OnHideWnd, so the reply handler is active only while
        // the window is open.
        Messenger.AddListener("ChangeNickNameResHandle", ChangeRoleNameResHandle);
    }

    public override void OnHideWnd()
    {
        base.OnHideWnd();

        Messenger.RemoveListener("ChangeNickNameResHandle", ChangeRoleNameResHandle);
        // Clears the new name so that the next show starts empty.
        m_NewNickName.value = "";
    }
    #endregion

    #region Chat Type UIEventListener
    void ClickClose(GameObject go)
    {
        UIManager.HideUIWnd(UIID);
    }

    void ClickConfirm(GameObject go)
    {
        string newName = m_NewNickName.value;

        // Checks run in order: blank, then sensitive words, then length. The first failure shows a
        // tip and stops.
        if (string.IsNullOrEmpty(newName.Trim()))
        {
            UIMessageMgr.ShowMessageTipsById("输入不能为空。");
            return;
        }

        // The name is passed by ref, so the filter can change newName before it is length-checked
        // and sent.
        if (FilterSensitiveWords.IsContainSensitiveWords(ref newName,out SensitiveWords))
        {
            UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("ContainSensitiveWords"), SensitiveWords));
            return;
        }
        if (newName.Length > ClientData.ClientPlayer.NickNameLengthLimit)
        {
            UIMessageMgr.ShowMessageTips(Localization.Get("昵称过长"));
            return;
        }

        if (!isUseCard)
        {
            Item_t_sundry item = CommonFunc.GetSundryConfigByType(ClientData.SundryType.ChangeNickNamePrice);
            if (item != null)
            {
                if(item.f_CurrencyType == (byte)MallCurrencyType.MallCurrencyType_Pt)
                {
                    // Relies on the check made when the window was shown, not on the current
                    // balance.
                    if (isCurrencyEnough)
                    {
                        CSingleton<ClientData.ClientPlayer>.Singleton.SendMsgChangeNickName(newName, false);
                    }
                    else
                    {
                        UIMessageMgr.ShowMessageTipsById("MallReturn_5");
                    }
                }
                else
                {
                    // For other currencies, the balance is checked at click time, and the request
                    // is sent only when the check passes.
                    if (CSingleton<ClientData.ClientPlayer>.Singleton.CheckCurrencyEnoughAndTurnBuy((MallCurrencyType)item.f_CurrencyType, uint.Parse(item.f_Value)))
                    {
                        CSingleton<ClientData.ClientPlayer>.Singleton.SendMsgChangeNickName(newName, false);
                    }
                }
            }
            else
            {
                UnityEngine.Debug.LogError("Cant find the sundry config,please check the config table!!!");
            }
        }
        else
        {
            uint id = Config_t_consume.Singleton.GetConfig((uint)MallCostType.Rename).f_ItemID;
            // Sending requires at least one rename card in the bag; otherwise a tip is shown and
            // nothing is sent.
            if (CSingleton<ClientItem>.Singleton.GetItemAllCount(id) < 1)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("您当前没有改名卡，可选择其他方式进行改名。改名不成功。"));
                return;
            }
            CSingleton<ClientData.ClientPlayer>.Singleton.SendMsgChangeNickName(newName, true);
        }
    }
    #endregion

    /// <summary>
    /// Runs on the server's rename reply: it refreshes the name in the personal info window, if
    /// that window is open, and closes this one.
    /// </summary>
    void ChangeRoleNameResHandle()
    {
        UI_PersonalInfoNewWnd ppWnd = UIManager.GetUIWnd(UIFlag.ui_personal_info_new) as UI_PersonalInfoNewWnd;
        if(null != ppWnd)
        {
            ppWnd.RefreshName();
        }
        UIManager.HideUIWnd(UIID);
    }

}
