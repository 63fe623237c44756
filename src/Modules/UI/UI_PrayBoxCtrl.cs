/*
 * Drives one reward box placed along a prayer progress bar. Show stores the box's config and
 * owning window, positions the box and sets its state. RefreshState runs again whenever
 * ClientActivity raises BoxChangeEvent, which Awake subscribes to and OnDestroy removes. A click
 * claims the box through the owning UI_ActivityPray window when it is receivable, and otherwise
 * opens a small preview of its reward.
 */
using System;
using ClientData;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
namespace Modules.UI
{
    public class UI_PrayBoxCtrl : MonoBehaviour
    {
        [SerializeField]
        private UISprite Sp_Got;
        [SerializeField]
        private UILabel _lbaleCount;
        private UI_ActivityPray prayWnd;
        private Item_t_pray_point preyPoint; 
        private UInt32 m_Number=0;
        private uint m_index = 0;
        /// <summary>
        /// Set only by RefreshState; OnClickBtn reads it to choose between claiming and previewing.
        /// </summary>
        private PrayBoxState state;
        void Awake()
        {
            UIEventListener.Get(gameObject).onClick = OnClickBtn;
            ClientActivity.Singleton.BoxChangeEvent += RefreshState;
        }
        void OnDestroy()
        {
            ClientActivity.Singleton.BoxChangeEvent -= RefreshState;
        }
        void OnClickBtn(GameObject go)
        {
            if (PrayBoxState.Receivable == this.state)
            {
                // With no owning window a receivable box ignores the click, since the method
                // returns either way.
                if (null!=prayWnd)
                {
                    prayWnd.GetRewardBox(preyPoint.f_Index);
                }
                return;
            }
            else
            {
                ShowPreReward(go);
            }
        }
        void ShowPreReward(GameObject go)
        {
            // The preview picks the female or male reward string by the player's sex;
            // UI_RewardPreSmallerWnd reads this param back as its window data.
            RewardPreviewParam param = new RewardPreviewParam()
            {
                type = ERewardPreviewType.RewardSmaller,
                pos = go.transform.position,
                reward = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Girl ? preyPoint.f_FemaleReward : preyPoint.f_MaleReward,
                activityBgPink = true,
            };
            UIManager.ShowUISync(UIFlag.ui_activity_pray, UIFlag.ui_reward_preview_smaller, UIFlag.none, false, param, UIFlag.none);
        }
        public void Show(Item_t_pray_point config,float total,UI_ActivityPray wnd=null,float index=0)
        {
            prayWnd = wnd;
            m_Number = config.f_Number;
            preyPoint = config;
            m_index = config.f_Index;
            // An index of 0 means no explicit position was passed, so the box sits at its own
            // required count. Example: f_Number 30 with total 60 gives posX 30 / 60 * 402 = 201;
            // total must be non-zero.
            if (index == 0)
                index = config.f_Number;
            var posX = index / total * 402;
            this.transform.localPosition = new Vector3(posX,transform.localPosition.y,0);
            var keyString = string.Format("{0}",config.f_Number);
            this._lbaleCount.text =Localization.Get(keyString);
            RefreshState();
            this.gameObject.SetActive(true);
        }
        void RefreshState()
        {
            // A box in the received list wins over the count check, so a claimed box shows as
            // received whatever PrayTimes is.
            if (null!= ClientActivity.Singleton.BoxList)
            {
                foreach (var index in ClientActivity.Singleton.BoxList)
                {
                    if(m_index ==index)
                    {
                        state = PrayBoxState.Received;
                        Sp_Got.spriteName = "BoxRecived";
                        return;
                    }   
                }
            }
            // Example: m_Number 10 with PrayTimes 7 is unreceivable; PrayTimes 10 or more makes it
            // receivable.
            if(CSingleton<ClientActivity>.Singleton.PrayTimes<m_Number)
            {
                state = PrayBoxState.UnReceivable;
                Sp_Got.spriteName = "BoxGray";
            }
            else
            {
                state = PrayBoxState.Receivable;
                Sp_Got.spriteName = "BoxLight";
            }
        }
    }
}
