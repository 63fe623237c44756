/*
 * Lets the player set the gem and gold rewards for a party mini-game and start it. On show, the
 * per-currency caps and defaults are read from the first row of Config_t_partyroom. Any currency
 * with a positive default is locked on with its amount. SetGemCount and SetGoldCount keep each
 * amount between its default and its cap, and every change resets the start confirmation. Starting
 * takes two clicks: the first passes the checks and shows the confirm button, and the second sends
 * the start message and closes the window.
 */
using System;
using ClientData;
using UnityEngine;
using JallaRa;

namespace Modules.UI
{
    public class UI_Yacht_LoveMoreWnd : UIWndBase
    {
        [SerializeField] private GameObject m_StartBtn = null;
        [SerializeField] private GameObject m_CloseBtn = null;
        [SerializeField] private GameObject m_SecondaryOKBtn = null;
        [SerializeField] private UICheckBox m_CheckBoxAddGem = null;
        [SerializeField] private UICheckBox m_CheckBoxAddGold = null;
        [SerializeField] private UIInput m_Add_GemInput = null;
        [SerializeField] private UIInput m_Add_GoldInput = null;
        [SerializeField] private GameObject m_Add_AddGemBtn = null;
        [SerializeField] private GameObject m_Add_AddGoldBtn = null;
        [SerializeField] private UILabel m_LeftTimesTips = null;
        
        /// <summary>
        /// Amounts chosen for each currency; the start message sends them only when their checkbox
        /// is ticked.
        /// </summary>
        private uint setGemCount = 0;
        private uint setGoldCount = 0;
        /// <summary>
        /// Minimum amounts from config; SetGemCount and SetGoldCount never go below them.
        /// </summary>
        private uint defaultGemCount = 0;
        private uint defaultGoldCount = 0;
        /// <summary>
        /// True after one start click passed all checks; the next start click sends the message.
        /// </summary>
        private bool isClickOK = false;
        private uint maxGameTimes = 0;
        /// <summary>
        /// Caps parsed from f_GameRewardsLimit; a currency missing from the config keeps its
        /// previous value, which is 0 before the first show.
        /// </summary>
        private uint maxGemCount = 0;
        private uint maxGoldCount = 0;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_yacht_party_lovemore;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_CloseBtn).onClick = OnCloseClick;
            UIEventListener.Get(m_StartBtn).onClick = OnStartGameClick;
            UIEventListener.Get(m_Add_AddGemBtn).onClick = OnClickAddOneGem;
            UIEventListener.Get(m_Add_AddGoldBtn).onClick = OnClickAddOneGold;
            EventDelegate.Add(m_Add_GemInput.onSubmit, OnAddGemSubmit);
            EventDelegate.Add(m_Add_GoldInput.onSubmit, OnAddGoldSubmit);
            m_SecondaryOKBtn.SetActive(false);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            setGemCount = 0;
            setGoldCount = 0;
            isClickOK = false;

            //读取防刷榜配置
            var c = Config_t_partyroom.Singleton.Array[0];
            // Entries of any currency other than gem or gold are ignored.
            var limitItem = GameHelper.ParseCurrencyItem(c.f_GameRewardsLimit);
            for (int i = 0; i < limitItem.Count; i++)
            {
                if (limitItem[i].currencyType == MallCurrencyType.MallCurrencyType_Gem)
                {
                    maxGemCount = limitItem[i].count;
                }
                else if (limitItem[i].currencyType == MallCurrencyType.MallCurrencyType_Gold)
                {
                    maxGoldCount = limitItem[i].count;
                }
            }
            
            // These calls run before the defaults are re-read below, so defaults from an earlier
            // show still raise the amounts here.
            SetGemCount(setGemCount);
            SetGoldCount(setGoldCount);
            
            //读取默认配置
            var defaultItem = GameHelper.ParseCurrencyItem(c.f_GameRewards);
            for (int i = 0; i < defaultItem.Count; i++)
            {
                if (defaultItem[i].currencyType == MallCurrencyType.MallCurrencyType_Gem)
                {
                    defaultGemCount = defaultItem[i].count;
                    if (defaultGemCount > 0)
                    {
                        // A positive default forces the checkbox on and disables its collider, so
                        // the player cannot untick that currency.
                        m_CheckBoxAddGem.GetComponent<BoxCollider>().enabled = false;
                        m_CheckBoxAddGem.value = true;
                        SetGemCount(defaultGemCount);
                    }
                }
                else if (defaultItem[i].currencyType == MallCurrencyType.MallCurrencyType_Gold)
                {
                    defaultGoldCount = defaultItem[i].count;
                    if (defaultGoldCount > 0)
                    {
                        m_CheckBoxAddGold.GetComponent<BoxCollider>().enabled = false;
                        m_CheckBoxAddGold.value = true;
                        SetGoldCount(defaultGoldCount);
                    }
                }
            }

