using UnityEngine;

namespace Modules.UI
{
    /// <summary>
    /// The chat-bubble shop panel of the chat window; Show opens or closes it. Its close button
    /// hides it again.
    /// </summary>
    public class UI_BubbleShop : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_BtnClose;

        public bool Show
        {
            get { return gameObject.activeSelf; }
            set { gameObject.SetActive(value); }
        }

        private void Awake()
        {
            if (m_BtnClose != null)
            {
                UIEventListener.Get(m_BtnClose).onClick = go => Show = false;
            }
        }
    }
}
