/*
 * Inspector data for a guide character: its face material, the Animation that plays its clips, and
 * the actions it knows.
 */
using System;
using UnityEngine;

public class GuiderData : MonoBehaviour
{
	[Serializable]
	public class Action
	{
		public ActionType Type;

		/// <summary>
		/// These clips play in array order, and they are registered by their index.
		/// </summary>
		public AnimationClip[] AnimClips;

		/// <summary>
		/// x is a normalized start time within the clip and y is a face cell index, as
		/// Guider.PlayExpression reads them.
		/// </summary>
		public Vector2[] Expression;
	}

	public enum ActionType
	{
		Idle,
		Shy,
		ComeOn,
		Surprise,
		Happy,
		Cry,
		MaiMeng,
		Entrace,
		Angry,
		Lose,
		Question,
		YongQiIdle,
		CreateRole,
		xiuxian_01,
		xiuxian_02,
		xiuxian_03,
		DragIdolAnnunciatePanel
	}

	[SerializeField]
	public Material m_matFace;

	[SerializeField]
	public Animation m_animation;

	[SerializeField]
	public Action[] m_actions;
}
