/*
 * Lists stage names as string constants whose values equal their identifiers, so each can be
 * passed wherever a stage name string is expected.
 */
namespace Common
{
    public class StageDefine
    {
        public const string UnityChan_Test = "UnityChan_Test";
        public const string BaBanHua = "BaBanHua";
        public const string FengShuYeXia = "FengShuYeXia";
        public const string HeFengHongSan = "HeFengHongSan";
        public const string htys = "htys";
        public const string kejiyinyue = "kejiyinyue";
        public const string LaoHuJi = "LaoHuJi";
        public const string XiaoYuanLanQiu = "XiaoYuanLanQiu";
    }
}
