/*
 * Drives a full-screen loading screen from messages: "ShowLoading" carries a progress value and an
 * auto-close flag, and "HideLoading" forces the screen closed. The first show picks a background
 * index from the current dance mode and an activity date window, loads that image asynchronously
 * and shows a tip. Later shows only update the bar. When the bar finishes or HideLoading arrives,
 * OnEndLoading clears the static isLoading flag and broadcasts follow-up messages. If autoClose is
 * set, it also hides the screen and frees the background.
 */
using System;

using UnityEngine;

using Common;
using Common.Messenger;

using ClientData;

using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_LoadingWnd : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_Root;
        [SerializeField]
        private UI_ProgressBar m_Bar;
        [SerializeField]
        private UITexture m_TxBG;
        [SerializeField]
        private UILabel m_lblTips;
        [SerializeField]
        private Transform m_thumb;
        /// <summary>
        /// Last value passed with ShowLoading. When false, reaching the end of the bar leaves the
        /// screen open and skips "FinishLoading" until HideLoading arrives.
        /// </summary>
        bool autoClose = true;
        MainImageAssetItem curImageAsset   = null;

        public bool Showing
        {
            get
            {
                return m_Root.activeInHierarchy;
            }
        }

        /// <summary>
        /// Static, so other code can check whether a load is under way; it is true from each
        /// ShowLoading until OnEndLoading.
        /// </summary>
        public static bool isLoading = false;

        private int BgName;
        void Awake()
        {
            m_Root.SetActive(false);
            // Bar completion and HideLoading both end through OnEndLoading.
            m_Bar.onFinish = OnEndLoading;

            Messenger<float, bool>.AddListener("ShowLoading", OnShowLoading);
            Messenger.AddListener("HideLoading", OnHideLoading);
        }

        private void Start()
        {
            m_dabaiAsset = new ModelAssetItem(ModelAssetHelp.SubFolder_Stage, "Dabai_Loading");
            // The clone is placed once the asset loads. Scale and local position are set
            // explicitly because a reparented transform keeps its world transform.
            m_dabaiAsset.Load(() =>
            {
                GameObject clone = Instantiate(m_dabaiAsset.Prefab) as GameObject;

                clone.transform.parent = m_thumb;

                clone.transform.localScale = new Vector3(1f, 1f, 1f);
                clone.transform.localPosition = new Vector3(-60f, 76f, 0f);
            });
        }

        void OnDestroy()
        {
            Messenger<float, bool>.RemoveListener("ShowLoading", OnShowLoading);
            Messenger.RemoveListener("HideLoading", OnHideLoading);

            ClearCurrentImage();
            if (m_dabaiAsset!=null)
            {
                m_dabaiAsset.Destroy();
            }
        }
        int GetBGName()
        {
            // Without a dance module the mode stays All, so the random default backgrounds are
            // used.
            Dance.eDanceGameMode danceMode = Dance.eDanceGameMode.All;
            if (AppInterface.DanceModule != null)
            {
                danceMode = AppInterface.DanceModule.GetMode();
            }

            switch (danceMode)
            {
                case Dance.eDanceGameMode.SpiritOrdeal:
                case Dance.eDanceGameMode.SpiritChallengeWith:
                case Dance.eDanceGameMode.RoomDanceTaiko:
                case Dance.eDanceGameMode.All:
                case Dance.eDanceGameMode.MaxDanceMode:
                    
                    // Integer Random.Range excludes the max, so this gives 1, 2 or 3. Inside the
                    // begin/end window of activity config 813 the index becomes 101, 102 or 103.
                    BgName = UnityEngine.Random.Range(1, 4);
                    Item_t_activity configHalloweenItemSong = Config_t_activity.Singleton.GetConfig(813u);
                    if (configHalloweenItemSong != null)
                    {
                        // The time counts as inside the window when the current server time is at
                        // or after BeginTime and at or before EndTime.
                        TimeSpan time = CSingleton<ClientPlayer>.Singleton.CurDtServerTime - configHalloweenItemSong.BeginTime;
                        TimeSpan time1 = CSingleton<ClientPlayer>.Singleton.CurDtServerTime - configHalloweenItemSong.EndTime;
                        if (time.TotalDays >= 0 && time1.TotalDays <= 0)
                        {
                            BgName = 100 + UnityEngine.Random.Range(1, 4); ;
                        }
                    }
                    break;
                case Dance.eDanceGameMode.BubbleGuide:
                case Dance.eDanceGameMode.Bubble:
                case Dance.eDanceGameMode.IdolBubble:
                case Dance.eDanceGameMode.StarlightTheatreBubble:
                    BgName = 4;
                    break;
                case Dance.eDanceGameMode.StarlightTheatreAudition:
                case Dance.eDanceGameMode.IdolAudition:
                case Dance.eDanceGameMode.Audition:
                case Dance.eDanceGameMode.AuditionGuide:
                    BgName = 5;
                    break;
                case Dance.eDanceGameMode.DynamicGuide:
                case Dance.eDanceGameMode.Dynamic:
                case Dance.eDanceGameMode.IdolDynamic:
                case Dance.eDanceGameMode.StarlightTheatreDynamic:
                    BgName = 6;
                    break;
                case Dance.eDanceGameMode.Track:
                case Dance.eDanceGameMode.TrackGuide:
                case Dance.eDanceGameMode.IdolTrack:
                case Dance.eDanceGameMode.StarlightTheatreTrack:
                    BgName = 7;
                    break;
                case Dance.eDanceGameMode.BurstAu:
                    BgName = 8;
                    break;
                case Dance.eDanceGameMode.GALSAVAN:
                    BgName = 9;
                    break;
                default:
                    BgName = UnityEngine.Random.Range(1, 4);
                    Item_t_activity configHl = Config_t_activity.Singleton.GetConfig(813u);
                    if (configHl != null)
                    {
                        // This branch compares only the day-of-month numbers of the two dates, not
                        // the full dates.
                        if (configHl.BeginTime.Day <= CSingleton<ClientPlayer>.Singleton.CurDtServerTime.Day)
                        {
                            if (configHl.EndTime.Day >= CSingleton<ClientPlayer>.Singleton.CurDtServerTime.Day)
                            {                          
                                BgName = 100 + UnityEngine.Random.Range(1, 4); ;
                            }
                        }
                    }
                    break;
            }
            return BgName;
        }
        // bAutoClose false     一定会等进度条走完才关闭界面   复活调用，在复活动画还未完全结束   这里也会收到FinishLoading广播   比较坑    这里只好加个判断
        void OnShowLoading(float planValue, bool bAutoClose)
        {
            // Repeated ShowLoading calls while the screen is open only update autoClose and the
            // bar. The audio stop, background load and tip happen once per opening.
            if (!m_Root.activeSelf)
            {
                AudioManager.Stop(eAudioChannel.Dub);
                // An existing image is reused; ClearCurrentImage sets it back to null when the
                // screen closes.
                if (curImageAsset == null)
                {
                    int index = GetBGName();

                    string loadImageName = string.Format("BG_Loading_{0}", index);
                    // Indexes 1-3 and 101-103 are cached; 4 to 100 and 104 upward are not, so
                    // index 5 gives noCache true.
                    bool noCache = (index >= 4 && index <= 100) || index >= 104 ;
                    curImageAsset = new MainImageAssetItem("UI_BG/", loadImageName, true, noCache);
                    curImageAsset.Load(() =>
                        {
                            m_TxBG.mainTexture = curImageAsset.TexObject;
                            // Wide images are laid out at 1600x720. They take the screen aspect
                            // only when it is wider than 2.2222. A 2560x1080 screen (2.37) uses
                            // its own ratio; a 1920x1080 screen (1.78) keeps 2.2222.
                            if (curImageAsset.TexObject.width >= 1600)
                            {
                                float ratio = (float)Screen.width / Screen.height;
                                float ratio_Orig = 2.2222f;
                                m_TxBG.width = 1600;
                                m_TxBG.height = 720;
                                m_TxBG.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
                                m_TxBG.aspectRatio = ratio > ratio_Orig ? ratio : ratio_Orig;
                            }
                        });
                }
                m_Root.SetActive(true);
                m_lblTips.text = "Tips:" + CSingleton<ClientTips>.Singleton.GetTips();
            }

            autoClose = bAutoClose;
            m_Bar.SetPercent(planValue);

            isLoading = true;
        }

        void OnHideLoading()
        {
            autoClose = true;
            OnEndLoading();
        }

        void OnEndLoading()
        {
            // Cleared even when autoClose is false and the screen stays open.
            isLoading = false;

            if (autoClose)
            {
                m_Bar.ResetPercent();
                m_Root.SetActive(false);

                ClearCurrentImage();

                Messenger.Broadcast("FinishLoading");
            }
            // Sent on every end, whether or not the screen closed.
            Messenger.Broadcast("FullLoading");

            // A pending friend-apply tip waits for loading to end. The flag is reset before
            // broadcasting so the tip shows once.
            if (CSingleton<ClientFriend>.Singleton.IsShowApplyWndFinishLoadingStage)
            {
                CSingleton<ClientFriend>.Singleton.IsShowApplyWndFinishLoadingStage = false;
                Messenger.Broadcast("ShowFriendAppltTipWnd");
            }
        }

        /// <summary>
        /// Unhooks the texture from the widget before destroying the asset, so the widget no longer
        /// refers to it.
        /// </summary>
        void ClearCurrentImage()
        {
            if (curImageAsset != null)
            {
                m_TxBG.mainTexture = null;
                curImageAsset.Destroy();
                curImageAsset = null;
            }
        }

        ModelAssetItem m_dabaiAsset = null;
    }
}
