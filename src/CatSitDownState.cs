/*
 * Runs a three-part sit-down: a start clip, a hold clip for HoldTime seconds, then an end clip,
 * after which it requests Walk. m_animIndex 0, 1 and 2 marks the part that is playing, and m_ended
 * signals CheckTransition.
 */
using UnityEngine;

public class CatSitDownState : CatFSMState
{
	public CatSitDownState(CatFSMStateMachine parent, Cat cat)
		: base(parent, cat, CatFSMStateType.SitDown)
	{
	}

	protected override void OnEnter()
	{
		m_animIndex = 0;
		m_timer = HoldTime;
		m_ended = false;
		Cat.Anim.CrossFade("zuoxia_qishi");
	}

	protected override void OnExit()
	{
	}

	protected override void OnUpdate()
	{
		if (m_animIndex == 0)
		{
			// Each part waits for the previous clip to finish, so a looping start clip would never
			// advance.
			if (!Cat.Anim.isPlaying)
			{
				m_animIndex = 1;
				Cat.Anim.CrossFade("zuoxia_daiji");
			}
		}
		else if (m_animIndex == 1)
		{
			// The hold part lasts from the countdown until m_timer first drops below zero.
			m_timer -= Time.deltaTime;
			if (m_timer < 0f)
			{
				m_animIndex = 2;
				Cat.Anim.CrossFade("zuoxia_jieshu");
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
}
