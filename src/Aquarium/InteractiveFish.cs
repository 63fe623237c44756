/*
 * Three small state enums for aquarium fish. None gives numbers after its first member, so each
 * counts up from zero in declaration order.
 */
namespace Aquarium
{

    public enum eAquariumFishState
    {
        idle = 0,
        move,
        eat,
    }

    public enum eFishChangeState
	{
        AutoMove = 0,
        FindFood,
        KeepHold, //保持
    }

    /// <summary>
    /// eFishState has the same names and values 0 to 2 as eAquariumFishState, but it is a separate
    /// type, so moving a value between them needs an explicit cast.
    /// </summary>
    public enum eFishState
	{
        idle,        //闲置状态
        move,        //移动,
        eat,
    }
}
