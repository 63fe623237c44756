/*
 * Drives one selectable goods cell in the blind-box purchase window. ShowUI binds the cell to a
 * style ID, its blindbox config and the window. A click toggles selection, which keeps the
 * window's ListBuyId, DicBuyGoods and CurrSelsetCount in step. While the window shows lucky tips,
 * a click instead asks the player to spend luck and sends a use-lucky request. The result arrives
 * through the Messenger event registered in Awake and is matched by style ID before the tip labels
 * are filled. SelectIsBuy locks a purchased cell, RefreshShow unlocks it for the next round, and
 * HideUI releases the icon and bindings.
 */
using System;
using System.Collections.Generic;
using JallaRa.Network.Utility;
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;

namespace Modules.UI
{
    /// <summary>
    /// 购买货柜物品cell
    /// </summary>
    public class UI_Cell_BlindBoxBuyGoods : MonoBehaviour
    {
        #region 字段

        /// <summary>
        /// 物品是否被选中
        /// </summary>
        private bool isSelsect;

        /// <summary>
        /// 缓存玩家的幸运提示类型 小幸运
        /// </summary>
        private bool isLittleLuck;

        /// <summary>
        /// 缓存玩家的幸运提示类型 超级幸运
        /// </summary>
        private bool isSuperLucky;

        /// <summary>
        /// 玩家是否选择了提示
        /// </summary>
        private bool isRemind;

        /// <summary>
        /// 缓存当前商品是否已经购买
        /// </summary>
        private bool isBuy;

        /// <summary>
        /// 玩家当前
        /// </summary>
        private ushort m_CurrStyleID;

        /// <summary>
        /// 幸运TIPS
        /// </summary>
        private List<string> _ListTips = new List<string>();

        #endregion

        #region SerializeField

        /// <summary>
        /// 玩家当前品牌货柜的icon
        /// </summary>
        [SerializeField] private UITexture m_TxIcon;

        /// <summary>
        /// 商品名字
        /// </summary>
        [SerializeField] private UILabel m_LabelName;

        /// <summary>
        /// 遮罩
        /// </summary>
        [SerializeField] private UISprite m_SpriteMask;

        /// <summary>
        /// 选中的時候 打勾的圖片図
        /// </summary>
        [SerializeField] private UISprite m_SpriteSelect;

        /// <summary>
        /// 幸运提示对应的物品
        /// </summary>
        [SerializeField] private UILabel[] m_SmallTips;

        /// <summary>
        /// 对应的超级幸运的tips
        /// </summary>
        [SerializeField] private UILabel m_BigTips;

        /// <summary>
        /// 是否为已选中和已经买了的gameObj
        /// </summary>
        [SerializeField] private UILabel m_BuyTips;

        #endregion

        #region 接口

        /// <summary>
        /// 必须的
        /// </summary>
        public void Start()
        {
            // Assigning onClick replaces any earlier handler on this object, so clicks reach only
            // ClickSelf.
            UIEventListener.Get(cachedGameObject).onClick = ClickSelf;
        }

        /// <summary>
        /// 激活
        /// </summary>
        public void Awake()
        {
            // Subscribed in Awake and removed in OnDestroy, so the listener lasts as long as the
            // component, even while the cell is hidden. Every cell receives each lucky result and
            // filters it in OnUseLuckyRes.
            Messenger<int, int>.AddListener(ClientBlindBox.BlindBox_UseLucky, OnUseLuckyRes);
        }

        /// <summary>
        /// 必须的
        /// </summary>
        public void OnDestroy()
        {
            // Pairs with the subscription in Awake so the static Messenger drops its reference to
            // this cell when it is destroyed.
            Messenger<int, int>.RemoveListener(ClientBlindBox.BlindBox_UseLucky, OnUseLuckyRes);
        }

        /// <summary>
        /// 获取当前Obj
        /// </summary>
        public GameObject cachedGameObject
        {
            get
            {
                if (m_Obj == null)
                {
                    m_Obj = gameObject;
                }

                return m_Obj;
            }
        }

