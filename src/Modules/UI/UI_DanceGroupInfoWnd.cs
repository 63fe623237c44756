/*
 * Shows read-only details of a dance group passed as DanceGroupListInfo in the window data: badge,
 * name, announcement, leader with an optional VIP icon, member count against the level's cap, and
 * the tree, base and spring levels. The badge is loaded from the web by server and group ID when
 * the custom photo flag is set, and otherwise is the default badge. When a show comes without
 * data, the previously stored group is shown again.
 */
using Common;
using ClientData;
using UnityEngine;
using JallaRa;

namespace Modules.UI
{
    public sealed class UI_DanceGroupInfoWnd : UIWndBase
    {
        [SerializeField]
        private UITexture iconTex;
        [SerializeField]
        private GameObject closeBtn;
        [SerializeField]
        private UILabel dgNameLbl;
        [SerializeField]
        private UILabel annContentLbl;
        [SerializeField]
        private UILabel leaderNameLbl;
        [SerializeField]
        private UILabel memberCountLbl;
        [SerializeField]
        private UILabel treeLvLbl;
        [SerializeField]
        private UILabel baseLvLbl;
        [SerializeField]
        private UILabel springLvLbl;
        [SerializeField]
        private UITexture badgeIcon;

        private UI_VIPIcon m_vipIcon;
        /// <summary>
        /// Kept across shows, so opening the window without ExData redisplays the last group.
        /// </summary>
        DanceGroupListInfo CurrData;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_dg_info;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(closeBtn).onClick = ClickCloseBtn;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            if (wndData != null && wndData.ExData != null)
            {
                // The as-cast yields null when ExData is another type, and ShowInfo then changes
                // nothing.
                CurrData = wndData.ExData as DanceGroupListInfo;
            }
            ShowInfo(CurrData);
        }

        private void ClickCloseBtn(GameObject go)
        {
            UIManager.HideUIWnd(UIID);
        }

        private void ShowInfo(DanceGroupListInfo info)
        {
            if (info != null)
            {
                if (info.m_nIsCustomPhoto)
                {
                    BadgeLoadHelp.Instance.LoadBadgeFromWeb(JallaRa.Network.Utility.CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID,info.m_nDanceGroupID, _data =>
                    {
                        badgeIcon.mainTexture = _data.texture;
                    });
                }else
                {
                    BadgeLoadHelp.Instance.GetDefaultBadge(  _data =>
                    {
                        badgeIcon.mainTexture = _data;
                    });
                }
                dgNameLbl.text = info.m_strName;
                annContentLbl.text = info.m_strAnnouncement;
                leaderNameLbl.text = info.m_strLeaderName;
                // The VIP icon appears only for a VIP level above 0 that is not hidden. The name
                // label then moves to vec1 (x 100) to leave room for the icon at x −30 relative to
                // it, otherwise to vec2 (x 42). The icon is created once and later only has its
                // level set, with 0 when none should show.
                if (info.m_nLeaderVIPLv > 0 && !info.m_bLeaderHideVIP)
                {
                    leaderNameLbl.cachedTransform.localPosition = vec1;
                    if (m_vipIcon == null)
                        m_vipIcon = UI_VIPIcon.AddNewVipIcon((int)info.m_nLeaderVIPLv, leaderNameLbl.cachedTransform, new Vector3(-30f, 0f, 0f), 0.8f, false);
                    else
                        m_vipIcon.SetVipLevel((int)info.m_nLeaderVIPLv);
                }
                else
                {
                    leaderNameLbl.cachedTransform.localPosition = vec2;
                    if (m_vipIcon != null)
                        m_vipIcon.SetVipLevel(0);
                }
                // The member cap comes from the upgrade config for the group level and falls back
                // to 0, giving, for example, "12/0".
                uint upLimit = 0;
                Item_t_dance_company_upgrade item = Config_t_dance_company_upgrade.Singleton.GetConfig(info.m_nLevel);
                if (item != null)
                {
                    upLimit = item.f_UpperLimit;
                }
                memberCountLbl.text = string.Format("{0}/{1}", info.m_nMemberCount.ToString(), upLimit.ToString());
                treeLvLbl.text = info.m_nTreeLv.ToString();
                baseLvLbl.text = info.m_nLevel.ToString();
                springLvLbl.text = info.m_nSpringLv.ToString();
            }
        }


        /// <summary>
        /// Leader name label positions: vec1 with a VIP icon, vec2 without.
        /// </summary>
        Vector3 vec1 = new Vector3(100, 0, 0);
        Vector3 vec2 = new Vector3(42, 0, 0);

    }
}
