/*
 * A screen that prepares a baby's trip. OnShowWnd looks the baby up by the id given to Create,
 * shows its energy against the trip cost, and assigns each of the four cells its item category.
 * The travel button checks the energy, requires a food item, gathers the chosen item ids and sends
 * StartTravel. The window closes only when the Baby_OnTravelSucRes message arrives.
 */
using UnityEngine;
using System.Collections.Generic;
using Common;
using ClientData;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Baby_TravelPrepareWnd : UIWndBase
    {
        [SerializeField]
        private GameObject m_closeBtn;

        [SerializeField]
        private UI_Cell_Baby_TravelAddTool m_foodCell;
        [SerializeField]
        private UI_Cell_Baby_TravelAddTool m_luckyCell;
        [SerializeField]
        private UI_Cell_Baby_TravelAddTool m_toolCell;
        [SerializeField]
        private UI_Cell_Baby_TravelAddTool m_godCell;

        [SerializeField]
        private GameObject m_travelBtn;
        [SerializeField]
        private UILabel m_energyLabel;

        private BabyInfo m_babyInfo;
        private uint m_travelEnergy;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_baby_travel_prepare;
        }

        /// <summary>
        /// The id is passed boxed as window data and unboxed in OnShowWnd.
        /// </summary>
        public static void Create(uint babyid)
        {
            UIManager.ShowUISync(UIFlag.ui_baby_house, UIFlag.ui_baby_travel_prepare, UIFlag.none, false, babyid);
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            UIEventListener.Get(m_closeBtn).onClick = Hide;
            UIEventListener.Get(m_travelBtn).onClick = OnClickTravel;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // The window data must be a boxed uint, or this cast throws.
            uint id = (uint)wndData.ExData;
            m_babyInfo = CSingleton<ClientBaby>.Singleton.GetBabyByID(id);

            // An unknown id logs an error and closes the window before the cost, label or cell
            // categories are set.
            if (m_babyInfo == null)
            {
                UnityEngine.Debug.LogError("UI_Baby_TravelPrepareWnd m_babyInfo null");
                Close();
                return;
            }

            // The trip cost comes from the first row of the baby constant table; the label shows
            // current energy over that cost.
            m_travelEnergy = Config_t_baby_constant.Singleton.Array[0].f_VitalityCost_Travel;
            m_energyLabel.text = string.Format(Localization.Get("活力值：{0}/{1}"), m_babyInfo.m_nValue, m_travelEnergy);

            // The cells read their category only when clicked, so setting it here is enough.
            m_foodCell.type = ItemExpendable_2ndType.BabyFood;
            m_luckyCell.type = ItemExpendable_2ndType.BabyLucky;
            m_toolCell.type = ItemExpendable_2ndType.BabyTool;
            m_godCell.type = ItemExpendable_2ndType.BabyGod;
        }

        /// <summary>
        /// With 8 energy and a cost of 10 the trip is refused. Food is mandatory; the other three
        /// slots are optional and added in the order lucky, tool, god, skipping any that returns 0.
        /// </summary>
        private void OnClickTravel(GameObject go)
        {
            if (m_babyInfo.m_nValue < m_travelEnergy)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("活力值不足，请先喂养"));
                return;
            }

            List<uint> useToolList = new List<uint>();
            
            uint foodId = m_foodCell.GetSelectId();
            if (foodId != 0)
            {
                useToolList.Add(foodId);
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("请放入旅行必备的口粮"));
                return;
            }
            
            uint luckyId = m_luckyCell.GetSelectId();
            if (luckyId != 0)
            {
                useToolList.Add(luckyId);
            }

            uint toolId = m_toolCell.GetSelectId();
            if (toolId != 0)
            {
                useToolList.Add(toolId);
            }

            uint godId = m_godCell.GetSelectId();
            if (godId != 0)
            {
                useToolList.Add(godId);
            }

            // The window stays open here; TravelCallback closes it once the success message comes.
            CSingleton<ClientBaby>.Singleton.StartTravel(m_babyInfo.m_nID, useToolList);
        }

        private void TravelCallback()
        {
            Close();
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // The listener is added and removed alongside the base window messages, so
            // TravelCallback is only reached while registered.
            Common.Messenger.Messenger.AddListener(Common.Messenger.MessengerEventDef.Baby_OnTravelSucRes, TravelCallback);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Common.Messenger.Messenger.RemoveListener(Common.Messenger.MessengerEventDef.Baby_OnTravelSucRes, TravelCallback);
        }

        private void Hide(GameObject go)
        {
            Close();
        }
    }
}
