namespace ClientData
{
    public enum eAhievementType
    {
        /// <summary>
        /// -1 stands for all types, so it lies outside the 0-based index range.
        /// </summary>
        None = -1,      //全类型
        CZZL = 0,       //村庄主理
        CFRS = 1,       //纯粉如烟
        WJCQ = 2,       //五阶次氢
        SJDR = 3,       //世界战队
        CLZX = 4,       //超流之星
        All = 5,        //总术界线
        /// <summary>
        /// Count of the indexed types 0 to 5, including All.
        /// </summary>
        Max = 6,        //最大值
        DTZL = 7,
    }
}
