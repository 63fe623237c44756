/*
 * Runs the account-binding reward window. The action button either claims the reward from the
 * server or sends the player to the bind-login screen, depending on the login type and whether the
 * reward was already claimed. A successful claim updates the player and login state, broadcasts
 * the bind event and opens the item reward window. Each time the window is shown it sets the close
 * button and button label, loads the background texture once, and lays out the rewards from the
 * first config row. Hiding it releases the texture.
 */
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network.Utility;
using JallaRa;
using ClientData;
using Common;
using Common.Messenger;

namespace Modules.UI
{
    public class UI_BindAwardWnd : UIWndBase
    {
        [SerializeField]
        UITexture m_TxBg;

        [SerializeField]
        UILabel m_goBtnLabel;

        [SerializeField]
        GameObject m_BtnClose;

        [SerializeField]
        UITable m_RewardsGrid;
        [SerializeField]
        GameObject m_BtnGo;

        ImageAssetItem m_AssetBg;
        /// <summary>
        /// Reward item objects reused by index inside one show; `OnHideWnd` clears this list, so
        /// each show starts with an empty pool.
        /// </summary>
        private List<GameObject> m_ListSmallItemGo = new List<GameObject>();

        protected override void SetWndFlag()
        {
            this.m_UIID = UIFlag.ui_bindaward;
        }

        public override void InitWndOnAwake()
        {
            UIEventListener.Get(m_BtnClose).onClick = this.OnClickClose;
            UIEventListener.Get(m_BtnGo).onClick = this.OnClickBtnGo;
        }

        private void OnClickClose(GameObject go)
        {
            this.Close();
        }

        private void OnClickBtnGo(GameObject go)
        {
            // The same condition as the label choice in `OnShowWnd`, so the button does what its
            // label says.
            if (CSingleton<ClientLogin>.Singleton.IsDraritoLogin && !CSingleton<ClientPlayer>.Singleton.RoleInfo.BindAccountReward)
            {
                GameMsg_C2S_ClaimBindAccountReward cReq = new GameMsg_C2S_ClaimBindAccountReward();
                Common.AppInterface.ClientHandle.SendMsgClaimBindAccountReward(cReq, (GameMsg_S2C_ClaimBindAccountRewardRes cRes) =>
                {
                    this.ClaimBindAccountRewardRes(cRes);
                });
            }
            else
            {
                UIManager.ShowUISync(UIFlag.ui_login, UIFlag.ui_bindlogin);
                this.Close();
            }
        }

        private void ClaimBindAccountRewardRes(GameMsg_S2C_ClaimBindAccountRewardRes res)
        {
            if (null != res)
            {
                // A code of 0 means success; any other code is used as a localization key for the
                // error text.
                if (0 == res.m_nMsgCode)
                {
                    CSingleton<ClientPlayer>.Singleton.RoleInfo.BindAccountReward = true;
                    CSingleton<ClientLogin>.Singleton.SetShowBindAccountBtn(false);
                    Messenger.Broadcast(MessengerEventDef.BindAccountBack);

                    UIManager.ShowUISync(UIFlag.ui_item_reward, res.m_listReward);

                    this.Close();
                }
                else
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
                }
            }
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // `!true == x` evaluates as `false == x`, so the close button shows only when the
            // login is not a Facebook login.
            if (!true == CSingleton<ClientLogin>.Singleton.IsFaceBookLogin)
            {
                m_BtnClose.SetActive(true);
            }
            else
            {
                m_BtnClose.SetActive(false);
            }

            if (CSingleton<ClientLogin>.Singleton.IsDraritoLogin && !CSingleton<ClientPlayer>.Singleton.RoleInfo.BindAccountReward)
            {
                m_goBtnLabel.text = Localization.Get("领取");
            }
            else
            {
                m_goBtnLabel.text = Localization.Get("前往");
            }

            // Loads the background only when no asset is held; the texture is assigned in the load
            // callback.
            if (m_AssetBg == null)
            {
                m_AssetBg = new ImageAssetItem("CommonTex/", "panel_bg_new");
                m_AssetBg.Load(()=> {
                    this.m_TxBg.mainTexture = m_AssetBg.TexObject;
                });
            }

            this.LoadRewards();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();

            if (m_AssetBg != null)
            {
                m_AssetBg.Destroy();
                m_AssetBg = null;
            }

            this.m_TxBg.mainTexture = null;
            this.m_ListSmallItemGo.Clear();
        }

        private void LoadRewards()
        {
            // Rewards always come from the first row of the bind-account config.
            var data = Config_t_bindAccount.Singleton.Array[0];
            if (data == null)
            {
                Debug.LogError("Item_t_bindAccount config is null");
                return;
            }

            string rewardsStr = data.f_RewardItem;
            if (!string.IsNullOrEmpty(rewardsStr))
            {
                List<ClientItemData> lstClientItemData = new List<ClientItemData>();

                List<GameHelper.RewardItem> list = GameHelper.ParseRewards(rewardsStr);
                int count = list.Count;
                for (int i = 0; i < count; i++)
                {
                    ClientItemData item = ClientItemData.CreateItem(list[i].ItemID, (uint)list[i].ItemCount);
                    lstClientItemData.Add(item);
                }

                // Hides every pooled item first, so pooled items beyond the new reward count stay
                // hidden.
                if (m_ListSmallItemGo != null)
                {
                    for (int i = 0; i < m_ListSmallItemGo.Count; i++)
                    {
                        m_ListSmallItemGo[i].SetActive(false);
                    }
                }

                int count2 = lstClientItemData.Count;
                for (int i = 0; i < count2; i++)
                {
                    // Reuses the pooled object at index i, or creates a new child under the grid
                    // and adds it to the pool.
                    GameObject smallObj = m_ListSmallItemGo.Count > i ? m_ListSmallItemGo[i] : null;
                    if (null == smallObj)
                    {
                        smallObj = NGUITools.AddChild(m_RewardsGrid.gameObject, GoodsItemCtrl.prefab);
                        smallObj.SetActive(false);
                        m_ListSmallItemGo.Add(smallObj);
                    }
                    if (null != smallObj)
                    {
                        GoodsItemCtrl item = smallObj.GetComponent<GoodsItemCtrl>();
                        if (null != item)
                        {
                            item.Show(lstClientItemData[i], false, false, true, false, 0, false, true, GoodsItemCtrl.goodItemStyle.Default);
                        }
                    }
                }

                // Lays out the grid again after its children change.
                m_RewardsGrid.Reposition();
            }
        }
    }
}
