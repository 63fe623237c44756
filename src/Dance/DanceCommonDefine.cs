/*
 * Provides shared equality comparers for five enum types, each exposed as a static instance on
 * DanceCommonDefine for use as the key comparer of a dictionary or set.
 */
using System.Collections.Generic;
using Dance.MusicTool;
using static TrackUIPools;

namespace Dance
{
	public class DanceCommonDefine
	{
		public static NoteJudgeLevelEnumComparer NoteJudgeLevelEnumComparer = new NoteJudgeLevelEnumComparer();
		
		public static DynamicKeyGroupEnumComparer DynamicKeyGroupEnumComparer = new DynamicKeyGroupEnumComparer();
		
		public static AuditionBeatTypeEnumComparer AuditionBeatTypeEnumComparer = new AuditionBeatTypeEnumComparer();

		public static DynamicArrowDirEnumComparer DynamicArrowDirEnumComparer = new DynamicArrowDirEnumComparer();
		
		public static TrackBoomEnumComparer TrackBoomEnumComparer = new TrackBoomEnumComparer();
	}
	
	public class NoteJudgeLevelEnumComparer : IEqualityComparer<eNoteJudgeLevel>
	{
		public bool Equals(eNoteJudgeLevel x, eNoteJudgeLevel y)
		{
			return x == y;
		}

		/// <summary>
		/// Hashes by the enum's numeric value, so equal values always share a hash.
		/// </summary>
		public int GetHashCode(eNoteJudgeLevel x)
		{
			return (int)x;
		}
	}
	
	public class DynamicKeyGroupEnumComparer : IEqualityComparer<eDynamicKeyGroupType>
	{
		public bool Equals(eDynamicKeyGroupType x, eDynamicKeyGroupType y)
		{
			return x == y;
		}

		/// <summary>
		/// The hash is cut to a byte, so values that differ only above the low eight bits share a
		/// hash. Equals still compares exactly, so only lookup speed is affected.
		/// </summary>
		public int GetHashCode(eDynamicKeyGroupType x)
		{
			return (byte)x;
		}
	}
	
	public class AuditionBeatTypeEnumComparer : IEqualityComparer<AuditionBeatType>
	{
		public bool Equals(AuditionBeatType x, AuditionBeatType y)
		{
			return x == y;
		}

		public int GetHashCode(AuditionBeatType x)
		{
			return (byte)x;
		}
	}
	
	public class DynamicArrowDirEnumComparer : IEqualityComparer<eDynamicArrowDir>
	{
		public bool Equals(eDynamicArrowDir x, eDynamicArrowDir y)
		{
			return x == y;
		}

		public int GetHashCode(eDynamicArrowDir x)
		{
			return (byte)x;
		}
	}
	
	public class TrackBoomEnumComparer : IEqualityComparer<eTrackBoomType>
	{
		public bool Equals(eTrackBoomType x, eTrackBoomType y)
		{
			return x == y;
		}

		public int GetHashCode(eTrackBoomType x)
		{
			return (int)x;
		}
	}
}
