/*
 * Declares the gesture kinds, building model states and nav mesh shape kinds used by node code.
 */
namespace Node
{
    #region 手势
    public enum GestureType
    {
        Touch = 0,
        Drag = 1,
        Swipe = 2,
        /// <summary>
        /// None is 3 rather than 0, so a default GestureType value is Touch.
        /// </summary>
        None = 3,
        Press = 4,
        Cancel = 5
    }
    #endregion

    #region 建筑格子
    public enum ModelState
    {
        None,
        Create,
        Move,
        Remove,
        Upgrade,
        Destroy,
    }
    #endregion

    #region NavMesh

    public enum NavMeshState
    {
        None,
        Box,
        Capsule,
    }
    #endregion

}
