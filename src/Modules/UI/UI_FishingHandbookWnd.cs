/*
 * Shows the fish handbook. Opening it requests the player's aquarium info, and each aquarium
 * update rebuilds one cell per handbook config entry. Clicking a cell claims that entry's reward
 * through ClientFish when the fish is lit and not yet claimed. The handbook reply shows the reward
 * and refreshes the clicked cell. The background is loaded on show and released on hide.
 */
using ClientData;
using Common;
using JallaRa;
using JallaRa.Network;
using Utility = JallaRa.Network.Utility;
using Common.Messenger;
using System.Collections.Generic;
using UnityEngine;

namespace Modules.UI
{
    public class UI_FishingHandbookWnd : UIWndBase ,UI_Cell_FishingHandBook.IHandler
    {
        [SerializeField]    UISprite m_BtnClose = null;
        [SerializeField]    UIGrid m_grid = null;
        [SerializeField]    UI_Cell_FishingHandBook m_FishingHandBookTemplate = null;
        [SerializeField]    UITexture m_Tex_BG = null;
        /// <summary>
        /// Created on show and destroyed on hide, so every show loads it again.
        /// </summary>
        private MainImageAssetItem BGAsset = null;
        /// <summary>
        /// The last cell clicked; OnLightHandbookRes reads its reward string.
        /// </summary>
        private UI_Cell_FishingHandBook curCellClieck;
        private List<UI_Cell_FishingHandBook> m_Cells = new List<UI_Cell_FishingHandBook>();
        public static void Create()
       {
           UIManager.ShowUISync( UIFlag.ui_fishing, UIFlag.ui_fishing_handbook);
       }



        protected override void SetWndFlag()
       {
           m_UIID = UIFlag.ui_fishing_handbook;           
       }

        public override  void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_BtnClose.cachedGameObject).onClick = OnCloseClick;
            // The grid fills only when the str_OnAquariumUpdateInfo reply to this request arrives.
            Utility.CSingleton<ClientFish>.Singleton.GetSelfAquariumInfo();
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            if (BGAsset == null)
            {
                BGAsset = new MainImageAssetItem("UI_BG/", "idol_road_popwnd");
                // 延迟加载
                BGAsset.Load(() =>
                {
                    // Runs when loading completes, which may be after OnShowWnd has returned.
                    m_Tex_BG.mainTexture = BGAsset.TexObject;
                });
            }
        }

        /// <summary>
        /// Builds one cell per handbook config. Cells from an earlier update are removed first.
        /// </summary>
        private void OnUpdateAquariumInfo()
        {
            for (int i = 0; i < m_Cells.Count; i++)
            {
                if (m_Cells[i] != null)
                    NGUITools.Destroy(m_Cells[i].gameObject);
            }
            m_Cells.Clear();
            List<Item_t_fishing_handbook> list = Config_t_fishing_handbook.Singleton.AllFishingHandBook; 
            for (int i=0;i< list.Count;i++)
            {
                Item_t_fishing_handbook item = list[i];
                UI_Cell_FishingHandBook cell = m_FishingHandBookTemplate.Instantiate(m_grid.transform);
                cell.Init(this, item, item.f_FishID);
                // Each cell object is named after its fish ID.
                cell.name = item.f_FishID.ToString();
                cell.Show = true;
                m_Cells.Add(cell);
            }
            m_grid.Reposition();
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();;
            Messenger.AddListener("str_OnFishHandBookRes", OnLightHandbookRes);
            Messenger.AddListener("str_OnAquariumUpdateInfo", OnUpdateAquariumInfo);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger.RemoveListener ("str_OnFishHandBookRes", OnLightHandbookRes);
            Messenger.RemoveListener("str_OnAquariumUpdateInfo", OnUpdateAquariumInfo);
        }


        private void OnCloseClick(GameObject go)
       {
            Close();
        }

        public void OnClickCell(UI_Cell_FishingHandBook w)
        {
            curCellClieck = w;
            if (w != null && w.HandBook != null)
            {
               // Maps fish ID to whether its reward was already claimed; a missing key means the
               // fish is not lit yet.
               Dictionary<uint, bool> fishList = Utility.CSingleton<ClientFish>.Singleton.myHandbookDir;
               if( fishList.ContainsKey(w.FishID))
                {
                    bool  isReceive = false;
                    fishList.TryGetValue(w.FishID,out isReceive);
                    if(isReceive)
                    {
                        UIMessageMgr.ShowMessageTips(Localization.Get("已领取过该图鉴奖励"));
                        return;
                    }
                  
                    GameMsg_C2S_FishHandbook msg = new GameMsg_C2S_FishHandbook();
                    msg.m_nFishType = w.FishID;
                    Utility.CSingleton<ClientFish>.Singleton.SendFishHandBook(msg);
                }
               else
                {
                  
                    UIMessageMgr.ShowMessageTips(Localization.Get("该图鉴暂未点亮"));
                }
            }
        }

        /// <summary>
        /// Takes the reward from the last clicked cell, so it matches the request that cell's click
        /// sent. Each parsed reward becomes a RewardItemElem with m_nMatune 0, and afterwards the
        /// cell is updated with false.
        /// </summary>
        void OnLightHandbookRes()
        {
            if(curCellClieck!=null)
            {
                List<GameHelper.RewardItem> list = GameHelper.ParseRewards(curCellClieck.HandBook.f_Reward);
                List<RewardItemElem> list1 = new List<RewardItemElem>();
                for (int i=0;i< list.Count;i++)
                {
                    RewardItemElem tmp = new RewardItemElem();
                    tmp.m_nCount = (uint)list[i].ItemCount;
                    tmp.m_nItemID = list[i].ItemID;
                    tmp.m_nMatune = 0;
                    list1.Add(tmp);
                }
                UIManager.ShowUISync(UIFlag.ui_item_reward, list1);
                curCellClieck.UpdateInfo(false);
            }
        }
        public override void OnHideWnd()
        {
            // Clearing the field lets the next OnShowWnd load the background anew.
            base.OnHideWnd();
            if (BGAsset != null)
            {
                BGAsset.Destroy();
                BGAsset = null;
                this.m_Tex_BG.mainTexture = null;
            }
        }

    }
}
