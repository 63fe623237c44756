/*
 * Scene quality settings page. Awake reads the stored resolution, anti-aliasing, HDR and mirror
 * values from ClientQuality to set each toggle's starting state, then attaches the change
 * handlers. Anti-aliasing, HDR and mirror changes are written to ClientQuality as soon as their
 * toggle changes. The resolution is only kept in m_resolution until the OK button stores it.
 * toggleS2 and toggleS4 form an exclusive pair: checking one unchecks the other and swaps the
 * preview texture.
 */
using ClientData;
using UnityEngine;
using JallaRa.Network;

namespace Modules.UI
{
    //场景设置
    public class UISettingControl_Scene : MonoBehaviour
    {
        #region toggle
        /// <summary>
        /// 抗锯齿
        /// </summary>
        [SerializeField]private UIToggle toggleS1;
        //画质高
        [SerializeField]private UIToggle toggleS2;
        //画质 低
        [SerializeField]private UIToggle toggleS4;
        [SerializeField]private UIToggle hdrToggleS5;
        [SerializeField]private UIToggle mirrorToggleS6;
        
        #endregion
        [SerializeField]private UITextureEx m_SceneTexture;
        /// <summary>
        /// 保存按钮
        /// </summary>
        [SerializeField]private GameObject m_btnOK;

        /// <summary>
        /// 分辨率
        /// </summary>
        private int m_resolution;
        void Awake()
        {
            m_resolution = ClientQuality.instance.GetResolution();
            switch (m_resolution)
            {
                case (int)EV_Resolution.EV_Low:
                    toggleS2.startsActive = false;
                    toggleS4.startsActive = true;
                    break;
                case (int)EV_Resolution.EV_Medium:
                    toggleS2.startsActive = true;
                    toggleS4.startsActive = false;
                    break;
                case (int)EV_Resolution.EV_High:
                    toggleS2.startsActive = true;
                    toggleS4.startsActive = false;
                    break;
            }
            //抗锯齿
            toggleS1.startsActive = ClientQuality.instance.GetAnti_Aliasing();
            //HDR
            hdrToggleS5.startsActive = ClientQuality.instance.GetHDRValue();
            //镜子
            mirrorToggleS6.startsActive = ClientQuality.instance.GetMirrorValue();
           
            EventDelegate.Add(toggleS1.onChange, OnToggleS1);
            EventDelegate.Add(toggleS2.onChange, OnToggleS2);
            EventDelegate.Add(toggleS4.onChange, OnToggleS4);
            EventDelegate.Add(hdrToggleS5.onChange,OnToggleS5);
            EventDelegate.Add(mirrorToggleS6.onChange,OnToggleS6);
            UIEventListener.Get(m_btnOK).onClick = OnClickOK;
        }
        void OnToggleS1()
        {
            ClientQuality.instance.SetAnti_Aliasing(toggleS1.value);
        }

        void OnToggleS2()
        {
            // Unchecking S2 while High is selected re-checks it, so one of the pair stays on. A
            // stored Medium is not High, so unchecking S2 in that state is not reversed.
            if (toggleS2.value)
            {
                // m_resolution is set before toggleS4 is cleared, so the re-entrant OnToggleS4
                // sees High rather than Low and does not re-check itself.
                m_resolution = (int) EV_Resolution.EV_High;
                toggleS4.value = false;
                SetRatioTexture(m_resolution);
            }
            else
            {
                if (m_resolution == (int)EV_Resolution.EV_High)
                {
                    toggleS2.value = true;
                }
            }
        }

        void OnToggleS4()
        {
            if (toggleS4.value)
            {
                // Same ordering as OnToggleS2: with Low already stored, the OnToggleS2 call
                // triggered by clearing toggleS2 finds no High and does nothing.
                m_resolution = (int) EV_Resolution.EV_Low;
                toggleS2.value = false;
                SetRatioTexture(m_resolution);
            }
            else
            {
                if (m_resolution == (int)EV_Resolution.EV_Low)
                {
                    toggleS4.value = true;
                }
            }
        }

        void OnToggleS5()
        {
            ClientQuality.instance.SetHDRValue(hdrToggleS5.value);
        }
        void OnToggleS6()
        {
            ClientQuality.instance.SetMirrorRValue(mirrorToggleS6.value);
        }
        void OnClickOK(GameObject go)
        {
            // Only here is the chosen resolution stored, so leaving without OK keeps the previous
            // ClientQuality value.
            ClientQuality.instance.SetResolution(m_resolution);
            UIMessageMgr.ShowMessageTips(Localization.Get("保存成功"));
        }

        void SetRatioTexture(int resolution )
        {
            // The preview texture name embeds the resolution's integer value.
            m_SceneTexture.SetMainTexture("Personal/",$"Resolution_{resolution}");
        }
        private void OnDestroy()
        {
           
            m_SceneTexture.UnloadAsset();
            
        }
    }
}
