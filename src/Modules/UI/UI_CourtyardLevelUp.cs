/*
 * Runs the window for raising the courtyard home level. OnShowWnd loads the textures and reads the
 * current level from ClientCourtyard. It then shows either the max-level panel or the current and
 * next level with the cost taken from the next level's config row. That cost, checked against the
 * player's currency, sets canLevelUp, which the confirm button checks before it sends the level-up
 * request. A "str_OnChangeHomeLevel" message re-runs the same calculation through ReSetInfo, and
 * an optional PayLoad callback runs whenever the window is hidden.
 */
using ClientData; using GameHelper = JallaRa.GameHelper;
using Common.Messenger;
using System;
using System.Linq;
using UnityEngine;
using JallaRa.Network.Utility;
using Object = UnityEngine.Object;

namespace Modules.UI
{
    /// <summary>
    /// Window registered under UIFlag.ui_courtyard_level_up; ShowInfo and ReSetInfo both recompute
    /// curLevel and canLevelUp, and OnClickSure only reads canLevelUp.
    /// </summary>
    public class UI_CourtyardLevelUp : UI_AutoSortDepthWnd
    {
        [SerializeField]
        private GameObject m_Btn_Close = null;

        [SerializeField]
        private GameObject m_Btn_Sure = null;

        [SerializeField]
        private UITextureEx m_TexHome = null;

        [SerializeField]
        private UITextureEx m_TexHome_Cell = null;

        [SerializeField]
        private UITextureEx m_TexBG = null;

        [SerializeField]
        private GameObject m_Obj_LevelUpRoot = null;

        [SerializeField]
        private GameObject m_Obj_MaxLevelRoot = null;

        [SerializeField]
        private UILabel m_Label_Current = null;

        [SerializeField]
        private UILabel m_Label_Next = null;

        [SerializeField]
        private UILabel m_Label_Cost = null;

        #region Property
        /// <summary>
        /// Starts true and becomes false only when the cost names a non-zero item ID and the player
        /// holds less of that currency than the cost.
        /// </summary>
        bool canLevelUp = true;
        byte curLevel; // 当前等级
        /// <summary>
        /// Taken from PayLoad in OnShowWnd and invoked on every hide; it is not cleared after use,
        /// so it stays until a later PayLoad replaces it.
        /// </summary>
        private Action CloseBack;
        #endregion

        #region UIWnd

        /// <summary>
        /// Passed in as UIWndData.ExData; ExData of any other type is ignored.
        /// </summary>
        public class PayLoad
        {
            public Action CloseBack;
        }

        protected override UIFlag UIFlag
        {
            get
            {
                return UIFlag.ui_courtyard_level_up;
            }
        }

        public override void InitWndOnAwake()
        {
            // Added on awake and removed only in OnDestroy, so level changes are handled even
            // while the window is hidden.
            Messenger<byte>.AddListener("str_OnChangeHomeLevel", ReSetInfo);
            base.InitWndOnAwake();
            UIEventListener.Get(m_Btn_Close).onClick = OnClickClose;
            UIEventListener.Get(m_Btn_Sure).onClick = OnClickSure;
        }

        private void OnDestroy()
        {
            Messenger<byte>.RemoveListener("str_OnChangeHomeLevel", ReSetInfo);
        }

        private void ReSetInfo(byte arg1)
        {
            // Max level here means arg1 equals the largest f_HomeLevel in the config, while
            // ShowInfo compares against the last array entry with >=.
            if( Config_t_home_level.Singleton.Array.Max(x => x.f_HomeLevel) == arg1 )
            {
                m_Obj_LevelUpRoot.SetActive(false);
                m_Obj_MaxLevelRoot.SetActive(true);
                return;
            }
            // The labels use the level stored in CurHomeInfo, not the arg1 value carried by the
            // message.
            curLevel = ClientCourtyard.Singleton.CurHomeInfo.m_nLevel;
            m_Label_Current.text = curLevel.ToString();
            m_Label_Next.text = (curLevel + 1).ToString();
            // The cost comes from the next level's row: at level 3, GetConfig(4u) gives the price
            // of reaching 4. Adding 1u makes the sum uint, so it does not wrap at byte 255.
            GameHelper.RewardItem rewardItem = GameHelper.ParseReward(Config_t_home_level.Singleton.GetConfig(curLevel + 1u).f_LevelUp1);
            // An item ID of 0 means the cost is not checked against any currency; the count is
            // only displayed.
            if( rewardItem.ItemID == 0 )
            {
                canLevelUp = true;
                m_Label_Cost.text = rewardItem.ItemCount.ToString();
            }
            else
            {
                // The item ID is narrowed to byte to select the currency; a cost of 500 against
                // 300 held sets canLevelUp to false.
                uint homeCoinCount = ClientPlayer.Singleton.GetCurrencyCount((MallCurrencyType)(byte)rewardItem.ItemID);
                canLevelUp = homeCoinCount >= rewardItem.ItemCount;
                m_Label_Cost.text = rewardItem.ItemCount.ToString();
            }
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // When ExData is null or not a PayLoad, the CloseBack from an earlier show is kept.
            if( wndData.ExData != null )
            {
                var payLoad = wndData.ExData as PayLoad;
                if( payLoad != null )
                {
                    CloseBack = payLoad.CloseBack;
                }
            }
            ShowInfo();
        }

        void ShowInfo()
        {
            m_TexHome.SetMainTexture("Courtyard/", "tex_home", true);
            m_TexHome_Cell.SetMainTexture("Courtyard/", "home_cell", true);
            m_TexBG.SetMainTexture("CommonTex/", "panel_bg_new", true);
            curLevel = ClientCourtyard.Singleton.CurHomeInfo.m_nLevel;
            Item_t_home_level[] levels = Config_t_home_level.Singleton.Array;

            // 满级 显示满级
            if( curLevel >= levels[levels.Length - 1].f_HomeLevel )
            {
                m_Obj_LevelUpRoot.SetActive(false);
                m_Obj_MaxLevelRoot.SetActive(true);
                return;
            }
            // Both panels are set explicitly because the same window may earlier have been left in
            // the max-level state.
            m_Obj_LevelUpRoot.SetActive(true);
            m_Obj_MaxLevelRoot.SetActive(false);
            m_Label_Current.text = curLevel.ToString();
            m_Label_Next.text = (curLevel + 1).ToString();
            GameHelper.RewardItem rewardItem = GameHelper.ParseReward(Config_t_home_level.Singleton.GetConfig(curLevel + 1u).f_LevelUp1);
            if( rewardItem.ItemID == 0 )
            {
                canLevelUp = true;
                m_Label_Cost.text = rewardItem.ItemCount.ToString();
            }
            else
            {
                uint homeCoinCount = ClientPlayer.Singleton.GetCurrencyCount((MallCurrencyType)(byte)rewardItem.ItemID);
                canLevelUp = homeCoinCount >= rewardItem.ItemCount;
                m_Label_Cost.text = rewardItem.ItemCount.ToString();
            }
        }

        private void OnClickClose(GameObject go)
        {
            Close();
        }

        private void OnClickSure(GameObject go)
        {
            // This is the only client-side gate; passing it sends the request without closing the
            // window.
            if( !canLevelUp )
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("家园币不足"), null);
                return;
            }
            ClientCourtyard.Singleton.SendHomeLevelUp();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Runs on every hide, whether the close button or some other path hid the window.
            if( CloseBack != null )
            {
                CloseBack();
            }
        }
        #endregion
    }
}