            maxGameTimes = Config_t_partyroom.Singleton.Array[0].f_GameTimes;
            // Shows the remaining games against the configured daily total.
            m_LeftTimesTips.text = string.Format(Localization.Get("剩余游戏次数：{0}/{1}"), (maxGameTimes - ClientParty.Singleton.GameTimes).ToString(),maxGameTimes);
        }

        /// <summary>
        /// The cap is applied first and the default second, so a default above the cap wins.
        /// Example with cap 100 and default 20: 150 becomes 100, 5 becomes 20, 50 stays 50.
        /// </summary>
        private void SetGemCount(uint count)
        {
            if (count > maxGemCount)
            {
                count = maxGemCount;
            }
            setGemCount = count;
            if (setGemCount < defaultGemCount)
            {
                setGemCount = defaultGemCount;
            }
            m_Add_GemInput.value = setGemCount.ToString();
            HideSeconderTips();
        }
        private void SetGoldCount(uint count)
        {
            if (count > maxGoldCount)
            {
                count = maxGoldCount;
            }
            setGoldCount = count;
            if (setGoldCount < defaultGoldCount)
            {
                setGoldCount = defaultGoldCount;
            }
            m_Add_GoldInput.value = setGoldCount.ToString();
            HideSeconderTips();
        }

        /// <summary>
        /// Checks run in this order: games left, amounts at least the default, at least one
        /// currency ticked, enough currency, and room size. Only the failures for games left,
        /// currency and room size show a message; the other two return without one.
        /// </summary>
        private void OnStartGameClick(GameObject go)
        {
            // With no games left the window also closes.
            if (ClientParty.Singleton.GameTimes >= maxGameTimes)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("您今日游戏次数已用完"), null);
                Close();
                return;
			}
			
			//存在选中但金额小于默认时
			if ((m_CheckBoxAddGem.value && setGemCount < defaultGemCount) ||
                (m_CheckBoxAddGold.value && setGoldCount < defaultGoldCount))
            {
                return;
            }

            //不存在选中
            if (!m_CheckBoxAddGem.value && !m_CheckBoxAddGold.value)
            {
                return;
			}
			
			//存在选中且金额不足
            if ((m_CheckBoxAddGem.value && setGemCount != 0 && !ClientData.ClientPlayer.Singleton.CheckCurrencyEnough(MallCurrencyType.MallCurrencyType_Gem, setGemCount)) ||
                (m_CheckBoxAddGold.value && setGoldCount != 0 && !ClientData.ClientPlayer.Singleton.CheckCurrencyEnough(MallCurrencyType.MallCurrencyType_Gold, setGoldCount)))
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("货币不足!"), null);
                return;
            }

            //房间人数不足
            if (ClientData.ClientRoom.Singleton.CurrRoomInfo.AllPlayer.Count < ClientData.ClientParty.BeginPartyPlayerCount)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(string.Format(Localization.Get("房间人数少于{0}人，不能开启游戏哟!"), ClientData.ClientParty.BeginPartyPlayerCount),null);
                return;
            }

            m_SecondaryOKBtn.SetActive(true);

            // The message is sent only on a second passing click; HideSeconderTips clears
            // isClickOK whenever an amount changes, so a changed amount needs confirming again.
            if (isClickOK)
            {
                //发送游戏开始
                ClientData.ClientParty.Singleton.SendMsgPartyGameStart(m_CheckBoxAddGem.value ? setGemCount : 0, m_CheckBoxAddGold.value ? setGoldCount : 0);
                Close();
            }

            isClickOK = true;
        }

        private void OnClickAddOneGem(GameObject go)
        {
            // Each click adds 10, still capped. Example with cap 100: 95 becomes 100, not 105.
            SetGemCount(setGemCount + 10);
        }

        private void OnClickAddOneGold(GameObject go)
        {
            SetGoldCount(setGoldCount + 10);
        }

        /// <summary>
        /// Called from every amount change, so an earlier confirmation never carries over to new
        /// amounts.
        /// </summary>
        private void HideSeconderTips()
        {
            if (m_SecondaryOKBtn.activeSelf)
            {
                m_SecondaryOKBtn.SetActive(false);
            }
            isClickOK = false;
        }

        private void OnAddGemSubmit()
        {
            // An empty field counts as 0, which SetGemCount then raises to the default.
            if (string.IsNullOrEmpty(m_Add_GemInput.value))
            {
                SetGemCount(0);
                return;
			}
			
			// uint.TryParse fails on text that is not a plain non-negative number, or one larger
			// than uint.MaxValue; such text counts as 0.
			uint gem;
			SetGemCount(uint.TryParse(m_Add_GemInput.value, out gem) ? gem : 0);
        }

        private void OnAddGoldSubmit()
        {
            if (string.IsNullOrEmpty(m_Add_GoldInput.value))
            {
                SetGoldCount(0);
                return;
            }
            uint gold;
            // Unparsable text counts as 0 here as well, and the result is clamped like any other
            // amount.
            SetGoldCount(uint.TryParse(m_Add_GoldInput.value, out gold) ? gold : 0);
        }

        private void OnCloseClick(GameObject go)
        {
            Close();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }
    }
}
