namespace ClientData
{
    /// <summary>
    /// Implicit values 0 to 4 in listed order. Inserting an entry shifts the later actions.
    /// </summary>
    public enum eCourtyardPlantAction
    {
        jiayuan_bozhong = 0, // 播种
        jiayuan_chanchu,     // 铲除
        jiayuan_jiaoshui,    // 浇水
        jiayuan_shouhuo,     // 收获
        jiayuan_shifei       // 施肥
    }
}
