/*
 * A string-keyed dictionary of arbitrary objects that implements the generic and non-generic
 * dictionary and collection interfaces by forwarding to a private Dictionary, so it can be passed
 * and shared by reference. It is also the type JsonFx builds for JSON objects. Reads go through
 * the virtual Query and writes through the virtual Set, so a subclass overriding those two changes
 * the indexers, Add and TryGetValue at once. Remove, Clear and ContainsKey go straight to the
 * inner dictionary. Typed Query helpers turn missing keys into defaults and convert stored
 * numbers.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using JsonFx.Json;

namespace TELVEREN.Foundation
{
    /// <summary>
    /// Database class.
    /// Extends Dictionary.
    /// Because Dictionary can't be reference-assignable, we choose to inherit interfaces instead.
    /// </summary>
	public class Dbase : IEnumerable, System.Collections.ICollection, IDictionary, ICollection<KeyValuePair<string, object>>, IDictionary<string, object>, IEnumerable<KeyValuePair<string, object>>
    { 	
		public Dbase()
		{ data = new Dictionary<string, object>(); }
		public Dbase(int capacity)
		{ data = new Dictionary<string, object>(capacity); }
		
		/// <summary>
		/// Takes alternating key/value arguments, so ("hp", 10, "name", "x") gives two entries. A
		/// pair whose key is not a string is skipped, and a trailing unpaired value is dropped
		/// because the loop stops at Length - 1.
		/// </summary>
		public Dbase(params object[] paras)
			: this(paras.Length / 2)
		{ for (int i = 0; i < paras.Length - 1; i += 2)
			{ if(!(paras[i] is string)) continue;
			string idx = paras[i] as string;
			this.Set (idx, paras[i + 1]); }
		}
		
		// Set a new JsonFx data type when Json reader encounters a new json entity.
		static Dbase()
		{
			// Runs once before Dbase is first used; from then on JsonFx reads JSON objects into
			// Dbase and JSON arrays into object[], so parsed configs can be read with the Query
			// helpers.
			JsonReader.RegisterDefaultDictionaryType<Dbase>();
			JsonReader.RegisterDefaultArrayType<object[]>();
		}
		
		private Dictionary<string, object> data;
		
		#region IDictionary
		bool IDictionary.IsFixedSize
		{ get{ return ((IDictionary)data).IsFixedSize; } }
		
		bool IDictionary.IsReadOnly
		{ get{ return ((IDictionary)data).IsReadOnly; } }
		
		System.Collections.ICollection IDictionary.Keys
		{ get{ return ((IDictionary)data).Keys; } }
		
		System.Collections.ICollection IDictionary.Values
		{ get{ return ((IDictionary)data).Values; } }
		
		/// <summary>
		/// Unlike the public string indexer, this one throws KeyNotFoundException for a missing
		/// key, and a non-string key fails the cast with InvalidCastException.
		/// </summary>
		object IDictionary.this[object key]
		{ get{ if(!this.ContainsKey((string)key)) throw new KeyNotFoundException();
			return this.Query((string)key); }
			set{ this.Set((string)key, value); } }
		
		void IDictionary.Add(object key, object value)
		{ this.Add((string)key, value); }
		
		void IDictionary.Clear()
		{ this.Clear(); }
		
		bool IDictionary.Contains(object key)
		{ return this.ContainsKey((string)key); }
		
		void IDictionary.Remove(object key)
		{ this.Remove((string)key); }
		
		bool System.Collections.ICollection.IsSynchronized
		{ get{ return ((System.Collections.ICollection)data).IsSynchronized; } }
		
		object System.Collections.ICollection.SyncRoot
		{ get{ return ((System.Collections.ICollection)data).SyncRoot; } }
		
		void System.Collections.ICollection.CopyTo(Array array, int index)
		{ ((System.Collections.ICollection)data).CopyTo(array, index); }
		
		// Generic interfaces.

		void IDictionary<string, object>.Add(string key, object value)
		{ this.Add(key, value); }
		
		bool IDictionary<string, object>.ContainsKey(string key)
		{ return this.ContainsKey(key); }
		
		bool IDictionary<string, object>.Remove(string key)
		{ return this.Remove(key); }
		
		bool IDictionary<string, object>.TryGetValue(string key, out object value)
		{ return this.TryGetValue(key, out value); }
		
		int ICollection<KeyValuePair<string, object>>.Count
		{ get{ return ((ICollection<KeyValuePair<string, object>>)data).Count; } }
		
		bool ICollection<KeyValuePair<string, object>>.IsReadOnly
		{ get{ return ((ICollection<KeyValuePair<string, object>>)data).IsReadOnly; } }
		
		void ICollection<KeyValuePair<string, object>>.Add(KeyValuePair<string, object> item)
		{ this.Add(item); }
		
		void ICollection<KeyValuePair<string, object>>.Clear()
		{ this.Clear(); }
		
		bool ICollection<KeyValuePair<string, object>>.Contains(KeyValuePair<string, object> item)
		{ return this.Contains(item); }
		
		void ICollection<KeyValuePair<string, object>>.CopyTo(KeyValuePair<string, object>[] array, int arrayIndex)
		{ ((ICollection<KeyValuePair<string, object>>)data).CopyTo(array, arrayIndex); }
		
		bool ICollection<KeyValuePair<string, object>>.Remove(KeyValuePair<string, object> item)
		{ return this.Remove(item); }
		
		IEnumerator<KeyValuePair<string, object>> IEnumerable<KeyValuePair<string, object>>.GetEnumerator()
		{ return ((IEnumerable<KeyValuePair<string, object>>)data).GetEnumerator(); }

		System.Collections.IDictionaryEnumerator IDictionary.GetEnumerator()
		{ return ((IDictionary)data).GetEnumerator(); }
		
		IEnumerator IEnumerable.GetEnumerator()
		{ return ((System.Collections.IEnumerable)data).GetEnumerator(); }
		
		private bool IDictionaryTryGetValue(string key, out object value)
		{ return this.TryGetValue(key, out value); }
		#endregion
		
		public int Count
		{ get{ return ((System.Collections.ICollection)data).Count; } }

		/// <summary>
		/// Keys and Values return the inner dictionary's live collections, so they reflect later
		/// changes and cannot be enumerated while entries are added or removed.
		/// </summary>
		public ICollection<string> Keys
		{ get{ return ((IDictionary<string, object>)data).Keys; } }

		public ICollection<object> Values
		{ get{ return ((IDictionary<string, object>)data).Values; } }
		
		/// <summary>
        /// Engine Interface
        /// </summary>
		public object this[string key]
		{ get{ return this.ContainsKey(key) ? this.Query(key) : null; }
			// A missing key reads as null rather than throwing, so an absent key and a stored null
			// look the same here.
			set{ this.Set(key, value); } }
 
		/// <summary>
		/// Serializes the whole Dbase as JSON text with JsonFx's default writer settings.
		/// </summary>
		public override string ToString()
		{ var settings = new JsonWriterSettings();
			var sb = new StringBuilder();
			using (var writer = new JsonWriter(sb, settings))
			{ writer.Write(this); }
			return sb.ToString();
		}

        // Virtual function for accessing data.
        public virtual object Query(string key)
        {
            object value = null;
            data.TryGetValue(key, out value);
            return value;
        }

        // Virtual function for setting data.
        public virtual void Set(string key, object value) { this.data[key] = value; }
		
        /// <summary>
        /// Both Add overloads go through Set, so adding an existing key overwrites it instead of
        /// throwing as Dictionary.Add would.
        /// </summary>
        public void Add(KeyValuePair<string, object> item)
		{ this.Add(item.Key, item.Value); }
		
		public void Add(string key, object value)
		{ this.Set(key, value); }
		
		public void Clear()
		{ data.Clear(); }
		
		public bool Contains(KeyValuePair<string, object> item)
		{ return this.ContainsKey(item.Key); }
		
		public bool ContainsKey(string key)
		{ return this.data.ContainsKey(key); }
		
		public bool Remove(KeyValuePair<string, object> item)
		{ return this.Remove(item.Key); }
		
		public bool Remove(string key)
		{ return this.data.Remove(key); }
		
		/// <summary>
		/// The value is fetched through the virtual Query, so a subclass override is honoured; for
		/// a missing key the base Query yields null.
		/// </summary>
		public bool TryGetValue(string key, out object value)
		{ value = this.Query(key); return this.ContainsKey(key); }
		
		#region Helper functions

 		// Utility functions related to Query.
		public int QueryInt(string idx)
		{
			// A missing or null entry reads as 0; otherwise (int) is an unboxing cast, so only a
			// boxed int succeeds and a boxed long or double throws InvalidCastException.
			var v = Query(idx);
			return v == null ? 0 : (int)v;
		}
		
		public float QueryFloat(string idx)
		{
			// Accepts a boxed int, double or float: int 3 becomes 3f, double 0.5 is narrowed to
			// 0.5f, null gives 0, and any other type throws at the final unboxing cast.
			var v = Query(idx);
			if (v == null)
				return 0;
			if (v.GetType() == typeof(int))
				return (int)v;
			if (v.GetType() == typeof(double))
				return (float)((double)v);
			return (float)v;
		}
		
		public double QueryDouble(string idx)
		{
			// Mirrors QueryFloat: int and float widen to double, a boxed double is returned as is,
			// null gives 0, anything else throws.
			var v = Query(idx);
			if (v == null)
				return 0;
			if (v.GetType() == typeof(int))
				return (int)v;
			if (v.GetType() == typeof(float))
				return (float)v;
			return (double)v;
		}
		
		public char QueryChar(string idx)
		{
			// As in QueryInt, absence maps to the zero value ('\0' here, false in QueryBoolean)
			// and any other stored type throws at the unboxing cast.
			var v = Query(idx);
			return v == null ? '\0' : (char)v;
		}
		
		public bool QueryBoolean(string idx)
		{
			var v = Query(idx);
			return v == null ? false : (bool)v;
		}
		
		/// <summary>
		/// A missing key returns null; a non-string value throws InvalidCastException rather than
		/// being converted.
		/// </summary>
		public string QueryString(string idx)
        { return (string)Query(idx); }
		
		public Dbase QueryDbase(string idx)
		{
			var v = Query(idx);
			return v == null ? null : (Dbase)v;  
		}

        // More convenient serialization for array
        // The array reference acts more like a string or a new object.
        // It cannot be handled in a way of field, or reference, or value type.

        public T[] QueryArray<T>(string key)
        {
            var v = Query(key);
            if (v == null)
                return null;
            // Array covariance lets any array of a reference type derived from T pass, so a
            // string[] is returned by QueryArray<object>, while an int[] is not an object[] and
            // reaches the throw.
            if(v is T[])
            {
                return (T[])v;
            }
            throw new Exception(string.Format("Key {0} is not array with expected type.\n", key));
        }

        /// <summary>
        /// Matches what JsonFx produces for JSON arrays, since object[] is registered as the
        /// default array type.
        /// </summary>
        public object[] QueryArray(string key)
        {
            return QueryArray<object>(key);
        }
		
		// Helper function of enum.
		public T QueryEnum<T>(string idx)
		{
			// A value already of type T is returned directly, a string goes through Enum.Parse
			// (which throws ArgumentException for an unknown name), and anything else, a missing
			// key included, yields default(T).
			var v = Query(idx);
			if (v is T)
				return (T)v;
			if (v is string)
				return (T)Enum.Parse(typeof(T), (string)v);
			return default(T);
		}

		#endregion
    }
}
