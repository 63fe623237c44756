/// <summary>
/// Walks a cat to a random spot with a walk clip. On arrival it switches to Idle, and a click hands
/// the next state to the parent; a click is checked first. OnExit removes the click listener and
/// stops movement, so leaving midway does not leave the cat moving.
/// </summary>
public class CatWalkState : CatFSMState
{
	public CatWalkState(CatFSMStateMachine parent, Cat cat)
		: base(parent, cat, CatFSMStateType.Walk)
	{
	}

	protected override void OnEnter()
	{
		m_clickedCat = false;
		m_reached = false;
		Common.Messenger.Messenger<Cat>.AddListener("OnClickRoomCat", new Common.Messenger.Callback<Cat>(OnClickCat));
		// m_reached is set only by RandomMove's completion callback.
		this.Cat.RandomMove(false, delegate
		{
			m_reached = true;
		});
		string walkAnimName = this.Cat.GetWalkAnimName();
		this.Cat.Anim.CrossFade(walkAnimName);
	}

	private void OnClickCat(Cat cat)
	{
		if (cat == this.Cat)
		{
			m_clickedCat = true;
		}
	}

	protected override void OnExit()
	{
		Common.Messenger.Messenger<Cat>.RemoveListener("OnClickRoomCat", new Common.Messenger.Callback<Cat>(OnClickCat));
		this.Cat.StopMove();
	}

	private void OnClickCat()
	{
		m_clickedCat = true;
	}

	protected override void OnUpdate()
	{
		// The walk clip restarts whenever it stops, so the cat keeps animating however long the
		// move takes.
		if (!this.Cat.Anim.isPlaying)
		{
			string walkAnimName = this.Cat.GetWalkAnimName();
			this.Cat.Anim.CrossFade(walkAnimName);
		}
	}

	public override CatFSMStateType CheckTransition()
	{
		if (m_clickedCat)
		{
			// A click in the same frame as arrival wins over the switch to Idle.
			return Parent.GetNextStateWhenClick();
		}
		if (m_reached)
		{
			return CatFSMStateType.Idle;
		}
		return StateType;
	}

	private bool m_clickedCat;

	private bool m_reached;
}
