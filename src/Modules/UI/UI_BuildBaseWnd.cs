/*
 * Shows one facility's build panel: a caption and a count line for the facility type passed as
 * window data, plus the item controls set up for that type. The count line takes the current count
 * for that type from ClientDanceRegiment and the maximum from GetMaxCount. It is refreshed on show
 * and whenever a DanceGroupSyncUpdateFacility broadcast for the same type arrives while the window
 * is open.
 */
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    /// 广场建设界面
    /// </summary>
    public sealed class UI_BuildBaseWnd : UIWndBase
    {
        #region GameObject相关
        [SerializeField]
        private GameObject closeBtn;

        [SerializeField]
        private UILabel titleLbl;

        [SerializeField]
        private UILabel tipsLbl;
        
        [SerializeField]
        private BuildItemCtrl[] itemArray;
        #endregion

        /// <summary>
        /// Facility shown; it is set from ExData on show and kept from the previous show when no
        /// data is given. It also filters incoming sync broadcasts.
        /// </summary>
        private eBaseBuildType baseBuildType;
            
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_build_dg_base;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(closeBtn).onClick = ClickCloseBtn;
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            Messenger<byte>.RemoveListener("DanceGroupSyncUpdateFacility", RefreshCountInfo);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            Messenger<byte>.AddListener("DanceGroupSyncUpdateFacility", RefreshCountInfo);
            if (wndData != null && wndData.ExData != null)
            {
                // ExData must hold a boxed eBaseBuildType; the unboxing cast throws for any other
                // boxed type.
                baseBuildType = (eBaseBuildType)wndData.ExData;
            }
            SetBaseInfo();
        }

        private void SetBaseInfo()
        {
            string bgStr = "";
            // BaseBuild is tested on its own. It matches none of the following branches, so its
            // caption stays, and a type outside the four leaves the caption empty.
            if (baseBuildType == eBaseBuildType.BaseBuild)
            {
                bgStr = Localization.Get("DanceGroup_BaseBuild");
            }
            if (baseBuildType == eBaseBuildType.FosterTree)
            {
                bgStr = Localization.Get("DanceGroup_FosterTree");
            }
            else if (baseBuildType == eBaseBuildType.CleanHotSpring)
            {
                bgStr = Localization.Get("DanceGroup_HotSpring");
            }
            else if (baseBuildType == eBaseBuildType.BuildStage)
            {
                bgStr = Localization.Get("舞台搭建");
            }
            // The count line is filled before the items are set up, and again whenever a facility
            // sync arrives for this window's type.
            RefreshCountInfo((byte)baseBuildType);
            titleLbl.text = bgStr;
            if (itemArray != null)
            {
                // Every item is initialized with the same facility type.
                for (int i = 0, count = itemArray.Length; i < count; i++)
                {
                    itemArray[i].InitInfo(baseBuildType);
                }
            }
        }

        /// <summary>
        /// The type comes from the sync message; a sync for another facility leaves the count text
        /// of the type this window shows.
        /// </summary>
        private void RefreshCountInfo(byte type)
        {
            if (type != (byte)baseBuildType)
            {
                return;
            }
            string countStr = "";
            uint curCount = 0;
            eBaseBuildType buildType = (eBaseBuildType)type;
            // Each branch picks a localized template with a {0} slot and the matching counter from
            // ClientDanceRegiment; BaseBuild again sits outside the else-if chain.
            if (buildType == eBaseBuildType.BaseBuild)
            {
                countStr = Localization.Get("DanceGroup_BaseBuildTimes");
                curCount = CSingleton<ClientDanceRegiment>.Singleton.BuildCount;
            }
            if (buildType == eBaseBuildType.FosterTree)
            {
                countStr = Localization.Get("DanceGroup_FosterTreeTimes");
                curCount = CSingleton<ClientDanceRegiment>.Singleton.TreeGrowCount;
            }
            else if (buildType == eBaseBuildType.CleanHotSpring)
            {
                countStr = Localization.Get("DanceGroup_HotSpringTimes");
                curCount = CSingleton<ClientDanceRegiment>.Singleton.SpringCleanCount;
            }
            else if (buildType == eBaseBuildType.BuildStage)
            {
                countStr = Localization.Get("今日搭建次数:{0}");
                curCount = CSingleton<ClientDanceRegiment>.Singleton.BuildStageCount;
            }
            
            // Example: curCount 2 and maxCount 5 give "2/5", which replaces {0} in the template. A
            // type outside the four leaves an empty template, so the label becomes empty.
            int maxCount = ClientDanceRegiment.GetMaxCount(buildType);
            string resultStr = string.Format("{0}/{1}", curCount, maxCount);
            tipsLbl.text = string.Format(countStr, resultStr);
        }

        private void ClickCloseBtn(GameObject go)
        {
            UIManager.HideUIWnd(UIID);
        }

    }
}
