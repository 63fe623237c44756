/*
 * Previews the monthly task's double-card and golden rewards and sells the golden reward.
 * OnShowWnd reads entry 0 of the current monthly task setting to fill three reward grids and to
 * dress a 3D model of the player's role in gender-specific costumes. It shows the original price,
 * or a discount price when the player holds the discount item, and stores the recharge IDs for the
 * buy button. The buy button charges once and closes the window. OnDestroy releases the model that
 * OnShowWnd's callback created.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using ClientData;
using JallaRa.Network;
using JallaRa.Network.Utility;
using JallaRa;
using NewPlayer;
namespace Modules.UI
{
    public class UI_Task_Monthly_RewardPreviewWnd : UI_PopupWnd
    {
        #region  View
        [SerializeField]
        UITextureEx m_bg;
        [SerializeField]
        UICharacterTextureCtrl m_CharacterCtr;
        [SerializeField]
        UIGrid m_Double;
        [SerializeField]
        UIGrid m_Golden1;
        [SerializeField]
        UIGrid m_Golden2;
        [SerializeField]
        GameObject m_Cell;
        [SerializeField]
        GameObject m_Goto;
        [SerializeField]
        GameObject m_BuyGoldenReward;
        [SerializeField]
        GameObject m_OriginCost;
        [SerializeField]
        GameObject m_DiscountCost;
        [SerializeField]
        UILabel lbl_Discount;
        #endregion
        #region Member
        /// <summary>
        /// Set in OnShowWnd before the grids load, because LoadRewardIntoGrid picks male or female
        /// display lists from it.
        /// </summary>
        Sex_Type m_Gender;
        /// <summary>
        /// Created asynchronously in ShowUIPlayer's callback and null until then. OnDestroy
        /// releases it only when it is set.
        /// </summary>
        UIPlayer m_SelfCharacter;
        /// <summary>
        /// Item whose count decides between the discount and the original recharge; set in
        /// OnShowWnd.
        /// </summary>
        private uint discountTicketID;
        private uint originalRechargeID;
        /// <summary>
        /// Filled only when OnShowWnd finds the discount item, so the buy click relies on a show
        /// having run with the same item state.
        /// </summary>
        private uint discountRechargeID;

        #endregion
        #region WndEvents

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_task_monthly_rewardpreviewwnd;
        }
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_BuyGoldenReward).onClick = OnClickBuyGoldenReward;
            UIEventListener.Get(m_Goto).onClick = OnClickGoto;
        }
        void OnClickBuyGoldenReward(GameObject go)
        {
            // An already active golden reward blocks a second purchase.
            if (CSingleton<ClientTask>.Singleton.isGoldenRewardActive())
            {
                return;
            }
            // Holding any count of the discount item picks the discounted recharge, which matches
            // the price OnShowWnd displayed.
            if (CSingleton<ClientItem>.Singleton.GetItemAllCount(discountTicketID) != 0)
            {
                CSingleton<ClientVIP>.Singleton.Charge(discountRechargeID);
            }
            else
            {
                CSingleton<ClientVIP>.Singleton.Charge(originalRechargeID);
            }
            // The window closes right after the charge call.
            UIManager.HideUIWnd(UIFlag.ui_task_monthly_rewardpreviewwnd);
        }
        void OnClickGoto(GameObject go)
        {
            UI_VIPWnd.Create(UI_VIPWnd.Widget.MonthCard);
        }
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            m_bg.SetMainTexture("UI_BG/", "MonthlyTaskRewardReviewBg");
            m_Gender = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex;
            // Grids load after m_Gender is set, because two of the three styles choose their lists
            // by gender.
            LoadRewardIntoGrid(this.m_Double, Style.DOUBLECARD);
            LoadRewardIntoGrid(this.m_Golden1, Style.GOLDREWARD);
            LoadRewardIntoGrid(this.m_Golden2, Style.GOLDREWARDCANTAKE);
            this.m_CharacterCtr.gameObject.SetActive(true);
            List<ClientItemData> coreEquipList = new List<ClientItemData>();
            string[] coreEquipString;
            // Only the male model is moved to y = -330 with a widget height of 800; the female
            // branch keeps the prefab's layout.
            if (m_Gender == Sex_Type.MALE)
            {
                Vector3 localPosition = m_CharacterCtr.transform.localPosition;
                this.m_CharacterCtr.transform.localPosition = new Vector3(localPosition.x, -330, localPosition.z);
                this.m_CharacterCtr.GetComponent<UIWidget>().height = 800;

                // Costume IDs are '|'-separated, and each is parsed with uint.Parse, which throws
                // on a non-numeric entry.
                coreEquipString = CSingleton<ClientTask>.Singleton.GetCurrentMonthlyTaskSettingConfigInfo()[0].f_ManDisplay.Split('|');
            }
            else
            {
                coreEquipString = CSingleton<ClientTask>.Singleton.GetCurrentMonthlyTaskSettingConfigInfo()[0].f_WomanDisplayWM.Split('|');
            }
            foreach (var item in coreEquipString)
            {
                ClientItemData temp = ClientItemData.CreateItem(uint.Parse(item));
                coreEquipList.Add(temp);
            }

            var roleModelId = CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID;
            // The model is created with no items and dressed in the callback once the UI player
            // exists. The callback also points the character control at the model and places its
            // camera.
            Common.AppInterface.GUIModule.ShowUIPlayer(roleModelId, new List<ClientItemData>(), result =>
            {
                this.m_SelfCharacter = result;
                var realCamera = this.m_SelfCharacter.CreateRoleCamera();
                this.m_CharacterCtr.TargetPlayer = this.m_SelfCharacter;
                this.m_SelfCharacter.PutOnAllCostumes(coreEquipList);
                // Config stores the camera height in hundredths: 150 gives a local Y of 1.5.
                float positionY = CSingleton<ClientTask>.Singleton.GetCurrentMonthlyTaskSettingConfigInfo()[0].f_Camera_PositionY / 100f;
                realCamera.transform.localPosition = new Vector3(realCamera.transform.localPosition.x, positionY, realCamera.transform.localPosition.z);
                realCamera.fieldOfView = CSingleton<ClientTask>.Singleton.GetCurrentMonthlyTaskSettingConfigInfo()[0].f_Camera_FieldOfView;
            }, null, false, true);

            originalRechargeID = CSingleton<ClientTask>.Singleton.GetCurrentMonthlyTaskSettingConfigInfo()[0].f_GoldRechargeID;
            string originalShowPrice = Config_t_Recharge.Singleton.Array.FirstOrDefault(x => x.f_ID == originalRechargeID).f_ShowPrice;
            discountTicketID = CSingleton<ClientTask>.Singleton.GetCurrentMonthlyTaskSettingConfigInfo()[0].f_GoldDiscountItemID;
            // With the discount item held, the discount layout shows the original price struck
            // through by NGUI's [s] markup beside the discount price. Otherwise only the original
            // price is shown.
            if (CSingleton<ClientItem>.Singleton.GetItemAllCount(discountTicketID) != 0)
            {
                this.m_OriginCost.SetActive(false);
                this.m_DiscountCost.SetActive(true);
                discountRechargeID = CSingleton<ClientTask>.Singleton.GetCurrentMonthlyTaskSettingConfigInfo()[0].f_GoldRechargeID_D;
                string discountShowPrice = Config_t_Recharge.Singleton.Array.FirstOrDefault(x => x.f_ID == discountRechargeID).f_ShowPrice;
                UILabel originLabel = this.m_DiscountCost.transform.GetChild(0).GetComponent<UILabel>();
                originLabel.text = string.Format("[s] {0} [-]", originalShowPrice);
                UILabel discountLabel = this.m_DiscountCost.transform.GetChild(1).GetComponent<UILabel>();
                discountLabel.text = discountShowPrice;
                // An already active golden reward grays both prices and the discount badge
                // (178/255 per channel) and turns the badge background black.
                if (CSingleton<ClientTask>.Singleton.isGoldenRewardActive())
                {
                    originLabel.color = new Color(178.0f / 255, 178 / 255.0f, 178 / 255.0f);
                    discountLabel.effectStyle = UILabel.Effect.None;
                    discountLabel.color = new Color(178 / 255.0f, 178 / 255.0f, 178 / 255.0f);
                    lbl_Discount.color = new Color(178 / 255.0f, 178 / 255.0f, 178 / 255.0f);
                    lbl_Discount.parent.GetComponent<UISprite>().color = Color.black;
                }
                else
                {
                    originLabel.color = new Color(143.0f / 255, 53.0f / 255, 10.0f / 255);
                    discountLabel.effectStyle = UILabel.Effect.Outline8;
                    discountLabel.effectColor = new Color(213.0f / 255, 161.0f / 255, 89.0f / 255);
                    discountLabel.color = Color.white;
                    lbl_Discount.color = new Color(254.0f / 255, 244.0f / 255, 223.0f / 255);
                    lbl_Discount.parent.GetComponent<UISprite>().color = Color.white;
                }
                // Discount ratio taken from the two recharges' diamond amounts and shown in the
                // Chinese 折 notation. For example, 60 against 100 diamonds gives 0.6, which times
                // 10 and rounded to one decimal gives "6折"; 68 against 100 gives "6.8折".
                var DiscountCost = (double)Config_t_Recharge.Singleton.Array.FirstOrDefault(x => x.f_ID == discountRechargeID).f_RechargeDiamonds /
                (double)Config_t_Recharge.Singleton.Array.FirstOrDefault(x => x.f_ID == originalRechargeID).f_RechargeDiamonds;
                Debug.Log(DiscountCost * 10);
                Debug.Log(Math.Round(DiscountCost * 10, 1));
                lbl_Discount.text = Localization.Get(String.Format("{0}折", Math.Round(DiscountCost * 10, 1)));
            }
            else
            {
                this.m_OriginCost.SetActive(true);
                this.m_DiscountCost.SetActive(false);
                UILabel OriginCost = this.m_OriginCost.transform.GetChild(0).GetComponent<UILabel>();
                OriginCost.text = originalShowPrice;
            }
            // The buy button is blacked out with a plain white label while the golden reward is
            // active. Otherwise it is white with its label outlined.
            UISprite sprite = this.m_BuyGoldenReward.GetComponent<UISprite>();
            UILabel label = this.m_BuyGoldenReward.gameObject.transform.Find("Origin/_@Label_Origin").GetComponent<UILabel>();
            if (CSingleton<ClientTask>.Singleton.isGoldenRewardActive())
            {
                sprite.color = new Color(0f, 0f, 0f, 1f);
                label.color = Color.white;
                label.effectStyle = UILabel.Effect.None;
            }
            else
            {
                sprite.color = new Color(1f, 1f, 1f, 1f);
                label.effectStyle = UILabel.Effect.Outline8;
                label.effectColor = new Color(213.0f / 255, 161.0f / 255, 89.0f / 255);
            }
        }
        void LoadRewardIntoGrid(UIGrid grid, Style style)
        {
            // Old cells are destroyed before new ones are added; repositionNow and the Reposition
            // call at the end lay out the new set.
            grid.repositionNow = true;
            foreach (Transform item in grid.transform)
            {
                Destroy(item.gameObject);
            }
            switch (style)
            {
                case Style.DOUBLECARD:
                    // Double-card display IDs depend on gender, and each one becomes a cell shown
                    // by item ID.
                    string[] doublecardReward = m_Gender == Sex_Type.MALE ? CSingleton<ClientTask>.Singleton.GetCurrentMonthlyTaskSettingConfigInfo()[0].f_DoubleDisplayM.Split('|') :
                        CSingleton<ClientTask>.Singleton.GetCurrentMonthlyTaskSettingConfigInfo()[0].f_DoubleDisplayWM.Split('|');
                    foreach (string id in doublecardReward)
                    {
                        UI_Cell_Task_RewardItem cell = NGUITools.AddChild(grid.gameObject, m_Cell).GetComponent<UI_Cell_Task_RewardItem>();
                        cell.Show(uint.Parse(id));
                        // Linking each cell to the grid's parent scroll view lets a drag on a cell
                        // scroll the list.
                        cell.GetComponent<UIDragScrollView>().scrollView = grid.GetComponentInParent<UIScrollView>();
                    }
                    break;
                case Style.GOLDREWARD:
                    // Golden reward entries are not split by gender. Each entry is passed whole to
                    // RewardItemElem instead of being parsed as an ID.
                    string[] goldenReward = CSingleton<ClientTask>.Singleton.GetCurrentMonthlyTaskSettingConfigInfo()[0].f_GoldReward.Split('|');
                    foreach (string id in goldenReward)
                    {
                        UI_Cell_Task_RewardItem cell = NGUITools.AddChild(grid.gameObject, m_Cell).GetComponent<UI_Cell_Task_RewardItem>();
                        cell.Show(new RewardItemElem(id));
                        cell.GetComponent<UIDragScrollView>().scrollView = grid.GetComponentInParent<UIScrollView>();
                    }
                    break;
                case Style.GOLDREWARDCANTAKE:
                    // Male uses f_GoldDisplayM; every other gender value uses f_GoldDisplay.
                    string[] goldreward = m_Gender == Sex_Type.MALE ? CSingleton<ClientTask>.Singleton.GetCurrentMonthlyTaskSettingConfigInfo()[0].f_GoldDisplayM.Split('|') :
                        CSingleton<ClientTask>.Singleton.GetCurrentMonthlyTaskSettingConfigInfo()[0].f_GoldDisplay.Split('|');
                    foreach (string id in goldreward)
                    {
                        UI_Cell_Task_RewardItem cell = NGUITools.AddChild(grid.gameObject, m_Cell).GetComponent<UI_Cell_Task_RewardItem>();
                        cell.Show(uint.Parse(id));
                        cell.GetComponent<UIDragScrollView>().scrollView = grid.GetComponentInParent<UIScrollView>();
                    }
                    break;
            }
            grid.Reposition();
        }

        #endregion

        private void OnDestroy()
        {
            // Only a model that the ShowUIPlayer callback created is destroyed, by its number, and
            // the control's target is cleared with it.
            if (this.m_SelfCharacter != null)
            {
                Common.AppInterface.GUIModule.PlayerManager.DestroyUICharacter(this.m_SelfCharacter.number);
                this.m_CharacterCtr.TargetPlayer = null;
                this.m_SelfCharacter = null;
            }
        }
        /// <summary>
        /// Selects which config list and which cell Show form LoadRewardIntoGrid uses for a grid.
        /// </summary>
        enum Style
        {
            DOUBLECARD,
            GOLDREWARD,
            GOLDREWARDCANTAKE
        }
    }
}
