/*
 * Shows one box of the newcomer daily gift list and reports clicks on it. InitUI takes the gift
 * config and a click callback. It then reads the player's online time and claimed gift ids from
 * the ClientNewPlayerDailyGift singleton to choose the box sprite, the point sprite and the
 * required-time label. Clicking the box passes this widget to the callback, and the owner marks
 * the selection through OnSelect and CancelSelect. LoadRewards fills a reward grid from the
 * config, reusing cached item objects.
 */
using System; using GameHelper = JallaRa.GameHelper;
using System.Collections.Generic;
using ClientData;
using UnityEngine;
using JallaRa.Network.Utility;

/// <summary>
/// 新手每日礼包的礼盒UI
/// </summary>
public class UI_GiftBoxInfo : UI_BaseWidget
{
    [SerializeField]
    private GameObject m_BtnGiftBox;
    [SerializeField] 
    private UISprite   m_SprGiftBox;
    [SerializeField] 
    private UISprite   m_SprPoint;
    [SerializeField] 
    private UILabel    m_LalNeedTime;
    /// <summary>
    /// 奖励相关
    /// </summary>
    [SerializeField]
    private GameObject m_RewardsRoot;
    [SerializeField] 
    private UISprite   m_RewardsItemBg;
    [SerializeField] 
    private UIGrid     m_RewardsGrid;
    [SerializeField]
    private GameObject m_RewardsGrey;
    /// <summary>
    /// 选中箭头
    /// </summary>
    [SerializeField]
    private GameObject m_selectArrow;

    private Item_t_noobgift m_Config;
    /// <summary>
    /// True only when the gift is unclaimed and the online time has reached f_Time.
    /// </summary>
    private bool            m_IsCanOpen;

    private Action<UI_GiftBoxInfo> m_clickBack;
    
    /// <summary>
    /// 奖励道具的大小
    /// </summary>
    private float m_ItemSize = 0.5f;
    
    
    /// <summary>
    /// 缓存道具图标
    /// </summary>
    private List<GameObject> m_ListSmallItemGo = new List<GameObject>();

    private void Awake()
    {
        UIEventListener.Get(m_BtnGiftBox).onClick   = OnClickGiftBox;
        UIEventListener.Get(m_RewardsGrey).onClick  = OnClickRewardsGrey;
    }

    public void InitUI(Item_t_noobgift config, Action<UI_GiftBoxInfo> onClickBack)
    {
        m_Config = config;
        m_clickBack = onClickBack;
        CancelSelect();
        //已在线时长
        uint onlineTime = CSingleton<ClientNewPlayerDailyGift>.Singleton.CurOnlineTime;
        //是否领取
        bool isReceived = CSingleton<ClientNewPlayerDailyGift>.Singleton.GiftReward.Contains((byte)m_Config.f_GiftId);
        // Example: with f_Time 600, an unclaimed gift can open at an online time of 600 or more,
        // and a claimed gift never opens, whatever the time.
        m_IsCanOpen = !isReceived && !(onlineTime < m_Config.f_Time);
        if (isReceived)
        {
            m_SprGiftBox.spriteName = "boxOpen";
        }
        else if (m_IsCanOpen)
        {
            m_SprGiftBox.spriteName = "boxGet";
        }
        else
        {
            m_SprGiftBox.spriteName = "boxClose";
        }
        m_SprGiftBox.MakePixelPerfect();
        
        // The point lights once the time is reached even when the gift is already claimed, unlike
        // the box sprite.
        if (onlineTime >= m_Config.f_Time)
        {
            m_SprPoint.spriteName = "pointBright";
        }
        else
        {
            m_SprPoint.spriteName = "pointGrey";
        }
        // f_Time is divided by 60 for the label, so 600 shows as 10.
        m_LalNeedTime.text = string.Format(Localization.Get("{0}分钟"), m_Config.f_Time / 60);
    }
    
    /// <summary>
    /// Passes this widget itself, so one handler can serve every box.
    /// </summary>
    private void OnClickGiftBox(GameObject go)
    {
        m_clickBack?.Invoke(this);
    }

    public void CancelSelect()
    {
        m_selectArrow.SetActive(false);
    }

    public void OnSelect()
    {
        m_selectArrow.SetActive(true);
    }

    public Item_t_noobgift GetNoobgift()
    {
        return m_Config;
    }
    // 奖励领取界面
    private void OnClickRewardsGrey(GameObject go)
    {
        m_RewardsRoot.SetActive(false);
    }
    
    private void LoadRewards()
    {
        string reward = m_Config.f_RewardM;
        // Girls get f_RewardF and every other sex uses f_RewardM. An empty string leaves the grid
        // unchanged.
        if (CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Girl)
        {
            reward = m_Config.f_RewardF;
        }
        if (!string.IsNullOrEmpty(reward))
        {
            List<ClientItemData> RewardDatas = new List<ClientItemData>();
            List<GameHelper.RewardItem> rewardItems = GameHelper.ParseRewards(reward);
            for (int i = 0,cnt = rewardItems.Count; i < cnt; i++)
            {
                ClientItemData data = ClientItemData.CreateItem(rewardItems[i].ItemID, (uint)rewardItems[i].ItemCount);
                RewardDatas.Add(data);
            }
            //设置其他道具不显示
            if(m_ListSmallItemGo != null)
            {
                // All cached icons are hidden first, so slots beyond the new reward count stay
                // hidden.
                for(int i = 0 ; i < m_ListSmallItemGo.Count; ++i)
                {
                    m_ListSmallItemGo[i].SetActive(false);
                }
            }

            for (int i = 0,cnt = RewardDatas.Count; i < cnt; i++)
            {
                // Existing objects are reused by index, and new ones are created only when the
                // cache is shorter than the reward list.
                GameObject item = (m_ListSmallItemGo.Count > i) ? m_ListSmallItemGo[i] : null;
                if (null == item)
                {
                    item = NGUITools.AddChild(m_RewardsGrid.gameObject, GoodsItemCtrl.prefab);
                    item.SetActive(false);

                    m_ListSmallItemGo.Add(item);
                }
                if (null != item)
                {
                    GoodsItemCtrl itemCtrl = item.GetComponent<GoodsItemCtrl>();
                    if (null != itemCtrl)
                    {
                        itemCtrl.Show(RewardDatas[i], false, false, true);
                        itemCtrl.SetScale(m_ItemSize);
                    }
                }
            }
            // The background width grows by 76 per reward plus 10, so 3 rewards give 238.
            m_RewardsItemBg.width = rewardItems.Count * 76 + 10;
            m_RewardsGrid.Reposition();
        }
    }

    public UI_GiftBoxInfo Instantiate(Transform parent)
    {
        // Creates a copy of this widget under parent through the generic Instantiate helper.
        return this.Instantiate<UI_GiftBoxInfo>(parent);
    }
}
