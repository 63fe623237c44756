namespace ClientData
{
    /// <summary>
    /// Tabs of the courtyard shop, numbered 0 to 3.
    /// </summary>
    public enum eCourtyardShop
    {
        Purchase = 0,  // 采购
        Order = 1, // 订单
        Workshop = 2, // 工坊
        Pet = 3,    // 家园宠物
    }
}
