/*
 * Keyed collection base that stores T1 items in a dictionary under T2 keys and also exposes them
 * by position, so callers of the index-based IDataCollection interfaces can walk a dictionary.
 * Every positional read goes through keys, which copies the dictionary's keys into a fresh list on
 * each call. Position order therefore follows the dictionary's enumeration order. AcceptChanges
 * runs the BeforeAcceptChanges hook and then raises DataChanged. Adding or removing items does not
 * raise it by itself.
 */
using System;
using System.Collections.Generic;

public abstract class DataCollection<T1, T2> : IDataCollection, IDataCollection<T1> where T1 : class, new()
{
	private Action dataChanged;

	protected Dictionary<T2, T1> _informations = new Dictionary<T2, T1>();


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

	public virtual bool FillData()
	{
		return false;
	}

	object IDataCollection.GetDataValueAt(int index)
	{
		return this.GetDataValueAt(index);
	}

	object IDataCollection.GetLastDataValueAt(int lastIndex)
	{
		// Counts back from the end: with count 5, lastIndex 0 gives index 4, and lastIndex 5 gives
		// -1, which yields null.
		int index = this.count - lastIndex - 1;
		object result;
		if (index >= 0)
		{
			result = this.GetDataValueAt(index);
		}
		else
		{
			result = null;
		}
		return result;
	}

	T1 IDataCollection<T1>.GetDataValueAt(int index)
	{
		return this.GetDataValueAt(index);
	}

	T1 IDataCollection<T1>.GetLastDataValueAt(int lastIndex)
	{
		int index = this.count - lastIndex - 1;
		T1 result;
		if (index >= 0)
		{
			result = this.GetDataValueAt(index);
		}
		else
		{
			result = default(T1);
		}
		return result;
	}

	public T1 GetDataValueAt(int index)
	{
		// Each call copies the keys through keys. An index at or past the end yields default(T1)
		// instead of throwing.
		if (index >= this.keys.Count)
		{
			return default(T1);
		}
		return this._informations[this.keys[index]];
	}

	public T1 GetLastDataValueAt(int lastIndex)
	{
		int index = this.count - lastIndex - 1;
		T1 result;
		if (index >= 0)
		{
			result = this.GetDataValueAt(index);
		}
		else
		{
			result = default(T1);
		}
		return result;
	}

	public T1 this[T2 index]
	{
		get
		{
			// A missing key returns default(T1) rather than throwing.
			if (!this._informations.ContainsKey(index))
			{
				return default(T1);
			}
			return this._informations[index];
		}
	}

	public virtual List<T2> keys
	{
		get
		{
			return new List<T2>(this._informations.Keys);
		}
	}

	public virtual int count
	{
		get
		{
			return this._informations.Count;
		}
	}

	public bool ContainsKey(T2 index)
	{
		return this._informations.ContainsKey(index);
	}

	/// <summary>
	/// An existing key is overwritten, so adding a duplicate key replaces its value and leaves
	/// count unchanged.
	/// </summary>
	public void AddInformation(T2 index, T1 information)
	{
		if (this._informations.ContainsKey(index))
		{
			this._informations[index] = information;
		}
		else
		{
			this._informations.Add(index, information);
		}
	}

	public void Remove(T2 index)
	{
		this._informations.Remove(index);
	}

	public void RemoveAt(int pos)
	{
		// Maps the position to a key through the same key snapshot that GetDataValueAt uses.
		this._informations.Remove(this.keys[pos]);
	}

	public virtual void Clear()
	{
		this._informations.Clear();
	}

	protected virtual void BeforeAcceptChanges()
	{
	}

	public void AcceptChanges()
	{
		this.BeforeAcceptChanges();
		if (this.DataChanged != null)
		{
			this.DataChanged();
		}
	}
}
