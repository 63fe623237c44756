/*
 * Stores graphics options in PlayerPrefs and applies some of them to Unity's QualitySettings.
 * Quality level and anti-aliasing are saved and applied, and Initial reapplies the saved values,
 * so it belongs at startup. Resolution, HDR and mirror are only saved and read back here, and
 * applying them is left to callers. The single instance is created lazily on first access to
 * instance.
 */
using UnityEngine;

namespace ClientData
{
    public class ClientQuality
    {
        private static ClientQuality m_instance = null;
        public static ClientQuality instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new ClientQuality();
                }
                return m_instance;
            }
        }

        /// <summary>
        /// These are the PlayerPrefs keys. Renaming any of them makes previously saved values
        /// unreachable, and reads then return their defaults.
        /// </summary>
        const string m_Quality = "Quality";
        const string m_Anti_Aliasing = "Anti_Aliasing";
        const string m_Resolution = "Resolution";
        const string m_haveChangeResolution = "haveChangeResolution";
        const string m_HDRValueKey = "m_HDRValueKey";
        const string m_MirrorValueKey = "m_MirrorValueKey";

        public void Initial()
        {
            QualitySettings.SetQualityLevel(GetQuality(), true);
            SetAnti_Aliasing(GetAnti_Aliasing());
        }

        public void SetQuality(int _quality)
        {
            PlayerPrefs.SetInt(m_Quality, _quality);
            QualitySettings.SetQualityLevel(_quality, true);
        }
        public int GetQuality()
        {
            // Falls back to quality level 2 when no level has been saved yet.
            return PlayerPrefs.GetInt(m_Quality, 2);
        }


        public void SetAnti_Aliasing(bool isSet)
        {
            PlayerPrefs.SetInt(m_Anti_Aliasing, isSet==true ? 1 : 0);
            if(isSet)
            {
                // Anti-aliasing is either off or 2x multisampling, and no other sample count is
                // offered.
                QualitySettings.antiAliasing = 2;
            }
            else
            {
                QualitySettings.antiAliasing = 0;
            }
        }
        public bool GetAnti_Aliasing()
        {
            // A missing key reads as 1, so anti-aliasing defaults to on.
            return PlayerPrefs.GetInt(m_Anti_Aliasing, 1)==1;
        }
        /// <summary>
        /// 设置分辨率
        /// </summary>
        public void SetResolution(int resolution)
        {
            PlayerPrefs.SetInt(m_Resolution, resolution);
            PlayerPrefs.SetInt(m_haveChangeResolution, 1);
        }

        /// <summary>
        /// 获取分辨率
        /// </summary>
        public int GetResolution()
        {
            // Until SetResolution has run once, the value comes from the device's system level.
            // After that, the saved value is returned instead.
            if (HaveChangeResolution())
            {
                return PlayerPrefs.GetInt(m_Resolution);
            }
            else
            {
                return (int)Device.SystemLevel.Level();
            }
        }

        public bool HaveChangeResolution()
        {
            return 1==PlayerPrefs.GetInt(m_haveChangeResolution, 0);
        }

        public bool GetHDRValue()
        {
            return 1== PlayerPrefs.GetInt(m_HDRValueKey,0);
        }

        public void SetHDRValue(bool isOpen)
        {
            PlayerPrefs.SetInt(m_HDRValueKey, isOpen?1:0);
        }

        public bool GetMirrorValue()
        {
            return 1== PlayerPrefs.GetInt(m_MirrorValueKey, 0);
        }
        public void SetMirrorRValue(bool isOpen)
        {
            PlayerPrefs.SetInt(m_MirrorValueKey, isOpen ? 1 : 0);
        }
    }
}
