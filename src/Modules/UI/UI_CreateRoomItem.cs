/*
 * One grid item for a room scene. InitInfo stores the scene ID and starts loading the scene's icon
 * from the "CreateRoomIcon/" folder, and the texture is assigned when the load callback fires.
 * Clear destroys the loaded asset and empties the texture.
 */
using Common;
using UnityEngine;

namespace Modules.UI
{
    internal class UI_CreateRoomItem : MonoBehaviour
    {
        [SerializeField] private UITexture m_Tex;
        [HideInInspector] public uint m_SceneId;
        private MainImageAssetItem m_IconElem;

        public void InitInfo(Item_t_scene config)
        {
            m_SceneId = config.f_SceneID;
            string iconName = config.f_Icon;
            m_IconElem = new MainImageAssetItem("CreateRoomIcon/", iconName,false);
            if (m_IconElem != null)
            {
                m_IconElem.Load(() =>
                {
                    // Runs only when loading finishes, so the icon can appear after InitInfo has
                    // returned.
                    m_Tex.mainTexture = m_IconElem.TexObject;
                });
            }
            
        }

        private void ClearTex()
        {
            // Does nothing when no icon was created, so calling Clear twice has no further effect.
            if (m_IconElem != null)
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
