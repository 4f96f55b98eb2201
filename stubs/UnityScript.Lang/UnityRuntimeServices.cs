// Stand-in for the UnityScript runtime's UnityScript.Lang.UnityRuntimeServices (for-in iteration with write-back).
using System;
using System.Collections;

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		public static readonly IEnumerator EmptyEnumerator = new object[0].GetEnumerator();

		public static IEnumerator GetEnumerator(object obj)
		{
			if (obj == null)
				throw new ArgumentNullException("obj", "Cannot iterate over null.");
			if (obj is IList list)
				return new ListEnumerator(list);
			if (obj is IEnumerable enumerable)
				return enumerable.GetEnumerator();
			throw new ArgumentException("Cannot iterate over a value of type '" + obj.GetType().FullName + "'.", "obj");
		}

		public static void Update(IEnumerator enumerator, object newValue)
		{
			if (enumerator is ListEnumerator listEnumerator)
				listEnumerator.Set(newValue);
		}

		private sealed class ListEnumerator : IEnumerator
		{
			private readonly IList list;
			private int index = -1;

			public ListEnumerator(IList list)
			{
				this.list = list;
			}

			public object Current
			{
				get
				{
					if (index < 0 || index >= list.Count)
						throw new InvalidOperationException("Enumeration has not started or has ended.");
					return list[index];
				}
			}

			public bool MoveNext()
			{
				if (index < list.Count)
					index++;
				return index < list.Count;
			}

			public void Reset()
			{
				index = -1;
			}

			public void Set(object value)
			{
				if (index < 0 || index >= list.Count)
					throw new InvalidOperationException("No current element to update.");
				list[index] = value;
			}
		}
	}
}
