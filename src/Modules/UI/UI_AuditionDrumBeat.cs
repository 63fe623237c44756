/*
 * Forwards press-down on a drum button to the window assigned in the inspector, tagged with this
 * button's serialized beat type, when that window implements IAuditionDrumDown.
 */
namespace Modules.UI
{
    using UnityEngine;

    public class UI_AuditionDrumBeat : MonoBehaviour
    {
        [UnityEngine.SerializeField] Dance.AuditionBeatType beatType = Dance.AuditionBeatType.Up;

        [UnityEngine.SerializeField]
        private UIWndBase wndBase;

        public Dance.AuditionBeatType BeatType
        {
            get { return beatType; }
        }

        void Awake()
        {
            if (wndBase != null)
            {
                // The as cast yields null when the window does not implement the interface, and
                // presses are then ignored.
                auWnd = wndBase as IAuditionDrumDown;
            }
        }

        void OnPress(bool press)
        {
            // Only the press-down call (press true) is forwarded; the release is dropped.
            if (press && null != auWnd)
            {
                auWnd.OnDrumDown(beatType);
            }
        }

        IAuditionDrumDown auWnd;
    }

}
