/*
 * Creates a new master under a chosen name for a gem cost. The cost label turns red when the
 * player has too few gems, and it is refreshed on show and whenever the OnRefreshGem message
 * arrives. Confirm checks, in order: a non-empty trimmed name, sensitive words, the name length,
 * the player's level and the gem balance. Only then does it call SendMasterCreate, and the
 * MasterCreateRes event closes the window.
 */
using ClientData;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using System;
using Common.Messenger;

namespace Modules.UI
{
    public class UI_MasterCreateWnd : UI_AutoSortDepthExBase
    {
        [SerializeField]
        UIInput input;
        [SerializeField]
        UISprite icon;
        [SerializeField]
        UILabel labelIcon;

        public static void CreateUI()
        {
            UIManager.ShowUISync(UIFlag.ui_master, UIFlag.ui_master_create, UIFlag.none);
        }

        protected override UIFlag UIFlag => UIFlag.ui_master_create;

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            CSingleton<ClientMaster>.Singleton.MasterCreateRes += MasterCreateRes;
            // The string key must match the one the sender broadcasts; RemoveMessage removes the
            // same pair.
            Messenger.AddListener("OnRefreshGem", OnRefreshGem);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            CSingleton<ClientMaster>.Singleton.MasterCreateRes -= MasterCreateRes;
            Messenger.RemoveListener("OnRefreshGem", OnRefreshGem);
        }

        protected override void OnClickConfirm(GameObject go)
        {
            string keys;
            // Trimming first means a name made only of spaces counts as empty.
            string str = input.value.Trim();
            if (string.IsNullOrEmpty(str))
            {
                string nullStr = Localization.Get("师门名字不能为空");
                UIMessageMgr.ShowMessageTips(nullStr);
                return;
            }

            // SendMasterCreate re-reads and trims input.value, so any rewrite of str by the filter
            // affects only the length check below.
            if (FilterSensitiveWords.IsContainSensitiveWords(ref str, out keys))
            {
                string msg = string.Format(Localization.Get("ContainSensitiveWords"), keys);
                UIMessageMgr.ShowMessageBoxOnlyOK(msg);
                return;
            }
            // Length is counted after trimming; input.characterLimit caps typing at the same
            // limit.
            if (str.Length > CSingleton<ClientMaster>.Singleton.MasterNameLimit)
            {
                string nullStr = Localization.Get("师门名字过长");
                UIMessageMgr.ShowMessageBoxOnlyOK(nullStr);
                return;
            }

            // The minimum level and the cost both come from the first row of the constant table.
            Item_t_master_constant cfg = Config_t_master_constant.Singleton.Array[0];
            if (CSingleton<ClientPlayer>.Singleton.RoleInfo.Level < cfg.f_MasterMinLev)
            {
                string lack_level = string.Format(Localization.Get("等级不够，需要{0}级才能创建师门"), cfg.f_MasterMinLev);
                UIMessageMgr.ShowMessageBoxOnlyOK(lack_level);
                return;
            }
            uint masterCost = cfg.f_MasterCreateCost;
            // The create request is sent only when this returns true.
            if (CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnoughAndTurnBuy(MallCurrencyType.MallCurrencyType_Gem, masterCost, true))
            {
                CSingleton<ClientMaster>.Singleton.SendMasterCreate(input.value.Trim());
            }
        }

        protected override void OnShowWndEx(UIWndData wndData)
        {
            icon.spriteName = CommonClass.GetCurrencySpriteName(MallCurrencyType.MallCurrencyType_Gem);

            RefreshCost();

            input.characterLimit = CSingleton<ClientMaster>.Singleton.MasterNameLimit;
        }

        void RefreshCost()
        {
            uint cost = Config_t_master_constant.Singleton.Array[0].f_MasterCreateCost;
            labelIcon.text = cost.ToString();
            // For example, a cost of 100 with 99 gems turns the label red, while 100 gems keep it
            // white.
            bool enough = CSingleton<ClientPlayer>.Singleton.RoleInfo.GemCount >= cost;
            labelIcon.color = enough ? UnityEngine.Color.white : UnityEngine.Color.red;
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        void MasterCreateRes()
        {
            Close();
        }

        void OnRefreshGem()
        {
            RefreshCost();
        }
    }
}
