/*
 * Fills one achievement entry of an event list from an AchievementItemInfo. It loads the event
 * icon asynchronously and writes the point, name and description text. It shows a completion date
 * or a progress bar depending on state, shows the title line when a title ID is set, rebuilds the
 * reward icon grid, and picks the button object that matches the state. ShowUI can run repeatedly
 * on the same instance: Clear releases the previous icon asset before a new one loads, and HideUI
 * destroys the object. The receive button sends the stored achievement ID and event to
 * ClientHonor, so ShowUI must first have run with non-null data.
 */
using System;
using System.Collections.Generic;
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_AchievementEventItem : MonoBehaviour
    {
        [SerializeField] private UILabel pointLbl;
        [SerializeField] private UITexture iconTex;
        [SerializeField] private UILabel nameLbl;
        [SerializeField] private UILabel descLbl;
        [SerializeField] private UILabel timeLbl;
        [SerializeField] private UILabel barLbl;
        [SerializeField] private UISlider slider;
        [SerializeField] private UILabel titleLbl;
        [SerializeField] private GameObject titleNode;
        private GameObject mObj;
        [SerializeField] private UIGrid rewardGrid;
        [SerializeField] private UIScrollView scrollView;

        [SerializeField] private GameObject btn_NotFinished;
        [SerializeField] private GameObject btn_CanReceive;
        [SerializeField] private GameObject btn_Finished;

        /// <summary>
        /// Config of the last data shown. OnClickReceive reads its IDs, so it stays null until
        /// ShowUI receives non-null data.
        /// </summary>
        private Item_t_achievement achievementData;
        /// <summary>
        /// Icon asset currently loaded, kept so Clear can destroy it before another load or on
        /// hide.
        /// </summary>
        private MainImageAssetItem assetItem;

        /// <summary>
        /// Stores gameObject on first access; later reads return the stored reference.
        /// </summary>
        public GameObject CacheGameObject
        {
            get
            {
                if (null == mObj)
                {
                    mObj = gameObject;
                }

                return mObj;
            }
        }

        private void Awake()
        {
            // Only the receive button gets a handler; the not-finished and finished objects only
            // display state.
            UIEventListener.Get(btn_CanReceive).onClick = OnClickReceive;
        }

        private void OnClickReceive(GameObject go)
        {
            // The event value is cast to byte for the request, which keeps only its low 8 bits.
            CSingleton<ClientHonor>.Singleton.SubmitAchievementIDandEventGetSingleReward(achievementData.f_AchieveID,
                (byte) achievementData.f_AchieveEvent);
        }

        public void ShowUI(AchievementItemInfo data)
        {
            if (data != null)
            {
                achievementData = data.config;
                Item_t_achievement config = data.config;
                // Releases the previous icon before a new one replaces it, so a reused item does
                // not keep the old asset.
                Clear();
                //加载框体
                assetItem = null;
                assetItem = new MainImageAssetItem("Achievement/", config.f_EventRes);
                if (assetItem != null)
                {
                    // The texture is assigned in the load callback, so the icon stays empty (Clear
                    // set it to null) until loading finishes.
                    assetItem.Load(delegate { iconTex.mainTexture = assetItem.TexObject; });
                }


                pointLbl.text = config.f_PointReward.ToString();
                nameLbl.text = config.f_AchieveName;
                descLbl.text = config.f_AchieveDescribe;

                // Both the progress bar and the date are hidden first, and only the branch that
                // matches the state turns one back on. The Reward state therefore shows neither.
                slider.gameObject.SetActive(false);
                timeLbl.cachedGameObject.SetActive(false);
                if (data.info.m_nState == EAchievementState.EAchievementState_Completed)
                {
                    // The completion time is an integer converted by CommonFunc, then printed with
                    // TimeFormat_1 as a zero-padded four-digit year, two-digit month and two-digit
                    // day.
                    DateTime temp = CommonFunc.ConvertIntDateTime(data.info.m_nCompleteTime);
                    timeLbl.text = string.Format(CommonFunc.TimeFormat_1, temp.Year.ToString("D4"),
                        temp.Month.ToString("D2"), temp.Day.ToString("D2"));
                    timeLbl.cachedGameObject.SetActive(true);
                }
                else if (data.info.m_nState == EAchievementState.EAchievementState_Processing)
                {
                    // Example: progress 3 with target 10 shows "3/10" and sets the slider to 0.3.
                    // The 1.0f factor forces float division; integer division would give 0.
                    barLbl.text = data.info.m_nProcess.ToString() + "/" + config.f_Value.ToString();
                    slider.value = 1.0f * data.info.m_nProcess / config.f_Value;
                    slider.gameObject.SetActive(true);
                }

                //显示称号
                if (config.f_TitleID > 0)
                {
                    // The title node below is shown for any nonzero ID. When no title config is
                    // found, the label keeps whatever text it had.
                    Item_t_title titleConfig = Config_t_title.Singleton.GetConfig(config.f_TitleID);
                    if (titleConfig != null)
                    {
                        // f_TitleColor is used as the format string, with the title name as
                        // argument {0}.
                        titleLbl.text = string.Format(titleConfig.f_TitleColor, titleConfig.f_TitleName);
                    }
                }

                titleNode.SetActive(config.f_TitleID != 0);

                //加载奖励  
                GoodsItemCtrl good = null;
                List<GoodsItemCtrl> goodsList = new List<GoodsItemCtrl>();
                List<ClientItemData> datas = CSingleton<ClientHonor>.Singleton
                    .GetRewardPreviewDataByAchieveID(config.f_AchieveID);
                // Flags a reposition for the grid's next update, in addition to the explicit
                // Reposition calls.
                rewardGrid.repositionNow = true;
                //先清理数据
                foreach (Transform child in rewardGrid.transform)
                {
                    // Destroy takes effect at the end of the frame, so the old children are still
                    // under the grid during the immediate Reposition that follows.
                    Destroy(child.gameObject);
                }

                rewardGrid.Reposition();

                // Icons are created in one pass and filled in a second; goodsList[i] pairs with
                // datas[i].
                for (int i = 0; i < datas.Count; i++)
                {
                    good = GoodsItemCtrl.Create(rewardGrid.gameObject);
                    good.SetScale(0.65f);
                    goodsList.Add(good);
                }

                for (int i = 0; i < datas.Count; i++)
                {
                    goodsList[i].Show(datas[i]);
                    // Each reward icon is tied to this item's scroll view.
                    goodsList[i].AddScrollView(scrollView);
                }

                rewardGrid.Reposition();

                // SetBtnState runs last so the button matches the same state used for the date and
                // bar above.
                SetBtnState(data.info.m_nState);
            }

            // The object is activated even when data is null, which leaves the previous contents
            // in place.
            CacheGameObject.SetActive(true);
        }

        /// <summary>
        /// Shows exactly one of the three button objects for each known state. Any other state
        /// value leaves all three as they were.
        /// </summary>
        private void SetBtnState(EAchievementState state)
        {
            switch (state)
            {
                case EAchievementState.EAchievementState_Processing:
                    btn_NotFinished.SetActive(true);
                    btn_CanReceive.SetActive(false);
                    btn_Finished.SetActive(false);
                    break;
                case EAchievementState.EAchievementState_Completed:
                    btn_NotFinished.SetActive(false);
                    btn_CanReceive.SetActive(true);
                    btn_Finished.SetActive(false);
                    break;
                case EAchievementState.EAchievementState_Reward:
                    btn_NotFinished.SetActive(false);
                    btn_CanReceive.SetActive(false);
                    btn_Finished.SetActive(true);
                    break;
            }
        }

        /// <summary>
        /// Releases the icon and destroys the whole item object, so the instance cannot be shown
        /// again afterward.
        /// </summary>
        public void HideUI()
        {
            Clear();
            CacheGameObject.SetActive(false);
            Destroy(CacheGameObject);
        }

        /// <summary>
        /// Does nothing when no asset is held, so it can run before the first load and again after
        /// HideUI.
        /// </summary>
        private void Clear()
        {
            if (assetItem != null)
            {
                assetItem.Destroy();
                iconTex.mainTexture = null;
                assetItem = null;
            }
        }
    }
}
