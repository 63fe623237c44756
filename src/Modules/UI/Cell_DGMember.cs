/*
 * Fills one row of the dance group member list from a RedefineDanceGroupMember and opens that
 * member's detail view when the row is clicked. InitInfo writes the VIP badge, the name coloured
 * by sex, the title, level, weekly and total contribution, the join date and the online state,
 * then shows the row. The member it keeps is what the click handler passes on.
 */
using Common;
using ClientData;
using UnityEngine;
using JallaRa.Network;
using JallaRa;
using JallaRa.Network.Utility;


namespace Modules.UI
{
    /// <summary>
    /// 
    /// 舞团界面 成员列表item
    /// </summary>
    public class Cell_DGMember : MonoBehaviour
    {

        [SerializeField]
        UILabel nameLbl;

        [SerializeField]
        UISprite iconSpr;

        [SerializeField]
        UILabel titleLbl;

        [SerializeField]
        UILabel levelLbl;

        [SerializeField]
        UILabel weekConLbl;

        [SerializeField]
        UILabel totalConLbl;

        [SerializeField]
        UILabel enterDgTimeLbl;

        [SerializeField]
        UILabel offLineTimeLbl;


        /// <summary>
        /// Cache behind CachedGameObject, filled on first access.
        /// </summary>
        private GameObject mObj;
        UI_VIPIcon vipIcon;
        private RedefineDanceGroupMember CurrData;

        //显示上控制的GameObject
        public GameObject CachedGameObject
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

        private void Awake()
        {
            // The whole row is clickable, not a separate button.
            UIEventListener.Get(CachedGameObject).onClick = ClickItem;
        }

        public void InitInfo(RedefineDanceGroupMember data)
        {
            if (data != null)
            {
                CurrData = data;

                // The badge is created once and then reused. A zero or hidden VIP level sets an
                // existing badge to level 0 instead of removing it.
                if (data.memberInfo.m_nVipLev != 0 && !data.memberInfo.m_bHideVIP)
                {
                    if (vipIcon == null)
                    {
                        vipIcon = UI_VIPIcon.AddNewVipIcon((int)data.memberInfo.m_nVipLev, nameLbl.cachedTransform,
                            new Vector3(-30.0f, -3, 0), 0.7f);
                    }
                    else
                    {
                        vipIcon.SetVipLevel((int)data.memberInfo.m_nVipLev);
                    }
                }
                else
                {
                    if (vipIcon != null)
                        vipIcon.SetVipLevel(0);
                }

                nameLbl.text = data.memberInfo.m_strName;
                nameLbl.color = (data.memberInfo.m_nSex == (int)Sex_Type.Boy) ? ChatCommonDef.NameColor_Boy : ChatCommonDef.NameColor_Girl;

                // Titles known to ClientDanceRegiment come first. Otherwise ids 1 to 3 fall back
                // to the jurisdiction config, and any other id leaves the previous title text and
                // icon in place.
                var title = CSingleton<ClientDanceRegiment>.Singleton.GetTitleInfoById(data.memberInfo.m_nTitleId);
                if (title != null)
                {
                    titleLbl.text = title.m_strName;
                    iconSpr.spriteName = string.Format("Icon/title_icon_{0}", title.m_nIcon);
                }
                else
                {
                    if(data.memberInfo.m_nTitleId == 1 || data.memberInfo.m_nTitleId == 2 || data.memberInfo.m_nTitleId == 3)
                    {
                        Item_t_dance_company_jurisdiction configJurisdiction
                            = Config_t_dance_company_jurisdiction.Singleton.GetConfig(data.memberInfo.m_nTitleId);
                        if(configJurisdiction != null)
                        {
                            titleLbl.text = configJurisdiction.f_PositionName;
                            iconSpr.spriteName = string.Format("Icon/title_icon_{0}", configJurisdiction.f_PositionIcon);
                        }
                    }
                }

                levelLbl.text = data.memberInfo.m_nLev.ToString();
                weekConLbl.text = data.memberInfo.m_nBuild.ToString();
                totalConLbl.text = data.memberInfo.m_nTotalBuild.ToString();

                // The join time is stored as an integer and shown as year/month/day without zero
                // padding.
                System.DateTime time = CommonFunc.ConvertIntDateTime(data.memberInfo.m_nInTime);
                enterDgTimeLbl.text = string.Format("{0}/{1}/{2}", time.Year.ToString(),
                    time.Month.ToString(), time.Day.ToString());

                //是否在线
                string leftTimeStr = "";
                if (data.memberInfo.m_bOnline)
                {
                    leftTimeStr = Localization.Get("DanceGroup_OnlineFlag");
                }
                else
                {
                    // Offline members show elapsed-time text built from their offline time.
                    leftTimeStr = FriendCommonDef.GetPlayerLeftTime((int)data.memberInfo.m_nOfflineTime);
                }
                offLineTimeLbl.text = leftTimeStr;
                // The row is activated only when data is given. A null call leaves it as it was.
                CachedGameObject.SetActive(true);
            }
        }

        void ClickItem(GameObject go)
        {
            // Opens the information view inside the dance regiment UI and passes the member last
            // given to InitInfo. That member is null if InitInfo never received data.
            UIManager.ShowUISync(UIFlag.ui_dance_regiment, UIFlag.ui_view_information, UIFlag.none,
                false, CurrData);
        }
    }
}
