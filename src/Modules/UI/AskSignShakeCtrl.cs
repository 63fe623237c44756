/*
 * Watches the y axis of the device accelerometer every frame, and when it jumps by more than 2
 * between two frames it vibrates the handset and broadcasts "ShakeSignBucket".
 */
using UnityEngine;
using Common;
using Common.Messenger;

namespace Modules.UI
{
    /// <summary>
    /// 打开甩签子功能
    /// </summary>
    public class AskSignShakeCtrl : MonoBehaviour
    {
        private float old_y;
        private float new_y;

        private float d_y;

        private void Update()
        {
            new_y = Input.acceleration.y;

            d_y = new_y - old_y;
            old_y = new_y;

            // Only the change from one frame to the next counts, so a steady tilt never triggers.
            if (d_y > 2.0f)
            {
                //触发震动
                Handheld.Vibrate();
                Messenger.Broadcast("ShakeSignBucket");
            }
        }
    }
}
