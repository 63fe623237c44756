/*
 * Shows and hides the two portrait controllers, one for the local player and one for the matched
 * player, inside the encounter room. Show activates both portraits and the root object.
 * RefreshOtherHead re-shows only the other player's portrait. Hide hides both portraits but leaves
 * the root object active.
 */
using UnityEngine;

namespace Modules.UI
{
    /// <summary>
    /// 偶遇房间里的头像控制器
    /// </summary>
    public class HeadNodeCtrl : MonoBehaviour
    {
        [SerializeField] ComeAcrossHeadCtrl selfHeadInfo;
        [SerializeField] ComeAcrossHeadCtrl otherHeadInfo;

        GameObject obj;
        public GameObject cachedGameObject
        {
            get
            {
                if (null == obj)
                {
                    obj = gameObject;
                }
                return obj;
            }
        }

        /// <summary>
        /// 显示
        /// </summary>
        public void Show()
        {
            selfHeadInfo.Show();
            otherHeadInfo.Show();
            cachedGameObject.SetActive(true);
        }

        /// <summary>
        /// 刷新有对方消息
        /// </summary>
        public void RefreshOtherHead()
        {
            // Re-runs Show on the other portrait alone, so the local portrait is left as it is.
            otherHeadInfo.Show();
        }

        /// <summary>
        /// 隐藏
        /// </summary>
        public void Hide()
        {
            selfHeadInfo.Hide();
            otherHeadInfo.Hide();
        }
    }
}
