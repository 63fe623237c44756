/*
 * Indexed data source contracts; the generic interface returns typed values and does not extend
 * the non-generic one.
 */
using System;

public interface IDataCollection
{
    Action DataChanged { get; set; }
    int count { get; }
    int capacity { get; }
    int selectIndex { get; set; }
    bool FillData();
    object GetDataValueAt(int index);
    object GetLastDataValueAt(int index);
}

public interface IDataCollection<T>
{
    T GetDataValueAt(int index);
    T GetLastDataValueAt(int index);
}
