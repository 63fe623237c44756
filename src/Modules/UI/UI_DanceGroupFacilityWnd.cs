/*
 * Shows the current dance group's facilities: tree, hot spring and arena stage levels, each with a
 * progress slider and text. Three buttons open the build screen for fostering the tree, cleaning
 * the spring or building the stage. On show it subscribes ShowBaseInfo to "DanceGroupSyncInfo",
 * switches the top-bar currency displays, draws once and selects tab 0. OnHideWnd reverses the
 * subscription and the currency switch and detaches the tab handler. All values come from the
 * ClientDanceRegiment singleton and the facility config tables. The window also supplies one red
 * point per tab.
 */
using Common;
using Common.Messenger;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using ClientData;

namespace Modules.UI
{
    /// <summary>
    /// 舞团设施
    /// </summary>
    public sealed class UI_DanceGroupFacilityWnd : UIWndBase, ILittleRedPointable
    {
        [SerializeField]
        private UILabel treeRewardLbl;
        [SerializeField]
        private GameObject treeRewardBtn;
        [SerializeField]
        private UILabel treeLvLbl;
        [SerializeField]
        private UISlider treeExpSlider;
        [SerializeField]
        private UILabel expLabel;
        [SerializeField]
        private UILabel hotSpringLvLbl;
        [SerializeField]
        private UISlider hotSpringLvSlider;
        [SerializeField]
        private UILabel hotSpringExpLabel;
        [SerializeField]
        private UILabel hotSpringOutputExpLbl;
        [SerializeField]
        private UILabel curLabel;
        [SerializeField]
        private UILabel nextLabel;
        [SerializeField]
        private UILabel LabelArenaLv;
        [SerializeField]
        private UILabel LabelArenaExp;
        [SerializeField]
        private UISlider ArenaExpSlider;
        [SerializeField]
        private GameObject BuildBtn;
        [SerializeField]
        private GameObject closeBtn;
        [SerializeField]
        private GameObject cleanBtn;
        [SerializeField]
        private GameObject fosterBtn;
        [SerializeField]
        private UI_TagManager tagManager;

        /// <summary>
        /// Refreshed from the singleton on every ShowBaseInfo call. When it is null, every label
        /// keeps its previous content.
        /// </summary>
        private DanceGroupInfo CurrDanceGroupInfo;
        private int currIndex;

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(treeRewardBtn).onClick = ClickTreeRewardBtn;
            UIEventListener.Get(closeBtn).onClick = ClickCloseBtn;
            UIEventListener.Get(cleanBtn).onClick = ClickCleanBtn;
            UIEventListener.Get(fosterBtn).onClick = ClickFosterBtn;
            UIEventListener.Get(BuildBtn).onClick = ClickBuildBtn;
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_dance_facility;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // The tab handler added here is removed again in OnHideWnd, so it does not pile up
            // across shows.
            tagManager.onChooseHandle += OnChooseHandle;
            Messenger.AddListener("DanceGroupSyncInfo", ShowBaseInfo);
            // While this window is open the dance group coin display is hidden and the Pt display
            // shown; OnHideWnd broadcasts the opposite values.
            Messenger<bool>.Broadcast("TopSideCurrency_DanceGroypCoinStatus", false);
            Messenger<bool>.Broadcast("TopSideCurrency_PtStatus", true);
            // The panel is drawn once now; later redraws come from DanceGroupSyncInfo broadcasts.
            ShowBaseInfo();
            tagManager.SetSelectedIndex(0);
        }

