/*
 * Holds the fallback clip names for the start, looping idle and end phases of a swing, plus a KTV
 * singing idle clip. SwingController uses them when scene config gives no name.
 */
namespace Room {
    public class SwingAnimDefine {
        //播放下落动作
        public const string Start = "qiuqian_qishi";

        //循环播放站立中动作
        public const string Idle = "qiuqian_daiji";

        //播放倒立动作
        public const string End = "qiuqian_jieshu";
    }

    public class KTVAnimDefine {
        //KTV 唱歌动作
        //播放唱歌动作
        public const string Start = "";

        //循环播放唱歌动作
        public const string Idle = "changge";

        //唱歌动作结束
        public const string End = "";
    }
}
