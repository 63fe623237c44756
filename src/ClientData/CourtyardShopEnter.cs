/*
 * Plain data holder with no logic: a courtyard shop value, an NPC display flag and a purchase ID.
 */
namespace ClientData;

public class CourtyardShopEnter
{
	public eCourtyardShop CourtyardShop;

	public bool ShowNpc;

	public uint ShowOnlyPurchaseID;
}
