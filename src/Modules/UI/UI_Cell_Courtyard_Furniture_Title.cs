/*
 * Shows one furniture category tab. InitInfo gives it a category byte and a single-or-suit flag
 * and loads the matching icon, a click broadcasts that pair, and RefreshInfo highlights the tab
 * when the given category equals its own.
 */
using UnityEngine;
using ClientData;
using Common.Messenger;
using Room;

namespace Modules.UI
{
    public class UI_Cell_Courtyard_Furniture_Title : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_Bg;
        [SerializeField]
        private GameObject m_Default;
        [SerializeField]
        private GameObject m_Mask;
        [SerializeField]
        private UITextureEx m_TextureEx;

        private byte m_Type;
        private bool m_IsSingle;

        // Use this for initialization
        void Start()
        {
            UIEventListener.Get(m_Bg).onClick = this.OnClickBtn;
        }

        private void OnClickBtn(GameObject go)
        {
            Messenger<int, bool>.Broadcast("str_OnFurnitureTitleClick", m_Type, m_IsSingle);
        }

        public void RefreshInfo(byte type)
        {
            bool selected = type == m_Type;
            m_Default.SetActive(!selected);
            m_Mask.SetActive(selected);
            // Selected tabs show the icon untinted and all others get a fixed tint.
            m_TextureEx.color = selected ? Color.white : new Color(103/255.0f,125/255.0f,212/255.0f);
        }

        public void InitInfo(byte type,bool isSingle)
        {
            m_IsSingle = isSingle;
            string suit = isSingle ? "" : "_suit";
            // For example, type 2 with isSingle false loads Furniture_suit_2, and with isSingle
            // true loads Furniture_2.
            string ico = string.Format("Furniture{0}_{1}", suit, type);
            m_TextureEx.SetMainTexture("Courtyard", ico);
            m_Type = type;
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
