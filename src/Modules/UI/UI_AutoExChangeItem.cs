/********************************************************************
	created:	2017/9/13 11:13:00
	description:转化的物品列表
*********************************************************************/
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using System;
using System.Linq;
using ClientData;

namespace Modules.UI
{
    /// <summary>
    /// Lists the convertible items in one grid and what they convert into in a second grid. A
    /// button runs the caller-supplied Action and then closes the window.
    /// </summary>
    public class UI_AutoExChangeItem : UI_AutoSortDepthWnd
    {
        [SerializeField]
        GameObject ButtonAction;

        [SerializeField]
        UIGrid UIGrid1;
        [SerializeField]
        UIGrid UIGrid2;
        [SerializeField]
        UIScrollView View1;
        [SerializeField]
        UIScrollView View2;

        protected override UIFlag UIFlag
        {
            get { return UIFlag.ui_bag_AutoExChangeItem; }
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // ExData must be an Action for the button to be wired. When it is null, ButtonAction
            // keeps whatever onClick handler it had before.
            if (wndData.ExData != null)
            {
                Action action = wndData.ExData as Action;

                UIEventListener.Get(ButtonAction).onClick = (GameObject o) => 
                {
                    action();
                    Close();
                };
            }

            // Reads the convertible items from ClientItem, derives their conversion results from
            // the exchange config, and fills both grids.
            List<RewardItemElem> oldRewardItemElems = CSingleton<ClientItem>.Singleton.ListOfItemsThatCanBeConverted;
            List<RewardItemElem> newRewardItemElems = ConversionObject(oldRewardItemElems);
            AddRewardItem(oldRewardItemElems,newRewardItemElems);
        }

        private void AddRewardItem(List<RewardItemElem> oldItemElems, List<RewardItemElem> newItemElems)
        {
            foreach (RewardItemElem oldItem in oldItemElems)
            {
                GameObject goods = NGUITools.AddChild(UIGrid1.gameObject, GoodsItemCtrl.prefab);
                goods.GetComponent<GoodsItemCtrl>().Show(ClientItemData.CreateItem(oldItem.m_nItemID, oldItem.m_nCount, oldItem.m_nMatune),false);
                goods.GetComponent<GoodsItemCtrl>().AddScrollView(View1);
                // The UIDragScrollView points at the opposite grid's view, so dragging an item in
                // grid 1 scrolls View2, and dragging an item in grid 2 scrolls View1.
                goods.AddComponent<UIDragScrollView>().scrollView = View2;
            }
            // Setting repositionNow makes the UIGrid lay out the newly added children.
            UIGrid1.repositionNow = true;

            foreach (RewardItemElem newItem in newItemElems)
            {
                GameObject goods = NGUITools.AddChild(UIGrid2.gameObject, GoodsItemCtrl.prefab);
                goods.GetComponent<GoodsItemCtrl>().Show(ClientItemData.CreateItem(newItem.m_nItemID,newItem.m_nCount,newItem.m_nMatune),false);
                goods.GetComponent<GoodsItemCtrl>().AddScrollView(View2);
                goods.AddComponent<UIDragScrollView>().scrollView = View1;
            }
            UIGrid2.repositionNow = true;
        }

        /// <summary>
        /// 把类型不同的list转化为相同的类型
        /// </summary>
        /// <param name="oldItemElems"></param>
        /// <returns>list同一类型</returns>
        private List<RewardItemElem> ConversionObject(List<RewardItemElem> oldItemElems)
        {
            // Walks the exchange config in its own order, keeping each row whose f_ItemID matches
            // some old item. For each kept row it splits f_ExchangeItem on commas, which needs at
            // least three fields with an integer second field, or int.Parse throws. It then
            // multiplies the second field by the count of the first old item with that ID. For
            // example, "A,2,B" with an old count of 5 becomes "A,10,B". Duplicate IDs in the old
            // list yield one row that uses only the first match's count.
            return Config_t_ItemExchange.Singleton.Array
                .Where(x => oldItemElems.Any(t => t.m_nItemID == x.f_ItemID))
                .Select(s => new RewardItemElem(string.Format("{0},{1},{2}",
                                                 s.f_ExchangeItem.Split(',')[0],
                                                 int.Parse(s.f_ExchangeItem.Split(',')[1]) * oldItemElems.Find(x => x.m_nItemID == s.f_ItemID).m_nCount,
                                                 s.f_ExchangeItem.Split(',')[2]))).ToList();
        }
    }
}
