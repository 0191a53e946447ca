// Stand-in for the engine's UnityScript runtime library (UnityScript.Lang): the growable Array,
// UnityBuiltins.parseFloat, the for-in loop helpers of UnityRuntimeServices and
// Extensions.get_length. A plain stand-in written for this project's scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;

namespace UnityScript.Lang
{
	/// <summary>
	/// The dynamic list of UnityScript. Setting an index at (or beyond) its length appends,
	/// filling any gap with null; new Array(n) holds n nulls.
	/// </summary>
	public class Array : IList, ICoercible
	{
		private List<object> items = new List<object>();

		public Array() {}

		/// <summary>n nulls, so indices 0..n-1 can be read and written.</summary>
		public Array(int capacity)
		{
			for (int i = 0; i < capacity; i++) items.Add(null);
		}

		/// <summary>The given values in order (a built-in array passes its elements; null gives an empty Array).</summary>
		public Array(params object[] values)
		{
			if (values != null) items.AddRange(values);
		}

		/// <summary>As UnityScript: a built-in array converts to an Array of its elements.</summary>
		public static implicit operator Array(System.Array values)
		{
			if (values == null) return null;
			Array a = new Array();
			foreach (object v in values) a.items.Add(v);
			return a;
		}

		public int length { get { return items.Count; } }
		public int Count  { get { return items.Count; } }

		public object this[int index]
		{
			get { return items[index]; }
			set
			{
				if (index < 0) throw new ArgumentOutOfRangeException("index");
				while (items.Count < index) items.Add(null);
				if (index == items.Count) items.Add(value);
				else items[index] = value;
			}
		}

		public void Add(object value) { items.Add(value); }

		/// <summary>Appends value and returns the new length.</summary>
		public int Push(object value)
		{
			items.Add(value);
			return items.Count;
		}

		/// <summary>Removes and returns the last element.</summary>
		public object Pop()
		{
			object v = items[items.Count - 1];
			items.RemoveAt(items.Count - 1);
			return v;
		}

		/// <summary>Removes and returns the first element.</summary>
		public object Shift()
		{
			object v = items[0];
			items.RemoveAt(0);
			return v;
		}

		public void RemoveAt(int index) { items.RemoveAt(index); }
		public void Clear() { items.Clear(); }

		/// <summary>A built-in array of the given element type holding the elements in order.</summary>
		public System.Array ToBuiltin(Type type)
		{
			System.Array result = System.Array.CreateInstance(type, items.Count);
			System.Array.Copy(items.ToArray(), result, items.Count);
			return result;
		}

		/// <summary>The runtime's cast: an Array becomes a built-in array of the asked element type.</summary>
		public object Coerce(Type toType)
		{
			if (toType.IsArray) return ToBuiltin(toType.GetElementType());
			return this;
		}

		public IEnumerator GetEnumerator() { return items.GetEnumerator(); }

		public override string ToString() { return string.Join(",", items); }

		// The rest of IList, for the runtime helpers.
		int IList.Add(object value) { items.Add(value); return items.Count - 1; }
		bool IList.Contains(object value) { return items.Contains(value); }
		int IList.IndexOf(object value) { return items.IndexOf(value); }
		void IList.Insert(int index, object value) { items.Insert(index, value); }
		void IList.Remove(object value) { items.Remove(value); }
		bool IList.IsFixedSize { get { return false; } }
		bool IList.IsReadOnly { get { return false; } }
		void ICollection.CopyTo(System.Array array, int index) { ((ICollection)items).CopyTo(array, index); }
		bool ICollection.IsSynchronized { get { return false; } }
		object ICollection.SyncRoot { get { return ((ICollection)items).SyncRoot; } }
	}

	public static class UnityBuiltins
	{
		/// <summary>The number written in value; throws FormatException when there is none.</summary>
		public static float parseFloat(string value) { return float.Parse(value); }
		public static float parseFloat(int value) { return (float)value; }
	}

	/// <summary>The helpers the UnityScript compiler emits for a for-in loop.</summary>
	public static class UnityRuntimeServices
	{
		/// <summary>
		/// The loop's enumerator: over a list it can write the loop variable back (see Update);
		/// over any other enumerable its own enumerator; null loops over nothing, and any other
		/// single object is looped over once.
		/// </summary>
		public static IEnumerator GetEnumerator(object obj)
		{
			if (obj == null) return new object[0].GetEnumerator();
			IEnumerator enumerator = obj as IEnumerator;
			if (enumerator != null) return enumerator;
			IList list = obj as IList;
			if (list != null && !list.IsReadOnly) return new ListUpdateableEnumerator(list);
			IEnumerable enumerable = obj as IEnumerable;
			if (enumerable != null) return enumerable.GetEnumerator();
			return new object[] { obj }.GetEnumerator();
		}

		/// <summary>
		/// Writes the loop variable's value back into the list at the current position; over
		/// anything that is not a list it does nothing.
		/// </summary>
		public static void Update(IEnumerator e, object newValue)
		{
			ListUpdateableEnumerator updateable = e as ListUpdateableEnumerator;
			if (updateable != null) updateable.Update(newValue);
		}

		private class ListUpdateableEnumerator : IEnumerator
		{
			private IList list;
			private int current = -1;

			public ListUpdateableEnumerator(IList list) { this.list = list; }

			public object Current { get { return list[current]; } }
			public bool MoveNext() { current++; return current < list.Count; }
			public void Reset() { current = -1; }

			public void Update(object newValue)
			{
				if (current >= 0 && current < list.Count) list[current] = newValue;
			}
		}
	}

	public static class Extensions
	{
		public static int get_length(this System.Array a) { return a.Length; }
		public static int get_length(this string s) { return s.Length; }
	}
}
