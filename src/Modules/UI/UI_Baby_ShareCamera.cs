/*
 * Captures what one camera renders and saves a part of it as BabyShare.png under the persistent
 * data path, then runs a callback.
 */
namespace Modules.UI
{
    using System;
    using System.Collections;
    using System.IO;
    using UnityEngine;

    public class UI_Baby_ShareCamera : MonoBehaviour
    {
        private Camera m_camera;

        /// <summary>
        /// Runs as a coroutine after Start has cached the camera. It waits one frame, renders into
        /// a screen-sized texture, and reads a rect.width by rect.height block starting at pixel
        /// (50, 30), using only the size of rect.
        /// </summary>
        public IEnumerator CaptureCamera(Rect rect, System.Action callback)
        {
            yield return null;
            RenderTexture texture = new RenderTexture(Screen.width, Screen.height, 0);
            this.m_camera.targetTexture = texture;
            this.m_camera.Render();
            RenderTexture.active = texture;
            Texture2D tex2D = new Texture2D((int) rect.width, (int) rect.height, TextureFormat.RGB24, false);
            tex2D.ReadPixels(new Rect(50f, 30f, rect.width, rect.height), 0, 0);
            tex2D.Apply();
            this.m_camera.targetTexture = null;
            RenderTexture.active = null;
            UnityEngine.Object.Destroy(texture);
            byte[] bytes = tex2D.EncodeToPNG();
            // Writes to a fixed file name, replacing any earlier capture.
            File.WriteAllBytes(Application.persistentDataPath + "/BabyShare.png", bytes);
            callback();
        }

        private void Start()
        {
            this.m_camera = base.GetComponent<Camera>();
        }
    }
}
