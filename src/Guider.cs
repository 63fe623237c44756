/*
 * Plays a guide character's actions, each a chain of clips, and sets a face material from
 * keyframes while a clip plays. Start registers every clip under the action type name plus its
 * index. PlayAction selects an action and starts its first clip. Update walks through the chain
 * and then falls back to Idle or, after enough idle time, to a random xiuxian action, firing the
 * end callback as each clip ends.
 */
using UnityEngine;

public class Guider : MonoBehaviour
{
	private void Start()
	{
		m_data = base.GetComponent<GuiderData>();
		for (int i = 0; i < m_data.m_actions.Length; i++)
		{
			GuiderData.Action action = m_data.m_actions[i];
			for (int j = 0; j < action.AnimClips.Length; j++)
			{
				AnimationClip animationClip = action.AnimClips[j];
				// An action of type Shy with two clips registers "Shy0" and "Shy1", the names that
				// PlayAction, Update and IsPlaying rebuild from Type and m_animIndex.
				string newName = action.Type.ToString() + j;
				m_data.m_animation.AddClip(animationClip, newName);
			}
		}
	}

	private void Update()
	{
		if (m_playingAction != null)
		{
			// The face is updated every frame from the current clip's normalized time.
			PlayExpression(m_playingAction, m_data.m_animation[m_playingAction.Type.ToString() + m_animIndex]);
			if (!m_data.m_animation.isPlaying)
			{
				// Once the last clip of the chain is done, more than 5 seconds of accumulated idle
				// time picks a random xiuxian action and resets the timer; otherwise Idle
				// restarts.
				m_animIndex++;
				if (m_animIndex < m_playingAction.AnimClips.Length)
				{
					m_data.m_animation.Play(m_playingAction.Type.ToString() + m_animIndex);
				}
				else if (m_timer > PlayXiuXianAnimInterval)
				{
					m_timer = 0f;
					PlayRandomXiuxianAnim();
				}
				else
				{
					PlayAction(GuiderData.ActionType.Idle);
				}
				// The callback fires after every clip that ends, not just at the end of the whole
				// chain.
				if (EndAnimationCallback != null)
				{
					EndAnimationCallback();
				}
			}
			if (m_playingAction != null && m_playingAction.Type == GuiderData.ActionType.Idle)
			{
				// Only time spent in Idle counts toward the 5-second threshold.
				m_timer += Time.deltaTime;
			}
		}
		else if (!m_data.m_animation.isPlaying)
		{
			// With no action selected, Idle is started once the Animation stops.
			PlayAction(GuiderData.ActionType.Idle);
		}
	}

	private void PlayRandomXiuxianAnim()
	{
		// The int overload excludes the maximum, so actionNo is 1, 2 or 3.
		int actionNo = Random.Range(1, 4);
		GuiderData.ActionType type;
		switch (actionNo)
		{
		case 1:
			type = GuiderData.ActionType.xiuxian_01;
			break;
		case 2:
			type = GuiderData.ActionType.xiuxian_02;
			break;
		case 3:
			type = GuiderData.ActionType.xiuxian_03;
			break;
		default:
			type = GuiderData.ActionType.xiuxian_01;
			break;
		}
		PlayAction(type);
	}

	public void PlayAction(GuiderData.ActionType type)
	{
		m_playingAction = null;
		// The first action with a matching type wins. If none matches, m_playingAction stays null
		// and nothing plays.
		for (int i = 0; i < m_data.m_actions.Length; i++)
		{
			if (m_data.m_actions[i].Type == type)
			{
				m_playingAction = m_data.m_actions[i];
				m_animIndex = 0;
				break;
			}
		}
		if (m_playingAction == null)
		{
			return;
		}
		m_data.m_animation.Play(m_playingAction.Type.ToString() + m_animIndex);
	}

	private void PlayExpression(GuiderData.Action action, AnimationState state)
	{
		if (action == null)
		{
			return;
		}
		for (int i = 0; i < action.Expression.Length; i++)
		{
			float start = action.Expression[i].x;
			// Each key's x is the normalized time where its face starts, and that face holds until
			// the next key's x, or until 1 for the last key.
			float end = ((i + 1 >= action.Expression.Length) ? 1f : action.Expression[i + 1].x);
			if (state.normalizedTime >= start && state.normalizedTime <= end)
			{
				// y is a cell index in a grid four cells wide: y = 6 gives column 2, row 1.
				int cellX = (int)(action.Expression[i].y % 4f);
				int cellY = (int)(action.Expression[i].y / 4f);
				m_data.m_matFace.SetInt("_CellX", cellX);
				m_data.m_matFace.SetInt("_CellY", cellY);
				break;
			}
		}
	}

	public bool IsPlaying(GuiderData.ActionType type)
	{
		// Checks the indexed clip name of the action now playing.
		return m_playingAction != null && m_playingAction.Type == type && m_data.m_animation.IsPlaying(type.ToString() + m_animIndex);
	}

	public void SetEndActionCallback(System.Action callback)
	{
		EndAnimationCallback = callback;
	}

	public void Stop()
	{
		if (null != m_data)
		{
			m_data.m_animation.Stop();
		}
	}

	public GameObject Obj
	{
		get
		{
			if (null == obj)
			{
				obj = base.gameObject;
			}
			return obj;
		}
	}

	private const float PlayXiuXianAnimInterval = 5f;

	private GuiderData m_data;

	private GuiderData.Action m_playingAction;

	private int m_animIndex;

	private float m_timer;

	public GameObject obj;

	private System.Action EndAnimationCallback;
}
