/*
 * Popup for activating an honor title, with a quantity picker. InitWndOnAwake wires the click and
 * submit handlers, hides both display roots and sets Amount to 1. OnShowWnd reads the TitleInfo
 * passed in the window data. It picks the time-limited root when the config has a nonzero title
 * time, and the permanent root otherwise. The min, max, add and minus buttons adjust Amount within
 * the item count and pass the chosen root and amount to Refresh.
 */
using UnityEngine;
using JallaRa;
using ClientData;

namespace Modules.UI
{
    public class UI_TitleActivationPopupWnd : UI_PopupWnd
    {

        [SerializeField] private UITextureEx bg;
        [SerializeField] private GameObject btn_min;
        [SerializeField] private GameObject btn_max;
        [SerializeField] private GameObject btn_add;
        [SerializeField] private GameObject btn_minus;
        [SerializeField] private UILabel label_itemAmount;
        [SerializeField] private UIInput input;

        [SerializeField] private GameObject root_TimeSensitive;
        [SerializeField] private GameObject icon_TimeSensitive;

        [SerializeField] private GameObject root_Forever;
        [SerializeField] private GameObject icon_Forever;

        private uint itemAmount = 0;
        public ClientData.TitleInfo titleInfo { get; private set; }

        private GameObject root;
        private byte amount;
        private ClientItemData itemData { get; set; }
        /// <summary>
        /// The setter clamps to a minimum of 1. Because Amount is a byte, 0 is the only value it
        /// rewrites.
        /// </summary>
        public byte Amount
        {
            get
            {
                return amount;
            }

            set
            {
                if (value < 1)
                {
                    amount = 1;
                }
                else
                {
                    amount = value;
                }
            }
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_honor_title_activation;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            UIEventListener.Get(icon_TimeSensitive).onClick = OnClickIcon;
            UIEventListener.Get(icon_Forever).onClick = OnClickIcon;

            UIEventListener.Get(btn_min).onClick = OnClickMin;
            UIEventListener.Get(btn_max).onClick = OnClickMax;
            UIEventListener.Get(btn_add).onClick = OnClickAdd;
            UIEventListener.Get(btn_minus).onClick = OnClickMinus;

            //EventDelegate.Add动态增加，相关组件销毁，则代理也会销毁，不用再remove，当在此add的多，因为启动添加，所以这里只在此添加
            EventDelegate.Add(input.onSubmit, OnClickInput);

            // Both roots start hidden; OnShowWnd chooses which one Refresh receives.
            root_TimeSensitive.SetActive(false);
            root_Forever.SetActive(false);

            Amount = 1;
        }
        //主界面里面是知道类型的，在这里是无法知道的，所以传过来
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // ExData must be a TitleInfo. Any other type gives null here, and the Config access
            // below then throws.
            titleInfo = wndData.ExData as ClientData.TitleInfo;

            if (titleInfo.Config.f_TitleTime != 0)
            {
                root = root_TimeSensitive;
            }
            else
            {
                root = root_Forever;
            }
            Refresh(root);
        }

        public override void InitWndOnStart()
        {
            base.InitWndOnStart();
            bg.SetMainTexture("CommonTex", "panel_bg_new", true, false, false);
        }

        protected override void OnClickBtnOk(GameObject go)
        {
        }

        #region Click Function

        private void Refresh(GameObject go, int num = 1)
        {
        }

        void OnClickIcon(GameObject go)
        {
        }

        private void OnClickMin(GameObject go)
        {
            Amount = 1;
            Refresh(root);
        }

        private void OnClickMax(GameObject go)
        {
            // When itemAmount is 0, the setter turns the cast 0 into 1.
            Amount = (byte)itemAmount;
            Refresh(root, Amount);
        }

        private void OnClickAdd(GameObject go)
        {
            // The comparison is done in int, so Amount + 1 cannot wrap. With an item count of 3,
            // Amount stops at 3.
            if (Amount + 1 <= (byte)itemAmount)
            {
                ++Amount;
            }
            Refresh(root, Amount);
        }

        private void OnClickMinus(GameObject go)
        {
            // Stops at 1, matching the setter's lower bound.
            if (Amount - 1 >= 1)
            {
                --Amount;
            }
            Refresh(root, Amount);
        }
        public void OnClickInput()
        {
        }
        #endregion
    }
}
