/*
 * Describes one serialized row naming a cloth scene's path, name and camera animation.
 */
using UnityEngine;


[System.Serializable]
public class Item_t_cloth_scene
{
	public uint f_ID;
	public string f_ScenePath;
	public string f_SceneName;
	public string f_CameraAni;
}
