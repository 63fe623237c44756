/*
 * Shows a popup that lists reward items. The reward string comes either from an activity config
 * looked up by id, where the player's sex picks the male or female string, or directly from the
 * passed parameter. CreateUI opens the window with a RewardPreviewParam as extra data. OnShowWnd
 * casts it back, places the content node and arrow according to the preview type, then calls
 * RefreshView. RefreshView parses the reward string and fills a grid with GoodsItemCtrl objects,
 * reusing the pooled objects between showings. Clicking the background hides the window.
 */
using System.Collections.Generic; using GameHelper = JallaRa.GameHelper;
using ClientData;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class RewardPreviewParam
    {
        /// <summary>
        /// Decides both where RefreshView gets the reward string and how OnShowWnd lays out the
        /// node and arrow; only ActivityID and Reward are handled, so any other value leaves the
        /// layout as it was and shows no items.
        /// </summary>
        public ERewardPreviewType type;

        //传入坐标
        public Vector2 pos;

        //活动id
        public uint activityId;

        //奖励
        public string reward;

        //活动是否需要粉色背景 (默认false)
        public bool activityBgPink;
    }

    public class UI_RewardPreviewWnd: UIWndBase
    {
        //活动或者日常奖励预览
        //目前只支持ClientData.ERewardPreviewType中的两种
        //1 活动按活动id区分
        //2 日常按活动id区分活动
        
        [SerializeField] 
        private UIGrid m_UIGrid;
        [SerializeField] 
        private GameObject m_BgBtn;

        [SerializeField]
        private Transform node;

        [SerializeField]
        private GameObject m_ArrowGo;
        
        private RewardPreviewParam previewParam;
        /// <summary>
        /// Pool of item objects created under the grid; it only grows, and each refresh hides all
        /// of them before reusing the first ones.
        /// </summary>
        private List<GameObject> listItemGo = new List<GameObject>();
        //横向起始点
        private float StartLeftX = -213;
        
        public static void CreateUI(RewardPreviewParam previewParam)
        {
            // The parameter object travels as the window data's ExData, and OnShowWnd casts it
            // back.
            UIManager.ShowUISync(UIFlag.ui_task, UIFlag.ui_reward_preview, UIFlag.none, false, previewParam);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_reward_preview;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_BgBtn).onClick = OnClickBgBtn;
        }
        
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // ExData must be a RewardPreviewParam, since the switch below and RefreshView both
            // read it.
            previewParam = (RewardPreviewParam) wndData.ExData;
            
            // 108 is the arrow's local y for ActivityID; Reward changes it to -102. For example,
            // ActivityID gives node y 34, arrow rotation -90 and arrow local y 108.
            float arrowLocPosX = 108;
            switch (previewParam.type)
            {
                case ERewardPreviewType.ActivityID:
                    node.localPosition = new Vector2(node.localPosition.x, 34f);
                    m_ArrowGo.transform.localEulerAngles = new Vector3(0,0,-90);
                    break;
                case ERewardPreviewType.Reward:
                    node.localPosition = new Vector2(node.localPosition.x, -164f);
                    arrowLocPosX = -102;
                    m_ArrowGo.transform.localEulerAngles = new Vector3(0,0,90);
                    break;
            }
            
            // World x is set first so the arrow lines up with pos.x; the next line then keeps that
            // resulting local x and replaces only the local y.
            m_ArrowGo.transform.position = new Vector3(previewParam.pos.x, m_ArrowGo.transform.position.y);
            m_ArrowGo.transform.localPosition =
                new Vector3(m_ArrowGo.transform.localPosition.x, arrowLocPosX);
            
            RefreshView();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        private void OnClickBgBtn(GameObject go)
        {
            UIManager.HideUIWnd(UIID);
        }

        #region private function

        private void RefreshView()
        {
            // Hiding every pooled item first keeps items from an earlier, longer list from staying
            // visible when the new list is shorter or empty.
            if (listItemGo != null)
            {
                for (int i = 0; i < listItemGo.Count; i++)
                {
                    listItemGo[i].SetActive(false);
                }
            }

            string rewardString = null;
            switch (previewParam.type)
            {
                case ERewardPreviewType.ActivityID:
                    Item_t_active config = Config_t_active.Singleton.GetConfig(previewParam.activityId);
                    // A missing config leaves rewardString null, so nothing is shown.
                    if (config != null)
                    {
                        // Boy reads f_RewardMale; every other sex value reads f_RewardFemale.
                        rewardString = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy
                            ? config.f_RewardMale
                            : config.f_RewardFemale;
                    }
                    break;
                case ERewardPreviewType.Reward:
                    rewardString = previewParam.reward;
                    break;
            }

            // With an empty string all items stay hidden and the grid is not repositioned.
            if (!string.IsNullOrEmpty(rewardString))
            {
                var list = new List<ClientItemData>();
                
                var rewards = GameHelper.ParseRewards(rewardString);
                for (int i = 0, count = rewards.Count; i < count; i++)
                {
                    ClientItemData item = ClientItemData.CreateItem(rewards[i].ItemID, (uint)rewards[i].ItemCount);
                    list.Add(item);
                }
                
                for (int i = 0, count = list.Count; i < count; i++)
                {
                    // Slot i reuses a pooled object when one exists, else instantiates the prefab
                    // under the grid, hidden, and appends it. For example, with a pool of 2 and 3
                    // rewards, slots 0 and 1 are reused and slot 2 is created.
                    GameObject itemGo = listItemGo.Count > i ? listItemGo[i] : null;
                    if (null == itemGo)
                    {
                        itemGo = NGUITools.AddChild(m_UIGrid.gameObject, GoodsItemCtrl.prefab);
                        itemGo.SetActive(false);
                        listItemGo.Add(itemGo);
                    }

                    if (null != itemGo)
                    {
                        GoodsItemCtrl goodsItemCtrl = itemGo.GetComponent<GoodsItemCtrl>();
                        if (null != goodsItemCtrl)
                        {
                            goodsItemCtrl.Show(list[i], false, false, true,  false,
                                0,  false,
                                previewParam.activityBgPink, GoodsItemCtrl.goodItemStyle.Default);
                        }
                    }
                }
                
                // Runs after all items are filled so the grid lays out the final set of children.
                m_UIGrid.Reposition();
            }
        }

        #endregion
    }
}
