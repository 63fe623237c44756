/// <summary>
/// Plays a single roll clip and returns to Idle on the first check after the cat's animation stops
/// playing.
/// </summary>
public class CatRollState : CatFSMState
{
	public CatRollState(CatFSMStateMachine parent, Cat cat)
		: base(parent, cat, CatFSMStateType.RollGround)
	{
	}

	protected override void OnEnter()
	{
		this.Cat.Anim.CrossFade("dagun");
	}

	protected override void OnExit()
	{
	}

	protected override void OnUpdate()
	{
	}

	public override CatFSMStateType CheckTransition()
	{
		if (!this.Cat.Anim.isPlaying)
		{
			return CatFSMStateType.Idle;
		}
		return StateType;
	}
}