        private void ShowBaseInfo()
        {
            CurrDanceGroupInfo = CSingleton<ClientDanceRegiment>.Singleton.CurrDanceGroupInfo;
            if (CurrDanceGroupInfo != null)
            {
                // The reward count is the size of AllTreeRewardIdList, the same list the reward
                // button previews.
                string countLimit = string.Format(Localization.Get("DanceGroup_TreeAskSign_Reward"),
                    CSingleton<ClientDanceRegiment>.Singleton.AllTreeRewardIdList.Count);
                treeRewardLbl.text = countLimit;
                string treeLvStr = string.Format(Localization.Get("DanceGroup_TreeLevel"), CurrDanceGroupInfo.BaseInfo.m_nTreeLv.ToString());
                treeLvLbl.text = treeLvStr;
                uint currCul = CSingleton<ClientDanceRegiment>.Singleton.CurrTreeLevelCultureVal;
                uint maxCul = CSingleton<ClientDanceRegiment>.Singleton.CurrTreeUpLevelNeedCultureVal;
                // A zero requirement blanks the text and empties the slider, which also avoids
                // dividing by zero. For example, 30 of 120 gives a slider of 0.25 and "30/120",
                // while 120 of 120 gives a full slider and "Max".
                if (maxCul != 0)
                {
                    treeExpSlider.value = 1f * currCul / maxCul;
                    if (currCul == maxCul)
                    {
                        expLabel.text = "Max";
                    }
                    else
                    {
                        expLabel.text = string.Format("{0}/{1}", currCul, maxCul);
                    }
                }
                else
                {
                    expLabel.text = "";
                    treeExpSlider.value = 0;
                }

                treeLvStr = string.Format(Localization.Get("DanceGroup_HotSpringLevel"), CurrDanceGroupInfo.BaseInfo.m_nSpringLv.ToString());
                hotSpringLvLbl.text = treeLvStr;
                currCul = CSingleton<ClientDanceRegiment>.Singleton.CurrHotSpringLevelCleanVal;
                maxCul = CSingleton<ClientDanceRegiment>.Singleton.CurrHotSpringUpLevelNeedCleanVal;
                // The hot spring uses the same rule as the tree: zero requirement blanks, equal
                // values show "Max", otherwise "current/required".
                if (maxCul != 0)
                {
                    hotSpringLvSlider.value = 1f * currCul / maxCul;
                    if (currCul == maxCul)
                    {
                        hotSpringExpLabel.text = "Max";
                    }
                    else
                    {
                        hotSpringExpLabel.text = string.Format("{0}/{1}", currCul, maxCul);
                    }
                }
                else
                {
                    hotSpringExpLabel.text = "";
                    hotSpringLvSlider.value = 0;
                }
                Item_t_dance_company_hot_spring hotSpringItem = Config_t_dance_company_hot_spring.Singleton.GetConfig(CurrDanceGroupInfo.BaseInfo.m_nSpringLv);
                // The output line is only rewritten when a config row exists for the spring level;
                // otherwise the old text stays.
                if (hotSpringItem != null)
                {
                    hotSpringOutputExpLbl.text = string.Format(Localization.Get("{0}exp/分钟"), hotSpringItem.f_HotSpringExp);
                }


                Item_t_dance_company_stage[] stageItems = Config_t_dance_company_stage.Singleton.Array;
                uint currlv = CurrDanceGroupInfo.BaseInfo.m_nStageLv;
                // The highest stage level is read from the last config entry, so this relies on
                // the array being ordered by level.
                uint maxLv = stageItems[stageItems.Length - 1].f_StageLevel;
                Item_t_dance_company_stage curStage = Config_t_dance_company_stage.Singleton.GetConfig(currlv);
                uint currPoint = curStage.f_WarPoint;
                uint nextPoint;
                uint nextMax = 0;
                uint currExp = CurrDanceGroupInfo.BaseInfo.m_nStageExp;
                // Progress inside a level is measured from the current level's f_LevelUpValue to
                // the next level's. For example, preMax 100, nextMax 300 and currExp 160 give a
                // slider of 0.3 and the text "60/200".
                uint preMax = curStage.f_LevelUpValue;
                // At the top level the next bonus repeats the current one, the slider is full and
                // the exp text is hidden.
                if (currlv == maxLv)
                {
                    nextPoint = currPoint;
                    ArenaExpSlider.value = 1;
                    LabelArenaExp.gameObject.SetActive(false);
                }
                else
                {
                    Item_t_dance_company_stage nextStage = Config_t_dance_company_stage.Singleton.GetConfig(currlv + 1);
                    nextPoint = nextStage.f_WarPoint;
                    nextMax = nextStage.f_LevelUpValue;
                    // Exp exactly at the current level's threshold sets the slider to 0 directly.
                    if (currExp == preMax)
                    {
                        ArenaExpSlider.value = 0;
                    }
                    else
                    {
                        ArenaExpSlider.value = (float)(currExp - preMax) / (nextMax - preMax);
                    }

                    LabelArenaExp.text = string.Format("{0}/{1}", currExp - preMax, nextMax - preMax);
                }
                // Both lines share one localized format, so at the top level they show the same
                // bonus.
                curLabel.text = string.Format(Localization.Get("舞团成员在舞团战的对局中获得积分提高{0}"), currPoint);
                nextLabel.text = string.Format(Localization.Get("舞团成员在舞团战的对局中获得积分提高{0}"), nextPoint);
                LabelArenaLv.text = string.Format(Localization.Get("等级:{0}"), currlv);
            }

        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            Messenger.RemoveListener("DanceGroupSyncInfo", ShowBaseInfo);
            Messenger<bool>.Broadcast("TopSideCurrency_DanceGroypCoinStatus", true);
            Messenger<bool>.Broadcast("TopSideCurrency_PtStatus", false);
            tagManager.onChooseHandle -= OnChooseHandle;
        }

