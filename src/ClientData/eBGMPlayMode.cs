namespace ClientData
{
    /// <summary>
    /// 播放模式
    /// </summary>
    public enum eBGMPlayMode
    {
        /// <summary>
        /// 顺序播放
        /// </summary>
        Order = 0,

        /// <summary>
        /// 随机播放
        /// </summary>
        Random = 1,

        /// <summary>
        /// 单曲播放
        /// ！备注：该模式下，如果通过NextSong() 尝试切换歌曲时，会自动切换为下一首歌，避免切换失败。
        /// </summary>
        Single = 2,
    }
}
