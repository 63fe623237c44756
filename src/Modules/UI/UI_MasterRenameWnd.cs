/*
 * Lets the player rename their master group for a gem cost. On show, the input's character limit
 * comes from ClientMaster.MasterNameLimit. The cost comes from the first row of the master
 * constant config and is colored by whether the player's gems cover it; the OnRefreshGem message
 * redraws it. Confirm checks the trimmed name for sensitive words, emptiness and length before the
 * currency check and the change request. The response only shows a success tip.
 */
using Common.Messenger;
using ClientData;
using JallaRa;
using JallaRa.Network.Utility;
using Modules.UI;
using UnityEngine;

namespace Modules.UI
{
    public class UI_MasterRenameWnd : UI_AutoSortDepthExBase
    {
        [SerializeField]
        private UIInput inputName;
        [SerializeField]
        private GameObject tips;
        [SerializeField]
        private UISprite costIcon;
        [SerializeField]
        private UILabel labelCost;

        private bool isMasterName;

        public static void CreateUI()
        {
            UIManager.ShowUISync(UIFlag.ui_master, UIFlag.ui_master_renamed);
        }

        protected override UIFlag UIFlag => UIFlag.ui_master_renamed;

        public override void RegisterMessage()
        {
            CSingleton<ClientMaster>.Singleton.ChangeInfoRes += ChangeNameRes;
            Messenger.AddListener("OnRefreshGem", OnRefreshGem);
        }

        public override void RemoveMessage()
        {
            CSingleton<ClientMaster>.Singleton.ChangeInfoRes -= ChangeNameRes;
            Messenger.RemoveListener("OnRefreshGem", OnRefreshGem);
        }

        protected override void OnShowWndEx(UIWndData wndData)
        {
            base.OnShowWndEx(wndData);
            inputName.characterLimit = CSingleton<ClientMaster>.Singleton.MasterNameLimit;
            RefreshCost();
        }

        private void RefreshCost()
        {
            // The cost is read from row 0 of the constant config, the same value the confirm check
            // uses.
            uint costNum = Config_t_master_constant.Singleton.Array[0].f_ChangeMasterName;
            labelCost.text = costNum.ToString();
            // Example: a cost of 100 with 80 gems turns the label red; 100 or more gems keeps the
            // blue tint.
            bool canCost = CSingleton<ClientPlayer>.Singleton.RoleInfo.GemCount >= costNum;
            labelCost.color = canCost ? new UnityEngine.Color(0.3019608f, 0.40392157f, 0.7921569f) : UnityEngine.Color.red;
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }
        protected override void OnClickConfirm(GameObject go)
        {
            string word = "";
            string input = inputName.value.Trim();
            // The filter takes the trimmed text by ref and reports a matched word, which is put
            // into the tip.
            if (FilterSensitiveWords.IsContainSensitiveWords(ref input, out word))
            {
                UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("ContainSensitiveWords"), word));
                return;
            }
            if (string.IsNullOrEmpty(input))
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("师门名字不能为空"));
                return;
            }
            // A name that is too long gets a modal OK box rather than a passing tip.
            if (input.Length > CSingleton<ClientMaster>.Singleton.MasterNameLimit)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("师门名字过长"));
                return;
            }
            // The change request is sent only when this currency check returns true.
            if(CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnoughAndTurnBuy(MallCurrencyType.MallCurrencyType_Gem, Config_t_master_constant.Singleton.Array[0].f_ChangeMasterName))
            {
                CSingleton<ClientMaster>.Singleton.SendMasterChangeInfo(EMasterChangeInfoType.EMasterChangeInfoType_Name, inputName.value.Trim());
            }
        }

        private void ChangeNameRes(bool isChangeName)
        {
            // The window stays open after success, and the bool argument isn't read.
            UIMessageMgr.ShowMessageTips(Localization.Get("更改成功"));
        }

        private void OnRefreshGem()
        {
            RefreshCost();
        }
    }
}
