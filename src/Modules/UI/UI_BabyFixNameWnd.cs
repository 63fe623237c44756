/*
 * Shows a rename dialog for one baby, works out how the rename price is split between two
 * currencies, and sends the new name to ClientBaby. Create passes the BabyInfo as extra window
 * data; OnShowWnd reads it into m_baby, fills the old name and price widgets, and sets m_isEnough,
 * which ClickConfirm later reads. ClickConfirm validates the typed name before ChangeName sends
 * the request, and its callback closes this window and refreshes the baby data and baby house
 * windows.
 */
using ClientData;
using Common;
using System;
using UnityEngine;
using JallaRa;

namespace Modules.UI
{
    sealed internal class UI_BabyFixNameWnd : UI_AutoSortDepthWnd
    {
        [SerializeField]
        Transform m_root;
        [SerializeField]
        BackAndForthWindow m_anim;
        [SerializeField]
        GameObject m_btnClose;
        [SerializeField]
        GameObject m_btnCancel;
        [SerializeField]
        GameObject m_btnConfirm;
        [SerializeField]
        UIInput m_inputOldName;
        [SerializeField]
        UIInput m_inputNewName;
        [SerializeField]
        GameObject m_gem;
        [SerializeField]
        UILabel m_labelGemPrice;
        [SerializeField]
        GameObject m_pt;
        [SerializeField]
        UILabel m_labelPtPrice;

        
        BabyInfo m_baby;
        /// <summary>
        /// Layout position of m_pt, captured once in InitWndOnAwake so OnShowWnd can put the widget
        /// back before any rightward shift.
        /// </summary>
        Vector3 m_ptPosition;

        protected override UIFlag UIFlag
        {
            get
            {
                return UIFlag.ui_baby_fix_name;
            }
        }

        public static void Create(BabyInfo baby)
        {
            UIManager.ShowUISync(UIFlag.ui_baby_house, UIFlag.ui_baby_fix_name, UIFlag.none, false, baby);
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            UIEventListener.Get(this.m_btnClose).onClick = ClickClose;
            UIEventListener.Get(this.m_btnCancel).onClick = ClickClose;
            UIEventListener.Get(this.m_btnConfirm).onClick = ClickConfirm;

            EventDelegate.Add(this.m_inputNewName.onChange, OnNameChange);
            m_ptPosition = this.m_pt.transform.localPosition;
        }

        void ClickClose(GameObject go)
        {
            Hide();
        }

        void Hide()
        {
            m_anim.Hide();
            m_anim.OnHide = () =>
            {
                Close();
            };
        }

        void OnNameChange()
        {
            // Each edit writes back the text as returned by CommonFunc.GetStringByLength with the
            // nickname limit, so the field is cut while typing; ClickConfirm still checks the
            // length before sending.
            this.m_inputNewName.value = CommonFunc.GetStringByLength(this.m_inputNewName.value, ClientPlayer.NickNameLengthLimit);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            this.m_baby = wndData.ExData as BabyInfo;

            base.OnShowWnd(wndData);

            m_root.localScale = new UnityEngine.Vector3(0.1f, 0.1f);
            m_anim.Show();

            // These are reset on every show because the window is not destroyed on close, so a flag
            // left false from a previous opening would otherwise block renaming, a price hidden by
            // one would stay hidden, and a price label shifted by one would move further right on
            // each opening.
            m_isEnough = true;
            this.m_gem.SetActive(true);
            this.m_pt.SetActive(true);
            this.m_pt.transform.localPosition = m_ptPosition;

            var oldName = this.m_baby.m_strName;
            this.m_inputOldName.value = oldName;

            var cost = Config_t_baby_constant.Singleton.Array[0].f_ChangeNameCost;
            var gemCount = ClientPlayer.Singleton.GetCurrencyCount(MallCurrencyType.MallCurrencyType_Gem);
            var ptCount = ClientPlayer.Singleton.GetCurrencyCount(MallCurrencyType.MallCurrencyType_Pt);

            // Enough gems hides the gem widget and puts the full price on the pt label; otherwise
            // the gem shortfall is divided by 10 and compared with the pt balance.
            if(gemCount >= cost)
            {
                this.m_gem.SetActive(false);
                this.m_labelPtPrice.text = cost.ToString();
            }
            else
            {
                // With a cost of 100 and 40 gems the shortfall 60 gives 6, so a pt balance of at
                // least 6 takes the split branch.
                var gemCost = (cost - gemCount) / 10;
                if(ptCount >= gemCost)
                {
                    // In the split case the gem label shows the computed value and the pt label
                    // shows the gem balance used up, except that a zero gem balance hides the pt
                    // widget.
                    this.m_labelGemPrice.text = gemCost.ToString();
                    if(gemCount == 0)
                    {
                        this.m_pt.SetActive(false);
                    }
                    else
                    {
                        this.m_labelPtPrice.text = gemCount.ToString();
                        this.m_pt.transform.localPosition += Vector3.right * 100f;
                    }
                }
                else
                {
                    // Neither balance covers the price, so the full cost is shown and m_isEnough
                    // is cleared, which makes ClickConfirm show a shortage tip instead of sending.
                    this.m_gem.SetActive(false);
                    this.m_labelPtPrice.text = cost.ToString();
                    m_isEnough = false;
                }
            }
        }

        private bool m_isEnough = true;

        /// <summary>
        /// Sends the rename for m_baby's id; a reply code of 0 means success, and any other code is
        /// turned into text by using it as a localization key.
        /// </summary>
        void ChangeName(string newName)
        {
            ClientBaby.Singleton.ChangeName(m_baby.m_nID, newName, (msgcode) =>
            {
                if(msgcode == 0)
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("改名成功"));
                    Close();

                    // Each window is refreshed only when UIManager returns an instance of it.
                    var wnd = UIManager.GetUIWnd(UIFlag.ui_baby_data) as UI_BabyDataWnd;
                    if(wnd)
                    {
                        wnd.ResetWnd();
                    }

                    var wnd2 = UIManager.GetUIWnd(UIFlag.ui_baby_house) as UI_BabyHouseWnd;
                    if(wnd2)
                    {
                        wnd2.ResetWnd();
                    }
                }
                else
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get(msgcode.ToString()));
                }
            });
        }

        /// <summary>
        /// Checks run in order, and each failure shows an OK box and returns: blank after trimming,
        /// unchanged from the current name, containing a sensitive word, or longer than the
        /// nickname limit.
        /// </summary>
        void ClickConfirm(GameObject go)
        {
            var newName = m_inputNewName.value;
            var containSensitiveWord = "";
            if (string.IsNullOrEmpty(newName.Trim()))
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("输入不能为空。"));
                return;
            }
            if (newName == m_baby.m_strName)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("新名字与老名字一样。"));
                return;
            }
            // newName is passed by ref, so the name checked for length and sent is whatever the
            // filter leaves in it; the matched word is inserted into the message.
            if (FilterSensitiveWords.IsContainSensitiveWords(ref newName, out containSensitiveWord))
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(string.Format(Localization.Get("ContainSensitiveWords"), containSensitiveWord));
                return;
            }
            if (newName.Length > ClientPlayer.NickNameLengthLimit)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("昵称过长"));
                return;
            }

            var moneyCost = Config_t_baby_constant.Singleton.Array[0].f_ChangeNameCost;
            // Affordability is not read again here; the value computed when the window was shown
            // decides.
            if (m_isEnough)
            {
                ChangeName(newName);
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("货币不足！"));
            }
        }
    }
}
