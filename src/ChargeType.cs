/// <summary>
/// Values of ChargeType as UI_RechargeItemWidget uses them.
/// </summary>
public enum ChargeType
{
    ProxyCharge = 0,
}
