/*
 * Shows a blind-box preview panel by activating it, and hides it again when its close sprite is
 * clicked.
 */
using UnityEngine;

namespace Modules.UI
{
    public class UI_BlindBoxPreviewCtrl : MonoBehaviour
    {
        [SerializeField] private UISprite m_CloseBtn;
        public void Start()
        {
            UIEventListener.Get(m_CloseBtn.cachedGameObject).onClick = ClickClose;
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void ClickClose(GameObject go)
        {
            gameObject.SetActive(false);
        }
    }
}
