// Replacement for the Boomlagoon JSON library's JSONObject and JSONValue (parsing handed to System.Text.Json).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Boomlagoon.JSON
{
	public class JSONValue
	{
		static readonly JsonSerializerOptions stringOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		/// <summary>
		/// Only the property that matches Type is filled, so reading Str on a number gives null and
		/// reading Number on a string gives 0.
		/// </summary>
		public JSONValue(JSONValueType type)
		{
			Type = type;
		}

		public JSONValue(string str) : this(JSONValueType.String) { Str = str; }
		public JSONValue(double number) : this(JSONValueType.Number) { Number = number; }
		public JSONValue(JSONObject obj) : this(JSONValueType.Object) { Obj = obj; }
		public JSONValue(JSONArray array) : this(JSONValueType.Array) { Array = array; }
		public JSONValue(bool boolean) : this(JSONValueType.Boolean) { Boolean = boolean; }

		public JSONValueType Type { get; private set; }
		public string Str { get; private set; }
		public double Number { get; private set; }
		public JSONObject Obj { get; private set; }
		public JSONArray Array { get; private set; }
		public bool Boolean { get; private set; }

		/// <summary>
		/// These conversions let plain values go straight into JSON slots, as From and code like
		/// obj["a"] = 3.0 rely on.
		/// </summary>
		public static implicit operator JSONValue(string str) { return new JSONValue(str); }
		public static implicit operator JSONValue(double number) { return new JSONValue(number); }
		public static implicit operator JSONValue(JSONObject obj) { return new JSONValue(obj); }
		public static implicit operator JSONValue(JSONArray array) { return new JSONValue(array); }
		public static implicit operator JSONValue(bool boolean) { return new JSONValue(boolean); }

		public override string ToString()
		{
			switch (Type)
			{
				// Strings go through the serializer to get quotes and escapes, so a"b becomes
				// "a\"b".
				case JSONValueType.String: return Str == null ? "null" : JsonSerializer.Serialize(Str, stringOptions);
				// Round-trip format in the invariant culture, so 0.1 prints as 0.1 and never with
				// a comma as decimal separator.
				case JSONValueType.Number: return Number.ToString("R", CultureInfo.InvariantCulture);
				case JSONValueType.Object: return Obj == null ? "null" : Obj.ToString();
				case JSONValueType.Array: return Array == null ? "null" : Array.ToString();
				case JSONValueType.Boolean: return Boolean ? "true" : "false";
				default: return "null";
			}
		}

		/// <summary>
		/// Recursively copies a System.Text.Json element into this model. Duplicate object keys
		/// keep the last value because the indexer overwrites.
		/// </summary>
		internal static JSONValue From(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					JSONObject obj = new JSONObject();
					foreach (JsonProperty property in element.EnumerateObject()) obj[property.Name] = From(property.Value);
					return obj;
				case JsonValueKind.Array:
					JSONArray array = new JSONArray();
					foreach (JsonElement item in element.EnumerateArray()) array.Add(From(item));
					return array;
				case JsonValueKind.String: return element.GetString();
				case JsonValueKind.Number: return element.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				// JSON null becomes a Null-typed value rather than a C# null, so GetValue can tell
				// a present null from a missing key.
				default: return new JSONValue(JSONValueType.Null);
			}
		}

		/// <summary>
		/// Any failure, including null or empty text, is caught and reported as null. The document
		/// is disposed only after From has copied everything out of it.
		/// </summary>
		internal static JSONValue Parse(string text)
		{
			try
			{
				using (JsonDocument document = JsonDocument.Parse(text)) return From(document.RootElement);
			}
			catch (Exception)
			{
				return null;
			}
		}
	}

	public class JSONObject : IEnumerable<KeyValuePair<string, JSONValue>>
	{
		readonly Dictionary<string, JSONValue> values = new Dictionary<string, JSONValue>();

		public JSONValue this[string key]
		{
			// Reading a missing key gives null instead of throwing as Dictionary does; setting
			// adds or replaces.
			get { return GetValue(key); }
			set { values[key] = value; }
		}

		/// <summary>
		/// Gives null for invalid JSON or a non-object root, so "[1]" gives null.
		/// </summary>
		public static JSONObject Parse(string text)
		{
			JSONValue value = JSONValue.Parse(text);
			return value == null ? null : value.Obj;
		}

		/// <summary>
		/// Replaces an existing key instead of throwing as Dictionary.Add would.
		/// </summary>
		public void Add(string key, JSONValue value)
		{
			values[key] = value;
		}

		public bool ContainsKey(string key)
		{
			return values.ContainsKey(key);
		}

		public JSONValue GetValue(string key)
		{
			JSONValue value;
			values.TryGetValue(key, out value);
			return value;
		}

		public string GetString(string key)
		{
			JSONValue value = GetValue(key);
			return value == null ? null : value.Str;
		}

		public double GetNumber(string key)
		{
			JSONValue value = GetValue(key);
			// A missing key gives NaN. A present value that is not a number gives 0, because
			// Number was never set.
			return value == null ? double.NaN : value.Number;
		}

		public JSONObject GetObject(string key)
		{
			JSONValue value = GetValue(key);
			return value == null ? null : value.Obj;
		}

		public JSONArray GetArray(string key)
		{
			JSONValue value = GetValue(key);
			return value == null ? null : value.Array;
		}

		public IEnumerator<KeyValuePair<string, JSONValue>> GetEnumerator()
		{
			return values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public override string ToString()
		{
			StringBuilder builder = new StringBuilder("{");
			foreach (KeyValuePair<string, JSONValue> pair in values)
			{
				// Length above 1 means a pair already follows the opening brace, so commas fall
				// only between pairs: {"a":1,"b":true}.
				if (builder.Length > 1) builder.Append(',');
				// The key is wrapped in a string JSONValue so it gets the same quoting and
				// escaping as string values.
				builder.Append(new JSONValue(pair.Key)).Append(':').Append(pair.Value == null ? "null" : pair.Value.ToString());
			}
			return builder.Append('}').ToString();
		}
	}
}
