/*
 * Non-keyed base for collections read by position. Subclasses override GetDataValueAt and count,
 * and the explicit interface methods route through them. The defaults return default(T) and a
 * count of -1, so a subclass that overrides neither reports nothing from GetLastDataValueAt.
 */
using System;

public abstract class DataCollection<T> : IDataCollection, IDataCollection<T>
{
	private Action dataChanged;

	public Action DataChanged
	{
		get
		{
			return this.dataChanged;
		}
		set
		{
			this.dataChanged = value;
		}
	}

	public virtual T GetDataValueAt(int index)
	{
		return default(T);
	}

	object IDataCollection.GetDataValueAt(int index)
	{
		return this.GetDataValueAt(index);
	}

	object IDataCollection.GetLastDataValueAt(int lastIndex)
	{
		// lastIndex counts from the end: with count 3, lastIndex 1 reads index 1.
		int index = this.count - lastIndex - 1;
		T result;
		if (index >= 0)
		{
			result = this.GetDataValueAt(index);
		}
		else
		{
			result = default(T);
		}
		return result;
	}

	T IDataCollection<T>.GetDataValueAt(int index)
	{
		return this.GetDataValueAt(index);
	}

	T IDataCollection<T>.GetLastDataValueAt(int lastIndex)
	{
		int index = this.count - lastIndex - 1;
		T result;
		if (index >= 0)
		{
			result = this.GetDataValueAt(index);
		}
		else
		{
			result = default(T);
		}
		return result;
	}

	public virtual int count
	{
		get
		{
			return -1;
		}
	}

	/// <summary>
	/// Invokes DataChanged only when a handler is set; no other method here invokes it.
	/// </summary>
	public void AcceptChanges()
	{
		if (this.DataChanged != null)
		{
			this.DataChanged();
		}
	}

	public virtual bool FillData()
	{
		return false;
	}

	public virtual int capacity
	{
		get
		{
			return this.count;
		}
	}

	public virtual int selectIndex
	{
		get
		{
			return -1;
		}
		set
		{
		}
	}
}
