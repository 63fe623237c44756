/*
 * Shows one inline symbol inside chat text. Show looks up the symbol's config by info.id and
 * builds the sprite name from id and num. It animates the symbol when the config's f_bGIF is 1,
 * otherwise shows one frame at native size, and places it at info.pos. Hide only deactivates the
 * cell for reuse.
 */
using UnityEngine;
using ClientData;

namespace Modules.UI
{
    /// <summary>
    /// 聊天窗格言
    /// </summary>
    public class UI_Cell_ChatSymbol : MonoBehaviour
    {
        private GameObject m_Obj;
        private Transform m_Tf;
        [SerializeField]
        private UISprite m_Sprite;
        [SerializeField]
        private UISpriteAnimationExtend m_Anim;

        /// <summary>
        /// 缓存游戏物体
        /// </summary>
        public GameObject cachedGameObject
        {
            get
            {
                // Caches the GameObject the first time it is read.
                if (m_Obj == null)
                {
                    m_Obj = this.gameObject;
                }
                return m_Obj;
            }
        }

        /// <summary>
        /// 缓存Transform
        /// </summary>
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

        /// <summary>
        /// 显示格言
        /// </summary>
        public void Show(SymbolInfo info)
        {
            // Speed and loop are set every time but only take effect when the animation is enabled
            // below.
            m_Anim.framesPerSecond = 2;
            m_Anim.loop = true;
            Item_t_symbol cfg = Config_t_symbol.Singleton.GetConfig(info.id);
            string atlasName = null;
            if (cfg.f_bGIF == 1)
            {
                // Animated symbol: id 12, num 3 gives prefix "12/3/" and starts on sprite
                // "12/3/1".
                atlasName =  string.Format("{0}/{1}/", info.id, info.num);
                m_Anim.enabled = true;
                m_Anim.namePrefix = atlasName;
                m_Sprite.spriteName = atlasName+"1";
            }
            else
            {
                // Static symbol: id 12, num 3 gives sprite "12/3", resized to its native size.
                atlasName = string.Format("{0}/{1}", info.id, info.num);
                m_Anim.enabled = false;
                m_Sprite.spriteName = atlasName;
                m_Sprite.MakePixelPerfect();
            }
            // info.pos comes from the text layout, in the space of the label the cell is parented
            // to.
            cachedTransform.localPosition = info.pos;
            cachedGameObject.SetActive(true);
        }

        /// <summary>
        /// 隐藏格言
        /// </summary>
        public void Hide()
        {
            cachedGameObject.SetActive(false);
        }
    }
}
