using System;
using UnityEngine;
using Common;

/// <summary>
/// Scene rows; the coordinates are kept as a raw string.
/// </summary>
[Serializable]
public class Item_t_scene
{
	///<summary>
	///场景ID
	///</summary>
	public uint f_SceneID;

	///<summary>
	///场景类型
	///</summary>
	public uint f_SceneType;

	///<summary>
	///场景名称
	///</summary>
	public string f_SceneName_old;

	public string f_SceneName
	{
		get
		{
			return Localization.Get(f_SceneName_old);
		}
	}

	///<summary>
	///场景图片
	///</summary>
	public string f_Resources;

	///<summary>
	///场景封面
	///</summary>
	public string f_Icon;

	///<summary>
	///摄像机特效
	///</summary>
	public ushort f_CameraEffects;

	///<summary>
	///场景坐标
	///</summary>
	public string f_Coordinates;
}
