/*
 * Declares two data holders made only of public fields and empty constructors, with no validation
 * or computed values.
 */
using UnityEngine;
namespace ClientData
{
	public class StartFishType
	{
		public uint fishType;
		public byte fishSecond;
		public StartFishType()
		{
		}
	}
	public class FishDayData
	{
		public uint year;
		public uint month;
		public uint day;
		public byte action;
		public uint itemid;
		public uint oldroleid;
		public uint itemnum;
		public FishDayData()
		{
		}
	}
}