        private void ClickTreeRewardBtn(GameObject go)
        {
            List<uint> idList = CSingleton<ClientDanceRegiment>.Singleton.AllTreeRewardIdList;
            ParamCommonCommonRewardPreview param = new ParamCommonCommonRewardPreview();
            // The preview window receives the singleton's reward list itself as its item list.
            param.itemIdList = idList;
            param.rewardType = eCommonRewardPreview.DanceGroup;
            UIManager.ShowUISync(UIFlag.ui_common_reward_preview, param);
        }

        private void ClickCloseBtn(GameObject go)
        {
            UIManager.HideUIWnd(UIID);
        }

        private void ClickCleanBtn(GameObject go)
        {
            // The three build buttons open the same ui_build_dg_base window and differ only in the
            // eBaseBuildType passed: CleanHotSpring, FosterTree or BuildStage.
            UIManager.ShowUISync(UIFlag.ui_dance_regiment, UIFlag.ui_build_dg_base, UIFlag.none, false,
               eBaseBuildType.CleanHotSpring, UIFlag.none);
        }

        private void ClickFosterBtn(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_dance_regiment, UIFlag.ui_build_dg_base, UIFlag.none, false,
                eBaseBuildType.FosterTree, UIFlag.none);
        }

        private void ClickBuildBtn(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_dance_regiment, UIFlag.ui_build_dg_base, UIFlag.none, false,
               eBaseBuildType.BuildStage, UIFlag.none);
        }

        #region Tag
        private void OnChooseHandle(int index)
        {
            currIndex = index;
        }

        #endregion

        /// <summary>
        /// Yields a red point on each of tags 0, 1 and 2, all with the same key, depth and offset,
        /// each lit by its own singleton flag. tagManager therefore needs at least three tags.
        /// </summary>
        IEnumerable<LittleRedPoint> ILittleRedPointable.GetLittleRedPoint()
        {
            yield return new LittleRedPoint(eFuncOpenKey.DanceGroup,
                tagManager.TagArray[0].m_Cell.transform, 100, new Vector3(17f, 17f),
                CSingleton<ClientDanceRegiment>.Singleton.CanGrowTree);
            yield return new LittleRedPoint(eFuncOpenKey.DanceGroup,
                tagManager.TagArray[1].m_Cell.transform, 100, new Vector3(17f, 17f),
                CSingleton<ClientDanceRegiment>.Singleton.CanCleanSpring);
            yield return new LittleRedPoint(eFuncOpenKey.DanceGroup,
                tagManager.TagArray[2].m_Cell.transform, 100, new Vector3(17f, 17f),
                CSingleton<ClientDanceRegiment>.Singleton.CanBuildArena);
        }
    }
}
