/*
 * Constellation screen with a scrolling list of star-sign buttons and three mutually exclusive
 * panels: star plate, cloth upgrade and light star. Showing the window rebuilds the sign buttons
 * from Config_t_star_sign, selects the player's current sign, then opens the panel named by ExData
 * or else the light-star panel. Picking an open sign asks ClientStarSign to switch the current
 * sign, with a wait indicator shown until "OnChangeCurrStarSignRes" arrives and refreshes the
 * visible panel. Listeners added in InitWndOnStart are removed in OnHideWnd along with the
 * background image.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ClientData;
using Common;
using UIAnimation;
using UIAnimation.Actions;
using Common.Messenger;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_ConstellationWnd : UIWndBase, UI_ConstellationStarSignWidget.IHandler
    {
        [SerializeField]
        UI_CommonCurrency m_top;
        [SerializeField]
        UITexture m_textureBg;
        [SerializeField]
        UI_ConstellationStarSignWidget m_starButtomTemplate;
        [SerializeField]
        UIScrollView m_scrollStarButtons;
        [SerializeField]
        UIGrid m_gridStarButtons;
        [SerializeField]
        UIScrollBar m_starSignBar;
        [SerializeField]
        ActionRunner m_animLeftButtons;
        [SerializeField]
        UISprite m_btnOpenStarPlate;
        [SerializeField]
        UISprite m_btnOpenClothesUpgrade;
        [SerializeField]
        UISprite m_btnOpenLightStar;
        [SerializeField]
        UI_ConstellationStarPlateWidget m_starPlate;
        [SerializeField]
        UI_ConstellationClothUpgrade m_clothUpgrade;
        [SerializeField]
        UI_ConstellationLightStarWidget m_lightStar;
        [SerializeField]
        GameObject BtnHelp;

        /// <summary>
        /// Tracks which panel is visible; ShowWidget compares against it to skip redundant
        /// switches, and OnChangeCurrStarSignRes uses it to refresh the active panel.
        /// </summary>
        private SubWindow m_currentSubWindow;

        private MainImageAssetItem m_assetImage;

        /// <summary>
        /// Button widgets are pooled: ResetStarSingButtons reuses existing entries by index and
        /// instantiates new ones only when the config has more signs.
        /// </summary>
        List<UI_ConstellationStarSignWidget> m_starSigns = new List<UI_ConstellationStarSignWidget>();


        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_constellation;
        }

        public override void InitWndOnStart()
        {
            base.InitWndOnStart();
            //添加按钮监听
            UIEventListener.Get(m_top.BtnClose).onClick = OnClickClose;
            UIEventListener.Get(m_btnOpenStarPlate.gameObject).onClick = OnClickOpenStarPlate;
            UIEventListener.Get(m_btnOpenClothesUpgrade.gameObject).onClick = OnClickOpenClothesUpgrade;
            UIEventListener.Get(m_btnOpenLightStar.gameObject).onClick = OnClickOpenLightStar;
            UIEventListener.Get(BtnHelp).onClick = OnHelpClick;

            //调用的地图
            m_assetImage = new MainImageAssetItem("UI_BG/", "star_sign_background", true, false);
            m_assetImage.Load(delegate ()
            {
                m_textureBg.mainTexture = m_assetImage.TexObject;
            });

            //监听服务器请求
            Messenger<uint>.AddListener("OnChangeCurrStarSignRes", OnChangeCurrStarSignRes);
            Messenger<uint>.AddListener("InjectStarSandFull", OnInjectStarSandFull);
            Transform trans;

            #region 安全区适配
            //左上角货币适配
            trans = transform.Find("UI_CommonCurrency/Panel_20/Anchor_TL");
            // Each anchor is handed to SafeArea with the side it sits on; the top-right currency
            // anchor also passes a child path along with it.
            SafeArea.AddComponent(trans, ESafeArea.Left);

            //右上角货币适配
            trans = transform.Find("UI_CommonCurrency/Panel_20/Anchor_TR");
            SafeArea.AddComponent(trans, ESafeArea.Right, new List<string>() {
                "CurrencyRoot/Sprite_TopCurrencyBG",
            });

            //左右边适配
            trans = transform.Find("Panel_10/Anchor_CL");
            SafeArea.AddComponent(trans, ESafeArea.Left);
            trans = transform.Find("Panel_10/Anchor_CR");
            SafeArea.AddComponent(trans, ESafeArea.Right);
            #endregion
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();

            // The background image is loaded in InitWndOnStart and released here; the window is
            // destroyed once hidden, so the next show starts it anew.
            if (m_assetImage != null)
            {
                m_assetImage.Destroy();
                m_assetImage = null;
            }

            Messenger<uint>.RemoveListener("OnChangeCurrStarSignRes", OnChangeCurrStarSignRes);
            Messenger<uint>.RemoveListener("InjectStarSandFull", OnInjectStarSandFull);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            ResetStarSingButtons();

            UI_ConstellationStarSignWidget target = null;
            for (int i = 0; i < m_starSigns.Count; i++)
            {
                // The current sign is matched on f_StarSignID, as in SelectStarSign.
                if (m_starSigns[i].Config.f_StarSignID == CSingleton<ClientStarSign>.Singleton.CurrStarSignID)
                {
                    target = m_starSigns[i];
                    break;
                }
            }

            // Falls back to the first button when no button matches CurrStarSignID.
            SelectStarSign(target == null ? m_starSigns[0] : target);

            // Resetting to None ensures the following ShowWidget call is not skipped as a repeat
            // of the panel shown last time.
            m_currentSubWindow = SubWindow.None;
            if (wndData != null && wndData.ExData != null)
            {
                // ExData is unboxed straight to SubWindow, so callers must pass that enum value.
                ShowWidget((SubWindow)wndData.ExData);
            }
            else
            {
                // ShowWidget runs after SelectStarSign, so the star plate can read
                // m_selectedStarSign.
                ShowWidget(SubWindow.LightStar);
            }
        }

        void ResetStarSingButtons()
        {
            // Walks every star-sign config entry in dictionary order, binding each entry to a
            // button and counting how many buttons report isOpen.
            var iter = Config_t_star_sign.Singleton.configDic.GetEnumerator();
            int index = 0;
            int count = 0;
            while (iter.MoveNext())
            {
                var kv = iter.Current;
                UI_ConstellationStarSignWidget widget = null;
                if (index < m_starSigns.Count)
                {
                    widget = m_starSigns[index];
                }
                else
                {
                    widget = m_starButtomTemplate.Instantiate<UI_ConstellationStarSignWidget>(m_gridStarButtons.transform);
                    m_starSigns.Add(widget);
                }
                widget.Reset(m_scrollStarButtons, kv.Value, this, false);
                widget.Show = true;
                if (widget.isOpen)
                {
                    count++;
                }
                index++;
            }
            // Buttons left over from a larger earlier config are hidden rather than destroyed.
            for (int i = Config_t_star_sign.Singleton.configDic.Count; i < m_starSigns.Count; i++)
            {
                m_starSigns[i].Show = false;
            }

            // Scrolls the list toward the later open signs: with 12 buttons and 5 open, the bar
            // value is (5 - 2) * (1 / 9) = 0.33. With two or fewer open signs, the bar is left
            // where it was.
            if (count > 2)
            {
                int numHide = m_starSigns.Count - 3;
                m_starSignBar.value = (count - 2) * (1.0f / numHide);
            }
            m_gridStarButtons.Reposition();
        }

        void OnClickClose(GameObject go)
        {
            Close();
            // After closing, the task window is reopened when it was the screen this one was
            // opened from.
            if (PreUIID == UIFlag.ui_task)
            {
                UIManager.ShowUISync(UIFlag.ui_task, UIFlag.none, true, null, UIID);
            }
        }

        void OnClickOpenStarPlate(GameObject go)
        {
            ShowWidget(SubWindow.StarPlate);
        }

        void OnClickOpenClothesUpgrade(GameObject go)
        {
            ShowWidget(SubWindow.ClothUpgrade);
        }

        void OnClickOpenLightStar(GameObject go)
        {
            ShowWidget(SubWindow.LightStar);
        }

        void OnHelpClick(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_help, UIFlag.ui_help, UIFlag.none, false, HelpType.Constellation);
        }

        void ShowWidget(SubWindow subWindow)
        {
            // Repeating the current panel is a no-op, so clicking the active tab does not reset
            // it.
            if (m_currentSubWindow == subWindow)
            {
                return;
            }

            m_currentSubWindow = subWindow;

            bool openPlate = subWindow == SubWindow.StarPlate;
            bool openClothUpgrade = subWindow == SubWindow.ClothUpgrade;
            bool showLightStarInfo = subWindow == SubWindow.LightStar;

            m_starPlate.Show = openPlate;
            m_clothUpgrade.Show = openClothUpgrade;
            m_lightStar.Show = showLightStarInfo;

            // The currency bar is hidden for cloth upgrade; the gem-star counter shows only with
            // the star plate, and the gold-star counter only with light star.
            m_top.CurrencyRoot.gameObject.SetActive(!openClothUpgrade);
            m_top.ObjGemStar.gameObject.SetActive(openPlate);
            m_top.ObjGoldStar.gameObject.SetActive(showLightStarInfo);

            var bgHighlight = "btn_bg2";
            var bgNormal = "btn_bg1";
            m_btnOpenStarPlate.spriteName = openPlate ? bgHighlight : bgNormal;
            m_btnOpenClothesUpgrade.spriteName = openClothUpgrade ? bgHighlight : bgNormal;
            m_btnOpenLightStar.spriteName = showLightStarInfo ? bgHighlight : bgNormal;

            ResetSubWindow(subWindow);
        }

        void ResetSubWindow(SubWindow subWindow)
        {
            switch (subWindow)
            {
                case SubWindow.StarPlate:
                    // Reads m_selectedStarSign, so a sign must already be selected before the star
                    // plate is shown.
                    m_starPlate.Reset(m_selectedStarSign.Config);
                    break;
                case SubWindow.ClothUpgrade:
                    m_clothUpgrade.Reset();
                    break;
                case SubWindow.LightStar:
                    m_lightStar.Reset(0);
                    break;
                default:
                    // SubWindow.None and any other unlisted value reach here and throw.
                    throw new System.InvalidOperationException("Unknown sub window: " + subWindow);
            }
        }

        /// <summary>
        /// Explicit interface implementation: sign buttons call this through IHandler when clicked,
        /// which routes them to the same selection used on show.
        /// </summary>
        void UI_ConstellationStarSignWidget.IHandler.OnSelect(UI_ConstellationStarSignWidget self, Item_t_star_sign config)
        {
            SelectStarSign(self);
        }

        UI_ConstellationStarSignWidget m_selectedStarSign;
        void SelectStarSign(UI_ConstellationStarSignWidget widget)
        {
            // Reselecting the same button does nothing, which also prevents a second change
            // request.
            if (m_selectedStarSign == widget)
            {
                return;
            }

            //判断是否能切换星座
            List<ClientStarSignData> listStarSignDatas = CSingleton<ClientStarSign>.Singleton.ListAllSign;
            ClientStarSignData clientStarSignData = null;
            for (int i = 0; i < listStarSignDatas.Count; i++)
            {
                if (listStarSignDatas[i].ID == widget.Config.f_StarSignID)
                {
                    clientStarSignData = listStarSignDatas[i];
                    break;
                }
            }

            // Only signs that ClientStarSign lists and marks open can be selected; a sign missing
            // from ListAllSign is treated like a locked one.
            if (clientStarSignData != null && clientStarSignData.IsOpen)
            {
                m_selectedStarSign = widget;
                for (int i = 0; i < m_starSigns.Count; i++)
                {
                    var item = m_starSigns[i];
                    item.SetSelectedState(widget == item);
                }

                // A server request is sent only when the sign differs from the current one; the
                // wait indicator is cleared in OnChangeCurrStarSignRes.
                if (clientStarSignData.ID != CSingleton<ClientStarSign>.Singleton.CurrStarSignID)
                {
                    CSingleton<ClientStarSign>.Singleton.ChangeCurrStarSign(clientStarSignData.ID);
                    UIMessageMgr.ShowMsgWait(true);
                }

                m_animLeftButtons.Run();
            }
            else
            {
                // For a locked sign, the tip names its prerequisite sign found through f_FrontID;
                // a missing prerequisite config is only logged.
                var frontID = widget.Config.f_FrontID;
                var frontConfig = Config_t_star_sign.Singleton.GetConfig(frontID);
                if (frontConfig != null)
                {
                    UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("ENeedLightBeforeAllStars"), frontConfig.f_StarSignName));
                }
                else
                {
                    Debug.LogError("front config is null, id:　" + frontID);
                }
            }
        }

        void OnChangeCurrStarSignRes(uint msgCode)
        {
            UIMessageMgr.ShowMsgWait(false);

            // msgCode 0 means success; any other code is shown in a message box, using the code's
            // text as the localization key.
            if (msgCode == 0)
            {
                ResetSubWindow(m_currentSubWindow);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msgCode.ToString()), null, null);
            }
        }

        void OnInjectStarSandFull(uint starID)
        {
            m_lightStar.Reset(starID);

            var data = CSingleton<ClientStarSign>.Singleton.GetStarData(starID);
            // When the injected star's sign reports CheckFinished, every sign button refreshes its
            // lock object through ResetLockObj; otherwise only the light-star panel is refreshed.
            if (data.m_SignData.CheckFinished())
            {
                for (int i = 0; i < m_starSigns.Count; i++)
                {
                    m_starSigns[i].ResetLockObj();
                }
            }
        }
    }
}
