/*
 * Shows the application sent to a master chosen from the list. The window shows the gold cost, the
 * player's own tags and online-time tag from ClientMaster, a text input and an optional gift.
 * CreateUI passes a MasterListInfo, which OnShowWndEx keeps while it resets the gift state.
 * Picking a gift opens the present window, and that window's callback stores the chosen presentId
 * here. Confirm checks the text and the gold before calling SendMasterApply, and the
 * MasterApplyRes event then shows a tip and closes the window.
 */
using System.Linq;
using ClientData;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    ///  申请师门详细
    /// </summary>
    public class UI_MasterApplicationWnd : UI_AutoSortDepthExBase
    {
        [SerializeField]
        UIInput input;
        [SerializeField]
        UILabel labelCost;
        [SerializeField]
        UISprite spriteIcon;
        [SerializeField]
        GameObject btnEnterGift;
        [SerializeField]
        GameObject showGift;
        [SerializeField]
        UIGrid tagGrid;
        [SerializeField]
        GameObject cellTag;
        [SerializeField]
        GameObject timeTag;
        [SerializeField]
        UILabel labelTimeTag;
        [SerializeField]
        TweenScale tweenScale;
        [SerializeField]
        TweenPosition tweenPosition;
        /// <summary>
        /// Id of the chosen present, with 0 meaning none; it is reset on every show and sent
        /// unchanged with the application.
        /// </summary>
        uint presentId;

        /// <summary>
        /// Set from the window data on show; only its m_nMasterID is used, as the target of the
        /// application.
        /// </summary>
        MasterListInfo masterListInfo;
        /// <summary>
        /// Cached from the inherited confirm button in InitWndOnAwakeEx so that OnInputChange can
        /// restyle the button on every keystroke.
        /// </summary>
        UISprite spConfirm;
        UILabel lblConfirm;

        public static void CreateUI(MasterListInfo masterInfo)
        {
            UIManager.ShowUISync(UIFlag.ui_master, UIFlag.ui_master_application, UIFlag.none, false, masterInfo);
        }

        protected override UIFlag UIFlag => UIFlag.ui_master_application;

        public override void RegisterMessage()
        {
            CSingleton<ClientMaster>.Singleton.MasterApplyRes += MasterApplyRes;
        }

        public override void RemoveMessage()
        {
            CSingleton<ClientMaster>.Singleton.MasterApplyRes -= MasterApplyRes;
        }

        protected override void InitWndOnAwakeEx()
        {
            spConfirm = btnConfirm.GetComponent<UISprite>();
            lblConfirm = btnConfirm.GetComponentInChildren<UILabel>();
            UIEventListener.Get(btnEnterGift).onClick = OnClickEnterGift;
            // Set replaces any delegates already on onChange rather than adding to them.
            EventDelegate.Set(input.onChange, OnInputChange);
        }

        protected override void OnShowWndEx(UIWndData wndData)
        {
            input.characterLimit = CSingleton<ClientMaster>.Singleton.MasterApplyLimit;
            input.defaultText = string.Format(Localization.Get("可输入字符最大数量为{0}"), CSingleton<ClientMaster>.Singleton.MasterApplyLimit);
            // A direct cast, so ExData of any other type throws InvalidCastException here.
            masterListInfo = (MasterListInfo)wndData.ExData;
            showGift.SetActive(false);
            presentId = 0;
            btnEnterGift.SetActive(true);
            spriteIcon.spriteName = CommonClass.GetCurrencySpriteName(MallCurrencyType.MallCurrencyType_Gold);
            // The cost shown comes from the first row of the constant table, the same value that
            // OnClickConfirm checks against the player's gold.
            labelCost.text = Config_t_master_constant.Singleton.Array[0].f_MasterMailCost.ToString();

            var listTag = CSingleton<ClientMaster>.Singleton.ListTag;
            // Tag cells from an earlier show are removed before the current ones are added.
            for (int i = tagGrid.transform.childCount - 1; i >= 0; i--)
            {
                var child = tagGrid.transform.GetChild(i);
                // The template cellTag itself is kept so it can still be cloned below.
                if (child.gameObject != cellTag && child.GetComponent<UI_Cell_Master_Tag>() != null)
                    NGUITools.Destroy(child.gameObject);
            }
            for (int i = 0, count = listTag.Count; i < count; i++)
            {
                var item = NGUITools.AddChild(tagGrid.gameObject, cellTag).GetComponent<UI_Cell_Master_Tag>();
                var cfgTag = Config_t_master_tag.Singleton.GetConfig(listTag[i]);
                item.Show(cfgTag);
            }
            // Moving the time tag under the grid lets Reposition lay it out together with the tag
            // cells.
            timeTag.transform.parent = tagGrid.transform;
            var timeTagData = (EMasterApplyTimeTag)CSingleton<ClientMaster>.Singleton.TimeTag;
            labelTimeTag.text = UI_MasterSimpleInfoWnd.GetStrOnline(timeTagData);

            tagGrid.Reposition();
            // Called once by hand so the confirm button style matches whatever text the input
            // still holds.
            OnInputChange();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            
        }

        /// <summary>
        /// Only changes the look of the confirm button: an empty input gives a black sprite with no
        /// outline. OnClickConfirm still rejects empty text on its own.
        /// </summary>
        void OnInputChange()
        {
            bool isEmpty = string.IsNullOrEmpty(input.value);
            spConfirm.color = isEmpty ? Color.black : Color.white;
            lblConfirm.effectStyle = isEmpty ? UILabel.Effect.None : UILabel.Effect.Outline8;
        }

        void OnClickEnterGift(GameObject go)
        {
            // The window's tweens play forward while the present window is open, and its callback
            // reverses them.
            tweenScale.PlayForward();
            tweenPosition.PlayForward();
            var presentContent = new UI_PresentGiftWnd.Content(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID, CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleName, (uint presentId) =>
            {
                this.presentId = presentId;
                // A nonzero pick hides the enter-gift button and shows the gift marker; a zero
                // pick only clears presentId.
                if (presentId != 0)
                {
                    var prn = Config_t_present.Singleton.Array.FirstOrDefault((s) => s.f_PresentId == presentId);
                    btnEnterGift.SetActive(false);
                    showGift.SetActive(true);
                }
                tweenScale.PlayReverse();
                tweenPosition.PlayReverse();
            });

            UIManager.ShowUISync(UIFlag.ui_personal_info_new, UIFlag.ui_present_gift, UIFlag.ui_master_application, false, presentContent);
        }

        protected override void OnClickConfirm(GameObject go)
        {
            if (string.IsNullOrEmpty(input.value))
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("内容不能为空的"));
                return;
            }

            string keys;
            string str = input.value;
            // The filter receives str by ref, and SendMasterApply sends str, not input.value.
            if (FilterSensitiveWords.IsContainSensitiveWords(ref str, out keys))
            {
                string msg = string.Format(Localization.Get("ContainSensitiveWords"), keys);
                UIMessageMgr.ShowMessageTips(msg);
                return;
            }

            uint mailCost = Config_t_master_constant.Singleton.Array[0].f_MasterMailCost;
            // The application is sent only when this returns true; otherwise nothing is sent from
            // here.
            if (CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnoughAndTurnBuy(MallCurrencyType.MallCurrencyType_Gold, mailCost, true))
            {
                CSingleton<ClientMaster>.Singleton.SendMasterApply(CSingleton<ClientMaster>.Singleton.ListTag, presentId, 1, masterListInfo.m_nMasterID, CSingleton<ClientMaster>.Singleton.TimeTag, str);
            }
        }

        void MasterApplyRes()
        {
            UIMessageMgr.ShowMessageTips(Localization.Get("申请成功"));
            Close();
        }
    }
}
