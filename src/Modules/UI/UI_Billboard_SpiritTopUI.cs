/*
 * Shows a spirit's name tag over its model, keeping it in place through UIFollow3DPosition. Show
 * snaps the tag to its target, colours the name by the quality byte cast to eSpiritQuality, and
 * shows a wild tag only for wild spirits.
 */
using Common;
using ClientData;
using UnityEngine;

namespace Modules.UI
{
    public class UI_Billboard_SpiritTopUI : MonoBehaviour
    {
        [SerializeField]
        private UILabel lbl_Name;

        [SerializeField]
        private Transform effectRoot;
        [SerializeField] private UISprite spTag;
        /// <summary>
        /// Released and cleared in OnDestroy when set.
        /// </summary>
        private EffectAssetItem catchAsset;

        private GameObject m_Obj;
        public GameObject cachedGameObject
        {
            get
            {
                if (m_Obj == null)
                    m_Obj = base.gameObject;

                return m_Obj;
            }
        }

        private UIFollow3DPosition followPos;

        public UIFollow3DPosition FollowPos
        {
            get
            {
                if (null == followPos)
                {
                    followPos = cachedGameObject.GetComponent<UIFollow3DPosition>();
                    followPos.isAutoScale = true;
                }
                    
                return followPos;
            }
        }
        private void OnDestroy()
        {
            if (catchAsset != null)
            {
                catchAsset.Destroy();
                catchAsset = null;
            }
        }

        /// <summary>
        /// The tag is positioned before it is activated, so it does not appear at a stale spot.
        /// spTag follows isWild on every call, so reusing a tag for a tame spirit hides the marker.
        /// </summary>
        public void Show(string name,byte quality, bool isWild = false)
        {
            FollowPos.QuickUpdate();

            SpiritCommonDef.SetSpiritNameColor(lbl_Name,(eSpiritQuality)quality);
            lbl_Name.text = name;

            cachedGameObject.SetActive(true);
            spTag.cachedGameObject.SetActive(isWild);
        }

        public void SetTopUIShow(bool isShow)
        {
            cachedGameObject.SetActive(isShow);
        }

        public void Hide()
        {
            cachedGameObject.SetActive(false);
        }
    }
}
