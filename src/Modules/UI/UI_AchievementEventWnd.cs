/*
 * Window listing every achievement of one achievement type. OnShowWnd takes the type's config from
 * the window data, shows the type label and the point sum, and RefreshPanel clones the item
 * template once for each AchievementItemInfo from ClientHonor. A successful single-reward response
 * re-reads the list and refills the existing grid children in order; a failure shows the localized
 * message for the return code. OnHideWnd calls HideUI on every created item, which destroys it,
 * then clears both lists so the next show rebuilds from scratch.
 */
using System.Collections.Generic;
using ClientData;
using Common.Messenger;
using UnityEngine;
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;


namespace Modules.UI
{
    public class UI_AchievementEventWnd : UIWndBase
    {
        /// <summary>
        /// Items created by RefreshPanel; OnHideWnd destroys these.
        /// </summary>
        private List<UI_AchievementEventItem> currAllEventList = new List<UI_AchievementEventItem>();

        [SerializeField] private UILabel achievementNameLbl;

        [SerializeField] private GameObject closeBtn;

        /// <summary>
        /// Latest data from ClientHonor for the current type. ShowReward indexes it by grid child
        /// order.
        /// </summary>
        private List<AchievementItemInfo> CurrList = new List<AchievementItemInfo>();
        /// <summary>
        /// Template item that is cloned once for each entry.
        /// </summary>
        [SerializeField] private UI_AchievementEventItem item;

        [SerializeField] private UIGrid grid;
        [SerializeField] private CUIPanelResetHelper panelResetHelper;
        private Item_t_achievement achievementConfig;
        private List<UI_AchievementEventItem> allItem = new List<UI_AchievementEventItem>();
        [SerializeField] private UILabel achievementPoint;
        [SerializeField] private UITextureEx bg;
        /// <summary>
        /// Identifies this window to UIManager as ui_achievement_event.
        /// </summary>
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_achievement_event;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(closeBtn).onClick = OnClickCloseBtn;
        }


        public override void RegisterMessage()
        {
            // The listener is keyed by a string, so RemoveMessage must pass the same string and
            // delegate to detach it.
            Messenger<GameMsg_S2C_GetFinishAchievementRewardRes>.AddListener("ShowAchievementSingleReward",
                ShowReward);
        }

        public override void RemoveMessage()
        {
            Messenger<GameMsg_S2C_GetFinishAchievementRewardRes>.RemoveListener("ShowAchievementSingleReward",
                ShowReward);
        }

        private void OnClickCloseBtn(GameObject go)
        {
            UIManager.HideUIWnd(UIID);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            bg.SetMainTexture("Achievement", "bg_popup_blue");
            // When no ExData is passed, the config from the previous show is reused. The first
            // show needs it set, because the label code below dereferences it.
            if (wndData.ExData != null)
            {
                achievementConfig = wndData.ExData as Item_t_achievement;
            }

            achievementNameLbl.text = string.Format("{0}:", achievementConfig.f_TypeExplain);
            // The localized format string receives this type's achievement point total as {0}.
            achievementPoint.text = string.Format(Localization.Get("{0}点"),
                CSingleton < ClientHonor>.Singleton.SumAchievementPointByType( achievementConfig.f_AchieveType).ToString());
            RefreshPanel();
        }

        private void RefreshPanel()
        {
            // New clones are appended without removing old ones. This relies on OnHideWnd having
            // destroyed the previous set.
            CurrList = CSingleton < ClientHonor>.Singleton.GetAchievementItemInfoListByf_EventType (achievementConfig.f_AchieveType);

            //初始化列表
            GameObject tmpGameObject = null;
            for (int i = 0, max = CurrList.Count; i < max; i++)
            {
                // NGUITools.AddChild instantiates a copy of the template under the grid.
                tmpGameObject = NGUITools.AddChild(grid.gameObject, item.CacheGameObject);
                UI_AchievementEventItem ctrl = tmpGameObject.GetComponent<UI_AchievementEventItem>();
                ctrl.ShowUI(CurrList[i]);
                currAllEventList.Add(ctrl);
            }

            // The grid repositions on its next update, once all clones exist, and the panel scroll
            // is then reset.
            grid.repositionNow = true;
            panelResetHelper.ResetScroll();
        }

        private void UpdateContentItem(GameObject go, int index, int realIndex)
        {
            var itemCom = go.GetComponent<UI_AchievementEventItem>();
            // A negative realIndex is mirrored to its absolute value. An index beyond CurrList
            // leaves the item unfilled.
            var tmpIndex = Mathf.Abs(realIndex);
            if (null != itemCom && CurrList.Count - 1 >= tmpIndex)
            {
                itemCom.ShowUI(CurrList[tmpIndex]);
            }

            allItem.Add(itemCom);
        }

        private void ShowReward(GameMsg_S2C_GetFinishAchievementRewardRes ret)
        {
            Debug.Log("成就奖励领取返回码:" + ret._nMsgCode);
            // Code 0 is success. Any other code is used as a localization key for the message box.
            if (ret._nMsgCode == 0)
            {
               // Opens the reward popup with the items from the response.
               UIManager.ShowUISync(UIFlag.ui_item_reward, ret.m_listItems);
                CurrList = CSingleton<ClientHonor>.Singleton.GetAchievementItemInfoListByf_EventType(achievementConfig.f_AchieveType);
                int j = 0;
                // Children are refilled in transform order, so the j-th child gets CurrList[j].
                // This relies on the list order and count matching those used in RefreshPanel.
                foreach (Transform tran in grid.GetComponent<UIGrid>().transform)
                {
                    tran.gameObject.GetComponent<UI_AchievementEventItem>().ShowUI(CurrList[j++]);
                }
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(ret._nMsgCode.ToString()), null, null);
            }
        }


        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // HideUI destroys each item, so the list is cleared afterward to drop the references.
            for (int i = 0, max = currAllEventList.Count; i < max; i++)
            {
                currAllEventList[i].HideUI();
            }
            CurrList.Clear();
            currAllEventList.Clear();
        }
    }
}
