/*
 * One row of the point-reward list. ShowUI stores the reward config, shows one of the state
 * buttons in btnGroup, writes the point threshold, and replaces the row's reward icons with new
 * GoodsItemCtrl instances built from ClientHonor's data for that threshold. The receive button
 * sends a claim request for the stored threshold. When the row is disabled, it removes its icons
 * and destroys its own game object.
 */
using System.Collections.Generic;
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_AchievementRewardItemCtrl : MonoBehaviour
    {
        [SerializeField] private UILabel pointLbl;

        [SerializeField] private UISprite bgSprite;

        [SerializeField] private UIGrid grid;
        
        [SerializeField] private UILabel statusLbl;
        
        private GameObject mObj;

        [SerializeField] private GameObject btn_finished;
        
        [SerializeField] private GameObject btn_canReceive;
        
        [SerializeField] private GameObject btn_unfinished;

        [SerializeField] private UIScrollView scrollView;

        /// <summary>
        /// SetBtnStateToTure activates the matching entry in this array and deactivates every other
        /// entry.
        /// </summary>
        [SerializeField]private GameObject[] btnGroup;

        private List<GoodsItemCtrl> goodsList = new List<GoodsItemCtrl>();

        /// <summary>
        /// Row index supplied through SetIndex.
        /// </summary>
        private int index;

        public GameObject CacheGameObject
        {
            get
            {
                if (null == mObj)
                {
                    mObj = gameObject;
                }

                return mObj;
            }
        }

        private Item_t_achievement_reward config;

        /// <summary>
        /// Returns this so the caller can chain ShowUI.
        /// </summary>
        public UI_AchievementRewardItemCtrl SetIndex(int data)
        {
            index = data;
            return this;
        }

        private void Awake()
        {
            UIEventListener.Get(btn_canReceive).onClick = OnCanReceive;
        }

        private void OnCanReceive(GameObject go)
        {
            // Uses the config from the latest ShowUI, which is null before any ShowUI with data.
            CSingleton<ClientHonor>.Singleton.SendMsgGetAchievementReward(config.f_Points);
        }

        /// <summary>
        /// Compares by reference, so an object that is not in btnGroup leaves every group member
        /// inactive.
        /// </summary>
        private void SetBtnStateToTure(GameObject go)
        {
            foreach (GameObject btn in btnGroup)
            {
                btn.SetActive(btn == go);
            }
        }

        public void ShowUI(AchievementRewardData data)
        {
            if (data != null)
            {
                config = data.config;
                //根据state判断选择哪个按钮
                if (data.status == EAchievementRewardStatus.Completed)
                {
                    SetBtnStateToTure(btn_canReceive);
                }
                else if (data.status == EAchievementRewardStatus.Processing)
                {
                    SetBtnStateToTure(btn_unfinished);
                }
                else if (data.status == EAchievementRewardStatus.Received)
                {
                    SetBtnStateToTure(btn_finished);
                }


                if (config != null)
                {
                    // Icons from an earlier ShowUI are destroyed before new ones are made, so
                    // repeated calls do not stack them.
                    pointLbl.text = config.f_Points.ToString();

                    //加载奖励
                    HideGoods();
                    GoodsItemCtrl good = null;
                    List<ClientItemData> datas = CSingleton<ClientHonor>.Singleton.GetRewardDatasByPoint(config.f_Points);
                    for (int i = 0, max = datas.Count; i < max; i++)
                    {
                        good = GoodsItemCtrl.Create(grid.gameObject);
                        good.SetScale(0.8f);
                        good.Show(datas[i]);
                        good.AddScrollView(scrollView);
                        goodsList.Add(good);
                    }
                }

                CacheGameObject.SetActive(true);
            }
        }

        private void OnDisable()
        {
            HideGoods();
            // Disabling the row, including through its parent becoming inactive, destroys it, so a
            // disabled row is never shown again.
            Destroy(CacheGameObject);
        }

        private void HideGoods()
        {
            for (int i = 0, max = goodsList.Count; i < max; i++)
            {
                goodsList[i].Hide();
                // Hide runs before Destroy, which takes effect at the end of the frame.
                Destroy(goodsList[i].gameObject);
            }
            goodsList.Clear();
        }
    }
}
