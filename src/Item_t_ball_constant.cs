/*
 * Serializable row of ball event constants. Its *_old fields hold keys resolved through
 * Localization.Get by the matching properties. Two '|'-separated strings are parsed on demand into
 * lists kept on the row instance: hidden cloth types from f_ClothType and unlock counts from
 * f_UnlockPieceNum.
 */
using UnityEngine;
using System.Collections.Generic;
using ClientData;

[System.Serializable]
public class Item_t_ball_constant {
	public uint f_Index;
    public uint f_PieceLevelLimit;
    public uint f_BallEndCountdown;

    public string f_BallSlogan_old;

    public string f_BallSlogan
    {
        get
        {
            return Localization.Get(f_BallSlogan_old);
        }
    }

    public string f_BGM;

    public string f_GiftSlogan_old;

    public string f_GiftSlogan
    {
        get
        {
            return Localization.Get(f_GiftSlogan_old);
        }
    }
    public string f_RankPoint_old;

    public string f_RankPoint
    {
        get
        {
            return Localization.Get(f_RankPoint_old);
        }
    }
    
	public string f_RankAward_old;

    public string f_RankAward
    {
        get
        {
            return Localization.Get(f_RankAward_old);
        }
	}
	public string f_PassItemFree;
	public string f_UnlockPieceNum;
    public uint f_UnlockPieceRank;
    public uint f_LoveValueReward;
    public uint f_NPCPointProbability;
    public string f_MusicID;
    public string f_ClothType;

    List<ItemCloth_3rdType> hideCloth = new List<ItemCloth_3rdType>();
    public List<ItemCloth_3rdType> GetLisHideCloths()
    {
        string[] mCloths = f_ClothType.Split('|');

        // Parsing runs only when the piece count differs from the cached list size. For "2|5", the
        // first call yields [2,5] and later calls return that list. "2|2" caches [2] and re-parses
        // on every call without adding duplicates.
        if (mCloths != null && mCloths.Length != hideCloth.Count)
        {
            for (int i = 0, length = mCloths.Length; i < length; i++)
            {
                // Each piece must parse as a byte; an empty f_ClothType splits into one empty
                // piece, which byte.Parse rejects.
                byte nID = byte.Parse(mCloths[i]);
                if (!hideCloth.Contains((ItemCloth_3rdType)nID))
                {
                    hideCloth.Add((ItemCloth_3rdType)nID);
                }
            }
        }
        return hideCloth;
    }
   
    List<int> unlockNeedFinishCount = new List<int>();
    public List<int> GetLisUnlockNeedFinishCount() 
    {
        // Once filled, the list is returned unchanged; "3|5|8" becomes [3,5,8] on the first call.
        if (unlockNeedFinishCount != null && unlockNeedFinishCount.Count > 0)
            return unlockNeedFinishCount;

        string[] mFinishCounts = f_UnlockPieceNum.Split('|');
        if (mFinishCounts != null && mFinishCounts.Length != unlockNeedFinishCount.Count )
        {
            foreach (string finishCount in mFinishCounts)
            {
                unlockNeedFinishCount.Add(int.Parse(finishCount));
            }
        }
        return unlockNeedFinishCount;
    }
}
