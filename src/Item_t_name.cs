using System;

/// <summary>
/// A random name row; the column note gives f_key a range of 1 to 10000.
/// </summary>
[Serializable]
public class Item_t_name
{
    //随机数_1-10000 
    public int f_key;      //随机数_1-10000      
    //姓名(单字) 
    public string f_name1; //姓名(单字)              
    //姓名(双字) 
    public string f_name2; //姓名(双字)              
    //姓名(三字或更多) 
    public string f_name3; //姓名(三字或更多)              
}
