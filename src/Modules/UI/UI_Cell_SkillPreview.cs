/*
 * Makes a button that switches a skill preview window to the skill type set on this cell in the
 * inspector; OnShow activates the cell and records the window that the click reports to.
 */
using ClientData;
using UnityEngine;

namespace Modules.UI
{
    public class UI_Cell_SkillPreview : MonoBehaviour
    {
        [SerializeField]
        private eSpiritSkillType skillType;
        [SerializeField]
        private GameObject btnClick;

        private GameObject m_Obj = null;
        public GameObject cachedGameObject
        {
            get
            {
                if( m_Obj == null )
                {
                    m_Obj = gameObject;
                }
                return m_Obj;
            }
        }

        UI_SpiritSkillPreviewWnd previewWnd;

        void Awake()
        {
            UIEventListener.Get(btnClick).onClick = OnClickSkill;
        }

        public void OnShow( UI_SpiritSkillPreviewWnd wnd )
        {
            cachedGameObject.SetActive( true );
            previewWnd = wnd;
        }

        void OnClickSkill( GameObject go )
        {
            // previewWnd is set only by OnShow, so a click before the first OnShow has no window
            // to call.
            previewWnd.ChangeSkill( skillType );
        }

    }
}
