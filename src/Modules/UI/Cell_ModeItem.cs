/*
 * Cell_ModeItem stores a dance game mode for its DanceMode getter and, on InitInfo, loads an icon
 * through MainImageAssetItem, assigning the texture to m_Tex once the load callback runs.
 */
using UnityEngine;
using Common;

namespace Modules.UI
{
    class Cell_ModeItem : MonoBehaviour
    {
        public Dance.eDanceGameMode DanceMode { get { return m_DanceMode; } }

        [SerializeField] private UITexture m_Tex;
        private Dance.eDanceGameMode m_DanceMode = Dance.eDanceGameMode.Bubble;
        private MainImageAssetItem m_IconElem = null;

        public void InitInfo(Dance.eDanceGameMode mode)
        {
            m_DanceMode = mode;
            string fileName = "Default";
            // The file name is fixed to "Default", so every mode loads the same icon from the
            // ModeIcon folder; only m_DanceMode changes per call.
            m_IconElem = new MainImageAssetItem("ModeIcon/", fileName);
            if (null != m_IconElem)
            {
                m_IconElem.Load(() =>
                {
                    m_Tex.mainTexture = m_IconElem.TexObject;
                });
            }
        }

        private void ClearTex()
        {
        }
    }
}
