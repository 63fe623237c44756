namespace Aquarium
{
    // 动作类
    public class AquariumActionDef
    {
        // 待机
        public const string idle = "idle";

        // 移动
        public const string move = "run";

        // 吃
        public const string eat = "run";
    }
}
