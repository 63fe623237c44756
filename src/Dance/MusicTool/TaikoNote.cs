/*
 * Converts a TrackNote into a note for the taiko mode: it copies beat, index and duration and
 * classifies the note as long, slider or single. Sliders and two-channel singles get a random left
 * or right direction, and other singles take the track's direction. The constructor does not set
 * the timing or length fields.
 */
namespace Dance.MusicTool
{ 
    public class TaikoNote
    {
        public int beat; 
        //音符的数量 如果大于1说明是长按音符
        public int noteIndex;
        public int duration;

        public eTaikoDirection direction; //音符方向
        public eTaikoNoteType noteType;
        public float judgeTime; //判定时间
        public float displayTime; //显示时间
        public float hideTime; //消失时间
        public float endJudgeTime; //音符的结束判定时间
        public float longNoteLenght; //长条的长度
        public float continueTime; //持续时间

        public TaikoNote(TrackNote note)
        {
            beat = note.Beat;
            noteIndex = note.NoteIndex;
            duration = note.Duration;
            
            //长条
            if (note.IsLong())
            {
                // Long notes return early, so their direction keeps the enum default.
                noteType = eTaikoNoteType.Long;
                return ;
            }

            if (note.Channel == eTrackChannelType.Slider)
            {
                noteType = eTaikoNoteType.Slider;
                // The int overload of Random.Range excludes its upper bound, so it picks 0 or 1,
                // each with roughly even odds.
                direction = direction = (eTaikoDirection)UnityEngine.Random.Range(0, 2);
                return;
            }
            
            noteType = eTaikoNoteType.Single;
            // A note on both channels has no single side, so one is chosen at random.
            if (note.Channel == eTrackChannelType.Both)
            {
                direction = (eTaikoDirection)UnityEngine.Random.Range(0, 2);
                return;
            }
            //统一方向
            direction = note.Direction == eTrackDirection.Left ? eTaikoDirection.Left : eTaikoDirection.Right;
        }
    }
}
