/*
 * Runs the window shown while the player dances on hook. It shows today's coin total against the
 * daily cap, the per-minute rate, and buttons for cloth optimization, hiding the UI, chat and
 * closing. OnShowWnd reads the room type to pick either the sakura-coin or the rainbow-coin cap
 * and rate from the first world-constant row. It then calls OnRefreshSakuraCoin, which reads the
 * matching today value; the same method runs again on every "Str_RefreshSakuraCoin" message.
 * Because maxCoinValue is set only in OnShowWnd, a refresh before the first show displays a cap of
 * 0.
 */
using ClientData;
using Common.Messenger;
using UIAnimation;
using UnityEngine;
using UnityEngine.UI;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_DanceOnHook : UIWndBase
    {
        [SerializeField] private GameObject btnClose;
        [SerializeField] private GameObject btnChat;
        [SerializeField] private UISprite btnOptimize;
        [SerializeField] private UISprite btnHide;
        [SerializeField] private UILabel lblLimitUp;
        [SerializeField] private UILabel lblAddValue;
        [SerializeField] private UILabel lblLimitUpTips;

        /// <summary>
        /// Today's earned coins in the room's currency; assigned only in OnRefreshSakuraCoin.
        /// </summary>
        uint currentCoinValue;
        /// <summary>
        /// Daily cap set in OnShowWnd; room types other than Japan and Hawaii leave it at its
        /// previous value, or 0 on first show.
        /// </summary>
        uint maxCoinValue;
        /// <summary>
        /// Time.time of the last accepted optimize click, used for a half-second debounce.
        /// </summary>
        float clickBtnOptimizeTime;

        public static void CreateUI(Transform target)
        {
            UIManager.ShowUISync(UIFlag.ui_dance, UIFlag.ui_dance_onhook, UIFlag.none, false, target);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_dance_onhook;
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // Paired with the removal in RemoveMessage so the handler does not outlive the
            // window's registration.
            Messenger.AddListener("Str_RefreshSakuraCoin", OnRefreshSakuraCoin);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger.RemoveListener("Str_RefreshSakuraCoin", OnRefreshSakuraCoin);
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(btnClose).onClick = OnClickClose;
            UIEventListener.Get(btnOptimize.cachedGameObject).onClick = OnClickBtnOptimize;
            UIEventListener.Get(btnHide.cachedGameObject).onClick = OnClickBtnHide;
            UIEventListener.Get(btnChat).onClick = OnClickOpenChat;
            //增加安全区域左右偏移    
            SafeArea.AddComponent(transform.Find("Panel_20/HotSpringExpRoot"), ESafeArea.Right);
            SafeArea.AddComponent(transform.Find("Panel_20/Anchor_BL"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("Panel_20/Anchor_TL"), ESafeArea.Left);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            //判断是樱花还是彩虹房间
            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.Japan)
            {
                lblLimitUpTips.text = Localization.Get("跳舞樱花币日上限：");
                // Only row 0 of the world-constant table is read, for both the cap and the rate.
                maxCoinValue = Config_t_world_constant.Singleton.Array[0].f_DanceRewardLimit;
                lblAddValue.text = string.Format(Localization.Get("{0}樱花币/分钟"), Config_t_world_constant.Singleton.Array[0].f_AutoDanceRewardPerMinute.ToString());
            }
            //判断是樱花还是彩虹房间
            else if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.Hawaii)
            {
                lblLimitUpTips.text = Localization.Get("跳舞彩虹币日上限：");
                maxCoinValue = Config_t_world_constant.Singleton.Array[0].f_RainbowCoinLimit;
                lblAddValue.text = string.Format(Localization.Get("{0}彩虹币/分钟"), Config_t_world_constant.Singleton.Array[0].f_RainbowCoinPerMinute.ToString());
            }
            // Runs after maxCoinValue is assigned so the label shows the cap for this room rather
            // than a stale one.
            OnRefreshSakuraCoin();
            RefreshBtnOptimize();

            if (wndData.ExData != null)
            {
                // ExData must be a Transform, or the cast throws InvalidCastException; a null
                // ExData skips the camera change entirely.
                Messenger<bool, GameObject,float>.Broadcast("ChangeRoomCameraState", true, ((Transform)wndData.ExData).gameObject, 13);
            }
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Always broadcasts the camera-off state with a null target, even if OnShowWnd sent no
            // camera-on message.
            Messenger<bool, GameObject,float>.Broadcast("ChangeRoomCameraState", false, null, 13);
        }

        private void OnClickBtnOptimize(GameObject go)
        {
            // For example, a click at 10.0 s is accepted, one at 10.3 s is ignored because 10.3 is
            // not greater than 10.5, and one at 10.6 s is accepted.
            if (Time.time > clickBtnOptimizeTime + 0.5f)
            {
                clickBtnOptimizeTime = Time.time;

                CSingleton<ClientSetting>.Singleton.IsOpenClothOptimize = !CSingleton<ClientSetting>.Singleton.IsOpenClothOptimize;
                RefreshBtnOptimize();
            }
        }

        private void RefreshBtnOptimize()
        {
            // The enabled setting selects the "off" sprite and the disabled setting selects the
            // "on" sprite.
            btnOptimize.spriteName = CSingleton<ClientSetting>.Singleton.IsOpenClothOptimize ? "new/btn_optimize_off" : "new/btn_optimize_on";
        }

        private void OnClickBtnHide(GameObject go)
        {
            // Only sends false; this window contains no code that sends the matching true.
            Messenger<bool>.Broadcast(MessengerEventDef.OnChangeUIDisplayState, false);
        }

        private void OnClickClose(GameObject go)
        {
            // The dance ends only when the player confirms; cancelling leaves everything as it is,
            // and this method does not hide the window itself.
            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("跳累了？休息会儿"), () =>
            {
                CSingleton<ClientWorld>.Singleton.SendMsgEndTaikoDance();
            });
        }

        private void OnClickOpenChat(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_chat, UIFlag.ui_world);
        }

        private void OnRefreshSakuraCoin()
        {
            // For any other room type currentCoinValue keeps its last value, so the label repeats
            // the earlier number.
            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.Japan)
            {
                currentCoinValue = CSingleton<ClientWorld>.Singleton.todaySakuraValue;
            }
            else if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomType == CreateRoomType.Hawaii)
            {
                currentCoinValue = CSingleton<ClientWorld>.Singleton.todayRainBowValue;
            }
            lblLimitUp.text = string.Format("{0}/{1}", currentCoinValue, maxCoinValue);
        }
    }
}
