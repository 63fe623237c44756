/*
 * Plain serializable row of refresh window, point count, coefficient, probability, interval and
 * firework weight settings.
 */
using UnityEngine;
 
[System.Serializable]
public class Item_t_world_firework_refresh
{
	public uint f_Index;
	public string f_RefreshStartTime;
	public string f_RefreshEndTime;
	public uint f_RefreshPointNum;
	public uint f_RegulationCoefficient;
	public uint f_RefreshProbability;
	public string f_RefreshFirework;
	public string f_FireworkWeight;
	public uint f_RefreshInterval;
}
