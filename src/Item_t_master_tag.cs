/*
 * Serializable tag row: an ID plus a name localized on read.
 */
using System;

[Serializable]
public class Item_t_master_tag
{
    //标签ID
    public uint f_TagId;
    //标签名称
    public string f_TagName_old;
    public string f_TagName { get { return Localization.Get(f_TagName_old); } }
}
