/*
 * Serializable record of one chart note: where it sits (Beat, Note, Channel), what kind it is, and
 * settings that apply to particular note types, such as long-note drag length or the paired
 * channel of a double note. Clone makes an independent copy, and GALSAVANNoteComparer sorts notes
 * by Beat, then Note, then Channel.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Dance.MusicTool
{
    [Serializable]
    public class GALSAVANNote
    {
        public int Beat;
        public int Note;
        public eGALSAVANChannel Channel;

        public eGALSAVANNoteType Type;

        /// <summary>
        /// Left, Right
        /// </summary>
        public eGALSAVANStartPos StartPos;

        /// <summary>
        /// 感覺持續時間
        /// </summary>
        public int Duration;
        public eGALSAVANSliderDir SliderDir;

        /// <summary>
        /// Runtime-only judge ranges that serialization skips; Clone does not copy them, so each
        /// copy starts with its own empty list from this initializer.
        /// </summary>
        [NonSerialized]
        public List<NoteJudgeRange> RangeList = new List<NoteJudgeRange>();

        [NonSerialized]
        public float DisplayTime;


        public eGALSAVANColor noteColor;

        //起始音
        public string startNote;

        //演奏速度
        public float noteSpeed;

        //Long
        public eGALSAVANLongType longNoteType;//長音類型

        //DoubleLength
        public int DragLength;//拖拉長度

        //doubleType
        public eGALSAVANDoubleType doubleNoteType;//重複類型

        public eGALSAVANChannel doubleOtherChannel;//另一個頻道

        //TypeNote
        public eGALSAVANTypeNote typeNoteType;


        /// <summary>
        /// VOS轉換數據用
        /// </summary>
        public eNoteType NoteType;

        /// <summary>
        /// VOS轉換數據用
        /// </summary>
        public eNoteChannel SendType;

        /// <summary>
        /// Copies every field except RangeList; DisplayTime is copied even though it is not
        /// serialized, so a clone keeps the source's timing until it is set again.
        /// </summary>
        public GALSAVANNote Clone()
        {
            return new GALSAVANNote
            {
                Beat = this.Beat,
                Note = this.Note,
                Channel = this.Channel,
                Type = this.Type,
                StartPos = this.StartPos,
                SliderDir = this.SliderDir,
                DisplayTime = this.DisplayTime,
                noteColor = this.noteColor,
                startNote = startNote,
                noteSpeed = this.noteSpeed,
                Duration = this.Duration,
                longNoteType = this.longNoteType,
                DragLength = this.DragLength,
                doubleNoteType = this.doubleNoteType,
                doubleOtherChannel = this.doubleOtherChannel,
                typeNoteType = this.typeNoteType,
                NoteType = this.NoteType,
                SendType = this.SendType
            };
        }
    }


    public class GALSAVANNoteComparer : IComparer<GALSAVANNote>
    {
        /// <summary>
        /// Ties on Beat fall through to Note and then Channel, so Beat 3/Note 1 sorts before Beat
        /// 3/Note 2 whatever the channels are.
        /// </summary>
        public int Compare(GALSAVANNote a, GALSAVANNote b)
        {
            int rectA = a.Beat.CompareTo(b.Beat);
            if (rectA != 0)
                return rectA;
            int retX = a.Note.CompareTo(b.Note);
            if (retX != 0)
                return retX;
            return a.Channel.CompareTo(b.Channel);
        }
    }
}
