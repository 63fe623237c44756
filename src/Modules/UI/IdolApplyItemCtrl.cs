/*
 * Fills one row of an idol application list from a JallaRa.IdolApplyInfo and sends the row's
 * clicks back to the owning UI_IdolCombinationWnd. Show stores the window and the info, writes the
 * name, level and four stat labels, and alternates the row background with a static counter that
 * all rows share. It also adds or updates a VIP icon beside the name. Agree and refuse pass the
 * applicant's roleId to the window, and clicking the name opens a player board. Calling
 * ResetCounter before refilling a list makes the striping start again from the even-row sprite.
 */
using ClientData;
using UnityEngine;

namespace Modules.UI
{
    public class IdolApplyItemCtrl : MonoBehaviour
    {
        [SerializeField]
        private UISprite itemBgSpr;
        [SerializeField]
        private GameObject vipNode;
        [SerializeField]
        private UILabel vipLbl;
        [SerializeField]
        private UILabel nameLbl;
        [SerializeField]
        private UILabel levelLbl;
        [SerializeField]
        private UILabel musicFeelLbl;
        [SerializeField]
        private UILabel rythmLbl;
        [SerializeField]
        private UILabel skillLbl;
        [SerializeField]
        private UILabel bodyLbl;
        [SerializeField]
        private GameObject agreeBtn;
        [SerializeField]
        private GameObject refuseBtn;

        GameObject cachedGameObject;
        /// <summary>
        /// Returns gameObject, fetched on first use and kept in cachedGameObject for later calls.
        /// </summary>
        public GameObject CachedGameObject
        {
            get
            {
                if (null == cachedGameObject)
                {
                    cachedGameObject = gameObject;
                }

                return cachedGameObject;
            }
        }

        /// <summary>
        /// Created at most once per row by Show and reused on later Show calls.
        /// </summary>
        UI_VIPIcon m_vipIcon;
        /// <summary>
        /// Static, so one count runs across every row instance and decides which background each
        /// new row gets.
        /// </summary>
        static int counter = 0;

        /// <summary>
        /// Set by Show. The click handlers do nothing until both CurrWnd and CurrInfo are non-null.
        /// </summary>
        UI_IdolCombinationWnd CurrWnd;
        JallaRa.IdolApplyInfo CurrInfo;

        /// <summary>
        /// Each handler reads CurrWnd and CurrInfo at click time, so a row reused with new data
        /// needs no rewiring.
        /// </summary>
        void Start()
        {
            UIEventListener.Get(agreeBtn).onClick = OnClickAgreeBtn;
            UIEventListener.Get(refuseBtn).onClick = OnClickRefuseBtn;
            UIEventListener.Get(nameLbl.cachedGameObject).onClick = OnClickNameLbl;
        }

        void OnClickAgreeBtn(GameObject go)
        {
            ReplyApplHandle(true);
        }

        void OnClickRefuseBtn(GameObject go)
        {
            ReplyApplHandle(false);
        }

        void OnClickNameLbl(GameObject go)
        {
            // A Show call with null info keeps the previous CurrInfo, so the handlers still act on
            // that earlier applicant.
            if (null != CurrWnd && null != CurrInfo)
            {
                UI_Chat_PlayerBoardWnd.CreateUI(CurrInfo.roleId, UIFlag.ui_idol_combination);
            }
        }

        /// <summary>
        /// true for agree, false for refuse. The window receives the applicant's roleId with the
        /// choice.
        /// </summary>
        void ReplyApplHandle(bool isAllow)
        {
            if (null != CurrWnd && null != CurrInfo)
            {
                CurrWnd.ReplyApplyHandle(CurrInfo.roleId, isAllow);
            }
        }

        public static void ResetCounter()
        {
            counter = 0;
        }

        public void Show(JallaRa.IdolApplyInfo info, UI_IdolCombinationWnd wnd)
        {
            // vipNode is hidden on every call, even for null info. The VIP level is drawn through
            // m_vipIcon instead.
            vipNode.SetActive(false);
            CurrWnd = wnd;
            if (null == info)
            {
                // Returns before activation, so the row keeps whatever active state it already
                // had.
                return;
            }

            CurrInfo = info;

            nameLbl.text = CurrInfo.name;
            nameLbl.color = CurrInfo.sex == (byte)Sex_Type.Boy ? ChatCommonDef.NameColor_Boy : ChatCommonDef.NameColor_Girl;
            levelLbl.text = CurrInfo.idolLevel.ToString();
            musicFeelLbl.text = CurrInfo.feel.ToString();
            rythmLbl.text = CurrInfo.beat.ToString();
            skillLbl.text = CurrInfo.technique.ToString();
            bodyLbl.text = CurrInfo.shape.ToString();

            // Even counter values get the first sprite and odd values get "list_bg_2". With
            // counter 0, 1, 2 the rows alternate first, second, first.
            itemBgSpr.spriteName = counter % 2 == 0 ? " " : "list_bg_2";
            counter++;

            //设置vip
            if (info.playerInfo.m_nVipLev > 0 && !info.playerInfo.m_bHideVIP)
            {
                if (m_vipIcon == null)
                {
                    // Placed 32 units left of the name label at 0.8 scale. Later calls only change
                    // its level.
                    m_vipIcon = UI_VIPIcon.AddNewVipIcon(info.playerInfo.m_nVipLev, nameLbl.cachedTransform, new Vector3(-32, 0, 0), 0.8f);
                }
                else
                {
                    m_vipIcon.SetVipLevel(info.playerInfo.m_nVipLev);
                }
            }
            else if (m_vipIcon != null)
            {
                // A hidden VIP or level 0 resets an existing icon to level 0 rather than removing
                // it.
                m_vipIcon.SetVipLevel(0);
            }

            CachedGameObject.SetActive(true);

        }
    }
}
