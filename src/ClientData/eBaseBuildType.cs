namespace ClientData
{
    /// <summary>
    /// Explicit values 0 to 5. Keep the existing numbers when adding kinds.
    /// </summary>
    public enum eBaseBuildType
    {
        BaseBuild = 0,      // 基础建筑
        FosterTree = 1,     // 培养树
        CleanHotSpring = 2, // 公共温泉
        BuildStage = 3, // 搭建阶段
        ThrowSoap = 4, // 扔肥皂球
        PickUpSoap = 5, // 捡取肥皂球
    }
}
