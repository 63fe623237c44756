/*
 * Shows one sticker in a sticker grid and, on click, broadcasts a text token for it through the
 * messenger so chat windows can insert or display it. Show sets the static sprite and the token
 * from the sticker group and its 1-based index, and leaves the frame animation off. IsGif, called
 * afterwards, turns the animation on only for the Gif type. The click handler chooses which
 * message to broadcast from the stored sticker type.
 */
using UnityEngine;

namespace Modules.UI
{
    public class UI_Cell_Sticker: MonoBehaviour
    {
        private GameObject m_Obj;
        private Transform  m_Tf;

        [SerializeField]
        private UISprite m_Sprite;

        [SerializeField]
        private GameObject m_Lock;

        [SerializeField] private UISpriteAnimationExtend m_Anim;

        private string m_StickerName;
        private uint   m_StickerType;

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
            UIEventListener.Get(cachedGameObject).onClick =  OnClickObj;
        }

        public void Show(int index, Item_t_sticker sticker, Item_t_sticker_details sticker_details, bool isZoom)
        {
            // Frames are looked up by the group ID prefix at 8 frames per second, and the
            // animation stays disabled until IsGif enables it.
            m_Anim.framesPerSecond = 8;
            m_Anim.loop            = true;
            m_Anim.snap            = false;
            m_Anim.namePrefix = sticker.f_GroupID.ToString();
            string iconName = sticker.f_GroupID.ToString() + "_" + index;

            m_Anim.enabled   = false;
            m_Sprite.spriteName = iconName;
            m_StickerType       = sticker_details.f_Type;

            // Outside zoom mode the sprite is resized to its native pixel size; zoomed cells keep
            // their layout size.
            if (!isZoom)
                m_Sprite.MakePixelPerfect();
            // Gif tokens are wrapped in ^ and Normal or NormalGif tokens in &, so group 5, index 2
            // gives ^52^ or &52&.
            if (sticker_details.f_Type == (int)eStickerType.Gif)
            {
                m_StickerName = string.Format("^{0}{1}^", sticker.f_GroupID, index);
            }

            if (sticker_details.f_Type == (int)eStickerType.Normal || sticker_details.f_Type == (int)eStickerType.NormalGif)
            {
                m_StickerName = string.Format("&{0}{1}&", sticker.f_GroupID, index);
            }
            m_Lock.SetActive(false);
            cachedGameObject.SetActive(true);
        }

        public void IsGif(Item_t_sticker_details sticker_details)
        {
            if (sticker_details.f_Type == (int)eStickerType.Gif)
            {
                m_Anim.enabled = true;
            }
        }

        public void Hide()
        {
            cachedGameObject.SetActive(false);
        }

        private void OnClickObj(GameObject go)
        {
            if (!m_Lock.activeSelf)
            {
                // Gif and NormalGif stickers go to the dynamic display message, and all other
                // types are appended as text.
                if (m_StickerType == (int)eStickerType.Gif ||  m_StickerType == (int)eStickerType.NormalGif)
                {
                    Common.Messenger.Messenger<string>.Broadcast("Str_ShowDynamicSticker", m_StickerName);
                }
                else
                {
                    Common.Messenger.Messenger<string>.Broadcast("AddStickerName", m_StickerName);
                }
                
            }
        }
    }
}
