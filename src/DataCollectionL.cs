/*
 * List-backed DataCollection<T> that appends items in insertion order and makes count and
 * GetDataValueAt read that list.
 */
using System;
using System.Collections.Generic;

public abstract class DataCollectionL<T> : DataCollection<T>
{
	protected List<T> _infomation  = new List<T>();

	public void AddInformation(T val)
	{
		this._infomation.Add(val);
	}

	public override int count
	{
		get
		{
			return this._infomation.Count;
		}
	}

	public override T GetDataValueAt(int index)
	{
		// An empty list, or any index at or past the end, returns default(T).
		if (this._infomation.Count > 0)
		{
			if (index >= this._infomation.Count)
			{
				return default(T);
			}
			return this._infomation[index];
		}
		return default(T);
	}

	public void Clear()
	{
		this._infomation.Clear();
	}

	public void Remove(int index)
	{
		// An index at or past the end is ignored instead of throwing.
		if (index < this._infomation.Count)
		{
			this._infomation.RemoveAt(index);
		}
	}
}
