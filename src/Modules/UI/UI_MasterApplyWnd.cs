/*
 * Shows an incoming join request and sends the player's accept or decline. The request is either
 * an application from a player or an invitation from a master. MasterApplyInfo carries one of the
 * two, and whether apply is null decides which fields OnShowWndEx reads and which reply ReplyApply
 * sends. Confirm and cancel both go through ReplyApply. The server's reply events then close the
 * window, and an invitation reply also opens UI_MasterInfoWnd once the player has a master.
 */
using ClientData;
using JallaRa;
using JallaRa.Network.Utility;
using UnityEngine;

namespace Modules.UI
{
    /// <summary>
    /// apply is checked first; when it is null, invite must be set or OnShowWndEx throws on
    /// invite.m_base.
    /// </summary>
    public class MasterApplyInfo
    {
        public MasterApply apply;
        public MasterInviteInfo invite;
    }

    /// <summary>
    /// 师门入门申请
    /// </summary>
    public class UI_MasterApplyWnd : UI_AutoSortDepthExBase
    {
        [SerializeField]
        UILabel titleContent;    // 标题行
        [SerializeField]
        HeadItem headItem;
        [SerializeField]
        UILabel labelLv;
        [SerializeField]
        UILabel labelName;
        [SerializeField]
        GameObject area;
        [SerializeField]
        UILabel labelArea;
        [SerializeField]
        UISprite spriteSex;
        [SerializeField]
        UILabel labelContent;
        [SerializeField]
        UIGrid gridTag;
        [SerializeField]
        GameObject cellTag;
        [SerializeField]
        GameObject objTimeTag;
        [SerializeField]
        UILabel labelTag;
        [SerializeField]
        GameObject gift;

        MasterApplyInfo applyInfo;

        public static void CreateUI(MasterApplyInfo applyInfo)
        {
            UIManager.ShowUISync(UIFlag.ui_master, UIFlag.ui_master_apply, UIFlag.none, false, applyInfo);
        }

        protected override UIFlag UIFlag => UIFlag.ui_master_apply;

        protected override void InitWndOnAwakeEx()
        {
            base.InitWndOnAwakeEx();
            // The handler reads applyInfo at click time. The gift object is shown only for
            // applications with a nonzero item id, so apply is always set whenever the gift can be
            // clicked.
            UIEventListener.Get(gift).onClick = delegate (GameObject go)
            {
                UI_ItemInfoWnd.Create(ClientItemData.CreateItem(applyInfo.apply.m_info.m_nItemID));
            };
        }

        public override void RegisterMessage()
        {
            // ReplyApplyRes answers an application and ReplyApprenticeRes answers an invitation;
            // RemoveMessage removes both.
            CSingleton<ClientMaster>.Singleton.ReplyApplyRes += OnMasterInfoRes;
            CSingleton<ClientMaster>.Singleton.ReplyApprenticeRes += ReplyApprenticeRes;
        }

        public override void RemoveMessage()
        {
            CSingleton<ClientMaster>.Singleton.ReplyApplyRes -= OnMasterInfoRes;
            CSingleton<ClientMaster>.Singleton.ReplyApprenticeRes -= ReplyApprenticeRes;
        }

