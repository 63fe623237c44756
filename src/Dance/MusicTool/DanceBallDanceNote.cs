/*
 * Defines a serializable dance-ball note with timing, channel, type and positions, plus a comparer
 * that orders notes by beat and then by note index.
 */
namespace Dance.MusicTool
{
	using System.Collections.Generic;
	using UnityEngine;

	[System.Serializable]
	public class DanceBallDanceNote
	{
		/// <summary>
		/// Runtime-only and excluded from serialization, so it is not stored with the note.
		/// </summary>
		[System.NonSerialized]
		public float DisplayTime;

		public float EditTime;

		[System.NonSerialized]
		public List<NoteJudgeRange> RangeList = new List<NoteJudgeRange>();

		public int Beat;

		public int NoteIndex;

		public int Duration;

		public eDanceNoteChannel Channel;

		public eNoteType Type;

		public Vector2 Position;

		public Vector2 Position_B;


		public Vector2 Position_NextNote;

		public eDanceBallLongSingleNoteType LongSingleNoteType;

		public float NextLongSingleNoteTime;

		[System.NonSerialized] public int NodeNumb;

		/// <summary>
		/// Copies only the serialized fields. DisplayTime and NodeNumb start at their defaults, and
		/// RangeList is a new empty list.
		/// </summary>
		public DanceBallDanceNote Clone()
		{
			return new DanceBallDanceNote()
			{
				EditTime = this.EditTime,
				Beat = this.Beat,
				NoteIndex = this.NoteIndex,
				Duration = this.Duration,
				Channel = this.Channel,
				Type = this.Type,
				Position = this.Position,
				Position_B = this.Position_B,
				Position_NextNote = this.Position_NextNote,
				LongSingleNoteType = this.LongSingleNoteType,
				NextLongSingleNoteTime = this.NextLongSingleNoteTime,
			};
		}
	}

	public class DacneBallNoteComparer : IComparer<DanceBallDanceNote>
	{
		/// <summary>
		/// Orders by Beat first, breaking ties with NoteIndex. For example, beat 4 index 2 sorts
		/// before beat 4 index 3, and both sort after any note on beat 3.
		/// </summary>
		public int Compare(DanceBallDanceNote a, DanceBallDanceNote b)
		{
			int cmp = a.Beat.CompareTo(b.Beat);
			if (cmp != 0)
			{
				return cmp;
			}

			return a.NoteIndex.CompareTo(b.NoteIndex);
		}
	}
}
