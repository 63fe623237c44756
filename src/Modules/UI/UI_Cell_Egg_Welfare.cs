/*
 * Renders one egg welfare tier in a scrolling list: a title with the number of eggs needed, the
 * reward items for the player's sex, and a receive button whose look reflects progress. LoadInfo
 * stores the tier config, rebuilds the reward grid from a pooled list of cells, then calls
 * SetBtnState with the used count and the claimed records. The receive button sends the tier index
 * to ClientActivity, so it depends on LoadInfo having set config first.
 */
using System;
using System.Collections.Generic;
using Common;
using Common.Messenger;
using ClientData;
using Modules;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Cell_Egg_Welfare:MonoBehaviour
    {
        [SerializeField]
        private UILabel lbl_Title;

        [SerializeField]
        private GameObject btn_Receive;

        [SerializeField]
        private GameObject btn_Buy;

        [SerializeField]
        private GameObject icon_Finished;

        [SerializeField]
        private GameObject cell_Item;

        [SerializeField]
        private UIGrid m_Grid;

        [SerializeField]
        private UIScrollView m_Scrollview;


        private GameObject obj;
        public GameObject cachedGameObject
        {
            get
            {
                if (null == obj)
                {
                    obj = gameObject;
                }
                return obj;
            }
        }

        private UISprite sprReceive;

        private UILabel lblReceive;

        private Item_t_activity_welfare_egg config = null;

        private List<UI_Cell_Egg_Reward_Item> listCellRewards = new List<UI_Cell_Egg_Reward_Item>();

        void Awake()
        {
            sprReceive = btn_Receive.GetComponent<UISprite>();
            lblReceive = btn_Receive.GetComponentInChildren<UILabel>();
            UIEventListener.Get(btn_Receive).onClick = OnClickBtnReveive;
            btn_Buy.SetActive(false);
        }

        void OnClickBtnReveive(GameObject go)
        {
            CSingleton<ClientActivity>.Singleton.SendMsgReceiveEggWelfare((byte)config.f_Index);
        }

        void OnClickBtnBuy(GameObject go)
        {
            UI_QuickBuyWnd.QuickBuyExData data = new UI_QuickBuyWnd.QuickBuyExData();
            data.buyID = config.f_ItemID;
            data.buyCount = 1;
            data.fromType = UI_QuickBuyWnd.QuickBuyExData.eFromType.EggWelfare;
            UIManager.ShowUISync(UIFlag.ui_quick_buy, data);
        }

        public void LoadInfo(Item_t_activity_welfare_egg info,uint currentCount,List<ushort> records)
        {
            config = info;
            this.gameObject.SetActive(true);
            m_Grid.repositionNow = true;
            lbl_Title.text = string.Format(Localization.Get("使用{0}个彩蛋可以领取以下奖励！"),info.f_UseNum);
            // The reward string is chosen by sex and split on '|', and each piece is parsed by
            // RewardItemElem.
            string rewardString = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == ClientData.Sex_Type.Boy ? info.f_RewardMale : info.f_RewardFemale;
            var rewardItems = rewardString.Split('|');
            // Every pooled cell is hidden first, and only the first rewardItems.Length cells are
            // shown again below. For example, a tier with 2 rewards loaded after one with 4 leaves
            // cells 2 and 3 hidden.
            for (int i = 0, pCount = listCellRewards.Count; i < pCount;i++)
            {
                listCellRewards[i].Hide();
            }

            for (int i = 0, pCount = rewardItems.Length; i < pCount; i++)
            {
                var elem = new RewardItemElem(rewardItems[i]);
                // Existing cells are reused by position. A new one is cloned from cell_Item under
                // the grid only when the pool is shorter than the reward list.
                if (listCellRewards.Count > i)
                { 
                    listCellRewards[i].Load(elem);
                }
                else
                { 
                    var go = m_Grid.gameObject.AddChild(cell_Item);
                    var comp = go.GetComponent<UI_Cell_Egg_Reward_Item>();
                    comp.Load(elem);
                    listCellRewards.Add(comp);
                }
            }

            cachedGameObject.SetActive(true);
            m_Grid.Reposition();
            SetBtnState(currentCount, info.f_UseNum, records);
        }

        public void Hide()
        {
            cachedGameObject.SetActive(false);
        }

        void SetBtnState(uint current,uint aim,List<ushort>records)
        {
            // A tier counts as claimed when its f_UseNum appears in records. In that case only the
            // finished mark is shown.
            if (records.Contains((ushort)(config.f_UseNum)))
            {
                icon_Finished.SetActive(true);
                btn_Receive.SetActive(false);
                return;
            }

            icon_Finished.SetActive(false);
            btn_Receive.SetActive(true);
            // For an unclaimed tier the button stays visible either way, and reaching aim only
            // changes its tint and outline. For example, current 3 with aim 5 gives a black sprite
            // and no outline.
            sprReceive.color = current >= aim ? Color.white : Color.black;
            lblReceive.effectStyle = (current >= aim ? UILabel.Effect.Outline8 : UILabel.Effect.None);
        }
    }
}
