/*
 * Shows the spirit hatch reward popup. On show it reads activity config 59 for the description and
 * asks ClientActivity for the hatch pool. The pool-info reply sets the hatch count and rebuilds
 * one reward cell per hatch-reward config row, each told whether it can be claimed now. A separate
 * reward reply shows the items won, asks for the pool info again and broadcasts the claimed index.
 * Load reads item, which OnShowWnd sets, so item must be set before a pool-info reply arrives.
 */
using System.Collections.Generic;
using System.Linq;
using ClientData;
using Common;
using Common.Messenger;
using JallaRa;
using JallaRa.Network.Utility;
using UnityEngine;

namespace Modules.UI {
    public class UI_Spirit_HatchReward : UI_PopupWnd
    {
        [SerializeField] private UITextureEx m_Bg;
        [SerializeField] private UILabel m_Description;
        [SerializeField] private UILabel m_HatchCount;
        [SerializeField] private UISprite m_ProgressYellowBar;
        [SerializeField] private UIGrid m_RewardGrid;
        [SerializeField] private GameObject m_cell;

        private Item_t_activity item;
        private uint poolID;
        /// <summary>
        /// Holds either the pool received from the server or, when that pool's map is empty, a
        /// locally built pool with a zero count and no claimed indexes.
        /// </summary>
        public ActivitySpriteHatchPool hatchPool;
        
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_spirit_hatch_rewardwnd;
        }
        
        /// <summary>
        /// RemoveMessage detaches these listeners only because it passes the same message names and
        /// methods.
        /// </summary>
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<ActivitySpriteHatchPool>.AddListener("Str_GetHatchPoolInfoRes", GetHatchPoolInfo);
            Messenger<byte, List<RewardItemElem>>.AddListener("Str_GetHatchPoolRewardRes", ShowReward);
        }
        
        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<ActivitySpriteHatchPool>.RemoveListener("Str_GetHatchPoolInfoRes", GetHatchPoolInfo);
            Messenger<byte, List<RewardItemElem>>.RemoveListener("Str_GetHatchPoolRewardRes", ShowReward);
        }
        
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            m_Bg.SetMainTexture("CommonTex", "panel_bg_new", true); 
            item = Config_t_activity.Singleton.GetConfig(59);
            CSingleton<ClientActivity>.Singleton.GetActivitySpriteHatchPool();
        }
        
        public static void OpenWnd()
        {
            UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_hatch_rewardwnd);
        }
        
        private void Load(List<byte> receivedRewardIndexList)
        {
           m_Description.text = item.f_Detail;
           // Existing cells are destroyed first so that a repeated pool reply rebuilds the grid
           // instead of adding a second set of cells.
           if (m_RewardGrid.transform.childCount != 0)
           {
               foreach (Transform child in m_RewardGrid.transform)  
               {
                   // 释放子物体
                   Destroy(child.gameObject);  
               }
           }
           foreach (Item_t_activity_welfare_spirithatch config in Config_t_activity_welfare_spirithatch.Singleton.Array)
           {
               // Every row reads the same count: the hatch total for the one pool ID chosen in
               // GetHatchPoolInfo.
               uint count = hatchPool.m_mapSpriteHatch[poolID];
               Debug.Log(receivedRewardIndexList);
               // A row is claimable when the hatch total reaches its threshold and its index is
               // not already recorded. For example, with a count of 12, a row needing 10 with
               // index 2 and a record list of [1,3] is claimable, but the same row with index 3 is
               // not.
               bool canGetReward = config.f_HatchNum<=count && !receivedRewardIndexList.Contains((byte)config.f_Index);
               NGUITools.AddChild(m_RewardGrid.gameObject,m_cell ).GetComponent<UI_Cell_SpiritHatchRewardCell>().LoadReward(config, count,
                   canGetReward);
           }
           // Reposition lays out the new cells at once, and repositionNow asks the grid to lay
           // them out again on its next update.
           m_RewardGrid.Reposition();
           m_RewardGrid.repositionNow = true;
        }

        private void GetHatchPoolInfo(ActivitySpriteHatchPool pool)
        {
            // 如果后端返回的是个空的，则建一个假的数据
            if (pool.m_mapSpriteHatch.Count == 0)
            {
                ActivitySpriteHatchPool fakePool = new ActivitySpriteHatchPool();
                fakePool.m_mapSpriteHatch = new Dictionary<uint, ushort>();
                fakePool.m_mapSpriteHatch[Config_t_activity_welfare_spirithatch.Singleton.Array[0].f_HatchPoolID] = 0;
                fakePool.m_setRecord = new List<byte>();
                hatchPool = fakePool;
            }
            else
            {
                hatchPool = pool;
            }
            // Only the first config row's pool ID is used.
            poolID = Config_t_activity_welfare_spirithatch.Singleton.Array[0].f_HatchPoolID;
            // This guarantees the key exists, so the indexer below and the one in Load cannot
            // throw KeyNotFoundException. A pool lacking this ID shows a count of 0.
            if (!hatchPool.m_mapSpriteHatch.ContainsKey(poolID))
            {
                hatchPool.m_mapSpriteHatch[poolID] = 0;
            }
            m_HatchCount.text = hatchPool.m_mapSpriteHatch[poolID].ToString();
            Load(hatchPool.m_setRecord);
        }

        private void ShowReward(byte index, List<RewardItemElem> list)
        {
            // When the config row with this index has reward type 1, each item ID in the list is
            // looked up in the spirit table and replaced in place by that row's show-item ID
            // before the list is displayed.
            if (Config_t_activity_welfare_spirithatch.Singleton.Array.FirstOrDefault(x => x.f_Index == index)
                    .f_RewardType == 1)
            {
                foreach (var elem in list)
                {
                    var currItem=Config_t_spirit.Singleton.GetConfigById(elem.m_nItemID);
                    elem.m_nItemID = currItem.f_SpiritShowItem;
                }
            }
            UI_ItemRewardWnd.Create(list, UIFlag.none);
            // After the items are shown, the pool info is requested again and listeners are told
            // which index was claimed.
            CSingleton<ClientActivity>.Singleton.RefreshActivityHatchPoolInfo();
            Messenger<byte>.Broadcast("Str_ReceiveReward", index);
        }
    }
}
