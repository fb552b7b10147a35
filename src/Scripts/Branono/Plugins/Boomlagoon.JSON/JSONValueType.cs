using System;

namespace Boomlagoon.JSON
{
	/// <summary>
	/// Enumerator representing the types a JSONValue can be
	/// </summary>
	public enum JSONValueType { 
		/// <summary>
		/// JSON string type
		/// </summary>
	    String,
		/// <summary>
		/// JSON number type. All numbers are represented as doubles.
		/// </summary>
	    Number,
		/// <summary>
		/// JSON object type. A JSON object is represented by a JSONObject.
		/// </summary>
	    Object,
		/// <summary>
		/// JSON array type. A JSON array is repsented by a JSONArray.
		/// </summary>
	    Array,
		/// <summary>
		/// JSON boolean type
		/// </summary>
		Boolean,
		/// <summary>
		/// JSON null type. The C# version of a null type is represented as an empty string ("") 
		/// </summary>
		Null
	};
}
