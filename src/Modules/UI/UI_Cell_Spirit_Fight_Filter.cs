/*
 * One filter tab. Show stores the id, key, label, lock state and callback, and a click calls the
 * callback with (id, key). SetState highlights the tab when the given key equals this tab's id.
 * Sort gives 1 for open tabs and -1 for locked ones.
 */
using UnityEngine;

namespace Modules.UI
{
    public class UI_Cell_Spirit_Fight_Filter : MonoBehaviour
    {
        [SerializeField]
        UISprite m_BtnSprite;

        [SerializeField]
        GameObject m_Select;
        [SerializeField]
        UILabel m_LblFilter;
        [SerializeField]
        UISprite m_SpriteLock;

        [SerializeField]
        GameObject m_Arror;

        public int Sort { get { return sort; } }

        uint key;
        uint m_ID;
        int sort;
        System.Action<uint, uint> m_Act;
        void Awake()
        {
            UIEventListener.Get(m_BtnSprite.gameObject).onClick = OnClickSelect;
        }

        void OnClickSelect(GameObject go)
        {
            if (m_Act != null)
                m_Act(m_ID, key);
        }

        public void Show(uint id,uint key,string filterName,bool isOpen,System.Action<uint,uint> act)
        {
            this.key = key;
            m_ID = id;
            // Sort has only the two values, 1 when open and -1 when locked.
            sort = isOpen ? 1 : -1;
            m_LblFilter.text = filterName;
            m_SpriteLock.gameObject.SetActive(!isOpen);

            m_Act = act;
        }

        public void SetState(uint key)
        {
            // Compares against m_ID, not the stored key, so callers pass the selected tab's id
            // here.
            var isShow = m_ID == key;
            m_Select.SetActive(isShow);
            m_BtnSprite.spriteName = isShow ? "bg_create_blue" : "bg_create_white";
            // The unselected text color is RGB 94, 118, 210 scaled to 0 to 1.
            m_LblFilter.color = isShow ? Color.white : new Color(94f / 255, 118f / 255, 210f / 255);
            // The arrow is optional and may be unassigned.
            if (m_Arror != null)
                m_Arror.SetActive(isShow);
        }
    }
}
