/*
 * Confirmation panel for recycling a blind box. Show stores the box id, picks the currency icon,
 * fills in the two tip labels and the recovery price, and makes the panel visible. The close and
 * cancel buttons hide the panel, and OK sends ClientBlindBox a destroy request for the stored id.
 */
using Common;
using UnityEngine;
using ClientData;
using JallaRa.Network.Utility;

namespace Modules.UI
{

    public class UI_RecoveryBlindBoxCtrl : MonoBehaviour
    {
        [SerializeField]
        private UISprite m_CloseBtn;
        [SerializeField]
        private UILabel m_LabelTips1;
        [SerializeField]
        private UILabel m_LabelTips2;
        [SerializeField]
        private UILabel m_LabelRecoveryPrice;
        [SerializeField]
        private UISprite m_CurrencyType;
        [SerializeField]
        private UISprite m_OKBtn;
        [SerializeField]
        private UISprite m_CancelBtn;

        private GameObject m_Obj;
        private uint       m_nID;

        /// <summary>
        /// Caches the gameObject on first access and returns that cached reference after that.
        /// </summary>
        public GameObject cachedGameObject
        {
            get
            {
                if (null == m_Obj)
                {
                    m_Obj = gameObject;
                }
                return m_Obj;
            }
        }

        // Use this for initialization
        public void Start()
        {
            // Handlers are attached in Start, which runs when the panel first becomes active, so
            // the buttons are wired once Show activates the object.
            UIEventListener.Get(m_CloseBtn.cachedGameObject).onClick = ClickClose;
            UIEventListener.Get(m_CancelBtn.cachedGameObject).onClick = ClickClose;
            UIEventListener.Get(m_OKBtn.cachedGameObject).onClick     = ClickOk;
        }

        public void Show(uint id, ClientData.MallCurrencyType CurrencyType, uint Price)
        {
            m_nID = id;
            // Only gem, pt and gold change the sprite. For any other currency type the icon keeps
            // the sprite it already showed.
            if (CurrencyType == ClientData.MallCurrencyType.MallCurrencyType_Gem)
            {
                m_CurrencyType.spriteName = "new/gem";
            }

            if (CurrencyType == ClientData.MallCurrencyType.MallCurrencyType_Pt)
            {
                m_CurrencyType.spriteName = "new/pt";
            }

            if (CurrencyType == ClientData.MallCurrencyType.MallCurrencyType_Gold)
            {
                m_CurrencyType.spriteName = "new/gold";
            }

            m_LabelTips1.text        = Localization.Get("回收此盲盒将得到:");
            m_LabelTips2.text        = Localization.Get("打开的盲盒如不存入背包，则无法领取图鉴奖励，将不计入系列徽章获得进度，您是否确定回收?");
            m_LabelRecoveryPrice.text = Price.ToString();

            cachedGameObject.SetActive(true);
        }

        public void Hide()
        {
            cachedGameObject.SetActive(false);
        }

        public void ClickClose(GameObject go)
        {
            cachedGameObject.SetActive(false);
        }

        public void ClickOk(GameObject go)
        {
            // OK passes the id stored by the latest Show and does not hide the panel itself.
            CSingleton<ClientData.ClientBlindBox>.Singleton.SendMsg_DestroyBlindBox(m_nID, true);
        }

    }
}
