/*
 * Wraps an untyped sequence, such as a set of data rows, as IEnumerable<T>, and casts each item to
 * T lazily during enumeration.
 */
using System.Collections;
using System.Collections.Generic;
using System.Web;

internal class EnumerableDataRowList<T> : IEnumerable<T>
{
	private IEnumerable dataRows;

	internal EnumerableDataRowList(IEnumerable items)
	{
		this.dataRows = items;
	}

	IEnumerator<T> IEnumerable<T>.GetEnumerator()
	{
		foreach(T row in this.dataRows)
		{
			yield return row;
		}
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		IEnumerable<T> e = this;
		return e.GetEnumerator();
	}
}
