/*
 * Bundles the arguments for opening the synthesis screen: a target item, a store tab, a bag filter
 * and a return-jump flag.
 */
using JallaRa.Network.Utility;

namespace ClientData
{
    /// <summary>
    /// 合成进入时的参数封装
    /// </summary>
    public class SynthesisEnter
    {
        public ClientItemData itemData;     //指向某个物品
        public TagType tagType;             //指向WindowClothingStore中的标签
        public ItemBagFilter_Main filterMain;   //指向WindowClothingStore中筛选标签
        public bool m_Return;               //判断合成界面返回的跳转
    }
}