        /// <summary>
        /// 玩家选择cell
        /// </summary>
        /// <param name="go"></param>
        public void ClickSelf(GameObject go)
        {
            //1. 玩家如果为购买 没有选中 弹出tips  
            if (m_goodBuyState == GoodBuyState.NoPurchase || m_goodBuyState == default(GoodBuyState))
            {
                //1. 玩家没有触发幸运TIPS
                if (!m_BuyWnd.IsBeingTips)
                {
                    //1.3 玩家在打开优惠券界面的时候 禁止选择
                    if (m_BuyWnd.GetPanelCoupon.cachedGameObject.activeSelf)
                    {
                        // An open coupon panel takes the click: the panel closes and the selection
                        // stays as it was.
                        m_BuyWnd.GetPanelCoupon.cachedGameObject.SetActive(false);
                        return;
                    }

                    //1.1 玩家没有选中
                    if (!isSelsect)
                    {
                        // SelectSelf and CancelSelf both check the purchase state, the bound
                        // window and the tips mode again, so this toggle can end with no change.
                        SelectSelf();
                    }
                    //1.2 玩家已经选中了
                    else
                    {
                        CancelSelf();
                    }

                    // Redraws the window after a toggle so its selection count and totals match
                    // the cell states.
                    m_BuyWnd.RefreshUI();
                }
                //2. 玩家触发了幸运UI
                else
                {
                    //2.1 玩家触发了幸运TIPS 类型为小幸运并且没有使用幸运
                    if (isLittleLuck && !isRemind)
                    {
                        // Little-luck mode before any luck has been spent on this cell. The cost
                        // from ClientBlindBox is shown, and on OK, Send_UseLittleLuck checks the
                        // balance and sends the request.
                        var m_Count = CSingleton<ClientBlindBox>.Singleton.ConsumeLittleLuckyValue;
                        UIMessageMgr.ShowMessageBoxOKCancel(string.Format(Localization.Get("小幸运提示将扣除[00BE86FF]{0}[-]点幸运值"), m_Count),
                            Send_UseLittleLuck);
                    }
                    //2.2 玩家触发了幸运TIPS 类型为超级幸运并且没有使用幸运
                    else if (isSuperLucky && !isRemind)
                    {
                        // Same flow for super-luck mode, confirmed through Send_UseSuperLucky.
                        var m_Count = CSingleton<ClientBlindBox>.Singleton.ConsumeSuperLuckLuckyValue;
                        UIMessageMgr.ShowMessageBoxOKCancel(string.Format(Localization.Get("超级幸运提示将扣除[00BE86FF]{0}[-]点幸运值"), m_Count),
                            Send_UseSuperLucky);
                    }
                    //2.3 玩家触发了幸运TIPS 类型为小幸运 并且使用了幸运
                    else if (isLittleLuck && isRemind)
                    {
                        ///3.2 增加TIPS对应的文本
                        m_SpriteMask.cachedGameObject.SetActive(true);
                        // Luck was already spent on this cell, so the stored tips are shown again
                        // without asking. Which labels appear follows m_goodLuckyState, the luck
                        // actually applied, not the mode the window is in now.
                        if (m_goodLuckyState == GoodLuckyState.LittleLuck)
                        {
                            // Example: with 4 small-tip labels and GetShowLittleLuckCount 2,
                            // labels 0 and 1 show _ListTips[0] and [1], and labels 2 and 3 are
                            // hidden. _ListTips must hold at least that many entries.
                            for (int i = 0, max = m_SmallTips.Length; i < max; i++)
                            {
                                //1. 一多少商品显示TIPS
                                if (i < m_BuyWnd.GetShowLittleLuckCount)
                                {
                                    m_SmallTips[i].cachedGameObject.SetActive(true);
                                    m_SmallTips[i].text = _ListTips[i];
                                }
                                else
                                {
                                    m_SmallTips[i].cachedGameObject.SetActive(false);
                                }
                            }
                        }
                        else if (m_goodLuckyState == GoodLuckyState.SuperLucky)
                        {
                            // Little-luck mode, but this cell received a super-luck result, so its
                            // single big tip is shown.
                            m_BigTips.cachedGameObject.SetActive(true);
                            m_BigTips.text = _ListTips[0];
                        }
                    }
                    //2.4 玩家触发了幸运TIPS 类型为超级幸运 并且使用了幸运
                    else if (isSuperLucky && isRemind)
                    {
                        // In super-luck mode, a cell that holds only a little-luck result is
                        // offered the super-luck cost on top. A cell that already holds a
                        // super-luck result just shows its big tip again.
                        if (m_goodLuckyState == GoodLuckyState.LittleLuck)
                        {
                            //1. 计算扣除的幸运值
                            var m_Count = CSingleton<ClientBlindBox>.Singleton.ConsumeSuperLuckLuckyValue;
                            UIMessageMgr.ShowMessageBoxOKCancel(string.Format(Localization.Get("超级幸运提示将扣除[00BE86FF]{0}[-]点幸运值"), m_Count), Send_UseSuperLucky);
                        }
                        else if (m_goodLuckyState == GoodLuckyState.SuperLucky)
                        {
                            m_SpriteMask.cachedGameObject.SetActive(true);
                            m_BigTips.cachedGameObject.SetActive(true);
                            m_BigTips.text = _ListTips[0];
                        }
                    }
                }
            }

            // The window redraws after every click that gets past the coupon-panel check,
            // including clicks in tips mode.
            m_BuyWnd.RefreshUI();
        }

