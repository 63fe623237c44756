/*
 * Shows a popup list of either seeds or fertilizers for planting. Create stores the kind in the
 * static IsSeed, closes any open instance through a broadcast and shows the window. On awake the
 * window builds up to six cells from the matching ClientCourtyard list. With fewer than six
 * entries it fills the cells once with recycling off; otherwise UIWrapContent reuses the six cells
 * while scrolling. A mask click, or a non-immediate close message, plays the tween backwards and
 * closes 0.3 seconds later.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;
using JallaRa;
using ClientData;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Plant_ShowSeed : UIWndBase
    {
        [SerializeField]
        private UIWrapContent m_WrapContentComm;
        [SerializeField]
        private GameObject m_PrefabCell;
        [SerializeField]
        private GameObject m_BGMask;
        [SerializeField]
        private TweenPosition tween;
        #region 请求方法

        /// <summary>
        /// 创建界面
        /// </summary>
        /// <param name="isSeed"></param>
        public static void Create(bool isSeed)
        {
            if(UIManager.IsUIShowing(UIFlag.ui_plant_showseed))
            {
                //没销毁就先销毁
                Common.Messenger.Messenger<bool>.Broadcast("OnCloseChooseSeedWnd", true);
            }
            // CreatePrefab reads this only on awake, so a window that is already built keeps its
            // earlier kind.
            IsSeed = isSeed;
            UIManager.ShowUISync(UIFlag.ui_courtyard, UIFlag.ui_plant_showseed, UIFlag.none, false, null);
        }
        #endregion

        #region property

        protected override void SetWndFlag()
        {
            this.m_UIID = UIFlag.ui_plant_showseed;
        }
        /// <summary>
        /// Reset to 0 each time the window awakes.
        /// </summary>
        public static uint ChooseingID = 0;
        public static bool IsSeed = true;
        private List<UI_Courtyard_Plan_SeedItem> m_PrefabList = new List<UI_Courtyard_Plan_SeedItem>();
        private List<uint> allSeedList;
        #endregion

        #region 事件
        // 窗口OnAwake函数：每个窗口创建时只会被调用一次
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_BGMask).onClick = OnClickBG;
            ChooseingID = 0;
            CreatePrefab();
        }

        // 初始化滚动列表
        private int maxCount = 0;
        private void CreatePrefab()
        {
            if(IsSeed)
            {
                allSeedList = CSingleton<ClientCourtyard>.Singleton.GetConfigSeedList;
            }
            else
            {
                allSeedList = CSingleton<ClientCourtyard>.Singleton.GetConfigfertilizerList;
            }
            
            // Four seeds give four cells filled directly with recycling off. Ten seeds give six
            // cells recycled over indices 0 to 9.
            maxCount = allSeedList.Count < 6 ? allSeedList.Count : 6;
            for (int i = 0; i < maxCount; ++i)
            {
                GameObject go = GameObject.Instantiate(m_PrefabCell, m_WrapContentComm.transform);
                go.SetActive(true);
                m_PrefabList.Add(go.GetComponent<UI_Courtyard_Plan_SeedItem>());
            }
            // Lays out the newly created cells in the grid before they are filled or recycled.
            m_WrapContentComm.GetComponent<UIGrid>().Reposition();
            if (maxCount < 6)
            {
                m_WrapContentComm.enabled = false;
                for (int i = 0; i < m_PrefabList.Count; ++i)
                {
                    m_PrefabList[i].Init(allSeedList[i],IsSeed);
                }
            }
            else
            {
                m_WrapContentComm.minIndex = 0;
                // maxIndex is inclusive, hence Count - 1.
                m_WrapContentComm.maxIndex = allSeedList.Count - 1;
                m_WrapContentComm.onInitializeItem = OnInitializeCommItem;
            }
        }

        // 滚动条初始化Item回调
        private void OnInitializeCommItem(GameObject go, int wrapIndex, int realIndex)
        {
            // Names each cell after the data index it now shows.
            go.name = realIndex.ToString();
            m_PrefabList[wrapIndex].Init(allSeedList[realIndex],IsSeed);
        }

        // 窗口Show函数：每次窗口显示时会被调用
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
        }

        // 注册消息更新
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Common.Messenger.Messenger<bool>.AddListener("OnCloseChooseSeedWnd", OnCloseWnd);
        }

        // 移除消息更新
        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Common.Messenger.Messenger<bool>.RemoveListener("OnCloseChooseSeedWnd", OnCloseWnd);
        }

        // 点击背景
        private void OnClickBG(GameObject go)
        {
            tween.PlayReverse();
            // The 0.3-second delay lets the reverse tween play before the window closes.
            Invoke("Close", 0.3f);
        }
        private void OnCloseWnd(bool isImmediate)
        {
            // Drops any close already scheduled, so Close is not called a second time.
            CancelInvoke("Close");
            if(isImmediate)
            {
                Close();
            }
            else
            {
                tween.PlayReverse();
                Invoke("Close", 0.3f);               
            }
        }

        // 窗口hide函数：窗口每次隐藏时调用
        public override void OnHideWnd()
        {
            base.OnHideWnd();

        }
    
        #endregion
    }
}
