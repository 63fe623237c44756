/*
 * Window listing festival activity tabs with their names and live countdowns. On awake it loads
 * two background textures, hides every tab, fills tab names from activity configs, and adds
 * safe-area handling to three anchors. While the window is shown, RefreshActivityState runs once
 * per second. It shows tabs whose activity is open at server time, updates their remaining time,
 * and closes the window when a visible tab's activity ends. Closing through the button also
 * unloads assets, and OnDestroy releases the two background textures.
 */
using System.Text;
using ClientData;
using Common;
using UnityEngine;

namespace Modules.UI
{
    public class UI_IdolActivityWnd : UIWndBase
    {
#pragma warning disable 649
        [SerializeField]
        private UITexture BgTexture = null;
        [SerializeField]
        private UITexture WndTexture = null;
        [SerializeField]
        private GameObject BtnClose = null;
        [SerializeField]
        private UI_TagManager TagManger = null;
        [SerializeField]
        private UIGrid Grid = null;
        [SerializeField]
        private TabItem[] TabArray = null;
        [SerializeField]
        private UILabel TopTitle = null;
#pragma warning restore 649
        MainImageAssetItem BgAsset, WndAsset;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_idol_activity;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            // Each background loads only while its asset is still null, and the texture is
            // assigned in the load callback once the asset is ready.
            if (BgAsset == null)
            {
                BgAsset =
                    new MainImageAssetItem("UI_BG/", "idol_road_festical");
                BgAsset.Load(() =>
                {
                    BgTexture.mainTexture = BgAsset.TexObject;
                });
            }

            if (WndAsset == null)
            {
                WndAsset =
                    new MainImageAssetItem("UI_BG/", "idol_road_popwnd");
                WndAsset.Load(() =>
                {
                    WndTexture.mainTexture = WndAsset.TexObject;
                });
            }
            UIEventListener.Get(BtnClose).onClick = delegate (GameObject go)
            {
                Close();
                UYooAsset.YooAssetLoadAot.Single.UnloadAllAssets();
                Resources.UnloadUnusedAssets();
            };
            for (int i = 0; i < TabArray.Length; i++)
            {
                // Tabs start hidden, so the first refresh tick turns on only the open ones and
                // repositions the grid.
                TabArray[i].Trans.gameObject.SetActive(false);
            }
            Init();
            Transform CurCurrencyAcchor;
            System.Collections.Generic.List<string> deviceStringPaths;
            
            CurCurrencyAcchor = transform.Find("UI_CommonCurrency/Panel_22/Anchor_TL");
            SafeArea.AddComponent(CurCurrencyAcchor, ESafeArea.Left);

            CurCurrencyAcchor = transform.Find("UI_CommonCurrency/Panel_22/Anchor_TR");
            deviceStringPaths = new System.Collections.Generic.List<string> {"CurrencyRoot/Sprite_TopCurrencyBG" };
            SafeArea.AddComponent(CurCurrencyAcchor, ESafeArea.Right, deviceStringPaths);
            
            CurCurrencyAcchor = transform.Find("BgTexture/Anchor_L");
            SafeArea.AddComponent(CurCurrencyAcchor, ESafeArea.Left);
        }


        public override void OnShowWnd(UIWndData wndData = null)
        {
            base.OnShowWnd(wndData);
            // Starts immediately and repeats every second until OnHideWnd cancels it by the same
            // method name.
            InvokeRepeating("RefreshActivityState", 0, 1);
        }

        void Init()
        {
            // Takes the title from the first row of the idol road activity constants, so that
            // table must not be empty.
            var idolRoadConfig = Config_t_activity_idolroad_constant.Singleton.Array[0];
            TopTitle.text = idolRoadConfig.f_Activity_Name;
            for (int i = 0; i < TabArray.Length; i++)
            {
                TabArray[i].Config = Config_t_activity.Singleton.GetConfig(TabArray[i].ActivityId);
                TabArray[i].ActivityName1.text = TabArray[i].Config.f_Name;
                TabArray[i].ActivityName2.text = TabArray[i].Config.f_Name;
            }
        }

        void RefreshActivityState()
        {
            for (int i = 0; i < TabArray.Length; i++)
            {
                bool isopen = TabArray[i].Config.IsOpen(ClientPlayer.Singleton.CurDtServerTime);
                // Visibility changes only when the open state differs, so Grid.Reposition runs
                // only on real changes. A tab that is closed on the first tick stays hidden
                // without closing the window, because it was already inactive.
                if (TabArray[i].Trans.gameObject.activeSelf != isopen)
                {
                    TabArray[i].Trans.gameObject.SetActive(isopen);
                    Grid.Reposition();
                    if (isopen == false)
                    {
                        Close();
                    }
                }
                if (isopen && TabArray[i].Trans.gameObject.activeSelf)
                {
                    // Remaining time is the end time minus the current server time, both converted
                    // to integers, and GetTime treats the result as seconds.
                    int remainTime = (int)TabArray[i].Config.EndTime.ConvertDateTimeInt() -
                                     (int)ClientPlayer.Singleton.CurDtServerTime.ConvertDateTimeInt();
                    TabArray[i].TimeLabel1.text = GetTime(remainTime);
                    TabArray[i].TimeLabel2.text = TabArray[i].TimeLabel1.text;
                }
            }
        }

        /// <summary>
        /// Buffer shared by all GetTime calls and cleared at the start of each one.
        /// </summary>
        private StringBuilder builder = new StringBuilder();

        /// <summary>
        /// Formats seconds as hours, minutes and seconds with two-digit fields; hours are not
        /// capped. For example, 3725 gives 01:02:05 and 90000 gives 25:00:00.
        /// </summary>
        string GetTime(int time)
        {
            builder.Remove(0, builder.Length);
            builder.Append(string.Format("{0:D2}:", time / 3600));
            time %= 3600;
            builder.Append(string.Format("{0:D2}:", time / 60));
            time %= 60;
            builder.Append(string.Format("{0:D2}", time));
            return builder.ToString();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            if (IsInvoking("RefreshActivityState"))
                CancelInvoke("RefreshActivityState");
        }

        void OnDestroy()
        {
            if (BgAsset != null)
            {
                BgAsset.Destroy();
                BgTexture.mainTexture = null;
            }

            if (WndAsset != null)
            {
                WndAsset.Destroy();
                WndTexture.mainTexture = null;
            }
        }
    }
}
