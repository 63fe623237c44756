/*
 * Holds three shared declarations: named camera layer indices, a byte-sized device grade ranking,
 * and the contract a background-music module exposes.
 */
namespace Common
{
    public enum CameraLayer
    {
        // 0～7是硬件保留层
        NONE = -1, // 空层
        Default = 0,
        /// <summary>
        /// NONE = -1 lies below Default 0, outside every named index from 8 up to 31.
        /// </summary>
        NGUI = 8,
        
        /// <summary>
        /// 该层级包含没有光照效果的对象
        /// </summary>
        Unlit = 9,
        
        /// <summary>
        /// 带有光照的模型对象，经常转动的模型
        /// </summary>
        UIModel = 10,

        /// <summary>
        /// 背景舞台层—夜店经常转动相机一段空间，有舞台等背景信息 -
        /// </summary>
        Stage = 11,

        Floor = 12,

        Feedback = 14,
        
        NGUI_2 = 15,

        Obstacles = 20,
        Ground = 21,
        Character = 22,
        Swim = 23,
        LBSMap = 26,
        
        /// <summary>
        /// 临时层，有些预制会在脚本设定中变为模型展示层
        /// </summary>
        TempCast = 30,

        /// <summary>
        /// 禁止显示层，模型预览场景相机使用，避免不同相机包含这一层时，想得到不通的效果
        /// </summary>
        DisableShow = 31,
    }

    /// <summary>
    /// Byte-sized device grade whose values rise from Low 1 to High 3, with None 0 below them.
    /// </summary>
    public enum DeviceGrade : byte
    {
        None = 0,

        Low,

        Middle,

        High
    }

    /// <summary>
    /// Background-music module contract that adds three members to IModule: an accessor returning a
    /// BGM.GameBGM, an initializer and Dispose.
    /// </summary>
    public interface IBGMModule : IModule
    {
        BGM.GameBGM GetBGM();

        void InitBGMModule();

        void Dispose();
    }
}