        /// <summary>
        /// 发送请求 使用小幸运道具
        /// </summary>
        public void Send_UseLittleLuck()
        {
            //1. 计算当前拥有的幸运值
            var m_CurrCount = CSingleton<ClientItem>.Singleton.GetItemAllCount(509);
            // The total held of item 509 is compared with the little-luck cost. If it is too low,
            // a tip is shown and no request is sent.
            var m_Count = CSingleton<ClientBlindBox>.Singleton.ConsumeLittleLuckyValue;

            if (m_CurrCount < m_Count)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("您的幸运值不足,无法使用小幸运"));
                return;
            }

            //2. 发送请求
            CSingleton<ClientBlindBox>.Singleton.SendMsg_UseLucky(m_Count, m_CurrStyleID);
        }

        /// <summary>
        /// 发送请求 使用超级幸运道具
        /// </summary>
        public void Send_UseSuperLucky()
        {
            //1. 计算当前拥有的幸运值
            var m_CurrCount = CSingleton<ClientItem>.Singleton.GetItemAllCount(509);
            // The super-luck cost is read from system config entry 192 and parsed as uint.
            // uint.Parse throws if that value is not a plain non-negative integer.
            var m_Count =
                uint.Parse(Config_t_system_config.Singleton.GetConfig(192u)
                    .f_value);

            // With too little of item 509, a tip is shown and nothing is sent.
            if (m_CurrCount < m_Count)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("您的幸运值不足,无法使用超Lucky"));
                return;
            }

            //2. 发送请求
            CSingleton<ClientBlindBox>.Singleton.SendMsg_UseLucky(m_Count, m_CurrStyleID);
        }

        /// <summary>
        /// 使用幸运道具的结果
        /// </summary>
        public void OnUseLuckyRes(int m_Count, int styleID)
        {
            // Every live cell receives each result, and only the cell whose style ID matches
            // reacts.
            if (styleID == m_CurrStyleID)
            {
                ///1. 设置玩家选择了幸运TIPS
                isRemind = true;
                m_SpriteMask.cachedGameObject.SetActive(true);

                //2. 计算玩家使用了那种类型的幸运
                var m_LittleLuck = CSingleton<ClientBlindBox>.Singleton.ConsumeLittleLuckyValue;
                // The luck type is found by comparing the spent amount with both configured costs.
                // If both costs were equal, both branches would run and the super-luck state, set
                // second, would remain. An amount that matches neither still marks the cell as
                // reminded but leaves m_goodLuckyState unchanged.
                var m_SuperLucky = CSingleton<ClientBlindBox>.Singleton.ConsumeSuperLuckLuckyValue;

                //3. 计算玩家触发了什么幸运
                if (m_Count == m_LittleLuck)
                {
                    this.m_goodLuckyState = GoodLuckyState.LittleLuck;
                    // Without a bound window, the state is set but no tips are fetched or shown.
                    if (m_BuyWnd != null)
                    {
                        _ListTips.Clear();
                        // The tip list is replaced with GetShowLittleLuckCount entries for this
                        // cell's series and style. The loop below reads them by label index.
                        _ListTips = CSingleton<ClientBlindBox>.Singleton.GetTipsListString((uint)m_BuyWnd.GetShowLittleLuckCount, m_BlindBoxConfig.f_SeriesID, m_CurrStyleID);
                        //3.2 增加TIPS对应的文本
                        for (int i = 0, max = m_SmallTips.Length; i < max; i++)
                        {
                            //3.1 通过配置表计算多少商品里面能出多少个结果
                            if (i < m_BuyWnd.GetShowLittleLuckCount)
                            {
                                m_SmallTips[i].cachedGameObject.SetActive(true);
                                m_SmallTips[i].text = _ListTips[i];
                            }
                            else
                            {
                                m_SmallTips[i].cachedGameObject.SetActive(false);
                            }
                        }
                    }
                }

                if (m_Count == m_SuperLucky)
                {
                    m_goodLuckyState = GoodLuckyState.SuperLucky;
                    m_SpriteMask.cachedGameObject.SetActive(true);
                    //3.1 设置玩家选择了幸运TIPS
                    isRemind = true;

                    //3.2 增加TIPS对应的文本
                    _ListTips.Clear();
                    // For super luck, the tip is the style's own name. It is kept as the only list
                    // entry so later redisplays can read _ListTips[0].
                    _ListTips.Add(m_BlindBoxConfig.f_StyleName);
                    m_BigTips.cachedGameObject.SetActive(true);
                    m_BigTips.text = m_BlindBoxConfig.f_StyleName;
                }
            }
        }

        /// <summary>
        /// 隐藏UI
        /// </summary>
        public void HideUI()
        {
            // CleanData runs after the cell is deactivated. It also resets the style ID to 0, so
            // the hidden cell stops matching results for its old style.
            cachedGameObject.SetActive(false);
            //必须在隐藏的时候清除数据 否则图片没释放
            CleanData();
        }

        /// <summary>
        /// 选择都是小幸运
        /// </summary>
        public void LuckSelsect(bool m_isLittleLuck)
        {
            //1. 幸运提示在购买成功后弹出  必须在没被购买的时候才会弹出
            if (m_goodBuyState != GoodBuyState.Purchased)
            {
                //1.1 重置火山遮罩和选择状态 缓存幸运类型 缓存提示FLAG
                isSelsect = false;
                // Exactly one of isLittleLuck and isSuperLucky becomes true, and the selection
                // flag is dropped.
                isLittleLuck = m_isLittleLuck;
                isSuperLucky = !isLittleLuck;
                if (m_BuyWnd != null)
                {
                    // The window's selection count is set to 0 instead of being decremented, so
                    // after a row-wide call it is 0 however many cells were selected.
                    m_BuyWnd.CurrSelsetCount = 0;
                    // Selection visuals are cleared only when a window is bound.
                    m_SpriteMask.cachedGameObject.SetActive(false);
                    m_SpriteSelect.cachedGameObject.SetActive(false);
                    //1.3 刷新当前UI选择物品数量
                    m_BuyWnd.RefreshUI();
                }

                //1.4 如果玩家改变了幸运类型 并且 已经使用幸运了
                if (isRemind)
                {
                    //2.1 切换当前SHowTips
                    RefreshRemindLuckyShow();
                }
            }
        }

        /// <summary>
        /// 刷新幸运显示 必须在幸运提示收起后
        /// </summary>
        private void RefreshRemindLuckyShow()
        {
            ///3.2 增加TIPS对应的文本
            m_SpriteMask.cachedGameObject.SetActive(true);
            // Shows the tips this cell already holds. Little luck fills the first
            // GetShowLittleLuckCount small labels from _ListTips, and super luck puts _ListTips[0]
            // in the big label. GoodLuckyState.None matches no case and leaves only the mask
            // shown.
            switch (m_goodLuckyState)
            {
                case GoodLuckyState.LittleLuck:
                    for (int i = 0, max = m_SmallTips.Length; i < max; i++)
                    {
                        //1. 一多少商品显示TIPS
                        if (i < m_BuyWnd.GetShowLittleLuckCount)
                        {
                            m_SmallTips[i].cachedGameObject.SetActive(true);
                            m_SmallTips[i].text = _ListTips[i];
                        }
                        else
                        {
                            m_SmallTips[i].cachedGameObject.SetActive(false);
                        }
                    }

                    break;
                case GoodLuckyState.SuperLucky:

                    m_BigTips.cachedGameObject.SetActive(true);
                    m_BigTips.text = _ListTips[0];

                    break;
            }
        }

        /// <summary>
        /// 取消小幸运提示
        /// </summary>
        public void CancelTips()
        {
            //1. 如果当前商品已经购买 不执行取消逻辑
            if (m_goodBuyState != GoodBuyState.Purchased)
            {
                //0. 清除状态
                isLittleLuck = false;
                // Clears the lucky and selection flags but keeps isRemind and m_goodLuckyState.
                // That way, luck already bought for this cell can be shown again when LuckSelsect
                // runs later.
                isSuperLucky = false;
                isSelsect = false;
                //1. 关闭火山遮罩
                m_SpriteMask.cachedGameObject.SetActive(false);

                //2. 隐藏当前提示 如果是从 幸运状态启动 提示状态将强制为小幸运
                for (int i = 0, max = m_SmallTips.Length; i < max; i++)
                {
                    // Only labels that are currently active are switched off.
                    if (m_SmallTips[i].cachedGameObject.activeSelf)
                    {
                        m_SmallTips[i].cachedGameObject.SetActive(false);
                    }
                }

                // Removes this style from the window's purchase list and map; CurrSelsetCount is
                // not changed here.
                if (m_BuyWnd != null)
                {
                    if (m_BuyWnd.ListBuyId.Contains(m_CurrStyleID))
                    {
                        m_BuyWnd.ListBuyId.Remove(m_CurrStyleID);
                    }

                    if (m_BuyWnd.DicBuyGoods.ContainsKey(m_CurrStyleID))
                    {
                        m_BuyWnd.DicBuyGoods.Remove(m_CurrStyleID);
                    }
                }

                if (m_BigTips.cachedGameObject.activeSelf)
                {
                    m_BigTips.cachedGameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// 清除数据
        /// </summary>
        private void CleanData()
        {
            // The loader is destroyed only if one exists. Clearing mainTexture also drops the
            // texture from the UITexture.
            if (m_IconElem != null)
            {
                m_IconElem.Destroy();
                m_IconElem = null;
                m_TxIcon.mainTexture = null;
            }

            m_BuyWnd = null;
            isRemind = false;
            m_BlindBoxConfig = null;
            // A style ID of 0 stops this cell from matching luck results for the style it used to
            // show.
            m_CurrStyleID = 0;
        }

        /// <summary>
        /// 必须的 显示当前UI
        /// </summary>
        public void ShowUI(UI_BlindBoxBuyWnd m_Wnd, ushort m_CurrVecID)
        {
            // The config looked up here is used later by OnUseLuckyRes for the series ID and the
            // style name.
            m_BlindBoxConfig = Config_t_blindbox.Singleton.GetConfig(m_CurrVecID);
            m_CurrStyleID = m_CurrVecID;
            m_BuyWnd = m_Wnd;
            // SetIcon loads only when no loader is held, so a cell reused without HideUI keeps its
            // earlier icon. Both the icon and the name come from the window's current series, not
            // from the style config.
            SetIcon(m_BlindBoxConfig, m_Wnd);
            SetName(m_Wnd.CurrSeriesConfig.f_BlindBoxSeriesName);



            cachedGameObject.SetActive(true);
        }

        /// <summary>
        /// 设置icon
        /// </summary>
        /// <param name="blindBox"></param>
        /// <param name="m_Wnd"></param>
        public void SetIcon(Item_t_blindbox blindBox, UI_BlindBoxBuyWnd m_Wnd)
        {
            if (m_IconElem == null)
            {
                m_IconElem = new MainImageAssetItem("ItemIcon/", m_Wnd.CurrSeriesConfig.f_IconID);
                // The texture is assigned in the load callback, once the asset is available.
                m_IconElem.Load(() => { m_TxIcon.mainTexture = (Texture)m_IconElem.TexObject; });
            }
        }

        /// <summary>
        /// 必须的  设置name
        /// </summary>
        /// <param name="name"></param>
        public void SetName(string name)
        {
            m_LabelName.text = name;
        }

        /// <summary>
        /// cell被选中
        /// </summary>
        public void SelectSelf()
        {
            //必须满足条件
            //1. 商品没有被购买 
            //2. 火山管理器已经初始化
            //3. 没有开启幸运提示
            if (m_goodBuyState != GoodBuyState.Purchased && m_BuyWnd != null && !m_BuyWnd.IsBeingTips && !isSelsect)
            {
                //1. 开启火山遮罩 开启打勾图片
                m_SpriteMask.cachedGameObject.SetActive(true);
                m_SpriteSelect.cachedGameObject.SetActive(true);

                // isSelsect guards the list and count updates below, so a second SelectSelf on a
                // selected cell cannot add it twice or raise the count again. This lets a row-wide
                // AllSelect pass over cells that are already chosen.
                isSelsect = true;

                //2. 改变当前选中的状态
                m_SpriteSelect.color = new Color(255, 255, 255);
                m_BuyTips.cachedGameObject.SetActive(true);
                // A white tick with the selected label marks a selection, unlike the black tick
                // and bought label that SelectIsBuy sets.
                m_BuyTips.text = Localization.Get("已 选");

                //3. 当前选中的物品加进去
                if (!m_BuyWnd.ListBuyId.Contains(m_CurrStyleID))
                {
                    // The Contains checks keep ListBuyId and DicBuyGoods free of duplicate entries
                    // for this style.
                    m_BuyWnd.ListBuyId.Add(m_CurrStyleID);
                }

                if (!m_BuyWnd.DicBuyGoods.ContainsKey(m_CurrStyleID))
                {
                    m_BuyWnd.DicBuyGoods.Add(m_CurrStyleID, this);
                }

                //4. 添加选择个数
                m_BuyWnd.CurrSelsetCount += 1;
            }
        }

        /// <summary>
        /// 取消自己的火山管理状态 并且把当前物品剔除购买列表
        /// </summary>
        public void CancelSelf()
        {
            //必须满足条件
            //1. 商品没有被购买 
            //2. 火山管理器已经初始化
            //3. 物品在当前功能选择列表中
            //4. 没有启动幸运火山管理器
            //5. 当前物品不在幸运的函数中
            if (m_goodBuyState != GoodBuyState.Purchased && m_BuyWnd != null && !m_BuyWnd.IsBeingTips && isSelsect)
            {
                //1. 开启火山遮罩 开启打勾图片
                m_SpriteMask.cachedGameObject.SetActive(false);
                m_SpriteSelect.cachedGameObject.SetActive(false);

                // Only a selected cell gets here, so the decrement below matches one earlier
                // increment in SelectSelf.
                isSelsect = false;

                //3. 当前选中的物品加进去
                if (m_BuyWnd.ListBuyId.Contains(m_CurrStyleID))
                {
                    m_BuyWnd.ListBuyId.Remove(m_CurrStyleID);
                }

                if (m_BuyWnd.DicBuyGoods.ContainsKey(m_CurrStyleID))
                {
                    m_BuyWnd.DicBuyGoods.Remove(m_CurrStyleID);
                }

                //4. 添加选择个数
                m_BuyWnd.CurrSelsetCount -= 1;
            }
        }

        /// <summary>
        /// 当前商品已经被购买了
        /// 切换当前商品的状态
        /// 取消当前商品的选择状态
        /// 显示购买文字显示
        /// 禁用碰撞
        /// </summary>
        public void SelectIsBuy()
        {
            // Setting the state first makes later SelectSelf, CancelSelf, LuckSelsect and
            // CancelTips calls pass over this cell.
            m_goodBuyState = GoodBuyState.Purchased;

            //1. 如果商品为选择了 就移除
            if (m_BuyWnd != null && !m_BuyWnd.IsBeingTips && isSelsect )
            {
                isSelsect = false;
                // A selected cell that is bought leaves ListBuyId and lowers the window's count by
                // one.
                m_BuyWnd.ListBuyId.Remove(m_CurrStyleID);
                m_BuyWnd.CurrSelsetCount -= 1;
            }

            //2.1 让遮罩开启
            m_SpriteMask.cachedGameObject.SetActive(true);
            //2.2 默认把选中的图片显示为黑色 显示当前有遮罩图片
            m_SpriteSelect.color = new Color(0, 0, 0);
            // A black tick over the mask marks the cell as bought.
            m_SpriteSelect.cachedGameObject.SetActive(true);

            //4.关闭button 禁止监听事件 
            cachedGameObject.GetComponent<BoxCollider>().enabled = false;

            //2.3 显示已被选中的UI
            m_BuyTips.cachedGameObject.SetActive(true);
            m_BuyTips.text = Localization.Get("已购买");
        }

        /// <summary>
        /// 刷新当前物品UI状态
        /// </summary>
        public void RefreshShow()
        {
            //1. 开启碰撞体
            if (m_goodBuyState == GoodBuyState.Purchased)
            {
                //1.1 启动碰撞体
                cachedGameObject.GetComponent<BoxCollider>().enabled = true;
                
                //1.2 刷新状态
                m_goodBuyState = GoodBuyState.NoPurchase;
                
                //1.3 刷新物品的默认显示状态
                m_SpriteMask.cachedGameObject.SetActive(false);
                // Only a purchased cell has its collider re-enabled, its purchase visuals reset
                // and its state set back to NoPurchase.
                m_SpriteSelect.cachedGameObject.SetActive(false);
                m_BuyTips.cachedGameObject.SetActive(false);
            }

            //2. 取消选择
            CancelSelf();

            //3. 恢复默认状态
            isRemind = false;
            // Clears the record of spent luck so the next round starts without tips; CancelSelf
            // above has already released any selection.
            isBuy = false;
            m_goodLuckyState = GoodLuckyState.None;
        }

        #endregion

        /// <summary>
        /// Backing field for cachedGameObject.
        /// </summary>
        private GameObject m_Obj;

        /// <summary>
        /// 玩家当前品牌货柜的icon
        /// </summary>
        private MainImageAssetItem m_IconElem;

        /// <summary>
        /// 玩家需要绑定的品牌掌柜id
        /// </summary>
        private Item_t_blindbox m_BlindBoxConfig;

        /// <summary>
        /// 必须的 强制绑定当前的窗口
        /// </summary>
        private UI_BlindBoxBuyWnd m_BuyWnd;

        /// <summary>
        /// 必须的购买状态
        /// </summary>
        private GoodBuyState m_goodBuyState;

        /// <summary>
        /// 必须的幸运状态
        /// </summary>
        private GoodLuckyState m_goodLuckyState;
    }
}
