using Common;

namespace Device
{
    /// <summary>
    /// The device's performance level, from the device grade the client has judged (a device
    /// with no grade yet counts as high).
    /// </summary>
    public static class SystemLevel
    {
        public enum SysLevel
        {
            Low = 0,
            Midding = 1,
            High = 2,
        }

        public static SysLevel Level()
        {
            switch (DeviceGradeJudge.GetDeviceGrade())
            {
                case DeviceGrade.Low:
                    return SysLevel.Low;
                case DeviceGrade.Middle:
                    return SysLevel.Midding;
                default:
                    return SysLevel.High;
            }
        }
    }
}
