/*
 * Builds the reward list for one idol-road chapter, which is passed as window data. It picks the
 * male or female lists from the player's sex, then clones one exchange item per reward condition.
 * Each item gets its condition, cost, reward, the chapter id and the player's finished-event count
 * for that chapter.
 */
using System.Collections.Generic; using GameHelper = JallaRa.GameHelper;
using UnityEngine;
using ClientData;
using JallaRa.Network.Utility;
using Common;

namespace Modules.UI
{
    public class UI_IdolRoad_RewardPrevious : UI_PopupWnd
    {
        [SerializeField]
        UITexture BgTexture;
        MainImageAssetItem BgAsset;
        [SerializeField]
        UILabel Title;
        [SerializeField]
        UIGrid Grid;
        [SerializeField]
        GameObject ItemPrefab;
        

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_idol_rewardprevious;
        }
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            if (BgAsset == null)
            {
                BgAsset = new MainImageAssetItem("UI_BG/", "idol_road_popwnd");
                BgAsset.Load(() =>
                {
                    BgTexture.mainTexture = BgAsset.TexObject;
                });
            }
        }

        /// <summary>
        /// Holds every exchange item filled in by OnShowWnd.
        /// </summary>
        List<ExchargeItem> itemList = new List<ExchargeItem>();
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            if (wndData != null && wndData.ExData != null)
            {

                Item_t_idolroad_chapter Config = wndData.ExData as Item_t_idolroad_chapter;

                Title.text = Config.f_ChapterName;

                List<uint> getRewardConditionList;
                List<GameHelper.RewardItem> rewardList, comsumeList;
                // Boy players get the male lists, and every other sex value gets the female lists.
                if (CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == ClientData.Sex_Type.Boy)
                {
                    getRewardConditionList = Config.MaleGetRewardConditionList;
                    rewardList = Config.MaleRewardList;
                    comsumeList = Config.MaleExchangeComsumeList;
                }
                else
                {
                    getRewardConditionList = Config.FemaleGetRewardConditionList;
                    rewardList = Config.FemaleRewardList;
                    comsumeList = Config.FemaleExchangeComsumeList;
                }
                // The cost and reward lists are indexed with the same i as the condition list, so
                // each must be at least as long.
                for (int i = 0; i < getRewardConditionList.Count; i++)
                {
                    GameObject go = GameObject.Instantiate(ItemPrefab, Grid.transform);
                    ExchargeItem script = go.GetComponent<ExchargeItem>();
                    // A clone without the component stays in the grid but is not filled in or
                    // tracked.
                    if (script)
                    {
                        itemList.Add(script);
                        script.ShowItem(CSingleton<ClientIdol>.Singleton.GetFinishedEventCountByID( Config.f_ChapterID), getRewardConditionList[i], comsumeList[i], rewardList[i],Config.f_ChapterID);
                    }
                }

                Grid.Reposition();

            }
        }

        /// <summary>
        /// The background is released only when the object is destroyed, not when the window hides.
        /// </summary>
        void OnDestroy()
        {
            if (BgAsset != null)
            {
                BgAsset.Destroy();
                BgTexture.mainTexture = null;
            }
        }

    }
}
