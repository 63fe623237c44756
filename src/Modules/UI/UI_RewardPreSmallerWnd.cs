/*
 * Shows a small popup of reward items under a clicked object and closes when its background is
 * clicked. OnShowWnd takes a RewardPreviewParam from the window data, places the popup node and
 * calls RefreshView. RefreshView hides the cells held in listSmallItemGo and parses the param's
 * reward string into items. It then fills one grid cell per item, sizes the background to the item
 * count and repositions the grid.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;
using JallaRa;
using System.Linq;
using ClientData;

namespace Modules.UI
{
    public class UI_RewardPreSmallerWnd : UIWndBase
    {
        [SerializeField]
        protected UIGrid m_UIGrid;
        [SerializeField]
        protected GameObject m_BgBtn;
        [SerializeField]
        protected Transform node;
        [SerializeField]
        protected GameObject m_ArrowGo;
        [SerializeField]
        private UISprite m_BG;
        /// <summary>
        /// Cell scale; OnShowWnd resets it to 0.5 for RewardSmaller previews, overriding any
        /// inspector value.
        /// </summary>
        [SerializeField]
        private float ItemSize = 0.5f;

        private RewardPreviewParam previewSmallParam;
        List<GameObject> listSmallItemGo = new List<GameObject>();

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_reward_preview_smaller;
        }
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_BgBtn).onClick = OnClickBgBtn;
        }
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            previewSmallParam = (RewardPreviewParam)wndData.ExData;
            if (previewSmallParam.type == ERewardPreviewType.RewardSmaller)
            {
                // The local y is set first, then the world x is replaced with the clicked object's
                // x while keeping that world y.
                node.localPosition = new Vector3(0, -302);
                ItemSize = 0.5f;
            }
            node.position = new Vector3(previewSmallParam.pos.x, node.position.y);
            RefreshView();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        private void OnClickBgBtn(GameObject go)
        {
            UIManager.HideUIWnd(this.UIID);
        }
        //1、策划组用Str来配置模板
        //2、代码解析Str，并生成相应的物品数据模型
        //3、根据服务器或者客户端本地的方式，刷新物品预览框
        private void RefreshView()
        {
            if (listSmallItemGo != null)
            {
                for (int i = 0; i < listSmallItemGo.Count; i++)
                {
                    listSmallItemGo[i].SetActive(false);
                }
            }
            string tempStr = null;
            //2、解析物品模版
            if (previewSmallParam.type == ERewardPreviewType.RewardSmaller)
            {
                tempStr = previewSmallParam.reward;
            }

            // An empty or null reward string skips parsing, sizing and repositioning, leaving the
            // background width as it was.
            if (!string.IsNullOrEmpty(tempStr))
            {
                List<ClientItemData> listItems = new List<ClientItemData>();
                List<GameHelper.RewardItem> items = GameHelper.ParseRewards(tempStr);
                for (int i = 0, len = items.Count; i < len; i++)
                {
                    ClientItemData tempItem = ClientItemData.CreateItem(items[i].ItemID, (uint)items[i].ItemCount);
                    listItems.Add(tempItem);
                }
                for (int i = 0, imax = listItems.Count; i < imax; i++)
                {
                    // Takes the cell at this index from listSmallItemGo when one exists, and
                    // otherwise adds a new GoodsItemCtrl prefab child to the grid.
                    GameObject smallGo = listSmallItemGo.Count > i ? listSmallItemGo[i] : null;
                    if (null == smallGo)
                    {
                        //加载预制
                        smallGo = NGUITools.AddChild(m_UIGrid.gameObject, GoodsItemCtrl.prefab);
                        smallGo.SetActive(false);
                    }
                    if (null != smallGo)
                    {
                        GoodsItemCtrl itemCtrl = smallGo.GetComponent<GoodsItemCtrl>();
                        if (null != itemCtrl)
                        {
                            //显示物品
                            itemCtrl.Show(listItems[i], false, false, true, false, 0, false, previewSmallParam.activityBgPink);
                            itemCtrl.SetScale(ItemSize);
                        }
                    }
                }
                RefreshWidth(items.Count);
                m_UIGrid.Reposition();
            }
        }

        void RefreshWidth(int count)
        {
            // Example: 3 items give a background width of 3 * 70 + 5 = 215.
            m_BG.width = count * 70 + 5;
        }
    }
}
