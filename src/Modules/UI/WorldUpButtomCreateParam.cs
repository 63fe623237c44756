using UnityEngine;

namespace Modules.UI
{
    /// <summary>
    /// Settings for creating a top-bar button; both fields default to false and zero.
    /// </summary>
    public class WorldUpButtomCreateParam
    {
        /// <summary>
        /// 是否是世界大亨按钮类型
        /// </summary>
        public bool isWorld;
        /// <summary>
        /// 绝对位置类型
        /// </summary>
        public int absolute;
    }
}
