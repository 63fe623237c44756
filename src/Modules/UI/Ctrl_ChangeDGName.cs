/*
 * Rename dialog for the dance group, which charges a price taken from the sundry config. Start
 * shows that price. OK checks the currency, strips emoji and rejects empty or sensitive names,
 * then passes the name to the base dance window found in Awake. A successful OK does not hide the
 * dialog; Show and Hide toggle the cached game object.
 */
using UnityEngine;
using Common;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class Ctrl_ChangeDGName : MonoBehaviour
    {
        [SerializeField]
        private GameObject closeBtn;

        [SerializeField]
        private GameObject okBtn;

        [SerializeField]
        private GameObject cancelBtn;

        [SerializeField]
        private UIInput input;

        [SerializeField]
        private UILabel priceLbl;

        private UI_DGBaseWnd DanceGroupWnd;

        private GameObject Obj = null;

        public GameObject CachedGameObject
        {
            get
            {
                if (null == Obj)
                {
                    Obj = this.gameObject;
                }
                return Obj;
            }
        }

        private void Awake()
        {
            UIEventListener.Get(closeBtn).onClick = ClickCloseBtn;
            UIEventListener.Get(okBtn).onClick = ClickOkBtn;
            UIEventListener.Get(cancelBtn).onClick = ClickCancelBtn;

            if (null == DanceGroupWnd)
            {
                // Looks up the base dance window once; if it is not found, OK does nothing after
                // passing every check.
                DanceGroupWnd = UIManager.GetUIWnd(UIFlag.ui_dance_base) as UI_DGBaseWnd;
            }
        }

        private void Start()
        {
            var config = CommonFunc.GetSundryConfigByType(ClientData.SundryType.ChangeDRNamePrice);
            // A configured value of 100 is shown as x100.
            var costStr = string.Format("x{0}", config.f_Value);
            priceLbl.text = costStr;
        }

        private void ClickCloseBtn(GameObject go)
        {
            this.gameObject.SetActive(false);
        }

        private void ClickOkBtn(GameObject go)
        {
            var config = CommonFunc.GetSundryConfigByType(ClientData.SundryType.ChangeDRNamePrice);
            if(config != null)
            {
                uint costCount = 0;
                // The price is stored as a string; a value that does not parse as uint logs an
                // error and stops the rename.
                if(uint.TryParse(config.f_Value, out costCount))
                {
                    // The config's currency type is narrowed to byte before the cast to
                    // MallCurrencyType.
                    var currencyType = (ClientData.MallCurrencyType)(byte)config.f_CurrencyType;
                    // When funds are short this call returns false and the rename stops here.
                    if (!CSingleton<ClientData.ClientPlayer>.Singleton.CheckCurrencyEnoughAndTurnBuy(currencyType, costCount, false))
                    {
                        return;
                    }

                    string nameWithEmoji = input.value;
                    string noEmojiName = input.value;
                    // FilterEmoji writes the stripped text into noEmojiName, which starts as a
                    // copy of the input; the input value itself is only read.
                    CommonFunc.FilterEmoji(nameWithEmoji, ref noEmojiName);

                    // Input made only of emoji is empty after filtering and is refused like a
                    // blank name.
                    if (string.IsNullOrEmpty(noEmojiName))
                    {
                        UIMessageMgr.ShowMessageTipsById("DanceGroup_CreateName");
                        return;
                    }

                    string sensitiveWord;
                    // The sensitive-word check runs on the stripped name, which is what is sent.
                    if (FilterSensitiveWords.IsContainSensitiveWords(ref noEmojiName, out sensitiveWord))
                    {
                        UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("ContainSensitiveWords"), sensitiveWord));
                        return;
                    }

                    if (null != DanceGroupWnd)
                    {
                        DanceGroupWnd.DanceGroupRename(noEmojiName);
                    }
                }
                else
                {
                    Debug.LogError("string to int is error!!!");
                    return;
                }
            }
        }

        private void ClickCancelBtn(GameObject go)
        {
            Hide();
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
