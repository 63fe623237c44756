/*
 * Drives one row of throne buttons. Show binds a role's data and the window, writes the worship
 * count and toggles the worship buttons, and the click handlers act on the stored role.
 */
using UnityEngine;
using JallaRa;
using ClientData;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class IdolThroneBtnsItemCtrl : MonoBehaviour
    {
        [SerializeField]
        private GameObject sendGiftBtn;
        [SerializeField]
        private GameObject worshipBtn;
        [SerializeField]
        private GameObject invilidWorshipBtn;
        [SerializeField]
        private UILabel worshipTimesLbl;

        private GameObject obj = null;

        /// <summary>
        /// Caches gameObject on first access and returns the cached reference after that.
        /// </summary>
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

        private UI_IdolThroneWnd CurrWnd;

        private IdolThroneBtnsItem CurrData;

        void Start()
        {
            // Only the worship and gift buttons get handlers; the disabled worship button has
            // none.
            UIEventListener.Get(worshipBtn).onClick = OnClickWorshipBtn;
            UIEventListener.Get(sendGiftBtn).onClick = OnClickSendGiftBtn;
        }

        void OnClickWorshipBtn(GameObject go)
        {
            // Does nothing until Show has supplied both data and a window.
            if (null != CurrWnd && null != CurrData)
            {
                CurrWnd.WorshipRole(CurrData.roleId);
            }
        }

        void OnClickSendGiftBtn(GameObject go)
        {
            if (null != CurrData)
            {
                // Rejects a gift to the player's own role before checking whether the target is
                // online.
                if (CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID == CurrData.roleId)
                {
                    UIMessageMgr.ShowMessageTipsById(Localization.Get("不能给自己送礼哦!"));
                }
                else
                {
                    if (UI_ExpressLoveWnd.IsOnline(CurrData.roleId))
                    {
                        UI_PresentGiftWnd.Content content = new UI_PresentGiftWnd.Content(CurrData.roleId, CurrData.roleName);
                        // Opens the gift window with the target role's id and name packed into its
                        // content.
                        UIManager.ShowUISync(UIFlag.ui_personal_info_new, UIFlag.ui_present_gift, UIFlag.ui_society, false, content);
                    }
                    else
                    {
                        UIMessageMgr.ShowMessageTips(Localization.Get("该玩家不在线"));
                    }
                }
            }
        }

        public void Show(IdolThroneBtnsItem data, UI_IdolThroneWnd wnd)
        {
            if (null != data)
            {
                CurrData = data;
                worshipTimesLbl.text = data.worshipCount.ToString() + Localization.Get("次");
                // The state comes from the shared throne info, not the row's data, so every row
                // shows the same worship state.
                SetWorshipBtnStatus(CSingleton<ClientIdol>.Singleton.throneInfo.IsWorshiped);
                CurrWnd = wnd;
                cachedGameObject.SetActive(true);
            }
        }

        void SetWorshipBtnStatus(bool isWorshiped)
        {
            // Exactly one of the two worship buttons is visible.
            worshipBtn.SetActive(!isWorshiped);
            invilidWorshipBtn.SetActive(isWorshiped);
        }

        public void Hide()
        {
            cachedGameObject.SetActive(false);
        }
    }
}
