/*
 * Speed-up popup for a running timed event. On show it writes the event id from the window data
 * into every speed-up item and plays the show animation. Clicking the mask plays the hide
 * animation, and the window closes once the animation reports that it is hidden.
 */
using UnityEngine;
using ClientData;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_IdolRoad_SpeedUpWnd : UIWndBase
    {
        [SerializeField]
        BackAndForthWindow m_anim;

        [SerializeField]
        GameObject Mask;

        [SerializeField]
        SpeedUpItem[] ItemArray;
        [SerializeField]
        UIGrid Grid;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_idol_speedup;
        }
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(Mask).onClick = (GameObject go) =>
            {
                HideWnd();
            };
        }


        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            if (wndData != null && wndData.ExData != null)
            {
                // ExData must be a boxed uint for this unboxing cast.
                uint Id = (uint)wndData.ExData;
                for (int i = 0;i < ItemArray.Length; i++)
                {
                    ItemArray[i].eventID = Id;
                }
            }
            m_anim.Show();
        }

        /// <summary>
        /// The Close callback is attached to the animation's OnHide, so closing happens after the
        /// animation rather than immediately.
        /// </summary>
        public void HideWnd()
        {
            m_anim.Hide();
            m_anim.OnHide = Close;
        }
    }
}
