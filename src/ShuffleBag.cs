using System.Collections.Generic;

/// <summary>
/// Draws its items in random order without putting them back; once empty it is filled again with
/// everything that was added.
/// </summary>
public class ShuffleBag<T>
{
	private List<T> _items = new List<T>();
	private int _left;

	public void Add(T item, int amount)
	{
		for (int i = 0; i < amount; i++)
		{
			_items.Add(item);
		}
		_left = _items.Count;
	}

	public T Next()
	{
		if (_left <= 0)
		{
			_left = _items.Count;
		}
		int r = NMRandom.Int(_left);
		T item = _items[r];
		// The drawn item is swapped behind the part still to draw.
		_items[r] = _items[_left - 1];
		_items[_left - 1] = item;
		_left--;
		return item;
	}
}