        protected override void OnShowWndEx(UIWndData wndData)
        {
            applyInfo = (MasterApplyInfo)wndData.ExData;
            var isApplyInfo = applyInfo.apply != null;
            // Player details shared by both kinds come from the m_base record of whichever one is
            // set.
            var commInfo = isApplyInfo ? applyInfo.apply.m_base : applyInfo.invite.m_base;
            if (isApplyInfo)
                titleContent.text = string.Format(Localization.Get("收到来自{0}的入门申请"), commInfo.basePlayer.m_strName);
            else
                titleContent.text = string.Format(Localization.Get("收到来自师门{0}的入门邀请"), applyInfo.invite.m_strName);

            headItem.InitInfo(commInfo.basePlayer.m_nRoleID, (Sex_Type)commInfo.basePlayer.m_nSex, commInfo.basePlayer.m_nHeadFrame);
            labelLv.text = "Lv." + commInfo.basePlayer.m_nLev;
            labelName.text = commInfo.basePlayer.m_strName;

            uint nCity = commInfo.m_nCity;
            // When areas are hidden the label is set to an empty string and the config is not
            // read; a city with no area (0 when unset) also leaves it empty.
            bool isShow = Config_t_area.Singleton.IsShow();
            area.SetActive(isShow);
            Item_t_area areaConfig = isShow ? Config_t_area.Singleton.GetConfig(nCity) : null;
            labelArea.text = areaConfig != null ? areaConfig.f_AreaName : "";
            // The sprite name is built from the raw sex value, so a value of 1 gives Sex_1.
            spriteSex.spriteName = string.Format("Sex_{0}", commInfo.basePlayer.m_nSex);

            var tags = isApplyInfo ? applyInfo.apply.m_setTag : applyInfo.invite.m_base.m_setTag;
            // Tag cells from an earlier show are removed before the current tags are instantiated.
            for (int i = gridTag.transform.childCount - 1; i >= 0; i--)
            {
                var child = gridTag.transform.GetChild(i);
                // Skips the template cellTag so it stays available for Instantiate below.
                if (child.gameObject != cellTag && child.GetComponent<UI_Cell_Master_Tag>() != null)
                {
                    // Destroy is deferred to the end of the frame, so the old cell is detached
                    // first to keep it out of the Reposition call further down.
                    child.parent = null;
                    Destroy(child.gameObject);
                }
            }
            for (int i = 0, count = tags.Count; i < count; i++)
            {
                var item = Instantiate(cellTag, gridTag.transform).GetComponent<UI_Cell_Master_Tag>();
                var cfgTag = Config_t_master_tag.Singleton.GetConfig(tags[i]);
                item.Show(cfgTag);
            }
            // Moving the time tag under the grid lets Reposition lay it out together with the tag
            // cells.
            objTimeTag.transform.parent = gridTag.transform;
            var timeTagData = (EMasterApplyTimeTag)(isApplyInfo ? applyInfo.apply.m_nTimeTag : applyInfo.invite.m_base.m_nTimeTag);
            // The tag is visible only for values strictly between None and Max, though its label
            // text is set either way.
            objTimeTag.SetActive(timeTagData > EMasterApplyTimeTag.EMasterApplyTimeTag_None && timeTagData < EMasterApplyTimeTag.EMasterApplyTimeTag_Max);
            labelTag.text = UI_MasterSimpleInfoWnd.GetStrOnline(timeTagData);

            gridTag.Reposition();
            labelContent.text = isApplyInfo ? applyInfo.apply.m_strContent : applyInfo.invite.m_strContent;
            gift.SetActive(isApplyInfo && applyInfo.apply.m_info.m_nItemID != 0);
        }

        protected override void OnClickConfirm(GameObject go)
        {
            ReplyApply(true);
        }

        protected override void OnClickCancel(GameObject go)
        {
            ReplyApply(false);
        }

        /// <summary>
        /// An application is answered with the applicant's role id, and an invitation with the
        /// inviting master's id.
        /// </summary>
        void ReplyApply(bool agree)
        {
            if (applyInfo.apply != null)
                CSingleton<ClientMaster>.Singleton.SendMasterReplyApply(agree, applyInfo.apply.m_base.basePlayer.m_nRoleID);
            else
                CSingleton<ClientMaster>.Singleton.SendMasterReplyApprentice(agree, applyInfo.invite.m_nMasterID);
        }

        /// <summary>
        /// The MasterInfo argument is not used; any ReplyApplyRes closes the window.
        /// </summary>
        void OnMasterInfoRes(MasterInfo masterInfo)
        {
            Close();
        }

        void ReplyApprenticeRes()
        {
            // Opens the master info window only when the reply left the player with a master; the
            // window closes in every case.
            if (CSingleton<ClientMaster>.Singleton.HasMaster)
                UI_MasterInfoWnd.CreateUI(UIFlag.none);
            Close();
        }
    }
}
