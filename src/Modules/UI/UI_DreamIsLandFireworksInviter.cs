/*
 * Popup that shows an invitation to the lucky fireworks activity and answers it. CreateWnd opens
 * it unless the fireworks window already reports the player in a team. OnShowWnd reads the invite,
 * shows the normal or luxury cost from the first firework config row and starts a countdown
 * coroutine. Timing out or the top close button declines through SendDreamIslandRespondInvite,
 * while OK checks the currency and then either accepts through the open fireworks window or opens
 * that window with the invite. CloseWnd stops the countdown before closing so a stopped timer
 * can't decline after the fact.
 */
using System.Collections;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class DreamIslandFireworksInviteData
    {
        /// <summary>
        /// Inviter's role id, passed back when the invite is accepted or declined.
        /// </summary>
        public uint roleId;
        public string strNickName;
        /// <summary>
        /// The normal firework type picks the normal price; any other type is treated as luxury.
        /// </summary>
        public EDreamIslandInviteType type;
        public byte param;
    }
    
    public class UI_DreamIsLandFireworksInviter : UIWndBase
    {
        [SerializeField] private UITextureEx m_TexBg;
        [SerializeField] protected UILabel lblContent;
        [SerializeField] private GameObject btnTopClose;
        [SerializeField] private GameObject btnOK;
        [SerializeField] private UILabel m_CostLabel;
        [SerializeField] private UISprite m_CostSpirit;
        [SerializeField] private UILabel m_CountDownLabel;
        [SerializeField] protected UILabel btnOkLabel;
        
        /// <summary>
        /// Seconds left, started from f_MatchTime and lowered once per second by CountDownShow.
        /// </summary>
        private float m_CountDown;
        private DreamIslandFireworksInviteData m_InviteData;
        /// <summary>
        /// Kept so CloseWnd can stop the countdown.
        /// </summary>
        private Coroutine m_currentCoro;
        
        public static void CreateWnd(DreamIslandFireworksInviteData inviterInfo)
        {
            UI_DreamIsLandFireworks uiDream = UIManager.GetUIWnd(UIFlag.ui_dreamisland_fireworks) as UI_DreamIsLandFireworks;
            // No popup is shown while the player is already in a fireworks team.
            if (uiDream != null && uiDream.InFireworksTeam)
                return;
            
            UIManager.ShowUISync(UIFlag.ui_dream_is_land, UIFlag.ui_dreamisland_fireworks_inviter, UIFlag.none,
                                 false, inviterInfo);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_dreamisland_fireworks_inviter;
        }

        public override void RegisterMessage()
        {
        }

        public override void RemoveMessage()
        {
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            // Both buttons are optional, so missing ones are skipped instead of wired.
            if (btnTopClose != null)
            {
                UIEventListener.Get(btnTopClose).onClick = OnClickBtnTopClose;
            }

            if (btnOK != null)
            {
                UIEventListener.Get(btnOK).onClick = OnClickBtnOk;
            }
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            m_TexBg.SetMainTexture("UI_BG/", "bg_dreamisland_invite");
            base.OnShowWnd(wndData);
            m_InviteData = wndData.ExData as DreamIslandFireworksInviteData;
            // The localization key is a format string with the inviter's nickname at {0}.
            lblContent.text = string.Format(Localization.Get("【{0}】邀请你一起进行幸运烟花活动"), m_InviteData.strNickName);

            bool isNormal = m_InviteData.type == EDreamIslandInviteType.EDreamIslandInviteType_GameFireWorkNormal;
            
            // Only the first firework config row is read; its matching time sets the countdown and
            // its two prices are parsed so the one for this invite type can be shown.
            Item_t_partyisland_firework fs = Config_t_partyisland_firework.Singleton.Array[0];
            GameHelper.RewardItem normal = GameHelper.ParseReward(fs.f_NormalPrice);
            GameHelper.RewardItem luxury = GameHelper.ParseReward(fs.f_LuxuryPrice);
            m_CountDown = fs.f_MatchTime;
            if (isNormal)
            {
                btnOkLabel.text = Localization.Get("普通燃放");
                m_CostLabel.text = string.Format(Localization.Get("消耗：{0}"), normal.ItemCount);
                m_CostSpirit.spriteName =
                        GameHelper.GetConsumeSpriteName((Config_t_consume.eConsumeItemType)normal.ItemID);
            }
            else
            {
                btnOkLabel.text = Localization.Get("豪华燃放");
                m_CostLabel.text = string.Format(Localization.Get("消耗：{0}"), luxury.ItemCount);
                m_CostSpirit.spriteName =
                        GameHelper.GetConsumeSpriteName((Config_t_consume.eConsumeItemType)luxury.ItemID);
            }
            m_currentCoro = UICoroutine.uiCoroutine.StartCoroutine(CountDownShow());
        }

        /// <summary>
        /// The loop runs while the count is at least 0, so a matching time of 10 shows 10 down to
        /// 0, about 11 seconds, before declining.
        /// </summary>
        IEnumerator CountDownShow()
        {
            while(m_CountDown >= 0)
            {
                m_CountDownLabel.text = string.Format(Localization.Get("倒计时:{0}"), m_CountDown);
                yield return new WaitForSeconds(1f);
                m_CountDown--;
            } 
            ColdDownOver();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        /// <summary>
        /// Reaching the end of the countdown declines the invite the same way as a cancel.
        /// </summary>
        void ColdDownOver()
        {
            OnClickCannel(null);
        }

        void OnClickCannel(GameObject go)
        {
            CSingleton<ClientData.ClientDreamIsLand>.Singleton.SendDreamIslandRespondInvite(m_InviteData.type, m_InviteData.roleId, false);
            CloseWnd();
        }

        void OnClickBtnTopClose(GameObject go)
        {
            CSingleton<ClientData.ClientDreamIsLand>.Singleton.SendDreamIslandRespondInvite(m_InviteData.type, m_InviteData.roleId, false);
            CloseWnd();
        }

        /// <summary>
        /// The cost is parsed again from the config instead of being kept from OnShowWnd. Its item
        /// id maps to gold, pt or gem, and any other id leaves MallCurrencyType.Min.
        /// </summary>
        void OnClickBtnOk(GameObject go)
        {
            bool isNormal = m_InviteData.type == EDreamIslandInviteType.EDreamIslandInviteType_GameFireWorkNormal;
            Item_t_partyisland_firework fs = Config_t_partyisland_firework.Singleton.Array[0];
            GameHelper.RewardItem normal = GameHelper.ParseReward(fs.f_NormalPrice);
            GameHelper.RewardItem luxury = GameHelper.ParseReward(fs.f_LuxuryPrice);
            uint itemId = isNormal ? normal.ItemID : luxury.ItemID;
            int payCount = isNormal ? normal.ItemCount : luxury.ItemCount;

            ClientData.MallCurrencyType priceType = ClientData.MallCurrencyType.Min;
            if (itemId == (uint)Config_t_consume.eConsumeItemType.Gold)
                priceType = ClientData.MallCurrencyType.MallCurrencyType_Gold;
            else if (itemId == (uint)Config_t_consume.eConsumeItemType.Pt)
                priceType = ClientData.MallCurrencyType.MallCurrencyType_Pt;
            else if (itemId == (uint)Config_t_consume.eConsumeItemType.Gem)
                priceType = ClientData.MallCurrencyType.MallCurrencyType_Gem;
                
            // If the currency check fails the window stays open and the countdown keeps running.
            if (!CSingleton<ClientData.ClientPlayer>.Singleton.CheckCurrencyEnoughAndTurnBuy(priceType, (uint)payCount))
            {
                return;
            }
            
            UI_DreamIsLandFireworks uiDream = UIManager.GetUIWnd(UIFlag.ui_dreamisland_fireworks) as UI_DreamIsLandFireworks;
            // With the fireworks window open, the chosen type is stored on it and an accept is
            // sent; otherwise that window is opened with the invite data and no accept is sent
            // from here.
            if (uiDream != null)
            {
                uiDream.m_selectInviteType = m_InviteData.type;
                CSingleton<ClientData.ClientDreamIsLand>.Singleton.SendDreamIslandRespondInvite(m_InviteData.type, m_InviteData.roleId, true);
            }
            else
            {
                UIManager.ShowUISync(UIFlag.ui_dream_is_land, UIFlag.ui_dreamisland_fireworks, UIFlag.none,
                                     false, m_InviteData);
            }
            
            CloseWnd();
        }

        /// <summary>
        /// Stops the countdown first so it cannot reach ColdDownOver and decline after the window
        /// has closed.
        /// </summary>
        void CloseWnd()
        {
            if (m_currentCoro != null)
                UICoroutine.uiCoroutine.StopCoroutine(m_currentCoro);
            m_currentCoro = null;
            Close();
        }
    }
}
