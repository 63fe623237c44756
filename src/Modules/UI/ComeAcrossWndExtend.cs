/*
 * Holds one flag recording whether the meet room is being entered.
 */
using UnityEngine;

namespace Modules.UI
{
    public class ComeAcrossWndExtend
    {
        /// <summary> 是否是进入偶遇房 </summary>
        public bool isEnterMeetRoom = false;

    }
}
