/*
 * Lets the player shorten the magic array cooldown by buying units, each worth oneNumbTime minutes
 * for oneNumbPrices gems. The buttons keep curAddNumb between 1 and the number of units that
 * covers the remaining cooldown, and UpdatePrices redraws the labels after each change. OK
 * re-checks that limit and the gem balance, then sends the request; the OnMagicArraySpeedUpRes
 * reply closes the window on success.
 */
using UnityEngine;
using ClientData;
using JallaRa.Network.Utility;
using Common.Messenger;

namespace Modules.UI
{
    public sealed class UI_MagicArraySpeedUpWnd : UIWndBase
    {
        [SerializeField] private GameObject btnClose;
        [SerializeField] private UILabel lblOnePrices;
        [SerializeField] private UILabel lblUpTime;
        [SerializeField] private UILabel lblTotalPrices;
        [SerializeField] private GameObject btnMin;
        [SerializeField] private GameObject btnMax;
        [SerializeField] private GameObject btnSubOne;
        [SerializeField] private GameObject btnAddOne;
        [SerializeField] private GameObject btnOK;
        [SerializeField] private GameObject btnCancel;
        [SerializeField] private UILabel lblTime;

        private int curAddTime = 1;
        /// <summary>
        /// Counts units, not minutes: the minutes bought are this times oneNumbTime, and the gem
        /// cost is this times oneNumbPrices.
        /// </summary>
        private int curAddNumb = 1;
        private int maxTime;
        private int oneNumbTime;
        private int oneNumbPrices;
        private bool isOverdraw;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_spirit_magic_array_speed_up;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(btnClose).onClick = OnClickBtnClose;
            UIEventListener.Get(btnMin).onClick = OnClickBtnMin;
            UIEventListener.Get(btnMax).onClick = OnClickBtnMax;
            UIEventListener.Get(btnOK).onClick = OnClickBtnOK;
            UIEventListener.Get(btnCancel).onClick = OnClickBtnCancel;

            UIContinuousClick.Get(btnSubOne).onClick = OnClickBtnSubOne;
            UIContinuousClick.Get(btnAddOne).onClick = OnClickBtnAddOne;

            // Both unit values are read once here; int.Parse throws if a config value is not an
            // integer.
            oneNumbTime = int.Parse(Config_t_system_config.Singleton.GetConfig(70).f_value);
            oneNumbPrices = int.Parse(Config_t_sundry.Singleton.GetConfig((uint)17).f_Value);
        }


        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<uint>.AddListener("OnMagicArraySpeedUpRes", OnSpeedUpRes);
        }
        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<uint>.RemoveListener("OnMagicArraySpeedUpRes", OnSpeedUpRes);
        }


        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // Treats the cooldown as seconds and rounds it up to whole minutes, so 3700 gives 62.
            // Each show also resets the count to one unit.
            maxTime = Mathf.CeilToInt(CSingleton<ClientSpirit>.Singleton.MagicArrayCD() * 1f / 60);
            curAddTime = 1;
            curAddNumb = 1;
            UpdatePrices();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();

        }

        private void UpdatePrices()
        {
            lblOnePrices.text = string.Format(Localization.Get("[ff4c7f]{0}/{1}[505050]分钟"),
                            oneNumbPrices, oneNumbTime);

            lblUpTime.text = string.Format(Localization.Get("[ff4c7f]{0}[505050]分钟"),
                oneNumbTime * curAddNumb);

            lblTotalPrices.text = (oneNumbPrices * curAddNumb).ToString();
            lblTime.text = (curAddNumb).ToString();
        }
        private void OnClickBtnClose(GameObject go)
        {
            UIManager.HideUIWnd(UIID);
        }
        private void OnClickBtnMin(GameObject go)
        {
            if (curAddNumb != 1)
            {
                curAddNumb = 1;
                UpdatePrices();
            }
        }
        private void OnClickBtnMax(GameObject go)
        {
            // The fewest units that cover the cooldown: 62 minutes with 10-minute units gives 7.
            int minMaxAddNumb = Mathf.CeilToInt(maxTime / (float)oneNumbTime);
            if (curAddNumb != minMaxAddNumb)
            {
                curAddNumb = minMaxAddNumb;
                UpdatePrices();
            }
        }
        private void OnClickBtnSubOne()
        {
            if ((curAddNumb - 1) <= 0)
                return;
            curAddNumb -= 1;
            UpdatePrices();
        }
        private void OnClickBtnAddOne()
        {
            // Adding stops once the units already cover maxTime, so the highest count reachable
            // equals the Max button's value. At 6 units, 60 < 62 allows a seventh; at 7 units, 70
            // does not.
            if ((curAddNumb * oneNumbTime) < maxTime)
            {
                curAddNumb += 1;
                UpdatePrices();
            }
        }
        private void OnClickBtnOK(GameObject go)
        {
            // Recomputed from the current cooldown rather than kept from OnShowWnd. A count above
            // the units now needed is cut down and isOverdraw is set, so the success reply can
            // explain the change. If the cooldown is already 0, the count drops to 0.
            maxTime = Mathf.CeilToInt(CSingleton<ClientSpirit>.Singleton.MagicArrayCD() * 1f / 60);

            int minMaxAddNumb = Mathf.CeilToInt(maxTime / (float)oneNumbTime);
            isOverdraw = false;

            if (curAddNumb > minMaxAddNumb)
            {
                curAddNumb = minMaxAddNumb;
                isOverdraw = true;
                UpdatePrices();
            }

            // Returns without sending when the gem check fails; the amount checked is units times
            // the unit price.
            if (!CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnoughAndTurnBuy(MallCurrencyType.MallCurrencyType_Gem,
                (uint)(curAddNumb * oneNumbPrices), false))
                return;

            UIMessageMgr.ShowMsgWait(true, "");
            // The request carries minutes, not units, and the wait indicator stays up until
            // OnSpeedUpRes clears it.
            CSingleton<ClientSpirit>.Singleton.SendMsgMagicArraySpeedUp((short)(oneNumbTime * curAddNumb));
        }

        private void OnSpeedUpRes(uint resType)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            // Zero means success: the clamp tip appears if OK cut the count, and the window
            // closes. Any other code serves as a localization key for an error box.
            if (0 == resType)
            {
                if (isOverdraw)
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("您填写加速时间超出最大可加速时间，为避免给您造成多余损失，系统自动修正为最大可加速时间。"));
                }
                OnClickBtnClose(null);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(resType.ToString()), null, null);
            }
        }

        private void OnClickBtnCancel(GameObject go)
        {
            OnClickBtnClose(null);
        }
    }
}
