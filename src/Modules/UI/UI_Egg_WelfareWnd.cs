/*
 * Window listing the welfare tiers for one egg item, together with how many of that egg have been
 * used and the activity dates. OnShowWnd stores the egg item ID and asks ClientActivity for fresh
 * data, and the reply arrives through the messenger at OnLoadUI, which calls RefreshView.
 * RefreshListConfigByStatus is the shared step that reads the tiers, the use count and the claimed
 * records. The wrap content helper then fills its recycled cells through OnInitializeItem, and a
 * claim reply rebuilds the same state before showing the rewards.
 */
using System;
using System.Collections.Generic;
using Common;
using Common.Messenger;
using JallaRa.Network.Utility;
using JallaRa;
using ClientData;
using Modules;
using System.Linq;
using UnityEngine;

namespace Modules.UI
{
    public class UI_Egg_WelfareWnd : UI_PopupWnd
    {
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_egg_welfareWnd;
        }

        /// <summary>
        /// Each listener added here is removed in RemoveMessage with the same name and handler.
        /// </summary>
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<GameMsg_S2C_GetActivityEggRes>.AddListener("Str_OnGetEggWelfareInfoRes", OnLoadUI);
            Messenger<byte>.AddListener("Str_OnReceiveEggWelfareRewardRes",OnShowReward);
            Messenger.AddListener("Str_OnRefreshEggWelfareInfo", OnRefreshInfo);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<GameMsg_S2C_GetActivityEggRes>.RemoveListener("Str_OnGetEggWelfareInfoRes", OnLoadUI);
            Messenger<byte>.RemoveListener("Str_OnReceiveEggWelfareRewardRes", OnShowReward);
            Messenger.RemoveListener("Str_OnRefreshEggWelfareInfo", OnRefreshInfo);
        }

        [SerializeField]
        private UITextureEx m_Texture_Bg;

        [SerializeField]
        private UILabel lbl_TotalTime;

        [SerializeField]
        private UILabel lbl_StartandEndTime;

        [SerializeField]
        private GameObject cell;

        [SerializeField]
        private UIScrollView m_Scrollview;

        [SerializeField]
        private UIWrapContentHelper contentHelper;

        private uint eggItemID;
        private uint totalPurchaseTimes;
        private List<ushort> records;

        private List<UI_Cell_Egg_Welfare> listWelfares;
        private List<Item_t_activity_welfare_egg> listConfigs;

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            m_Texture_Bg.SetMainTexture("CommonTex/", UIManager.Str_PanelBG, true,false,false);
            contentHelper.onInitItem = OnInitializeItem;
        }

        /// <summary>
        /// minIndex is the data index for the cell at wrapIndex, and cells past the end of
        /// listConfigs are hidden. For example, with 3 tiers, data index 3 hides its cell.
        /// </summary>
        void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            if (listConfigs.Count > minIndex)
            {
                listWelfares[wrapIndex].LoadInfo(listConfigs[minIndex],totalPurchaseTimes, records);
                return;
            }
            listWelfares[wrapIndex].Hide();
        }

        public static void Create(uint id)
        {
            UIManager.ShowUISync(UIFlag.ui_bag, UIFlag.ui_egg_welfareWnd, UIFlag.none, false,id,UIFlag.none);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // Cells are only gathered when the helper prepares them, so the list is kept across
            // shows.
            if (!contentHelper.WasInitPrefab)
            {
                listWelfares = new List<UI_Cell_Egg_Welfare>();
                var items = contentHelper.PrepareCell(cell);
                for (int i = 0,pCount = items.Count; i < pCount; i++)
                {
                    var comp = items[i].GetComponent<UI_Cell_Egg_Welfare>();
                    listWelfares.Add(comp);
                }
            }

            // The cast expects ExData to hold a boxed uint.
            eggItemID = (uint)wndData.ExData;
            OnRefreshInfo();
        }

        void OnRefreshInfo()
        {
            CSingleton<ClientActivity>.Singleton.GetEggWelfareInfo();
        }

        private void OnLoadUI(GameMsg_S2C_GetActivityEggRes res)
        {
            // A nonzero message code is shown as text localized by the code and closes the window
            // without touching the list.
            if(res.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()), null, null);
                UIManager.HideUIWnd(UIID);
                return;
            }
            RefreshView();
        }

        void RefreshView()
        {
            RefreshListConfigByStatus();

            // The egg name comes from the first tier's item, and 'N/A' is shown when there are no
            // tiers.
            string eggName = listConfigs.Count != 0 ? Config_t_item.Singleton.GetConfig(listConfigs[0].f_ItemID).f_Name : "N/A";
            SetTotalValue(totalPurchaseTimes, eggName);

            // The item range is set after listConfigs is rebuilt, so the helper asks for the right
            // number of cells.
            contentHelper.SetItemRange(listConfigs.Count);
            contentHelper.ResetPanelAndClildPos();

            // FirstOrDefault yields null when no config row exists for eggItemID; "N/A" is shown
            // then.
            Item_t_activity_welfare_egg itemEgg = Config_t_activity_welfare_egg.Singleton.Array.FirstOrDefault(x => x.f_ItemID == eggItemID);
            string beginTime = itemEgg != null ? itemEgg.f_BeginDate : "N/A";
            string endTime = itemEgg != null ? itemEgg.f_EndDate : "N/A";
            lbl_StartandEndTime.text = string.Format(Localization.Get("活动时间：{0} - {1}"), beginTime, endTime);
        }

        void SetTotalValue(uint value,string eggName)
        {
            lbl_TotalTime.text = string.Format(Localization.Get("[134268]当前已使用[-][E70B44]{0}个[-][134268]{1}[-]"),value,eggName);
        }

        void RefreshListConfigByStatus()
        {
            listConfigs = CSingleton<ClientActivity>.Singleton.GetEggWelfareInfoByID(eggItemID);
            ActivityEgg info = CSingleton<ClientActivity>.Singleton.EggWelfareInfo;

            // An egg with no usage entry counts as 0 used.
            if (!info.m_mapUse.ContainsKey(eggItemID))
            {
                totalPurchaseTimes = 0;
            }
            else
            { 
                totalPurchaseTimes = info.m_mapUse[eggItemID];
            }

            // When there is no record entry, records is an empty list, so the Contains checks in
            // the cells still work.
            records = new List<ushort>();

            if (info.m_mapRecord.ContainsKey(eggItemID))
            {
                 records = info.m_mapRecord[eggItemID];
            }

            // Tiers that are both reached and claimed get key 1 and all others get -1, so
            // unclaimed tiers sort first. OrderBy is stable, so config order holds within each
            // group. For example, with 5 eggs used and records holding 3, the f_UseNum 3 tier
            // moves to the end while an f_UseNum 10 tier stays ahead.
            listConfigs = listConfigs.OrderBy((a) => { return a.f_UseNum <= totalPurchaseTimes && records.Contains((ushort)a.f_UseNum) ? 1 : -1; }).ToList();
        }

        void OnShowReward(Byte index)
        {
            // The state is rebuilt and the visible cells redrawn before the reward popup, so the
            // claimed tier already shows its finished mark.
            RefreshListConfigByStatus();
            contentHelper.UpdateAllItem();
            // The reply byte is matched against f_Index. If no tier has it, only a tip is shown
            // and the view is not rebuilt again.
            var __config = Config_t_activity_welfare_egg.Singleton.Array.FirstOrDefault(x => x.f_Index == index);
            if(__config != null)
            {
                var list = GameHelper.ParseRewardItems(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == ClientData.Sex_Type.Boy ? __config.f_RewardMale : __config.f_RewardFemale);
                UIManager.ShowUISync(UIFlag.ui_item_reward,UIFlag.none,list,UIFlag.none);
                RefreshView();
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("奖励已领取"));
            }
        }
    }
}
