/*
 * Plain room setup data: stage name, id and music, a UI-load flag that defaults to true, and an
 * optional extension tagged by extendType.
 */
namespace Room
{
    public class RoomParam
    {
        public string m_StageName;
        public uint m_StageID;
        public bool isNeedLoadUI = true;
        public RoomParamExtend extend;
        public string m_MusicName;
    }

    public class RoomParamExtend
    {
        public ERoomParamExtend extendType;
        public object extend;
    }
}
