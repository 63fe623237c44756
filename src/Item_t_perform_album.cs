using System;
using Common;
using JallaRa;

/// <summary>
/// One starlight-theatre album: its cover image and the S-grade counts its star rewards need
/// ('|'-separated in f_RewardConditions, reward i at RewardConditions[i]).
/// </summary>
[Serializable]
public class Item_t_perform_album
{
	[NonSerialized]
	private int[] rewardConditions = null;

	public uint f_AlbumID;
	public string f_AlbumCover;
	public string f_RewardConditions;

	public int[] RewardConditions
	{
		get
		{
			if (rewardConditions == null)
			{
				rewardConditions = GameHelper.ParseIntArray(f_RewardConditions);
			}
			return rewardConditions;
		}
	}
}
