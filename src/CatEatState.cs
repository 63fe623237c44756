/*
 * Drives a cat through eating: it runs to the bowl, turns to face it, then plays a start clip, a
 * hold clip for HoldTime seconds and an end clip before asking for Walk. OnUpdate steps
 * m_animIndex through -1, 0, 1 and 2, and CheckTransition reads m_ended.
 */
using UnityEngine;

public class CatEatState : CatFSMState
{
	public CatEatState(CatFSMStateMachine parent, Cat cat)
		: base(parent, cat, CatFSMStateType.Eat)
	{
	}

	protected override void OnEnter()
	{
		m_animIndex = -1;
		m_timer = HoldTime;
		m_ended = false;
		m_reached = false;
		Cat.Anim.CrossFade("paobu");
		// Only this callback sets m_reached, so OnUpdate does nothing until the cat arrives at the
		// bowl.
		Cat.RunToBowl(delegate
		{
			m_reached = true;
		});
	}

	protected override void OnExit()
	{
	}

	protected override void OnUpdate()
	{
		if (!m_reached)
		{
			return;
		}
		if (m_animIndex == -1)
		{
			// RotateToBowl is polled every frame, and the start clip begins on the first frame it
			// returns true.
			if (Cat.RotateToBowl())
			{
				m_animIndex = 0;
				Cat.Anim.CrossFade("chifan_qishi");
			}
		}
		else if (m_animIndex == 0)
		{
			if (!Cat.Anim.isPlaying)
			{
				m_animIndex = 1;
				Cat.Anim.CrossFade("chifan_daiji");
			}
		}
		else if (m_animIndex == 1)
		{
			// m_timer counts down from HoldTime, and the end clip starts on the first frame it
			// drops below zero.
			m_timer -= Time.deltaTime;
			if (m_timer < 0f)
			{
				m_animIndex = 2;
				Cat.Anim.CrossFade("chifan_jieshu");
			}
		}
		else if (m_animIndex == (2) && !Cat.Anim.isPlaying)
		{
			m_ended = true;
		}
	}

	public override CatFSMStateType CheckTransition()
	{
		if (m_ended)
		{
			return CatFSMStateType.Walk;
		}
		return StateType;
	}

	private int m_animIndex;

	private float m_timer;

	private bool m_ended;

	private bool m_reached;
}
