/*
 * Each time the owning UIDataCell raises ElementChanged, the container sprite is stretched around
 * this transform with UIMath.StretchSprite, using either the sprite's padding or a fixed border.
 */
using UnityEngine;

namespace Modules.UI
{
    public class UIDataAnchor : MonoBehaviour
    {
        [SerializeField]
        UIDataCell dataCell;
        
        [SerializeField]
        UISprite container;
        
        [SerializeField]
        bool autoPadding = true;

        [SerializeField]
        Vector4 border;
        
        [SerializeField]
        bool makePixelPerfect = true;

        Transform cacheTransform;

        void Awake()
        {
            // Without a container the component never subscribes, so HandleElementChanged never
            // runs.
            if (container == null) return;

            if (dataCell == null)
            {
                dataCell = NGUITools.FindInParents<UIDataCell>(gameObject);
            }
            if (dataCell != null)
            {
                dataCell.ElementChanged += HandleElementChanged;
            }
            cacheTransform = transform;
        }

        void HandleElementChanged()
        {
            // A disabled, fully transparent or zero-scaled container is skipped.
            if (container == null || !container.enabled || container.alpha == 0 || container.cachedTransform.lossyScale.x == 0 || container.cachedTransform.lossyScale.y == 0) return;
            UISpriteData sp = container.sprite;
            // The sprite's own padding is used only when autoPadding is on and sprite data exists;
            // otherwise the serialized border is used.
            Vector4 border = autoPadding && sp != null ? sp.padding : this.border;
            UIMath.StretchSprite(container, cacheTransform, border, makePixelPerfect);
        }
    }
}
