/*
 * Shows one sticker cell inside a chat message. Show looks up the sticker group's config by
 * info.groupId, keeps its type, and names the sprite "groupId_id". Type 2 animates and type 3 is
 * static; both are 160 px and sit at a fixed offset. Any other type is a 54 px inline image placed
 * at info.pos. Hide only deactivates the cell, and GetStickerType lets the bubble find animated
 * stickers.
 */
using UnityEngine;
using Common;
using ClientData;

namespace Modules.UI
{
    /// <summary>
    /// 聊天窗表情
    /// </summary>
    public class UI_Cell_ChatSticker : MonoBehaviour
    {
        private GameObject m_Obj;
        private Transform m_Tf;
        [SerializeField]
        private UISprite m_Sprite;
        [SerializeField]
        private UISpriteAnimationExtend m_Anim;
        /// <summary>
        /// Config type of the last sticker shown; it is kept while the cell is hidden.
        /// </summary>
        private uint stickerType;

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
        /// 获取图片名
        /// </summary>
        /// <returns>图片名</returns>
        public string GetSpriteName()
        {
            return m_Sprite.spriteName;
        }

        public uint GetStickerType()
        {
            return stickerType;
        }

        /// <summary>
        /// 显示表情
        /// </summary>
        /// <param name="info"></param>
        public void Show(StickerInfo info,bool isWorld=false)
        {
            // The config is keyed by the sticker's group, not by its own id.
            Item_t_sticker_details cfg = Config_t_sticker_details.Singleton.GetConfig(info.groupId);
            stickerType = cfg.f_Type;
            string atlasName = null;
            // Animated sticker: it loops at 8 frames per second with frames prefixed by the id.
            // Group 3, id 7 starts on sprite "3_7" with prefix "7".
            if (cfg.f_Type == 2)//动态表情
            {
                atlasName = info.groupId.ToString()+"_"+info.id.ToString();
                m_Anim.framesPerSecond = 8;
                m_Anim.loop = true;
                m_Anim.namePrefix = info.id.ToString();
                m_Sprite.spriteName = atlasName;
                m_Sprite.height = 160;
                m_Sprite.width = 160;
                m_Anim.enabled = true;
                m_Anim.snap = false;
                // The fixed offset ignores info.pos; isWorld switches it to a second fixed offset.
                cachedTransform.localPosition = new Vector3(-140, -120, 0);
                if (isWorld)
                {
                    cachedTransform.localPosition = new Vector3(100, -160, 0);
                }
            }
            else if (cfg.f_Type == 3)  //图集表情
            {
                // Large static sticker: same name and size as type 2, but with the animation off.
                atlasName = info.groupId.ToString() + "_" + info.id.ToString();
                m_Anim.snap = false;
                m_Anim.enabled = false;
                m_Sprite.spriteName = atlasName;
                m_Sprite.height = 160;
                m_Sprite.width = 160;
                cachedTransform.localPosition = new Vector3(-140, -120, 0);
                if (isWorld)
                {
                    cachedTransform.localPosition = new Vector3(100, -160, 0);
                }
            }
            else
            {
                // Inline sticker: a 54 px image placed at info.pos from the text layout, so it
                // sits within the text.
                atlasName =  info.groupId.ToString() + "_" + info.id.ToString();
                m_Anim.snap = false;
                m_Anim.enabled = false;
                m_Anim.namePrefix = info.id.ToString();
                m_Sprite.spriteName = atlasName;
                m_Sprite.height = 54;
                m_Sprite.width = 54;
                cachedTransform.localPosition = info.pos;
            }
            cachedGameObject.SetActive(true);
        }

        /// <summary>
        /// 隐藏表情
        /// </summary>
        public void Hide()
        {
            cachedGameObject.SetActive(false);
        }
    }
}
