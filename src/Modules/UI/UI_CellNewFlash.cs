/*
 * Displays one banner card and passes its button clicks to an owner that implements IHandler.
 * Awake wires the close, go and URL buttons. Init then binds the owner and a banner config and
 * shows only the controls that config supports. Hide clears the texture and destroys the card. The
 * owner decides what each click does; with no handler bound, clicks are ignored.
 */
using UnityEngine;

namespace Modules.UI
{
    public class UI_CellNewFlash : UI_BaseWidget
    {
        public interface IHandler
        {
            void OnClickGoTo(UI_CellNewFlash w);
            void OnClickClose(UI_CellNewFlash w);
            void OnOpenURL(UI_CellNewFlash w);
        }

        private IHandler m_handler = null;

        private GameObject m_Obj = null;

        [SerializeField] private UITexture m_TxBg = null;
        [SerializeField] private UISprite m_BtnClose = null;
        [SerializeField] private TweenScale m_TsAnim = null;
        [SerializeField] private GameObject blueGoBtn;
        [SerializeField] private GameObject openURLBtn;
        [SerializeField] private GameObject titleBg;
        [SerializeField] private UILabel title;

        private Item_t_newsflash m_newsFlash;
        public Item_t_newsflash NewFlash
        {
            get { return m_newsFlash; }
        }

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

        public UI_CellNewFlash Instantiate(Transform parent)
        {
            return this.Instantiate<UI_CellNewFlash>(parent);
        }

        private void Awake()
        {
            UIEventListener.Get(m_BtnClose.cachedGameObject).onClick = OnCloseClick;
            UIEventListener.Get(blueGoBtn).onClick = OnGotoClick;
            UIEventListener.Get(openURLBtn).onClick = OnOpenURLClick;
        }

        /// <summary>
        /// Must run before the card is used, because the three click callbacks reach the owner only
        /// through the handler stored here.
        /// </summary>
        public void Init(IHandler handler, Item_t_newsflash newsFlash)
        {
            m_handler = handler;
            m_newsFlash = newsFlash;

            ClearTx();
            m_TxBg.mainTexture = newsFlash.tex2D;
            
            // The title strip appears only with non-empty advertising text, the go button only
            // when f_Link is non-zero, and the URL button only when a web page is set.
            titleBg.SetActive(!string.IsNullOrEmpty(newsFlash.f_AdvertisingText));
            title.text = newsFlash.f_AdvertisingText;
            bool showBlueBtnGo = newsFlash.f_Link != 0;
            blueGoBtn.SetActive(showBlueBtnGo);
            openURLBtn.SetActive(!string.IsNullOrEmpty(newsFlash.f_Webpage));
        }

        public void OnCloseClick(GameObject go)
        {
            if(m_handler != null)
            {
                m_handler.OnClickClose(this);
            }
        }

        public void OnGotoClick(GameObject go)
        {
            if(m_handler != null)
            {
                m_handler.OnClickGoTo(this);
            }
        }
        
        public void OnOpenURLClick(GameObject go)
        {
            if(m_handler != null)
            {
                m_handler.OnOpenURL(this);
            }
        }
        

        public void ClearTx()
        {
            m_TxBg.mainTexture = null;
        }

        public void ShowTsAnim()
        {
            m_TsAnim.PlayForward();
        }

        /// <summary>
        /// Clears the texture reference, then destroys the whole card object; the owner must drop
        /// its own reference, since the card cannot be used after this.
        /// </summary>
        public void Hide()
        {
            ClearTx();
            Destroy(cachedGameObject);
        }
    }
}
