/*
 * Shows the growth-guide window: a row of tag buttons built from config, and a scrolling list of
 * guide entries for the selected tag, each row a GuideItem. OnShowWnd registers SelectTag for the
 * "GuideGrowth_SelectTag" message, then ShowAllTag creates the tags and broadcasts the stored
 * selection. SelectTag marks the tags, loads the config list for that type and starts
 * RefreshPanelInfo. That coroutine builds the pooled cells once and sets the list range; the wrap
 * helper then calls OnInitializeItem to fill each visible cell. The chosen tag lives in the static
 * CommonFunJump.guideGrowthTagIndex, so it survives between openings until the close button resets
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using Common.Messenger;
using UnityEngine;

namespace Modules.UI
{
    public class GuideItem : MonoBehaviour
    {
        [SerializeField]
        private UILabel titleLbl;
        [SerializeField]
        private UILabel descLbl;
        [SerializeField]
        private UILabel openLvLbl;
        [SerializeField]
        private GameObject goBtn;

        GameObject mObj;
        private Item_t_guidance_of_growth CurrConfig;

        public GameObject CachedObj
        {
            get
            {
                // The gameObject lookup is cached on first access and reused afterwards.
                if (null == mObj)
                {
                    mObj = gameObject;
                }

                return mObj;
            }
        }

        void Start()
        {
            UIEventListener.Get(goBtn).onClick = ClickGoBtn;
        }

        void ClickGoBtn(GameObject go)
        {
            CommonFunJump.Singleton.FunctionJump((int)CurrConfig.f_TraceID);
        }

        public void InitInfo(Item_t_guidance_of_growth cfg)
        {
            // A null config leaves the row as it was, including its previous config and
            // visibility.
            if (cfg != null)
            {
                CurrConfig = cfg;
                titleLbl.text = $"< {cfg.f_FunctionName} >";
                descLbl.text = cfg.f_FunctionDescribe;
                openLvLbl.text = string.Format(Localization.Get("GuideGrowthOpenLv"), cfg.f_Level.ToString());
                var idolLv = ClientData.ClientPlayer.Singleton.RoleInfo.Level;
                // Example: required level 20 and player level 15 shows the lock label and hides
                // the button; at level 20 with trace id 5 the label hides and the button shows;
                // with trace id 0 the button stays hidden at any level.
                openLvLbl.cachedGameObject.SetActive(idolLv < cfg.f_Level);
                goBtn.SetActive(idolLv >= cfg.f_Level&&cfg.f_TraceID!=0);
                // Pooled cells are activated here whenever they receive data.
                CachedObj.SetActive(true);
            }
        }
    }

    public class UI_GuideGrowthWnd : UIWndBase
    {
        [SerializeField]
        private GameObject closeBtn;
        [SerializeField]
        private UIGrid tagGrid;
        [SerializeField]
        private GuideGrowthTagItem tagItem;
        [SerializeField]
        private GameObject prefabCell;
        [SerializeField]
        private UIWrapContentHelper cellContent;

        private List<GuideGrowthTagItem> allTag=new List<GuideGrowthTagItem>();

        List<GuideItem> listContentCell = new List<GuideItem>();

        List<Item_t_guidance_of_growth> CurrList = new List<Item_t_guidance_of_growth>();

        private int nowInfoCount;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_guide_growth;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            cellContent.onInitItem = OnInitializeItem;
        }

        protected override void Start()
        {
            base.Start();
            UIEventListener.Get(closeBtn).onClick = ClickCloseBtn;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // Registered before ShowAllTag runs, so the selection that ShowAllTag broadcasts at
            // its end reaches SelectTag.
            Messenger<uint>.AddListener("GuideGrowth_SelectTag",SelectTag);
            ShowAllTag();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Removes the listener added in OnShowWnd, so a hidden window no longer reacts to tag
            // selections.
            Messenger<uint>.RemoveListener("GuideGrowth_SelectTag",SelectTag);
        }

        private void SelectTag(uint type)
        {
            // Stored in the static field so that reopening the window returns to this tag.
            CommonFunJump.guideGrowthTagIndex = type;
            for (int i = 0, cnt = allTag.Count; i < cnt; i++)
            {
                allTag[i].SetTagStateByType(type);
            }

            CurrList = Config_t_guidance_of_growth.Singleton.GetConfigListByType(type);
            // The cached count bounds both the list range and the data index checked in
            // OnInitializeItem.
            nowInfoCount = CurrList.Count;
            UICoroutine.uiCoroutine.StartCoroutine(RefreshPanelInfo(true));
        }

        private void ShowAllTag()
        {
            for (int i = 0, cnt = Config_t_guidance_of_growth.Singleton.tagDataList.Count; i < cnt; i++)
            {
                var main = NGUITools.AddChild(tagGrid.gameObject, tagItem.CachedObj).GetComponent<GuideGrowthTagItem>();
                if (null!=main)
                {
                    main.InitInfo(Config_t_guidance_of_growth.Singleton.tagDataList[i]);
                    allTag.Add(main);
                }
            }

            // A stored index of 0 means no tag has been chosen yet, so the smallest configured tag
            // type is used.
            if (CommonFunJump.guideGrowthTagIndex == 0)
            {
                CommonFunJump.guideGrowthTagIndex = Config_t_guidance_of_growth.Singleton.minTagType;
            }

            Messenger<uint>.Broadcast("GuideGrowth_SelectTag",CommonFunJump.guideGrowthTagIndex);
        }

        void ClickCloseBtn(GameObject go)
        {
            // In this class, only the close button resets the remembered tag, so the next opening
            // starts from the first tag.
            CommonFunJump.guideGrowthTagIndex = Config_t_guidance_of_growth.Singleton.minTagType;
            UIManager.HideUIWnd(UIID);
        }

        IEnumerator RefreshPanelInfo(bool isResetPanel)
        {
            #region Content

            // The cell pool is built only the first time; later refreshes reuse the same GuideItem
            // instances in listContentCell.
            if (!cellContent.WasInitPrefab)
            {
                List<GameObject> item = cellContent.PrepareCell(prefabCell);
                for (int i = 0, cnt = item.Count; i < cnt; i++)
                {
                    var rewardIcon = item[i].GetComponent<GuideItem>();
                    listContentCell.Add(rewardIcon);
                }
            }

            yield return null;
            // Example: a tag with 7 entries sets the range to 7, so the wrap helper scrolls over
            // indices 0 to 6.
            cellContent.SetItemRange(nowInfoCount);

            // SelectTag always passes true, so switching tags resets the panel as well as the
            // children; the else branch only repositions the children.
            if (isResetPanel)
            {
                cellContent.ResetPanelAndClildPos();
            }
            else
            {
                cellContent.ResetChildPositions();
            }

            #endregion
        }

        /// <summary>
        /// 初始化节点表现
        /// </summary>
        void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // wrapIndex picks the pooled cell and minIndex picks the data entry; indices at or
            // past the entry count leave the cell unchanged.
            if (minIndex < nowInfoCount)
			{
                listContentCell[wrapIndex].InitInfo(CurrList[minIndex]);
			}
        }
    }
}
