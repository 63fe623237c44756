/// <summary>
/// Values of EGUIEvent as UI_CourtyardPetItem, UI_CourtyardPurchaseWnd, UI_CourtyardShopManagerWnd use them.
/// </summary>
public enum EGUIEvent
{
    str_OnBuyPetRes = 0,
    OnPurchaseShopInfoRes = 1,
    OnPurchaseShopItemRes = 2,
    HomePet_GotoBuyPet = 3,
    str_IsHavePetDropReward = 4,
}
