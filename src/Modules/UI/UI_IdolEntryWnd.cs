/*
 * Runs the idol group entry screen. Showing it loads a background once and reads the group
 * creation price from system config entry 121; hiding it releases that background. The create
 * button splits the price between Pt and gems using the player's current balances, then opens a
 * naming dialog. Confirming checks the name, compares balances with that split and sends a create
 * request. Group list, create and join results arrive as Messenger events, and a successful create
 * opens the combination window over the world screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using Common;
using Common.Messenger;
using JallaRa.Network.Utility;
using ClientData;

namespace Modules.UI
{
    public class UI_IdolEntryWnd : UIWndBase
    {
        // Start 创建偶像聚落花费
        [SerializeField]
        private GameObject m_gem;
        [SerializeField]
        private UILabel m_labelCreatePriceGem;
        [SerializeField]
        private GameObject m_pt;
        [SerializeField]
        private UILabel m_labelCreatePricePt;
        // End 创建偶像聚落花费

        /* 输入昵称时，限制长度为12，并提示，判断是否含有敏感词，提示敏感词 */
        private int m_groupNameLengthLimit = 12;
        /// <summary>
        /// Filled by the sensitive word check in CheckNickName and inserted into its warning tip.
        /// </summary>
        private string m_sensitiveWords = "";

        /* 创建偶像聚落背景参数 */
        MainImageAssetItem m_bgAssetItem = null;
        /// <summary>
        /// Full creation price read from config on each show. The two fields below hold the split
        /// that the open dialog displays and that the confirm button checks.
        /// </summary>
        uint m_createGroupPtPrice = 0;
        uint m_createGroupNeedPtPrice = 0;
        uint m_createGroupNeedGemPrice = 0;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_idol_entry;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_btnBack).onClick = OnClickGoBack;
            UIEventListener.Get(m_btnDialogClose).onClick = OnClickCloseDialog;
            UIEventListener.Get(m_btnDialogCancel).onClick = OnClickCloseDialog;
            UIEventListener.Get(m_btnCreate).onClick = OnClickCreateDialog;
            UIEventListener.Get(m_btnShowGroupList).onClick = OnClickGetGroupList;
            UIEventListener.Get(m_btnDialogConfirm).onClick = OnClickDialogConfirm;
            UIEventListener.Get(BtnHelp).onClick = OnHelpClick;
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // Each key and handler here must match its RemoveListener call in RemoveMessage, or
            // the pair will not cancel out.
            Messenger<ushort, List<IdolGroupListInfo>>.AddListener("msg_idolGetGroupListFinish", ShowGroupListWnd);
            Messenger<uint>.AddListener("msg_idolCreateGroupFinish", OnCreateGroupFinish);
            Messenger.AddListener("msg_idolJoinApplyGroupFinish", OnJoinApplyGroupFinish);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<ushort, List<IdolGroupListInfo>>.RemoveListener("msg_idolGetGroupListFinish", ShowGroupListWnd);
            Messenger<uint>.RemoveListener("msg_idolCreateGroupFinish", OnCreateGroupFinish);
            Messenger.RemoveListener("msg_idolJoinApplyGroupFinish", OnJoinApplyGroupFinish);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // The background loads only while no asset item exists, so repeated shows reuse it
            // until OnHideWnd destroys and nulls it.
            if (m_bgAssetItem == null)
            {
                m_bgAssetItem = new MainImageAssetItem("UI_BG/", "BG_Common", true);
                m_bgAssetItem.Load(delegate
                {
                    m_panelBG.mainTexture = m_bgAssetItem.TexObject;
                });
            }

            /* 获取创建偶像聚落ID为121的星种数 */
            var conf = Config_t_system_config.Singleton.GetConfig(121);
            // Re-read on every show, before the create dialog can use it. uint.Parse throws if
            // f_value is not a plain unsigned number.
            m_createGroupPtPrice = uint.Parse(conf.f_value);
        }

        /* 关闭时清除UI界面背景 */
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            if (m_bgAssetItem != null)
            {
                m_panelBG.mainTexture = null;
                m_bgAssetItem.Destroy();
                // Nulling the field lets the next OnShowWnd load the background again.
                m_bgAssetItem = null;
            }
        }

        #region UI callback

        void OnClickGoBack(GameObject go)
        {
            Close();
        }

        /* 显示创建聚落界面 */
        void OnClickCreateDialog(GameObject go)
        {
            // With enough Pt the whole price is paid in Pt, so the gem widget is hidden and the Pt
            // widget moves to the centre slot.
            if (CSingleton<ClientPlayer>.Singleton.RoleInfo.PtCount >= m_createGroupPtPrice)
            {
                m_gem.SetActive(false);
                m_pt.transform.localPosition = new Vector3(-30f, -55f, 0);
                m_createGroupNeedGemPrice = 0;
                m_createGroupNeedPtPrice = m_createGroupPtPrice;
            }
            else
            {
                // Otherwise all current Pt is spent and the rest is paid in gems at ten Pt per
                // gem, with the Pt credit rounded up. For a price of 500 and 123 Pt, ceil(12.3) =
                // 13, so 500 / 10 - 13 = 37 gems. The price division is integer division, so a
                // price of 505 also gives 50 before the subtraction.
                m_createGroupNeedPtPrice = CSingleton<ClientPlayer>.Singleton.RoleInfo.PtCount;
                uint needGemByPt = (uint)Mathf.CeilToInt(m_createGroupNeedPtPrice / 10f);
                m_createGroupNeedGemPrice = m_createGroupPtPrice / 10u - needGemByPt;
                // With enough gems both widgets show side by side; otherwise the gem widget is
                // hidden and the displayed Pt need is reset to the full price.
                if (CSingleton<ClientPlayer>.Singleton.RoleInfo.GemCount >= m_createGroupNeedGemPrice)
                {
                    m_gem.SetActive(true);
                    m_pt.SetActive(true);
                    m_gem.transform.localPosition = new Vector3(-90f, -55f, 0);
                    m_pt.transform.localPosition = new Vector3(30f, -55f, 0);
                }
                else
                {
                    m_gem.SetActive(false);
                    m_pt.transform.localPosition = new Vector3(-30f, -55f, 0);
                    m_createGroupNeedPtPrice = m_createGroupPtPrice;
                }
            }

            // The labels show the split just computed, and OnClickDialogConfirm checks these same
            // two fields instead of recalculating.
            m_labelCreatePricePt.text = m_createGroupNeedPtPrice.ToString();
            m_labelCreatePriceGem.text = m_createGroupNeedGemPrice.ToString();
            m_labelDialogTitle.text = Localization.Get("IdolCreateGroup");
            m_panelDialog.SetActive(true);
        }

        /* 点击获取聚落列表 */
        void OnClickGetGroupList(GameObject go)
        {
            // 设置传入聚落列表界面的参数
            CSingleton<ClientIdol>.Singleton.isIncludeMineWithGetGroup = true;
            // 获取聚落列表
            CSingleton<ClientIdol>.Singleton.SendMsgGetGroupList(0, EIdolGroupSearchType.EIdolGroupSearchType_All);
        }

        void OnClickCloseDialog(GameObject go)
        {
            m_panelDialog.SetActive(false);
        }

        void OnClickDialogConfirm(GameObject go)
        {
            // Leading and trailing spaces are removed before the length and sensitive word checks
            // run.
            string nickname = m_inputName.value.Trim();
            if (CheckNickName(nickname))
            {
                // Current balances are compared again at confirm time against the need values
                // stored when the dialog opened.
                if (CSingleton<ClientPlayer>.Singleton.RoleInfo.PtCount < m_createGroupNeedPtPrice || CSingleton<ClientPlayer>.Singleton.RoleInfo.GemCount < m_createGroupNeedGemPrice)
                {
                    UIMessageMgr.ShowMessageTipsById("MallReturn_20"); // 星种或宝石不足
                    return;
                }

                // The result comes back through msg_idolCreateGroupFinish to OnCreateGroupFinish.
                CSingleton<ClientIdol>.Singleton.SendMsgCreateGroup(nickname);
            }
        }

        /// <summary>
        /// 帮助界面
        /// </summary>
        /// <param name="go"></param>
        void OnHelpClick(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_help, UIFlag.ui_help, UIFlag.none, false, HelpType.Idle, UIFlag.none);
        }

        #endregion
        /// <summary>
        /// Handles msg_idolGetGroupListFinish, the reply to the page 0 request sent by
        /// OnClickGetGroupList. Only an empty or null first page stops with a tip; any later page
        /// opens the list window even with no entries.
        /// </summary>
        void ShowGroupListWnd(ushort pageNum, List<IdolGroupListInfo> list)
        {
            if (pageNum == 0)
            {
                if (list == null || list.Count == 0)
                {
                    UIMessageMgr.ShowMessageTipsById("IdolGroupListNull");
                    return;
                }
            }
            // 显示聚落列表界面
            UIManager.ShowUISync(UIFlag.ui_idol, UIFlag.ui_idol_grouplist, UIFlag.none, false, list);
        }

        void OnCreateGroupFinish(uint code)
        {
            m_panelDialog.SetActive(false);
            // A nonzero result code is itself used as the tip id, and zero means success.
            if (code > 0)
            {
                UIMessageMgr.ShowMessageTipsById(code.ToString());
            }
            else
            {
                UIMessageMgr.ShowMessageTipsById("IdolCreateGroupSuccess");
                // 聚落创建成功，打开聚落组合界面
                m_panelShelter.SetActive(true);
                // preWnd is set to the world screen, the same flag passed to ShowUISync as the
                // previous window.
                ExtendIdolCombinationWnd extCombinationWnd = new ExtendIdolCombinationWnd();
                extCombinationWnd.preWnd = UIFlag.ui_world;
                UIManager.ShowUISync(UIFlag.ui_idol, UIFlag.ui_idol_combination, UIFlag.ui_world, false, extCombinationWnd);
            }
        }

        void OnJoinApplyGroupFinish()
        {
            // Closes the entry screen once msg_idolJoinApplyGroupFinish arrives.
            Close();
        }

        /// <summary>
        /// 检查昵称是否合理
        /// </summary>
        /// <param name="nickName"></param>
        /// <returns></returns>
        bool CheckNickName(string nickName)
        {
            // 昵称非空
            if (string.IsNullOrEmpty(nickName))
            {
                // The checks run in the order empty, length, sensitive words; the first one that
                // fails shows its tip and returns false.
                UIMessageMgr.ShowMessageTipsById("IdolGroupNameNotNull");
                return false;
            }

            // 昵称不超过12个字符
            if (nickName.Length > m_groupNameLengthLimit)
            {
                UIMessageMgr.ShowMessageTipsById("IdolGroupNameOverLength");
                return false;
            }

            /* 检测昵称敏感词 */
            if (FilterSensitiveWords.IsContainSensitiveWords(ref nickName, out m_sensitiveWords))
            {
                // The ref argument only reaches this method's own parameter, so any change the
                // filter makes does not alter the name that OnClickDialogConfirm sends.
                UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("ContainSensitiveWords"), m_sensitiveWords));
                return false;
            }
            return true;
        }


        /* Start UI Widget */
        [SerializeField]
        private UITexture m_panelBG;
        [SerializeField]
        private GameObject m_btnBack;
        [SerializeField]
        private GameObject m_btnCreate;
        [SerializeField]
        private GameObject m_btnShowGroupList;

        /* 创建聚合界面：界面、标题、关闭按钮、输入框、确定按钮，取消按钮 */
        [SerializeField]
        private GameObject m_panelDialog;
        [SerializeField]
        private UILabel m_labelDialogTitle;
        [SerializeField]
        private GameObject m_btnDialogClose;
        [SerializeField]
        private UIInput m_inputName;
        [SerializeField]
        private GameObject m_btnDialogConfirm;
        [SerializeField]
        private GameObject m_btnDialogCancel;
        [SerializeField]
        private GameObject m_panelShelter;

        [SerializeField]
        private GameObject BtnHelp;
    }
}
