/*
 * Feeds a whole set of fish in one request after the player picks a mode with the checkboxes. The
 * first checkbox selects the full fish list, and any other checkbox selects the hanger list.
 * Confirming sends the feed request and closes the window on success; when food runs short, it
 * offers a quick purchase of the missing amount. With no fish to feed, it shows a notice and
 * closes.
 */
using ClientData;
using Common.Messenger;
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    /// 鱼缸一键喂食界面
    /// </summary>
    public class UI_Aquarium_FeedAllFishWnd : UIWndBase
    {


        #region transform

        [SerializeField] private GameObject m_Btn_Close;
        [SerializeField] private UICheckBox[] modeChooseArray;
        [SerializeField] private UITextureEx m_Tex_BG;
        [SerializeField] private GameObject m_Btn_Sure;
        [SerializeField] private GameObject m_Btn_Cancel;

        #endregion

        /// <summary>
        /// 1 养成模式 2鱼缸
        /// </summary>
        private int chooseState;
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_aquarium_feedallfish;
        }
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            for (int i = 0; i < modeChooseArray.Length; i++)
            {
                modeChooseArray[i].onChange = OnModeChoose;
            }

            UIEventListener.Get(m_Btn_Close).onClick = (go) =>
            {
                Close();
            };

            UIEventListener.Get(m_Btn_Sure).onClick = OnClickSure;
            UIEventListener.Get(m_Btn_Cancel).onClick = (go) =>
            {
                Close();
            };

        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            m_Tex_BG.SetMainTexture("CommonTex/", "panel_bg", true, false, false);

        }
        private void OnModeChoose(UICheckBox box)
        {
            // Only the box being checked changes the mode; uncheck events from the other boxes are
            // ignored.
            if (!box.value)
                return;
            // Index 0 maps to 1 and every other index to 2, so 0 still means nothing has been
            // chosen.
            chooseState = box.mIndex == 0 ? 1 : 2;
        }

        private void OnClickSure(GameObject go)
        {
            // Confirm is refused until a mode has been chosen.
            if (chooseState == 0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("选择要投喂的模式"));
                return;
            }

            var allNeedFish = chooseState == 1
                ? CSingleton<ClientFish>.Singleton.GetAllFishList()
                : CSingleton<ClientFish>.Singleton.GetHangerFishIDList();
            // The list only decides whether to send; SendFeedAllFish receives the mode flag, not
            // the list.
            if (allNeedFish.Count > 0)
            {
                //先检查鱼食 数量是否充足
                CSingleton<ClientFish>.Singleton.SendFeedAllFish((lackCount) =>
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(
                        string.Format(Localization.Get("鱼饲料不足，还差{0}个补满，点击确认购买"), lackCount), () =>
                        {
                            // Opens quick buy for item 94 with the missing amount and broadcasts a
                            // food count refresh when the purchase callback runs.
                            UI_QuickBuyWnd.CreateWnd(94, lackCount,
                                () => { Messenger.Broadcast("str_UpdateFoodCount"); }, true);
                        }, null);
                }, chooseState == 1, () =>
                {
                    Close();
                });
                return;
            }

            // The notice text depends on the mode, and the window closes once the notice is
            // acknowledged.
            UIMessageMgr.ShowMessageBoxOnlyOK(chooseState==1?Localization.Get("没有鱼"):Localization.Get("没有饥饿的鱼"), () =>
            {
                Close();
            }, null);
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }
    }
}
