/*
 * A stack backed by a list whose last element is the top. Popping an empty stack returns
 * default(T) instead of throwing. For reference types, null can therefore mean either empty or a
 * pushed null. Enumeration runs bottom to top in push order, not pop order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class IxdeniaStack<T> : IEnumerable<T>
{
    private List<T> items = new List<T>();

    // Push
    public void Push(T item)
    {
        items.Add(item);
    }

    // Pop
    public T Pop()
    {
		if(items.Count != 0)
		{
	        T item = items[items.Count - 1];
	        items.RemoveAt(items.Count - 1);
	        return item;
		}
		return default(T);
    }

	// remove at a position
	public void RemoveAt(int itemAtPosition)
	{
		items.RemoveAt(itemAtPosition);
	}

	// remove
	public void Remove(T item)
	{
		items.Remove(item);
	}

    // Count
    public int Count
    {
        get
        {
            return items.Count;
        }
    }

    public IEnumerator<T> GetEnumerator()
    {
        return items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return items.GetEnumerator();
    }
}
