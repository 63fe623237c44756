/*
 * Shows the icon for one dance game mode. InitInfo stores the mode and loads the texture named
 * after it from "ModeIcon/", assigning it when loading finishes; Clear releases the asset and
 * empties the texture.
 */
using UnityEngine;
using Dance;
using Common;

namespace Modules.UI
{
    class RoomModeItem : MonoBehaviour
    {
        #region ui
        [SerializeField]
        private UITexture m_Tex;
        #endregion

        [HideInInspector]
        public eDanceGameMode m_DanceGameMode;

        private MainImageAssetItem m_IconElem;

        public void InitInfo(Dance.eDanceGameMode mode)
        {
            m_DanceGameMode = mode;
            m_IconElem = new MainImageAssetItem("ModeIcon/", mode.ToString(), false);
            if(null != m_IconElem)
            {
                m_IconElem.Load(()=>{
                    m_Tex.mainTexture = m_IconElem.TexObject;
                });
            }
        }

        void ClearTex()
        {
            // Does nothing once the asset has already been released.
            if(null != m_IconElem)
            {
                m_IconElem.Destroy();
                m_IconElem = null;
                m_Tex.mainTexture = null;
            }
        }

        public void Clear()
        {
            ClearTex();
        }
    }
}
