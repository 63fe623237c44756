/*
 * Fills the detail panel for a selected courtyard order and handles its buttons: asking for help,
 * submitting one's own order, and submitting an order for another player. LoadOrderInfo rebuilds
 * the demand rows, recomputes whether every demanded item is held, repopulates the reward
 * previews, and picks a button group from the courtyard room state. A help cooldown is kept in
 * PlayerPrefs under a key built from the role ID. While that key exists, the help button is greyed
 * and a per-second countdown runs, and the key is deleted when the countdown reaches zero. The
 * countdown starts on enable or when str_StartCountDown is broadcast.
 */
using System.Collections;
using System.Collections.Generic;
using Common;
using Common.Messenger;
using ClientData;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Cell_Courtyard_Order_Detail : MonoBehaviour
    {
        public UILabel orderName;

        DBHomeOrder orderInfo
        {
            get;
            set;
        }
        /// <summary>
        /// Seconds left in the help cooldown. StartCountdown overwrites it from PlayerPrefs before
        /// each countdown.
        /// </summary>
        private int Timer = 180;
        [SerializeField] GameObject btn_finished;
        [SerializeField] GameObject[] demandProgresses;
        [SerializeField] UIGrid rewardPerviewContainer;
        [SerializeField] GameObject btn_help;
        [SerializeField] GameObject btn_submit;
        [SerializeField] GameObject btn_submit_other;
        [SerializeField] UILabel countdown;
        [SerializeField] GameObject self_btn_root;
        [SerializeField] GameObject other_btn_root;
        private void Awake()
        {
            UIEventListener.Get(btn_help).onClick = OnClickHelp;
            UIEventListener.Get(btn_submit).onClick = OnSubmitOrder;
            UIEventListener.Get(btn_submit_other).onClick = OnSubmitOtherOrder;
            // OnDestroy removes this listener, so the messenger keeps no reference to a destroyed
            // panel.
            Messenger.AddListener("str_StartCountDown", StartCountdown);
        }
        private void OnDestroy()
        {
            Messenger.RemoveListener("str_StartCountDown", StartCountdown);
        }

        void OnEnable()
        {
            // Resumes a cooldown that was still pending when the panel was last disabled, since
            // the key persists in PlayerPrefs.
            if (PlayerPrefs.HasKey(string.Format("{0}_{1}", CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID, "Courtyard_HelpCountDown")))
            {
                StartCountdown();
            }
        }
        void OnClickHelp(GameObject go)
        {
            // The help request is sent only when no cooldown key exists. Otherwise a localized tip
            // is shown and nothing is sent.
            if (!PlayerPrefs.HasKey(string.Format("{0}_{1}", CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID, "Courtyard_HelpCountDown")))
            {
                CSingleton<ClientCourtyard>.Singleton.RequestHelpPlayerList(orderInfo.m_ID);
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("使用求助后需要等待3分钟可再次求助，请耐心等待哦"));
            }
        }
        /// <summary>
        /// Set by LoadOrderInfo. It stays true only if every demanded item is held in the required
        /// amount.
        /// </summary>
        bool isItemEnough = true;
        void OnSubmitOrder(GameObject go)
        {
            if (isItemEnough)
                CSingleton<ClientCourtyard>.Singleton.SubmitOrder(orderInfo);
            else
                UIMessageMgr.ShowMessageTips(Localization.Get("您的物品不足，无法提交"));
        }

        private void OnSubmitOtherOrder(GameObject go)
        {
            // The daily limit comes from the first row of the home constant config. Once the
            // player's help count reaches it, nothing is submitted.
            if (CSingleton<ClientCourtyard>.Singleton.self_OrderHelpTimes >= Config_t_home_constant.Singleton.Array[0].f_DailyHelpNum)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("今日帮忙次数已用尽"));
                return;
            }
            if (isItemEnough)
                CSingleton<ClientCourtyard>.Singleton.SubmitOrderForOthers(orderInfo.m_ID, orderInfo.m_nOrderID, CSingleton<ClientCourtyard>.Singleton.CurHomeID, orderInfo.m_listProgress);
            else
                UIMessageMgr.ShowMessageTips(Localization.Get("您的物品不足，无法提交"));
        }
        public void LoadOrderInfo(DBHomeOrder info)
        {
            // Starts true, so a newly loaded order is judged only by its own demands.
            isItemEnough = true;
            // Both button groups are hidden first and one is re-enabled at the end from the room
            // state, so neither stays on from a previous order.
            self_btn_root.SetActive(false);
            other_btn_root.SetActive(false);
            orderInfo = info;
            // A finished order (state 2) shows the finished marker and hides the help and submit
            // buttons.
            btn_finished.SetActive(info.m_nState == 2);
            btn_help.SetActive(info.m_nState != 2 ? true : false);
            btn_submit.SetActive(info.m_nState != 2 ? true : false);

            rewardPerviewContainer.repositionNow = true;
            // Old reward previews are destroyed before new ones are added. Unity's Destroy takes
            // effect at the end of the frame, and the container stays inactive while it is
            // rebuilt.
            foreach (Transform child in rewardPerviewContainer.GetComponent<UIGrid>().transform)
            {
                Destroy(child.gameObject);
            }
            rewardPerviewContainer.Reposition();
            rewardPerviewContainer.gameObject.SetActive(false);

            var orderData = Config_t_home_order.Singleton.GetConfig(info.m_nOrderID);
            for (int i = 0; i < demandProgresses.Length; i++)
            {
                if (i < orderData.DemandItemList.Count)
                {
                    demandProgresses[i].SetActive(true);
                    uint itemID = orderData.DemandItemList[i].m_nItemID;

                    string itemName = Config_t_item.Singleton.GetConfig(itemID).f_Name;
                    demandProgresses[i].transform.GetChild(1).gameObject.GetComponent<UILabel>().text = itemName;
                    uint itemInBag = CSingleton<ClientItem>.Singleton.GetItemAllCount(itemID);
                    uint itemSubmit = orderData.DemandItemList[i].m_nCount;
                    string bagNum = itemInBag > 99 ? "99+" : itemInBag.ToString();
                    string submitNumColor = itemSubmit > itemInBag ? "[FF0606]" : "[07D938]";
                    // Child 5 is the mark shown when the bag holds enough. Children 1, 2 and 4 are
                    // the name, held-count and required-count labels.
                    demandProgresses[i].transform.GetChild(5).gameObject.SetActive(itemInBag >= itemSubmit);
                    // With demands of 5 (3 held) and 2 (10 held), the flag turns false at the
                    // first row and stays false, because the check runs only while the flag is
                    // true.
                    if (isItemEnough)
                        isItemEnough = itemInBag >= itemSubmit;//注意这个判断，不能调换，该判断会阻止物品充足的可能性
                    // For a finished order, the held column shows the requirement in the satisfied
                    // color and the mark is forced on.
                    if (info.m_nState == 2)
                    {
                        submitNumColor = "[07D938]";
                        demandProgresses[i].transform.GetChild(5).gameObject.SetActive(true);
                        demandProgresses[i].transform.GetChild(2).gameObject.GetComponent<UILabel>().text = submitNumColor + itemSubmit.ToString() + "[-]";
                        demandProgresses[i].transform.GetChild(4).gameObject.GetComponent<UILabel>().text = "[565656]" + itemSubmit.ToString() + "[-]";
                    }
                    else
                    {
                        // Held counts above 99 are shown as 99+, and the color tag shows whether
                        // the requirement is met.
                        demandProgresses[i].transform.GetChild(2).gameObject.GetComponent<UILabel>().text = submitNumColor + bagNum + "[-]";
                        demandProgresses[i].transform.GetChild(4).gameObject.GetComponent<UILabel>().text = "[565656]" + itemSubmit.ToString() + "[-]";
                    }
                }
                else
                {
                    demandProgresses[i].SetActive(false);
                }
            }

            for (int i = 0; i < orderData.RewardItemList.Count; i++)
            {
                // Each reward becomes a GoodsItemCtrl under the grid at 0.55 scale, built from the
                // reward's item ID, count and m_nMatune.
                GoodsItemCtrl ctrl = GoodsItemCtrl.Create(rewardPerviewContainer.gameObject);
                ctrl.SetScale(0.55f);
                var spiritItem = ClientItemData.CreateItem(orderData.RewardItemList[i].m_nItemID, orderData.RewardItemList[i].m_nCount, orderData.RewardItemList[i].m_nMatune);
                ctrl.Show(spiritItem, false, false, true, true, 24, true, false, GoodsItemCtrl.goodItemStyle.Default);
            }
            rewardPerviewContainer.gameObject.SetActive(true);

            // The self group is shown for SelfOutRoom and the other group for OtherOutRoom. For
            // any other state both stay hidden.
            if (CSingleton<ClientCourtyard>.Singleton.selfState == ClientData.eCourtyardRoomState.SelfOutRoom)
            {
                self_btn_root.SetActive(true);
            }
            if (CSingleton<ClientCourtyard>.Singleton.selfState == ClientData.eCourtyardRoomState.OtherOutRoom)
            {
                other_btn_root.SetActive(true);
            }
        }
        /// <summary>
        /// The help button's sprite and label colors from before greying, restored when the
        /// countdown ends.
        /// </summary>
        Color labelBtnColor;
        Color labelColor;
        bool isGreyed;
        void StartCountdown()
        {
            // The stored value is treated as the cooldown's end time in server-time seconds. A
            // stored 1000 with a saved server time of 880 gives a Timer of 120.
            Timer = PlayerPrefs.GetInt(string.Format("{0}_{1}", CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID, "Courtyard_HelpCountDown")) - CSingleton<ClientPlayer>.Singleton.SavedServerTime;
            countdown.gameObject.SetActive(true);
            // Original colors are captured only when the button is not already greyed, so a repeat
            // call does not save the greyed colors as the ones to restore.
            if (!isGreyed)
            {
                labelBtnColor = btn_help.GetComponent<UISprite>().color;
                labelColor = btn_help.transform.GetChild(0).gameObject.GetComponent<UILabel>().color;
                isGreyed = true;
            }
            btn_help.GetComponent<UISprite>().color = Color.black;
            btn_help.transform.GetChild(0).gameObject.GetComponent<UILabel>().color = new Color(82f / 255f, 82f / 255f, 82f / 255f);
            StartCoroutine(StartCountDown());
        }
        IEnumerator StartCountDown()
        {
            // Timer is decremented before each display, so a Timer of 120 first shows 119 and the
            // last shown value is 0. The button is then restored and the key deleted, so help can
            // be requested again.
            while (Timer > 0)
            {
                Timer--;
                countdown.text = string.Format(Localization.Get("{0}s后可再次求助"), Timer);
                yield return new WaitForSecondsRealtime(1);
            }
            if (Timer <= 0)
            {
                countdown.gameObject.SetActive(false);
                btn_help.GetComponent<UISprite>().color = labelBtnColor;
                btn_help.transform.GetChild(0).gameObject.GetComponent<UILabel>().color = labelColor;
                isGreyed = false;
                PlayerPrefs.DeleteKey(string.Format("{0}_{1}", CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID, "Courtyard_HelpCountDown"));
            }
        }
    }
}
