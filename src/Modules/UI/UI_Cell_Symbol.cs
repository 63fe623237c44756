/*
 * Shows one symbol in a picker grid and, on click, broadcasts its #-wrapped text token through the
 * messenger for input fields to append. Show picks an animated or a static sprite from the
 * config's f_bGIF flag.
 */
using UnityEngine;

namespace Modules.UI
{
    public class UI_Cell_Symbol: MonoBehaviour
    {
        private GameObject m_Obj;
        private Transform  m_Tf;
        [SerializeField] private UISprite   m_Sprite;
        [SerializeField] private GameObject m_Lock;

        [SerializeField] private UISpriteAnimationExtend m_Anim;

        private string m_SymbolName;

        public GameObject cachedGameObject
        {
            get
            {
                if (m_Obj == null)
                {
                    m_Obj = gameObject;
                }

                return m_Obj;
            }
        }

        public Transform cachedTransform
        {
            get
            {
                if (m_Tf == null)
                {
                    m_Tf = transform;
                }

                return m_Tf;
            }
        }

        void Awake()
        {
            UIEventListener.Get(cachedGameObject).onClick = OnClickObj;
        }

        public void Show(int index, Item_t_symbol config, bool isZoom)
        {
            m_Anim.framesPerSecond = 2;
            m_Anim.loop            = true;

            string iconName = null;
            // Animated symbols take their frames from the prefix id/index/ at 2 frames per second
            // and start on frame 1, so config 3, index 4 shows sprite 3/4/1, while a static one
            // uses 3/4.
            if (config.f_bGIF == 1)
            {
                iconName = string.Format("{0}/{1}/", config.f_ID, index);
                m_Anim.enabled = true;
                m_Anim.namePrefix = iconName;
                m_Sprite.spriteName = iconName + "1";
            }
            else
            {
                iconName                = string.Format("{0}/{1}", config.f_ID, index);
                m_Anim.enabled      = false;
                m_Sprite.spriteName = iconName;
            }

            if (!isZoom)
                m_Sprite.MakePixelPerfect();

            // The token joins ID and index, so config 3 with index 4 gives #34#.
            m_SymbolName = string.Format("#{0}{1}#", config.f_ID, index);
            m_Lock.SetActive(false);
            cachedGameObject.SetActive(true);
        }

        public void Hide()
        {
            cachedGameObject.SetActive(false);
        }

        void OnClickObj(GameObject go)
        {
            // Show always hides the lock, so clicks are accepted for every cell shown through it.
            if (!m_Lock.activeSelf)
            {
                Common.Messenger.Messenger<string>.Broadcast("AddSymbolName", m_SymbolName);
            }
        }
    }
}
