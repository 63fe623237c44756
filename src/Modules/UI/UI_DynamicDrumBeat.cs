/*
 * Turns a press on this object into a drum hit for the configured arrow direction and forwards it
 * to the linked UI_DanceDynamic. Releases are ignored.
 */
using UnityEngine;

namespace Modules.UI
{
    public class UI_DynamicDrumBeat : MonoBehaviour
    {

        [SerializeField]
        Dance.eDynamicArrowDir beatType = Dance.eDynamicArrowDir.LeftUp;

        [SerializeField]
        private UI_DanceDynamic dyn;

        public Dance.eDynamicArrowDir BeatType => beatType;

        private void OnPress(bool press)
        {
            if (press)
                dyn.OnDrumDown( this.beatType);
        }
    }
}
