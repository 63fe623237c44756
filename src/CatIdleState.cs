/// <summary>
/// Keeps a cat idle until it is clicked or the base hold time is reached; a click lets the parent
/// machine choose the next state, otherwise the cat walks. The click listener is registered only
/// between OnEnter and OnExit.
/// </summary>
public class CatIdleState : CatFSMState
{
	public CatIdleState(CatFSMStateMachine parent, Cat cat)
		: base(parent, cat, CatFSMStateType.Idle)
	{
	}

	public override CatFSMStateType CheckTransition()
	{
		if (m_clickedCat)
		{
			return Parent.GetNextStateWhenClick();
		}
		if (ReachHoldTime)
		{
			return CatFSMStateType.Walk;
		}
		return StateType;
	}

	protected override void OnEnter()
	{
		m_clickedCat = false;
		Common.Messenger.Messenger<Cat>.AddListener("OnClickRoomCat", new Common.Messenger.Callback<Cat>(OnClickCat));
		string idleAnimName = this.Cat.GetIdleAnimName();
		this.Cat.Anim.CrossFade(idleAnimName);
	}

	protected override void OnExit()
	{
		Common.Messenger.Messenger<Cat>.RemoveListener("OnClickRoomCat", new Common.Messenger.Callback<Cat>(OnClickCat));
	}

	private void OnClickCat(Cat cat)
	{
		// The click message is raised for any room cat, so only clicks on this state's own cat
		// count.
		if (cat == this.Cat)
		{
			m_clickedCat = true;
		}
	}

	protected override void OnUpdate()
	{
	}

	private bool m_clickedCat;
}
