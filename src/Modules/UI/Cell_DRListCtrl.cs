/*
 * Shows one dance group in the hall list and routes apply, cancel and info clicks. InitInfo stores
 * the group and looks up the list window once. It then works out the member cap from the group's
 * level and shows either the apply or the cancel button, based on the group's can-apply flag.
 * Apply and cancel requests go through UI_DanceRegimentListWnd. Its replies come back through
 * ApplyRes and CancelApplyRes, which flip the buttons only when the id matches this row's group.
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
	/// 舞团大厅列表 item
	/// </summary>
	public class Cell_DRListCtrl : MonoBehaviour
    {

        [SerializeField]
        UILabel rankLbl;

        [SerializeField]
        UISprite iconSpr;

        [SerializeField]
        UILabel nameLbl;

        [SerializeField]
        UILabel levelLbl;

        [SerializeField]
        UILabel countLbl;

        [SerializeField]
        UILabel needLvLbl;

        [SerializeField]
        UILabel hostNameLbl;

        [SerializeField]
        GameObject applyBtn;

        [SerializeField]
        GameObject cancelAppltBtn;

        [SerializeField]
        GameObject infoBtn;

        private GameObject mGameObject;
        private UI_DanceRegimentListWnd wnd;


        private DanceGroupListInfo CurrData;

        /// <summary>
        /// Member cap for the group's level. InitInfo sets it, and both the count label and the
        /// full check use it.
        /// </summary>
        private uint CurrMaxTotalCount;

        //显示上控制的GameObject
        public GameObject CachedGameObject
        {
            get
            {
                if (null == mGameObject)
                {
                    mGameObject = gameObject;
                }
                return mGameObject;
            }
        }

        private void Awake()
        {
            UIEventListener.Get(infoBtn).onClick = ClickInfoBtn;
            // The apply and cancel buttons are optional in the prefab. The info button is
            // required.
            if (null != applyBtn)
                UIEventListener.Get(applyBtn).onClick = ClickApplyBtn;
            if (null != cancelAppltBtn)
                UIEventListener.Get(cancelAppltBtn).onClick = ClickCancelApplyBtn;
        }

        void ClickInfoBtn(GameObject go)
        {
            if (CurrData != null)
            {
                UIManager.ShowUISync(UIFlag.ui_dance_regiment, UIFlag.ui_dg_info, UIFlag.none,
                    false, CurrData);
            }
        }

        void ClickApplyBtn(GameObject go)
        {
            if (CurrData != null)
            {
                // The checks run in order: full, level, then apply limit. For example, 30 members
                // against a cap of 30 stops at the first tip.
                if (CurrData.m_nMemberCount >= CurrMaxTotalCount)
                {
                    UIMessageMgr.ShowMessageTipsById("DanceGroup_MemberFull");
                    return;
                }

                if (CSingleton<ClientPlayer>.Singleton.RoleInfo.Level < CurrData.m_nApplyLevel)
                {
                    UIMessageMgr.ShowMessageTipsById("DanceGroup_NotEnoughApplyLv");
                    return;
                }

                if (!CSingleton<ClientDanceRegiment>.Singleton.CanApply)
                {
                    UIMessageMgr.ShowMessageTipsById("DanceGroup_ApplyLimit");
                    return;
                }

                // If the list window was not found, the click passes every check but sends
                // nothing.
                if (null != wnd)
                {
                    wnd.ApplyDanceGroup(CurrData);
                }
            }
        }

        void ClickCancelApplyBtn(GameObject go)
        {
            if (CurrData != null)
            {
                if (null != wnd)
                {
                    wnd.CancelDanceGroup(CurrData);
                }
            }
        }

        public void InitInfo(DanceGroupListInfo data, int ranking)
        {
            if (data != null)
            {
                if (null == wnd)
                {
                    // Looked up once and kept for the life of this cell.
                    wnd = UIManager.GetUIWnd(UIFlag.ui_dance_regiment_list) as UI_DanceRegimentListWnd;
                }

                CurrData = data;
                rankLbl.text = ranking.ToString();

                nameLbl.text = data.m_strName;

                levelLbl.text = data.m_nLevel.ToString();

                CurrMaxTotalCount = CSingleton<ClientDanceRegiment>.Singleton.GetMemberCountUpperLimitByLevel(data.m_nLevel);

                // Shows members over cap, for example 12/30.
                countLbl.text = string.Format("{0}/{1}", data.m_nMemberCount.ToString(), CurrMaxTotalCount.ToString());

                needLvLbl.text = data.m_nApplyLevel.ToString();
                string tempName = "";

                tempName = data.m_strLeaderName;
                hostNameLbl.text = tempName;

                SetBtnState(data.m_bCanApply);

                Show();
            }
        }

        /// <summary>
        /// When both buttons exist, exactly one of them is visible.
        /// </summary>
        void SetBtnState(bool canApply)
        {
            if (null != applyBtn)
            {
                applyBtn.SetActive(canApply);
            }
            if (null != cancelAppltBtn)
            {
                cancelAppltBtn.SetActive(!canApply);
            }
        }

        //申请舞团 收到返回 更新list
        public void ApplyRes(uint id)
        {
            // Every row can receive the reply, but only the row showing that group changes.
            if (CurrData != null && id == CurrData.m_nDanceGroupID)
            {
                SetBtnState(false);
            }
        }
        //取消申请舞团 收到返回 更新list
        public void CancelApplyRes(uint id)
        {
            if (CurrData != null && id == CurrData.m_nDanceGroupID)
            {
                SetBtnState(true);
            }
        }

        public void Show()
        {
            CachedGameObject.SetActive(true);
        }

        public void Hide()
        {
            CachedGameObject.SetActive(false);
        }
    }
}
