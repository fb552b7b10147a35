// Replacement for the Boomlagoon JSON library's JSONArray.
using System.Collections;
using System.Collections.Generic;

namespace Boomlagoon.JSON
{
	public class JSONArray : IEnumerable<JSONValue>
	{
		/// <summary>
		/// Keeps Add order. The indexer reads or replaces an existing slot and throws outside 0 to
		/// Length-1, as List does.
		/// </summary>
		readonly List<JSONValue> values = new List<JSONValue>();

		public JSONValue this[int index]
		{
			get { return values[index]; }
			set { values[index] = value; }
		}

		public int Length
		{
			get { return values.Count; }
		}

		/// <summary>
		/// Invalid JSON gives null because JSONValue.Parse returns null on failure. A root that is
		/// not an array also gives null because its Array property is unset.
		/// </summary>
		public static JSONArray Parse(string text)
		{
			JSONValue value = JSONValue.Parse(text);
			return value == null ? null : value.Array;
		}

		public void Add(JSONValue value)
		{
			values.Add(value);
		}

		public IEnumerator<JSONValue> GetEnumerator()
		{
			return values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public override string ToString()
		{
			List<string> items = new List<string>();
			// Null entries print as null, and each value formats itself, so strings come out
			// quoted: [1,"a",null].
			foreach (JSONValue value in values) items.Add(value == null ? "null" : value.ToString());
			return "[" + string.Join(",", items) + "]";
		}
	}
}
