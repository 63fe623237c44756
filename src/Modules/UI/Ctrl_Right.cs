/*
 * Renders one entry of the dance group's post list: icon, name, level, member count against its
 * cap, and the names of the rights the post grants. An entry flagged as last is the add slot; it
 * shows an add button only to the group leader and is hidden entirely for others. Clicking the
 * background broadcasts the post id when the player may edit titles, and
 * RefreshItemStatusByTitleId then selects or unselects the entry. A selected entry reveals the
 * change and delete buttons. Change and add open the post editor with an update or add parameter,
 * and delete asks for confirmation, then has the base window remove the title.
 */
using System;
using UnityEngine;
using ClientData;
using JallaRa;
using JallaRa.Network.Utility;
using Common.Messenger;
using System.Text;


namespace Modules.UI
{
	public class Ctrl_Right : MonoBehaviour 
	{
        [SerializeField]
        private UISprite iconSpr;
        [SerializeField]
        private UILabel postLbl;
        [SerializeField]
        private UILabel levelLbl;
        [SerializeField]
        private UILabel memberCountLbl;
        [SerializeField]
        private UILabel rightContentLbl;
        [SerializeField]
        private GameObject changeDeleteBtnNode;
        [SerializeField]
        private GameObject changeBtn;
        [SerializeField]
        private GameObject deleteBtn;
        [SerializeField]
        private GameObject addPostBtn;
        [SerializeField]
        private UISprite itemBgSpr;

        private GameObject mObj;
        /// <summary>
        /// Looked up once from the UI manager on the first InitInfo call; delete does nothing while
        /// it is null.
        /// </summary>
        private UI_DGBaseWnd baseWnd;
        private RedefineDanceGroupTitle CurrData;
        private string selectSprName = "new/right_select";
        private string unselectSprName = "new/right_unselect";
        /// <summary>
        /// Copied from the title in InitInfo; the change, delete and background handlers all act on
        /// this id.
        /// </summary>
        private uint CurrTitleId;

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

        void Start()
        {
            UIEventListener.Get(changeBtn).onClick = ClickChangeBtn;
            UIEventListener.Get(deleteBtn).onClick = ClickDelteBtn;
            UIEventListener.Get(addPostBtn).onClick = ClickAddBtn;

            UIEventListener.Get(itemBgSpr.cachedGameObject).onClick = ClickItemBg;
        }

        private void ClickChangeBtn(GameObject go)
        {
            ParamAddTitle param = new ParamAddTitle();
            param.titleType = eTitleType.UpdateTitle;
            param.titleId = CurrTitleId;

            // The editor receives the current id with UpdateTitle, while the add button sends id 0
            // with AddTitle.
            UIManager.ShowUISync(UIFlag.ui_dance_regiment, UIFlag.ui_add_dg_post, UIFlag.none, false, param, UIFlag.none);
        }

        private void ClickDelteBtn(GameObject go)
        {
            // Removal runs only after the player confirms the box.
            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("DanceGroup_DeleteTitle"), delegate ()
            {
                if (null != baseWnd)
                {
                    baseWnd.RemoveTitle(CurrTitleId);
                }
            }, null, null);
        }

        private void ClickAddBtn(GameObject go)
        {
            ParamAddTitle param = new ParamAddTitle();
            param.titleType = eTitleType.AddTitle;
            param.titleId = 0;

            UIManager.ShowUISync(UIFlag.ui_dance_regiment, UIFlag.ui_add_dg_post, UIFlag.none, false, param, UIFlag.none);
        }

        private void ClickItemBg(GameObject go)
        {
            uint myRoleId = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
            // Clicks from players without the UpdateTitle right broadcast nothing.
            if (CSingleton<ClientDanceRegiment>.Singleton.HasRight(myRoleId, ePosJurisdiction.UpdateTitle))
            {
                Messenger<uint>.Broadcast("CurrClickRightItemId", CurrTitleId);
            }
        }

        private void SelcetItem()
        {
            CurrData.isSelect = true;
            itemBgSpr.spriteName = selectSprName;
            // Titles 1, 2 and 3 can be changed but not deleted, so the delete button is hidden for
            // them.
            deleteBtn.SetActive(CurrData.titleInfo.m_nID != 1u
                && CurrData.titleInfo.m_nID != 2u
                && CurrData.titleInfo.m_nID != 3u);
            changeDeleteBtnNode.SetActive(true);
        }

        private void UnSelectItem()
        {
            CurrData.isSelect = false;
            itemBgSpr.spriteName = unselectSprName;
            changeDeleteBtnNode.SetActive(false);

        }

        private void RefreshBtnStatus(RedefineDanceGroupTitle info)
        {            
            if (null != info)
            {
                if (true == info.isSelect)
                {
                    // A selected entry also becomes the regiment's current selected title.
                    CSingleton<ClientDanceRegiment>.Singleton.CurrSelectDanceGroupTitleInfo = info.titleInfo;
                    SelcetItem();
                }
                else
                {
                    UnSelectItem();
                }
            }       
        }

