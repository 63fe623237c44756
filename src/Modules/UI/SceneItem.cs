/*
 * One entry in the dance scene grid. InitInfo stores the scene id and loads the icon named by
 * f_Icon from "DanceRoomIcon/", assigning it when loading finishes; Clear releases the asset and
 * empties the texture.
 */
using UnityEngine;
using Common;

namespace Modules.UI
{
    class SceneItem : MonoBehaviour
    {
        #region ui
        [SerializeField]
        private UITexture m_Tex;
        #endregion
        [HideInInspector]
        public uint m_RoomId;

        private MainImageAssetItem m_IconElem;

        public void InitInfo( Item_t_scene config )
        {
            // RoomContentGrid reads this id to track the centred scene.
            m_RoomId = config.f_SceneID;
            m_IconElem = new MainImageAssetItem("DanceRoomIcon/", config.f_Icon, false);
            if(null != m_IconElem)
            {
                m_IconElem.Load(()=>{
                    m_Tex.mainTexture = m_IconElem.TexObject;
                });
            }
        }

        void ClearTex()
        {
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
