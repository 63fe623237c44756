/*
 * Plain data holder pairing a ChatParam with a CreateRoomType; it has no behavior.
 */
using ClientData;
using Common;

public class JumpExtend
{
	public ChatParam chatParam;

	public CreateRoomType roomType;
}