        public void RefreshItemStatusByTitleId(uint titleId)
        {
            // The add slot is never selected. Every other entry is selected when the id matches
            // and unselected otherwise.
            if (null != CurrData && false == CurrData.isLastItem)
            {
                CurrData.isSelect = titleId == CurrData.titleInfo.m_nID;
                RefreshBtnStatus(CurrData);
            }
        }

        private void SetAddBtnStatus()
        {
            if (null != CurrData)
            {
                if (true == CurrData.isLastItem)
                {
                    // The leader is found by comparing role ids, and only the leader sees the add
                    // button. For everyone else the background and the whole add slot are hidden.
                    bool isLeader = (CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID 
                        == CSingleton<ClientDanceRegiment>.Singleton.LeaderInfo.m_nRoleID);
                    addPostBtn.SetActive(isLeader);
                    itemBgSpr.cachedGameObject.SetActive(false == isLeader);
                    if (false == isLeader)
                    {
                        CachedGameObject.SetActive(false);
                    }
                }
                else
                {
                    addPostBtn.SetActive(false);
                    itemBgSpr.cachedGameObject.SetActive(true);
                }
            }
        }

        public void InitInfo(RedefineDanceGroupTitle info)
        {
            if (null == baseWnd)
            {
                baseWnd = UIManager.GetUIWnd(UIFlag.ui_dance_base) as UI_DGBaseWnd;
            }

            if (null != info)
            {
                CurrData = info;
                CurrTitleId = info.titleInfo.m_nID;

                DanceGroupTitle titleInfo = info.titleInfo;

                iconSpr.spriteName = string.Format("Icon/title_icon_{0}", info.titleInfo.m_nIcon.ToString());
                postLbl.text = titleInfo.m_strName;
                levelLbl.text = titleInfo.m_nLevel.ToString();

                // The current count is the number of members holding this title.
                int currMemberCount = CSingleton<ClientDanceRegiment>.Singleton.GetPostMemberListByTitleId(titleInfo.m_nID).Count;
                int maxMemberCount = 0;

                // The cap comes from the group's own title record. Without a record, title 1 is
                // capped at 1, titles 2 and 3 at TitleMemberUpperLimit, and any other title at 0.
                // The result is then clamped to TitleMemberUpperLimit: a record count of 50 with a
                // limit of 30 shows, for example, 12/30.
                DanceGroupTitle currTitle = CSingleton<ClientDanceRegiment>.Singleton.CurrDanceGroupInfo.GetTitleById(titleInfo.m_nID);
                if (null != currTitle)
                {
                    maxMemberCount = currTitle.m_nCount;
                }
                else if (info.titleInfo.m_nID == 1u)
                {
                    maxMemberCount = 1;
                }
                else if (info.titleInfo.m_nID == 2u
                    || info.titleInfo.m_nID == 3u)
                {
                    maxMemberCount = CSingleton<ClientDanceRegiment>.Singleton.TitleMemberUpperLimit;
                }

                if (maxMemberCount > CSingleton<ClientDanceRegiment>.Singleton.TitleMemberUpperLimit)
                {
                    maxMemberCount = CSingleton<ClientDanceRegiment>.Singleton.TitleMemberUpperLimit;
                }

                memberCountLbl.text = string.Format("{0}/{1}", currMemberCount.ToString(), maxMemberCount.ToString());

                StringBuilder rightNameList = new StringBuilder();

                // The rights value is written as a binary string and left-padded to seven digits,
                // so 5 becomes 0000101. Strings longer than seven digits are left as they are.
                string binaryStr = Convert.ToString((int)titleInfo.m_nRight, 2);//暂时7个bit位，以后扩展可以修改这里
                int offset = 7 - binaryStr.Length;
                if (offset > 0) {
                    for (int i =0;i<offset;i++)
                    {
                        binaryStr = "0" + binaryStr;
                    }
                }
                ePosJurisdiction pj = ePosJurisdiction.None;
                if (null != binaryStr)
                {
                    // Digits are read from the lowest bit upward while pj steps one past None each
                    // time. Bit 0 therefore maps to the first value after None, bit 1 to the next,
                    // and so on. For 0000101 the first and third values are named, each through a
                    // DanceGroup_Right_ key built from the enum's text. The add slot lists no
                    // rights.
                    for (int i = binaryStr.Length - 1; i >= 0; i--)
                    {
                        pj += 1;
                        if (int.Parse(binaryStr[i].ToString()) == 1 && !info.isLastItem)
                        {
                            rightNameList.Append(Localization.Get(string.Format("DanceGroup_Right_{0}", (pj.ToString()))) + " ");
                        }
                    }
                }
                rightContentLbl.text = rightNameList.ToString();

                // Selection is applied before activation. SetAddBtnStatus runs after
                // SetActive(true) so that hiding a non-leader's add slot is not undone.
                RefreshBtnStatus(info);

                CachedGameObject.SetActive(true);

                SetAddBtnStatus();
            }           
        }
    }
}
