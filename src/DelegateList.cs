using System.Collections.Generic;

/// <summary>
/// The handlers of one listener event; += and -= add and remove a handler.
/// </summary>
public class DelegateList<T> : List<T>
{
	public static DelegateList<T> operator +(DelegateList<T> list, T handler)
	{
		list.Add(handler);
		return list;
	}

	public static DelegateList<T> operator -(DelegateList<T> list, T handler)
	{
		list.Remove(handler);
		return list;
	}
}
