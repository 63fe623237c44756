/*
 * Fills one row of friend search results from a BasePlayerInfo and forwards its buttons to the
 * owning search window. ShowInfo builds the name, level, group, sign and age text and loads a
 * default role icon for the player's role and sex. The add button asks the window to send a friend
 * request, and the icon button asks it to open the player's info. The player info and window are
 * kept from ShowInfo for these clicks, so the buttons do nothing useful before the first ShowInfo.
 */
using System;
using UnityEngine;
using Common;
using UnityEngine.UI;
using ClientData;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_SearchFriendCell : MonoBehaviour
    {
        [SerializeField] UITexture m_TexIcon;
        [SerializeField] UILabel m_LblVipLv;
        [SerializeField] UILabel m_LblRoleName;
        [SerializeField] UILabel m_LblDGName;
        [SerializeField] GameObject m_ObjAddBtn;
        [SerializeField] GameObject btnClickIcon;

        private BasePlayerInfo m_FindPlayerInfo;
        private Common.MainImageAssetItem m_IconElem;

        private GameObject m_Obj;
        public GameObject cachedGameObject
        {
            get
            {
                if (null == this.m_Obj)
                {
                    this.m_Obj = this.gameObject;
                }
                return this.m_Obj;
            }
        }
        private UI_SearchFriendWnd m_wnd;
        /// <summary>
        /// Each button is wired once here; the handlers read whatever player info was stored last.
        /// </summary>
        void Awake()
        {
            UIEventListener.Get(m_ObjAddBtn).onClick = OnClickAddBtn;   // 添加请求按钮
            UIEventListener.Get(btnClickIcon).onClick = OnClickOpenRoleInfo;   // 打开玩家信息
        }

        // 申请好友
        void OnClickAddBtn(GameObject go)
        {
            // The request needs both a window and a stored player, since the button can be clicked
            // before ShowInfo has run.
            if (null != m_wnd && m_FindPlayerInfo != null)
            {
                m_wnd.ApplyFiends(m_FindPlayerInfo);
            }
        }

        /// <summary>
        /// A null info is ignored completely, so the cell keeps its previous content and
        /// visibility.
        /// </summary>
        public void ShowInfo(BasePlayerInfo info, UI_SearchFriendWnd wnd)
        {
            if(info != null)
            {
                m_FindPlayerInfo = info;
                m_wnd = wnd;
                
                // VIP等级
                if(info.m_bHideVIP) // 通过是否隐藏vip标记确定，不再通过vip等级判断，策划jira#29849
                {
                    m_LblVipLv.cachedGameObject.SetActive(false);
                }
                else
                {
                    m_LblVipLv.cachedGameObject.SetActive(true);
                    m_LblVipLv.text = string.Format(Localization.Get("All_VipLevel"), info.m_nVipLev.ToString());
                }

                // 等级
                string strLv = string.Format(Localization.Get("All_PlayerLevel"), info.m_nLev.ToString());
                
                // 角色名字及等级
                m_LblRoleName.text = string.Format("{0}    {1}", info.m_strName, strLv);

                // 公会
                string strDGName = "";
                // A null or empty group name is shown as the localized "no group" text.
                if(!string.IsNullOrEmpty(info.m_strDanceGroupName))
                {
                    strDGName = info.m_strDanceGroupName;
                }
                else
                {
                    strDGName = Localization.Get("All_NoGroup");
                }
                
                // 星座
                string strConstell = Localization.Get("All_Constell_" + info.m_nConstellation.ToString());

                // 年龄
                string strAge = "";
                // The age is the current server year minus the first four characters of the
                // birthday read as a year. Month and day are ignored, and an empty birthday shows
                // the placeholder "XXX".
                if(!"".Equals(info.m_strBirthDay))
                {
                    strAge = string.Format(Localization.Get("All_PlayerAge"), CSingleton<ClientPlayer>.Singleton.CurDtServerTime.Year - Int32.Parse(info.m_strBirthDay.Substring(0,4)));   // 2014-05-14
                }
                else
                {
                    strAge = "XXX";
                }
                

                m_LblDGName.text = string.Format("{0}    {1}    {2}", strDGName, strConstell, strAge);

                
                // 图标
                ClearTxIcon();
                // Any previous icon is released before a new one is created. The default icon name
                // comes from the role ID and sex, and the texture is set when loading finishes.
                m_IconElem = new MainImageAssetItem("RoleIcon/", CommonFunc.GetDefaultRoleIconName(info.m_nRoleID, (Sex_Type)info.m_nSex));
                m_IconElem.Load(delegate ()
                {
                    m_TexIcon.mainTexture = m_IconElem.TexObject;
                });

                cachedGameObject.SetActive(true);
            }
        }

        public void Hide()
        {
            ClearTxIcon();
            cachedGameObject.SetActive(false);
        }
        
        private void ClearTxIcon()
        {
            // 释放icon
            if (m_IconElem != null)
            {
                m_IconElem.Destroy();
                m_IconElem = null;
                m_TexIcon.mainTexture = null;
            }
        }

        void OnClickOpenRoleInfo(GameObject go)
        {
            if (null != m_wnd)
            {
                // Opens the info for the player last passed to ShowInfo.
                m_wnd.ShowRoleInfo(m_FindPlayerInfo.m_nRoleID);
            }
        }
    }
}
