/*
 * Plain serializable row of music pattern, difficulty, default, stage, BPM and weight settings.
 */
using UnityEngine;
 
[System.Serializable]
public class Item_t_teambattle_music
{
	public uint f_MusicID;
	public string f_Pattern;
	public string f_Difficulty;
	public uint f_DefaultPattern;
	public uint f_DefaultDifficulty;
	public uint f_BattleStage;
	public uint f_BPM;
	public string f_PatternWeight;
}
