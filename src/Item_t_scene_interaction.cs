using System;
using UnityEngine;
using Common;

/// <summary>
/// Rows for interactions between a character and furniture. The furniture name has to match the
/// coordinate name in the scene config.
/// </summary>
[Serializable]
public class Item_t_scene_interaction
{
	///<summary>
	///序号
	///</summary>
	public uint f_Index;

	///<summary>
	///场景ID
	///</summary>
	public uint f_SceneID;

	///<summary>
	///互动家具坐标名与场景配置家具坐标名对应
	///</summary>
	public string f_FurnitureName;

	///<summary>
	///家具对应唯一编号
	///</summary>
	public uint f_FurnitureIndex;

	///<summary>
	///互动类型
	///交互对象类型
	///0-1  无家具 家具
	///开始 0开始  闲置  结束
	///相反 1结束  闲置  开始
	///1-0  家具  无家具
	///互动节点
	///循环  0循环 无  无
	///交替 1入口 结束 开始
	///</summary>
	public byte f_Type;

	///<summary>
	///互动动画编号
	///</summary>
	public uint f_Animate;

	///<summary>
	///开始动作
	///</summary>
	public string f_StartAction;

	///<summary>
	///启动动作ID（即主角状态机的下一状态）
	///勾选后开始动作会替换这个
	///IK开关（0-不开 1-开）,IK坐标（x，y，z格式，填0不开）  IK节点
	///</summary>
	public string f_CloseActID;

	///<summary>
	///闲置动作(没有开始动画的，填写这个看起来才正常)
	///</summary>
	public string f_IdleAction;

	///<summary>
	///结束动作
	///</summary>
	public string f_EndAction;

	///<summary>
	///打招呼动作
	///</summary>
	public string f_HiAction;

	///<summary>
	///家具开始动作
	///</summary>
	public string f_FurnitureStartAction;

	///<summary>
	///家具闲置动作
	///</summary>
	public string f_FurnitureIdleAction;

	///<summary>
	///家具结束动作
	///</summary>
	public string f_FurnitureEndAction;

	///<summary>
	///隐私语音ID
	///</summary>
	public string f_PrivacyVoiceID;

	///<summary>
	///TopUI提示文字图片
	///</summary>
	public string f_TopUiSprite;

	///<summary>
	///旋转角度
	///</summary>
	public byte f_Rotate;

	///<summary>
	///喝水动作ID
	///</summary>
	public string f_DrinkAction;

	///<summary>
	///喝水动作对应的按钮动作显示
	///</summary>
	public uint f_DrinkAction2;
}
