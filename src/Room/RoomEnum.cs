namespace Room
{
    //房间模式
    public enum eRoomModel : byte
    {
        /// <summary>
        /// Backed by byte, so values are limited to 0 to 255. Numbering starts at 1, so a default
        /// (0) eRoomModel matches no member.
        /// </summary>
        Waite = 1,//等候室
        DanceGroup = 2,//舞团
        SpiritCity = 3,//浪浪地城
        MarryRoom = 4,//结婚房间
        IdolNoticeRoom = 5,//全民偶像通知房间
        IdolPlayoffRoom = 6,//全民偶像赛时房间
        Japan = 7,//日本地图
        Hawaii = 8,//夏威夷大冲浪
        PartyRoom = 9,//派对屋
        IdolRoadWaitRoom = 10,//全民偶像预备房间
        //guide
        Guide_SpiritCity = 100,//浪浪地城引导
        //家园场景
        CourtyardExternal = 101,//家园外部
        CourtyardInternal = 102,//家园内部
        CourtyardWait = 103,//家园等候室
        SpiritBattleRoom = 104,//浪浪战斗
        DanceBallRoom     = 105, // 舞球房间
        DanceBallWaitRoom = 106, // 舞球家园
        DreamIsLand = 107,//梦幻岛
    }

    public enum ERoomParamExtend
    {
        /// <summary>
        /// None (0) is the default when no extension is given.
        /// </summary>
        None,
        Fight,//战斗 不播放入场动画
        Guide,//引导过程
    }

    public enum CourtyardCameraPreviewAxis
    {
        center = 0,
        left = 1,
        right = 2,
    }

    public interface IWorldWideRoom
    {
        /// <summary>
        /// Implemented by rooms that host world NPCs. TryMoveToPos takes a callback for when the
        /// move completes.
        /// </summary>
        void InitNPC(UnityEngine.GameObject objStage);
        void TrySpeakToNPC(Item_t_world_npc npcConfig);
        JapanNPC FindNPC(Item_t_world_npc npcConfig);
        void TryMoveToPos(UnityEngine.Vector3 vec, System.Action finished = null);
    }
}
