using System;
using System.Collections.Generic;

/// <summary>
/// Reuses objects: objects lists the ones handed out; PutObject takes one back.
/// </summary>
public class ObjectPool<T>
{
	private Func<T> _factory;
	private List<T> _free = new List<T>();

	public List<T> objects = new List<T>();

	public ObjectPool(Func<T> factory, int count = 0)
	{
		_factory = factory;
		for (int i = 0; i < count; i++)
		{
			_free.Add(factory());
		}
	}

	public T GetObject()
	{
		T obj;
		if (_free.Count > 0)
		{
			obj = _free[_free.Count - 1];
			_free.RemoveAt(_free.Count - 1);
		}
		else
		{
			obj = _factory();
		}
		objects.Add(obj);
		return obj;
	}

	public void PutObject(T obj)
	{
		if (objects.Remove(obj))
		{
			_free.Add(obj);
		}
	}
}
