namespace ClientData
{
    /// <summary>
    /// No explicit values, so SlotMachine is 0 and Destiny is 3.
    /// </summary>
    public enum eSpiritCatchType
    {
        SlotMachine,   //老虎机
        SportsMeeting,  //运动会
        Test, //该类型现在仅用于测试
        Destiny,	 //天命精灵
    }
}
